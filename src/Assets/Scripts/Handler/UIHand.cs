/*
 * Drives a guide step whose hand hint grows and fades in a loop over a target button until that
 * button is clicked. GuideStart, called by UIGuideController, hooks the click, shows the
 * backgrounds and blocks escape. The click ends the step, records it as finished, hides it and may
 * chain to the next guide. Update plays the hand animation and restarts it if it stalls.
 */
using UnityEngine;

public class UIHand : UIWidgetDepth {
	public GameObject targetButton;
	public Transform handTrans;

	private UIWidget handWidget;
	private UITweener scaleTween;
	private UITweener alphaTween;
	
	private Vector3 originScale;
	
	private bool isStarted;
	private bool isEnded;
	public bool IsStarted { get{ return isStarted; } }

	public GameObject background;
	public GameObject assistbackground;

	public GuideType curGuide;
	
	public bool isContinueNext;
	public GuideType nextGuide;

	[HideInInspector]
	public UIEventListener EventListener;
	public float delayTime;
	private float countTime;
	/// <summary>
	/// Seconds the loop may stay idle before Update forces the hand animation to restart.
	/// </summary>
	private float maxTime = 2.5f;

	void Awake()
	{
		EventListener = UIEventListener.Get(targetButton);
		alphaTween = handTrans.GetComponent<TweenAlpha>();
		scaleTween = handTrans.GetComponent<TweenScale>();
		originScale = handTrans.localScale;

		handWidget = handTrans.GetComponent<UIWidget> ();
	}
	
	private void OnClickTargetButton(GameObject button)
	{
		GuideEnd ();
		// Reset clears the isEnded flag that GuideEnd just set and zeroes the idle timer, so the
		// guide can run again if the object is reactivated.
		Reset ();

		if (isContinueNext && !SceneData.GetGuideFinished(nextGuide))
		{
			Singleton<UIGuideController>.Instance.GuideStart(nextGuide);
		}
	}

	public void GuideStart()
	{
		EventListener.onClick += OnClickTargetButton;

		isStarted = true;
		isEnded = false;
		GameController.EnableEscape (false);
		
		NGUITools.SetActive (background, true);
		if (assistbackground) {
			NGUITools.SetActive(assistbackground, true);
		}
		Debug.Log ("ui hand " + curGuide + " start");
	}
	
	public void GuideEnd()
	{
		isStarted = false;
		isEnded = true;
		SceneData.SetGuideFinished(curGuide);
		NGUITools.SetActive (background, false);
		Platform.FlurrySend(FlurryEvent.tutorial.ToString(), FlurryEvent.tutorial.ToString(), curGuide.ToString());

		if (assistbackground) {
			NGUITools.SetActive(assistbackground, false);
		}

		GameController.EnableEscape (true);

		EventListener.onClick -= OnClickTargetButton;
		
		NGUITools.SetActive(gameObject, false);
	}	
	
	public bool GetGuideState()
	{
		return isStarted && !isEnded;
	}
	
	public bool GetEndedState()
	{
		return isEnded;
	}
	
	private void Reset()
	{
		isStarted = false;
		isEnded = false;

		countTime = 0;
	}
	
	private void Update()
	{
		if (isStarted) {
			Move();
		} else {
			// isStarted stays false while the tween chain runs. If it stays false for 2.5 seconds,
			// the hand is made fully visible, both tweens are rewound and the loop restarts.
			if(countTime < maxTime) {
				countTime += Time.deltaTime;
			}  else {
				countTime = 0f;
				isStarted = true;

				isEnded = false;
				handWidget.alpha = 1;
				scaleTween.ResetToBeginning();
				alphaTween.ResetToBeginning();
				Debuger.Log("correct missing hand");
			}
		}
	}	
	
	private void Move()
	{
		// Clearing isStarted first stops Update from calling Move again on every frame. The last
		// callback sets it back so the loop repeats.
		isStarted = false;
		countTime = 0;
		scaleTween.PlayForward();
		scaleTween.SetOnFinished (() => {
			alphaTween.PlayForward();
			alphaTween.SetOnFinished(() => {
				handTrans.localScale = originScale;
				alphaTween.PlayReverse();
				alphaTween.SetOnFinished(() => {
					scaleTween.ResetToBeginning();
					isStarted = true;
				});
			});
		});
	}
}
