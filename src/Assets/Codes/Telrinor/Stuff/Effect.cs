/*
 * Shows or hides the target object and its children for the light state, and changes nothing on
 * low-end phones.
 */
using UnityEngine;

public class Effect : Flicker
{
	public GameObject target;
	
		
	protected override void EnableLight (bool state)
	{
		if(!Performance.IsLowPhone ()){
		if (state) {
			target.SetActiveRecursively (true);
		}else{
			target.SetActiveRecursively(false);
		}
		}
	}
	
}
