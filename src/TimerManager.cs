using System.Collections.Generic;

/// <summary>
/// Runs every started Timer each frame on FTTime's clock. Cleanup drops them all, as a change of game
/// state does.
/// </summary>
public static class TimerManager
{
	private static List<Timer> s_timers = new List<Timer>();

	public static void Init() {
		Cleanup();
	}

	public static void Add(Timer timer) {
		s_timers.Add(timer);
	}

	public static void Remove(Timer timer) {
		s_timers.Remove(timer);
	}

	public static void Update() {
		// A callback may start new timers, which wait for the next frame, or clean up, which ends
		// this pass.
		List<Timer> timers = s_timers;
		foreach (Timer timer in timers.ToArray()) {
			if (timers != s_timers) {
				return;
			}
			timer.Tick(FTTime.deltaTime);
		}
	}

	public static void Cleanup() {
		s_timers = new List<Timer>();
	}
}
