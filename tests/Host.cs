using System;
using System.Diagnostics;
using System.IO;

// Runs the example host as the player does: a fresh program, commands typed on stdin, a save folder of its own.
public static class Host {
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
		if (!File.Exists(file)) Run(save);
		string[] lines = File.ReadAllLines(file);
		int at = Array.FindIndex(lines, l => l.TrimStart('\uFEFF').StartsWith(type + "\t" + key + "\t"));
		string line = type + "\t" + key + "\t" + value;
		if (at >= 0) lines[at] = line;
		else Array.Resize(ref lines, lines.Length + 1);
		lines[at >= 0 ? at : lines.Length - 1] = line;
		File.WriteAllLines(file, lines);
	}

	/// <summary>Runs the commands (one a line) and returns what the program printed.</summary>
	public static string Run(string save, params string[] commands) {
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Example + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		info.Environment["PERSISTENT_DATA_PATH"] = save;
		using (Process p = Process.Start(info)) {
			p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}
}
