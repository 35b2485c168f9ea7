/*
 * Shows, in a label, the stored count of the extra chosen in the inspector, refreshed each time
 * the object is enabled.
 */
using UnityEngine;

public class UIGetExtraNum : UIGetLabel {

	public ExtraType extras;

	void OnEnable () {
		UpdateLabel();
	}

	protected override string GetLabel()
	{
		// Stays "0" for any ExtraType that has no case below.
		string num = "0";
		switch (extras) {
		case ExtraType.BallSaver :
			num = GameController.GetFormatText (GameController.SaverNum);
			break;
		case ExtraType.ExtraBall:
			num = GameController.GetFormatText(GameController.ExtraNum);
			break;
		case ExtraType.MultiBall:
			num = GameController.GetFormatText(GameController.MultiNum);
			break;
		case ExtraType.DoubleScore :
			num = GameController.GetFormatText(GameController.DoubleScoreNum);
			break;
		case ExtraType.Coin :
			num = GameController.GetFormatText(GameController.CoinNum);
			break;
		}
		return num;
	}

}
