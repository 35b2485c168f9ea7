// Scene "Main": the menu, with the services that live across scenes.
using System;
using System.Reflection;
using UnityEngine;
using B = Build;

/// <summary>
/// Builds the Main scene's menu in code. Most fields are filled through Build.Put, Build.Set and
/// Arr, which look fields up by name with reflection, so every string passed must exactly match a
/// public field of the owning script. Scenes.Load runs Build.Fill afterwards, which gives blank
/// placeholders to any inspector fields this code leaves unset.
/// </summary>
public static class MainScene {
	// n items field0.. under parent, each with a T (null: a bare GameObject); the array goes into owner's field.
	static GameObject[] Arr(Component owner, string field, GameObject parent, int n, Type t = null) {
		// Type.GetField(name) finds only public fields. The field must be an array: on any other
		// type GetElementType gives null and Array.CreateInstance throws.
		FieldInfo f = owner.GetType().GetField(field);
		Type item = f.FieldType.GetElementType();
		Array a = Array.CreateInstance(item, n);
		GameObject[] gos = new GameObject[n];
		for (int i = 0; i < n; i++) {
			gos[i] = B.Obj(field + i, parent);
			if (t != null) gos[i].AddComponent(t);
			// Any component of the element type already on the object is reused. For example, with
			// t = UISprite and a UISprite[] field, the sprite just added fills the slot and no
			// second one is made.
			Component c = gos[i].GetComponent(item);
			// The element type decides what goes in each slot: the object itself, its transform,
			// or a component of that type, added when the object has none.
			a.SetValue(item == typeof(GameObject) ? gos[i] : item == typeof(Transform) ? gos[i].transform : (object)(c != null ? c : gos[i].AddComponent(item)), i);
		}
		// The new array replaces whatever the field held. The objects are returned so callers can
		// hang children or more components on them.
		f.SetValue(owner, a);
		return gos;
	}

	/// <summary>
	/// Windows are created inactive (active false) as children of the UIMain object. Put stores the
	/// window in UIMain's field, and the script T is added to that same object.
	/// </summary>
	static T Window<T>(UIMain m, string field) where T : Component {
		return B.Put(m, field, m.gameObject, false).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text) {
		UILabel l = B.Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>
	/// The UIGetExtraNum component is not returned, so callers that need it look the label up by
	/// name afterwards.
	/// </summary>
	static void Count(string name, GameObject parent, ExtraType type) {
		B.Add<UILabel>(name, parent).gameObject.AddComponent<UIGetExtraNum>().extras = type;
	}

	static GameObject Sprite(string name, GameObject parent) {
		return B.Add<UISprite>(name, parent).gameObject;
	}

	/// <summary>
	/// A root object with no parent is handed to Engine.MakeAsset, the same treatment Fill gives
	/// its placeholder prefabs. The sprite and arc tween are added for the chest reward to use.
	/// </summary>
	static GameObject Asset(string name) {
		GameObject go = B.Obj(name);
		Engine.MakeAsset(go);
		go.AddComponent<UISprite>();
		go.AddComponent<UITweenPositionArc>();
		return go;
	}

	/// <summary>
	/// Objects are created in this order: the cross-scene services, then the camera, then the UI
	/// Root tree.
	/// </summary>
	public static void Build() {
		B.Add<Platform>("Platform");
		MusicManager music = B.Add<MusicManager>("MusicManager");
		music.gameObject.AddComponent<AudioSource>();
		// Slot 0 is the menu track and slot i + 1 is map i's track. With n map names this makes n
		// + 1 clips, and clip 3 is named mapName[2].
		music.music = new AudioClip[1 + UIMap.mapName.Length];
		for (int i = 0; i < music.music.Length; i++) music.music[i] = B.Clip<AudioClip>(i == 0 ? "menu" : UIMap.mapName[i - 1], 120f);
		B.Sounds(null);
		GameObject cam = B.Obj("Main Camera");
		// The tag lets lookups by the "MainCamera" tag find this camera.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<Animation>().clip = B.Clip<AnimationClip>("menuCamera", 30f);
		cam.AddComponent<TweenCamera>();
		GameObject root = B.Obj("UI Root");
		B.Add<Camera>("Camera", root).gameObject.AddComponent<UICamera>();
		UIMain m = B.Add<UIMain>("UIMain", root);
		GameObject ui = m.gameObject;

		// main window
		GameObject main = B.Put(m, "mainWindow", ui, false);
		// These calls have to come before the lines that follow, which use the fields they fill
		// (such as m.moreGamesButton) as parent objects.
		B.Set(m, main, "startGameButton", "moreGamesButton", "bonusButton", "saleButton", "settingButton", "mainQuestButton", "mainMarketButton");
		Label("UIMoreGames", m.moreGamesButton, "NEW").gameObject.AddComponent<UIMoreGames>();
		B.Add<UIQuestNotify>("UIQuestNotify", m.mainQuestButton).notify = Label("notify", m.mainQuestButton, "!").gameObject;

		// map window
		UIMap map = Window<UIMap>(m, "mapWindow");
		GameObject mw = map.gameObject;
		// These buttons belong to UIMain's fields but are placed under the map window.
		B.Set(m, mw, "mapQuestButton", "mapMarketButton", "mapCoinButton", "mapReturnButton", "guideButton", "rankButton", "customBallButton");
		// The map reuses UIMain's rank button rather than creating its own.
		map.rankButton = m.rankButton;
		map.resumeLabel = Label("resumeLabel", B.Put(map, "resumeButton", mw), "Play");
		map.restartUIButton = B.Put(map, "restartButton", mw).AddComponent<UIButton>();
		// restartButton is the object Put created on the line before, so the label lands under the
		// restart button.
		map.restartLabel = Label("restartLabel", map.restartButton, "Restart");
		B.Set(map, mw, "prevButton", "nextButton", "lockButton", "chestDescriptionButton", "guideMapBackground");
		Arr(map, "indexButton", mw, GameController.mapNum, typeof(UISprite));
		map.indexUISpirate = Array.ConvertAll(map.indexButton, b => b.GetComponent<UISprite>());
		// Every slot starts null, so Fill later gives each slot a placeholder object named
		// indexHighlightGO0, indexHighlightGO1 and so on.
		map.indexHighlightGO = new GameObject[GameController.mapNum];
		map.scrollViewPanel = B.Add<UIPanel>("scrollViewPanel", mw).gameObject;
		map.mScrollView = map.scrollViewPanel.AddComponent<UIScrollView>();
		map.mCenterOnChild = B.Add<UICenterOnChild>("grid", map.scrollViewPanel);
		// A cell width of one standard screen width gives each map page a full screen, letting
		// UICenterOnChild snap from page to page.
		map.mCenterOnChild.gameObject.AddComponent<UIGrid>().cellWidth = UIScreen.STANDARD_SCREEN_WIDTH;
		GameObject[] tables = Arr(map, "mapTrans", map.mCenterOnChild.gameObject, GameController.mapNum);
		// This needs UIMap.mapName to hold at least mapNum names; with fewer, the index goes out
		// of range.
		for (int i = 0; i < GameController.mapNum; i++) Label("nameLabel", tables[i], UIMap.mapName[i]);
		B.Set(map, B.Put(map, "buyMapWindow", mw), "buyMapLabel", "buyMapYesButton", "buyMapNoButton", "buyMapCloseButton");
		B.Set(map, B.Put(map, "chestDescriptionWindow", mw), "chestDescriptionOkButton", "chestDescriptionCloseButton");

		// chests on the map
		UIChestController chests = B.Add<UIChestController>("UIChestController", mw);
		GameObject cg = chests.gameObject;
		// Each chest gets a UIChest beside the UISprite that Arr added.
		foreach (GameObject c in Arr(chests, "chest", cg, 4, typeof(UISprite))) c.AddComponent<UIChest>();
		Arr(chests, "chestBackground", cg, 4, typeof(UISprite));
		B.Set(chests, B.Put(chests, "chestGuide", cg), "chestGuideSprite", "chestGuideLabel");
		Count("coinLabel", cg, ExtraType.Coin);
		// Count does not return its label, so the object is found by its name, "coinLabel".
		chests.coinLabel = cg.transform.Find("coinLabel").gameObject;

		// the windows opened from the main and map windows
		UIMarket market = Window<UIMarket>(m, "marketWindow");
		GameObject mk = market.gameObject;
		B.Set(m, mk, "marketReturnButton", "marketCoinButton");
		Arr(market, "extraBuyButton", mk, 5);
		Arr(market, "extraPriceLabel", mk, 5);
		Arr(market, "extraDescriptionLabel", mk, 5);
		market.uiGetExtraNum = new UIGetExtraNum[5];
		for (int i = 0; i < 5; i++) {
			// Slots 0 to 3 count ExtraType values 0 to 3, and slot 4 counts coins.
			Count("uiGetExtraNum" + i, mk, i < 4 ? (ExtraType)i : ExtraType.Coin);
			market.uiGetExtraNum[i] = mk.transform.Find("uiGetExtraNum" + i).GetComponent<UIGetExtraNum>();
		}

		UICoin coin = Window<UICoin>(m, "coinWindow");
		Arr(coin, "coinBuyButton", coin.gameObject, 6);
		Arr(coin, "coinPriceLabel", coin.gameObject, 6);
		// notifyLabel is created under notify, and its tween moves the label inside the notify
		// object.
		B.Put(coin, "notifyLabel", B.Put(coin, "notify", coin.gameObject)).AddComponent<TweenPosition>();

		// UIMain's bonusController and the window's component are the same UIBonus.
		UIBonus bonus = m.bonusController = Window<UIBonus>(m, "bonusWindow");
		B.Put(m, "bonusReturnButton", bonus.gameObject);
		Arr(bonus, "claimButton", bonus.gameObject, 7, typeof(UISprite));
		bonus.claimSprite = new UISprite[7];
		for (int i = 0; i < 7; i++) bonus.claimSprite[i] = bonus.claimButton[i].GetComponent<UISprite>();
		bonus.claimCheck = new GameObject[7];
		// Each claim button gets a "claimed" label as its check mark.
		for (int i = 0; i < 7; i++) bonus.claimCheck[i] = Label("claimCheck" + i, bonus.claimButton[i], "claimed").gameObject;

		UIQuest quest = m.questController = Window<UIQuest>(m, "questWindow");
		B.Put(m, "questReturnButton", quest.gameObject);
		GameObject[] qs = Arr(quest, "questGO", quest.gameObject, 2, typeof(TweenPosition));
		quest.questTweenPos = new TweenPosition[2];
		quest.awardLabel = new UILabel[2];
		quest.descriptionLabel = new UILabel[2];
		quest.confirmButton = new GameObject[2];
		quest.confirmUIButton = new UIButton[2];
		quest.confirmLabel = new UILabel[2];
		quest.changeableButton = new GameObject[2];
		quest.changeableUIButton = new UIButton[2];
		// In both quest slots, the confirm and changeable GameObject fields hold the same objects
		// as their UIButton twins.
		for (int i = 0; i < 2; i++) {
			quest.questTweenPos[i] = qs[i].GetComponent<TweenPosition>();
			quest.awardLabel[i] = B.Add<UILabel>("awardLabel" + i, qs[i]);
			quest.descriptionLabel[i] = B.Add<UILabel>("descriptionLabel" + i, qs[i]);
			quest.confirmUIButton[i] = B.Add<UIButton>("confirmButton" + i, qs[i]);
			quest.confirmButton[i] = quest.confirmUIButton[i].gameObject;
			quest.confirmLabel[i] = B.Add<UILabel>("confirmLabel" + i, quest.confirmButton[i]);
			quest.changeableUIButton[i] = B.Add<UIButton>("changeableButton" + i, qs[i]);
			quest.changeableButton[i] = quest.changeableUIButton[i].gameObject;
		}

		UISale sale = m.saleController = Window<UISale>(m, "saleWindow");
		B.Put(m, "saleReturnButton", sale.gameObject);
		sale.buyUIButton = B.Put(sale, "buyButton", sale.gameObject).AddComponent<UIButton>();
		B.Put(sale, "buyLabel", sale.buyButton);
		// The time-left label sits on the sale button of the main window but reads from the sale
		// window's controller.
		B.Add<UILabel>("UIGetSaleTimeLeft", m.saleButton).gameObject.AddComponent<UIGetSaleTimeLeft>().saleController = sale;

		UISetting setting = m.settingController = Window<UISetting>(m, "settingWindow");
		GameObject sw = setting.gameObject;
		B.Put(m, "settingReturnButton", sw);
		B.Set(setting, sw, "soundButton", "musicButton", "notificationButton", "viewportButton", "creditButton");
		setting.soundCheckmark = Label("soundCheckmark", setting.soundButton, "on").gameObject;
		setting.musicCheckmark = Label("musicCheckmark", setting.musicButton, "on").gameObject;
		setting.notificationCheckmark = Label("notificationCheckmark", setting.notificationButton, "on").gameObject;
		B.Put(setting, "viewportText", setting.viewportButton);
		// Put creates the credit window inactive in setting.creditWindow, and the UICredit added
		// to it gets a reference back to that same object.
		UICredit credit = B.Put(setting, "creditWindow", sw, false).AddComponent<UICredit>();
		credit.creditWindow = setting.creditWindow;
		B.Put(credit, "creditCloseButton", credit.gameObject);
		Label("creditText", credit.gameObject, "Credits");

		UIRank rank = Window<UIRank>(m, "rankWindow");
		B.Put(m, "rankReturnButton", rank.gameObject);

		UITableGuide guide = m.tableGuideController = Window<UITableGuide>(m, "guideWindow");
		B.Put(m, "guideReturnButton", guide.gameObject);
		foreach (GameObject g in Arr(guide, "mapGuide", guide.gameObject, GameController.mapNum, typeof(UISprite))) {
			// Arr names the objects "mapGuide0", "mapGuide1" and so on, and "mapGuide" has eight
			// characters, so name[8] is the digit. "mapGuide2" therefore gives mapName[2]. Only
			// single-digit indices read correctly.
			Label("title", g, UIMap.mapName[g.name[8] - '0'] + " guide");
			g.GetComponent<UISprite>().width = 480;
			g.transform.localScale = new Vector3(2f, 2f, 1f);
		}

		UICustomBall balls = Window<UICustomBall>(m, "customBallWindow");
		GameObject bw = balls.customBallWindow = balls.gameObject;
		B.Set(balls, bw, "yesButton", "noButton", "customBallInfoButton", "guideScrollViewBackground", "guideCustomBallBackground");
		GameObject[] maps = Arr(balls, "map", bw, GameController.mapNum);
		// Materials go ten to a page: material 23 goes under maps[2]. Each material sprite gets a
		// "lock" sprite child. This needs matNum to be at most ten times mapNum.
		for (int i = 0; i < UICustomBall.matNum; i++) Sprite("lock", Sprite(UICustomBall.GetMatlName(i), maps[i / 10]));
		Sprite("lock", balls.defaultBall = Sprite("defaultBall", bw));
		B.Set(balls, B.Put(balls, "customBallInfoWindow", bw), "customBallInfoConfirmButton", "customBallInfoCloseButton");
		B.Set(balls, B.Put(balls, "buyMatWindow", bw), "buyMatYesButton", "buyMatNoButton", "buyMatCloseButton", "buyMatLabel");
		B.Add<UISprite>("UICustomBallGuide", m.customBallButton).gameObject.AddComponent<UICustomBallGuide>().customBall = balls;

		UIQuit quit = Window<UIQuit>(m, "quitGameWindow");
		B.Set(quit, quit.gameObject, "quitGameYesButton", "quitGameNoButton", "quitGameMoreGamesButton", "quitContainer", "quitTitle");
		// The quit title is given a UILabel whose text is "Quit the game?".
		quit.quitTitle.gameObject.AddComponent<UILabel>().text = "Quit the game?";

		// toasts, chest rewards and first-time guides, over every window
		UINotifyController notify = B.Add<UINotifyController>("UINotifyController", ui);
		// The notify window starts inactive, with the label as its child.
		notify.notifyLabel = B.Add<UINotifyLabel>("notifyLabel", B.Put(notify, "notifyWindow", notify.gameObject, false));
		notify.notifyLabel.gameObject.AddComponent<TweenPosition>();
		UIChestReward reward = B.Add<UIChestReward>("UIChestReward", ui);
		reward.parent = reward.gameObject;
		// Each reward prefab comes from Asset, which gives it a sprite and an arc tween.
		reward.coinPrefab = Asset("coinPrefab");
		reward.ballPrefab = Asset("ballPrefab");
		reward.extraPrefab = Asset("extraPrefab");

		UIGuideController guides = B.Add<UIGuideController>("UIGuideController", ui);
		// targets and next are indexed by GuideType value, with 22 entries each. Both must cover
		// guideNum entries.
		GameObject[] nodes = guides.guideNode = new GameObject[UIGuideController.guideNum];
		// maps[0]'s first child is material 0's sprite, which was added first in the loop above.
		// Guides 14 to 19 have no target.
		GameObject[] targets = { map.resumeButton, chests.chestGuide, chests.chest[0], map.resumeButton, chests.chest[0], m.customBallButton,
			maps[0].transform.GetChild(0).gameObject, balls.yesButton, m.mapReturnButton, m.mainQuestButton, quest.confirmButton[0], quest.confirmButton[1],
			m.questReturnButton, map.lockButton, null, null, null, null, null, null, map.buyMapYesButton, map.resumeButton };
		// next[i] is the guide that follows guide i, and -1 ends the chain. For example, 1 → 2 →
		// 3, 5 → 6 → 7 → 8, 9 → 10 → 11 → 12, and 19 → 13 → 20 → 21.
		int[] next = { -1, 2, 3, -1, -1, 6, 7, 8, -1, 10, 11, 12, -1, 20, -1, -1, -1, -1, -1, 13, 21, -1 };
		for (int i = 0; i < nodes.Length; i++) {
			// Each guide node starts inactive and holds a hand sprite plus a tip label showing the
			// guide's enum name.
			nodes[i] = B.Obj("guideNode" + i, guides.gameObject, false);
			GameObject hand = Sprite("handTrans", nodes[i]);
			hand.AddComponent<TweenAlpha>();
			Label("tip", nodes[i], ((GuideType)i).ToString());
			if ((GuideType)i == GuideType.TapChallenge) {
				UIGuideLine line = nodes[i].AddComponent<UIGuideLine>();
				line.tapButton = targets[i];
				line.curGuide = (GuideType)i;
				line.isContinueNext = true;
				line.nextGuide = (GuideType)next[i];
			} else if ((GuideType)i == GuideType.MoveMap) {
				UIHandMove move = nodes[i].AddComponent<UIHandMove>();
				hand.AddComponent<TweenPosition>();
				move.handTrans = hand.transform;
				move.scrollViewPanel = map.scrollViewPanel.GetComponent<UIPanel>();
				move.curGuide = (GuideType)i;
				move.isContinueNext = true;
				move.nextGuide = (GuideType)next[i];
				// A click on the map's next button sends ContinueNext to the node.
				// DontRequireReceiver means no error is raised if nothing handles it.
				UIEventListener.Get(map.nextButton).onClick += go => move.gameObject.SendMessage("ContinueNext", go, SendMessageOptions.DontRequireReceiver);
			} else {
				UIHand h = nodes[i].AddComponent<UIHand>();
				hand.AddComponent<TweenScale>();
				h.handTrans = hand.transform;
				h.targetButton = targets[i];
				h.curGuide = (GuideType)i;
				// Here a guide continues only when a next guide exists. When it does not,
				// nextGuide keeps its default value.
				h.isContinueNext = next[i] >= 0;
				if (next[i] >= 0) h.nextGuide = (GuideType)next[i];
			}
		}
	}
}
