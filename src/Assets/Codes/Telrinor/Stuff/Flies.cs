/*
 * Except on small phones, loads the Effect/Flies prefab from Resources, spawns it as a child of
 * this object and places it 0.62 units below.
 */
using UnityEngine;

public class Flies : MonoBehaviour
{
	private Object fliesPrefab;
	private GameObject flies;
	void Start ()
	{
		if (!Performance.IsSmallPhone ()) {
						fliesPrefab=Resources.Load("Effect/Flies");
						flies = Instantiate(fliesPrefab) as GameObject;
						flies.transform.parent = transform;
						flies.transform.localPosition = new Vector3 (0.0f, -0.62f, 0.0f);
				}
	}
	
	void OnDestroy(){
		if(fliesPrefab!=null){
			fliesPrefab=null;
		}
	}
}
