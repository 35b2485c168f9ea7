using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules of the save file and the score, run in-process on the game's static state.
[Collection("game statics")]
public class SaveTests {
	// A new save folder, and SceneData ready to load again, as a fresh start of the program has it.
	internal static void FreshFolder() {
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Host.NewSave());
		Reload();
	}

	internal static void Reload() {
		typeof(SceneData).GetField("isInit", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	[Fact]
	public void FirstInstallGivesThreeOfEachExtraAndNoCoins() {
		FreshFolder();
		GameController.CoinNum = 0;
		SceneData.LoadData();
		SceneData.RestoreCommonData();
		Assert.True(PreviewLabs.PlayerPrefs.IsFileExist());
		Assert.Equal(new[] { 0, 3, 3, 3, 3 }, new[] { GameController.CoinNum, GameController.ExtraNum, GameController.MultiNum, GameController.SaverNum, GameController.DoubleScoreNum });
	}

	[Fact]
	public void CommonDataIsReadBackByAFreshLoad() {
		FreshFolder();
		GameController.CoinNum = 1234;
		GameController.MultiNum = 7;
		SceneData.SaveCommonData();
		GameController.CoinNum = 0;
		GameController.MultiNum = 0;
		Reload();
		SceneData.LoadData();
		SceneData.RestoreCommonData();
		Assert.Equal(1234, GameController.CoinNum);
		Assert.Equal(7, GameController.MultiNum);
	}

	[Theory]
	[InlineData(0L, "0")]
	[InlineData(999L, "999")]
	[InlineData(1000L, "1 000")]
	[InlineData(12345678L, "12 345 678")]
	public void FormatTextGroupsThousands(long number, string text) {
		Assert.Equal(text, GameController.GetFormatText(number));
	}
}
