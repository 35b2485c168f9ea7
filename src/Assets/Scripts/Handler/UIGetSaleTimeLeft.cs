/*
 * Shows the sale countdown as clock text every frame, and calls the sale controller's UpdateIndex
 * on any frame where no time is left.
 */
using UnityEngine;

public class UIGetSaleTimeLeft : UIGetLabel {

	public UISale saleController;

	protected override string GetLabel()
	{
		int timeLeft = LimitedTime.GetTimeLeft();
		if (timeLeft <= 0) {
			saleController.UpdateIndex();
		}
		return LimitedTime.GetClockFormatTime(timeLeft);
	}

	void Update () {
		UpdateLabel();
	}

}
