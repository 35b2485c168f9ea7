// Scenes "Map0".."Map3": a table, with the parts every table uses and the special parts of its own.
using UnityEngine;
using B = Build;

public static partial class TableScene {
	/// <summary>
	/// Part hangs its object under table and Window under ui, so table must be set before any Part
	/// call and ui before any Window call.
	/// </summary>
	static GameObject table, ui;

	/// <summary>The prefabs Resources.Load finds: the first-play guide's triggers and the flies effect.</summary>
	public static void RegisterPrefabs() {
		// The three trigger boxes are children of guide, so registering guide under
		// FirstGuide/FirstGuide carries leftGuide, rightGuide and resetGuide with it.
		GameObject guide = B.Obj("FirstGuide"), flies = B.Obj("Flies");
		GameObject[] parts = { B.Obj("leftGuide", guide), B.Obj("rightGuide", guide), B.Obj("resetGuide", guide) };
		Engine.MakeAsset(guide);
		Engine.MakeAsset(flies);
		for (int i = 0; i < 3; i++) parts[i].AddComponent<BoxCollider>().isTrigger = true;
		parts[0].AddComponent<FirstGuideTrigger>().guideType = FirstGuideType.LEFT;
		parts[1].AddComponent<FirstGuideTrigger>().guideType = FirstGuideType.RIGHT;
		parts[2].AddComponent<ResetFirstGuide>();
		Resources.Register("FirstGuide/FirstGuide", guide);
		Resources.Register("Effect/Flies", flies);
	}

	/// <summary>
	/// The shared table, camera and UI come first, then Parts(index) adds that map's own pieces,
	/// and GameController is added last, after every other object.
	/// </summary>
	public static void Build(int index) {
		table = B.Obj("Table");
		GameObject shadow = B.Obj("BallShadow", table), ball = B.Obj("Ball", shadow);
		// The Ball tag is how MatController.SetMaterial finds it to change its material.
		ball.tag = "Ball";
		// x -2.2 is the lane of Plunger, Shooter and ShooterTrigger, just above the Plunger at y
		// -3.8.
		ball.transform.position = new Vector3(-2.2f, -3.5f, 0f);
		ball.AddComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<MeshRenderer>();
		ball.AddComponent<StuckDetection>();
		ball.AddComponent<DontGoThroughThings>();
		ball.AddComponent<VelocityController>();
		B.Add<Shadow>("Shadow", shadow).target = ball.transform;
		BallController balls = B.Add<BallController>("BallController", table);
		// Set adds children named after these fields under table and, the fields being Transforms,
		// stores their transforms, which the next lines move.
		B.Set(balls, table, "reviveTransform", "targetTransform");
		balls.reviveTransform.position = new Vector3(0f, 3f, 0f);
		balls.targetTransform.position = new Vector3(0.1f, 3.1f, 0f);
		B.Add<MatController>("MatController", table);
		B.Add<GoldenController>("GoldenController", table);
		B.Add<ExtraLife>("ExtraLife", table);
		B.Add<ShakeDetection>("ShakeDetection", table);
		B.Add<CameraZoom>("CameraZoom", table);
		B.Sounds(table);
		Part<ReadyGo>("Plunger", -2.2f, -3.8f);
		Part<Shooter>("Shooter", -2.2f, -4f);
		Part<ShooterTrigger>("ShooterTrigger", -2.2f, 2f, true);
		Part<TurnController>("Drain", 0f, -6f, true);
		Part<MissionController>("MissionController", 0f, 4f, true);
		Part<ExtrasGuideTrigger>("ExtrasGuideTrigger", -2.2f, 3f, true);
		for (int i = 0; i < 2; i++) {
			// i 0 gives leftFlipper at x 1 and slingshot0 at 1.5; i 1 gives rightFlipper at x -1
			// and slingshot1 at -1.5.
			FlipperController f = Part<FlipperController>(i == 0 ? "leftFlipper" : "rightFlipper", 1f - 2 * i, -5f);
			f.gameObject.AddComponent<HingeJoint>();
			f.gameObject.AddComponent<Rigidbody>();
			AngularBumper sling = Part<AngularBumper>("slingshot" + i, 1.5f - 3 * i, -3f);
			sling.belt = B.Add<Animation>("belt", sling.gameObject);
			sling.belt.clip = B.Clip<AnimationClip>("Take 001", 0.5f);
			Part<ScoreOnTrigger>("scoreTrigger" + i, 1.5f - 3 * i, 1f, true);
		}
		GameObject bumpers = B.Obj("bumpers", table);
		// lightColor gets three unset slots, which Build.Fill, run after each scene is built,
		// tries to fill with placeholders.
		bumpers.AddComponent<ScoreRatio>().lightGroup = bumpers.AddComponent<LightGroup>();
		bumpers.GetComponent<LightGroup>().lightColor = new Flicker[3];
		// Each bumper is made under table at x -1, 0 or 1, then moved under bumpers.
		for (int i = 0; i < 3; i++) Part<BumperController>("bumper" + i, i - 1f, 2.5f).transform.parent = bumpers.transform;
		foreach (Viewport v in new[] { Viewport.Shooting, Viewport.Following, Viewport.Thrilling }) {
			// A zone's y is its Viewport value minus 2, and its name is the value's name plus
			// Trigger.
			ViewportOnTrigger zone = Part<ViewportOnTrigger>(v + "Trigger", 0f, (int)v - 2f, true);
			zone.isEnter = zone.isExit = true;
			zone.targetViewport = v;
		}
		DoorController door = Part<DoorController>("Door0", 1.5f, 3f);
		door.tag = "Door";
		door.gameObject.AddComponent<HingeJoint>();
		DoorTrigger doorTrigger = Part<DoorTrigger>("doorTrigger0", 1.5f, 2f, true);
		doorTrigger.door = door;
		doorTrigger.isUp = true;
		B.Obj("Wall", table).AddComponent<BoxCollider>();
		// The camera is a scene root, not under table; turned 180 degrees round y from z 7, it
		// faces toward negative z.
		GameObject cam = B.Obj("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0f, -2.5f, 7f);
		cam.transform.rotation = Quaternion.Euler(340f, 180f, 0f);
		cam.AddComponent<CameraController>().floatingMaxOffset = new Vector3(2f, 5f, 1f);
		// UI must run before the SaverBox steps, because saverState is made under ui.
		UI();
		SaverBox saver = Part<SaverBox>("SaverBox", 0f, -4.5f);
		saver.saverCollider = saver.collider;
		saver.gameObject.AddComponent<MeshRenderer>().material = new Material((Shader)null);
		saver.gameObject.AddComponent<SaverColor>();
		// targetTransform goes under table and saverState under ui, where Faded gives it a sprite
		// and a disabled alpha tween.
		B.Set(saver, table, "targetTransform");
		saver.targetTransform.position = new Vector3(0f, -4.5f, -0.05f);
		B.Set(saver, ui, "saverState");
		Faded(saver.saverState);
		Parts(index);
		B.Add<GameController>("GameController", table);
	}

	static void UI() {
		ui = B.Obj("UI Root");
		UIExtra extra = B.Add<UIExtra>("UIExtra", ui);
		// Window makes the inactive window under ui and stores it in the owner's field of the same
		// name, so every name passed must be such a field.
		UIPause pause = Window(extra, "pauseWindow").AddComponent<UIPause>();
		B.Add<UILabel>("UIGetRecord", pause.gameObject).gameObject.AddComponent<UIGetRecord>();
		extra.challenge = pause.challenge = B.Add<UISprite>("challenge", ui);
		extra.challenge.gameObject.AddComponent<UIGetChallenge>().challenge = extra.challenge.gameObject;
		Window(extra, "rateWindow").AddComponent<UIRating>();
		extra.chestTipController = Window(extra, "chestTipWindow").AddComponent<UIChestTip>();
		B.Set(extra, Window(extra, "extraBallWindow"), "extraBallYesButton", "extraBallNoButton", "extraBallCloseButton");
		B.Set(extra, Window(extra, "newPlayerWindow"), "newPlayerYesButton", "newPlayerNoButton", "newPlayerCloseButton", "userName");
		Window(extra, "shakeWindow");
		B.Set(extra, Window(extra, "waitWindow"), "waitConfirmButton", "waitCloseButton", "waitLabel");
		B.Set(extra, Window(extra, "buyExtraWindow"), "buyExtraLabel", "buyExtraYesButton", "buyExtraNoButton", "buyExtraCloseButton");
		UICoin coin = Window(extra, "coinWindow").AddComponent<UICoin>();
		// Six unset slots each, which Build.Fill, if it reaches UICoin, fills with placeholders
		// named coinBuyButton0 to 5 and coinPriceLabel0 to 5 under the coin window.
		coin.coinBuyButton = new GameObject[6];
		coin.coinPriceLabel = new UILabel[6];
		// notify starts inactive; Notify gives it a disabled position tween and returns the
		// UINotifyLabel it adds.
		coin.notifyLabel = Notify(coin.notify = B.Obj("notify", coin.gameObject, false));
		UITiming timing = extra.uiTiming = Window(extra, "timingWindow").AddComponent<UITiming>();
		B.Set(timing, timing.gameObject, "timingTrans");
		Hand(timing.timingTrans.gameObject, false).AddComponent<UILabel>();
		B.Set(extra, ui, "extrasButton", "doubleScoreState");
		extra.extrasUIButton = extra.extrasButton.AddComponent<UIButton>();
		Faded(extra.doubleScoreState);
		GameObject panel = B.Obj("extrasPanel", ui);
		extra.tweenPos = Tween<TweenPosition>(panel);
		B.Set(extra, panel, "ballSaverButton", "multiBallButton", "doubleScoreButton", "ballSaverLabel", "multiBallLabel", "doubleScoreLabel");
		UIFirstGuide first = Window(extra, "firstGuideWindow").AddComponent<UIFirstGuide>();
		// handTrans is indexed, not allocated, so UIFirstGuide must already hold an array of at
		// least three; only hand 0 moves, the other two scale.
		for (int i = 0; i < 3; i++) first.handTrans[i] = Hand(B.Obj("handTrans" + i, B.Obj("hand" + i, first.gameObject)), i == 0).AddComponent<UISprite>().transform;
		B.Set(first, first.gameObject, "displayBoardGuide");
		B.Set(first, first.displayBoardGuide, "tapButton");
		UIExtrasGuide guide = Window(extra, "extrasGuideWindow").AddComponent<UIExtrasGuide>();
		guide.extrasGuideNode = new GameObject[2];
		guide.extraHand = new UIHand[2];
		for (int i = 0; i < 2; i++) {
			// Node i starts inactive; hand 0 points at extrasButton and hand 1 at multiBallButton,
			// which is why the extras panel is built before this loop.
			UIHand hand = guide.extraHand[i] = B.Add<UIHand>("extraHand" + i, guide.extrasGuideNode[i] = B.Obj("extrasGuideNode" + i, guide.gameObject, false));
			hand.targetButton = i == 0 ? extra.extrasButton : extra.multiBallButton;
			hand.curGuide = i == 0 ? GuideType.Extras : GuideType.MultiBall;
			hand.handTrans = Hand(B.Obj("handTrans", hand.gameObject), false).AddComponent<UISprite>().transform;
		}
		UIDisplayBoard board = B.Add<UIDisplayBoard>("UIDisplayBoard", ui);
		B.Set(board, board.gameObject, "backgroundTransform", "alphaTransform");
		board.backgroundTween = Tween<TweenScale>(board.backgroundTransform.gameObject);
		board.alphaTween = Tween<TweenScale>(board.alphaTransform.gameObject);
		B.Set(board, board.alphaTransform.gameObject, "alphaText");
		board.lifeSprite = new UISprite[3];
		UINotifyController notify = B.Add<UINotifyController>("UINotifyController", ui);
		notify.notifyLabel = Notify(notify.notifyWindow = B.Obj("notifyWindow", ui, false));
	}

	/// <summary>A table part: T on an object with a collider (a trigger if asked) at x, y.</summary>
	static T Part<T>(string name, float x, float y, bool trigger = false) where T : Component {
		// The collider is always a BoxCollider, solid unless trigger is passed, and the part
		// always sits at z 0.
		T part = B.Add<T>(name, table);
		part.transform.position = new Vector3(x, y, 0f);
		part.gameObject.AddComponent<BoxCollider>().isTrigger = trigger;
		return part;
	}

	/// <summary>An inactive window of the in-game UI, put in the field of that name.</summary>
	static GameObject Window(Component owner, string field) {
		// Put looks the field up by name among the public fields of the owner's type.
		return B.Put(owner, field, ui, false);
	}

	static T Tween<T>(GameObject go) where T : UITweener {
		T tween = go.AddComponent<T>();
		// Every tween starts disabled, so none plays until the game enables it.
		tween.enabled = false;
		return tween;
	}

	/// <summary>A guide hand or countdown: fades, and moves (or scales).</summary>
	static GameObject Hand(GameObject go, bool moves) {
		// Hands always fade; moves picks a position tween, otherwise a scale tween.
		Tween<TweenAlpha>(go);
		if (moves) Tween<TweenPosition>(go);
		else Tween<TweenScale>(go);
		return go;
	}

	static void Faded(GameObject go) {
		go.AddComponent<UISprite>();
		Tween<TweenAlpha>(go);
	}

	static UINotifyLabel Notify(GameObject go) {
		Tween<TweenPosition>(go);
		return go.AddComponent<UINotifyLabel>();
	}
}
