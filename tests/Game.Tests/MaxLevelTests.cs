using Xunit;

public class MaxLevelTests
{
	private const string DIALOGUE = @"GUIView - \(0,0,1024,768\){0}\n(.*\n){{3}}.*""Maximum level reached";

	// A level that takes the player to the top level ends on the sky with the max-level dialogue
	// open; OK closes it and the sky goes on to the next level.
	[Fact]
	public void ReachingTheTopLevelOpensTheDialogueAndOKClosesIt()
	{
		Avatar player = new Avatar().Init();
		player.level = 49;
		player.currentXP = UnlockModel.GetXPRequiredForLevel(50) - 10;

		PlayerRun run = new PlayerRun(null, PlayerRun.Saving(player));
		run.Send(PlayerRun.LevelScript().Replace("wait 600\ntap 512 567", "wait 600\ntap 512 636\nwait 600\ntap 512 567") + "wait 300\n");
		Assert.Matches(string.Format(DIALOGUE, ""), run.Dump());
		run.Send("tap 511 482\nwait 120\n");
		Assert.Matches(string.Format(DIALOGUE, " hidden"), run.Dump());
		run.Send("tap 512 636\nwait 300\n");
		run.Finish();
		run.InOrder("state: SkyState\n", "state: PlayState\n", "state: SkyState\n", "state: PlayState\n");
		run.NoError();
	}
}
