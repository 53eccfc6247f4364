/*
 * Checks how the game handles time. It covers energy and cooldowns counting down in play, and the
 * energy and messages after time away set with Play.log_off. It also covers pause and resume under
 * a date format with dots, the back-key quit screen, and coins, level and standings surviving a
 * quit. Saved games are shaped through PlayerPrefs before the start, and the one test that changes
 * the current culture restores it in finally.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Issue 9: time away and leaving: energy over time, welcome back, pause and resume, the quit
// screen, saved progress.
public class TimeAwayTests
{
	const string DONE = "click 160 440", RACE = "click 25 135", START_RACE = "click 160 240", LEAGUE = "click 25 185",
		YES = "click 115 290", NO = "click 205 290", RUN_HOLE = "drag 160 420 160 100";

	[Fact]
	public void energy_comes_back_and_cooldowns_run_out_over_play_time()
	{
		using (Play play = Play.saved_game(() =>
		{
			PlayerPrefs.SetFloat("m_current_energy0", 9);
			PlayerPrefs.SetFloat("m_current_feed_cooldown0", 30);
			PlayerPrefs.SetFloat("m_current_train_cooldown0", 590);
		}))
		{
			play.run(DONE);
			Assert.Contains("\"(9/20)\"", play.screen);
			Assert.Contains("m_time_to_race_texture \"10:00\"", play.screen);
			Assert.Contains("\"clock\"", play.screen);
			// After 600 s energy is 9 + 1 = 10, at one per 600 s. The 30 s and 590 s cooldowns
			// have both run out, so no clock is drawn.
			play.run("wait 600");
			Assert.Contains("\"(10/20)\"", play.screen);
			Assert.Contains("m_ready_to_race_texture", play.screen);
			Assert.DoesNotContain("\"clock\"", play.screen);
		}
	}

	[Fact]
	public void welcome_back_after_a_day_away_says_the_horse_is_fully_rested()
	{
		using (Play play = Play.saved_game(() => { PlayerPrefs.SetFloat("m_current_energy0", 5); Play.log_off(DateTime.Now.AddDays(-1)); }))
		{
			Assert.Contains("\"Cahoots\\nis fully\\nrested!\"", play.screen);
			play.run(DONE);
			// A day at one energy per 600 s is 144, far more than the 15 missing, so energy stops
			// at 20.
			Assert.Contains("\"(20/20)\"", play.screen);
		}
	}

	[Fact]
	public void time_away_across_noon_is_counted_on_a_24_hour_clock()
	{
		// Two hours away (kept within today), so 12 energy at one per 600 s. Read on a 12-hour
		// clock, an afternoon start came out 10 hours before the log-off and gave none.
		int tens_of_minutes = Math.Min(12, (int)(DateTime.Now.TimeOfDay.TotalSeconds / 600));
		using (Play play = Play.saved_game(() => { PlayerPrefs.SetFloat("m_current_energy0", 5); Play.log_off(DateTime.Now.AddSeconds(-600 * tens_of_minutes)); }))
		{
			Assert.Contains("\"Cahoots\\nhas gained\\n" + tens_of_minutes + " Energy\"", play.screen);
		}
	}

	[Fact]
	public void pause_saves_and_resume_applies_the_time_away()
	{
		using (Play play = Play.saved_game(() => PlayerPrefs.SetFloat("m_current_train_cooldown0", 18000)))
		{
			play.run(DONE, "wait 60", "pause");
			// Pause has saved the cooldown after about 60 s of play: 18000 - 60 = 17940, and the
			// range allows for frame time.
			Assert.InRange(PlayerPrefs.GetFloat("m_current_train_cooldown0", 0), 17900, 17950);
			// The log-off is moved a day back while paused. Resume then sees a day away, which
			// ends the roughly five-hour cooldown.
			Play.log_off(DateTime.Now.AddDays(-1));
			Assert.Contains("\"clock\"", play.screen);
			play.run("resume");
			Assert.DoesNotContain("\"clock\"", play.screen);
		}
	}

	[Fact]
	public void pause_and_resume_work_where_dates_are_not_written_with_slashes()
	{
		CultureInfo dotted = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		dotted.DateTimeFormat.DateSeparator = ".";
		try
		{
			using (Play play = Play.saved_game(() => PlayerPrefs.SetFloat("m_current_energy0", 5)))
			{
				play.run(DONE);
				// The culture is switched only after the first screen. This way pause writes, and
				// resume reads, dates with dots as separators; no time passes, so energy must stay
				// at 5.
				CultureInfo.CurrentCulture = dotted;
				play.run("pause", "resume");
				Assert.Contains("\"(5/20)\"", play.screen);
			}
		}
		finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
	}

	[Fact]
	public void back_key_opens_the_quit_screen_no_closes_it_and_yes_during_a_race_gives_the_fee_back()
	{
		using (Play play = Play.past_tutorial())
		{
			play.run("wait 1", RACE, START_RACE, "wait 4", "key escape");
			Assert.Contains("\"Quit\\nHorse Frenzy?\"", play.screen);
			play.run(NO);
			Assert.DoesNotContain("Horse Frenzy?", play.screen);
			play.run("key escape", YES);
			Assert.Contains("(quit)", play.screen);
			play.start();
			play.run("wait 1", DONE);
			// Energy is back at 20/20 after quitting mid-race and restarting, so the race's fee
			// was returned.
			Assert.Contains("\"(20/20)\"", play.screen);
		}
	}

	[Fact]
	public void a_restart_loads_coins_level_xp_horses_standings_and_tutorial_stage()
	{
		using (Play play = Play.past_tutorial())
		{
			play.run("wait 1", RACE, START_RACE, "wait 4");
			// Eleven rolls are enough for the level 2 and the 5 points asserted below.
			for (int i = 0; i < 11; i++) play.run(RUN_HOLE, "wait 1.2");
			play.finish_race();
			// Positions and the clock are dropped so that the garage and standings before and
			// after the restart can be compared as whole strings.
			string garage = texts(play.run(DONE, "wait 1")), league = texts(play.run(LEAGUE));
			Assert.Contains("m_level_texture \"2\"", garage);
			Assert.Contains("\"Cahoots\" \"5Pts\"", league);
			play.run(DONE, "quit");
			play.start();
			Assert.Equal(garage, texts(play.run("wait 1", DONE, "wait 1")));
			Assert.Equal(league, texts(play.run(LEAGUE)));
		}
	}

	/// <summary>What a printout says: art names and texts, without places or the time.</summary>
	static string texts(string screen)
	{
		// Only lines that hold a quote are kept, each from just past its first ']'. A line with no
		// ']' gets IndexOf -1 and so is kept whole from index 0.
		return string.Join(" ", screen.Split('\n').Where(line => line.Contains("\"")).Select(line => line.Substring(line.IndexOf(']') + 1).Trim()));
	}
}
