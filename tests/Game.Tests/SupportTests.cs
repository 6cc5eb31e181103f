/*
 * Exercises the save stream, JSON reader, timers, FSM, platform table and resource bundles in
 * process, with no Player. Each test sets up the static systems it needs, such as the time space,
 * timer manager, prefs file or platform table, before using them. Saved-progress tests point
 * PlayerPrefs at a fresh temp file so their writes stay apart.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The support classes: the save stream, JSON, timers, state machines and resources.</summary>
public class SupportTests
{
	[Fact]
	public void ASavedStreamReadsBackFieldForField()
	{
		// Only the saved side is initialised; Load must fill a bare Avatar on its own.
		Avatar saved = new Avatar().Init();
		saved.level = 7;
		saved.currentXP = 1234;
		saved.m_music_enabled = false;
		saved.animalsFed[3] = 42;
		saved.tutorials[1] = true;
		saved.SetGoal(GoalID.MULTI_3, 2, 5);
		saved.FinishGoal(GoalID.GETTING_STARTED);
		saved.highScores[0] = new HighScoreModel(saved);
		saved.highScores[0].EncodeFullScore(9000, 7, BadgeType.ROOKIE, AnimalType.CAT);

		PlayerPrefs.FilePath = Path.GetTempFileName();
		SavedProgress.Save(saved);
		Avatar loaded = new Avatar();
		SavedProgress.Load(loaded);

		Assert.Equal(7, loaded.level);
		Assert.Equal(1234, loaded.currentXP);
		Assert.False(loaded.m_music_enabled);
		Assert.Equal(42, loaded.animalsFed[3]);
		Assert.True(loaded.tutorials[1]);
		Assert.Equal(5, loaded.GetGoalTimes(GoalID.MULTI_3));
		Assert.True(loaded.IsGoalCompleted(GoalID.GETTING_STARTED));
		Assert.Equal(9000, loaded.highScores[0].m_score);
		// Comparing goal slot 2 checks that the order of current goals survives the round trip,
		// not just the set.
		Assert.Equal(saved.goalsCurrent[2].id, loaded.goalsCurrent[2].id);
	}

	[Fact]
	public void ACorruptOrUnknownSaveIsRefused()
	{
		PlayerPrefs.FilePath = Path.GetTempFileName();
		// Text that is not base64 fails in decoding with FormatException.
		PlayerPrefs.SetString(SavedProgress.SAVED_TAG, "not base64!");
		Assert.Throws<System.FormatException>(() => SavedProgress.Load(new Avatar()));
		// This is valid base64 of the four bytes of the int 3. Assert.Throws demands exactly
		// Exception, so Load must refuse it with a plain Exception rather than a subtype.
		PlayerPrefs.SetString(SavedProgress.SAVED_TAG, System.Convert.ToBase64String(System.BitConverter.GetBytes(3)));
		Assert.Throws<System.Exception>(() => SavedProgress.Load(new Avatar()));
		SavedProgress.Delete();
		Assert.False(SavedProgress.Exists());
	}

	[Fact]
	public void JsonBecomesListsTablesAndStrings()
	{
		// Objects become Hashtables and arrays become ArrayLists. Numbers come back as strings,
		// such as 3 as "3", while true stays a bool.
		ArrayList rows = (ArrayList)new JSONDOM("[{\"name\": \"ipad_lo\", \"width\": \"1024\", \"n\": 3, \"on\": true}]").GetRoot();
		Hashtable row = (Hashtable)rows[0];
		Assert.Equal("ipad_lo", row["name"]);
		Assert.Equal("1024", row["width"]);
		Assert.Equal("3", row["n"]);
		Assert.Equal(true, row["on"]);
	}

	/// <summary>
	/// The timer callback is an anonymous delegate that bumps this static count.
	/// </summary>
	private static int s_fired;

	[Fact]
	public void ATimerFiresOnceItsDelayHasPassed()
	{
		// Time, the time space and the timer manager are set up in this order before the timer is
		// started.
		FTTime.Init();
		FTTime.ChangeSpace("TimerTest");
		TimerManager.Init();
		s_fired = 0;
		new Timer(delegate { s_fired++; }, 0.5f).Start();
		// Each frame advances the clock and then lets the manager check its timers. After 25
		// frames the half-second delay has not passed; after 35 it has fired exactly once.
		for (int frame = 0; frame < 25; frame++) {
			Time.NextFrame();
			FTTime.Update();
			TimerManager.Update();
		}
		Assert.Equal(0, s_fired);
		for (int frame = 0; frame < 10; frame++) {
			Time.NextFrame();
			FTTime.Update();
			TimerManager.Update();
		}
		Assert.Equal(1, s_fired);
	}

	[Fact]
	public void AnFsmChangeExitsTheOldStateAndEntersTheNew()
	{
		FTTime.Init();
		string log = "";
		FSM fsm = new FSM();
		fsm.ExitStateDelegate = delegate(int s) { log += "exit " + s + ";"; };
		fsm.EnterStateDelegate = delegate(int s) { log += "enter " + s + ";"; };
		// The FSM starts in state 0, so the first assignment exits 0, enters 2 and restarts
		// StateTime at 0.
		fsm.State = 2;
		Assert.Equal("exit 0;enter 2;", log);
		Assert.Equal(2, fsm.State);
		Assert.Equal(0f, fsm.StateTime);
	}

	[Fact]
	public void ThePlatformIsChosenByScreenSize()
	{
		PlatformDB.Init();
		Assert.Equal("ipad_hi", PlatformDB.GetPlatformForScreen(2048, 1536).name);
		// A screen below the listed sizes still gets a platform, the lowest one.
		Assert.Equal("ipad_lo", PlatformDB.GetPlatformForScreen(800, 600).name);
	}

	[Fact]
	public void ABundlesAssetsAreFoundOnlyWhileItIsLoaded()
	{
		ResourceManager.LoadBundle("Title");
		Assert.IsType<TextAsset>(ResourceManager.GetAsset("image.play_text"));
		ResourceManager.UnloadBundles(new string[] { "Title" });
		Assert.Null(ResourceManager.GetAsset("image.play_text"));
		// LoadAsset on a path that does not exist returns null rather than throwing.
		Assert.Null(ResourceManager.LoadAsset("DB/Common/db.nothing"));
	}
}
