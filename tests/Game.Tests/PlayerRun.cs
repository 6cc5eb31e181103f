using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the built Player as its own process on a script, with a prefs file of its own, and keeps
/// what it printed.
/// </summary>
public class PlayerRun
{
	public string Output;
	public string PrefsFile;

	public PlayerRun(string script, string prefs = null)
	{
		PrefsFile = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		string scriptFile = Path.GetTempFileName();
		File.WriteAllText(scriptFile, script);
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Player.dll"));
		start.ArgumentList.Add(scriptFile);
		start.ArgumentList.Add("--prefs");
		start.ArgumentList.Add(PrefsFile);
		start.WorkingDirectory = Path.GetTempPath();
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		using (Process process = Process.Start(start)) {
			string stderr = process.StandardError.ReadToEndAsync().Result;
			Output = process.StandardOutput.ReadToEnd() + stderr;
			process.WaitForExit();
		}
	}

	/// <summary>
	/// From the title to the end of a first level: Play, Start Feeding, three taps on every post of
	/// the four walls, the 90 s clock, then Continue on the goals.
	/// </summary>
	public static string LevelScript()
	{
		StringBuilder sb = new StringBuilder("wait 20\ntap 500 500\ntap 500 500\nwait 600\ntap 512 567\nwait 120\n");
		for (int round = 0; round < 3; round++) {
			for (int i = 0; i < 8; i++) {
				int along = 352 + 32 * (i + 1) + 16;
				sb.Append("tap " + along + " 304\ntap " + along + " 592\ntap 368 " + (along - 64) + "\ntap 656 " + (along - 64) + "\nwait 10\n");
			}
		}
		return sb.Append("wait 6000\ntap 512 567\nwait 300\ntap 512 567\nwait 600\n").ToString();
	}

	/// <summary>The progress the run saved, as the game restores it.</summary>
	public Avatar Saved()
	{
		UnityEngine.PlayerPrefs.FilePath = PrefsFile;
		Avatar player = new Avatar();
		SavedProgress.Load(player);
		return player;
	}

	public void Has(string text)
	{
		Assert.True(Output.Contains(text), "missing \"" + text + "\" in:\n" + Output);
	}

	public void NoError()
	{
		Assert.False(Output.Contains("ErrorState"), "an error state in:\n" + Output);
	}
}
