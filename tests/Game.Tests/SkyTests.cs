using Xunit;

public class SkyTests
{
	private const string ZONES_NEXT = "drag 600 500 420 500\nwait 60\n";
	private const string ZONES_BACK = "drag 420 500 600 500\nwait 60\n";
	private const string GO = "tap 512 636\nwait 300\n";

	// After a first level the sky lists its score, refuses the locked Safari and goes on to a
	// second level in the Backyard.
	[Fact]
	public void TheSkyListsTheScoreRefusesALockedZoneAndGoesToASecondLevel()
	{
		PlayerRun run = new PlayerRun(null);
		run.Send(PlayerRun.LevelScript());
		string sky = run.Dump();
		Assert.Matches("HighScoreView - .*\n(.*\n)*?.*\"1\\.\"\n(.*\n)*?.*\"Player\"\n(.*\n)*?.*\"Level 1\"\n(.*\n)*?.*\"[1-9][0-9,]*\"", sky);
		run.Send(ZONES_NEXT + GO);
		run.Send(ZONES_BACK + GO);
		run.Finish();
		run.InOrder("state: SkyState\n", "locked\n", "state: PlayState\n");
		run.NoError();
	}

	// The social button opens its menu over the sky; Resume closes it.
	[Fact]
	public void TheSocialMenuOpensAndResumes()
	{
		PlayerRun run = new PlayerRun(PlayerRun.LevelScript() + "tap 40 40\nwait 120\ndump\ntap 562 573\nwait 120\n");
		run.InOrder("state: SkyState\n", "state: SkyState PauseState\n", "\"Share\"", "state: SkyState\n");
		run.NoError();
	}
}
