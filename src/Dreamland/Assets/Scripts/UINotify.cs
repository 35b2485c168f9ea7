/*
 * Base for pop-up notices animated by a TweenPosition on the same object. Play starts the tween,
 * or rewinds and restarts it while one is running. OnFinished hides the object, rewinds the tween
 * and clears isPlaying, and DestroyNotify takes that same path early. Subclasses override Notify
 * to set content and positions before calling Play.
 */
using UnityEngine;

public class UINotify : MonoBehaviour
{
	protected GameObject clone;
	protected TweenPosition tweenPos;
	protected bool isPlaying = false;
	public bool IsPlaying{
		get {return isPlaying;}
	}

	private void Awake()
	{
		clone = base.gameObject;
		tweenPos = base.GetComponent<TweenPosition>();
	}

	protected void SetPosition(Vector3 from, Vector3 to){
		tweenPos.from = from;
		tweenPos.to = to;
	}

	protected void Play()
	{
		if(!isPlaying){
			isPlaying = true;
		}else{
			tweenPos.ResetToBeginning();
		}

		tweenPos.SetOnFinished(OnFinished);
		tweenPos.PlayForward();
		Debuger.Log("notify label...");
	}

	protected virtual void OnFinished()
	{
		NGUITools.SetActive(clone, false);
		tweenPos.ResetToBeginning();
		isPlaying = false;
	}

	public void DestroyNotify(){
		if(isPlaying){
			OnFinished();
		}
	}

	public virtual void Notify(string msg){}
}
