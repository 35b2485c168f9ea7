/*
 * Holds the store catalogue and makes coin purchases. The parallel static arrays are indexed by
 * extra type 0..4. Start fills the price and description labels from them and wires each buy
 * button to BuyExtra with its index. BuyMap, BuyMat and BuyExtra each check the coin balance,
 * subtract the price, grant the item, save through SceneData, update the platform counts, log an
 * event and return true. When coins are short they open a coin window and return false. BuyMap and
 * BuyMat also return false, doing nothing, when the item is already unlocked.
 */
using UnityEngine;

public class UIMarket : Singleton<UIMarket>
{
	private const int extraTypeNum = 5;

	public static readonly string[] extraName = new string[]{
		"BallSaver", "ExtraBall", "MultiBall", "DoubleScore", "CheatsPack"
	};
	/// <summary>
	/// Coin prices. The half path in BuyExtra divides by 2 with integer division, so 5000 becomes
	/// 2500 and 9000 becomes 4500.
	/// </summary>
	public static readonly int[] extraPrice = new int[]{
		5000, 5000, 5000, 5000, 9000
	};
	/// <summary>
	/// Units granted per purchase for types 0..3. Type 4 is granted by the fixed amounts in
	/// BuyExtra, not by this entry.
	/// </summary>
	public static readonly int[] extraNum = new int[]{
		15, 10, 10, 10, 1
	};
	public static readonly string[] description = new string[]{
		"Provides added protection from losing your ball down the drain.",
		"Keep your game alive with one more life!",
		"Add one extra ball to the table at any time during gameplay!",
		"Doubling the score for one game.",
		"Ball Saver x8 + Extra Ball x5 +Mutiball x5 + Doublescore x5 in bulk!"
	};
	/// <summary>
	/// Indexed by mat type, not by mat index.
	/// </summary>
	public static readonly int[] matPrice = new int[]{2000, 5000};
	
	public GameObject[] extraBuyButton;

	public UILabel[] extraPriceLabel;
	public UILabel[] extraDescriptionLabel;
	
	public UIGetExtraNum[] uiGetExtraNum;

	void Start(){
		UIEventListener.Get(extraBuyButton[0]).onClick += OnClickSaverBoxBuyButton;
		UIEventListener.Get(extraBuyButton[1]).onClick += OnClickExtraBallBuyButton;
		UIEventListener.Get(extraBuyButton[2]).onClick += OnClickMultiBallBuyButton;
		UIEventListener.Get(extraBuyButton[3]).onClick += OnClickDoubleScoreBuyButton;
		UIEventListener.Get(extraBuyButton[4]).onClick += OnClickCheatPackBuyButton;
		
		// Runs over description.Length (5), so both label arrays need at least five entries.
		for(int i = 0; i < description.Length; i++){
			extraPriceLabel[i].text = extraPrice[i].ToString();
			extraDescriptionLabel[i].text = description[i];
		}
	}

	public static bool BuyMap(int index, int price){
		bool result = false;
		if(SceneData.GetMapLock(index)){
			if(GameController.CoinNum >= price) {
				result = true;
				GameController.CoinNum -= price;
				SceneData.SetMapLock(index);
				SceneData.SaveCommonData();
				Platform.UpdateExtraNum();
				Platform.FlurrySend("StoreEvent", "mapPurchase", UIMap.mapName[UIMap.Current]);
			}else{
				Singleton<UIMain>.Instance.CoinOpenWindow();
			}
		}
		return result; 
	}

	/// <summary>
	/// index selects the mat whose lock is checked and cleared, and matType selects the price. For
	/// example, type 1 costs 5000, so 4800 coins opens the coin window and returns false.
	/// </summary>
	public static bool BuyMat(int index, int matType){
		bool result = false;
		if(UICustomBall.GetMatLock(index)){
			if(GameController.CoinNum >= matPrice[matType]) {
				result = true;
				GameController.CoinNum -= matPrice[matType];
				UICustomBall.SetMatLock(index);
				SceneData.SaveCommonData();
				Platform.UpdateExtraNum();
				Platform.FlurrySend("StoreEvent", "MatPurchase", UICustomBall.GetMatlName(index));
			}else{
				Singleton<UIMain>.Instance.CoinOpenWindow();
			}
		}
		return result; 
	}

	public static bool BuyExtra(int index){
		return BuyExtra(index, false);
	}

	/// <summary>
	/// half is the limited-time-offer path: it halves the price and logs under LTO. There is no
	/// lock check, so each successful buy adds stock again.
	/// </summary>
	public static bool BuyExtra(int index, bool half){
		bool result = false;
		int price = extraPrice[index];
		if(half){
			price = price/2;
		}
		if(GameController.CoinNum >= price) {
			result = true;
			GameController.CoinNum -= price;
			switch(index){
			case 0:
				GameController.SaverNum += extraNum[index];
				break;
			case 1:
				GameController.ExtraNum += extraNum[index];
				break;
			case 2:
				GameController.MultiNum += extraNum[index];
				break;
			case 3:
				GameController.DoubleScoreNum += extraNum[index];
				break;
			// The pack grants 8 savers and 5 each of extra balls, multiballs and double scores.
			case 4:
				GameController.SaverNum += 8;
				GameController.ExtraNum += 5;
				GameController.MultiNum += 5;
				GameController.DoubleScoreNum += 5;
				break;
			}
			Platform.UpdateExtraNum();
			SceneData.SaveCommonData();
			Singleton<UINotifyController>.Instance.Notify(GameData.msg[(int)MsgType.PURCHASE_FINISHED]);
			if(half){
				Platform.FlurrySend("LTO", "LTOSuccess", extraName[index]);
			}else{
				Platform.FlurrySend("StoreEvent", "itemPurchase", extraName[index]);
			}
		}else {
			// When there is no UIMain instance, the extra screen's coin window is used instead.
			if(UIMain.Instance){
				Singleton<UIMain>.Instance.CoinOpenWindow();
			}else{
				Singleton<UIExtra>.Instance.CoinOpenWindow();
			}
		}
		return result; 
	}

	void OnClickSaverBoxBuyButton(GameObject go){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		BuyExtra(0);
	}
	
	void OnClickExtraBallBuyButton(GameObject go){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		BuyExtra(1);
	}
	
	void OnClickMultiBallBuyButton(GameObject go){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		BuyExtra(2);
	}
	
	void OnClickDoubleScoreBuyButton(GameObject go){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		BuyExtra(3);
	}
	
	void OnClickCheatPackBuyButton(GameObject go){
		Singleton<SoundManager>.Instance.Play(Sound.BUTTON);
		BuyExtra(4);
	}
}
