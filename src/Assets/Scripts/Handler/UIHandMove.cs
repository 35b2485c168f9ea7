/*
 * Runs a guide step whose hand hint slides across a scroll view and fades, looping until
 * ContinueNext ends the step, records it as finished, hides the object and may start the next
 * guide. While enabled, it raises the scroll view panel by three depth levels and restores the
 * saved depth when disabled. Escape is blocked from start to end.
 */
using UnityEngine;

public class UIHandMove : MonoBehaviour
{
	public UIPanel scrollViewPanel;
	public Transform handTrans;
	
	private UITweener positionTween;
	private UITweener alphaTween;
	
	private Vector3 originPosition;
	
	private bool isStarted;
	private bool isEnded;
	public bool IsStarted { get{ return isStarted; } }

	private int originPanelDepth;

	public GuideType curGuide;
	
	public bool isContinueNext;
	public GuideType nextGuide;
	
	void Awake()
	{
		positionTween = handTrans.GetComponent<TweenPosition>();
		originPosition = handTrans.localPosition;
		alphaTween = handTrans.GetComponent<TweenAlpha>();
	}

	void OnEnable()
	{
		// The depth is saved before raising it so OnDisable can put back the exact value; for
		// example, depth 5 shows at 8 and returns to 5.
		originPanelDepth = scrollViewPanel.depth;
		scrollViewPanel.depth += 3;
	}

	void OnDisable()
	{
		scrollViewPanel.depth = originPanelDepth;
	}

	void Start()
	{
		GuideStart();
	}

	public void ContinueNext()
	{
		GuideEnd ();
		Reset ();
		
		if (isContinueNext && !SceneData.GetGuideFinished(nextGuide))
		{
			Singleton<UIGuideController>.Instance.GuideStart(nextGuide);
		}
	}

	public void GuideStart()
	{
		if (!isStarted)
		{
			isStarted = true;
			isEnded = false;
			GameController.EnableEscape (false);
			
			Debug.Log ("ui hand " + curGuide + " start");
		}
	}
	
	public void GuideEnd()
	{
		isStarted = false;
		isEnded = true;
		SceneData.SetGuideFinished(curGuide);

		NGUITools.SetActive(gameObject, false);

		GameController.EnableEscape (true);
		Debug.Log ("ui hand " + curGuide + " end");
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
	}
	
	private void Update()
	{
		if (isStarted) {
			Move();
		}
	}	
	
	private void Move()
	{
		// This is the same loop as in UIHand: isStarted is cleared while the slide and fade play,
		// and the last callback sets it again.
		isStarted = false;
		positionTween.PlayForward();
		positionTween.SetOnFinished (() => {
			alphaTween.PlayForward();
			alphaTween.SetOnFinished(() => {
				handTrans.localPosition = originPosition;
				alphaTween.PlayReverse();
				alphaTween.SetOnFinished(() => {
					positionTween.ResetToBeginning();
					isStarted = true;
				});
			});
		});
	}
}
