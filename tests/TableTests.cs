/*
 * Plays tables, either with Host.Table from a save and a table index or from the menu with
 * Host.Run. The tests check the printed output and the values Host.Saved reads back. The table
 * index matches the _N suffix of the save keys, as in lf_1 or vwpt_3. Save adds the ftGe_14 and
 * etGd entries, which FirstPlayAndExtrasTutorials shows are written once both tutorials are done,
 * so play starts straight away. Balls chains drains and relaunches to use up lives, and several
 * tests split the output on a repeated marker so each piece can be checked separately.
 */
using System.IO;
using System.Linq;
using Xunit;

// Playing a table, through the example from the map screen.
public class TableTests {
	static readonly string[] Shoot = Host.Shoot;

	/// <summary>A save with the tutorials done and these "type key value" entries, as an earlier play left it.</summary>
	static string Save(params string[] entries) {
		return Host.Save(new[] { "bool ftGe_14 true", "bool etGd true" }.Concat(entries).ToArray());
	}

	static string[] Balls(int n) {
		// Each repeat is a drain, a 3-second wait and the Shoot commands. Balls(2) therefore
		// drains and relaunches twice, and SelectMany flattens the repeats into one command list.
		return Enumerable.Repeat(new[] { "hit Drain", "wait 3" }.Concat(Shoot), n).SelectMany(c => c).ToArray();
	}

	[Fact]
	public void PlayABall() {
		// The touch makes the flipper sound, and the bumper, slingshot and score trigger together
		// raise the score to 3 500.
		string output = Host.Table(Save(), 0, "show", "touch 1 100 400", "wait 0.1", "show", "lift 1", "hit bumper0", "hit slingshot1", "hit scoreTrigger0", "wait 2", "show");
		Assert.Contains("ball Table/BallShadow/Ball: default at -2.2 -2.25 0", output);
		Assert.Contains("audio Table/SoundManager/sound1: SHOOT", output);
		Assert.Contains("audio Table/SoundManager/sound7: FLIPPER", output);
		Assert.Contains("scoreText: $ 3 500", output);
	}

	[Fact]
	public void LoseABall() {
		string save = Save();
		// Splitting on the first music line puts the ball-lost text in the first piece, with no
		// ball listed there. The relaunched ball at the bottom starting point is in the second
		// piece.
		string[] shows = Host.Table(save, 1, "hit Drain", "show", "wait 3", "show", "click pauseButton").Split("audio MusicManager");
		Assert.Contains("alphaText: BALL LOST", shows[0]);
		Assert.DoesNotContain("ball Table", shows[0]);
		Assert.Contains("Ball: default at -2.2 -4.5", shows[1]);
		Assert.Equal("2", Host.Saved(save, "lf_1"));
	}

	/// <summary>
	/// Bumper0 scores 500 times mltp_0. 999800 + 500 = 1000300 crosses one million, so an extra
	/// life takes lf_0 from 2 to 3. With lives already at 3, the same crossing shows no EXTRA LIFE.
	/// 1000100 + 500 crosses nothing, and 0 + 500 × 3 gives 1500.
	/// </summary>
	[Theory]
	[InlineData(999800, 1, 2, "$ 1 000 300", true, "3")]
	[InlineData(999800, 1, 3, "$ 1 000 300", false, "3")]
	[InlineData(1000100, 1, 2, "$ 1 000 600", false, "2")]
	[InlineData(0, 3, 3, "$ 1 500", false, "3")]
	public void ScoreTimesMultiplierAndExtraLifeOncePerMilestone(long score, int multiply, int lives, string text, bool extra, string livesAfter) {
		string save = Save("bool ldSt_0 true", "long sce_0 " + score, "int mltp_0 " + multiply, "int lf_0 " + lives);
		string output = Host.Run(save, "click startGameButton", "click resumeButton", "wait 4", "hit bumper0", "show", "wait 3", "show", "click pauseButton");
		Assert.Contains("scoreText: " + text, output);
		Assert.Equal(extra, output.Contains("alphaText: EXTRA LIFE"));
		Assert.Equal(livesAfter, Host.Saved(save, "lf_0"));
	}

	[Fact]
	public void GameOver() {
		string save = Save();
		// Two drains with relaunches and a third drain reach the offer. Declining it ends the
		// game, and the name typed goes into the rank with score 0.
		string output = Host.Table(save, 2, Balls(2).Concat(new[] { "hit Drain", "wait 2.5", "click extraBallNoButton", "wait 1", "show", "type userName Ann", "click newPlayerYesButton", "wait 2", "show" }).ToArray());
		Assert.Contains("alphaText: GAME OVER", output);
		Assert.Contains("scene Main", output);
		Assert.Contains("rankWindow/nameLabel0: Ann", output);
		Assert.Contains("rankWindow/scoreLabel0: 0", output);
	}

	[Fact]
	public void TheOfferAndGameOverComeOnlyWithTheLastLife() {
		// This run has one drain fewer than GameOver, so clicking extraBallNoButton brings no GAME
		// OVER.
		Assert.DoesNotContain("GAME OVER", Host.Table(Save(), 3, Balls(1).Concat(new[] { "hit Drain", "wait 2.5", "click extraBallNoButton", "wait 1", "show" }).ToArray()));
	}

	[Fact]
	public void Extras() {
		string save = Save();
		// The multi ball's countdown shows 3 and then adds a clone ball. Under double score,
		// bumper0 gives 1 000, twice the usual 500.
		string output = Host.Table(save, 3, "wait 1", "click extrasButton", "click multiBallButton", "show", "wait 3.5", "show",
			"click extrasButton", "click doubleScoreButton", "wait 3.5", "hit bumper0", "wait 2", "show", "wait 3", "click extrasButton", "click ballSaverButton", "wait 3.5");
		Assert.Contains("timingTrans: 3", output);
		Assert.Contains("ball BallShadow(Clone)/Ball", output);
		Assert.Contains("scoreText: $ 1 000", output);
		// Each extra used drops its count from 3 to 2.
		Assert.Equal(new[] { "2", "2", "2" }, new[] { Host.Saved(save, "mlBl"), Host.Saved(save, "dbSc"), Host.Saved(save, "srBx") });
	}

	/// <summary>
	/// In the first case, the second double score is refused and dbSc is left at 2 from the first
	/// one. The ball saver is refused 0.1 s after the start. Before the game has started, double
	/// score is refused, and in both of these cases dbSc stays at 3.
	/// </summary>
	[Theory]
	[InlineData("doubleScoreButton", "click extrasButton|click doubleScoreButton|wait 3.5", "DoubleScore already exists", "2")]
	[InlineData("ballSaverButton", "wait 0.1", "BallSaver already exists", "3")]
	[InlineData("doubleScoreButton", "hit Plunger", "You must wait for game started!", "3")]
	public void ASecondOrEarlyUseSaysWhyNot(string button, string before, string why, string doubles) {
		string save = Save();
		string output = Host.Table(save, 0, before.Split('|').Concat(new[] { "click extrasButton", "click " + button, "show" }).ToArray());
		Assert.Contains("waitLabel: " + why, output);
		Assert.Equal(doubles, Host.Saved(save, "dbSc"));
	}

	[Theory]
	[InlineData(5000, "0", "9")]
	[InlineData(100, "100", "0")]
	public void WithNoneLeftTheBuyDialogSpendsCoinsElseOpensTheCoinWindow(int coins, string coinsAfter, string multiAfter) {
		string save = Save("int mlBl 0", "int cNN " + coins);
		// With mlBl at 0, clicking MultiBall offers to buy 10 for 5000.
		string output = Host.Table(save, 0, "click extrasButton", "click multiBallButton", "show", "click buyExtraYesButton", "wait 3.5", "show");
		Assert.Contains("buyExtraLabel: Would you like to spend 5000 to buy 10 MultiBall?", output);
		Assert.Equal(coins >= 5000, output.Contains("ball BallShadow(Clone)/Ball"));
		Assert.Equal(coins < 5000, output.Contains("coinWindow/coinPriceLabel0"));
		// 5000 coins leave 0 coins and 9 MultiBalls, ten bought and one used. With 100 coins the
		// coin window opens and nothing changes.
		Assert.Equal(new[] { coinsAfter, multiAfter }, new[] { Host.Saved(save, "cNN"), Host.Saved(save, "mlBl") });
	}

	[Fact]
	public void TheExtraBallOfferYesPlaysOn() {
		string save = Save();
		// After the third drain, accepting the offer plays on. The ball is launched again and
		// bumper0 scores 500.
		string output = Host.Table(save, 1, Balls(2).Concat(new[] { "hit Drain", "wait 2.5", "click extraBallYesButton", "wait 2", "show" }).Concat(Shoot).Concat(new[] { "hit bumper0", "wait 2", "show" }).ToArray());
		Assert.DoesNotContain("GAME OVER", output);
		Assert.Contains("scoreText: $ 500", output);
		// The accepted offer uses one eaBl, which drops from 3 to 2.
		Assert.Equal("2", Host.Saved(save, "eaBl"));
	}

	[Fact]
	public void Pause() {
		// a restart during double score: the next bumper counts once
		string output = Host.Table(Save(), 0, new[] { "click extrasButton", "click doubleScoreButton", "wait 3.5", "hit bumper0", "key Escape", "show", "key Escape", "show",
			"click pauseButton", "click restartOnPauseButton", "wait 1", "hit Plunger", "wait 3", "show" }.Concat(Shoot).Concat(new[] { "hit bumper0", "wait 2", "show",
			"click pauseButton", "click mainMenuOnPauseButton", "wait 2" }).ToArray());
		// Splitting on the ball line of each show gives one piece per stage. Escape pauses and a
		// second Escape resumes without restarting the music. The restart brings the music back,
		// reports levelUnFinished and resets the score to 0. The next bumper then counts 500 and
		// is not doubled, and the main menu loads last.
		string[] shows = output.Split("ball Table");
		Assert.Contains("levelPause Pirate", shows[0]);
		Assert.DoesNotContain("audio MusicManager", shows[1]);
		Assert.Contains("audio MusicManager: Pirate", shows[2]);
		Assert.Contains("levelUnFinished Pirate", shows[2]);
		Assert.Contains("scoreText: $ 0", shows[2]);
		Assert.Contains("scoreText: $ 500", shows[3]);
		Assert.Contains("scene Main", shows[4]);
	}

	[Fact]
	public void SaveAndResume() {
		// a restarted program resumes score, lives, balls, the open door (saved again by the last pause) and what was left of the golden ball
		string save = Save();
		// The first run scores 1 500, loses one ball, opens door 0 and starts the golden ball. Its
		// pause saves all of this before the menu is reached.
		Host.Table(save, 0, new[] { "hit bumper0", "hit bumper1" }.Concat(Balls(1)).Concat(new[] { "hit doorTrigger0 0 1 0", "hit bumper2", "hit goldenBallTrigger", "wait 12", "click pauseButton", "click mainMenuOnPauseButton", "wait 2" }).ToArray());
		// The output of the second run is cut at the challenge label, which marks the pieces
		// between successive prints.
		string[] shows = Host.Run(save, "click startGameButton", "show", "click resumeButton", "wait 4", "show", "wait 5", "show", "click pauseButton").Split("label UI Root/challenge");
		Assert.Contains("resumeLabel: Resume", shows[0]);
		Assert.Contains("scoreText: $ 1 500", shows[1]);
		// At resume the ball is still golden. Five seconds later it is the default ball again.
		Assert.Contains("Ball: golden", shows[1]);
		Assert.Contains("Ball: default", shows[2]);
		Assert.Equal(new[] { "1500", "2", "1", "true" }, new[] { Host.Saved(save, "sce_0"), Host.Saved(save, "lf_0"), Host.Saved(save, "blNm_0"), Host.Saved(save, "doorState_0_0") });
	}

	[Fact]
	public void ASavedMultiBallResumesWithItsClone() {
		string save = Save();
		Host.Table(save, 2, "click extrasButton", "click multiBallButton", "wait 3.5", "click pauseButton");
		// Pausing during the multi ball saves blNm_2 as 2, and resuming the table brings back the
		// clone.
		Assert.Equal("2", Host.Saved(save, "blNm_2"));
		Assert.Contains("ball BallShadow(Clone)/Ball", Host.Run(save, "click startGameButton", "click indexButton2", "click resumeButton", "wait 2", "show"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StuckBallShakesBackToTheRevivePoint(bool stuck) {
		// A ball hit onto the wall at 0 0 0 stays stuck, and the tilt there is reported as a shake
		// that moves the ball back to a point at x 0. A free ball triggers neither.
		string output = Host.Table(Save(), 0, stuck ? "hit Wall 0 0 0" : "wait 0.1", "wait 2", "tilt 3 3 0", "tilt 0 0 0", "wait 1.1", "show");
		Assert.Equal(stuck, output.Contains("Shake event"));
		Assert.Equal(stuck, output.Contains("ball Table/BallShadow/Ball: default at 0 "));
	}

	[Theory]
	[InlineData(400, "1", "1")]
	[InlineData(550, "0", "0")]
	public void TwoFingerSwipeTogglesTheViewport(int to, string global, string viewport) {
		// Moving both fingers up by 200 sets both gbVp and vwpt_2 to 1, while a 50 move sets
		// neither. Moving a further 10 after a toggle does not toggle back.
		string save = Save();
		// the fingers moving on after a toggle do not toggle again
		Host.Table(save, 2, "touch 0 200 600 1 300 600", "touch 0 200 " + to + " 1 300 " + to, "touch 0 200 " + (to - 10) + " 1 300 " + (to - 10), "lift 0", "lift 1", "click pauseButton");
		Assert.Equal(new[] { global, viewport }, new[] { Host.Saved(save, "gbVp"), Host.Saved(save, "vwpt_2") });
		// The settings window then reads STATIC.
		if (global == "1") Assert.Contains("viewportText: STATIC", Host.Run(save, "click settingButton", "show"));
	}

	[Theory]
	[InlineData("hit ShootingTrigger", "2")]
	[InlineData("click extrasButton|click multiBallButton|wait 3.5", "1")]
	public void TriggersAndMultiBallSwitchTheViewport(string commands, string viewport) {
		string save = Save();
		// The shooting trigger sets vwpt_3 to 2, and a multi ball sets it to 1. The pause saves
		// the value.
		Host.Table(save, 3, commands.Split('|').Append("click pauseButton").ToArray());
		Assert.Equal(viewport, Host.Saved(save, "vwpt_3"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void FirstPlayAndExtrasTutorials(bool right) {
		// Without the right-flipper touch the tutorial does not finish. ftGe_14 and etGd then stay
		// absent and Host.Saved returns null, and the multi ball hint and its clone never appear.
		string save = Host.NewSave();
		string output = Host.Run(save, "click startGameButton", "click resumeButton", "wait 2", "hit Plunger", "wait 1", "hit Plunger", "touch 0 400 300", "touch 0 400 100", "lift 0", "wait 0.1", "hit ShooterTrigger",
			"hit leftGuide", "wait 0.5", "touch 1 100 400", "lift 1", "hit rightGuide", "wait 0.5", right ? "touch 1 400 400" : "wait 0.1", "lift 1",
			"wait 1.5", "click tapButton", "hit ExtrasGuideTrigger", "wait 0.5", "click extrasButton", "click multiBallButton", "wait 3.5", "show");
		Assert.Equal(right ? "true" : null, Host.Saved(save, "ftGe_14"));
		Assert.Equal(right, output.Contains("ui hand MultiBall start"));
		Assert.Equal(right, output.Contains("ball BallShadow(Clone)/Ball"));
		Assert.Equal(right ? "true" : null, Host.Saved(save, "etGd"));
	}

	[Theory]
	[InlineData(1, false, true)]
	[InlineData(0, false, false)]
	[InlineData(1, true, false)]
	public void RatingPromptOnTheSecondRoundsLastBall(int round, bool rated, bool shows) {
		// The prompt appears only when roundNum is 1 and rating is still false. Rating is then
		// saved as true, and it stays true if it already was.
		string save = Save("int roundNum " + round, "bool rating " + rated.ToString().ToLower());
		string output = Host.Table(save, 0, Balls(1).Concat(new[] { "hit Drain", "wait 3", "click rateButton", "click closeButton", "wait 1.5", "show" }).ToArray());
		Assert.Equal(shows, output.Contains("flurrySend rateShow"));
		Assert.Equal(shows, output.Contains("android: internalRating"));
		// Play goes on after the prompt closes, with a ball on the table.
		Assert.Contains("ball Table/BallShadow/Ball", output);
		Assert.Equal((shows || rated).ToString().ToLower(), Host.Saved(save, "rating"));
	}

	[Theory]
	[InlineData(0, true, true, "Pirate")]
	[InlineData(1, false, true, "Frozen")]
	[InlineData(2, true, false, "Magic")]
	public void MusicAndSound(int map, bool sound, bool music, string table) {
		// Setting isMPLK_ to false for the chosen table lets indexButton start it. Each sound and
		// music flag controls its own menu and table output lines.
		string save = Save("bool isSoundOn " + sound.ToString().ToLower(), "bool isMusicOn " + music.ToString().ToLower(), "bool isMPLK_" + map + " false");
		string output = Host.Run(save, new[] { "click settingButton", "show", "click settingReturnButton", "click startGameButton", "click indexButton" + map, "click resumeButton", "wait 1", "hit Plunger", "wait 3" }
			.Concat(Shoot).Concat(new[] { "hit soundTrigger", "hit soundCollision", "show" }).ToArray());
		Assert.Equal(music, output.Contains("audio MusicManager: menu"));
		Assert.Equal(music, output.Contains("audio MusicManager: " + table));
		Assert.Equal(sound, output.Contains("audio SoundManager/sound0: BUTTON"));
		Assert.Equal(sound, output.Contains("audio Table/SoundManager/sound1: SHOOT"));
		Assert.Equal(sound, output.Contains("audio Table/SoundManager/sound15: HIT"));
		Assert.Equal(sound, output.Contains("audio Table/soundCollision: collision"));
	}

	[Fact]
	public void PerformanceTier() {
		// A run with no commands still queries the CPU type at startup and reports quality level
		// Good.
		string output = Host.Run(Host.NewSave());
		Assert.Contains("android: getCpuType", output);
		Assert.Contains("quality level= Good", output);
	}
}
