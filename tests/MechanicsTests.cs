/*
 * Tests the pinball tables' mechanics in two ways, both fed command lines such as "hit name x y
 * z", "wait seconds", "touch id x y", "lift id", "click button" and "show". MechanicsTests starts
 * the example as a separate process through Host.Table and checks only the text it prints.
 * MechanicsRules runs the game in this process through Program.Start and Program.Run and reads
 * component state directly. Because those tests work on the game's statics, they sit in the "game
 * statics" xUnit collection, which keeps them from running alongside the other tests in that
 * collection.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The table's mechanics, played through the example as the player does.
public class MechanicsTests {
	/// <summary>
	/// Plays the hits of several missions back to back, so the sequence completes whichever mission
	/// is active when it runs.
	/// </summary>
	static readonly string[] AnyMission = { "hit bumper0 0 5 0", "hit bumper0 0 5 0", "hit bank0 0 5 0", "hit bank0 0 5 0", "hit missionLane 0 5 0",
		"hit light0", "hit light1", "hit lightsTrigger", "wait 0.1", "hit takeIn 0 5 0", "wait 1.6" };

	/// <summary>Plays table MAP (tutorials done, table open) from its first shot.</summary>
	static string Play(int map, params string[] commands) {
		// The extra "wait 3" comes after the shot that Host.Table already appends.
		string output = Host.Table(Host.NewSave(), map, new[] { "wait 3" }.Concat(commands).ToArray());
		// The output is cut at the table's scene line so that map-screen text cannot satisfy an
		// assert; if that line never appears, IndexOf gives -1 and Substring throws, which fails
		// the test.
		return output.Substring(output.IndexOf("scene Map" + map));
	}

	/// <summary>
	/// Piece 0 holds everything before the first ball line; piece k holds what the k-th show
	/// printed after the ball's label, up to the next one.
	/// </summary>
	static string[] Shows(string output) {
		return output.Split("\nball Table/BallShadow/Ball: ");
	}

	[Fact]
	public void MissionsRewardAndEverySecondGivesABall() {
		// the cannon spends the lights' flicker, so that a light mission given again is lit anew
		string output = Play(0, new[] { "hit MissionController", "wait 0.3", "show" }.Concat(AnyMission).Concat(new[] { "show", "hit fireCannon", "wait 3.5", "hit MissionController" })
			.Concat(AnyMission).Concat(new[] { "wait 2.6", "show" }).ToArray());
		Assert.Contains("alphaText: NEW MISSION", output);
		Assert.Contains("alphaText: MISSION REAWARD", output);
		// The clone's ball line is how this test sees that the second completed mission added a
		// ball.
		Assert.Contains("ball BallShadow(Clone)/Ball", output);
	}

	[Fact]
	public void DoorsAndLights() {
		string output = Play(0, "hit bumperLight0", "hit bumperLight2", "hit bumper0 0 5 0", "show", "hit lightSwitch", "hit lightSwitch", "wait 1",
			"hit doorTrigger0 0 -5 0", "hit reviveLight0", "hit reviveLight1", "hit reviveTrigger", "wait 0.3", "show", "wait 3",
			"hit doorTrigger0 0 5 0", "hit reviveLight0", "hit reviveLight1", "hit reviveTrigger", "wait 0.3", "show", "wait 2.5",
			"hit warehouse", "hit warehouse", "hit warehouse", "hit warehouse", "wait 0.3", "show");
		string[] shows = Shows(output);
		Assert.Contains("centerScoreText: 12 X 500", shows[0]);
		// The two revive passes differ only in doorTrigger0's y: -5 must bring no REVIVAL, and +5
		// must bring it.
		Assert.DoesNotContain("alphaText: REVIVAL", shows[1]);
		Assert.Contains("alphaText: REVIVAL", shows[2]);
		// The fourth warehouse hit is what the DOOR OPEN message depends on.
		Assert.Contains("alphaText: DOOR OPEN", shows[3]);
	}

	[Fact]
	public void TeleportsAndRoads() {
		// each teleport lands on its default target, then on its new one once the light group flickers or the roads are up
		string[] shows = Shows(Play(2, "hit teleportByLight 0 5 0", "wait 1.1", "show", "hit light0", "hit light1", "hit lightsTrigger", "wait 0.1", "hit teleportByLight 0 5 0", "wait 1.1", "show",
			"hit teleportDynamic 0 5 0", "wait 1.1", "show", "hit roadTrigger0 0 5 0", "hit roadTrigger1 0 5 0", "wait 1", "hit teleportDynamic 0 5 0", "wait 1.1", "show"));
		// Each pair of shows is before and after the change: teleportByLight moves from x -2 to -1
		// once the lights flicker, and teleportDynamic moves from -2 to -1 once both roads are
		// triggered.
		Assert.StartsWith("default at -2 5.5 0", shows[1]);
		Assert.StartsWith("default at -1 5.5 0", shows[2]);
		Assert.Contains("alphaText: MAGIC SCHOOL", shows[2]);
		Assert.StartsWith("default at -2 5 0", shows[3]);
		Assert.Contains("alphaText: MYSTERY FOREST OPEN", shows[3]);
		Assert.StartsWith("default at -1 5 0", shows[4]);
		// Map 1 runs in a save of its own, with two snowTree hits of opposite y.
		Assert.Contains("alphaText: MERRY CHRISTMAS", Play(1, "hit snowTree 0 -5 0", "hit snowTree 0 5 0", "wait 0.3", "show"));
	}

	[Fact]
	public void SaverDropsAndGoldenBallEnds() {
		string output = Play(0, "wait 2.5", "show", "hit goldenBallTrigger", "wait 0.3", "show", "wait 20", "show");
		string[] shows = Shows(output);
		Assert.Contains("audio Table/SoundManager/sound8: SAVER_BOX", shows[1]);
		Assert.Contains("alphaText: GOLD BALL", shows[1]);
		// The first word after the ball's label names the ball kind: golden right after the
		// trigger, and default again 20 seconds later.
		Assert.StartsWith("golden at", shows[2]);
		Assert.StartsWith("default at", shows[3]);
	}

	[Fact]
	public void PirateTigerCannonAndBadMan() {
		string output = Play(0, "hit tiger", "hit light0", "hit light1", "hit lightsTrigger", "hit tiger", "wait 0.1", "show", "wait 15",
			"hit light0", "hit light1", "hit lightsTrigger", "hit fireCannon", "wait 0.3", "show", "hit badMan", "wait 0.1", "show");
		// The score and the messages are searched in the whole output, so they may appear in any
		// of the three shows.
		Assert.Contains("scoreText: $ 101 000", output);
		Assert.Contains("alphaText: SHOOTING", output);
		Assert.Contains("audio Table/SoundManager/sound20: PITATE_MAN", output);
	}
}

// The rules under the mechanics, the designer switches and the table guide's pan, in-process on the example's scenes.
[Collection("game statics")]
public class MechanicsRules {
	/// <summary>
	/// Unlike Host.Table, the guides and the map are set through SceneData calls after a fresh save
	/// folder and Program.Start, not through save entries.
	/// </summary>
	static void Play(int map, params string[] commands) {
		SaveTests.FreshFolder();
		Program.Start();
		SceneData.SetGuideFinished(GuideType.FirstGuide);
		SceneData.SetExtrasGuideFinished();
		SceneData.SetMapLock(map);
		// Host.Shoot begins with its own "hit Plunger", so no separate plunger hit is needed
		// before it.
		Run(new[] { "click startGameButton", "click indexButton" + map, "click resumeButton", "wait 3" }.Concat(Host.Shoot).Concat(new[] { "wait 3" }).Concat(commands).ToArray());
	}

	/// <summary>
	/// Commands run one after another in this process, so each test can read state between them.
	/// </summary>
	static void Run(params string[] commands) {
		foreach (string c in commands) Program.Run(c);
	}

	static T Find<T>(string name) where T : Component {
		return Program.Find(name).GetComponent<T>();
	}

	static string Alpha() {
		return Find<UILabel>("alphaText").text;
	}

	/// <summary>
	/// Entries 2m and 2m+1 complete mission m; only missions 0, 2 and 4 have steps here, which are
	/// the missions the theory below picks.
	/// </summary>
	static readonly string[] Completions = { "hit bumper0 0 5 0", "hit bumper0 0 5 0", "", "", "hit missionLane 0 5 0", "", "", "", "hit takeIn 0 5 0", "wait 1.6" };

	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	[InlineData(4)]
	public void OnlyThePickedMissionRewardsAndEverySecondGivesABall(int mission) {
		Play(0);
		MissionController missions = Find<MissionController>("MissionController");
		// With test set, the given mission is testNo, so every round gives the same mission.
		missions.test = true;
		missions.testNo = mission;
		for (int round = 1; round <= 2; round++) {
			// The lane is hit at y -5, opposite to mission 2's completing hit, and the asserts
			// that follow expect the mission still active.
			Run("hit MissionController", "hit missionLane 0 -5 0");
			Assert.Equal(mission, missions.MissionNo);
			// This plays the steps of the other two missions in the list, for example 2 and 4 when
			// mission is 0, and expects the picked mission and the ball count to be unchanged.
			for (int other = 0; other < 5; other += 2) {
				if (other != mission) Run(Completions[2 * other], Completions[2 * other + 1]);
			}
			Assert.Equal(mission, missions.MissionNo);
			Assert.Equal(1, BallController.Instance.Num);
			Run(Completions[2 * mission], Completions[2 * mission + 1], "wait 0.6");
			Assert.Equal(-1, missions.MissionNo);
			// Round 1 ends with 1 ball and round 2 with 2, so only every second completion adds a
			// ball.
			Assert.Equal(round, BallController.Instance.Num);
		}
	}

	[Theory]
	[InlineData(0, "hit bumper0 0 5 0|hit bumper0 0 5 0", "hit bumper0 0 5 0")]
	[InlineData(3, "hit light0|hit light1|hit lightsTrigger", "wait 0.1")]
	public void AMissionGivenAgainStartsAfresh(int mission, string complete, string again) {
		Play(0);
		MissionController missions = Find<MissionController>("MissionController");
		missions.test = true;
		missions.testNo = mission;
		// Each comma-free step list is split at '|' into separate commands.
		Run(new[] { "hit MissionController" }.Concat(complete.Split('|')).Append("wait 0.1").ToArray());
		Assert.Equal(-1, missions.MissionNo);
		Run(new[] { "hit MissionController" }.Concat(again.Split('|')).Append("wait 0.1").ToArray());
		// A single bumper hit, or for mission 3 no new light hits at all, must leave the mission
		// active, so progress from the earlier completion does not carry over.
		Assert.Equal(mission, missions.MissionNo);
	}

	[Fact]
	public void LightGroupFlickersOnlyWhenAllLitAndOpensItsDoor() {
		// With only light0 lit, the trigger must not start the flicker; light1 completes the
		// group.
		Play(0, "hit light0", "hit lightsTrigger");
		LightGroup lights = Find<LightGroup>("lights");
		Assert.False(lights.IsFlicker);
		Run("hit light1", "hit lightsTrigger");
		Assert.True(lights.IsFlicker);
		Assert.True(Find<DoorController>("Door2").IsOpened);
	}

	[Fact]
	public void WarehouseOpensItsDoorOnTheFourthHitAndDoorTriggersKeepTheirDirection() {
		Play(0, "hit warehouse", "hit warehouse", "hit warehouse", "wait 0.1");
		Assert.False(Find<DoorController>("Door1").IsOpened);
		// After the fourth warehouse hit, a doorTrigger0 hit at y -5 must leave Door0 closed; two
		// hits at y +5 then open it.
		Run("hit warehouse", "wait 0.1", "hit doorTrigger0 0 -5 0", "wait 0.1");
		Assert.True(Find<DoorController>("Door1").IsOpened);
		Assert.False(Find<DoorController>("Door0").IsOpened);
		Run("hit doorTrigger0 0 5 0", "wait 0.1", "hit doorTrigger0 0 5 0", "wait 0.1");
		Assert.True(Find<DoorController>("Door0").IsOpened);
	}

	[Fact]
	public void ACountingDoorTriggerCountsAfreshWithTheNextBall() {
		Play(0);
		Find<DoorTrigger>("doorTrigger0").isCounting = true;
		// Between the first ball's up hit and the next ball's down and up hits, a drain and
		// Host.Shoot put a fresh ball in play.
		Run(new[] { "hit doorTrigger0 0 5 0", "hit Drain", "wait 3" }.Concat(Host.Shoot).Concat(new[] { "hit doorTrigger0 0 -5 0", "hit doorTrigger0 0 5 0", "wait 0.1" }).ToArray());
		Assert.True(Find<DoorController>("Door0").IsOpened);
	}

	[Fact]
	public void GoldenTimeMultipliesForItsTimeThenEnds() {
		Play(0);
		GoldenController.Instance.SetGoldenTime(1f, 3);
		GoldenController.Instance.SetGoldenBall(2f, 2);
		// Both are active at once, so the multipliers compound: 3 × 2 = 6.
		Assert.Equal(6, GameController.Multiply);
		Run("wait 1.2");
		// At 1.2 s the 1 s golden time has ended, leaving the ball's ×2; by 2.2 s the 2 s golden
		// ball has ended too, leaving 1.
		Assert.Equal(2, GameController.Multiply);
		Run("wait 1");
		Assert.Equal(1, GameController.Multiply);
	}

	[Theory]
	[InlineData(0, "AGAIN")]
	[InlineData(1, "GOLD BALL")]
	[InlineData(2, "MONEY")]
	[InlineData(3, "GRAND PRIZE")]
	[InlineData(4, "REVIVAL")]
	[InlineData(5, "LUCKY")]
	[InlineData(6, "EXTRA BALL")]
	public void ReelsPayWhatTheyShowAlike(int item, string message) {
		// The lights and the tiger hit start the reels; the wait lets the tiger's own spin finish
		// before the reels are forced.
		Play(0, "hit light0", "hit light1", "hit lightsTrigger", "hit tiger", "wait 1.6");
		// All three reels are made to stop on the same item after 0.1 s, so the message is the
		// payout for three alike.
		for (int i = 0; i < 3; i++) Messenger.Broadcast<float, int>("reel" + i, 0.1f, item);
		Run("wait 0.5");
		Assert.Equal(message, Alpha());
	}

	[Fact]
	public void DoorReelsPayOnAFreshTable() {
		// the tiger's start-up spin leaves one reel of each pair on 1: the other's 1 makes two ones, which close the open door
		Play(0, "hit doorTrigger3", "wait 0.1");
		Assert.True(Find<DoorController>("Door3").IsOpened);
		// The broadcast goes to the reel named by doorReel0's Current value and stops it on item
		// 1.
		Messenger.Broadcast<float, int>("doorReel" + Find<TextureScroll>("doorReel0").Current, 0.1f, 1);
		Messenger.Broadcast("onChanged");
		Run("wait 0.5");
		Assert.False(Find<DoorController>("Door3").IsOpened);
		Assert.Equal("REVIVAL", Alpha());
	}

	[Fact]
	public void FastRoadsStillReachTheirTarget() {
		Play(2);
		RoadGroup roads = Find<RoadGroup>("roads");
		// Raising each road's speed to 10 checks that a road still ends at its target rather than
		// passing it within the 1 s wait.
		foreach (MovingGradually road in roads.road) road.speed = 10f;
		Run("hit roadTrigger0 0 5 0", "hit roadTrigger1 0 5 0", "wait 1");
		Assert.True(roads.IsReady);
	}

	[Fact]
	public void FireCannonFiresAndARestartPutsItsPointerBack() {
		Play(0, "hit light0", "hit light1", "hit lightsTrigger");
		Transform pointer = Find<FireController>("fireCannon").pointer;
		Vector3 at = pointer.position;
		Run("hit fireCannon", "wait 4");
		Assert.NotEqual(at, pointer.position);
		// A restart from the pause menu must put the pointer back to where it was before firing.
		Run("click pauseButton", "click restartOnPauseButton", "wait 0.1");
		Assert.Equal(at, pointer.position);
	}

	[Fact]
	public void WestbarCrossfireAndMovingBumper() {
		// x2, x4 on the target's hits: the bumper's 500 counts 2000; after the exit 500
		Play(3, "hit crossFireTarget 0 5 0", "wait 0.3");
		Assert.Equal("PULL GUN", Alpha());
		Run("hit crossFireTarget 0 5 0", "hit bumper1 0 5 0", "hit crossFireExit", "hit bumper1 0 5 0", "wait 8");
		Assert.Equal("$ 2 500", Find<UILabel>("scoreText").text);
		Transform bumper = Program.Find("movingBumper").transform;
		Vector3 start = bumper.position;
		// Holding touch 1 for half a second moves the bumper sideways, and a drain must put it
		// back to its start.
		Run("touch 1 100 400", "wait 0.5", "lift 1");
		Assert.NotEqual(start.x, bumper.position.x);
		Run("hit Drain", "wait 0.1");
		Assert.Equal(start, bumper.position);
	}

	[Fact]
	public void EffectsFlamesAndShakesComeAndGo() {
		Play(0);
		GameObject effect = Find<Effect>("effect").target, flame = Find<Flame>("flame").flameTransform.gameObject;
		RandomShake shake = Find<RandomShake>("shake");
		Vector3 at = shake.target.position;
		// The flame's object is inactive before its hit.
		Assert.False(flame.activeSelf);
		Run("hit effectTrigger", "hit flame", "hit effectSwitch", "hit shakeTrigger", "wait 0.1");
		Assert.True(effect.activeSelf && flame.activeSelf && Find<Effect>("switchEffect").target.activeSelf);
		// The shake moves its target while active, and after 1.5 s it must be back exactly on its
		// start.
		Assert.NotEqual(at, shake.target.position);
		Assert.NotNull(Program.Find("flies").transform.Find("Flies(Clone)"));
		// A second effectSwitch hit must turn its effect off again.
		Run("wait 1.5", "hit effectSwitch");
		Assert.False(effect.activeSelf || flame.activeSelf || Find<Effect>("switchEffect").target.activeSelf);
		Assert.True(at == shake.target.position);
		Transform scale = Find<OscillationScale>("oscillationScale").target;
		Run("hit bank1", "wait 0.05");
		// Within 0.05 s, a bank1 hit must squash the oscillation target below 0.9 in y.
		Assert.True(scale.localScale.y < 0.9f);
	}

	[Fact]
	public void PlungerHoldsTheBallReadyTillItLeavesAndFlippersSwingWithinTheirLimits() {
		// After the drain, the new ball is hit at the plunger, and ReadyGo reports it ready until
		// the pull and release move it off.
		Play(0, "hit Drain", "wait 3", "hit Plunger 0 0 0", "wait 0.1");
		Assert.True(ReadyGo.Instance.IsReady);
		Run("touch 0 400 300", "touch 0 400 100", "lift 0", "wait 0.1");
		Assert.False(ReadyGo.Instance.IsReady);
		foreach (string flipper in new[] { "leftFlipper", "rightFlipper" }) {
			JointLimits limits = Find<HingeJoint>(flipper).limits;
			// Both flipper hinges need a min below their max, or the swing has no range.
			Assert.True(limits.min < limits.max);
		}
	}

	[Fact]
	public void ADroppedSaverBoxResumesDropped() {
		Play(0, "wait 3");
		Assert.True(SaverBox.Instance.IsDrop);
		// The save box's position is checked after a trip through the main menu, so a dropped box
		// must come back dropped rather than reset.
		Run("click pauseButton", "click mainMenuOnPauseButton", "wait 2", "click startGameButton", "click resumeButton", "wait 2");
		Assert.Equal(SaverBox.Instance.targetTransform.position, SaverBox.Instance.SaverPosition);
	}

	[Fact]
	public void TableGuideShowsTheCurrentTableAndPans() {
		SaveTests.FreshFolder();
		Program.Start();
		Run("click startGameButton", "click nextButton", "click guideButton");
		Transform page = Program.Find("mapGuide1").transform;
		// Clicking next on the start screen makes table 1 the current one, so only its guide page
		// exists.
		Assert.Null(Program.Find("mapGuide0"));
		Assert.Equal("Frozen guide", page.Find("title").GetComponent<UILabel>().text);
		float x = page.localPosition.x;
		// A drag from x 300 to 100 pans the page left.
		Run("touch 0 300 400", "touch 0 100 400", "lift 0");
		Assert.True(page.localPosition.x < x);
	}

	[Fact]
	public void DesignerSwitchesActInPlay() {
		Play(0);
		Find<TestWarehouse>("testWarehouse").test = true;
		Find<TestLight>("testLight").isBright = true;
		Find<TestRoadGroup>("testRoadGroup").isTest = true;
		Find<TestLightInOrder>("testLightInOrder").isTest = true;
		Run("wait 1", "hit warehouse", "wait 0.1");
		Assert.True(Find<DoorController>("Door1").IsOpened);
		// With isBright set, both lights of the group count as lit without being hit.
		Assert.Equal(2, Find<LightGroup>("lights").GetLighteningNum());
		Assert.True(Find<RoadGroup>("roads").IsReady);
		Assert.True(Find<LightInOrder>("lightsInOrder").IsFlicker);
		Run("click golden test", "wait 0.1");
		// The golden test click moves the ball to the test door's x.
		Assert.Equal(Find<TestDoor>("testDoor").transform.position.x, BallController.Instance.BallTransform.position.x);
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured only around the wait that follows enabling StartOnEnable,
		// then restored before the asserts.
		Console.SetOut(log);
		Program.Find("Test").transform.Find("StartOnEnable").gameObject.SetActive(true);
		Run("wait 0.1");
		Console.SetOut(console);
		// The text is matched exactly as the program prints it.
		Assert.Contains("option enabel", log.ToString());
		Assert.Contains("option started.", log.ToString());
	}
}
