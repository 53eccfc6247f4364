// Stand-ins for the two Android plug-ins: IABAndroid (Google Play in-app billing) and TapjoyAndroid
// (offer wall and tap points). Like the real plug-ins, they answer on a later frame by sending a
// message to the game's receiver object (Engine.send_message). Billing answers unpaid.
using UnityEngine;

public static class IABAndroid
{
	/// <summary>Seconds of game time the purchase dialog takes to answer.</summary>
	public const float PURCHASE_ANSWER_DELAY = 1;

	/// <summary>Set only by a test's own call: the next purchase answers as paid.</summary>
	public static bool next_purchase_paid;

	public static void init(string public_key) { }

	/// <summary>Billing is there on this device.</summary>
	public static void startCheckBillingAvailableRequest() { Engine.send_message("init_billing", true); }

	public static void purchaseProduct(string product_id)
	{
		if (next_purchase_paid)
		{
			next_purchase_paid = false;
			Engine.send_message("purchase_successful", product_id, PURCHASE_ANSWER_DELAY);
		}
		else
		{
			Engine.send_message("purchase_failed", "no payment was made for " + product_id, PURCHASE_ANSWER_DELAY);
		}
	}
}

public static class TapjoyAndroid
{
	/// <summary>The points the player holds on the offer wall: none unless a test gives some.</summary>
	public static int tap_points;
	public static int offer_walls_shown;

	public static void init(string app_id, string secret_key) { }

	public static void getTapPoints() { Engine.send_message("redeem_tap_points", tap_points); }

	public static void showOffers()
	{
		offer_walls_shown++;
		Debug.Log("Tapjoy: the offer wall opened");
	}
}
