/*
 * Holds shared static data: message texts read by position, the next scene number, and string
 * constants grouped into level, charge, store, sale and other sets.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// This is a plain array, so entries are addressed by position, and inserting or reordering
    /// them shifts which text each index gives.
    /// </summary>
    public static readonly string[] msg = {
        "Not Support!", 
        "You should be connected to the Internet!", 
        "Purchase successfully!",
        "Another unlock is still in progress!", 
        "Complete the challenge to win a chest!" 
    };

    /// <summary>
    /// It is static, so its value lasts across scene loads until changed; it starts at 1.
    /// </summary>
    public static int nextScene = 1;

	/// <summary>
	/// Const values are copied into every use at compile time, and their exact spelling is the
	/// string that each user receives.
	/// </summary>
	public const string flurryLevel = "LevelEvent";
	public const string flurryLevelEnter = "lelveEnter";
	public const string flurryLevelFinished = "levelFinished";
	public const string flurryLevelUnFinished = "levelUnFinished";
	public const string flurryLevelPause = "levelPause";

	public const string flurryCharge = "ChargeEvent";
	public const string flurryCoinPurchase = "coinBuy";

	public const string flurryStore = "StoreEvent";
	public const string flurryMapPurchase = "mapPurchase";
	public const string flurryItemPurchase = "itemPurchase";
    public const string flurryMatPurchase = "MatPurchase";

	public const string flurrySale = "LTO";
	public const string flurrySaleLevel = "LTOLevel";
	public const string flurrySalePurchase = "LTOBuy";
	public const string flurrySaleSuccess = "LTOSuccess";

	public const string flurrySaleClick = "limetedOfferClick";
	public const string flurryMoreGamesClick = "moreGamesClick";
	public const string flurryRatingShow= "rateShow";
	public const string flurryRatingClick = "rateClick";

	public const string flurryQuestClick = "questClick";
	public const string flurryAdShow = "adShow";

	public const string flurryDailyBonus = "dailyBonus";
	public const string flurryRank = "rank";
	public const string flurryTableGuide = "tableGuide";
    public const string flurryQuestCompleted = "QuestCompleted";                  
    public const string flurryItemUseInGame = "ItemUseGame"; 
    public const string flurryChest = "chest";
    public const string flurryChestReceive = "chestReceive";
    public const string flurryChestOpen = "chestOpen";
    public const string flurryTutorial = "tutorial";
}
