using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveAndErrorTests : IDisposable
{
	// The error screen has no way out, so each test leaves the in-process game as it found it.
	public void Dispose()
	{
		while (GameState.PeekState() is ErrorState) {
			GameState.PopState();
			InProcessGame.Frames(1);
		}
	}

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

	// A one-shot timer whose callback throws is finished all the same: it fires once and one error shows.
	[Fact]
	public void AOneShotTimerThatThrowsFiresOnceAndGivesOneErrorState()
	{
		InProcessGame.Boot();
		FieldInfo depth = typeof(GameState).GetField("s_stack_idx", BindingFlags.NonPublic | BindingFlags.Static);
		int before = (int)depth.GetValue(null);
		int calls = 0;
		new Timer(() => { calls++; throw new InvalidOperationException("a failing timer"); }, 0f).Start();
		InProcessGame.Frames(5);
		Assert.Equal(1, calls);
		Assert.Equal(before + 1, (int)depth.GetValue(null));
		Assert.IsType<ErrorState>(GameState.PeekState());
		Assert.Contains(Labels(GameState.PeekState().View), text => text == "a failing timer");
	}

	private static System.Collections.Generic.IEnumerable<string> Labels(GUIView view)
	{
		return InProcessGame.Views(view).OfType<LabelView>().Select(label => label.Text);
	}

}
