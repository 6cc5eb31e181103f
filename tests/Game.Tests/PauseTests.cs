using System.Text.RegularExpressions;
using Xunit;

public class PauseTests
{
	private const string LEVEL_PLAYING = "wait 20\ntap 500 500\ntap 500 500\nwait 600\ntap 512 567\nwait 200\n";

	// The menu button pauses with the clock stopped, Resume goes on, the application pause opens the
	// same menu, and its Title button leaves the level for the title.
	[Fact]
	public void TheLevelPausesResumesAndLeavesForTheTitle()
	{
		PlayerRun run = new PlayerRun(null);
		run.Send(LEVEL_PLAYING);
		int before = Clock(run.Dump());
		run.Send("tap 40 40\nwait 300\n");
		Assert.Contains("\"Resume\"", run.Dump());
		run.Send("tap 562 573\nwait 60\n");
		Assert.InRange(before - Clock(run.Dump()), 0, 2);
		run.Send("pause\nresume\nwait 60\n");
		Assert.Contains("\"Paused\"", run.Dump());
		run.Send("tap 456 573\nwait 300\n");
		run.Finish();
		run.InOrder("state: PlayState PauseState\n", "state: PlayState\n", "state: PlayState PauseState\n", "state: TitleState\n");
		run.NoError();
	}

	/// <summary>The seconds the level's clock shows.</summary>
	private static int Clock(string dump)
	{
		Match m = Regex.Match(dump, "SnackTimer.*\n(?:.*\n)*?.*\"(\\d)\"\n.*\":\"\n.*\"(\\d)\"\n.*\"(\\d)\"");
		Assert.True(m.Success, dump);
		return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value) * 10 + int.Parse(m.Groups[3].Value);
	}
}
