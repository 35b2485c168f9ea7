/*
 * Adds point to the score each time any collider enters this trigger.
 */
using UnityEngine;
public class ScoreOnTrigger : MonoBehaviour
{
    public int point = 2000;
    void OnTriggerEnter(Collider other) 
    { 
        GameController.AddScore(point); 
    }
}
