// Starts the game as host/ does, with its own PlayerPrefs file, and plays it by typed commands.
// The engine stand-in is one static world, so the tests run one at a time.
using System;
using System.IO;
using System.Linq;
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

	public string run(params string[] commands)
	{
		foreach (string command in commands) screen = host.run(command);
		return screen;
	}

	public void Dispose()
	{
		File.Delete(prefs);
		Assert.Empty(Engine.errors);
	}
}
