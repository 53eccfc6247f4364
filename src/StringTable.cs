/*
 * Holds the tutorial messages shown to the player as public string fields with default text.
 */
using UnityEngine;

/// <summary>
/// Unity serializes public fields of a MonoBehaviour, so text saved on a component in a scene or
/// prefab overrides these initializers; editing a default here may not change what an existing
/// object shows.
/// </summary>
[System.Serializable]
public class StringTable : MonoBehaviour {
	// All the messages shown to the player in the game live in the string table
	// This way it's easy to change it later to support different languages
	
	public string m_stage_first_race_intro			= "Time for your first race!  Touch the ball and SWIPE toward the holes to roll it.  Tap \"Done\" to continue." ;
	public string m_stage_first_race_key			= "Rolling into the far holes is best!  Grey makes your horse WALK, Blue is TROT, Red is RUN!";
	public string m_stage_first_where_is_horse		= "You're almost there!  Remember your horse is always in the front.";
	public string m_stage_garage_first_time			= "This is your STABLE.  Here's where you collect, feed, train and care for your horses.";
	/// <summary>
	/// The 10 is literal text, not Game.LEAGUE_ENERGY_FEE, so a change to the fee needs this line
	/// and m_stage_race2 edited by hand as well.
	/// </summary>
	public string m_stage_garage_need_energy 		= "The green bar is your horse's energy, you need 10 to enter a race.";
	/// <summary>
	/// The 1 energy matches Game.FEED_AMOUNT_ENERGY_GAINED only because both were written that way;
	/// nothing links them.
	/// </summary>
	public string m_stage_garage_feed_horse			= "Feeding will give your horse 1 energy.  Come back to feed often, the more you feed, the more you can race! press the feed button.";
	/// <summary>
	/// Repeats the same hand-written 10 energy figure.
	/// </summary>
	public string m_stage_race2						= "Great job!  Your Horse now has 10 energy and is ready to race, touch the race button!";
	public string m_stage_bonus_intro				= "Watch for sparkling holes, roll a ball into them and get bonuses!";
	public string m_stage_level_up_intro			= "You gained a level!  You get gifts and coins every time you level up.";
	public string m_stage_results					= "You got some APPLES and a HORSESHOE for leveling up!  ";
	public string m_stage_golden_apple				= "Your horse is out of energy but wait there's more!  Remember your APPLES?  Feed them to your horse!";
	public string m_stage_golden_horseshoe			= "APPLES refill your horse's energy instantly!  Now let's use your HORSESHOE!";
	public string m_stage_golden_horseshoe_use		= "select the HORSESHOE.  HORSESHOES make your horse super fast, other horses won't have a chance!";
	public string m_stage_race3						= "Now you're ready to race, hit the race button!";
	public string m_stage_golden_horseshoe_explain	= "With your HORSESHOES on, you'll go twice as fast as before!";
	/// <summary>
	/// The count of horses is fixed text and reads no slot count such as Garage.num_racer_slots.
	/// </summary>
	public string m_stage_corral_unlocked			= "Congratulations!  You've unlocked your second corral, you can now hold 2 horses!";
	public string m_stage_garage_trade_button		= "Press the BUY button to buy an extra horse!";
	public string m_stage_horse_buy_explain0		= "This is where you come to buy new horses with your race winnings. Level up to unlock better horses!";
	public string m_stage_horse_buy_explain1		= "Scroll down to select a horse and touch the buy button!";
	public string m_stage_horse_buy_reminder		= "Don't forget to keep checking the store for new horses! You'll want to replace your old horses with better ones as soon as you have the coins! Better horses have more energy and powerful abilities.";	
	public string m_stage_race4						= "Time to race your new horse!  Touch the race button!";
	public string m_stage_ability_summary			= "Each horse has a powerful ability.  Some horses race faster, others win more coin or gain energy faster but that's not all!";
	public string m_stage_garage_train				= "Awesome!  You're a racing machine!  Time to train your new horse, training makes your horse's special ability even better.  Remember to train everyday, tap the training button now!";
	public string m_stage_race5						= "You can see your horse's special ability at the bottom of the garage screen.  Your horse has enough energy for one more race, let's do it!";
	/// <summary>
	/// The league name is fixed text, so this message is accurate only while the player is in the
	/// league it names.
	/// </summary>
	public string m_stage_standings_explain			= "These are the STANDINGS, you're in the COPPER LEAGUE.  Each race gets you closer to the top.  When you have the most points, you'll move on to the next league, get the trophy and gifts!";
	public string m_stage_in_app_purchase_explain	= "Your horses are out of energy for now but you can get more by going to the store!  Check it out!";
	public string m_stage_in_app_store0				= "Here you can buy more Apples and Horseshoes to play as long as you want!  Don't worry though, your horses will get energy back on their own and be ready to race very soon!";
	public string m_stage_in_app_store1				= "Hit Done to return to the garage.";
	public string m_stage_feed_train_reminder		= "Your horses are tired!  The timers will countdown to tell you when your horses can race again.  Don't forget to feed your horse as often as you can so they can race even more!  Good luck!";

}
