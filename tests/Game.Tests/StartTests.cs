using Xunit;

public class StartTests
{
	// Waits past the load and the intro, taps once, and finds the title idle: the baskets shown and
	// the intro's skip catcher hidden.
	[Fact]
	public void BootsToTheTitleIdle()
	{
		PlayerRun run = new PlayerRun("wait 60\ntap 10 10\nwait 30\ndump\n");
		run.Has("Final Resolution: 1024x768");
		run.Has("No saved game found.");
		run.Has("state: TitleState");
		run.Has("Load complete in:");
		run.Has("    ButtonView - (925,619,100,130)\n");
		run.Has("    ButtonView - (0,0,1024,768) hidden\n");
		run.NoError();
	}
}

public class TitleMusicTests
{
	// The title plays its music, and keeps it playing past the track's length.
	[Fact]
	public void TheTitlePlaysItsMusic()
	{
		InProcessGame.AtTitle();
		InProcessGame.Frames(300);
		Assert.IsType<TitleState>(GameState.PeekState());
		Assert.Equal("music.title", Audio.musicName);
		Assert.True(Audio.IsMusicPlaying());
	}
}
