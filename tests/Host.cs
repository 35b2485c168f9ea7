using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// Runs the example host as the player does: a fresh program, commands typed on stdin, a save folder of its own.
public static class Host {
	/// <summary>
	/// The configuration folder is the parent of the test's own output folder. For example,
	/// tests/bin/Debug/net10.0/ gives "Debug", so this resolves to
	/// example/bin/Debug/net10.0/example.dll. TrimEnd drops the trailing slash so that Parent is
	/// taken from net10.0.
	/// </summary>
	static readonly string Example = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../example/bin",
		new DirectoryInfo(AppContext.BaseDirectory.TrimEnd('/')).Parent.Name, "net10.0/example.dll"));

	public static string NewSave() {
		string dir = Path.Combine(Path.GetTempPath(), "pinball-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Sets one value in the save file, as a earlier play would have left it (e.g. "int", "cNN", "5000" for coins).</summary>
	public static void Set(string save, string type, string key, string value) {
		string file = Path.Combine(save, "PlayerPrefs.txt");
		// Runs the program once with only "quit", so the file exists before it is read.
		if (!File.Exists(file)) Run(save);
		string[] lines = File.ReadAllLines(file);
		// A byte-order mark before the first line would otherwise hide a key saved there.
		int at = Array.FindIndex(lines, l => l.TrimStart('\uFEFF').StartsWith(type + "\t" + key + "\t"));
		string line = type + "\t" + key + "\t" + value;
		if (at >= 0) lines[at] = line;
		else Array.Resize(ref lines, lines.Length + 1);
		// A key not yet saved is written on the new last line.
		lines[at >= 0 ? at : lines.Length - 1] = line;
		File.WriteAllLines(file, lines);
	}

	/// <summary>A save left by an earlier play, with these "type key value" entries.</summary>
	public static string Save(params string[] entries) {
		string save = NewSave();
		foreach (string e in entries) {
			string[] p = e.Split(' ');
			Set(save, p[0], p[1], p[2]);
		}
		return save;
	}

	/// <summary>The value saved under key, or null.</summary>
	public static string Saved(string save, string key) {
		// Later lines win, and lines with fewer than three fields are skipped.
		string[] line = File.ReadAllLines(Path.Combine(save, "PlayerPrefs.txt")).Select(l => l.Split('\t')).LastOrDefault(p => p.Length > 2 && p[1] == key);
		return line == null ? null : line[2];
	}

	public static readonly string[] Shoot = { "hit Plunger 0 0 0", "touch 0 400 300", "touch 0 400 100", "lift 0", "wait 0.1", "hit ShooterTrigger" };

	/// <summary>Opens table map from the map screen (tutorials done and the table open in the save), shoots the ball once
	/// the welcome is over, then the commands. The ball meets the plunger within a second, as it falls there, else it counts as stuck.</summary>
	public static string Table(string save, int map, params string[] commands) {
		// The map-lock key is saved false, and both guide keys are saved true.
		foreach (string e in new[] { "ftGe_14", "etGd", "isMPLK_" + map }) Set(save, "bool", e, e.StartsWith("isMPLK") ? "false" : "true");
		string output = Run(save, new[] { "click startGameButton", "click indexButton" + map, "click resumeButton", "wait 1", "hit Plunger", "wait 3" }.Concat(Shoot).Concat(commands).ToArray());
		Assert.DoesNotContain("Exception", output);
		return output;
	}

	/// <summary>Runs the commands (one a line) and returns what the program printed.</summary>
	public static string Run(string save, params string[] commands) {
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Example + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		// Each run reads and writes only the save folder it is given.
		info.Environment["PERSISTENT_DATA_PATH"] = save;
		using (Process p = Process.Start(info)) {
			// "quit" is appended so the program ends once the commands run out.
			p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}
}
