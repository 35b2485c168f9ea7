using System;
using System.Reflection;
using Xunit;

// The score's format, and the fresh save the in-process tests start from, on the game's static state.
[Collection("game statics")]
public class SaveTests {
	// A new save folder, and SceneData ready to load again, as a fresh start of the program has it.
	internal static void FreshFolder() {
		// Points the game's persistent data at an empty folder.
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Host.NewSave());
		// Clears SceneData's private init flag, so the next use loads again instead of keeping the
		// previous test's data.
		typeof(SceneData).GetField("isInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	[Theory]
	[InlineData(999L, "999")]
	[InlineData(12345678L, "12 345 678")]
	public void FormatTextGroupsThousands(long number, string text) {
		// Thousands are grouped with spaces; numbers under 1000 are unchanged.
		Assert.Equal(text, GameController.GetFormatText(number));
	}
}
