/*
 * Shows the formatted rank record in a label whenever the object is enabled.
 */
using UnityEngine;

public class UIGetRecord : UIGetLabel {

	void OnEnable () {
		UpdateLabel();
	}

	protected override string GetLabel()
	{		
		return GameController.GetFormatText(UIRank.GetRecord());
	}
	
}
