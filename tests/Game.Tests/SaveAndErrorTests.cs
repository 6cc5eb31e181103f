using System;
using System.IO;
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

	// An exception in a frame puts the error state on top, which logs it once and shows it.
	[Fact]
	public void AnExceptionInAFrameBecomesTheErrorState()
	{
		Failing failing = new Failing();
		InProcessGame.Window.AddSubview(failing);
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try {
			InProcessGame.Frames(2);
		} finally {
			Console.SetOut(console);
			failing.RemoveFromSuperview();
		}
		GameState error = GameState.PeekState();
		Assert.IsType<ErrorState>(error);
		Assert.Equal(2, log.ToString().Split("a failing view\n").Length);
		Assert.Contains("at SaveAndErrorTests.Failing.Update()", log.ToString());
		Assert.Same(InProcessGame.Window, error.View.Superview);
		Assert.Contains(Labels(error.View), text => text == "a failing view");
	}

	private static System.Collections.Generic.IEnumerable<string> Labels(GUIView view)
	{
		foreach (GUIView sub in view.Subviews) {
			if (sub is LabelView label)
				yield return label.Text;
			foreach (string text in Labels(sub))
				yield return text;
		}
	}

}
