using UnityEngine;

/// <summary>
/// Each of the first three collisions shows the next effect and message and doubles
/// GameController.Multiply, remembering the multiplier seen at the first hit. For example, starting
/// from 1 it becomes 2, 4, 8. Reset, also run on a Lost or ready state, acts only after a hit: it
/// restores the remembered multiplier (at least 1) and hides every effect.
/// </summary>
public class CrossFireEffect : MonoBehaviour {
	private const int maxNum = 3;
	public GameObject[] effect;
	
	private int num;
	private int originMulti = 1;
	private int multi = 1;
	private static readonly string[] msg = new string[]{"PULL GUN", "OPEN FIRE", "HIT ENERMY"};
	
	private void OnCollisionEnter() {
		if (num < maxNum) {
			effect[num].SetActiveRecursively(true);
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg[num]);
			num++;
			if (num == 1) {
				originMulti = GameController.Multiply;
				multi = originMulti;
			}
			multi = 2 * multi;
			GameController.Multiply = multi;
		}
	}
	
	void Update() {
		if (GameController.CurState == GameState.Lost || Singleton<ReadyGo>.Instance.IsReady) {
			Reset();
		}
	}
	
	public void Reset() {
		if (num > 0) {
			num = 0;
			GameController.Multiply = originMulti;
			if (GameController.Multiply < 1) {
				GameController.Multiply = 1;
			}
			originMulti = 1;
			foreach(GameObject eff in effect) {
				eff.SetActiveRecursively(false);
			}
		}
	}
}
