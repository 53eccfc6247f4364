// Stable jobs (issue 8): feed, train, golden apple, horseshoe, buying a horse, stats, league
// standings and victory, the player info bar, and the race results names. Each starts from a saved
// game past the tutorial, on the garage.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StableTests
{
	/// <summary>
	/// Click commands for play.run at x, y positions. The five buttons at x 295 run from top to
	/// bottom: feed, train, buy, apple, horseshoe. SLOT1 selects a horse slot, and DONE is the
	/// bottom button used on most screens.
	/// </summary>
	const string FEED = "click 295 130", TRAIN = "click 295 182", BUY = "click 295 234", APPLE = "click 295 291",
		HORSESHOE = "click 295 343", SLOT1 = "click 160 313", DONE = "click 160 440";
	/// <summary>
	/// These positions are on the horse-for-sale screen and its confirmation dialog.
	/// </summary>
	const string SELECT_BUY = "click 295 155", SELECT_DONE = "click 295 207", YES = "click 125 285";
	/// <summary>
	/// Side-menu buttons, all at x 25.
	/// </summary>
	const string RACE_MENU = "click 25 135", LEAGUE_MENU = "click 25 185", STATS_MENU = "click 25 285";

	/// <summary>The saved game past the tutorial, with the changes made to its PlayerPrefs before
	/// a start again; on the garage, the main buttons slid in.</summary>
	static Play garage(Action saved_game)
	{
		Play play = Play.saved_game(saved_game);
		// DONE clears the screen that a restart opens on, such as the welcome back message. The
		// one-second wait lets the main buttons finish sliding in before a test clicks them.
		play.run(DONE, "wait 1");
		return play;
	}

	/// <summary>Starts a race from the garage, with the speed buff if a horseshoe is saved; rolls
	/// the ball into the run hole that many times, then waits for the results screen.</summary>
	static string race(Play play, int rolls)
	{
		// The horseshoe is clicked first so that a saved horseshoe becomes this race's speed buff.
		// The click at 160,240 starts the race, and the four seconds cover its start.
		play.run(HORSESHOE, "wait 1", RACE_MENU, "wait 1", "click 160 240", "wait 4");
		// Each roll is an upward drag with 1.5 s between rolls. The winning tests pass 12 rolls,
		// and 0 rolls gives a loss.
		for (int i = 0; i < rolls; i++) play.run("drag 160 420 160 100", "wait 1.5");
		play.finish_race();
		return play.screen;
	}

	static int bank(string screen)
	{
		// This throws FormatException when no m_bank_texture label is on screen, because the
		// unmatched group's empty value cannot be parsed.
		return int.Parse(Regex.Match(screen, "m_bank_texture \"(\\d+)\"").Groups[1].Value);
	}

	/// <summary>The names on the results rows, first place first.</summary>
	static string[] result_names(string screen)
	{
		// Result rows are the 168x36 labels at x 75. The player's row also carries
		// m_race_highlight, which the optional group skips, so every row yields only its quoted
		// name.
		return Regex.Matches(screen, "label \\[75,\\d+ 168x36\\] (?:m_race_highlight )?\"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void feed_gives_energy_and_cools_down_without_feeding_again()
	{
		using (Play play = garage(() => PlayerPrefs.SetFloat("m_current_energy0", 5)))
		{
			Assert.Contains("\"(5/20)\"", play.screen);
			play.run(FEED);
			// One feed adds 1 energy and starts a one-minute cooldown. Two seconds later the timer
			// reads 00:58 (60 - 2), and a second click adds nothing.
			Assert.Contains("\"(6/20)\"", play.screen);
			Assert.Contains("label [270,105 50x50] \"01:00\"", play.screen);
			play.run("wait 2", FEED);
			Assert.Contains("\"(6/20)\"", play.screen);
			Assert.Contains("label [270,105 50x50] \"00:58\"", play.screen);
		}
	}

	[Fact]
	public void feed_is_locked_on_full_energy_and_every_boost_on_an_empty_slot()
	{
		// With 30 stored energy and 2 horseshoes, both boosts have stock. Any lock seen here
		// therefore comes from full energy or the empty slot, not from a zero count.
		using (Play play = garage(() => { PlayerPrefs.SetFloat("m_stored_energy", 30); PlayerPrefs.SetInt("m_horseshoes", 2); }))
		{
			Assert.Contains("\"(20/20)\"", play.screen);
			Assert.Contains("label [270,105 50x50] \"locked\"", play.screen);
			play.run(SLOT1);
			// Each label sits 25 above its button's click y. So 105, 157, 266 and 318 are the
			// feed, train, apple and horseshoe rows; the buy row, which would be at 209, is not
			// checked.
			foreach (int y in new[] { 105, 157, 266, 318 }) Assert.Contains("label [270," + y + " 50x50] \"locked\"", play.screen);
			play.run(APPLE, HORSESHOE);
			// Clicking the locked apple and horseshoe spends nothing, so the counts stay at 30 and
			// 2.
			Assert.Contains("button [270,266 50x50] m_apple_buff_texture \"30\"", play.screen);
			Assert.Contains("button [270,318 50x50] m_horshoe_buff_texture \"2\"", play.screen);
		}
	}

	[Fact]
	public void train_raises_the_level_charges_the_cost_shown_and_cools_down_10_hours()
	{
		using (Play play = Play.past_tutorial())
		{
			// Training costs the 100 shown on the train button, against the 1000 coins a game
			// starts with past the tutorial.
			Assert.Contains("m_horse_train_context_texture \"100\"", play.screen);
			Assert.Contains("m_bank_texture \"1000\"", play.screen);
			play.run(TRAIN);
			Assert.Contains("\"(2/4)\"", play.screen);
			Assert.Contains("m_bank_texture \"900\"", play.screen);
			// The cooldown reads 10:00:00. The second TRAIN click falls inside it, so the bank
			// stays at 900.
			Assert.Contains("label [270,157 50x50] \"10:00:00\"", play.screen);
			play.run(TRAIN);
			Assert.Contains("m_bank_texture \"900\"", play.screen);
		}
	}

	[Fact]
	public void golden_apple_fills_energy_to_max_and_a_horseshoe_gives_one_speed_buff()
	{
		using (Play play = garage(() => { PlayerPrefs.SetFloat("m_current_energy0", 5); PlayerPrefs.SetFloat("m_stored_energy", 30); PlayerPrefs.SetInt("m_horseshoes", 2); }))
		{
			play.run(APPLE);
			Assert.Contains("\"(20/20)\"", play.screen);
			// Filling energy from 5 to 20 takes 15 of the 30 stored, which leaves 15. The apple
			// spends only what the horse needs.
			Assert.Contains("m_apple_buff_texture \"15\"", play.screen);
			play.run(HORSESHOE);
			Assert.Contains("m_horshoe_buff_texture \"1\"", play.screen);
			// The small horseshoe icon at 227,75 marks the active speed buff.
			Assert.Contains("label [227,75 32x32] m_horshoe_buff_texture", play.screen);
			play.run(HORSESHOE);
			// A second horseshoe while the buff is on spends nothing, so the count stays at 1.
			Assert.Contains("m_horshoe_buff_texture \"1\"", play.screen);
		}
	}

	[Fact]
	public void buy_lists_horses_for_sale_by_cost_and_yes_puts_one_in_the_selected_slot()
	{
		using (Play play = Play.past_tutorial())
		{
			play.run(SLOT1, BUY, "wait 1");
			// (?s) lets .* cross line breaks, so the three horses must appear in this order, each
			// followed by its price or unlock level.
			Assert.Matches("(?s)\"Quick Silver\".*\"500\".*\"Steady Eddie\".*\"Unlocks at level 3\".*\"Gold Digger\".*\"Unlocks at level 5\"", play.screen);
			play.run(SELECT_BUY);
			Assert.Contains("\"Are you sure you want to replace Empty Stall with Quick Silver?\"", play.screen);
			play.run(YES);
			Assert.Contains("toggle [61,235 198x156] Sprinter \"Quick Silver\" (on)", play.screen);
			// 1000 - 500 = 500 coins after buying Quick Silver.
			Assert.Contains("m_bank_texture \"500\"", play.screen);
			play.run(BUY, "wait 1", SELECT_BUY);
			Assert.DoesNotContain("m_racer_name_texture \"Quick Silver\"", play.screen);
			Assert.Contains("toggle [15,73.9214 226x150] Trotter (on)", play.screen);
			Assert.DoesNotContain("Are you sure", play.screen);
		}
	}

	[Fact]
	public void a_level_locked_or_unaffordable_horse_cannot_be_bought_and_done_returns_to_the_garage()
	{
		using (Play play = garage(() => PlayerPrefs.SetInt("m_current_coin", 1400)))
		{
			// The row at 128,300 is a level-locked horse, so its buy button reads locked and no
			// confirmation opens. Selecting the row at 128,150 then lifts the lock.
			play.run(BUY, "wait 1", "click 128 300", SELECT_BUY);
			Assert.Contains("label [270,130 50x50] \"locked\"", play.screen);
			Assert.DoesNotContain("Are you sure", play.screen);
			play.run("click 128 150");
			Assert.DoesNotContain("label [270,130 50x50] \"locked\"", play.screen);
			play.run(YES, SELECT_DONE);
			// After SELECT_DONE the garage still shows Cahoots in the first slot, and the bank
			// still reads 1400, so nothing was bought.
			Assert.Contains("toggle [61,75 198x156] Default0 \"Cahoots\" (on)", play.screen);
			Assert.Contains("m_bank_texture \"1400\"", play.screen);
		}
		// 300 coins is below the 500 for Quick Silver, so its buy is locked even though it is not
		// level-locked.
		using (Play play = garage(() => PlayerPrefs.SetInt("m_current_coin", 300)))
		{
			play.run(BUY, "wait 1", SELECT_BUY);
			Assert.Contains("label [270,130 50x50] \"locked\"", play.screen);
			Assert.DoesNotContain("Are you sure", play.screen);
		}
	}

	[Fact]
	public void stats_show_place_counts_and_trophies_of_the_leagues_passed()
	{
		using (Play play = garage(() =>
		{
			PlayerPrefs.SetInt("m_num_first_place_finish", 3); PlayerPrefs.SetInt("m_num_second_place_finish", 2);
			PlayerPrefs.SetInt("m_num_third_place_finish", 1); PlayerPrefs.SetString("m_league_template_name", "Silver");
		}))
		{
			play.run(STATS_MENU);
			Assert.Contains("m_blue_ribbon_texture \"3\"", play.screen);
			Assert.Contains("m_red_ribbon_texture \"2\"", play.screen);
			Assert.Contains("m_yellow_ribbon_texture \"1\"", play.screen);
			// Silver follows Copper and Bronze, as the next tests show, so two trophies means one
			// for each league passed.
			Assert.Equal(2, Regex.Matches(play.screen, "m_victory_trophy").Count);
			play.run(DONE);
			Assert.Contains("m_horse_feed_context_texture", play.screen);
		}
	}

	[Fact]
	public void a_race_win_tops_the_league_and_victory_gives_its_reward_and_the_next_league()
	{
		// 39 saved points plus the 25 that a win gives makes the 64Pts asserted below. The
		// horseshoe lets race() turn on the speed buff.
		using (Play play = garage(() => { PlayerPrefs.SetInt("participant_0_points", 39); PlayerPrefs.SetInt("m_horseshoes", 1); }))
		{
			play.run(LEAGUE_MENU, DONE);
			Assert.Contains("m_horse_feed_context_texture", play.screen);
			race(play, 12);
			play.run(DONE);
			Assert.Contains("\"Copper League\"", play.screen);
			Assert.Matches("m_player_highlight\\s+label \\S+ \\S+ \"1st\"\\s+label \\S+ \\S+ \"Cahoots\"\\s+label \\S+ \\S+ \"64Pts\"", play.screen);
			// Coins are read before the victory screen so that the 500 reward can be checked as a
			// difference.
			int coins = bank(play.screen);
			play.run(DONE);
			Assert.Contains("\"You beat\\nCopper\\nLeague!\"", play.screen);
			Assert.Contains("m_coins_texture \"500\"", play.screen);
			play.run(DONE, "wait 1");
			Assert.Equal(coins + 500, bank(play.screen));
			play.run(LEAGUE_MENU);
			Assert.Contains("\"Bronze League\"", play.screen);
			// The next league starts the player at 0 points.
			Assert.Matches("\"Cahoots\"\\s+label \\S+ \\S+ \"0Pts\"", play.screen);
		}
	}

	[Fact]
	public void the_last_league_gives_its_victory_reward_once()
	{
		using (Play play = garage(() =>
		{
			PlayerPrefs.SetString("m_league_template_name", "Silver");
			PlayerPrefs.SetString("participant_0_name", "Old Paint"); PlayerPrefs.SetInt("participant_0_points", 40); PlayerPrefs.SetInt("participant_0_is_ai", 1);
			// Old Paint is an AI with 40 points and Cahoots is the player with 100, so the player
			// leads the last league.
			PlayerPrefs.SetString("participant_8_name", "Cahoots"); PlayerPrefs.SetInt("participant_8_points", 100); PlayerPrefs.SetInt("participant_8_is_ai", 0);
		}))
		{
			play.run(LEAGUE_MENU, DONE, DONE, "wait 1");
			Assert.Contains("m_bank_texture \"1500\"", play.screen);
			play.run(LEAGUE_MENU, DONE);
			Assert.Contains("\"You beat all the leagues! Don't worry more leagues are on the way!\"", play.screen);
			play.run(DONE);
			// The second visit shows the all-leagues message and must leave the bank at 1500, so
			// the reward is not paid again.
			Assert.Contains("m_bank_texture \"1500\"", play.screen);
		}
	}

	[Fact]
	public void player_info_bar_shows_level_xp_toward_the_next_and_coins_as_they_change()
	{
		using (Play play = garage(() => { PlayerPrefs.SetInt("m_current_xp", 5); PlayerPrefs.SetInt("m_horseshoes", 1); }))
		{
			Assert.Contains("label [4,38 48x48] m_level_texture \"1\"", play.screen);
			Assert.Contains("texture [46,51 87x22] m_fill_bar_texture", play.screen);
			// Level 1, with 5 of the 10 xp needed for the next level.
			Assert.Contains("\"(5/10)\"", play.screen);
			play.run(TRAIN);
			Assert.Contains("label [217,46 128x32] m_bank_texture \"900\"", play.screen);
			race(play, 12);
			// The race's xp must have raised the level. The bar is then checked against the saved
			// values rather than fixed numbers.
			int level = PlayerPrefs.GetInt("m_current_level");
			Assert.True(level > 1);
			Assert.Contains("m_level_texture \"" + level + "\"", play.screen);
			Assert.Contains("\"(" + PlayerPrefs.GetInt("m_current_xp") + "/", play.screen);
			Assert.Equal(PlayerPrefs.GetInt("m_current_coin"), bank(play.screen));
		}
	}

	[Fact]
	public void race_results_name_the_horses_that_raced_in_their_places()
	{
		using (Play play = garage(() => PlayerPrefs.SetInt("m_horseshoes", 1)))
		{
			// The racers are taken from the running GameMachine before the race, so their
			// distances and finish positions can be compared afterwards.
			GameplayRacer[] racers = GameObject.Find("GameMachine").GetComponent<GameplayRace>().m_gameplay_racers;
			// A win: the horses still running are placed by the distance they ran.
			string screen = race(play, 12);
			// The player is first; the other horses follow by total_distance_moved, greatest
			// first.
			Assert.Equal(new[] { "Cahoots" }.Concat(racers.Skip(1).OrderByDescending(r => r.total_distance_moved()).Select(r => r.racer_name())), result_names(screen));
			play.run(DONE, DONE);
			// A loss: every horse by its finish position.
			screen = race(play, 0);
			Assert.Equal(racers.OrderBy(r => r.finish_position()).Select(r => r.racer_name()), result_names(screen));
			// With no rolls the player ends fourth, at index 3.
			Assert.Equal("Cahoots", result_names(screen)[3]);
		}
	}
}
