/*
 * Shows a text notice. Notify sizes the label and its background to the printed text plus 10 in
 * each dimension, picks a 40-unit upward slide whose start depends on the UI state, and plays it.
 * Sending the same text again while it plays skips the resize and only restarts the slide.
 */
using System;
using UnityEngine;

public class UINotifyLabel : UINotify
{
	public UISprite background;
	public UILabel itemLabel;

	private void SetTweenPosition(){
		if(UIController.CurState == UIState.Market){
			SetPosition(new Vector3(0f, 256f, 0f), new Vector3(0f, 296f, 0f));
		}else if(UIController.CurState == UIState.Sale){
			SetPosition(new Vector3(0f, 30f, 0f), new Vector3(0f, 70f, 0f));
		}else if(UIController.CurState == UIState.Coin){
			SetPosition(new Vector3(0f, 240f, 0f), new Vector3(0f, 280f, 0f));
		}else if(UIController.CurState == UIState.Playing){
			SetPosition(new Vector3(0f, 120f, 0f), new Vector3(0f, 160f, 0f));
		}else{
			SetPosition(new Vector3(0f, 0f, 0f), new Vector3(0f, 40f, 0f));
		}
	}

	public override void Notify(string msg){
		if(!isPlaying || !itemLabel.text.Equals(msg)){
			itemLabel.text = msg;

			// Example: a printed size of 183.2 x 30 gives 184 + 10 = 194 wide and 40 high.
			int width = Mathf.CeilToInt(itemLabel.printedSize.x) + 10;
			int height = Mathf.CeilToInt(itemLabel.printedSize.y) + 10;

			itemLabel.width = width;
			itemLabel.height = height;

			background.width = width;
			background.height = height;

			SetTweenPosition();
		}
		Play();
	}
}
