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
