/*
 * Small static math helpers: range tests, in-place clamping, safe percentages and random floats.
 * It also converts hours and minutes to seconds, builds ordinal suffixes, produces random
 * permutations and tests rectangle overlap.
 */
using UnityEngine;

[System.Serializable]
public class MathHelper : MonoBehaviour {
    private static float SECONDS_PER_MINUTE = 60;
    /// <summary>
    /// Static initializers run in textual order, so SECONDS_PER_MINUTE must stay declared above
    /// this line or the product would use 0.
    /// </summary>
    private static float SECONDS_PER_HOUR = SECONDS_PER_MINUTE * 60;

    public static bool within(int index, int min_var, int max_var)
    {
        // The range is half-open: within(5, 0, 5) is false.
        return (index >= min_var && index < max_var) ? true : false;
    }
    public static bool within_inclusive(int index, int min_var, int max_var)
    {
        return (index >= min_var && index <= max_var) ? true : false;
    }

    /// <summary>
    /// The value is passed by reference and clamped in place.
    /// </summary>
    public static void clamp_int(ref int value_to_clamp, int min_clamp, int max_clamp) {
        // Max is checked before min, so if min exceeds max the result is min: value 10 with min 5
        // and max 3 ends at 5.
        if (value_to_clamp > max_clamp)
            value_to_clamp = max_clamp;
        if (value_to_clamp < min_clamp)
            value_to_clamp = min_clamp;
    }
    public static float compute_percent(float current_value, float current_max) {
        float ret = 0;
        // A max of zero or less yields 0 rather than dividing.
        if (current_max > 0)
            ret = current_value / current_max;
        return ret;
    }

    public static float random_float(float min_value, float max_value) {
        float ret;
        // An empty or inverted range returns 0, not min_value.
        if (max_value <= min_value)
            ret = 0;
        else{
            float range = max_value - min_value;
            ret = (Random.value * range) + min_value;
        }
        return ret ;
    }

    public static float hours_to_seconds(float hours) {
        return hours * SECONDS_PER_HOUR;
    }

    public static float minutes_to_seconds(float minutes) {
        return minutes * SECONDS_PER_MINUTE;
    }

    public static string make_ordinal(int val) {
        int ones = val;
        // Values up to 20 use themselves, so 11, 12 and 13 get "th". Larger values use the last
        // digit, so 22 becomes "22nd".
        if (val > 20)
            ones = val % 10;

        if (ones == 1)
            return val + "st";
        else if (ones == 2)
            return val + "nd";
        else if (ones == 3)
            return val + "rd";
        else
            return val + "th";
    }


     //  http://en.wikipedia.org/wiki/Permutation
    public static int[] generate_random_permutation(int size) {
        UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
        for (int index = 0; index < size; ++index)
            arr.Push(index);
        return generate_random_permutation(arr);
    }

    /// <summary>
    /// Elements are removed from int_array as they are drawn, so the caller's array is empty
    /// afterwards. An empty input logs a warning and returns null.
    /// </summary>
    public static int[] generate_random_permutation(UnityScript.Lang.Array int_array) {
        if (int_array.length <= 0) {
            UnityEngine.Debug.LogWarning("generate_random_permutation called with length of zero");
            return null;
        }
        int[] return_array = new int[int_array.length];
        for(int count=0; count < return_array.Length; ++count ){
            // The integer Range excludes its upper bound, so every index of the shrinking array is
            // reachable and each element is taken exactly once.
            int random_index = Random.Range(0, int_array.length );
            return_array[count] = (int)int_array[ random_index ];
            int_array.RemoveAt(random_index);
        }
        return return_array ;
    }

    public static bool aabb_intersection(Rect A, Rect B)
    {
        float half_A_X = A.width/2;
        float half_B_X = B.width/2;
        float half_A_Y = A.height/2;
        float half_B_Y = B.height/2;
        // This compares the distance between centres with the sum of half-widths. The test is
        // strict, so rectangles at 0 and 10, each 10 wide, only touch and do not intersect.
        bool intersection = Mathf.Abs(A.x - B.x + half_A_X - half_B_X ) < half_A_X + half_B_X ;
        if (intersection) {
            intersection = Mathf.Abs(A.y - B.y + half_A_Y - half_B_Y) < half_A_Y + half_B_Y;
        }
        return intersection;
    }

    public virtual void Main(){}
}
