/*
 * Base reward component: giving it changes nothing, and its description is empty.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Reward : MonoBehaviour
{

	public virtual void give_reward(Player player, Garage garage)
	{
	}

	public virtual string description()
	{
		return string.Empty;
	}
}
