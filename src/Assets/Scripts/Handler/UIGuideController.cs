/*
 * Holds the guide overlay objects, indexed by the integer value of each GuideType, and shows or
 * hides them. A node that is shown and carries a UIHand is told to start its guide. Empty slots
 * are skipped.
 */
using UnityEngine;

public class UIGuideController : Singleton<UIGuideController> {
	
	public const int guideNum = 22;
	public GameObject[] guideNode;

	public void Init(int i) {
		if (guideNode[i]) {
			NGUITools.SetActive(guideNode[i], false);
		}
	}

	private void GuideEnd(GuideType guideType) {
		int guideIndex = (int)guideType;
		if (guideNode[guideIndex]) {
			if(NGUITools.GetActive(guideNode[guideIndex])) {
				NGUITools.SetActive(guideNode[guideIndex], false);
			}
		}
	}

	public void GuideStart(GuideType guideType, float delayTime) {
		StartCoroutine(DelayAction.Do(delayTime, () => GuideStart(guideType)));
	}

	//at UIMain, UIGuideLine
	public void GuideStart(GuideType guideType) {
		int guideIndex = (int)guideType;
		if (guideNode[guideIndex]) {
			// Only an inactive node is started, so repeated calls don't add the UIHand click
			// handler twice.
			if(!NGUITools.GetActive(guideNode[guideIndex])) {
				NGUITools.SetActive(guideNode[guideIndex], true);
				UIHand uiHand = guideNode[guideIndex].GetComponent<UIHand>();
				if (uiHand) {
					uiHand.GuideStart();
				}
			}
		}

	}
		
}
