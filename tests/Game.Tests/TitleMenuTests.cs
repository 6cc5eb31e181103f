/*
 * Drives the Player process through the title's overlays by tapping screen points and reading the
 * view dumps. A null script keeps the Player's input open, so a test can send taps, dump, and
 * choose its next tap from the dump. Settings tests instead run fixed scripts and pass the first
 * run's prefs file to a later run to check what was saved.
 */
using Xunit;

/// <summary>The title's profile and options overlays, and the parental gate.</summary>
public class TitleMenuTests
{
	/// <summary>
	/// The shared steps are a wait for the title to go idle, then a tap that opens the profile or
	/// the options overlay.
	/// </summary>
	private const string TITLE_IDLE = "wait 240\n";
	private const string PROFILE = "tap 40 660\nwait 60\n";
	private const string OPTIONS = "tap 970 660\nwait 60\n";

	[Fact]
	public void TheProfileShowsItsThreeTabsAndCloses()
	{
		PlayerRun run = new PlayerRun(null);
		run.Send(TITLE_IDLE + PROFILE);
		string player = run.Dump();
		Assert.Contains("\"Stages Played\"", player);
		Assert.Contains("\"Level\"\n", player);
		run.Send("tap 530 255\nwait 60\n");
		Assert.Contains("\"Dog: Man's best friend.\"", run.Dump());
		run.Send("tap 640 255\nwait 60\n");
		Assert.Contains("\"Goals\"", run.Dump());
		// Once the overlay closes, no "Close" label is left and the title's button is back at its
		// idle frame.
		run.Send("tap 440 600\nwait 60\n");
		string title = run.Dump();
		Assert.DoesNotContain("\"Close\"", title);
		Assert.Contains("    ButtonView - (925,619,100,130)\n", title);
		run.Finish();
		run.NoError();
	}

	[Fact]
	public void ASettingIsSavedAndReadBack()
	{
		PlayerRun run = new PlayerRun(TITLE_IDLE + OPTIONS + "tap 450 340\nwait 30\n");
		run.NoError();
		// Saved reads the run's prefs file, so each call checks what the Player wrote; here music
		// is off and sound stays on.
		Assert.False(run.Saved().m_music_enabled);
		Assert.True(run.Saved().m_sound_enabled);
		PlayerRun again = new PlayerRun(TITLE_IDLE + OPTIONS + "dump\n", run.PrefsFile);
		again.Has("Restoring saved game!");
		again.Has("\"Music: Off\"");
	}

	[Fact]
	public void DeleteSaveKeepsTheSaveOnNoAndStartsANewPlayerOnYes()
	{
		PlayerRun run = new PlayerRun(TITLE_IDLE + OPTIONS + "tap 450 340\nwait 30\ntap 510 455\nwait 30\ntap 560 455\nwait 30\n");
		Assert.False(run.Saved().m_music_enabled);
		PlayerRun yes = new PlayerRun(TITLE_IDLE + OPTIONS + "tap 510 455\nwait 30\ntap 420 455\nwait 30\n", run.PrefsFile);
		yes.Has("Restoring saved game!");
		yes.NoError();
		// A third run on the same prefs finds no save, which shows that the "yes" run deleted it.
		new PlayerRun("wait 5\n", run.PrefsFile).Has("No saved game found.");
	}

	[Fact]
	public void TheGateRefusesAWrongPictureThenOpensTheLinkInOrderAndIgnoresTapsAsItCloses()
	{
		PlayerRun run = new PlayerRun(null);
		run.Send(TITLE_IDLE + OPTIONS + "tap 530 255\nwait 60\ntap 420 370\nwait 60\n");
		string gate = run.Dump();
		string[] order = Order(gate);
		// The first button in the dump is taken as the wrong pick unless it heads the asked order,
		// in which case the second name is used.
		string wrong = System.Text.RegularExpressions.Regex.Match(gate, @"GUIButton (\w+) \(").Groups[1].Value;
		if (wrong == order[0]) {
			wrong = order[1];
		}
		run.Send("tap " + PlayerRun.Centre(gate, wrong) + "\nwait 30\n");
		gate = run.Dump();
		order = Order(gate);
		foreach (string name in order) {
			run.Send("tap " + PlayerRun.Centre(gate, name) + "\nwait 10\n");
		}
		// An extra tap while the gate closes must not cause a second open or an error.
		run.Send("tap " + PlayerRun.Centre(gate, order[0]) + "\nwait 60\n");
		run.Finish();
		run.Has("ParentalGate failed");
		run.Has("ParentalGate successful");
		run.Has("OpenURL: https://www.facebook.com/");
		run.NoError();
	}

	private static string[] Order(string gate)
	{
		// The asked order is read from a quoted lowercase comma list that ends in a period.
		string list = System.Text.RegularExpressions.Regex.Match(gate, "\"([a-z, ]+)\\.\"").Groups[1].Value;
		return list.Split(", ");
	}
}
