/*
 * On low-end phones, deactivates the target object and its children at start.
 */
using UnityEngine;

public class EffectByPerformance : MonoBehaviour
{
	public GameObject target;
	// Use this for initialization
	void Start ()
	{
		if(Performance.IsLowPhone ()){
			target.SetActiveRecursively(false);
		}
	}
}
