/*
 * Decides once, on Init, whether this object stays visible. On first login it is hidden and the
 * first-login flag is recorded. Later it is hidden when the feature was already clicked or the
 * server time reads -1.
 */
using UnityEngine;

public class UIMoreGames : Singleton<UIMoreGames>
{

	public void Init()
	{
		Notify();
	}

	private void Notify()
	{
		if (!SceneData.IsFirstLogin)
		{
			if (SceneData.IsMoreGamesClicked || (Platform.GetServerTime() == -1L))
			{
				NGUITools.SetActive(base.gameObject, false);
			}
			Debuger.Log("init moreGames notify");
		}
		else
		{
			Debuger.Log("first open");
			NGUITools.SetActive(base.gameObject, false);
			SceneData.SetFirstLogin();
		}
	}
}
