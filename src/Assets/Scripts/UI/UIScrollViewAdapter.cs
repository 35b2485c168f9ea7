/*
 * On Awake, sets the grid cell width to 480 times UIScreen.Scale, rounded up (600 at 1.25), and
 * repositions the grid.
 */
using UnityEngine;

public class UIScrollViewAdapter : MonoBehaviour
{
	public UIGrid grid;
	
	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		UIScreen.Init();

		grid.cellWidth = Mathf.CeilToInt(UIScreen.Scale * UIScreen.STANDARD_SCREEN_WIDTH);

		grid.repositionNow = true;

		Debuger.Log("scrollview adapter...");
	}
}
