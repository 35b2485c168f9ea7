/*
 * Rating popup: the rate button opens the platform rating and logs an analytics event, while close
 * or Escape hides the popup and resumes play.
 */
using UnityEngine;

public class UIRating : MonoBehaviour
{
	public GameObject rateButton;
	
	public GameObject closeButton;

	private void Start()
	{
		UIEventListener.Get(rateButton).onClick += OnClickRateButton;
		UIEventListener.Get(closeButton).onClick += OnClickCloseButton;
	}

	private void OnClickRateButton(GameObject go)
	{
		Platform.Rating();
		Platform.FlurrySend("rateClick");
	}
	
	private void OnClickCloseButton(GameObject go)
	{
		NGUITools.SetActive(gameObject, false);
		UIController.SetState(UIState.Playing);
		// Play resumes with the next turn one second later, and music is switched back on.
		Singleton<TurnController>.Instance.WaitForNextTurn(1.0f);
		SingletonDontDestroyOnLoad<MusicManager>.Instance.SetMusic(true);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && UIController.CurState == UIState.Rating)
	        OnClickCloseButton(rateButton);
	}
}
