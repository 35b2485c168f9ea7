/*
 * Hides the quest marker when UIQuest's notify flag is off; it never shows it.
 */
using UnityEngine;

public class UIQuestNotify : Singleton<UIQuestNotify>
{	
	public GameObject notify;

	public void Init()
	{
		Notify();
	}

	private void Notify()
	{
		if (!UIQuest.isNotify)
		{
			NGUITools.SetActive(notify, false);
		}
	}
}
