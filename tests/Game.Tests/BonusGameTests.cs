using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Goals met in a level, and the three bonus games played to their prize as the goals menu runs them,
/// in a FillerBonusGame, with the test's own seed of Unity's Random.
/// </summary>
public class BonusGameTests
{
	// A goal met in the level is recorded, and the next level's goals put the one after it in its place.
	[Fact]
	public void AMetGoalIsRecordedAndReplaced()
	{
		Avatar player = new Avatar().Init();
		player.SetGoal(GoalID.BACKYARD_PLAY_3, 2, 1);

		PlayerRun run = new PlayerRun(PlayerRun.LevelScript(), PlayerRun.Saving(player));
		run.NoError();
		Avatar saved = run.Saved();
		Assert.True(saved.IsGoalCompleted(GoalID.BACKYARD_PLAY_3));
		Assert.True(saved.totalGoalsCompleted >= 1);
		saved.RefreshGoals();
		Assert.Equal(GoalID.BACKYARD_FEED_EACH_5, saved.goalsCurrent[2].id);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	[InlineData(2)]
	public void ABonusGameIsPlayedToItsPrize(int kind)
	{
		InProcessGame.AtTitle();
		Random.seed = 7;
		BonusGameViewController game = kind == 0 ? new CardsGameViewController()
			: kind == 1 ? (BonusGameViewController)new RouletteGameViewController() : new SlotsGameViewController();
		FillerBonusGame filler = new FillerBonusGame(Vector2.zero, game);
		int points = -1;
		filler.m_finish_state = delegate(Filler f, BaseState state, float value) { if (state == BaseState.EXITING) points = (int)value; };
		InProcessGame.Window.AddSubview(filler);
		filler.Open();
		// Taps the game, then where its Start or Continue button shows, until it is over.
		for (int tap = 0; tap < 40 && points < 0; tap++) {
			InProcessGame.Frames(60);
			InProcessGame.Tap(124, 130);
			InProcessGame.Frames(60);
			InProcessGame.Tap(124, 241);
		}
		InProcessGame.Frames(60);
		filler.RemoveFromSuperview();
		Assert.True(points > 0 && points % 1000 == 0, "prize " + points);
		if (game is RouletteGameViewController) {
			Assert.Equal("image.roulette_" + points, Popped(filler));
		}
	}

	/// <summary>The name of the score image that popped to 1.5 as the pointer stopped on its octant.</summary>
	private static string Popped(GUIView view)
	{
		return InProcessGame.Views(view).OfType<ImageView>().Where(image => image.ScaleX > 1.25f).Select(image => image.Image.Name).FirstOrDefault();
	}
}
