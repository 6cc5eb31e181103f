using Xunit;

public class LevelTests
{
	// A new player plays the first level from the title to the sky screen.
	[Fact]
	public void AFirstLevelIsPlayedToTheSkyAndSaved()
	{
		PlayerRun run = new PlayerRun(PlayerRun.LevelScript());
		run.Has("state: PlayState");
		run.Has("state: SkyState");
		run.NoError();
		Avatar saved = run.Saved();
		Assert.Equal(1, saved.totalLevelsPlayed);
		Assert.True(saved.getTotalAnimalsFed() >= 2);
		Assert.True(saved.highestScore > 0);
		Assert.True(saved.currentXP > 0 || saved.level > 1);
	}
}
