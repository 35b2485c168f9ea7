/*
 * Spawns reward visuals under the parent object: a scatter of coins, a ball, or an extra item.
 * Each spawned object is sent along an arc from the chest to a target through its
 * UITweenPositionArc component. UIChestController decides the positions, counts and sprites.
 */
using UnityEngine;

public class UIChestReward : Singleton<UIChestReward>
{
	public GameObject parent;
	public GameObject coinPrefab;
	public GameObject ballPrefab;
	public GameObject extraPrefab;

	public void GenerateCoin(Vector3 from, Vector3 to, int num)
	{
		Vector3 now;
		for (int i = 0; i < num; i++)
		{
			GameObject go = NGUITools.AddChild(parent, coinPrefab);
			// Each coin starts near the chest at a random offset within a sphere of radius 1/8.
			// Its z is set to 0 so every coin stays in the UI plane.
			now = from + Random.insideUnitSphere / 8;
			now.z = 0;
			go.transform.position = now;
			// Each prefab needs a UITweenPositionArc component, or this call throws.
			go.GetComponent<UITweenPositionArc>().Init(now, to);
		}
	}
	
	public void GenerateBall(Vector3 from, Vector3 to, string spriteName)
	{
		GameObject go = NGUITools.AddChild(parent, ballPrefab);
		go.transform.position = from;
		go.GetComponent<UISprite>().spriteName = spriteName;
		go.GetComponent<UITweenPositionArc>().Init(from, to);
	}
	
	public void GenerateExtra(Vector3 from, Vector3 to, string spriteName)
	{
		GameObject go = NGUITools.AddChild(parent, extraPrefab);
		go.transform.position = from;
		go.GetComponent<UISprite>().spriteName = spriteName;
		go.GetComponent<UITweenPositionArc>().Init(from, to);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Clears the prefab references when the singleton is destroyed.
		coinPrefab = null;
		ballPrefab = null;
		extraPrefab = null;
	}
}
