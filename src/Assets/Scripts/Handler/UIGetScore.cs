/*
 * Shows the formatted current score in a label whenever the object is enabled.
 */
using UnityEngine;

public class UIGetScore : UIGetLabel {

	void OnEnable () {
		UpdateLabel();
	}
	
	protected override string GetLabel()
	{		
		return GameController.GetFormatText(GameController.Score);
	}
}
