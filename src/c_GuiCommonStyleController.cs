/// <summary>
/// Holds the GUIStyle objects the GUI code draws with. Each public field starts as an empty new
/// GUIStyle, and because Unity serializes public GUIStyle fields on a MonoBehaviour, each style's
/// look comes from the values saved with the component, not from this code. Main does nothing.
/// </summary>
[System.Serializable()]
public class c_GuiCommonStyleController : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Left at default here: any look it has comes from the saved component data.
	/// </summary>
	public UnityEngine.GUIStyle emptystyle = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_menu_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_quitquestion_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_pausescreen_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_starsscreen_background = new UnityEngine.GUIStyle();
	/// <summary>
	/// Three separate styles for the three stars on the stars screen.
	/// </summary>
	public UnityEngine.GUIStyle new_starsscreen_star_1 = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_starsscreen_star_2 = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_starsscreen_star_3 = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_optionscreen_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_optionscreen_slide_back = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_optionscreen_slide_slider = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_optionscreen_checkbox_back = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_optionscreen_checkbox_check = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle pf_create_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle pf_list_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle pf_list_selection = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_briefscreen_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_briefscreen_portret_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_noticescreen_background = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle common_menu_back = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle mobile_realbattle_screennamepanel = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_background_mobile = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_background_pc = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_slider_pc = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_btn_slider_up = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_btn_slider_up_disable = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_btn_slider_down = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_btn_slider_down_disable = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_btn_slot_active = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle new_libraryscreen_btn_slot_unactive = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle mobile_realbattle_menu_btn = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle mobile_realbattle_menu_btn_disabled = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle common_menu_btn = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle common_menu_btn_disabled = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_left_back = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_center_back = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_right_back = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_selectme_mobile = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_selectme_pc = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_arrow_up = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_arrow_down = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_comics_1 = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle tutorial_comics_2 = new UnityEngine.GUIStyle();
	/// <summary>
	/// The four loader styles are separate objects, so the back, front, label and label shadow can
	/// each be styled independently.
	/// </summary>
	public UnityEngine.GUIStyle loader_backProgress = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle loader_frontProgress = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle loader_labelProgress = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle loader_labelProgressShadow = new UnityEngine.GUIStyle();
	/// <summary>
	/// The cursor is kept as a GUIStyle, not as a texture.
	/// </summary>
	public UnityEngine.GUIStyle _gameCursor = new UnityEngine.GUIStyle();
	/// <summary>
	/// The size, weight, alignment and colour in these names are not set by this code. They hold
	/// only if the saved styles set them.
	/// </summary>
	public UnityEngine.GUIStyle font_arial_14_bold_center = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_14_bold_center_s = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_14_bold_left = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_14_bold_left_s = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_14_bold_center_brown = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_14_bold_center_word_wrap = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_16_bold_center = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_16_bold_center_brown = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_16_bold_left = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_18_bold_left_word_wrap = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_24_bold_center = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_24_bold_center_s = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_24_bold_center_red = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_24_bold_center_word_wrap_midle = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle font_arial_30_modified_center = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle realbattle_card_slot = new UnityEngine.GUIStyle();
	public UnityEngine.GUIStyle realbattle_flag = new UnityEngine.GUIStyle();
	/// <summary>
	/// Empty entry point: the class has no behaviour of its own.
	/// </summary>
	public virtual void Main()
	{
		return;
	}
}
