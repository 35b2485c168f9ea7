/*
 * Passes messages to the notify label. The window is reactivated only when no notice is animating.
 * DestroyNotify ends the label's animation and hides the window if it is active.
 */
using UnityEngine;

public class UINotifyController : Singleton<UINotifyController>
{
	public GameObject notifyWindow;
	public UINotify notifyLabel;
	
	public void Notify(string msg)
	{
		if (!notifyLabel.IsPlaying)
		{
			NGUITools.SetActive(notifyWindow, true);
		}
		notifyLabel.Notify(msg);
	}

	public void DestroyNotify(){
		notifyLabel.DestroyNotify();
		if(NGUITools.GetActive(notifyWindow)) {
			NGUITools.SetActive(notifyWindow, false);
		}
	}
}
