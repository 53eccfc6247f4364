using Xunit;

public class StartTests
{
	[Fact]
	public void start_shows_first_play_and_done_leaves_it_for_the_first_race()
	{
		using (Play play = new Play())
		{
			Assert.Contains("toggle [5,191 150x180] Default0", play.screen);
			Assert.Contains("toggle [160,191 150x180] Default1", play.screen);
			play.run("click 230 250");
			Assert.Contains("toggle [160,191 150x180] Default1 (on)", play.screen);
			play.run("click 160 440");
			Assert.DoesNotContain("Touch to choose your horse!", play.screen);
			Assert.Contains("m_race_button", play.screen);
		}
	}
}
