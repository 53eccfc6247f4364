// Starts the game as host/ does, with its own PlayerPrefs file, and plays it by typed commands.
// The engine stand-in is one static world, so the tests run one at a time.
using System;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play : IDisposable
{
	public readonly string prefs = Path.Combine(Path.GetTempPath(), "horsez-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	public Host host;
	public string screen;

	public Play() { start(); }

	/// <summary>A start of the game (again) with the same saved PlayerPrefs.</summary>
	public void start()
	{
		host = new Host(prefs);
		screen = host.screen();
	}

	/// <summary>A saved game past the tutorial: a new player takes Cahoots, then the save says the
	/// first race is over and the tutorial done; the start shows the welcome screen, DONE the garage.</summary>
	public static Play past_tutorial()
	{
		Play play = new Play();
		play.run("click 80 250", "click 160 440", "quit");
		PlayerPrefs.SetInt("m_is_first_race_over", 1);
		PlayerPrefs.SetInt("m_tutorial_current_stage", (int)TUTOR_STAGES.STAGE_TUTORIAL_DONE);
		play.start();
		play.run("wait 1", "click 160 440");
		return play;
	}

	/// <summary>The saved game past the tutorial, changed by hand and started again: on the welcome screen.</summary>
	public static Play saved_game(Action edit)
	{
		Play play = past_tutorial();
		play.run("quit");
		// No time away between the quit and the start, whatever the wall clock does, unless the edit says so.
		log_off(DateTime.Now.AddMinutes(1));
		edit();
		play.start();
		play.run("wait 1");
		return play;
	}

	/// <summary>Writes the last log-off as the game does; one ahead of now counts as no time away.</summary>
	public static void log_off(DateTime when)
	{
		PlayerPrefs.SetString("last_logoff_date", when.ToString("MM/dd/yyyy"));
		PlayerPrefs.SetString("last_logoff_time", when.ToString("HH:mm:ss"));
	}

	public string run(params string[] commands)
	{
		foreach (string command in commands) screen = host.run(command);
		return screen;
	}

	/// <summary>Clicks the middle of the button (or the label over a bare one) drawn with that art, once it has slid into place.</summary>
	public string press(string art)
	{
		run("wait 0.5");
		float[] r = rect(art);
		return run(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", r[0] + r[2] / 2, r[1] + r[3] / 2));
	}

	/// <summary>x, y, width and height of the first button or label drawn with that art or text (a regex).</summary>
	public float[] rect(string art)
	{
		Match m = Regex.Match(screen, @"(?:button|label) \[(-?[\d.]+),(-?[\d.]+) ([\d.]+)x([\d.]+)\] " + art);
		Assert.True(m.Success, art + " is not on the screen:\n" + screen);
		float[] r = new float[4];
		for (int i = 0; i < 4; i++) r[i] = float.Parse(m.Groups[i + 1].Value, CultureInfo.InvariantCulture);
		return r;
	}

	/// <summary>Waits for the AI horses to finish the race (the player rolls no more).</summary>
	public void finish_race()
	{
		for (int i = 0; i < 30 && screen.Contains("world:") && !screen.Contains("m_race_results_chart"); i++) run("wait 5");
	}

	public void Dispose()
	{
		File.Delete(prefs);
		Assert.Empty(Engine.errors);
	}
}
