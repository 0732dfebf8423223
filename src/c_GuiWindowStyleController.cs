/*
 * Holds Unity IMGUI GUIStyle values as public fields of a MonoBehaviour, so Unity serializes them
 * and they can be set in the Inspector or read by other scripts. The class does no drawing itself,
 * and Main is empty.
 */
using System;
using UnityEngine;
using pumpkin.script;
using pumpkin.events;
using pumpkin.tasks;
using pumpkin.text;
using pumpkin.display;
using pumpkin.physics;
using pumpkin.io;

[Serializable]
public class c_GuiWindowStyleController : MonoBehaviour
{
    /// <summary>
    /// Each field is initialized inline, so a default GUIStyle exists instead of null even when
    /// nothing is assigned.
    /// </summary>
    public GUIStyle emptystyle = new GUIStyle();
    public GUIStyle shop_btn_buy = new GUIStyle();
    public GUIStyle shop_btn_close = new GUIStyle();
    public GUIStyle shop_btn_page_left = new GUIStyle();
    public GUIStyle shop_btn_page_left_disabled = new GUIStyle();
    public GUIStyle shop_btn_page_right = new GUIStyle();
    public GUIStyle shop_btn_page_right_disabled = new GUIStyle();
    public GUIStyle shop_tab_active = new GUIStyle();
    public GUIStyle shop_tab_inactive = new GUIStyle();
    public GUIStyle shop_cardbought_back = new GUIStyle();
    public GUIStyle shop_background = new GUIStyle();
    public GUIStyle shop_element = new GUIStyle();

    public virtual void Main()
    {
    }
}
