/*
 * Provides static drawing helpers for Unity's immediate-mode GUI, built around two GUIStyle
 * objects looked up once from a skin. setup_game_skin must run first. After that, each
 * setup_mutable_* call rewrites the one shared label or button style and returns that same object,
 * so a caller has to draw with it before the next setup call changes it. The draw_* helpers use
 * the label style to paint textures, counts and bars. done_button keeps one lazily created,
 * pulsing button at the bottom centre. The big box pair opens and closes a clipped GUI group.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UIHelperFunctions : MonoBehaviour
{
	private static GUISkin m_game_skin;

	/// <summary>
	/// One style object rewritten by every setup_mutable_button_style call; it stays null until
	/// setup_game_skin finds it in the skin.
	/// </summary>
	private static GUIStyle m_mutable_button_style;

	/// <summary>
	/// One style object rewritten by every setup_mutable_label_style call, so every label drawn
	/// through it shares the same instance.
	/// </summary>
	private static GUIStyle m_mutable_label_style;

	/// <summary>
	/// Created on the first done_button call and reused afterwards, so every screen shares one done
	/// button and its state.
	/// </summary>
	private static BaseButton m_done_base_button;

	private static BaseObject m_done_base_object;

	public virtual void Main()
	{
	}

	/// <summary>
	/// Must run before any setup_mutable_* call; until then those calls log an error and return
	/// null.
	/// </summary>
	public static void setup_game_skin(GUISkin game_skin)
	{
		m_game_skin = game_skin;
		m_mutable_label_style = find_gui_style("mutable_label_style");
		m_mutable_button_style = find_gui_style("mutable_button_style");
	}

	/// <summary>
	/// Returns null with a logged error when no skin has been set or the skin object has been
	/// destroyed.
	/// </summary>
	public static GUIStyle find_gui_style(string style_name)
	{
		if (!m_game_skin)
		{
			Debug.LogError("game Skin not setup properly");
			return null;
		}
		return m_game_skin.GetStyle(style_name);
	}

	/// <summary>
	/// Overloads without a text colour default to black text, MiddleCenter and
	/// ImagePosition.TextOnly. Those taking a colour, from the one below onward, default to
	/// ImageLeft instead. Offsets default to zero.
	/// </summary>
	public static GUIStyle setup_mutable_label_style(Texture background_texture)
	{
		return setup_mutable_label_style(background_texture, Color.black, TextAnchor.MiddleCenter, ImagePosition.TextOnly, 0, 0);
	}

	public static GUIStyle setup_mutable_label_style(Texture background_texture, ImagePosition image_position)
	{
		return setup_mutable_label_style(background_texture, Color.black, TextAnchor.MiddleCenter, image_position, 0, 0);
	}

	public static GUIStyle setup_mutable_label_style(Texture background_texture, TextAnchor align, ImagePosition image_position)
	{
		return setup_mutable_label_style(background_texture, Color.black, align, image_position, 0, 0);
	}

	public static GUIStyle setup_mutable_label_style(Texture background_texture, TextAnchor align)
	{
		return setup_mutable_label_style(background_texture, Color.black, align, ImagePosition.TextOnly, 0, 0);
	}

	public static GUIStyle setup_mutable_label_style(Texture background_texture, TextAnchor align, int offset_x, int offset_y)
	{
		return setup_mutable_label_style(background_texture, Color.black, align, ImagePosition.TextOnly, offset_x, offset_y);
	}

	public static GUIStyle setup_mutable_label_style(Texture background_texture, Color text_color)
	{
		return setup_mutable_label_style(background_texture, text_color, TextAnchor.MiddleCenter, ImagePosition.ImageLeft, 0, 0);
	}

	public static GUIStyle setup_mutable_label_style(Texture background_texture, Color text_color, TextAnchor align)
	{
		return setup_mutable_label_style(background_texture, text_color, align, ImagePosition.ImageLeft, 0, 0);
	}

	public static GUIStyle setup_mutable_label_style(Texture background_texture, Color text_color, TextAnchor align, int offset_x, int offset_y)
	{
		return setup_mutable_label_style(background_texture, text_color, align, ImagePosition.ImageLeft, offset_x, offset_y);
	}

	/// <summary>
	/// The texture is cast with as, so any Texture that is not a Texture2D leaves the background
	/// null. Padding is zeroed and word wrap turned on every time, overriding what the skin
	/// defined.
	/// </summary>
	public static GUIStyle setup_mutable_label_style(Texture background_texture, Color text_color, TextAnchor align, ImagePosition image_position, int offset_x, int offset_y)
	{
		if (m_mutable_label_style == null)
		{
			Debug.LogError("m_mutable_label_style not setup properly");
			return null;
		}
		m_mutable_label_style.normal.background = background_texture as Texture2D;
		m_mutable_label_style.normal.textColor = text_color;
		m_mutable_label_style.alignment = align;
		m_mutable_label_style.imagePosition = image_position;
		m_mutable_label_style.contentOffset = new Vector2(offset_x, offset_y);
		m_mutable_label_style.wordWrap = true;
		m_mutable_label_style.padding.top = 0;
		m_mutable_label_style.padding.left = 0;
		m_mutable_label_style.padding.bottom = 0;
		m_mutable_label_style.padding.right = 0;
		return m_mutable_label_style;
	}

	/// <summary>
	/// The single-texture overloads reuse that texture for the pressed states. Unless given, text
	/// is black, aligned MiddleCenter, ImageOnly, with zero offset.
	/// </summary>
	public static GUIStyle setup_mutable_button_style(Texture background_texture)
	{
		return setup_mutable_button_style(background_texture, background_texture);
	}

	public static GUIStyle setup_mutable_button_style(Texture background_texture, Texture active_texture)
	{
		return setup_mutable_button_style(background_texture, active_texture, Color.black, TextAnchor.MiddleCenter, ImagePosition.ImageOnly, 0, 0);
	}

	public static GUIStyle setup_mutable_button_style(Texture background_texture, TextAnchor align, ImagePosition image_position)
	{
		return setup_mutable_button_style(background_texture, background_texture, Color.black, align, image_position, 0, 0);
	}

	public static GUIStyle setup_mutable_button_style(Texture background_texture, Color text_color, TextAnchor align)
	{
		return setup_mutable_button_style(background_texture, background_texture, text_color, align, ImagePosition.ImageOnly, 0, 0);
	}

	public static GUIStyle setup_mutable_button_style(Texture background_texture, Color text_color, TextAnchor align, ImagePosition image_position)
	{
		return setup_mutable_button_style(background_texture, background_texture, text_color, align, image_position, 0, 0);
	}

	public static GUIStyle setup_mutable_button_style(Texture background_texture, TextAnchor align, ImagePosition image_position, int offset_x, int offset_y)
	{
		return setup_mutable_button_style(background_texture, background_texture, Color.black, align, image_position, offset_x, offset_y);
	}

	/// <summary>
	/// Normal and hover show background_texture; active and every on-state show active_texture.
	/// Border and padding are zeroed so the texture fills the whole button rectangle.
	/// </summary>
	public static GUIStyle setup_mutable_button_style(Texture background_texture, Texture active_texture, Color text_color, TextAnchor align, ImagePosition image_position, int offset_x, int offset_y)
	{
		if (m_mutable_button_style == null)
		{
			Debug.LogError("mutable_button_style not setup properly");
			return null;
		}
		m_mutable_button_style.normal.background = background_texture as Texture2D;
		m_mutable_button_style.hover.background = background_texture as Texture2D;
		m_mutable_button_style.active.background = active_texture as Texture2D;
		m_mutable_button_style.onHover.background = active_texture as Texture2D;
		m_mutable_button_style.onActive.background = active_texture as Texture2D;
		m_mutable_button_style.onNormal.background = active_texture as Texture2D;
		m_mutable_button_style.onFocused.background = active_texture as Texture2D;
		m_mutable_button_style.alignment = align;
		m_mutable_button_style.imagePosition = image_position;
		m_mutable_button_style.normal.textColor = text_color;
		m_mutable_button_style.contentOffset = new Vector2(offset_x, offset_y);
		m_mutable_button_style.border.top = 0;
		m_mutable_button_style.border.left = 0;
		m_mutable_button_style.border.bottom = 0;
		m_mutable_button_style.border.right = 0;
		m_mutable_button_style.padding.top = 0;
		m_mutable_button_style.padding.left = 0;
		m_mutable_button_style.padding.bottom = 0;
		m_mutable_button_style.padding.right = 0;
		m_mutable_button_style.wordWrap = true;
		return m_mutable_button_style;
	}

	/// <summary>
	/// Gives done_button its height; the checked context makes any overflow throw.
	/// </summary>
	public static int done_button_height()
	{
		return checked(BaseHelperFunctions.compute_size_y(64));
	}

	/// <summary>
	/// Does nothing until done_button has created the shared button.
	/// </summary>
	public static void update_done_button()
	{
		if (m_done_base_button)
		{
			m_done_base_button.update_base_button();
		}
	}

	/// <summary>
	/// The button is compute_size_x(100) wide and done_button_height tall, centred horizontally. On
	/// a 1024-wide screen with a 200-wide button, start_x is (1024-200)/2 = 412. Without help text
	/// it sits compute_size_y(5) above the bottom edge.
	/// </summary>
	public static bool done_button(Texture done_texture, AudioSource done_sound, bool has_helptext)
	{
		checked
		{
			int size_x = BaseHelperFunctions.compute_size_x(100);
			int size_y = done_button_height();
			int start_x = (BaseHelperFunctions.resolution_x() - size_x) / 2;
			int start_y = BaseHelperFunctions.resolution_y() - size_y - BaseHelperFunctions.compute_size_y(5);
			// The shared object and button are created by type name on first use and kept in
			// static fields for later calls.
			if (m_done_base_object == null)
			{
				m_done_base_object = ScriptableObject.CreateInstance("BaseObject") as BaseObject;
				m_done_base_object.init();
			}
			if (m_done_base_button == null)
			{
				m_done_base_button = ScriptableObject.CreateInstance("BaseButton") as BaseButton;
				if (m_done_base_object)
				{
					m_done_base_button.init(start_x, start_y, start_x + size_x, start_y + size_y, m_done_base_object);
					m_done_base_button.change_pulsate(pulsate: true);
				}
			}
			if (m_done_base_button)
			{
				// With help text, the button's bottom sits MainUI.helptext_size_y above the screen
				// bottom instead of the small margin.
				if (has_helptext)
				{
					start_y = BaseHelperFunctions.resolution_y() - (MainUI.helptext_size_y() + size_y);
				}
				// The rectangle is set again on every call, so a resolution change or a switch of
				// help-text placement takes effect on the next GUI pass.
				m_done_base_button.init(start_x, start_y, start_x + size_x, start_y + size_y, m_done_base_object);
				m_done_base_button.change_pulsate(pulsate: true);
			}
			bool ret = false;
			if (m_done_base_button)
			{
				GUIStyle style = setup_mutable_button_style(done_texture);
				ret = m_done_base_button.on_base_button_ui(new GUIContent(string.Empty), style);
			}
			// The sound plays only on a reported press and only when a valid AudioSource was
			// given.
			if (ret && done_sound)
			{
				done_sound.Play();
			}
			return ret;
		}
	}

	/// <summary>
	/// Must be closed with end_big_box_group; inside the group, coordinates are relative to start_x
	/// and start_y. The texture is drawn offset_x wider on each side, and the group clips that
	/// overhang, so only its middle part shows.
	/// </summary>
	public static void begin_big_box_group(int start_x, int start_y, int size_x, int size_y, Texture box_texture)
	{
		checked
		{
			int spacer_x = BaseHelperFunctions.compute_size_either(10);
			int offset_x = BaseHelperFunctions.compute_size_x(50);
			int offset_y = BaseHelperFunctions.compute_size_y(0);
			GUI.BeginGroup(new Rect(start_x, start_y, size_x, size_y));
			GUI.DrawTexture(new Rect(0 - offset_x, 0 - offset_y, size_x + 2 * offset_x, size_y + 2 * offset_y), box_texture);
		}
	}

	public static void end_big_box_group()
	{
		GUI.EndGroup();
	}

	/// <summary>
	/// Shows up to three icons (horseshoe, energy, coin, in that order), each only for a positive
	/// amount; with none positive, nothing is drawn.
	/// </summary>
	public static void draw_reward(RewardGeneric reward, int center_x, int y, Texture horseshoe, Texture energy, Texture coin)
	{
		int size_utility = BaseHelperFunctions.compute_size_x(48);
		int spacer_x = BaseHelperFunctions.compute_size_x(4);
		GUIStyle style = null;
		int hit_count = 0;
		if (reward.m_amount_horseshoe > 0)
		{
			checked
			{
				hit_count++;
			}
		}
		if (reward.m_amount_energy > 0)
		{
			checked
			{
				hit_count++;
			}
		}
		if (reward.m_amount_coin > 0)
		{
			checked
			{
				hit_count++;
			}
		}
		if (hit_count <= 0)
		{
			return;
		}
		checked
		{
			int inc_x = size_utility + spacer_x;
			// The row is hit_count slots wide minus one trailing spacer, centred on center_x. With
			// 48-unit icons and a 4-unit spacer, two rewards give 2*52-4 = 100, so the group
			// starts at center_x-50.
			int size_x = hit_count * inc_x - spacer_x;
			int start_x = center_x - size_x / 2;
			GUI.BeginGroup(new Rect(start_x, y, size_x, size_utility));
			int start_texture_x = 0;
			int offset_x = BaseHelperFunctions.compute_size_x(0);
			int offset_y = BaseHelperFunctions.compute_size_y(4);
			if (reward.m_amount_horseshoe > 0)
			{
				style = setup_mutable_label_style(horseshoe, Color.black, TextAnchor.MiddleCenter, ImagePosition.TextOnly, offset_x, offset_y);
				GUI.Label(new Rect(start_texture_x, 0, size_utility, size_utility), string.Empty + reward.m_amount_horseshoe, style);
				start_texture_x += inc_x;
			}
			if (reward.m_amount_energy > 0)
			{
				style = setup_mutable_label_style(energy, Color.black, TextAnchor.MiddleCenter, ImagePosition.TextOnly, offset_x, offset_y);
				GUI.Label(new Rect(start_texture_x, 0, size_utility, size_utility), string.Empty + reward.m_amount_energy, style);
				start_texture_x += inc_x;
			}
			if (reward.m_amount_coin > 0)
			{
				// The coin uses the colour overload, which sets ImagePosition.ImageLeft rather
				// than the TextOnly used for the other two icons.
				style = setup_mutable_label_style(coin, Color.black, TextAnchor.MiddleCenter, offset_x, offset_y);
				GUI.Label(new Rect(start_texture_x, 0, size_utility, size_utility), string.Empty + reward.m_amount_coin, style);
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// Draws three layers in one rectangle: the background, a fill scaled by the fraction
	/// compute_percent returns, then a top-centred caption such as (30/120). The caption truncates
	/// both values to int in a checked cast, which throws OverflowException for values outside the
	/// int range.
	/// </summary>
	public static void draw_percent_bar(int start_x, int start_y, int size_x, int size_y, float current_value, float max_value, Texture background_texture, Texture fill_texture)
	{
		int val = checked((int)current_value);
		int max = checked((int)max_value);
		string text = "(" + val + "/" + max + ")";
		GUIStyle style = setup_mutable_label_style(background_texture);
		GUI.Label(new Rect(start_x, start_y, size_x, size_y), new GUIContent(string.Empty), style);
		float percent = MathHelper.compute_percent(current_value, max_value);
		style = setup_mutable_label_style(fill_texture);
		GUI.Label(new Rect(start_x, start_y, (float)size_x * percent, size_y), new GUIContent(string.Empty), style);
		// The caption has no background texture, so the fill drawn beneath it stays visible.
		style = setup_mutable_label_style(null, TextAnchor.UpperCenter, ImagePosition.TextOnly);
		GUI.Label(new Rect(start_x, start_y, size_x, size_y), new GUIContent(text), style);
	}

	public static void draw_ad_replacement(Texture replacement_texture)
	{
		GUIStyle style = setup_mutable_label_style(replacement_texture);
		// Covers the full screen width at the top of the screen, ad_size tall.
		GUI.Label(new Rect(0, 0, BaseHelperFunctions.resolution_x(), BaseHelperFunctions.ad_size()), new GUIContent(string.Empty), style);
	}

	public static void draw_background(Texture background_texture)
	{
		GUIStyle style = setup_mutable_label_style(background_texture);
		GUI.Label(new Rect(0, 0, BaseHelperFunctions.resolution_x(), BaseHelperFunctions.resolution_y()), new GUIContent(string.Empty), style);
	}

	/// <summary>
	/// Like draw_background but shifted 20 raw pixels down, not scaled through compute_size_y, and
	/// still full screen height, so its bottom 20 pixels fall below the screen.
	/// </summary>
	public static void draw_stats_background(Texture background_texture)
	{
		GUIStyle style = setup_mutable_label_style(background_texture);
		GUI.Label(new Rect(0, 20, BaseHelperFunctions.resolution_x(), BaseHelperFunctions.resolution_y()), new GUIContent(string.Empty), style);
	}

	/// <summary>
	/// Clears all four autorotation flags, so none of those orientations is turned on here.
	/// </summary>
	public static void turn_of_auto_orientation()
	{
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
	}

	public static bool use_hide_system()
	{
		return false;
	}
}
