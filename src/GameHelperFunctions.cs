/*
 * Supplies racer names in two ways: built from the word lists through RacingHelperFunctions, or
 * drawn at random from a fixed list. The lists are static, so every caller shares the same data.
 */
using UnityEngine;

[System.Serializable]
public class GameHelperFunctions : MonoBehaviour {
    static string[] m_name_strings_0 = { string.Empty, string.Empty, string.Empty };
    static string[] m_name_strings_1 = { "Coin", "Cookie", "Awesome", "Repo", "Timonium", "Gray", "Purple", "Old", "Puro", "Terminator", "Double", "Triple" };
    static string[] m_name_strings_2 = { "Dozer", "Slayer", "Mobile", "Fight", "Sauce", "Light", "Rainbow", "Snake", "Robot", "Comet", "Dasher" };
	
	/// <summary>
	/// Fixed pool for find_random_racer_name; each draw is independent, so the same name can come
	/// back on later calls.
	/// </summary>
	static	string[] m_racer_names = new string[]{ "Mad as Heck", "Qwerty", "Fine Luggage", "Dustmaker", "Mostly Harmless", "Walking Blues", "Oceancracker", "Disco Bandit", "Gaussian Blur",
	"Punky Bruiser", "Thistledown", "Scratchy Throat", "Dayman", "Guyute", "Almond Soy", "Moss Fernwick", "Rise and Shine", "Orbital Decay", "Distant Cousin", "Yesterdays Bread", 
	"Rank and Mile", "Pink Lemon", "Unity Bug", "Orange You Sorry", "House Blend", "Big Bad Bird", "Cantalever", "Yer Darn Tootin", "Meniscus", "Traglar", "Enderbean", "Whomping Willow",
	"Jayne", "Futureproof", "HonLeaver", "Courtroom Trotter", "Banana Leaf", "Don't Be Alarmed", "Tectonic Ideal", "Coffee Breakdown", "Coin Dozer", "Cookie Dozer", "Crack of Dawn", "Octoberfest Best",
	"Twilight Pro", "Artichoke Maniac", "Deathstar", "Origami Shoe", "Wrong Trousers", "Double Rainbow", "Triple Rainbow", "Hide Ya Husband"
	}; 
	
    public static string generate_racer_name( ) {
        return RacingHelperFunctions.generate_racer_name(m_name_strings_0, m_name_strings_1, m_name_strings_2);
    }
	
	public static string find_random_racer_name( ){
		// Unity's integer Random.Range excludes its upper bound, so the index runs from 0 to
		// Length - 1.
		int random_index = UnityEngine.Random.Range(0, m_racer_names.Length);
		if( MathHelper.within( random_index, 0, m_racer_names.Length ) ){
			return m_racer_names[random_index];
		}else{
			// Returned only when MathHelper.within rejects the drawn index.
			return "Fallback";
		}
	}
}
