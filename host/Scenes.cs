// The two scenes, built in code as Unity would load them: the loading scene and "Horsez". Data
// values are plain and few; art is blank placeholder textures named after their field, sounds are
// plain AudioSources. Race layout (one world unit is 100 screen pixels, camera looking down):
// a GUI point (gx, gy) is world x = (gy - 240) / 100, z = (gx - 160) / 100.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scenes that Host registers in Engine.scenes. Engine.load_scene runs each builder and
/// holds back every Awake and Start until it returns, so each field reference set here is already
/// in place when the game's components wake.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// This one name does three jobs: it names the object that holds MainLogic, Host makes it
	/// Engine.plugin_receiver, and Host.screen finds the object by it.
	/// </summary>
	public const string MAIN_LOGIC = "MainLogic";
	/// <summary>
	/// Sets how many horse objects and GameplayRacer slots there are, how many place textures the
	/// results screen gets, and how many horses world_view prints.
	/// </summary>
	public const int NUM_HORSES = 4;
	/// <summary>
	/// Each name becomes one LeagueTemplate, and the order sets the chain of next leagues.
	/// </summary>
	static readonly string[] LEAGUES = { "Copper", "Bronze", "Silver" };

	/// <summary>
	/// Holds only the Loading component and the object it reports progress on.
	/// </summary>
	public static void build_loading()
	{
		GameObject loading = new GameObject("Loading");
		loading.AddComponent<Loading>().m_loading_progress = new GameObject("LoadingProgress");
	}

	/// <summary>
	/// Components are added to the objects created here, and Engine calls their Awake only after
	/// the whole builder has run. So MainLogic, created last, and the race field both already hold
	/// every template, asset and reference before any Awake.
	/// </summary>
	public static void build_horsez()
	{
		new GameObject("StringTable").AddComponent<StringTable>();
		GameObject ui_assets = new GameObject("UIAssetsObject");
		foreach (Type type in new[] { typeof(MainUIAssets), typeof(RaceUIAssets), typeof(RaceResultsUIAssets), typeof(LeagueUIAssets),
			typeof(LeagueVictoryUIAssets), typeof(GarageUIAssets), typeof(RacerSelectionUIAssets), typeof(StatsUIAssets),
			typeof(PlayerInfoUIAssets), typeof(FirstPlayUIAssets), typeof(ShopUIAssets), typeof(PopUpUIAssets),
			typeof(WelcomeUIAssets), typeof(QuitUIAssets) })
			placeholders(ui_assets.AddComponent(type));
		// placeholders resizes only Texture[] fields that already hold an array, because the `is
		// Texture[] slots` test fails on null. This array is therefore set here, one texture per
		// place, m_place_texture0 to m_place_texture3.
		ui_assets.GetComponent<RaceResultsUIAssets>().m_place_textures = textures("m_place_texture", NUM_HORSES);

		GameObject basic = new GameObject("BasicTemplates");
		// The basic templates cost nothing, unlock at level 0 and have ability levels 0 of 0.
		racer(basic, "EmptyRacer", "Empty Stall", 0, 0, 0, 0);
		racer(basic, "DefaultRacer", "Dusty Trail", 0, 0, 0, 0);
		GameObject starting = new GameObject("StartingRacerTemplates");
		// Each starting racer gets a different one of the movement fields set to 1, run for one
		// and walk for the other.
		racer(starting, "Default0", "Cahoots", 0, 0, 1, 4).m_units_per_run = 1;
		racer(starting, "Default1", "Pink Slip", 0, 0, 1, 4).m_units_per_walk = 1;
		GameObject for_sale = new GameObject("RacerTemplates");
		// The racers for sale have costs of 500, 1500 and 3000 and unlock levels of 1, 3 and 5,
		// all with ability 1 of 5.
		racer(for_sale, "Sprinter", "Quick Silver", 500, 1, 1, 5).m_units_per_run = 1;
		racer(for_sale, "Trotter", "Steady Eddie", 1500, 3, 1, 5).m_units_per_trot = 1;
		racer(for_sale, "Earner", "Gold Digger", 3000, 5, 1, 5).m_extra_coin_percent = 0.1f;

		LevelTemplate levels = new GameObject("LevelTemplate").AddComponent<LevelTemplate>();
		// There are ten entries, and the rewards array below takes its length from this one.
		levels.m_xp_to_next = new float[] { 0, 10, 30, 60, 100, 150, 220, 300, 400, 520 };
		levels.m_level_rewards = new GameObject[levels.m_xp_to_next.Length];
		// Every level reward gives 10 energy and 1 horseshoe plus 100 coins times the index:
		// LevelReward0 gives 0 coins and LevelReward3 gives 300.
		for (int i = 0; i < levels.m_level_rewards.Length; i++) levels.m_level_rewards[i] = reward("LevelReward" + i, 10, 1, 100 * i);
		// Has four values, as many as NUM_HORSES.
		levels.m_race_win_xp = new float[] { 10, 6, 4, 2 };

		GameObject leagues = new GameObject("LeagueTemplates");
		for (int l = 0; l < LEAGUES.Length; l++)
		{
			// All three LeagueTemplate components sit on one object, added in LEAGUES order.
			LeagueTemplate league = leagues.AddComponent<LeagueTemplate>();
			league.m_template_name = LEAGUES[l];
			// Gives Copper → Bronze and Bronze → Silver, and the last league, Silver, gets the
			// text "None".
			league.m_next_league = l + 1 < LEAGUES.Length ? LEAGUES[l + 1] : "None";
			league.m_standing_points = new[] { 40, 35, 30, 25, 20, 15, 10, 5 };
			// The AI textures take their count from the standing points, so there are eight of
			// them, matching the eight-entry payout arrays below.
			league.m_ai_racer_textures = textures("m_ai_racer_texture", league.m_standing_points.Length);
			league.m_coin_payout = new[] { 100, 60, 40, 20, 10, 5, 5, 5 };
			league.m_point_payout = new[] { 25, 15, 10, 5, 3, 2, 1, 0 };
			league.m_top_racer = "Old Paint";
			league.m_min_ai_roll_time = 1.0f;
			league.m_max_ai_roll_time = 1.5f;
			// Named after its league, for example CopperVictoryReward, and gives 20 energy, 2
			// horseshoes and 500 coins.
			league.m_victory_reward = reward(LEAGUES[l] + "VictoryReward", 20, 2, 500);
			league.m_victory_trophy = texture("m_victory_trophy");
		}

		build_race();

		GameObject main_logic = new GameObject(MAIN_LOGIC);
		main_logic.AddComponent<MainLogic>().m_game_skin = skin();
	}

	/// <summary>The race field: camera, ball, holes, horses and the objects GameplayRace reads.</summary>
	static void build_race()
	{
		GameObject camera = new GameObject("MainCamera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 10, 0);
		// At 100 pixels per unit, orthographicSize 2.4 is 240 pixels, half the view's height. That
		// gives the 240 offset in gy = x · 100 + 240.
		Camera view = camera.AddComponent<Camera>();
		view.orthographicSize = 2.4f;
		view.forward = new Vector3(0, -1, 0);
		// With up set to −x, world x grows down the screen and z grows to the right, which is the
		// layout the header's formula describes.
		view.up = new Vector3(-1, 0, 0);

		// One manager is shared by the holes, the ball and the race.
		GameplayMessageMgr messages = new GameObject("GameplayMessageMgr").AddComponent<GameplayMessageMgr>();
		// This is the only collider in the scene that is neither a trigger nor on
		// IGNORE_RAYCAST_LAYER. Its box is 1 unit tall and centred at y = −0.5, so its top face
		// lies on y = 0, the plane the ball and holes sit on.
		new GameObject("InputCollider").AddComponent<BoxCollider>().size = new Vector3(6, 1, 4);
		GameObject.Find("InputCollider").transform.position = new Vector3(0, -0.5f, 0);

		// Holes come before the ball, so a hole shows its message before the ball's handler runs.
		var holes = new[] {
			hole("WalkHoleLeft", MoveTypes.MOVE_WALK, -0.2f, -0.8f, messages), hole("WalkHoleRight", MoveTypes.MOVE_WALK, -0.2f, 0.8f, messages),
			hole("TrotHoleLeft", MoveTypes.MOVE_TROT, -0.8f, -0.5f, messages), hole("TrotHoleRight", MoveTypes.MOVE_TROT, -0.8f, 0.5f, messages),
			hole("RunHole", MoveTypes.MOVE_RUN, -1.4f, 0, messages) };
		// At x = −2.2 it lies at gy = 20, past the run hole at gy = 100, and it stretches 12 units
		// across z.
		trigger(new GameObject("FailSafeCollider"), new Vector3(-2.2f, 0, 0), new Vector3(0.4f, 1, 12));
		// The side targets sit at x = 0.4 and z = ±1, which are GUI points (60, 280) and (260,
		// 280). That is between the side target bounds set below at gy 260 and 300.
		GameObject left_target = trigger(new GameObject("LeftSideTarget") { tag = "LeftSideTarget" }, new Vector3(0.4f, 0, -1), new Vector3(0.2f, 0.4f, 0.2f));
		GameObject right_target = trigger(new GameObject("RightSideTarget") { tag = "RightSideTarget" }, new Vector3(0.4f, 0, 1), new Vector3(0.2f, 0.4f, 0.2f));

		GameObject ball = new GameObject("Ball") { layer = Physics.IGNORE_RAYCAST_LAYER };
		// The ball starts at GUI point (160, 400), the same spot as BallStart below. Its 0.1
		// radius is 10 pixels.
		ball.transform.position = new Vector3(1.6f, 0, 0);
		ball.AddComponent<SphereCollider>().radius = 0.1f;
		ball.GetComponent<SphereCollider>().isTrigger = true;
		GameplayBall ball_script = ball.AddComponent<GameplayBall>();
		ball_script.m_gameplay_message_mgr = messages;
		ball_script.m_side_text_object = message_prefab("SideTextMessage");

		GameplayRacer[] racers = new GameplayRacer[NUM_HORSES];
		for (int i = 0; i < NUM_HORSES; i++)
		{
			// The horses stand at x = 10.0 to 10.6, 0.2 apart, far below the visible 480 pixels,
			// and they start at z = 0 like StartPost.
			GameObject horse = trigger(new GameObject("Horse" + i), new Vector3(10 + 0.2f * i, 0, 0), new Vector3(0.1f, 0.1f, 0.1f));
			horse.AddComponent<MeshRenderer>();
			horse.AddComponent<Rigidbody>().isKinematic = true;
			racers[i] = horse.AddComponent<GameplayRacer>();
		}
		// This trigger is 2 wide along x, so it spans x 9.3 to 11.3 and covers all four lanes. It
		// stands 4 units along z from the start post.
		trigger(new GameObject("FinishPost"), new Vector3(10.3f, 0, 4), new Vector3(2, 1, 0.2f));

		GameplayRace race = new GameObject("GameMachine").AddComponent<GameplayRace>();
		race.m_ball_script = ball_script;
		race.m_ball_transform = ball.transform;
		// The Rigidbody is added to the ball only here, after GameplayBall. That is fine, since no
		// Awake runs until the builder ends.
		race.m_ball_rigidbody = ball.AddComponent<Rigidbody>();
		race.m_ball_start_transform = point("BallStart", 1.6f, 0, 0);
		// The foul line at x = 1.0 is gy = 340, and the left and right bounds at z = ±1.2 are gx =
		// 40 and 280.
		race.m_foul_line_transform = point("FoulLine", 1.0f, 0, 0);
		race.m_left_bound_transform = point("LeftBound", 1.0f, 0, -1.2f);
		race.m_right_bound_transform = point("RightBound", 1.0f, 0, 1.2f);
		race.m_start_post_transform = point("StartPost", 10.3f, 0, 0);
		race.m_finish_post_transform = GameObject.Find("FinishPost").transform;
		race.m_gameplay_racers = racers;
		race.m_gameplay_bonus_colliders = holes;
		race.m_message_mgr = messages;
		race.m_3_message = message_prefab("3Message");
		race.m_2_message = message_prefab("2Message");
		race.m_1_message = message_prefab("1Message");
		race.m_go_message = message_prefab("GoMessage");
		race.m_level_up_message = message_prefab("LevelUpMessage");
		race.m_countdown_message_start_transform = point("CountdownMessageStart", 0, 1, 0);
		race.m_background_day = new GameObject("BackgroundDay");
		race.m_background_day.AddComponent<MeshRenderer>();
		race.m_background_night = new GameObject("BackgroundNight");
		race.m_background_night.AddComponent<MeshRenderer>();
		race.m_side_target_lower_bound = point("SideTargetLowerBound", 0.6f, 0, 0);
		race.m_side_target_upper_bound = point("SideTargetUpperBound", 0.2f, 0, 0);
		race.m_left_side_target = left_target;
		race.m_right_side_target = right_target;
		// Seven returning-ball objects are made, each with its renderer off.
		race.m_returning_ball_game_objects = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			race.m_returning_ball_game_objects[i] = new GameObject("ReturningBall" + i);
			race.m_returning_ball_game_objects[i].AddComponent<MeshRenderer>().enabled = false;
		}
		race.m_ball_in_hole_sounds = new AudioSource[0];
		// The ball and the race hold references to each other, so this link can only be made once
		// the race component exists.
		ball_script.m_gameplay_race_script = race;

		GameObject bonus = new GameObject("BonusSystem");
		bonus.AddComponent<MeshRenderer>().enabled = false;
		// The BonusSystem renderer starts hidden.
		new GameObject("HorseShoeParticleSystem").AddComponent<ParticleEmitter>();
	}

	/// <summary>What the race camera shows, in words: each horse's distance from the start post,
	/// the ball's screen point and the race messages alive (walk, trot, run, countdown, bonus...).</summary>
	public static string world_view()
	{
		var view = new System.Text.StringBuilder("world:");
		for (int i = 0; i < NUM_HORSES; i++)
			view.Append(" Horse" + i + "=" + (GameObject.Find("Horse" + i).transform.position.z).ToString("0.00"));
		Vector3 p = GameObject.Find("Ball").transform.position;
		// Inverts the header's mapping, so a ball at its start prints "ball 160,400". Mathf.Round
		// rounds halves to even.
		view.Append(" | ball " + Mathf.Round(p.z * 100 + 160) + "," + Mathf.Round(p.x * 100 + 240));
		// Every live object whose name ends in (Clone) is listed without that suffix, in
		// Engine.objects order.
		foreach (GameObject go in Engine.objects)
			if (go.name.EndsWith("(Clone)")) view.Append(" | " + go.name.Replace("(Clone)", ""));
		return view.ToString();
	}

	static GameplayCollider hole(string name, MoveTypes type, float x, float z, GameplayMessageMgr messages)
	{
		// The 0.3 × 0.3 box is 30 pixels square. For example, RunHole at x = −1.4 and z = 0 is GUI
		// point (160, 100).
		GameObject go = trigger(new GameObject(name), new Vector3(x, 0, z), new Vector3(0.3f, 0.2f, 0.3f));
		GameplayCollider hole = go.AddComponent<GameplayCollider>();
		hole.m_collider_type = type;
		hole.m_message_mgr = messages;
		// Both message start fields get the same point, 0.3 above the hole.
		hole.m_message_start_transform = hole.m_bonus_message_start_transform = point(name + "MessageStart", x, 0.3f, z);
		// Each hole gets its own seven prefabs, so CreatePrefab is called with WalkMessage, for
		// example, once for each of the five holes.
		hole.m_walk_message = message_prefab("WalkMessage");
		hole.m_trot_message = message_prefab("TrotMessage");
		hole.m_run_message = message_prefab("RunMessage");
		hole.m_bonus_coin_message = message_prefab("BonusCoinMessage");
		hole.m_bonus_xp_message = message_prefab("BonusXpMessage");
		hole.m_bonus_speed_message = message_prefab("BonusSpeedMessage");
		hole.m_bonus_energy_message = message_prefab("BonusEnergyMessage");
		return hole;
	}

	/// <summary>
	/// Returns the object it is given, so a call can create, tag and place an object in one
	/// expression. Every object it sets up lands on IGNORE_RAYCAST_LAYER.
	/// </summary>
	static GameObject trigger(GameObject go, Vector3 position, Vector3 size)
	{
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		go.layer = Physics.IGNORE_RAYCAST_LAYER;
		return go;
	}

	/// <summary>
	/// A bare marker object whose transform gives only a position.
	/// </summary>
	static Transform point(string name, float x, float y, float z)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		return go.transform;
	}

	static GameObject message_prefab(string name)
	{
		GameObject prefab = GameObject.CreatePrefab(name);
		prefab.AddComponent<GameplayMessage>();
		return prefab;
	}

	/// <summary>
	/// Every template gets 20 max energy, its display name as its description, and a blank texture
	/// named after the template name.
	/// </summary>
	static RacerTemplate racer(GameObject holder, string template_name, string display_name, int cost, int unlock_level, float ability_level, float ability_max)
	{
		RacerTemplate template = holder.AddComponent<RacerTemplate>();
		template.m_template_name = template_name;
		template.m_display_name = display_name;
		template.m_max_energy = 20;
		template.m_buy_cost = cost;
		template.m_description = display_name;
		template.m_texture = texture(template_name);
		template.m_unlock_level = unlock_level;
		template.m_ability_starting_level = ability_level;
		template.m_ability_max_level = ability_max;
		return template;
	}

	static GameObject reward(string name, float energy, int horseshoes, int coins)
	{
		// The reward is built as a prefab, and the holding GameObject is what gets stored in the
		// templates.
		RewardGeneric reward = GameObject.CreatePrefab(name).AddComponent<RewardGeneric>();
		reward.m_amount_energy = energy;
		reward.m_amount_horseshoe = horseshoes;
		reward.m_amount_coin = coins;
		return reward.gameObject;
	}

	static GUISkin skin()
	{
		string[] names = { "mutable_label_style", "mutable_button_style", "default_label", "new_button_style", "locked_button_style",
			"clock_style", "timer_style", "tutorial_popup_style", "default_button" };
		// Only the names are set. The stub GUISkin.GetStyle logs a warning and returns null for
		// any name not in this list.
		GUISkin skin = new GUISkin { name = "GameSkin", customStyles = new GUIStyle[names.Length] };
		for (int i = 0; i < names.Length; i++) skin.customStyles[i] = new GUIStyle { name = names[i] };
		return skin;
	}

	/// <summary>Every texture field gets a blank texture named after it, every sound a plain AudioSource.</summary>
	static void placeholders(Component assets)
	{
		// Only public instance fields are seen, and types must match exactly, so a Texture2D field
		// is not filled. Texture arrays are replaced at their current length, while AudioSource
		// arrays are filled in place with new AudioSources on the same object. A null array of
		// either kind stays null.
		foreach (FieldInfo field in assets.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (field.FieldType == typeof(Texture)) field.SetValue(assets, texture(field.Name));
			else if (field.FieldType == typeof(AudioSource)) field.SetValue(assets, assets.gameObject.AddComponent<AudioSource>());
			else if (field.FieldType == typeof(Texture[]) && field.GetValue(assets) is Texture[] slots)
				field.SetValue(assets, textures(field.Name, slots.Length));
			else if (field.FieldType == typeof(AudioSource[]) && field.GetValue(assets) is AudioSource[] sounds)
				for (int i = 0; i < sounds.Length; i++) sounds[i] = assets.gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// Every placeholder is a blank 32 × 32 Texture2D carrying its name for the printout.
	/// </summary>
	static Texture texture(string name) { return new Texture2D(32, 32) { name = name }; }

	static Texture[] textures(string name, int count)
	{
		Texture[] result = new Texture[count];
		// The index is appended to the name, so textures("m_place_texture", 4) gives
		// m_place_texture0 to m_place_texture3.
		for (int i = 0; i < count; i++) result[i] = texture(name + i);
		return result;
	}
}
