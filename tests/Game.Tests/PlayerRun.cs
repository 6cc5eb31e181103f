using System;
using System.Diagnostics;
using System.IO;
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

	public void Has(string text)
	{
		Assert.True(Output.Contains(text), "missing \"" + text + "\" in:\n" + Output);
	}

	public void NoError()
	{
		Assert.False(Output.Contains("ErrorState"), "an error state in:\n" + Output);
	}
}
