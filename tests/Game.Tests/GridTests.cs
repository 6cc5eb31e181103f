/*
 * Boots the in-process game and taps until a level's state machine reaches PLAY, then tests two
 * board rules on the live objects. First, pressing a post after the foods at [0,2] and [1,2] are
 * set to its food launches a wave that raises the score, then clears, leaving the digits to spell
 * the formatted score. Second, a bomb whose mutator is a chosen food type puts every other edible
 * food of that type into bomb delay while the bomb itself is eaten.
 */
using System.Reflection;
using Xunit;

/// <summary>
/// The board's rules in a level of the in-process game: a post fed from its row, its wave and score, and a bomb's blast.
/// </summary>
public class GridTests
{
	private static SnackAttack PlayingLevel()
	{
		InProcessGame.Boot();
		GameState.TransitionToState(AppContext.PLAY);
		SnackAttack level = null;
		// The loop taps every 60 frames for at most 34 rounds (frames 0 to 1980). Each round it
		// reads the private level field of the state on top of the stack.
		for (int frames = 0; frames < 2000 && (level == null || level.tsm.State != LevelState.PLAY); frames += 60) {
			InProcessGame.Frames(60);
			InProcessGame.Tap(512, 567);
			level = (SnackAttack)typeof(PlayState).GetField("level", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameState.PeekState());
		}
		Assert.Equal(LevelState.PLAY, level.tsm.State);
		return level;
	}

	[Fact]
	public void APostEatsTheMatchingFoodsOfItsRowScoresShowsTheScoreAndClearsTheWave()
	{
		SnackAttack level = PlayingLevel();
		Board board = level.board;
		Post post = board.posts[0][2];
		FoodType food = AnimalModel.GetFoodType(post.type);
		// Two matching foods are placed so that the wave can hold the two animals asserted below,
		// and ReloadImage is called after each type change.
		for (int row = 0; row < 2; row++) {
			board.grid.foods[row, 2].type = food;
			board.grid.foods[row, 2].ReloadImage();
		}
		int waves = board.waves.Count;
		int score = level.score;

		board.PostPressed(post);

		Assert.Equal(waves + 1, board.waves.Count);
		Assert.True(board.waves[waves].animals.Count >= 2);
		InProcessGame.Frames(120);
		Assert.True(level.score > score);
		// The loop waits in 30-frame steps, at most 40 of them, until the new wave has left and
		// the score view has finished.
		for (int frames = 0; frames < 1200 && (board.waves.Count > waves || !level.scoreView.Finished()); frames += 30) {
			InProcessGame.Frames(30);
		}
		Assert.Equal(waves, board.waves.Count);
		Assert.Equal(waves, board.wavesHolder.Subviews.Count);
		string shown = "";
		// Hidden digit labels are skipped, so the joined text holds only the digits on show.
		foreach (LabelView digit in level.scoreView.scoreView.scoreViews) {
			shown += digit.Hidden ? "" : digit.Text;
		}
		Assert.Equal(Util.GetCommadScore(level.score), shown);
	}

	[Fact]
	public void ABombBlastsEveryFoodOfItsType()
	{
		SnackAttack level = PlayingLevel();
		Grid grid = level.board.grid;
		Food bomb = grid.foods[4, 4];
		// The food at [0,0] is taken as the target unless it is a powerup, in which case [0,1] is
		// used.
		FoodType target = grid.foods[0, 0].type == FoodType.POWERUP ? grid.foods[0, 1].type : grid.foods[0, 0].type;
		bomb.mutator = target;
		bomb.PowerupTransform(PowerupType.BOMB, false, true);
		// The count is made before the press and leaves out the bomb and any food that is not
		// edible.
		int matching = 0;
		foreach (Food food in grid.foods) {
			if (food != bomb && food.type == target && food.Edible()) {
				matching++;
			}
		}

		bomb.MouseDown(null);

		int blasted = 0;
		foreach (Food food in grid.foods) {
			if (food.tsm.State == FoodState.BOMB_DELAY) {
				blasted++;
				Assert.Equal(target, food.type);
			}
		}
		Assert.True(matching > 0);
		Assert.Equal(matching, blasted);
		Assert.Equal(FoodState.BEING_EATEN, bomb.tsm.State);
	}
}
