/*
 * Runs one tap-to-continue guide step. On start it hooks the tap button, shows the background,
 * blocks escape and records the step. A tap undoes all of this, hides the step and may start the
 * next guide.
 */
using UnityEngine;

public class UIGuideLine : MonoBehaviour {
	public GameObject tapButton;
	
	public GuideType curGuide;
	public bool isContinueNext;
	public GuideType nextGuide;

	public GameObject guideBackground;

	[HideInInspector]
	public UIEventListener EventListener;

	void Start () {
		EventListener = UIEventListener.Get(tapButton);
		GuideStart();
	}

	public void GuideStart()
	{
		EventListener.onClick += OnClickTargetButton;

		NGUITools.SetActive (guideBackground, true);
		GameController.EnableEscape (false);
		// The step is stored as finished as soon as it is shown, not when it is tapped.
		SceneData.SetGuideFinished(curGuide);
	}
	
	public void GuideEnd()
	{
		NGUITools.SetActive (guideBackground, false);
		Platform.FlurrySend(FlurryEvent.tutorial.ToString(), FlurryEvent.tutorial.ToString(), curGuide.ToString());

		EventListener.onClick -= OnClickTargetButton;
		GameController.EnableEscape (true);
		
		NGUITools.SetActive(gameObject, false);
	}	
	
	private void OnClickTargetButton(GameObject go)
	{
		GuideEnd();
		if (isContinueNext && !SceneData.GetGuideFinished(nextGuide))
		{
			if (curGuide == GuideType.TapChallenge)
			{
				// After TapChallenge, the next guide starts only if chest 0 has a state other than
				// None.
				if (UIChestController.GetChestState(0) != ChestState.None)
				{
					Singleton<UIGuideController>.Instance.GuideStart(nextGuide);
				}
			}
			else
			{
				Singleton<UIGuideController>.Instance.GuideStart(nextGuide);
			}
		}
	}


}
