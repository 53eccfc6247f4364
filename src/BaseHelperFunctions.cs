/*
 * Static helpers shared by the UI. They cover reading the screen size and scaling values laid out
 * for a 320x480 screen to the real one. They also format second counts as clock text, save the
 * logoff moment to PlayerPrefs and supply a fixed pink color. None of them need an instance.
 */
using UnityEngine;
using System;
using System.Globalization;

[System.Serializable]
public class BaseHelperFunctions : MonoBehaviour {
    /// <summary>
    /// These are captured once, at class initialization, while resolution_x and resolution_y read
    /// Screen afresh on each call.
    /// </summary>
    private static int m_resolution_x = Screen.width;
    private static int m_resolution_y = Screen.height;

    private static Color m_pink_color = new Color(198/255f, 67/255f, 255/255f);


    public static int resolution_x() {
        return Screen.width;
    } 
    public static int resolution_y() {
        return Screen.height;
    }

    public static void log_off_time() {
        // The invariant culture keeps the stored format the same across device locales. The date
        // and time come from two separate reads of the clock.
        PlayerPrefs.SetString("last_logoff_date", DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
        PlayerPrefs.SetString("last_logoff_time", DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
    }

    //should be 40x40 on the 320x480 for iphone..
    public static float ad_size() {
        return Screen.height / 11.45f;
    }

    //scale a value from the 320x480 reference resolution to the screen
    public static int compute_size_x(int value_x){
        // Example: a screen 640 wide gives ratio 2, so 16 becomes 32; results truncate toward
        // zero.
        float WIDTH = 320.0f;
        float float_value_x = (float)value_x;
        float float_true_width = (float)resolution_x();
        float ratio = float_true_width/WIDTH;
        return (int)(float_value_x * ratio);
    }
    public static int compute_size_y(int value_y){
        float HEIGHT = 480.0f;
        float float_value_y = (float)value_y; 
        float float_true_height = (float)resolution_y();
        float ratio = float_true_height/HEIGHT;
        return (int)(float_value_y * ratio);
    }
    public static int compute_size_either(int value){
       // Only the width ratio is used, so sizes meant to be square stay square on screens of any
       // aspect ratio.
       return compute_size_x(value);
    }

    public static string seconds_to_string(int input_seconds)
    {
        if (input_seconds <= 0)
            return "00:00";

        // Example: 3725 gives 5 seconds and 62 minutes, hence 1 hour, and minutes wrap to 2,
        // producing "1:02:05". Hours are not padded, and 59 gives "00:59".
        int seconds_remaining = input_seconds % 60;
        int minutes_remaining = input_seconds / 60;
        int hour_remaining = minutes_remaining / 60;
        if( hour_remaining > 0)
            minutes_remaining = minutes_remaining % 60 ;
       
        //add hour if needed..
        string result_string = null ;
        if( hour_remaining > 0) 
            result_string += string.Empty+hour_remaining + ":" ;

        //if in minutes...
        if (minutes_remaining < 10)
            result_string += "0" + minutes_remaining + ":";
        else
            result_string += string.Empty+minutes_remaining + ":";

        ///now print out the seconds..
        if (seconds_remaining < 10)
            result_string += "0" + seconds_remaining;
        else
            result_string += string.Empty + seconds_remaining;

        return result_string;
    }

    public static Color pink_color() {
        return m_pink_color;
    }

    public virtual void Main(){}
}
