/*
 * Notification label that sizes its text and background to the message plus 10 units of padding,
 * then plays; when finished it reverses the slide and hides the clone.
 */
using UnityEngine;

public class UIQuestLabel : UINotify
{
	public UISprite background;

	public UILabel itemLabel;

	protected override void OnFinished()
	{
		tweenPos.PlayReverse();
		tweenPos.SetOnFinished(() =>
        {
			tweenPos.onFinished.Clear();
			NGUITools.SetActive(clone, false);
		});
	}
	
	public override void Notify(string msg)
	{
		if (!isPlaying)
		{
			itemLabel.text = msg;
			// activate label
			// with in background
			int width = Mathf.CeilToInt(itemLabel.printedSize.x) + 10;
			int height = Mathf.CeilToInt(itemLabel.printedSize.y) + 10;
			itemLabel.width = width;
			itemLabel.height = height;
			background.width = width;
			background.height = height;
		}
		Play();
	}
}
