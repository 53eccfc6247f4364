/*
 * Holds the player's persistent progress (stored energy, horseshoes, coins, XP and level) plus the
 * counters and redemption baselines around it, and loads and saves them through PlayerPrefs. init
 * must run before anything that reads m_level_template, because the level cap, the XP table and
 * the level rewards all come from it. The energy and horseshoe increment and decrement methods
 * save as soon as their result is non-negative. Coin, XP and level changes are written only when
 * save_instance_data runs, either called directly or through one of those methods. gain_xp drives
 * levelling and hands each new level's RewardGeneric this player and the garage;
 * reward_levels_flush later totals the rewards of the levels counted since reset_level_count.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Player : ScriptableObject
{
	private float m_stored_energy;

	private int m_horseshoes;

	private string m_tap_joy_id;

	private string m_cross_promo_id;

	/// <summary>
	/// Tap points total already turned into stored energy; redeem_tap_points credits only what was
	/// earned above it.
	/// </summary>
	private int m_redeemed_tap_points;

	private int m_redeemed_cross_promo_points;

	private int m_current_coin;

	private LevelTemplate m_level_template;

	private float m_current_xp;

	private int m_current_level;

	private int m_total_times_stored_energy_used;

	private int m_total_times_horseshoe_used;

	/// <summary>
	/// Levels gained across gain_xp calls since the last reset_level_count; reward_levels_flush
	/// uses it to know how many level rewards to total.
	/// </summary>
	private int m_level_count;

	private float m_last_in_app_purchase_amount;

	private string m_last_in_app_purchase_type;

	private int m_num_golden_apple_buttons;

	private int m_num_golden_horseshoe_buttons;

	public Player()
	{
		// load_instance_data keeps these values for any key PlayerPrefs has not saved, so a first
		// run starts with 1000 coins at level 1.
		m_current_coin = 1000;
		m_current_level = 1;
		// Static field initializers run before any instance constructor, so the arrays are already
		// filled here and both counts are 3.
		m_num_golden_apple_buttons = m_golden_apple_amount.Length;
		m_num_golden_horseshoe_buttons = m_golden_horseshoe_amount.Length;
	}

	/// <summary>
	/// Amount and product id arrays are parallel, each index pairing an id with what it grants:
	/// golden_apples_tier5 at index 1 gives 250 stored energy.
	/// </summary>
	private static float[] m_golden_apple_amount = new float[] { 40f, 250f, 550f };

	private static string[] m_golden_apple_product_ids = new string[] { "golden_apples_tier1", "golden_apples_tier5", "golden_apples_tier10" };

	private static int[] m_golden_horseshoe_amount = new int[] { 4, 25, 55 };

	private static string[] m_golden_horseshoe_product_ids = new string[] { "golden_horseshoe_tier1", "golden_horseshoe_tier5", "golden_horseshoe_tier10" };

	public virtual void init(LevelTemplate level_template)
	{
		m_level_template = level_template;
		// Reloads the device identifiers the redeem methods last stored, so their baseline reset
		// runs only when the identifier actually changes.
		m_tap_joy_id = PlayerPrefs.GetString("m_tap_joy_id", string.Empty);
		m_cross_promo_id = PlayerPrefs.GetString("m_cross_promo_id", string.Empty);
	}

	public virtual float stored_energy()
	{
		return m_stored_energy;
	}

	public virtual void decrement_stored_energy(float amount)
	{
		// The usage count rises even when the amount overdraws. A result below zero, or NaN, since
		// the test is negated, is clamped to 0 and this method then skips the save.
		m_stored_energy -= amount;
		m_total_times_stored_energy_used = checked(m_total_times_stored_energy_used + 1);
		if (!(m_stored_energy >= (float)0))
		{
			m_stored_energy = 0f;
		}
		else
		{
			save_instance_data();
		}
	}

	public virtual void increment_stored_energy(float amount)
	{
		m_stored_energy += amount;
		// A negative amount can push the total below zero; that case is clamped to 0 without a
		// save, and any other result is saved.
		if (!(m_stored_energy >= (float)0))
		{
			m_stored_energy = 0f;
		}
		else
		{
			save_instance_data();
		}
	}

	public virtual int horseshoes()
	{
		return m_horseshoes;
	}

	public virtual void reset_horseshoes()
	{
		// Sets one horseshoe, not zero, and does not save; the value reaches PlayerPrefs only at
		// the next save_instance_data.
		m_horseshoes = 1;
	}

	public virtual void decrement_horseshoes(int amount)
	{
		// checked arithmetic throws OverflowException instead of wrapping, so an extreme amount
		// fails before the negative check is reached.
		m_horseshoes = checked(m_horseshoes - amount);
		m_total_times_horseshoe_used = checked(m_total_times_horseshoe_used + 1);
		if (m_horseshoes < 0)
		{
			Debug.LogError("decrement_horseshoes was passed an amount that made our stored m_horseshoes go negative");
			m_horseshoes = 0;
		}
		else
		{
			save_instance_data();
		}
	}

	public virtual void increment_horseshoes(int amount)
	{
		m_horseshoes = checked(m_horseshoes + amount);
		if (m_horseshoes < 0)
		{
			Debug.LogError("increment_horseshoes was passed an amount that made our stored m_horseshoes go negative");
			m_horseshoes = 0;
		}
		else
		{
			save_instance_data();
		}
	}

	public virtual int current_coin()
	{
		return m_current_coin;
	}

	public virtual void increment_coin(int amount, Racer racer)
	{
		// A null or destroyed racer, by Unity's object truth test, credits nothing.
		if (!racer)
		{
			return;
		}
		// The racer's extra-coin ability scales the amount: 100 coins with an ability value of
		// 0.25 gives 100 + 25 = 125. The cast to int then truncates any fraction, and the new
		// total is not saved here.
		float value = (float)amount + racer.ability_value(RACER_ABILITIES.EXTRA_COIN_PERCENT) * (float)amount;
		m_current_coin = checked((int)((float)m_current_coin + value));
	}

	public virtual void decrement_coin(int amount)
	{
		// Overspending clamps the balance to 0 rather than leaving it negative; nothing is saved
		// here.
		m_current_coin = checked(m_current_coin - amount);
		if (m_current_coin >= 0)
		{
			return;
		}
		m_current_coin = 0;
	}

	public virtual bool can_afford(int amount)
	{
		return (checked(m_current_coin - amount) >= 0) ? true : false;
	}

	public virtual bool can_buy_horse(RacerTemplate racer_template)
	{
		// Compares against the capped level from current_level, so a template whose unlock level
		// is above the level cap can never pass.
		return (current_level() >= (float)racer_template.m_unlock_level) ? true : false;
	}

	public virtual void redeem_tap_points(int num_tap_points_earned)
	{
		// A changed device identifier makes the current earned total the new baseline, so points
		// earned before this device was recorded are never credited and this call credits nothing.
		// Example: baseline 30 and 45 earned on the same device credits 15 energy and moves the
		// baseline to 45.
		if (m_tap_joy_id != SystemInfo.deviceUniqueIdentifier)
		{
			m_tap_joy_id = SystemInfo.deviceUniqueIdentifier;
			PlayerPrefs.SetString("m_tap_joy_id", m_tap_joy_id);
			m_redeemed_tap_points = num_tap_points_earned;
			Debug.Log("resetting tap ponits!");
		}
		int amount = checked(num_tap_points_earned - m_redeemed_tap_points);
		if (amount > 0)
		{
			// Set before increment_stored_energy saves, so the baseline is saved with the energy.
			m_redeemed_tap_points = num_tap_points_earned;
			increment_stored_energy(amount);
		}
	}

	public virtual void redeem_crosspromo_points(int num_crosspromo_points_earned)
	{
		// Same baseline scheme as redeem_tap_points, with its own id key and baseline, so the two
		// point sources never offset each other.
		if (m_cross_promo_id != SystemInfo.deviceUniqueIdentifier)
		{
			m_cross_promo_id = SystemInfo.deviceUniqueIdentifier;
			PlayerPrefs.SetString("m_cross_promo_id", m_cross_promo_id);
			m_redeemed_cross_promo_points = num_crosspromo_points_earned;
		}
		int amount = checked(num_crosspromo_points_earned - m_redeemed_cross_promo_points);
		if (amount > 0)
		{
			m_redeemed_cross_promo_points = num_crosspromo_points_earned;
			increment_stored_energy(amount);
		}
	}

	public virtual void save_instance_data()
	{
		// Writes nine values. The device ids are written by the redeem methods, and m_level_count
		// and the last purchase fields are not written at all. XP is stored as an int, so 12.7 XP
		// is saved as 12.
		PlayerPrefs.SetFloat("m_stored_energy", m_stored_energy);
		PlayerPrefs.SetInt("m_horseshoes", m_horseshoes);
		PlayerPrefs.SetInt("m_current_coin", m_current_coin);
		PlayerPrefs.SetInt("m_current_xp", checked((int)m_current_xp));
		PlayerPrefs.SetInt("m_current_level", m_current_level);
		PlayerPrefs.SetInt("m_redeemed_tap_points", m_redeemed_tap_points);
		PlayerPrefs.SetInt("m_redeemed_cross_promo_points", m_redeemed_cross_promo_points);
		PlayerPrefs.SetInt("m_total_times_stored_energy_used", m_total_times_stored_energy_used);
		PlayerPrefs.SetInt("m_total_times_horseshoe_used", m_total_times_horseshoe_used);
	}

	public virtual void load_instance_data()
	{
		// Each key defaults to the field's current value, so a missing key leaves the
		// constructor's value in place instead of zeroing it; XP comes back as a whole number.
		m_stored_energy = PlayerPrefs.GetFloat("m_stored_energy", m_stored_energy);
		m_horseshoes = PlayerPrefs.GetInt("m_horseshoes", m_horseshoes);
		m_current_coin = PlayerPrefs.GetInt("m_current_coin", m_current_coin);
		m_current_xp = PlayerPrefs.GetInt("m_current_xp", checked((int)m_current_xp));
		m_current_level = PlayerPrefs.GetInt("m_current_level", m_current_level);
		m_redeemed_tap_points = PlayerPrefs.GetInt("m_redeemed_tap_points", m_redeemed_tap_points);
		m_redeemed_cross_promo_points = PlayerPrefs.GetInt("m_redeemed_cross_promo_points", m_redeemed_cross_promo_points);
		m_total_times_stored_energy_used = PlayerPrefs.GetInt("m_total_times_stored_energy_used", m_total_times_stored_energy_used);
		m_total_times_horseshoe_used = PlayerPrefs.GetInt("m_total_times_horseshoe_used", m_total_times_horseshoe_used);
	}

	public virtual int gain_xp(float xp, Garage garage)
	{
		// Returns the number of levels gained. It returns 0 without touching XP when already at
		// the cap, with no garage, or with no selected racer.
		int cap = level_cap();
		int result;
		if (m_current_level >= cap)
		{
			result = 0;
		}
		else if (!garage)
		{
			result = 0;
		}
		else
		{
			Racer racer = garage.selected_racer();
			if (!racer)
			{
				return 0;
			}
			// The selected racer's extra-XP ability boosts the gain the same way increment_coin
			// boosts coins.
			float gained_xp = xp + racer.ability_value(RACER_ABILITIES.EXTRA_XP_PERCENT) * xp;
			m_current_xp += gained_xp;
			// m_xp_to_next[n] is the XP needed to go from level n to n + 1, and the cap check
			// above keeps n below its length. Example: at level 1 with 0 XP, m_xp_to_next[1] = 100
			// and [2] = 150, gaining 300 reaches level 2 with 200 left, then level 3 with 50 left,
			// and returns 2 if the cap is above 3.
			float needed_xp = m_level_template.m_xp_to_next[m_current_level];
			int levels_gained = 0;
			while (m_current_xp >= needed_xp)
			{
				m_current_level = checked(m_current_level + 1);
				// Rewards exist for indices 1 to m_level_rewards.Length - 1; the reward for the
				// level just reached is given this player and the garage.
				if (m_current_level >= 1 && m_current_level < m_level_template.m_level_rewards.Length)
				{
					GameObject gameObject = m_level_template.m_level_rewards[m_current_level];
					RewardGeneric rewardGeneric = gameObject.GetComponent(typeof(RewardGeneric)) as RewardGeneric;
					rewardGeneric.give_reward(this, garage);
				}
				else
				{
					Debug.LogWarning("going out of range of level rewards array - no rewards will be awarded");
				}
				// Surplus XP carries into the next level, which is how one gain can cross several
				// levels.
				m_current_xp -= needed_xp;
				levels_gained = checked(levels_gained + 1);
				// Stopping at the cap keeps the next table lookup in range. Any surplus stays in
				// m_current_xp, although current_xp then reports a full bar.
				if (m_current_level >= cap)
				{
					break;
				}
				needed_xp = m_level_template.m_xp_to_next[m_current_level];
			}
			// Accumulates over calls until reset_level_count, for reward_levels_flush.
			m_level_count = checked(m_level_count + levels_gained);
			result = levels_gained;
		}
		return result;
	}

	public virtual float current_level()
	{
		// level_cap is the length of m_xp_to_next, so levels run from 1 up to that length and this
		// never reports more.
		return (m_current_level >= level_cap()) ? ((float)level_cap()) : ((float)m_current_level);
	}

	public virtual void ensure_tutorial_level_cap()
	{
		// Only a level of 5 or more changes: it becomes exactly 5 with no XP, and nothing is
		// saved.
		if (m_current_level >= 5)
		{
			m_current_level = 5;
			m_current_xp = 0f;
		}
	}

	public virtual void ensure_tutorial_money_cap()
	{
		if (m_current_coin >= 10000)
		{
			m_current_coin = 10000;
		}
	}

	public virtual float current_xp()
	{
		// At the cap, both this and xp_to_next return the last table entry, so a progress ratio of
		// the two reads exactly 1.
		return (m_current_level >= level_cap()) ? m_level_template.m_xp_to_next[level_cap() - 1] : m_current_xp;
	}

	public virtual float xp_to_next()
	{
		return (m_current_level >= level_cap()) ? m_level_template.m_xp_to_next[level_cap() - 1] : m_level_template.m_xp_to_next[m_current_level];
	}

	public virtual float xp_for_race_position(int position)
	{
		// Position is a zero-based index into m_race_win_xp; positions outside it earn 0.
		return (position >= 0 && position < m_level_template.m_race_win_xp.Length) ? m_level_template.m_race_win_xp[position] : 0f;
	}

	public virtual void force_level_up(int new_level, Garage garage)
	{
		// Nothing happens unless new_level is above the current capped level.
		if (!(current_level() < (float)new_level))
		{
			return;
		}

		int num_passes = 0;
		while (current_level() < (float)new_level)
		{
			if (!MathHelper.within(checked((int)current_level()), 0, m_level_template.m_xp_to_next.Length))
			{
				Debug.LogError("Trying to index a level out of bounds");
				break;
			}
			// Each pass grants a whole next-level requirement, which gain_xp boosts by the racer
			// ability and adds to any carried XP, so one pass can gain several levels and
			// overshoot new_level.
			gain_xp(xp_to_next(), garage);

			if (!(current_level() < (float)new_level))
			{
				break;
			}
			// gain_xp gains nothing without a garage or a selected racer, so without this counter
			// such a call would never leave the loop; it ends after at most 11 gain_xp calls.
			if (num_passes >= 10)
			{
				Debug.LogError("force_level_up safeguard hit");
				break;
			}
			num_passes = checked(num_passes + 1);

		}
	}

	public virtual string reward_description_for_level(int level)
	{
		// Uses the same index range as the rewards given in gain_xp; level 0 and levels past the
		// array read as Nothing.
		if (level >= 1 && level < m_level_template.m_level_rewards.Length)
		{
			GameObject gameObject = m_level_template.m_level_rewards[level];
			RewardGeneric rewardGeneric = (RewardGeneric)gameObject.GetComponent(typeof(RewardGeneric));
			return rewardGeneric.description();
		}
		return "Nothing";
	}

	public virtual void reward_levels_flush(RewardGeneric level_reward)
	{
		// At the cap this returns without zeroing level_reward, which keeps whatever totals it
		// already held.
		if (checked((int)current_level()) >= level_cap())
		{
			return;
		}
		level_reward.m_amount_horseshoe = 0;
		level_reward.m_amount_energy = 0f;
		level_reward.m_amount_coin = 0;
		// Sums the rewards of the last m_level_count levels, counting down from the current one:
		// at level 5 with a count of 2 it adds the rewards at indices 5 and 4. The count must not
		// exceed the current level, or the index goes negative.
		int i = 0;
		while (i < m_level_count)
		{
			RewardGeneric rewardGeneric = (RewardGeneric)m_level_template.m_level_rewards[checked(checked((int)current_level()) - i)].GetComponent(typeof(RewardGeneric));
			level_reward.m_amount_horseshoe = checked(level_reward.m_amount_horseshoe + rewardGeneric.m_amount_horseshoe);
			level_reward.m_amount_energy += rewardGeneric.m_amount_energy;
			level_reward.m_amount_coin = checked(level_reward.m_amount_coin + rewardGeneric.m_amount_coin);
			i = checked(i + 1);
		}
	}

	public virtual void reset_level_count()
	{
		m_level_count = 0;
	}

	public virtual int level_count()
	{
		return m_level_count;
	}

	public virtual int total_times_stored_energy_used()
	{
		return m_total_times_stored_energy_used;
	}

	public virtual void reset_times_stored_energy_used()
	{
		m_total_times_stored_energy_used = 0;
	}

	public virtual void reset_xp()
	{
		m_current_xp = 0f;
	}

	public virtual void reset_level()
	{
		m_current_level = 1;
	}

	public virtual void reset_times_horseshoe_used()
	{
		m_total_times_horseshoe_used = 0;
	}

	public virtual int total_times_horseshoe_used()
	{
		return m_total_times_horseshoe_used;
	}

	private int level_cap()
	{
		return m_level_template.m_xp_to_next.Length;
	}

	public virtual bool give_in_app_purchase(string product_id_string)
	{
		// Apple ids are searched before horseshoe ids. A match records the amount and type and
		// credits through the increment methods, which save; golden_horseshoe_tier5 matches
		// horseshoe index 1 and adds 25 horseshoes.
		int num = 0;
		while (num < m_golden_apple_product_ids.Length)
		{
			if (golden_apple_product_id(num) == product_id_string)
			{
				m_last_in_app_purchase_amount = golden_apple_amount(num);
				m_last_in_app_purchase_type = "apples";
				increment_stored_energy(golden_apple_amount(num));
				return true;
			}
			num = checked(num + 1);
		}
		num = 0;
		while (num < m_golden_horseshoe_product_ids.Length)
		{
			if (golden_horseshoe_product_id(num) == product_id_string)
			{
				m_last_in_app_purchase_amount = (float)golden_horseshoe_amount(num);
				m_last_in_app_purchase_type = "horseshoes";
				increment_horseshoes(golden_horseshoe_amount(num));
				return true;
			}
			num = checked(num + 1);
		}
		// An unknown id returns false and leaves the last purchase fields as they were.
		Debug.LogWarning("in_app purchase id not found: " + product_id_string);
		return false;
	}

	public virtual float last_in_app_purchase_amount()
	{
		return m_last_in_app_purchase_amount;
	}

	public virtual string last_in_app_purchase_type()
	{
		return m_last_in_app_purchase_type;
	}

	public static int num_golden_apple_product_ids()
	{
		return m_golden_apple_product_ids.Length;
	}

	public static int num_golden_horseshoe_product_ids()
	{
		return m_golden_horseshoe_product_ids.Length;
	}

	public static string golden_apple_product_id(int golden_apple_product_index)
	{
		// An index outside the array yields an empty string instead of throwing.
		return MathHelper.within(golden_apple_product_index, 0, num_golden_apple_product_ids()) ? m_golden_apple_product_ids[golden_apple_product_index] : string.Empty;
	}

	public static string golden_horseshoe_product_id(int golden_horseshoe_product_index)
	{
		return MathHelper.within(golden_horseshoe_product_index, 0, num_golden_horseshoe_product_ids()) ? m_golden_horseshoe_product_ids[golden_horseshoe_product_index] : string.Empty;
	}

	public static float golden_apple_amount(int golden_apple_index)
	{
		// An out-of-range index logs an error and grants 0.
		if (!MathHelper.within(golden_apple_index, 0, m_golden_apple_amount.Length))
		{
			Debug.LogError("golden_apple_amount index out of bounds");
			return 0f;
		}
		return m_golden_apple_amount[golden_apple_index];
	}

	public static int golden_horseshoe_amount(int golden_horseshoe_index)
	{
		if (!MathHelper.within(golden_horseshoe_index, 0, m_golden_horseshoe_amount.Length))
		{
			Debug.LogError("golden_horseshoe_amount index out of bounds");
			return 0;
		}
		return m_golden_horseshoe_amount[golden_horseshoe_index];
	}

	public virtual void Main()
	{
	}
}
