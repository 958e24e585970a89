using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

// Plays the game as a user does: the built host as a child process, a command script, a fresh save file.
public class HostRun
{
	// Into the game through the first tutorial: "tap here" drops the first coin, a tap closes the welcome.
	public const string INTRO = "press btPlay\nframes 150\ntap 320 700\nframes 60\ntap 320 700\nframes 30\n";

	public string Output;
	public string Errors;
	public JsonElement Saved;

	// Runs the commands (one a line) with a fixed seed; prefs, when given, is the save file of an earlier run.
	public static HostRun Play(string commands, int seed = 1, string prefs = null)
	{
		string folder = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		if (prefs == null)
			prefs = Path.Combine(folder, "prefs.json");
		string script = Path.Combine(folder, "commands.txt");
		File.WriteAllText(script, commands.Replace("\t", ""));
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string arg in new[] { "--prefs", prefs, "--seed", seed.ToString(), script })
			start.ArgumentList.Add(arg);
		start.WorkingDirectory = RepoFolder();
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		HostRun run = new HostRun();
		using (Process process = Process.Start(start))
		{
			var errors = process.StandardError.ReadToEndAsync();
			run.Output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			run.Errors = errors.Result;
		}
		if (File.Exists(prefs))
			run.Saved = JsonDocument.Parse(File.ReadAllText(prefs)).RootElement;
		return run;
	}

	// The part of the output after the last echo of a command that starts with the given text.
	public string After(string command)
	{
		int at = Output.LastIndexOf("> " + command, StringComparison.Ordinal);
		return at < 0 ? "" : Output.Substring(at);
	}

	// A saved key, whatever its type (the save file keeps ints, floats and strings apart); null when not saved.
	public string SavedValue(string key)
	{
		if (Saved.ValueKind != JsonValueKind.Object)
			return null;
		foreach (string kind in new[] { "ints", "floats", "strings" })
			if (Saved.TryGetProperty(kind, out JsonElement values) && values.ValueKind == JsonValueKind.Object && values.TryGetProperty(key, out JsonElement value))
				return value.ToString();
		return null;
	}

	// What each "screen" printed, in order.
	public static string[] Screens(HostRun run)
	{
		return run.Output.Split("> screen").Skip(1).ToArray();
	}

	public static string Times(int n, string lines)
	{
		return string.Concat(Enumerable.Repeat(lines, n));
	}

	public static int Count(string text, string part)
	{
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	// Every tutorial popup a returning player has seen, in the order they come (the intro ones arm the hole game's countdown).
	static readonly string[] Seen = { "popupTapHere", "initPopup1", "initPopup2", "initPopup3", "popupTilt", "popupFirstPrize",
		"popupFirstSkillPage1", "popupFirstSkillPage2", "popupMinigame", "popupFirstMonument", "popupSecondMonument", "popupSpecialPrizePage" };

	// A returning player's save: the first tutorials seen (all unless told), with the given values (int, float, string).
	public static string Save(int seen, params (string key, object value)[] values)
	{
		JsonObject ints = new JsonObject { ["howManyPopupShown"] = seen }, floats = new JsonObject(), strings = new JsonObject { ["firstHole"] = "False" };
		for (int i = 0; i < seen; i++)
			strings["popupShown" + i] = Seen[i];
		foreach ((string key, object value) in values)
			if (value is int n)
				ints[key] = n;
			else if (value is float f)
				floats[key] = f;
			else
				strings[key] = (string)value;
		string path = Path.Combine(Path.GetTempPath(), "save-" + Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(path, new JsonObject { ["ints"] = ints, ["floats"] = floats, ["strings"] = strings }.ToJsonString());
		return path;
	}

	public static string Save(params (string key, object value)[] values)
	{
		return Save(Seen.Length, values);
	}

	// The checkout that holds this file (the build may put the tests' output anywhere).
	static string RepoFolder([CallerFilePath] string source = "")
	{
		string folder = Path.GetDirectoryName(source);
		while (folder != null && !File.Exists(Path.Combine(folder, "Game.csproj")))
			folder = Path.GetDirectoryName(folder);
		return folder;
	}
}
