using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

public class RaceTests
{
	static float horse(string screen, int index)
	{
		return float.Parse(Regex.Match(screen, "Horse" + index + "=([0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	static Play race_started()
	{
		Play play = Play.past_tutorial();
		// The same draws each run: a bonus hole is up at GO, on a hole of chance.
		UnityEngine.Random.seed = 1;
		Assert.Contains("\"(20/20)\"", play.screen);
		play.run("wait 1", "click 25 135", "click 160 240", "wait 3.2");
		Assert.Contains("GoMessage", play.screen);
		return play;
	}

	[Fact]
	public void a_race_runs_from_the_race_button_to_the_results()
	{
		using (Play play = race_started())
		{
			// The walk first: no bonus hole is up yet so soon after GO.
			float walk = horse(play.run("drag 160 420 80 220", "wait 3"), 0);
			float run = horse(play.run("drag 160 420 160 100", "wait 3"), 0) - walk;
			Assert.InRange(walk, 0.01f, run - 0.01f);
			// Each AI horse rolls every second or so (a roll may be a miss).
			play.run("wait 10");
			Assert.True(horse(play.screen, 1) > 0 && horse(play.screen, 2) > 0 && horse(play.screen, 3) > 0);
			play.run("wait 90");
			Assert.Contains("label [42,289 33x36] m_race_highlight \"4th\"", play.screen);
			Assert.Contains("label [75,289 168x36] m_race_highlight \"Cahoots\"", play.screen);
			Assert.Contains("label [243,289 35x36] m_race_highlight \"20\"", play.screen);
			play.run("click 160 440");
			Assert.DoesNotContain("m_race_done_button", play.screen);
			// The 10 energy fee is taken; an energy bonus hole may have given one or two back.
			Assert.Matches("\"\\(1[0-2]/20\\)\"", play.screen);
		}
	}

	[Fact]
	public void a_roll_into_no_hole_moves_no_horse_and_the_ball_comes_back()
	{
		using (Play play = race_started())
		{
			play.run("drag 160 420 20 330", "wait 1");
			Assert.DoesNotContain("| ball 160,400", play.screen);
			play.run("wait 5");
			Assert.Contains("| ball 160,400", play.screen);
			Assert.Equal(0, horse(play.screen, 0));
		}
	}
}
