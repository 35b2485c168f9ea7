/*
 * Drives the game's menus through Host.Run, which takes a save folder and a list of typed commands
 * and returns the printed output as text; the tests then check that text and the values Host.Saved
 * reads back from the save. A save comes from Host.NewSave, or from Host.Save with "type key
 * value" entries for a state an earlier play would leave. Again puts a bonus-window close in front
 * of the commands for saves whose start opens that window. InOrder checks that snippets appear in
 * sequence and Count counts them, so both the order and the number of appearances can be asserted.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// The menu, typed into the example as a player would; coins come from the game or a prepared save.
public class MenuTests {
	/// <summary>
	/// Prefix of the coin label line. Tests append the expected amount, so Coins + "0" expects zero
	/// coins, while the bare prefix only checks that the label was printed.
	/// </summary>
	const string Coins = "UIChestController/coinLabel: ";
	/// <summary>
	/// The coin window's first price line. Its presence is the sign that a purchase fell short and
	/// the game opened the coin window instead of completing it.
	/// </summary>
	const string CoinWindow = "coinWindow/coinPriceLabel0: 5000";

	/// <summary>
	/// Every menu run goes through here, so an exception printed anywhere in the output fails the
	/// test even when all the expected snippets are present.
	/// </summary>
	static string Run(string save, params string[] commands) {
		string output = Host.Run(save, commands);
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	// Runs a prepared save, first closing the bonus window its start opens.
	static string Again(string save, params string[] commands) {
		// The close click goes first, so the given commands act on the main menu and not on the
		// bonus window.
		return Run(save, new[] { "click bonusReturnButton" }.Concat(commands).ToArray());
	}

	static int Count(string output, string text) {
		int n = 0;
		// Each search starts after the end of the previous match, so matches never overlap. For
		// example, Count("x!x!", "x!") finds 0, then searches from 2 and finds 2, then searches
		// from 4 and gets -1, giving 2.
		for (int at = output.IndexOf(text); at >= 0; at = output.IndexOf(text, at + text.Length)) n++;
		return n;
	}

	/// <summary>
	/// Each step is searched for only after the end of the previous step's match. Two equal steps
	/// therefore need two separate occurrences, as with the twin notify checks in
	/// TableSelectMovesBetweenTablesAndPlays. On failure the message gives the step, the position
	/// searched from and the whole output.
	/// </summary>
	static void InOrder(string output, params string[] steps) {
		int at = 0;
		foreach (string step in steps) {
			int found = output.IndexOf(step, at);
			Assert.True(found >= 0, "missing '" + step + "' after " + at + " in:\n" + output);
			at = found + step.Length;
		}
	}

	/// <summary>
	/// Local-time ticks a given number of seconds from now, used for saved deadlines such as
	/// questTime and chestLimitedTime_0. Ticks(3600) is an hour ahead, and Ticks(-5) lies five
	/// seconds in the past, so that deadline has already passed.
	/// </summary>
	static long Ticks(int seconds) {
		return DateTime.Now.AddSeconds(seconds).Ticks;
	}

	[Fact]
	public void StartLoadsTheSaveAndASecondStartKeepsIt() {
		string save = Host.NewSave();
		string first = Run(save, "show", "click mainMarketButton", "show", "click marketReturnButton", "click bonusButton", "click claimButton0");
		// After the first run the market reads 3 for each of the first four extras and 0 for the
		// fifth.
		InOrder(first, "scene Main", "mainQuestButton/notify: !", "uiGetExtraNum0: 3", "uiGetExtraNum1: 3", "uiGetExtraNum2: 3", "uiGetExtraNum3: 3", "uiGetExtraNum4: 0");
		// The second start of the same save shows 500 for the fifth extra, so the bonus claimed in
		// the first run was kept in the save. Again is needed because this start opens the bonus
		// window.
		InOrder(Again(save, "click mainMarketButton", "show"), "scene Main", "uiGetExtraNum3: 3", "uiGetExtraNum4: 500");
	}

	[Fact]
	public void TableSelectMovesBetweenTablesAndPlays() {
		// With ftGe_0 and ldSt_0 true and lf_0 2, table 0 reads Resume. The run steps to the next
		// table, declines to buy the locked fourth one, leaves the map window once with Escape and
		// once with mapReturnButton, and finally resumes table 0.
		string output = Run(Host.Save("bool ftGe_0 true", "bool ldSt_0 true", "int lf_0 2"), "click bonusReturnButton", "click startGameButton", "show",
			"click nextButton", "show", "click indexButton3", "click lockButton", "show", "click buyMapNoButton", "click prevButton", "key Escape", "show",
			"click startGameButton", "click indexButton2", "click indexButton0", "click mapReturnButton", "show", "click startGameButton", "click resumeButton", "wait 1");
		InOrder(output, "resumeLabel: Resume", "Challenge: Finish the game!", "resumeLabel: Buy", "buy the table Westbar ?",
			"mainQuestButton/notify: !", "mainQuestButton/notify: !", "scene Loading", "scene Map0");
		// The badge appears in the two shows made back on the main menu, and in none of the three
		// shows made inside the map window.
		Assert.Equal(2, Count(output, "mainQuestButton/notify: !"));
	}

	[Fact]
	public void BuyingTablesSpendsCoinsUntilTooFew() {
		// The 2000 coins pay for tables 1 and 2 and leave 0, so the attempt on table 3 opens the
		// coin window instead.
		string save = Host.Save("int cNN 2000");
		string output = Again(save, "click startGameButton", "click nextButton", "click lockButton", "click buyMapYesButton", "click nextButton",
			"click resumeButton", "click buyMapYesButton", "show", "click nextButton", "click resumeButton", "click buyMapYesButton", "show",
			"key Escape", "click buyMapNoButton", "click prevButton", "click resumeButton", "wait 1");
		InOrder(output, "resumeLabel: Play", Coins + "0", CoinWindow, "scene Loading", "scene Map2");
		// Only isMPLK_3 still reads "true", so the refused purchase changed nothing. prevButton
		// then returns to table 2, the last one bought, and resuming loads Map2.
		Assert.Equal(new[] { "false", "false", "false", "true" }, Enumerable.Range(0, 4).Select(i => Host.Saved(save, "isMPLK_" + i)));
	}

	[Fact]
	public void MarketSellsExtrasForCoins() {
		string save = Host.Save("int cNN 10000");
		string output = Again(save, "click mainMarketButton", "click extraBuyButton0", "click extraBuyButton2", "show", "wait 1.5", "click extraBuyButton1", "show");
		// The extras go from 3 to 18 and 13. The third purchase opens the coin window and does not
		// add to extra 1, which stays at 3.
		InOrder(output, "uiGetExtraNum0: 18", "uiGetExtraNum1: 3", "uiGetExtraNum2: 13", "uiGetExtraNum4: 0", "itemLabel: Purchase successfully!", CoinWindow);
		// Only the show before the 1.5 s wait still holds the toast. The failed purchase adds no
		// toast of its own.
		Assert.Equal(1, Count(output, "Purchase successfully!"));
		// The saved values match the displayed counts, so the purchases were written to the save.
		Assert.Equal(new[] { "18", "3", "13" }, new[] { Host.Saved(save, "srBx"), Host.Saved(save, "eaBl"), Host.Saved(save, "mlBl") });
	}

	[Fact]
	public void CoinShopAsksBillingAndAddsNothing() {
		string output = Run(Host.NewSave(), "click startGameButton", "click mapCoinButton", "click coinBuyButton0", "click coinBuyButton5", "click coinCloseButton", "show",
			"click mapMarketButton", "click marketCoinButton", "key Escape", "click marketReturnButton", "show");
		// Each coin button only reports internalBilling with its index. The coin label stays at 0,
		// and the route through the market is closed with Escape.
		InOrder(output, "android: internalBilling 0", "android: internalBilling 5", "resumeLabel: Play", Coins + "0", "resumeLabel: Play");
		// The coin window's price label is never printed on either route.
		Assert.Equal(0, Count(output, CoinWindow));
	}

	[Fact]
	public void DailyBonusGivesTodaysRewardOnly() {
		string save = Host.NewSave();
		string output = Run(save, "click bonusButton", "click claimButton1", "show", "click claimButton0", "click claimButton0", "show", "click bonusReturnButton", "click bonusButton", "show");
		// Clicking claimButton1, which is not today's button, prints no claimed check. The two
		// claimButton0 clicks come next.
		InOrder(output, "android: internalGetBonusDayCount", "android: internalSetBonusDay", "claimCheck0: claimed", "claimCheck0: claimed");
		// The first show has no claimed check, and each later show has one, which makes two in
		// all.
		Assert.Equal(2, Count(output, "claimed"));
		// Clicking claimButton0 twice still leaves 500 coins, so only one reward was paid.
		Assert.Equal("500", Host.Saved(save, "cNN"));
	}

	[Fact]
	public void QuestsShowRewardsGiveCoinsAndChangeOnce() {
		// isQuestFinished_0 true makes quest 0's reward ready. confirmButton1, for the unfinished
		// quest, is clicked before confirmButton0.
		string output = Again(Host.Save("bool isQuestFinished_0 true"), "click mainQuestButton", "show", "click confirmButton1", "click confirmButton0", "show",
			"wait 1", "click changeableButton1", "wait 1", "show", "click changeableButton0", "wait 1", "show", "key Escape", "click startGameButton", "show");
		InOrder(output, "awardLabel0: x200", "descriptionLabel0: Use item Mutiball once.", "awardLabel1: x160", "descriptionLabel1: Play the table PIRATE once.",
			"Objective complete, you receive 200 coins!", Coins + "200");
		// Quest 0's text is seen only in the first show, because taking its reward replaces it.
		Assert.Equal(1, Count(output, "Use item Mutiball once."));
		// Quest 1's text lasts two shows, until changeableButton1 replaces it.
		Assert.Equal(2, Count(output, "Play the table PIRATE once."));
		// Splitting on the label0 prefix gives one piece per show. Skip(3) drops the text before
		// the first show and the first two shows, so the remaining lines start at the third show.
		// All of them must be equal, so the later changeableButton0 click left quest 0 as it was.
		string[] last = output.Split("descriptionLabel0: ").Skip(3).Select(s => s.Substring(0, s.IndexOf('\n'))).ToArray();
		Assert.Single(last.Distinct());
	}

	[Theory]
	[InlineData(3600, false)]
	[InlineData(-1, true)]
	public void QuestChangeComesBackAfterSixHours(int timeLeft, bool changes) {
		// With isQuestChange false, a deadline an hour ahead keeps Mutiball after the change
		// click. A deadline one second past lets the click replace it.
		string output = Again(Host.Save("bool isQuestChange false", "long questTime " + Ticks(timeLeft)), "click mainQuestButton", "click changeableButton0", "wait 1", "show");
		Assert.Equal(!changes, output.Contains("descriptionLabel0: Use item Mutiball once."));
	}

	[Fact]
	public void SaleSellsTodaysItemAtHalfPrice() {
		string save = Host.Save("int cNN 2500", "int sequenceSale_0 2");
		string output = Again(save, "click saleButton", "show", "click buyButton", "show", "click saleReturnButton", "click saleButton", "click buyButton", "show");
		// Only the start of the timer is matched, so the seconds the run takes do not change the
		// result.
		InOrder(output, "buyLabel: Buy", "numLabel: X10", "priceLabel: 5000", "halfLabel: 2500", "timeLeftLabel: 23:5", "buyLabel: Purchased", "buyLabel: Purchased");
		// Exactly 2500 coins pay the half price and leave 0, and mlBl goes from 3 to 13. Reopening
		// the sale still reads Purchased.
		Assert.Equal(new[] { "0", "13", "true" }, new[] { Host.Saved(save, "cNN"), Host.Saved(save, "mlBl"), Host.Saved(save, "isPurchased_2") });
	}

	[Fact]
	public void SaleWithTooFewCoinsOpensTheCoinWindow() {
		string save = Host.Save("int cNN 2499", "int sequenceSale_0 2");
		// One coin below the half price opens the coin window.
		Assert.Contains(CoinWindow, Again(save, "click saleButton", "click buyButton", "show"));
		// The coins stay at 2499.
		Assert.Equal("2499", Host.Saved(save, "cNN"));
	}

	[Fact]
	public void SettingsAreSavedAndCreditsOpen() {
		string save = Host.NewSave();
		string output = Run(save, "click settingButton", "show", "click soundButton", "click musicButton", "click notificationButton", "click viewportButton",
			"click creditButton", "show", "click creditCloseButton", "show");
		// The notification toggle reports internalCancelNotification 2. The viewport text changes
		// from FLYING to STATIC and is still STATIC after the credits are closed.
		InOrder(output, "soundCheckmark: on", "viewportText: FLYING", "android: internalCancelNotification 2", "viewportText: STATIC", "creditText: Credits", "viewportText: STATIC");
		// The credits text appears only in the show taken while the credits are open.
		Assert.Equal(1, Count(output, "Credits"));
		// The menu music starts once before the music toggle turns it off.
		Assert.Equal(1, Count(output, "audio MusicManager: menu"));
		string again = Again(save, "click settingButton", "show");
		InOrder(again, "viewportText: STATIC");
		// On the next start, no checkmark reads on and no music line is printed, so the toggles
		// were kept in the save.
		Assert.DoesNotContain("Checkmark: on", again);
		Assert.DoesNotContain("audio MusicManager", again);
	}

	[Fact]
	public void RankListsTheTablesBestGames() {
		string output = Again(Host.Save("int rank_0_count 2", "string rank_0_0_name Ann", "long rank_0_0_score 900000", "string rank_0_0_data 01-02-24",
			"string rank_0_1_name Bob", "long rank_0_1_score 1500", "string rank_0_1_data 03-02-24"),
			"click startGameButton", "click rankButton", "show", "click rankReturnButton", "click nextButton", "click rankButton", "show");
		// Scores are grouped in thousands with spaces, so 900000 prints as "900 000". The rank
		// window for the next table reports Frozen.
		InOrder(output, "noLabel0: 1", "noLabel1: 2", "nameLabel0: Ann", "nameLabel1: Bob", "scoreLabel0: 900 000", "scoreLabel1: 1 500", "dateLabel0: 01-02-24", "dateLabel1: 03-02-24",
			"flurrySendMap rank rank Frozen");
		// Ann appears only once, so the next table's rank does not list table 0's entries.
		Assert.Equal(1, Count(output, "Ann"));
	}

	[Fact]
	public void CustomBallIsBoughtChosenAndOnTheTable() {
		string save = Host.Save("int cNN 2000");
		string output = Again(save, "click startGameButton", "click customBallButton", "click pirates_2", "show", "click buyMatYesButton",
			"click pirates_9", "click buyMatYesButton", "show", "key Escape", "click buyMatNoButton", "click pirates_2", "click yesButton", "click resumeButton", "wait 2", "show");
		// The first ball takes all 2000 coins, so the 5000 one opens the coin window. Choosing
		// pirates_2 then puts it on the table in Map0.
		InOrder(output, "spend 2000 to buy the Ball?", CoinWindow, "spend 5000 to buy the Ball?", "scene Map0", "ball Table/BallShadow/Ball: pirates_2");
		Assert.Equal(new[] { "0", "false", "1" }, new[] { Host.Saved(save, "cNN"), Host.Saved(save, "isMTLK_1"), Host.Saved(save, "currentMat") });
	}

	// Plays the Pirate table to game over with no extra ball, typing NAME into the rank.
	static readonly string[] GameOver = { "click bonusReturnButton", "click startGameButton", "show", "click resumeButton", "wait 2", "hit bumper0",
		"hit Drain", "wait 3", "hit Drain", "wait 3", "hit Drain", "wait 3", "click extraBallNoButton", "show", "type userName Zed", "click newPlayerYesButton", "wait 3", "show" };

	[Fact]
	public void AChallengeWinsAChestThatUnlocks() {
		// ftGe_14 and etGd are the same entries TableTests.Save uses to skip the tutorials. The
		// extra clicks open the chest won by the challenge, then click the empty second slot.
		string output = Run(Host.Save("bool ftGe_14 true", "bool etGd true", "bool ftGe_0 true"), GameOver.Concat(new[] {
			"click rankReturnButton", "show", "click chest0", "show", "click chest1", "show" }).ToArray());
		InOrder(output, "Challenge: Finish the game!", "scene Map0", "chest chestReceive Pirate", "scene Main",
			"chest0/timeLeftLabel: 15S", "chest0/stateLabel: Tap To Unlock", "chest0/stateLabel: Unlocking", "Complete the challenge to win a chest!");
	}

	[Fact]
	public void RankKeepsTheBestFirst() {
		string output = Run(Host.Save("bool ftGe_14 true", "bool etGd true", "bool ftGe_0 true", "int rank_0_count 2", "string rank_0_0_name Ann", "long rank_0_0_score 900000",
			"string rank_0_1_name Bob", "long rank_0_1_score 0"), GameOver);
		// The new game's score falls between Ann's and Bob's, so Zed goes in the middle and Bob
		// moves to third.
		InOrder(output, "nameLabel0: Ann", "nameLabel1: Zed", "nameLabel2: Bob");
	}

	[Fact]
	public void AFullRankKeepsItsEntriesOverALowerScore() {
		// Fifteen entries score 100000 - i, so the lowest is P14 at 99986.
		string save = Host.Save(new[] { "bool ftGe_14 true", "bool etGd true", "bool ftGe_0 true", "int rank_0_count 15" }
			.Concat(Enumerable.Range(0, 15).SelectMany(i => new[] { "string rank_0_" + i + "_name P" + i, "long rank_0_" + i + "_score " + (100000 - i) })).ToArray());
		Run(save, GameOver);
		// After a game with a lower score, P14 is still stored last.
		Assert.Equal("P14", Host.Saved(save, "rank_0_14_name"));
	}

	[Theory]
	[InlineData(-5, "chest0/stateLabel: Open Now")]
	[InlineData(3600, "chest0/timeLeftLabel: 59M")]
	public void ChestTimerRunsOnTheClock(int timeLeft, string shown) {
		// Chest state 3 with a deadline five seconds past reads Open Now, while a deadline an hour
		// ahead shows 59M.
		Assert.Contains(shown, Again(Host.Save("int chtSta_0 3", "int cTP_0 1", "int ctMp_0 0", "long chestLimitedTime_0 " + Ticks(timeLeft)), "click startGameButton", "show"));
	}

	[Fact]
	public void OneChestUnlocksAtATime() {
		string output = Again(Host.Save("int chtSta_0 1", "int cTP_0 1", "int ctMp_0 0", "int chtSta_1 1", "int cTP_1 2", "int ctMp_1 1"),
			"click startGameButton", "click chest0", "click chest1", "show");
		// chest0 starts unlocking. The second chest keeps its 1H timer and stays Locked, with a
		// message saying why.
		InOrder(output, "chest0/stateLabel: Unlocking", "chest1/timeLeftLabel: 1H", "chest1/stateLabel: Locked", "Another unlock is still in progress!");
	}

	[Theory]
	[InlineData(3, "you receive a new ball", "isMTLK_0", "false")]
	[InlineData(4, "you receive 200 coins", "cNN", "200")]
	public void OpenedChestGivesItsReward(int type, string message, string key, string value) {
		// The chest type is set by cTP_0, and its deadline has already passed, so a single click
		// opens it.
		string save = Host.Save("int chtSta_0 3", "int cTP_0 " + type, "int ctMp_0 0", "long chestLimitedTime_0 " + Ticks(-5));
		string output = Again(save, "click startGameButton", "click chest0", "show", "wait 2.5", "show");
		// The reward message comes first, and the coin label is printed after the 2.5 s wait.
		InOrder(output, message, Coins);
		// Type 3 sets isMTLK_0 to false, and type 4 pays 200 coins.
		Assert.Equal(value, Host.Saved(save, key));
	}

	[Fact]
	public void FirstTimeGuidesShowAdvanceAndAreRemembered() {
		string save = Host.NewSave();
		// A fresh save shows the play-button tip, and resuming then reaches Loading.
		InOrder(Run(save, "click startGameButton", "wait 0.2", "show", "click resumeButton"), "guideNode0/tip: ClickPlayButton", "scene Loading");
		// The second start prints no tip at all, so the guide that was seen is remembered.
		Assert.DoesNotContain("tip: ", Again(save, "click startGameButton", "wait 0.2", "show"));
	}

	[Fact]
	public void BuyMapGuideLeadsThroughBuyingTheNextTable() {
		// Guides 0, 1, 2, 4 and 5 are marked done, so the map guides come next. 1000 coins are
		// enough for the next table and leave 0.
		string output = Again(Host.Save("int cNN 1000", "bool ftGe_0 true", "bool ftGe_1 true", "bool ftGe_2 true", "bool ftGe_4 true", "bool ftGe_5 true"),
			"click startGameButton", "wait 0.2", "show", "click nextButton", "show", "click lockButton", "show", "click buyMapYesButton", "show");
		InOrder(output, "tip: MoveMap", "tip: BuyMap", "tip: BuyMapYes", Coins + "0", "tip: PlayNewMap");
	}

	[Fact]
	public void EscapeAsksToQuitAndMoreGamesCallsTheActivity() {
		string output = Run(Host.NewSave(), "key Escape", "show", "click quitGameNoButton", "show", "key Escape", "key Escape", "show", "key Escape",
			"click quitGameMoreGamesButton", "show", "click quitGameYesButton", "show");
		// More Games calls internalMoreGames and leaves the quit dialog open.
		InOrder(output, "quitTitle: Quit the game?", "android: internalMoreGames", "quitTitle: Quit the game?");
		// The dialog appears in only two of the five shows: the first one and the one after More
		// Games. No closes it, a second Escape closes it, and Yes closes it too.
		Assert.Equal(2, Count(output, "Quit the game?"));
	}

	[Fact]
	public void ToastsGoAwayAndBadgesHide() {
		string output = Again(Host.Save("int cNN 5000"), "show", "click mainQuestButton", "click questReturnButton", "click moreGamesButton", "show",
			"click mainMarketButton", "click extraBuyButton0", "show", "wait 1.5", "show");
		// The NEW badge shows until More Games is clicked, and the quest badge shows until the
		// quest window has been visited.
		InOrder(output, "UIMoreGames: NEW", "mainQuestButton/notify: !", "android: internalMoreGames", "itemLabel: Purchase successfully!");
		// Each of these appears in only the first show that holds it. The purchase toast is gone
		// after the 1.5 s wait.
		Assert.Equal(1, Count(output, "NEW"));
		Assert.Equal(1, Count(output, "notify: !"));
		Assert.Equal(1, Count(output, "Purchase successfully!"));
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 1)]
	public void QuestBadgeStaysWhileARewardWaits(bool finished, int badges) {
		// After a visit to the quest window the badge stays only when a finished quest still holds
		// a reward.
		Assert.Equal(badges, Count(Again(Host.Save("bool isQuestFinished_0 " + finished.ToString().ToLower()), "click mainQuestButton", "click questReturnButton", "show"), "notify: !"));
	}
}
