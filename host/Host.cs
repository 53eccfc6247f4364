// The start: it does Unity's part and no more. It builds the loading scene and the Horsez scene in
// code, runs the frames, turns typed commands into input and prints what the last frame drew.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Host
{
	public const string DEFAULT_PREFS = "playerprefs.prefs";
	const int DRAG_STEPS = 6;
	public bool quit { get; private set; }

	/// <summary>Loads the saved PlayerPrefs (none if the file is new) and the loading scene.</summary>
	public Host(string prefs_path)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.load(prefs_path);
		Engine.scenes["Loading"] = Scenes.build_loading;
		Engine.scenes["Horsez"] = Scenes.build_horsez;
		Engine.plugin_receiver = Scenes.MAIN_LOGIC;
		Engine.reset();
		Engine.load_scene("Loading");
		// The loading scene's frame asks for Horsez, which is loaded after it; then Horsez's first frame.
		frame();
		frame();
	}

	/// <summary>Runs one typed command and answers with what the last frame drew.</summary>
	public string run(string command_line)
	{
		string[] words = command_line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return screen();
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
		switch (words[0])
		{
			case "click" when n.Length == 2:
				mouse(n[0], n[1], true);
				mouse(n[0], n[1], false);
				frame();
				break;
			case "drag" when n.Length == 4:
				for (int i = 0; i <= DRAG_STEPS; i++)
					mouse(n[0] + (n[2] - n[0]) * i / DRAG_STEPS, n[1] + (n[3] - n[1]) * i / DRAG_STEPS, true);
				mouse(n[2], n[3], false);
				frame();
				break;
			case "wait" when n.Length == 1:
				for (float t = 0; t < n[0] && !quit; t += Engine.fixed_delta_time) frame();
				break;
			case "key" when words.Length == 2 && words[1] == "escape":
				Input.press_key(KeyCode.Escape);
				frame();
				Input.release_key(KeyCode.Escape);
				frame();
				break;
			case "pause":
				Engine.pause(true);
				break;
			case "resume":
				Engine.pause(false);
				frame();
				break;
			case "quit":
				Application.Quit();
				frame();
				break;
			case "show":
				break;
			default:
				return "unknown command: " + command_line + "\ncommands: click X Y | drag X1 Y1 X2 Y2 | wait SECONDS | key escape | pause | resume | quit | show";
		}
		return screen();
	}

	/// <summary>A mouse state for one frame, at a GUI point (top-left origin); a release is also a
	/// click there, answered in that frame's OnGUI (a click or drag then runs one more frame, so the
	/// printout shows what it did).</summary>
	void mouse(float x, float y, bool held)
	{
		Input.set_mouse(new Vector3(x, Screen.height - y, 0), held);
		if (!held) GUI.click(new Vector2(x, y));
		frame();
	}

	void frame()
	{
		if (quit) return;
		Engine.frame();
		if (Engine.quit_requested) quit = true;
	}

	public string screen()
	{
		var text = new StringBuilder();
		text.AppendLine("-- t=" + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + (quit ? " (quit)" : ""));
		foreach (DrawnItem item in GUI.drawn) text.AppendLine(item.ToString());
		GameObject main_logic = GameObject.Find(Scenes.MAIN_LOGIC);
		if (main_logic && main_logic.GetComponent<MainLogic>().current_menu() == (int)GAME_MENU.RACE_MENU) text.AppendLine(Scenes.world_view());
		return text.ToString();
	}

	public static void Main(string[] args)
	{
		Host host = new Host(args.Length > 0 ? args[0] : DEFAULT_PREFS);
		Console.Write(host.screen());
		string line;
		while (!host.quit && (line = Console.ReadLine()) != null) Console.Write(host.run(line));
	}
}
