/*
 * Computes once, on first use, a scale comparing the screen's aspect ratio to the 480×800
 * reference: 768×1024 gives (768/480)×800/1024 = 1.25.
 */
using UnityEngine;

public class UIScreen
{	
	public const float STANDARD_SCREEN_WIDTH = 480;
	public const float STANDARD_SCREEN_HEIGHT = 800;
	
	private static float scale = 1;

	private static bool isInit;

	public static float Scale
	{
		get
		{
			if (!isInit) Init();
			return scale;
		}
	}

	public static void Init()
	{
		if (isInit) return;
		isInit = true;

		scale = (Screen.width / STANDARD_SCREEN_WIDTH) * STANDARD_SCREEN_HEIGHT / Screen.height;
	}
}
