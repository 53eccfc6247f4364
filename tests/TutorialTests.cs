/*
 * Plays the tutorial from a new game. Each lesson's pop-up is matched against the text in a
 * StringTable, tapped on, and the action it asks for is done. play_to_second_race is shared by
 * both tests. One test carries on to the last lesson; the other quits in the second race and
 * checks where the restart picks up. Saved stages are read from PlayerPrefs and compared with
 * TUTOR_STAGES values.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// One table of lesson texts is shared by all tests, so pop-ups are found by field rather than
	/// by literal strings.
	/// </summary>
	static readonly StringTable text = new StringTable();

	/// <summary>The lesson's pop-up is up; its tap-to-continue goes on.</summary>
	static void lesson(Play play, string pop_up)
	{
		Assert.Contains(pop_up, play.screen);
		play.press("m_tap_to_continue_texture");
	}

	/// <summary>The middle, across, of what is drawn first with that art or text.</summary>
	static float centre_x(Play play, string art)
	{
		// rect gives x, y, width and height, so the middle is x + width / 2; for example, 100 + 40
		// / 2 = 120. Regex.Escape stops quotes and other characters in a text from being read as a
		// pattern.
		float[] r = play.rect(Regex.Escape(art));
		return r[0] + r[2] / 2;
	}

	static void start_race(Play play, string pop_up)
	{
		Assert.Contains(pop_up, play.screen);
		play.press("m_main_buttons0");
		play.press("m_race_button");
	}

	/// <summary>First play, the first race with its three pop-ups, then the stable lessons up to the second race.</summary>
	static void play_to_second_race(Play play)
	{
		// The click at 80,250 picks the first horse, whose toggle spans x 5 to 155. DONE then
		// confirms it.
		play.run("click 80 250", "click 160 440");
		play.press("m_race_button");
		// The tap to continue sits centred under the pop-up's text.
		Assert.InRange(centre_x(play, "m_tap_to_continue_texture") - centre_x(play, "\"" + text.m_stage_first_race_intro), -2, 2);
		lesson(play, text.m_stage_first_race_intro);
		play.run("wait 20");
		lesson(play, text.m_stage_first_race_key);
		play.run("wait 20");
		lesson(play, text.m_stage_first_where_is_horse);
		play.finish_race();
		// While the tutorial runs, the stable keeps League, Shop and Stats slid away.
		Assert.DoesNotMatch(@"button \[0,\d+ 50x50\] m_main_buttons[123]", play.screen);
		lesson(play, text.m_stage_garage_first_time);
		lesson(play, text.m_stage_garage_need_energy);
		Assert.Contains(text.m_stage_garage_feed_horse, play.screen);
		play.press("m_horse_feed_context_texture");
		start_race(play, text.m_stage_race2);
	}

	[Fact]
	public void a_new_player_plays_every_lesson_to_the_end_of_the_tutorial()
	{
		using (Play play = new Play())
		{
			play_to_second_race(play);
			play.run("wait 12");
			lesson(play, text.m_stage_bonus_intro);
			// The loop rolls until the level-up lesson shows, with at most 20 tries. If it never
			// shows, the test fails at the next assertion instead of looping forever.
			for (int i = 0; i < 20 && !play.screen.Contains(text.m_stage_level_up_intro); i++) play.run("drag 160 420 160 100", "wait 2");
			lesson(play, text.m_stage_level_up_intro);
			play.finish_race();
			// The results done button is held back until the results lesson is tapped, just as
			// m_done_button is held back for the standings lesson.
			Assert.DoesNotContain("m_race_done_button", play.screen);
			lesson(play, text.m_stage_results);
			play.press("m_race_done_button");
			Assert.Contains(text.m_stage_golden_apple, play.screen);
			play.press("m_apple_buff_texture");
			lesson(play, text.m_stage_golden_horseshoe);
			Assert.Contains(text.m_stage_golden_horseshoe_use, play.screen);
			play.press("m_horshoe_buff_texture");
			start_race(play, text.m_stage_race3);
			play.run("wait 20");
			lesson(play, text.m_stage_golden_horseshoe_explain);
			play.finish_race();
			play.press("m_race_done_button");
			lesson(play, text.m_stage_corral_unlocked);
			Assert.Contains(text.m_stage_garage_trade_button, play.screen);
			play.press("m_horse_generic_context_texture");
			Assert.Contains(text.m_stage_horse_buy_explain1, play.screen);
			play.press("m_horse_buy_context_texture");
			play.press("m_yes_button");
			lesson(play, text.m_stage_horse_buy_reminder);
			start_race(play, text.m_stage_race4);
			play.run("wait 20");
			lesson(play, text.m_stage_ability_summary);
			play.finish_race();
			play.press("m_race_done_button");
			Assert.Contains(text.m_stage_garage_train, play.screen);
			play.press("m_horse_train_context_texture");
			start_race(play, text.m_stage_race5);
			play.finish_race();
			play.press("m_race_done_button");
			Assert.Contains("Copper League", play.screen);
			Assert.DoesNotContain("m_done_button", play.screen);
			lesson(play, text.m_stage_standings_explain);
			play.press("m_done_button");
			lesson(play, text.m_stage_in_app_purchase_explain);
			lesson(play, text.m_stage_feed_train_reminder);
			play.run("wait 1", "quit");
			Assert.DoesNotContain(text.m_stage_feed_train_reminder, play.screen);
			Assert.DoesNotContain("m_tap_to_continue_texture", play.screen);
			// After the quit, the last pop-up and every tap-to-continue are gone, and the saved
			// stage is past STAGE_CLEAN_UP.
			Assert.True(PlayerPrefs.GetInt("m_tutorial_current_stage") > (int)TUTOR_STAGES.STAGE_CLEAN_UP);
		}
	}

	[Fact]
	public void a_quit_in_the_second_race_restarts_at_the_first_stable_lesson()
	{
		using (Play play = new Play())
		{
			play_to_second_race(play);
			play.run("wait 12", "quit");
			// Quitting 12 s into the second race saves STAGE_BONUS_INTRO. Even so, the restart
			// replays the two garage lessons and the feed before the second race prompt.
			Assert.Equal((int)TUTOR_STAGES.STAGE_BONUS_INTRO, PlayerPrefs.GetInt("m_tutorial_current_stage"));
			play.start();
			play.run("wait 1");
			lesson(play, text.m_stage_garage_first_time);
			lesson(play, text.m_stage_garage_need_energy);
			play.press("m_horse_feed_context_texture");
			Assert.Contains(text.m_stage_race2, play.screen);
		}
	}
}
