/*
 * Each time this object is enabled, sets its label (if it has one) to the current scene's map name
 * and menuKind. For example, SceneData.Current 1 with the default kind shows "Frozen Rank".
 */
using UnityEngine;

public class UIMapName : MonoBehaviour {

	private UILabel mapNameLabel;
	public string menuKind = "Rank";
	
	void OnEnable () {
		mapNameLabel = GetComponent<UILabel>();
		if (mapNameLabel) {
			mapNameLabel.text = UIMap.mapName[SceneData.Current]+ " " + menuKind;
		}
	}
	
}
