using Xunit;

// The start (host): Main -> map window -> Loading -> Map0 -> pause -> main menu -> Main.
public class StartTests {
	[Fact]
	public void MenuToTableAndBack() {
		// on a first play the table's tutorial (shoot, both flippers, tap, extras) comes before pausing is allowed
		string output = Host.Run(Host.NewSave(), "show", "click startGameButton", "show", "click resumeButton", "wait 2", "show", "hit Plunger", "wait 4", "show",
			"hit Plunger", "touch 0 400 300", "touch 0 400 100", "lift 0", "wait 0.1", "hit ShooterTrigger",
			"hit leftGuide", "wait 0.5", "touch 1 100 400", "lift 1", "hit rightGuide", "wait 0.5", "touch 1 400 400", "lift 1",
			"wait 1.5", "click tapButton", "hit ExtrasGuideTrigger", "wait 0.5", "click extrasButton", "click multiBallButton", "wait 3.5",
			"click pauseButton", "click mainMenuOnPauseButton", "wait 2", "show");
		Assert.DoesNotContain("Exception", output);
		// "scene Loading" appears twice, once going to the table and once going back. "label "
		// matches any label line.
		string[] steps = { "scene Main", "label ", "Play", "scene Loading", "scene Map0", "WELCOME", "$ 0", "scene Loading", "scene Main", "resumeLabel: Resume" };
		// Each step must come after the end of the previous match.
		int at = 0;
		foreach (string step in steps) {
			int found = output.IndexOf(step, at);
			Assert.True(found >= 0, "missing '" + step + "' after position " + at + " in:\n" + output);
			at = found + step.Length;
		}
	}
}
