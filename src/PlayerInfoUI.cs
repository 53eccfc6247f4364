/*
 * Draws the player strip at the top of the screen: a level badge with the level number, an XP bar
 * filled in proportion to progress with a "(current/needed)" caption, and the coin count on a bank
 * plate. The constructor works out the horizontal layout once from the resolution, centering a
 * strip 312 units wide. init must run before drawing, because on_player_info_ui reads every
 * texture through the stored assets object. The tutorial manager can take over the strip after the
 * ad replacement is drawn. update_player_info_ui advances the coin lerper each frame, while the
 * coin label reads the player's current coin count directly.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerInfoUI : ScriptableObject
{
    /// <summary>
    /// Height of one strip row, computed once for the whole class; the static accessor
    /// player_info_size_y exposes it to other layout code.
    /// </summary>
    private static int m_player_info_size_y = BaseHelperFunctions.compute_size_y(32);
    private PlayerInfoUIAssets m_assets;
    private AmountLerper m_total_coin_amount_lerper;

    private int m_real_state_size_x = BaseHelperFunctions.compute_size_x(312);
    private int m_start_x;
    private int m_level_size;
    private int m_level_y_off;

    private int m_xp_label_size_x;
    private int m_xp_label_start_x;
    private int m_bank_label_size_x;
    private int m_bank_label_start_x;
    private Texture m_xp_label_texture;

    private Texture m_fill_bar_texture;

    private int m_xp_bar_off_x;
    private int m_xp_bar_off_y;
    private int m_xp_bar_size_x;
    private int m_xp_bar_size_y;

    public PlayerInfoUI()
    {
        // Centers the strip horizontally, e.g. a 480-wide resolution and a 312-wide strip give
        // (480 - 312) / 2 = 84.
        m_start_x = (BaseHelperFunctions.resolution_x() - m_real_state_size_x) / 2;
        m_level_size = BaseHelperFunctions.compute_size_either(48);
        // The badge is taller than the row, so this offset is negative and the badge overhangs it;
        // with unscaled sizes (32 - 48) / 2 = -8.
        m_level_y_off = (m_player_info_size_y - m_level_size) / 2;

        m_xp_label_size_x = BaseHelperFunctions.compute_size_x(192);
        // The XP frame starts 15 units before the badge's right edge, so the bar tucks under the
        // badge.
        m_xp_label_start_x = m_start_x + m_level_size - BaseHelperFunctions.compute_size_x(15);
        m_bank_label_size_x = BaseHelperFunctions.compute_size_x(128);
        // The bank plate starts 12 units before the XP frame ends, so the two overlap slightly.
        m_bank_label_start_x = m_xp_label_start_x + m_xp_label_size_x + BaseHelperFunctions.compute_size_x(-12);

        m_xp_bar_off_x = BaseHelperFunctions.compute_size_x(9);
        m_xp_bar_off_y = BaseHelperFunctions.compute_size_y(5);
        // The fill area is inset on both sides of the frame; if scaling leaves values unchanged,
        // 192 - 2 * 9 = 174.
        m_xp_bar_size_x = m_xp_label_size_x - 2 * m_xp_bar_off_x;
        m_xp_bar_size_y = m_player_info_size_y - 2 * m_xp_bar_off_y;
    }

    public virtual void init(PlayerInfoUIAssets player_info_assets, Player the_player)
    {
        // With null assets nothing is stored and no lerper is created, so the update and draw
        // calls depend on this init having received real assets.
        if (player_info_assets == null) { return; }

        m_assets = player_info_assets;
        m_xp_label_texture = m_assets.m_xp_label_texture;
        m_fill_bar_texture = m_assets.m_fill_bar_texture;

        // The lerper starts from the player's coin count at init time and is advanced only by
        // update_player_info_ui.
        m_total_coin_amount_lerper = ScriptableObject.CreateInstance("AmountLerper") as AmountLerper;
        m_total_coin_amount_lerper.init(the_player.current_coin());
    }

    public virtual void update_player_info_ui(Player the_player)
    {
        m_total_coin_amount_lerper.update_amount_lerper();
    }

    public static float player_info_size_y() { return m_player_info_size_y; }

    public virtual void on_player_info_ui(Player the_player, Racer the_racer, LeagueMgr league_mgr, Game game_logic, TutorialMgr tutorial_mgr)
    {
        UIHelperFunctions.draw_ad_replacement(m_assets.m_ad_replacement_background);

        // When the tutorial handles this pass, only the ad replacement stays on screen and the
        // strip is skipped.
        if(tutorial_mgr.handle_on_player_info(game_logic)) return;


        int player_info_start_y = (int)(BaseHelperFunctions.ad_size() + BaseHelperFunctions.compute_size_y(5));
        int font_size_y = BaseHelperFunctions.compute_size_y(00);

        float current_xp = the_player.current_xp();
        float xp_to_next = the_player.xp_to_next();
        // Returning here keeps the fill computation below from dividing by zero or a negative
        // amount.
        if(xp_to_next <= 0) { return; }

        // Fill width in pixels, truncated to int; e.g. 30 of 120 XP on a 174-wide bar gives 30 *
        // 174 / 120 = 43.5, drawn as 43.
        int xp_fill_bar = (int)(current_xp * m_xp_bar_size_x / xp_to_next);
        string xp_str = "(" + Mathf.Floor(current_xp) + "/" + xp_to_next + ")";

        GUI.DrawTexture(new Rect(m_xp_label_start_x, player_info_start_y, m_xp_label_size_x, m_player_info_size_y),
                        m_assets.m_xp_label_texture);
        // The fill sits inside the frame at the bar offsets, and only its width changes with
        // progress.
        GUI.DrawTexture(new Rect(m_xp_label_start_x + m_xp_bar_off_x, player_info_start_y + m_xp_bar_off_y, xp_fill_bar, m_xp_bar_size_y),
                        m_assets.m_fill_bar_texture);
        GUIStyle label_style = UIHelperFunctions.setup_mutable_label_style(null, TextAnchor.MiddleCenter, 0, font_size_y);
        GUI.Label(new Rect(m_xp_label_start_x, player_info_start_y, m_xp_label_size_x, m_player_info_size_y), new GUIContent(xp_str), label_style);

        GUIStyle level_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_level_texture, TextAnchor.MiddleCenter, 0, font_size_y);
        // Zeroing the border makes the badge texture stretch as one piece instead of keeping fixed
        // edge slices.
        level_style.border.left = 0;
        level_style.border.right = 0;
        level_style.border.top = 0;
        level_style.border.bottom = 0;

        // The badge is a square of m_level_size placed at the strip's left edge, with the level
        // number centered on it.
        GUI.Label(new Rect(m_start_x, player_info_start_y + m_level_y_off, m_level_size, m_level_size), new GUIContent("" + the_player.current_level()), level_style);


        GUIStyle bank_style = UIHelperFunctions.setup_mutable_label_style(m_assets.m_bank_texture, TextAnchor.MiddleRight, BaseHelperFunctions.compute_size_x(-30), font_size_y);
        GUI.Label(new Rect(m_bank_label_start_x, player_info_start_y, m_bank_label_size_x, m_player_info_size_y), new GUIContent("" + the_player.current_coin()), bank_style);
    }
}
