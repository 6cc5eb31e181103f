using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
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

	private Process m_process;

	/// <summary>
	/// Plays the script to its end; with a null script the Player takes commands from Send.
	/// </summary>
	public PlayerRun(string script, string prefs = null)
	{
		PrefsFile = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "Player.dll"));
		if (script != null) {
			string scriptFile = Path.GetTempFileName();
			File.WriteAllText(scriptFile, script);
			start.ArgumentList.Add(scriptFile);
		}
		start.ArgumentList.Add("--prefs");
		start.ArgumentList.Add(PrefsFile);
		start.ArgumentList.Add("--seed");
		start.ArgumentList.Add("1");
		start.WorkingDirectory = Path.GetTempPath();
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		m_process = Process.Start(start);
		Output = "";
		if (script != null) {
			Finish();
		}
	}

	public void Send(string commands)
	{
		m_process.StandardInput.Write(commands);
		m_process.StandardInput.Flush();
	}

	/// <summary>
	/// The view tree as it stands after the commands sent so far; a second dump marks its end.
	/// </summary>
	public string Dump()
	{
		Send("dump\ndump\n");
		StringBuilder dump = new StringBuilder();
		int windows = 0;
		for (string line = m_process.StandardOutput.ReadLine(); line != null; line = m_process.StandardOutput.ReadLine()) {
			Output += line + "\n";
			if (line.StartsWith("GUIWindow") && ++windows == 2) {
				break;
			}
			if (windows == 1) {
				dump.Append(line).Append('\n');
			}
		}
		return dump.ToString();
	}

	/// <summary>
	/// The centre of the first view named name in a dump, as "X Y".
	/// </summary>
	public static string Centre(string dump, string name)
	{
		Match m = Regex.Match(dump, " " + Regex.Escape(name) + @" \(([-\d.]+),([-\d.]+),([-\d.]+),([-\d.]+)\)");
		Assert.True(m.Success, "no view " + name + " in:\n" + dump);
		float x = float.Parse(m.Groups[1].Value), y = float.Parse(m.Groups[2].Value);
		return (int)(x + float.Parse(m.Groups[3].Value) / 2) + " " + (int)(y + float.Parse(m.Groups[4].Value) / 2);
	}

	/// <summary>Ends the input and keeps all the Player printed.</summary>
	public void Finish()
	{
		m_process.StandardInput.Close();
		System.Threading.Tasks.Task<string> stderr = m_process.StandardError.ReadToEndAsync();
		Output += m_process.StandardOutput.ReadToEnd() + stderr.Result;
		m_process.WaitForExit();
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

	/// <summary>A prefs file of a first run that holds the player's progress, as the game saves it.</summary>
	public static string Saving(Avatar player)
	{
		PlayerRun setup = new PlayerRun("wait 1\n");
		UnityEngine.PlayerPrefs.FilePath = setup.PrefsFile;
		SavedProgress.Save(player);
		return setup.PrefsFile;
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

	/// <summary>The texts are printed one after the other.</summary>
	public void InOrder(params string[] texts)
	{
		int at = 0;
		foreach (string text in texts) {
			int found = Output.IndexOf(text, at);
			Assert.True(found >= 0, "missing \"" + text + "\" after " + at + " in:\n" + Output);
			at = found + text.Length;
		}
	}

	public void NoError()
	{
		Assert.False(Output.Contains("ErrorState"), "an error state in:\n" + Output);
	}
}
