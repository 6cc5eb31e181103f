/*
 * Checks the static model tables against the enums that index them, and the starting goals and
 * unlocks that Avatar.Init builds, without booting the game.
 */
using Xunit;

/// <summary>The tables the enums index and the new player that Avatar.Init makes.</summary>
public class ModelTests
{
	[Fact]
	public void EachAnimalsFoodHasTheAnimalsValueAndItsZoneListsIt()
	{
		// Animal and food share ordinals: animal i eats food i, and food i maps back to animal i.
		for (int i = 0; i < AnimalModel.NumTypes(); i++) {
			AnimalType animal = (AnimalType)i;
			Assert.Equal(i, (int)AnimalModel.GetFoodType(animal));
			Assert.Equal(animal, AnimalModel.GetAnimalForFood((FoodType)i));
			Assert.Contains(animal, ZoneModel.AnimalTypesForZone(AnimalModel.GetZoneForAnimal(animal)));
		}
	}

	[Fact]
	public void PowerupsAndBadgesFitTheirTables()
	{
		// PowerupType.DEBUG and BadgeType.NONE each equal their table's count, so each sits one
		// past the last row.
		Assert.True((int)PowerupType.ALCHEMY < PowerupModel.NumTypes());
		Assert.Equal((int)PowerupType.DEBUG, PowerupModel.NumTypes());
		Assert.Equal((int)BadgeType.NONE, BadgeModel.NumTypes());
	}

	[Fact]
	public void ANewPlayerHasTheNewUserRewardsARecordForEveryGoalAndThreeGoals()
	{
		Avatar player = new Avatar().Init();
		Assert.Equal(1, player.level);
		Assert.NotNull(player.name);
		// Every goal ID from 0 to NumGoals minus 1 has a record.
		for (int i = 0; i < GoalModel.NumGoals(); i++) {
			Assert.True(player.goalsRecord.ContainsKey((GoalID)i));
		}
		Assert.True(player.IsUnlocked(ZoneType.BACKYARD));
		Assert.False(player.IsUnlocked(ZoneType.SAFARI));
		Assert.True(player.IsUnlocked(AnimalType.SQUIRREL));
		Assert.False(player.IsUnlocked(AnimalType.PARROT));
		Assert.True(player.IsUnlocked(BadgeType.ROOKIE));
		Assert.True(player.IsUnlocked(PowerupType.SHUFFLE));
		Assert.Equal(GoalID.GETTING_STARTED, player.goalsCurrent[0].id);
		Assert.Equal(GoalID.BACKYARD_PLAY_3, player.goalsCurrent[2].id);
	}

	[Fact]
	public void AMetGoalGivesWayToTheNextOpenGoalOfItsTable()
	{
		Avatar player = new Avatar().Init();
		// Finishing the goals in slots 0 and 2 lets RefreshGoals replace them with MULTI_3 and
		// BACKYARD_FEED_EACH_5.
		player.FinishGoal(GoalID.GETTING_STARTED);
		player.FinishGoal(GoalID.BACKYARD_PLAY_3);
		player.RefreshGoals();
		Assert.Equal(GoalID.MULTI_3, player.goalsCurrent[0].id);
		Assert.Equal(GoalID.BACKYARD_FEED_EACH_5, player.goalsCurrent[2].id);

		// A zone goal of another zone than the player's gives way too; the locked Safari has none.
		player.zone = ZoneType.SAFARI;
		player.RefreshGoals();
		Assert.Equal(GoalID.DEBUG, player.goalsCurrent[2].id);
	}
}
