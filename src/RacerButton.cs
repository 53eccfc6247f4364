/*
 * Draws one racer as a selectable tile with Unity's immediate-mode GUI, wrapping a BaseButton that
 * draws the toggle and reports clicks. init creates that BaseButton and must run before any other
 * method. setup_textures supplies the overlay art, and on_racer_button_ui is then called on each
 * GUI pass to draw the toggle with the name, energy and ability bars, next-race label and
 * speed-buff icon over it. Selection lives in m_selected: the toggle is drawn from it, but a click
 * shows only in the return value, so the caller sets the new state with change_selected.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RacerButton : ScriptableObject
{
	public RacerButton()
	{
		// Layout sizes are fixed design values, passed through
		// BaseHelperFunctions.compute_size_x/y once at construction.
		m_enabled = true;
		m_name_size_x = BaseHelperFunctions.compute_size_x(120);
		m_name_size_y = BaseHelperFunctions.compute_size_y(35);
		m_blur_size_x = BaseHelperFunctions.compute_size_x(64);
		m_blur_size_y = BaseHelperFunctions.compute_size_y(64);
		m_energy_label_size_x = BaseHelperFunctions.compute_size_x(100);
		m_energy_label_size_y = BaseHelperFunctions.compute_size_y(15);
		m_attribute_label_size_x = BaseHelperFunctions.compute_size_x(100);
		m_attribute_label_size_y = BaseHelperFunctions.compute_size_y(15);
		m_next_race_label_size_x = BaseHelperFunctions.compute_size_x(64);
		m_next_race_label_size_y = BaseHelperFunctions.compute_size_y(45);
		m_speed_buff_label_size_x = BaseHelperFunctions.compute_size_x(32);
		m_speed_buff_label_size_y = BaseHelperFunctions.compute_size_y(32);
	}

	private BaseButton m_racer_button;

	/// <summary>
	/// Mirrors the enabled state given to the wrapped button; on_racer_button_ui applies it to
	/// GUI.enabled.
	/// </summary>
	private bool m_enabled;

	private bool m_selected;

	private Texture m_background_texture;

	private Texture m_background_selected_texture;

	private Texture m_name_texture;

	private int m_name_start_x;

	private int m_name_start_y;

	private int m_name_size_x;

	private int m_name_size_y;

	private int m_blur_size_x;

	private int m_blur_size_y;

	private Texture m_energy_label_texture;

	private int m_energy_label_size_x;

	private int m_energy_label_size_y;

	private Texture m_attribute_label_texture;

	private int m_attribute_label_size_x;

	private int m_attribute_label_size_y;

	private Texture m_time_to_race_texture;

	private Texture m_ready_to_race_texture;

	private int m_next_race_label_size_x;

	private int m_next_race_label_size_y;

	private Texture m_speed_buff_texture;

	private int m_speed_buff_label_size_x;

	private int m_speed_buff_label_size_y;

	private Texture m_fill_energy_bar_texture;

	private Texture m_fill_ability_bar_texture;

	private Racer m_racer;

	public virtual void init(int start_x, int start_y, int end_x, int end_y, Racer racer)
	{
		m_racer_button = (BaseButton)ScriptableObject.CreateInstance("BaseButton");
		// racer must not be null: its base object is read here and again in update_racer.
		m_racer_button.init(start_x, start_y, end_x, end_y, racer.base_object());
		update_racer(racer);
	}

	public virtual void update_racer(Racer racer)
	{
		// Rebinds the wrapped button to the new racer's base object as well as its texture.
		// update_racer_button below swaps only the racer and the texture and keeps the old base
		// object.
		m_racer = racer;
		m_racer_button.change_base_object(racer.base_object());
		m_racer_button.change_all_textures(m_racer.racer_texture());
		m_racer_button.change_always_allow_click(true);
		m_racer_button.change_is_active(false);
	}

	public virtual void setup_textures(Texture name_texture, Texture energy_label_texture, Texture attribute_label_texture, Texture fill_energy_bar_texture, Texture fill_ability_bar_texture, Texture speed_buff_texture, Texture background_texture, Texture time_to_race_texture, Texture ready_to_race_texture, Texture background_selected)
	{
		m_name_texture = name_texture;
		m_energy_label_texture = energy_label_texture;
		m_attribute_label_texture = attribute_label_texture;
		m_fill_energy_bar_texture = fill_energy_bar_texture;
		m_fill_ability_bar_texture = fill_ability_bar_texture;
		m_speed_buff_texture = speed_buff_texture;
		m_background_texture = background_texture;
		m_time_to_race_texture = time_to_race_texture;
		m_ready_to_race_texture = ready_to_race_texture;
		m_background_selected_texture = background_selected;
	}

	public virtual void update_racer_button(Racer racer)
	{
		m_racer = racer;
		m_racer_button.change_all_textures(m_racer.racer_texture());
	}

	public virtual void update_base_racer_button()
	{
		m_racer_button.update_base_button();
	}

	public virtual void change_audio_source(AudioSource new_audio_source)
	{
		m_racer_button.change_audio_source(new_audio_source);
	}

	public virtual bool on_racer_button_ui(int time_to_next_race)
	{
		// A disabled button greys out its own controls; GUI.enabled is restored on either way out.
		GUI.enabled = m_enabled;
		GUIStyle on_gui_style = null;
		// The style is rebuilt on every call, so a texture set through change_bg_texture shows on
		// the next draw.
		on_gui_style = UIHelperFunctions.setup_mutable_button_style(m_background_texture, m_background_selected_texture);
		m_racer_button.change_button_style(on_gui_style);
		bool result = m_racer_button.on_base_toggle_ui(m_selected);
		on_gui_style = null;
		GUIStyle label_style = null;
		int x = checked(m_racer_button.start_x() + BaseHelperFunctions.compute_size_x(2));
		// Places the name near the top edge. If compute_size_y returned its input, start_y 100
		// gives 100 - 35 / 2 + 15 = 100 - 17 + 15 = 98, because the division truncates.
		int y = checked(m_racer_button.start_y() - m_name_size_y / 2 + BaseHelperFunctions.compute_size_y(15));
		if (m_name_texture)
		{
			label_style = UIHelperFunctions.setup_mutable_label_style(m_name_texture);
		}
		// An empty racer slot draws no name, but its toggle is still drawn.
		if (!m_racer.is_empty())
		{
			GUI.Label(new Rect(x, y, m_name_size_x, m_name_size_y), new GUIContent(m_racer.racer_name(), m_name_texture), label_style);
		}
		label_style = null;
		// A locked racer shows only the toggle and the name and returns false whatever the toggle
		// returned.
		if (!m_racer.base_object().is_locked())
		{
			x = checked(m_racer_button.start_x() + BaseHelperFunctions.compute_size_x(15));
			// The energy bar sits two attribute rows above the bottom edge, less a 2-unit gap, and
			// the ability bar fills the last row. Both row heights are 15 from the constructor, so
			// the bars stack without overlapping.
			y = checked(m_racer_button.end_y() - m_attribute_label_size_y * 2 - BaseHelperFunctions.compute_size_y(2));
			if (m_energy_label_texture && !m_racer.is_empty())
			{
				UIHelperFunctions.draw_percent_bar(x, y, m_energy_label_size_x, m_energy_label_size_y, m_racer.current_energy(), m_racer.max_energy(), m_energy_label_texture, m_fill_energy_bar_texture);
			}
			if (m_racer.has_ability())
			{
				x = checked(m_racer_button.start_x() + BaseHelperFunctions.compute_size_x(15));
				y = checked(m_racer_button.end_y() - m_attribute_label_size_y);
				UIHelperFunctions.draw_percent_bar(x, y, m_attribute_label_size_x, m_attribute_label_size_y, m_racer.ability_current_level(), m_racer.ability_max_level(), m_attribute_label_texture, m_fill_ability_bar_texture);
			}
			string text = string.Empty;
			// The label starts as a countdown on the time-to-race background. With no time left it
			// becomes the ready background for a filled slot, or a bare label for an empty one,
			// and in both of those cases the text stays empty.
			label_style = UIHelperFunctions.setup_mutable_label_style(m_time_to_race_texture, Color.white, TextAnchor.UpperCenter);
			if (time_to_next_race > 0)
			{
				text = BaseHelperFunctions.seconds_to_string(time_to_next_race);
			}
			else if (!m_racer.is_empty())
			{
				label_style = UIHelperFunctions.setup_mutable_label_style(m_ready_to_race_texture);
			}
			else
			{
				label_style = UIHelperFunctions.setup_mutable_label_style(null);
			}
			// Anchored to the bottom-right corner, inset 5 scaled units from both edges.
			int next_race_label_x = checked(checked(m_racer_button.end_x() - m_next_race_label_size_x) - BaseHelperFunctions.compute_size_x(5));
			int next_race_label_y = checked(m_racer_button.end_y() - m_next_race_label_size_y);
			next_race_label_y = checked(next_race_label_y - BaseHelperFunctions.compute_size_y(5));
			GUI.Label(new Rect(next_race_label_x, next_race_label_y, m_next_race_label_size_x, m_next_race_label_size_y), new GUIContent(text), label_style);
			if (m_racer.has_speed_buff() && m_speed_buff_texture)
			{
				// The speed-buff icon goes flush into the top-right corner.
				x = checked(m_racer_button.end_x() - m_speed_buff_label_size_x);
				y = m_racer_button.start_y();
				GUI.Label(new Rect(x, y, m_speed_buff_label_size_x, m_speed_buff_label_size_y), new GUIContent(m_speed_buff_texture), UIHelperFunctions.find_gui_style("default_label"));
			}
			GUI.enabled = true;
			return result;
		}
		GUI.enabled = true;
		return false;
	}

	public virtual BaseButton base_button()
	{
		return m_racer_button;
	}

	public virtual void change_bg_texture(Texture texture)
	{
		m_background_texture = texture;
	}

	public virtual void change_enabled(bool on_off)
	{
		// Both are set so the wrapped button and the GUI.enabled value used while drawing agree.
		m_racer_button.change_enabled(on_off);
		m_enabled = on_off;
	}

	public virtual bool selected()
	{
		return m_selected;
	}

	public virtual void change_selected(bool new_val)
	{
		m_selected = new_val;
	}

	public virtual void Main()
	{
	}
}
