/*
 * Drives the shop and the offer wall from games started past the tutorial, by clicking screen
 * positions and checking the printed screen text. The purchase answer, the offer wall's point
 * total and the network state come from static values: IABAndroid.next_purchase_paid,
 * TapjoyAndroid.tap_points and Application.internetReachability. Each test that changes one of
 * these sets it back in a finally block, so later tests see the defaults again even when an
 * assertion fails.
 */
using UnityEngine;
using Xunit;

// Issue 7: the shop and the offer wall, answered by the billing and Tapjoy stand-ins.
public class ShopTests
{
	const string SHOP = "click 25 235", APPLES_40 = "click 70 110", DONE = "click 160 440", OFFERS = "click 30 340";

	[Fact]
	public void shop_shows_the_packs_and_an_unpaid_purchase_is_a_transaction_error()
	{
		using (Play play = Play.past_tutorial())
		{
			play.run("wait 1", SHOP);
			// Each label is matched with its quotes, so "+ 4" can only match that exact label and
			// not the start of "+ 40".
			foreach (string pack in new[] { "+ 40", "+ 250", "+ 550", "+ 4", "+ 25", "+ 55" }) Assert.Contains("\"" + pack + "\"", play.screen);
			Assert.Contains("Select an Item to purchase", play.screen);
			play.run(APPLES_40);
			Assert.Contains("\"Connecting to \\nAndroid purchase server...\"", play.screen);
			play.run("wait 1");
			Assert.Contains("\"Transaction Error\"", play.screen);
			play.run(DONE);
			Assert.Contains("m_apple_buff_texture \"0\"", play.screen);
		}
	}

	[Fact]
	public void a_paid_purchase_gives_the_pack_as_stored_energy()
	{
		try
		{
			using (Play play = Play.past_tutorial())
			{
				play.run("wait 1", SHOP);
				// This is set after the shop opens and just before the pack is clicked, so only
				// this purchase is answered as paid.
				IABAndroid.next_purchase_paid = true;
				play.run(APPLES_40, "wait 1");
				Assert.Contains("\"You gain 40 apples!\"", play.screen);
				play.run(DONE);
				Assert.Contains("m_apple_buff_texture \"40\"", play.screen);
			}
		}
		finally { IABAndroid.next_purchase_paid = false; }
	}

	[Fact]
	public void the_offer_wall_opens_and_tap_points_past_the_first_total_become_stored_energy_on_resume()
	{
		try
		{
			// The first total the game hears of is only the baseline.
			TapjoyAndroid.tap_points = 20;
			using (Play play = Play.past_tutorial())
			{
				// The counter is static and other tests may already have opened the wall, so it is
				// read first rather than assumed to be 0.
				int shown = TapjoyAndroid.offer_walls_shown;
				play.run("wait 1", OFFERS);
				Assert.Equal(shown + 1, TapjoyAndroid.offer_walls_shown);
				Assert.Contains("m_apple_buff_texture \"0\"", play.screen);
				// The total goes from 20 to 30 while the game runs, so pause and resume should
				// credit 30 - 20 = 10.
				TapjoyAndroid.tap_points = 30;
				play.run("pause", "resume");
				Assert.Contains("m_apple_buff_texture \"10\"", play.screen);
				// Stopped with no save after that, the next start pays the same points no more.
				play.start();
				play.run("wait 1", DONE);
				Assert.Contains("m_apple_buff_texture \"10\"", play.screen);
			}
		}
		finally { TapjoyAndroid.tap_points = 0; }
	}

	[Fact]
	public void offline_the_shop_says_an_internet_connection_is_required_and_sells_nothing()
	{
		try
		{
			Application.internetReachability = NetworkReachability.NotReachable;
			using (Play play = Play.past_tutorial())
			{
				play.run("wait 1", SHOP, APPLES_40);
				Assert.Contains("\"Internet Connection\\nRequired\"", play.screen);
				Assert.DoesNotContain("Transaction Error", play.screen);
			}
		}
		finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
	}
}
