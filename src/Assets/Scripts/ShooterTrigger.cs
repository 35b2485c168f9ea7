/*
 * Marks a shot in flight in ReadyGo whenever anything enters this trigger.
 */
using UnityEngine;
public class ShooterTrigger : MonoBehaviour
{
    void OnTriggerEnter()
    {
        Singleton<ReadyGo>.Instance.SetShoot();
    }
}
