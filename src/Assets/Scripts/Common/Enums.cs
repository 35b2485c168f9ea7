/// <summary>
/// Shared game enumerations for chest, extra, guide, game, message, notification, quest, sound, UI
/// screen and camera viewport states. Every member has an explicit value, and each enum counts up
/// from 0 without gaps. Any stored or indexed use of these numbers changes meaning if members are
/// reordered.
/// </summary>
public enum ChestState {
	None = 0,
	TapToUnlock = 1,
	Locked = 2,
	Unlocking = 3,
	OpenNow = 4,
	Opening = 5,
}

public enum ChestType {
	None = 0,
	Normal = 1,
	Rare = 2,
	First = 3,
	Second = 4,
}

public enum ExtraType {
	BallSaver = 0,
	ExtraBall = 1,
	MultiBall = 2,
	DoubleScore = 3,
	CheatsPack = 4,
	Coin = 5,
}

public enum FirstGuideType {
	SHOOT = 0,
	LEFT = 1,
	RIGHT = 2,
}

public enum GameState {
	Playing = 0,
	Pause = 1,
	Lost = 2,
	Loading = 3,
	Over = 4,
}

public enum GuideType {
	ClickPlayButton = 0,
	TapChallenge = 1,
	UnlockChest = 2,
	ClickPlayAgain = 3,
	OpenChest = 4,
	CustomBall = 5,
	CustomBallSelect = 6,
	CustomBallYes = 7,
	ReturnForQuest = 8,
	Quest = 9,
	Quest0Yes = 10,
	Quest1Yes = 11,
	QuestNo = 12,
	BuyMap = 13,
	FirstGuide = 14,
	Extras = 15,
	MultiBall = 16,
	BallSaver = 17,
	DoubleScore = 18,
	MoveMap = 19,
	BuyMapYes = 20,
	PlayNewMap = 21,
}

public enum MsgType {
	NOT_SUPPORT = 0,
	NOT_NETWORK = 1,
	PURCHASE_FINISHED = 2,
	CHEST_WAIT = 3,
	CHEST_NONE = 4,
}

/// <summary>
/// UISetting pairs DailyBonus with Platform.notification[0] and HintLogin with notification[1], the
/// same numbers as these members.
/// </summary>
public enum Notification {
	DailyBonus = 0,
	HintLogin = 1,
}

/// <summary>
/// The first four members repeat ExtraType's names and values 0 to 3.
/// </summary>
public enum QuestType {
	BallSaver = 0,
	ExtraBall = 1,
	MultiBall = 2,
	DoubleScore = 3,
	MapZero = 4,
	MapOne = 5,
	MapTwo = 6,
	MapThree = 7,
	Score = 8,
	Record = 9,
	NormalChest = 10,
	RareChest = 11,
}

public enum Sound {
	BUTTON = 0,
	SHOOT = 1,
	DOOR = 2,
	NEW_MISSION = 3,
	MISSION_REWARD = 4,
	BUMPER_LIGHT = 5,
	TRIBUMPER = 6,
	FLIPPER = 7,
	SAVER_BOX = 8,
	REVIVAL = 9,
	EXTRA_BALL = 10,
	GOLDEN_BALL = 11,
	BALL_LOST = 12,
	GAME_OVER = 13,
	WELCOME = 14,
	HIT = 15,
	PIRATE_BAR = 16,
	PIRATE_SLOT = 17,
	PIRATE_TREASURE = 18,
	PIRATE_ARROW = 19,
	PITATE_MAN = 20,
	SNOW_RING = 21,
	SNOW_TREE = 22,
	MAGIC_SCHOOL = 23,
	MAGIC_SCHOOL_DOOR = 24,
	MAGIC_TREE = 25,
	WEST_CROSSFIRE = 26,
}

/// <summary>
/// UISetting's credit button switches UIController to Credit.
/// </summary>
public enum UIState {
	Main = 0,
	Map = 1,
	Setting = 2,
	Rank = 3,
	Rating = 4,
	Market = 5,
	Coin = 6,
	Bonus = 7,
	Quest = 8,
	Sale = 9,
	Guide = 10,
	Playing = 11,
	Quit = 12,
	Pause = 13,
	Over = 14,
	BuyMap = 15,
	GuideInGame = 16,
	CustomBall = 17,
	CustomBallInfo = 18,
	Loading = 19,
	ChestGuide = 20,
	BuyMat = 21,
	Timing = 22,
	Credit = 23,
}

/// <summary>
/// UISetting shows every value other than Fulling as FLYING, and its toggle only ever produces
/// Floating or Fulling.
/// </summary>
public enum Viewport {
	Floating = 0,
	Fulling = 1,
	Shooting = 2,
	Following = 3,
	Thrilling = 4,
	Firing = 5,
	Tigering = 6,
	Tree = 7,
}
