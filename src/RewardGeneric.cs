/*
 * Grants fixed amounts of energy, horseshoes and coin to a player, and builds text naming only the
 * positive amounts.
 */
using UnityEngine;
using System;

[System.Serializable]
public class RewardGeneric : Reward
{

	public int m_amount_horseshoe;
	public float m_amount_energy;
	public int m_amount_coin;

	public override void give_reward(Player player, Garage garage)
	{
		player.increment_stored_energy (m_amount_energy);
		player.increment_horseshoes (m_amount_horseshoe);
		// Coin is credited together with the garage's currently selected racer.
		Racer racer = garage.selected_racer ();
		player.increment_coin (m_amount_coin, racer);
	}

	public override string description()
	{
	    string result = string.Empty;
	    if (!(m_amount_energy <= 0))
	        result += m_amount_energy + " energy, ";
	    if (m_amount_coin > 0)
	        result += m_amount_coin + " coin, ";
	    if (m_amount_horseshoe > 0)
	        result += m_amount_horseshoe + " horse-shoe, ";
	    // Keeps the trailing ", ", so coin 10 and horseshoe 1 give "10 coin, 1 horse-shoe, ". The
	    // result is empty when no amount is positive.
	    return result;
	}
}
