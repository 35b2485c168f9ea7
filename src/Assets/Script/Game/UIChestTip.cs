/*
 * Shows a popup for a newly won chest: it picks the chest sprite and a description line from the
 * slot's chest type, then replays a position tween and reveals the description when the tween
 * ends.
 */
using UnityEngine;

public class UIChestTip : MonoBehaviour
{
	public UISprite chestTypeSprite;
	public UILabel descriptionLabel;
	public TweenPosition tweenPos;
	
	private static readonly string[] description = new string[] { "Congratulations on the getting of a normal chest!",
		"Congratulations on the getting of a rare chest!" };
	private GameObject tipObject;
	private Transform chestTrans;
	
	void Awake()
	{
		chestTrans = chestTypeSprite.transform;
		tipObject = descriptionLabel.gameObject;
	}
	
	public void Init(int index)
	{
		NGUITools.SetActive(tipObject, false);
		
		// Types above Rare are shifted down by two, the same mapping UIChestController uses for
		// closed chest sprites.
		int chestTypeIndex = (int)UIChestController.GetChestType(index);
		if (chestTypeIndex > (int)ChestType.Rare)
			chestTypeIndex -= 2;
		chestTypeSprite.spriteName = UIChestController.chestSpriteName[chestTypeIndex];
		
		// The mapped index minus one selects the text, so only mapped indexes 1 and 2 fall inside
		// the two-entry array.
		descriptionLabel.text = description[chestTypeIndex - 1];

		tweenPos.ResetToBeginning();
		tweenPos.PlayForward();

		// The description stays hidden until the slide-in tween finishes.
		tweenPos.SetOnFinished(() =>
		{
			NGUITools.SetActive(tipObject, true);
		});
	}

	private void ResetPosition()
	{
		// Puts the chest sprite back at the tween's start position.
		chestTrans.localPosition = tweenPos.from;
	}
}
