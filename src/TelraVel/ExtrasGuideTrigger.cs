using UnityEngine;

/// <summary>
/// Opens the multi-ball extras guide for a body moving up through the trigger. This needs the
/// overall guide to be unfinished and the first guide done. After a 0.3-second delay, it also needs
/// the multi-ball guide unfinished and MultiNum above zero.
/// </summary>
public class ExtrasGuideTrigger : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
		if (!SceneData.GetExtrasGuideFinished()) {		// 如果未完成总指引，检测是否应出现multi-ball指引
			if (SceneData.GetGuideFinished(GuideType.FirstGuide)) {
				if (other.rigidbody.velocity.y > 0) {
					StartCoroutine(DelayAction.Do(0.3f, delegate {		// otherwise sector indicator will hide extras guide
						if (!SceneData.GetGuideFinished(GuideType.MultiBall)) {
							if (GameController.MultiNum > 0) {
								Singleton<UIExtra>.Instance.ExtrasGuideOpen(0);
							}					
						}
					}));
				}
			}
		}
	}
}
