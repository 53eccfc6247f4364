/*
 * Draws a racer template as a shop tile: a BaseButton toggle with the template's texture. Over it
 * go the display name, a full energy bar, the ability bar at its starting level, the buy price
 * with a coin icon, and an unlock-level badge once change_is_level_locked has set it. init builds
 * a fresh BaseObject for the wrapped button and must succeed before drawing. Given no template it
 * logs an error and returns, leaving the button unset, so later calls that use it fail. As in
 * RacerButton, selection is held here and applied by the caller through change_selected.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RacerTemplateButton : ScriptableObject
{
	public RacerTemplateButton()
	{
	}

	private BaseButton m_racer_template_button;

	private bool m_center_racer_name;

	private int m_start_x;

	private int m_start_y;

	private int m_size_x;

	private int m_size_y;

	private RacerTemplate m_racer_template;

	private BaseObject m_base_object;

	private bool m_is_level_locked;

	private bool m_selected;

	private Texture m_racer_name_texture;

	private Texture m_energy_texture;

	private Texture m_energy_fill_texture;

	private Texture m_ability_texture;

	private Texture m_ability_fill_texture;

	private Texture m_price_texture;

	private Texture m_coin_texture;

	private Texture m_level_lock_bg_texture;

	private Texture m_racer_background;

	private Texture m_selected_racer_background;

	public virtual void init(int start_x, int start_y, int end_x, int end_y, RacerTemplate racer_template, Texture racer_name_texture, Texture energy_texture, Texture energy_fill_texture, Texture ability_texture, Texture ability_fill_texture, Texture price_texture, Texture coin_texture, Texture level_lock_bg_texture, Texture racer_background, Texture selected_racer_background)
	{
		if (!racer_template)
		{
			Debug.LogError("Invalid racer template passed into RacerTemplateButton");
			return;
		}
		m_start_x = start_x;
		m_start_y = start_y;
		// Size comes from the corners, so end coordinates below the start give a negative width or
		// height.
		m_size_x = checked(end_x - start_x);
		m_size_y = checked(end_y - start_y);
		m_racer_name_texture = racer_name_texture;
		m_energy_texture = energy_texture;
		m_energy_fill_texture = energy_fill_texture;
		m_ability_texture = ability_texture;
		m_ability_fill_texture = ability_fill_texture;
		m_price_texture = price_texture;
		m_coin_texture = coin_texture;
		m_level_lock_bg_texture = level_lock_bg_texture;
		m_selected_racer_background = selected_racer_background;
		m_racer_background = racer_background;
		m_base_object = (BaseObject)ScriptableObject.CreateInstance("BaseObject");
		// The BaseObject is created here instead of being taken from the template, so each tile
		// has its own.
		m_base_object.init(false, false, true, string.Empty, string.Empty);
		m_racer_template = racer_template;
		m_racer_template_button = (BaseButton)ScriptableObject.CreateInstance("BaseButton");
		m_racer_template_button.init(start_x, start_y, end_x, end_y, m_base_object);
		m_racer_template_button.change_all_textures(m_racer_template.texture());
		m_racer_template_button.change_always_allow_click(true);
		m_center_racer_name = false;
	}

	public virtual void update_racer_template_button()
	{
		m_racer_template_button.update_base_button();
	}

	public virtual bool on_racer_template_button_ui()
	{
		GUIStyle on_gui_style = null;
		on_gui_style = UIHelperFunctions.setup_mutable_button_style(m_racer_background, m_selected_racer_background);
		m_racer_template_button.change_button_style(on_gui_style);
		bool result = m_racer_template_button.on_base_toggle_ui(m_selected);
		on_gui_style = null;
		int name_size_x = BaseHelperFunctions.compute_size_x(130);
		int name_size_y = BaseHelperFunctions.compute_size_y(30);
		int name_start_x = checked(m_start_x + BaseHelperFunctions.compute_size_x(5));
		int name_start_y = m_start_y;
		// When centered, the name starts at m_start_x + m_size_x / 2 - name_size_x / 2; otherwise
		// it is inset 5 scaled units from the left.
		if (m_center_racer_name)
		{
			name_start_x = checked(m_start_x + m_size_x / 2 - name_size_x / 2);
		}
		on_gui_style = UIHelperFunctions.setup_mutable_label_style(m_racer_name_texture);
		GUI.Label(new Rect(name_start_x, name_start_y, name_size_x, name_size_y), new GUIContent(m_racer_template.m_display_name), on_gui_style);
		int bar_size_y = BaseHelperFunctions.compute_size_y(15);
		int bar_size_x = BaseHelperFunctions.compute_size_x(100);
		int bar_gap_y = BaseHelperFunctions.compute_size_y(2);
		int bar_start_x = m_start_x;
		// The two bars fill the bottom-left. If compute_size_y returned its input, a tile 100 high
		// puts the energy bar at m_start_y + 68 and, after the 17-unit step below, the ability bar
		// at + 85, ending flush with the bottom.
		int bar_start_y = checked(m_start_y + m_size_y - (bar_size_y * 2 + bar_gap_y));
		if (m_energy_texture && m_energy_fill_texture)
		{
			// Current and maximum are both m_max_energy, so this bar always draws full.
			UIHelperFunctions.draw_percent_bar(bar_start_x, bar_start_y, bar_size_x, bar_size_y, m_racer_template.m_max_energy, m_racer_template.m_max_energy, m_energy_texture, m_energy_fill_texture);
		}
		// The row is stepped even when the energy bar is skipped, so the ability bar stays in the
		// same place.
		bar_start_y = checked(bar_start_y + (bar_size_y + bar_gap_y));
		// Templates with no ability levels draw no ability bar.
		if (m_racer_template.m_ability_max_level > 0 && m_ability_texture)
		{
			UIHelperFunctions.draw_percent_bar(bar_start_x, bar_start_y, bar_size_x, bar_size_y, m_racer_template.m_ability_starting_level, m_racer_template.m_ability_max_level, m_ability_texture, m_ability_fill_texture);
		}
		// A cost of 0 or less shows no price.
		if (m_racer_template.m_buy_cost > 0)
		{
			int price_margin = BaseHelperFunctions.compute_size_y(25);
			int price_size_x = BaseHelperFunctions.compute_size_x(64);
			int price_size_y = BaseHelperFunctions.compute_size_y(40);
			int price_start_x = checked(checked(m_start_x + m_size_x) - (price_size_x + price_margin));
			int price_start_y = checked(m_start_y + m_size_y - (price_size_y + price_margin));
			string text = RuntimeServices.op_Addition(string.Empty, m_racer_template.m_buy_cost);
			int price_inset_x = BaseHelperFunctions.compute_size_x(2);
			// The price background is drawn first. The coin icon, left-aligned, and the cost text,
			// right-aligned, are then drawn as two labels over the same rect, inset by
			// price_inset_x on each side.
			GUI.DrawTexture(new Rect(price_start_x, price_start_y, price_size_x, price_size_y), m_price_texture);
			on_gui_style = UIHelperFunctions.setup_mutable_label_style(m_price_texture, TextAnchor.MiddleLeft, ImagePosition.ImageLeft);
			GUI.Label(checked(new Rect(price_start_x + price_inset_x, price_start_y, price_size_x - 2 * price_inset_x, price_size_y)), new GUIContent(m_coin_texture), on_gui_style);
			on_gui_style = UIHelperFunctions.setup_mutable_label_style(null, TextAnchor.MiddleRight);
			GUI.Label(checked(new Rect(price_start_x + price_inset_x, price_start_y, price_size_x - 2 * price_inset_x, price_size_y)), new GUIContent(text), on_gui_style);
		}
		int level_lock_size_x = BaseHelperFunctions.compute_size_x(90);
		int level_lock_size_y = BaseHelperFunctions.compute_size_y(34);
		// The lock badge covers the bottom-right corner and appears only while the flag is set;
		// nothing here works it out from the player's level.
		if (m_is_level_locked)
		{
			on_gui_style = UIHelperFunctions.setup_mutable_label_style(m_level_lock_bg_texture, Color.white);
			GUI.Label(checked(new Rect(m_start_x + m_size_x - level_lock_size_x, m_start_y + m_size_y - level_lock_size_y, level_lock_size_x, level_lock_size_y)), new GUIContent(RuntimeServices.op_Addition("Unlocks at level ", m_racer_template.m_unlock_level)), on_gui_style);
		}
		return result;
	}

	public virtual RacerTemplate racer_template()
	{
		// A missing or destroyed template gives null with a warning instead of the stale
		// reference.
		if (!m_racer_template)
		{
			Debug.LogWarning("Invalid racer template!");
			return null;
		}
		return m_racer_template;
	}

	public virtual BaseObject base_object()
	{
		return m_racer_template_button.base_object();
	}

	public virtual void change_audio_source(AudioSource new_audio_source)
	{
		m_racer_template_button.change_audio_source(new_audio_source);
	}

	public virtual Rect draw_rect()
	{
		// Built from the corners given to init; nothing here moves the tile afterwards.
		return new Rect(m_start_x, m_start_y, m_size_x, m_size_y);
	}

	public virtual void change_is_level_locked(bool is_level_locked)
	{
		m_is_level_locked = is_level_locked;
	}

	public virtual bool selected()
	{
		return m_selected;
	}

	public virtual void change_selected(bool new_val)
	{
		m_selected = new_val;
	}

	public virtual void change_center_racer_name(bool center)
	{
		m_center_racer_name = center;
	}

	public virtual void Main()
	{
	}
}
