/*
 * Plays a brand-new game from choosing a horse through the first race and its three lessons, then
 * quits and starts again. The test checks that the choose screen is skipped and that the restart
 * speaks of the chosen horse.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void the_chosen_horse_comes_back_on_a_second_start_once_the_first_race_is_run()
	{
		using (Play play = new Play())
		{
			Assert.Contains("toggle [5,191 150x180] Default0", play.screen);
			Assert.Contains("toggle [160,191 150x180] Default1", play.screen);
			// The point 230,250 lies inside the second toggle, which spans x 160 to 310 and y 191
			// to 371.
			play.run("click 230 250");
			Assert.Contains("toggle [160,191 150x180] Default1 (on)", play.screen);
			play.run("click 160 440");
			Assert.DoesNotContain("Touch to choose your horse!", play.screen);
			play.press("m_race_button");
			// The first race's three lessons, each tapped on, then the AI horses finish it.
			play.press("m_tap_to_continue_texture");
			play.run("wait 20");
			play.press("m_tap_to_continue_texture");
			play.run("wait 20");
			play.press("m_tap_to_continue_texture");
			play.finish_race();
			play.run("quit");
			play.start();
			Assert.DoesNotContain("Touch to choose your horse!", play.screen);
			Assert.Contains("\"Pink Slip\\nhas gained\\n", play.screen);
		}
	}
}
