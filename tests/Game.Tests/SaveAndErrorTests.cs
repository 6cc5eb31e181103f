using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveAndErrorTests
{
	// The second run restores the level the first one played: its profile shows it.
	[Fact]
	public void ALevelFinishedInOneRunIsRestoredInTheNext()
	{
		PlayerRun first = new PlayerRun(PlayerRun.LevelScript());
		Avatar saved = first.Saved();
		PlayerRun second = new PlayerRun("wait 240\ntap 40 660\nwait 60\ndump\n", first.PrefsFile);
		second.Has("Restoring saved game!");
		Assert.Matches("\"Stages Played\"\n.*\"1\"\n", second.Output);
		second.Has("\"" + Util.GetCommadScore(saved.highestScore) + "\"");
		second.NoError();
	}

	private class Failing : GUIView
	{
		protected override void Update()
		{
			throw new InvalidOperationException("a failing view");
		}
	}

	// An exception in a frame puts the error state on top, which logs it.
	[Fact]
	public void AnExceptionInAFrameBecomesTheErrorState()
	{
		PlayerPrefs.FilePath = Path.GetTempFileName();
		FTSceneController scene = new FTSceneController();
		Call(scene, "Awake");
		Call(scene, "Update");
		GUIWindow window = (GUIWindow)typeof(FTSceneController).GetField("m_window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene);
		window.AddSubview(new Failing());
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try {
			Call(scene, "Update");
			Call(scene, "Update");
		} finally {
			Console.SetOut(console);
		}
		Assert.IsType<ErrorState>(GameState.PeekState());
		Assert.Contains("a failing view\n", log.ToString());
		Assert.Contains("at SaveAndErrorTests.Failing.Update()", log.ToString());
	}

	private static void Call(object scene, string method)
	{
		scene.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene, null);
	}
}
