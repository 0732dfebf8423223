/*
 * Draws a set of full-screen windows with Unity's immediate-mode GUI (card library, profile list,
 * briefing pages, new card or enemy notices, pause menu) and switches between them. Other code
 * picks a window by sending c_GuiWindowController_command_SetInterface with a string through
 * Global.globalBus; that method stores the matching enum value, locks or unlocks the window
 * interface and pauses or resumes a running battle. OnGUI runs on every GUI event and calls the
 * draw method for the stored window. Each draw method handles its own clicks by writing into
 * Global fields and sending further bus messages. Nearly all shared state lives in Global; this
 * class keeps only the current window and the style components that Start finds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

/// <summary>
/// A MonoBehaviour whose draw methods read their GUIStyles from gstyle_common, so Start must have
/// filled that field before OnGUI draws any window.
/// </summary>
[Serializable]
public class c_GuiWindowController : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Decides which window OnGUI draws. The constructor sets it to None, so nothing is drawn until
    /// SetInterface picks another value.
    /// </summary>
    private WindowGameInterfaces currentInterface;
    /// <summary>
    /// Resolved in Start by the name of a scene object. The draw methods in this class take all
    /// their styles from gstyle_common.
    /// </summary>
    private c_GuiCommonStyleController gstyle_common;
    private c_GuiWindowStyleController gstyle_window;
    private c_GuiMessageStyleController gstyle_message;
    /// <summary>
    /// The initial None means no window is drawn and, because SetInterface has not run yet, no lock
    /// or pause is set.
    /// </summary>
    public c_GuiWindowController() { this.currentInterface = WindowGameInterfaces.None; }
    /// <summary>
    /// Clears Global.lockWindowInterface only after a 0.5 s wait, so the lock lasts that long after
    /// a window closes. As an iterator it does nothing unless it is started as a coroutine, which
    /// is how SetInterface runs it.
    /// </summary>
    public virtual IEnumerator c_GuiWindowController_command_unlockIFace() { yield return new UnityEngine.WaitForSeconds(0.5f); Global.lockWindowInterface = false; }
    /// <summary>
    /// Takes effect at once, unlike the delayed unlock.
    /// </summary>
    public virtual void c_GuiWindowController_command_lockIFace() { Global.lockWindowInterface = true; }
    public virtual void Start()
    {
        // Each lookup expects the named scene object to exist and to carry the component. If Find
        // returns null, the GetComponent call on it throws.
        gstyle_common = (c_GuiCommonStyleController)((UnityEngine.GameObject)UnityEngine.GameObject.Find("_gui_styles_common")).GetComponent(typeof(c_GuiCommonStyleController));
        gstyle_window = (c_GuiWindowStyleController)((UnityEngine.GameObject)UnityEngine.GameObject.Find("_gui_styles_window")).GetComponent(typeof(c_GuiWindowStyleController));
        gstyle_message = (c_GuiMessageStyleController)((UnityEngine.GameObject)UnityEngine.GameObject.Find("_gui_styles_message")).GetComponent(typeof(c_GuiMessageStyleController));
    }
    /// <summary>
    /// Entry point for window changes, usually reached through SendMessage with a string argument.
    /// A string matching no branch leaves currentInterface unchanged but still runs the opening
    /// branch below, so it locks the interface and may pause the battle.
    /// </summary>
    public virtual void c_GuiWindowController_command_SetInterface(string what)
    {
        c_GuiWindowController self = (c_GuiWindowController)this;
        if (what == "Rating") this.currentInterface = WindowGameInterfaces.Rating;
        else if (what == "Briefing") this.currentInterface = WindowGameInterfaces.Briefing;
        else if (what == "ProfileList") this.currentInterface = WindowGameInterfaces.ProfileList;
        else if (what == "Library")
        {
            Global._libraryTabsCurrent = "towers";
            // Opening the library always starts on the towers tab, with the deck scrolled to the
            // top and that tab's first card in the detail panel.
            self._firstSetCardSelected("towers");
            this.currentInterface = WindowGameInterfaces.Library;
        }
        else if (what == "NewCardsAndMobs") this.currentInterface = WindowGameInterfaces.NewCardsAndMobs;
        else if (what == "PauseMenu") this.currentInterface = WindowGameInterfaces.PauseMenu;
        else if (what == "None") this.currentInterface = WindowGameInterfaces.None;
        // This second test uses the same string as the first. "None" closes, and any other string
        // counts as opening a window.
        if (what == "None")
        {
            Global.isGUICommonDisableFace = false;
            // The unlock runs as a coroutine, so the lock is released half a second after this
            // call returns.
            this.StartCoroutine_Auto(this.c_GuiWindowController_command_unlockIFace());
            // Resumes only a pause that this controller set on opening, so a pause started by
            // other code stays in place.
            if (Global._isPausedByInterface)
            {
                Global._isPausedByInterface = false;
                Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
            }
        }
        else
        {
            Global.isGUICommonDisableFace = true;
            this.c_GuiWindowController_command_lockIFace();
            // Pauses only while a battle is running, and records that the pause came from a window
            // so that closing with "None" can undo exactly that pause.
            if (Global._isBattleGoingRightNow)
            {
                Global._isPausedByInterface = true;
                Global.globalBus.SendMessage("c_GameController_Base_command_setGamePauseInBattleMode");
            }
        }
    }
    /// <summary>
    /// Called by Unity on every GUI event. The disabled-state setup and restore around the window
    /// dispatch must stay paired, or GUI.enabled and GUI.color would leak into later drawing.
    /// </summary>
    public virtual void OnGUI()
    {
        c_GuiWindowController self = (c_GuiWindowController)this;
        // Orders this script's GUI against other OnGUI scripts; lower depth values are drawn on
        // top.
        UnityEngine.GUI.depth = 2;
        if (Global._isTutorialShowing)
        {
            UnityEngine.GUI.enabled = false;
            // Saves the colour in its own Global field so the matching restore after the dispatch
            // can put it back.
            Global.guiMessageDisableFaceColor = UnityEngine.GUI.color;
            UnityEngine.GUI.color = new UnityEngine.Color((float)1, (float)1, (float)1, (float)2);
        }
        if (Global.isGUIWindowDisableFace)
        {
            UnityEngine.GUI.enabled = false;
            // When both flags are set, the tutorial block saves the original colour first and this
            // block saves the tutorial's colour. The restores below run in reverse order, so the
            // original colour comes back last.
            Global.guiWindowDisableFaceColor = UnityEngine.GUI.color;
            UnityEngine.GUI.color = new UnityEngine.Color((float)1, (float)1, (float)1, (float)2);
        }
        WindowGameInterfaces iface = this.currentInterface;
        // Each window first darkens the screen with the backdrop and then draws its panel. None
        // and unmatched values draw nothing.
        if (iface == WindowGameInterfaces.Rating)
        {
            Global.setBlackSquareOnScreen();
            self.showRatingGraphicFace();
        }
        else if (iface == WindowGameInterfaces.Briefing)
        {
            Global.setBlackSquareOnScreen();
            self.showBriefingGraphicFace();
        }
        else if (iface == WindowGameInterfaces.ProfileList)
        {
            Global.setBlackSquareOnScreen();
            self.showProfileListGraphicFace();
        }
        else if (iface == WindowGameInterfaces.Library)
        {
            Global.setBlackSquareOnScreen();
            self.showLibraryGraphicFace();
        }
        else if (iface == WindowGameInterfaces.PauseMenu)
        {
            Global.setBlackSquareOnScreen();
            self.showPauseMenuGraphicFace();
        }
        else if (iface == WindowGameInterfaces.NewCardsAndMobs)
        {
            Global.setBlackSquareOnScreen();
            self.showNewCardsAndMobsGraphicFace();
        }
        // Restored before the tutorial state, mirroring the setup order above.
        if (Global.isGUIWindowDisableFace)
        {
            UnityEngine.GUI.color = Global.guiWindowDisableFaceColor;
            UnityEngine.GUI.enabled = true;
        }
        if (Global._isTutorialShowing)
        {
            UnityEngine.GUI.color = Global.guiMessageDisableFaceColor;
            UnityEngine.GUI.enabled = true;
        }
    }
    /// <summary>
    /// The Rating window draws nothing beyond the backdrop that OnGUI lays down.
    /// </summary>
    private void showRatingGraphicFace() {}
    /// <summary>
    /// Moves the deck scroll offset by voffset and clamps it to [-(height-293), 0], where 293 is
    /// the height of the visible deck area. For example, with height 555 the minimum is -262:
    /// offset -250 with step -15 gives -265, which clamps to -262, and offset -10 with step +15
    /// gives 5, which clamps to 0. An in-range sum is truncated to int, so -131.6 becomes -131.
    /// </summary>
    private void setLibraryDeckOffset(float voffset)
    {
        if (!(((float)Global._library_deck_offset_y + voffset) > 0) && !(((float)Global._library_deck_offset_y + voffset) < -((float)Global._library_deck_height - 293)))
        {
            Global._library_deck_offset_y = (int)(Global._library_deck_offset_y + voffset);
        }
        else
        {
            if (!(((float)Global._library_deck_offset_y + voffset) <= (float)0))
            {
                Global._library_deck_offset_y = (int)0;
            }
            else
            {
                if (!(((float)Global._library_deck_offset_y + voffset) >= -((float)Global._library_deck_height - 293)))
                {
                    Global._library_deck_offset_y = (int)(-((float)Global._library_deck_height - 293));
                }
            }
        }
    }
    /// <summary>
    /// Switches the library to a tab and shows its first card. It resets the scroll, the deck
    /// height and shopPAGE, looks up the first card key through _firstSelectorForLibrarySlots, and
    /// copies that card's name, description, mana and icon into the Global selection fields that
    /// the detail panel reads. The tab must be a key in _firstSelectorForLibrarySlots, and its
    /// first card a key in _fullCardsMapForLibrary.
    /// </summary>
    private void _firstSetCardSelected(string oneTab)
    {
        Global._libraryTabsCurrent = oneTab;
        Global._library_deck_offset_y = 0;
        // Starts the height at 1 so the next library draw rebuilds it from the new tab's cards,
        // since the draw loop only ever raises it.
        Global._library_deck_height = 1f;
        Global.shopPAGE = 0;
        object firstValue = Global._firstSelectorForLibrarySlots[((object)(oneTab))];
        // The map values are untyped, so each value is converted to string through the Boo runtime
        // before the cast.
        if (!(firstValue is string)) firstValue = RuntimeServices.Coerce(firstValue, typeof (string));
        string cname = (string)firstValue;
        object specsValue = Global._fullCardsMapForLibrary[((object)(cname))];
        if (!(specsValue is System.Collections.Hashtable)) specsValue = RuntimeServices.Coerce(specsValue, typeof (System.Collections.Hashtable));
        Hashtable oneCardSpecs = (Hashtable)specsValue;
        string icon = string.Empty;
        // Towers, traps and gains share one icon prefix. A tab outside these five leaves the
        // prefix empty. The same mapping is repeated in showLibraryGraphicFace and
        // _createOneNewMobOrCardInLevelForShow and must be kept in step.
        if (oneTab == "towers" || oneTab == "traps" || oneTab == "gains") icon = "towers_icons_mobile_";
        else if (oneTab == "spells") icon = "spells_icons_mobile_";
        else if (oneTab == "enemies") icon = "npc_icons_";
        Global._library_selected_cardname = cname;
        object nameValue = oneCardSpecs[((object)("name"))];
        if (!(nameValue is string)) nameValue = RuntimeServices.Coerce(nameValue, typeof (string));
        Global._library_selected_name = (string)nameValue;
        object descValue = oneCardSpecs[((object)("desc"))];
        if (!(descValue is string)) descValue = RuntimeServices.Coerce(descValue, typeof (string));
        Global._library_selected_desc = (string)descValue;
        // Enemies have no mana cost. The empty string is also what hides the mana label in the
        // detail panel.
        if (oneTab == "enemies") Global._library_selected_mana = string.Empty;
        else
        {
            object manaValue = oneCardSpecs[((object)("manacost"))];
            if (!(manaValue is string)) manaValue = RuntimeServices.Coerce(manaValue, typeof (string));
            Global._library_selected_mana = (string)manaValue;
        }
        // The icon key is the prefix plus the card key, so tab "spells" and card "abc" give
        // "spells_icons_mobile_abc".
        Global._library_selected_icon = icon + cname;
    }
    /// <summary>
    /// Draws the library inside an 856x550 group centred on the screen: a title panel, a row of tab
    /// buttons, a four-column card grid in a clipped, scrollable area, a detail panel for the
    /// selected card and a close button. Only non-mobile builds get the scrollbar and arrow
    /// buttons.
    /// </summary>
    private void showLibraryGraphicFace()
    {
        c_GuiWindowController self = (c_GuiWindowController)this;
        UnityEngine.Event evt = UnityEngine.Event.current;
        // On mouse events, stores the pointer's vertical screen position minus 11, clamped to the
        // scroll track. The track runs from 133 to 380 in group coordinates and the group top is
        // Screen.height/2-247, so at height 768 the range is [270, 517].
        if (evt.isMouse)
        {
            Global._mouseX_pos_for_library_slide_off = evt.mousePosition.y - 11;
            if (!((float)Global._mouseX_pos_for_library_slide_off <= (float)380 + UnityEngine.Screen.height / 2 - 247)) Global._mouseX_pos_for_library_slide_off = (int)380 + UnityEngine.Screen.height / 2 - 247;
            if (!((float)Global._mouseX_pos_for_library_slide_off >= (float)133 + UnityEngine.Screen.height / 2 - 247)) Global._mouseX_pos_for_library_slide_off = (int)133 + UnityEngine.Screen.height / 2 - 247;
        }
        // The title panel sits outside the main group, 5 px below the top of the screen.
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 160), (float)5, (float)453, (float)73));
        UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)453, (float)73), string.Empty, gstyle_common.mobile_realbattle_screennamepanel);
        UnityEngine.GUI.Label(new UnityEngine.Rect((float)0, (float)18, (float)453, (float)73), "ЭНЦИКЛОПЕДИЯ", gstyle_common.font_arial_30_modified_center);
        UnityEngine.GUI.EndGroup();
        // Centres the 856-wide group horizontally (width/2 - 428). All coordinates up to the
        // matching EndGroup are relative to this group.
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 428), (float)(UnityEngine.Screen.height / 2 - 247), (float)856, (float)550));
        // Mobile builds draw only a background here. With no scroll controls, nothing in this
        // method changes their deck offset.
        if (Global.isAndroidBuild || Global.isIPhoneBuild)
        {
            UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)856, (float)493), string.Empty, gstyle_common.new_libraryscreen_background_mobile);
        }
        else
        {
            UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)856, (float)493), string.Empty, gstyle_common.new_libraryscreen_background_pc);
            // Scroll thumb position: 133 - floor(222*offset/(height-293)). Offset 0 puts it at
            // 133, and the minimum offset puts it at 355, so the 25 px thumb ends at 380. For
            // example, height 555 and offset -131 give 133+111 = 244.
            UnityEngine.GUI.Box(new UnityEngine.Rect((float)521, (float)(133 - UnityEngine.Mathf.FloorToInt(222f * Global._library_deck_offset_y / ((float)Global._library_deck_height - 293f))), (float)22, (float)25), string.Empty, gstyle_common.new_libraryscreen_slider_pc);
            if (!((float)Global._library_deck_height <= 293f))
            {
                // An invisible RepeatButton covering the whole track. While it is held, each GUI
                // pass turns the stored pointer position into a target offset.
                if (UnityEngine.GUI.RepeatButton(new UnityEngine.Rect((float)521, (float)133, (float)22, (float)247), string.Empty, gstyle_common.emptystyle))
                {
                    // With pointer t pixels below the group top, this reduces to (133 -
                    // t)*(height-293)/222. At height 768, pointer 381 gives t = 244, and with deck
                    // height 555 the target is -111*262/222 = -131. Positions past 355 give
                    // targets below the minimum, which setLibraryDeckOffset clamps.
                    float new_li_y = (-114f + UnityEngine.Screen.height / 2f - Global._mouseX_pos_for_library_slide_off) * ((float)Global._library_deck_height - 293) / 222;
                    // The step is the target minus the current offset, so the offset lands on the
                    // target unless the clamp applies.
                    float _step = (Global._library_deck_offset_y - new_li_y) * -1;
                    self.setLibraryDeckOffset(_step);
                }
            }
            // The up arrow is active only after scrolling down. While held, it adds 15 px on each
            // GUI pass in which RepeatButton reports a press.
            if (Global._library_deck_offset_y < (int)0)
            {
                if (UnityEngine.GUI.RepeatButton(new UnityEngine.Rect((float)521, (float)109, (float)22, (float)23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_up)) self.setLibraryDeckOffset(15);
            }
            else
            {
                UnityEngine.GUI.Box(new UnityEngine.Rect((float)521, (float)109, (float)22, (float)23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_up_disable);
            }
            // -(height-294) is one more than the minimum offset, so the down arrow turns disabled
            // only at the bottom. With height 555 it is disabled at -262 and still active at -261.
            if (!(Global._library_deck_offset_y < -((float)Global._library_deck_height - 294)))
            {
                if (UnityEngine.GUI.RepeatButton(new UnityEngine.Rect((float)521, (float)381, (float)22, (float)23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_down)) self.setLibraryDeckOffset(-(int)15);
            }
            else
            {
                UnityEngine.GUI.Box(new UnityEngine.Rect((float)521, (float)381, (float)22, (float)23), string.Empty, gstyle_common.new_libraryscreen_btn_slider_down_disable);
            }
        }
        // Tab buttons sit 155 px apart starting at x 43, in the order of Global._libraryTabs.
        // Clicking one plays a sound and resets the library to that tab's first card.
        int i = (int)0;
        foreach (string k in Global._libraryTabs)
        {
            if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)(43 + i * 155), (float)20, (float)150, (float)60), string.Empty, Global._libraryTabsCurrent == k ? gstyle_common.new_libraryscreen_btn_slot_active : gstyle_common.new_libraryscreen_btn_slot_unactive))
            {
                Global._playUI("sound_ui_click");
                self._firstSetCardSelected(k);
            }
            // The tab caption is drawn 12 px below its button's top so that it sits over the
            // button.
            UnityEngine.Rect _r = new UnityEngine.Rect((float)(43 + i * 155), (float)32, (float)150, (float)60);
            object tabName = Global._libraryTabsNames[((object)(k))];
            if (!(tabName is string)) tabName = RuntimeServices.Coerce(tabName, typeof (string));
            Global.GUILabelStroke(_r, (string)tabName, gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
            i++;
        }
        // A 455x293 viewport clips the deck. The inner group is shifted by the scroll offsets, so
        // changing _library_deck_offset_y scrolls the cards.
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)62, (float)110, (float)455, (float)293));
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)Global._library_deck_offset_x, (float)Global._library_deck_offset_y, (float)455, (float)1000));
        int ii = (int)0;
        int jj = (int)0;
        string jjk;
        // Cards are laid out in the order of _fullCardsMapForLibraryArrayOrder. Only cards whose
        // libtype equals the current tab take a cell; ii is the column and jj the row.
        foreach (string cardKey in Global._fullCardsMapForLibraryArrayOrder)
        {
            object cardValue = Global._fullCardsMapForLibrary[((object)(cardKey))];
            if (!(cardValue is System.Collections.Hashtable)) cardValue = RuntimeServices.Coerce(cardValue, typeof (System.Collections.Hashtable));
            Hashtable cardSpec = (Hashtable)cardValue;
            if (RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)(Global._libraryTabsCurrent))))
            {
                // Cells have a 111 px pitch and hold 107 px tiles, offset 2 px from the left and 5
                // px from the top. For example, the sixth matching card has ii 1 and jj 1, so it
                // is placed at (113, 116).
                UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(2 + ii * 111), (float)(5 + jj * 111), (float)107, (float)107));
                jjk = string.Empty;
                if (RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)("towers"))) || RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)("traps"))) || RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)("gains"))))
                    jjk = "towers_icons_mobile_";
                else if (RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)("spells"))))
                    jjk = "spells_icons_mobile_";
                else if (RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)("enemies"))))
                    jjk = "npc_icons_";
                // The selected card is drawn with a "selected_mobile_" icon in place of its usual
                // prefixed icon.
                if (Global._library_selected_cardname == cardKey)
                {
                    UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)107, (float)107), string.Empty, Global.getCommonIconStyle((string)("selected_mobile_" + cardKey), (int)107));
                }
                else
                {
                    UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)107, (float)107), string.Empty, Global.getCommonIconStyle((string)(jjk + cardKey), (int)107));
                }
                // The mana cost is drawn in the bottom-right of the tile for every card type
                // except enemies.
                if (!RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)("enemies"))))
                {
                    UnityEngine.Rect _r = new UnityEngine.Rect((float)65, (float)76, (float)60, (float)25);
                    object manaValue = cardSpec[((object)("manacost"))];
                    if (!(manaValue is string)) manaValue = RuntimeServices.Coerce(manaValue, typeof (string));
                    Global.GUILabelStroke(_r, (string)manaValue, gstyle_common.font_arial_14_bold_left_s, gstyle_common.font_arial_14_bold_left);
                }
                // An invisible button over the whole tile, drawn after the tile art. A click fills
                // the same Global selection fields as _firstSetCardSelected. Because only cards of
                // the current tab reach this point, jjk gives the same prefix that tab would.
                if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)0, (float)107, (float)107), string.Empty, gstyle_common.emptystyle))
                {
                    Global._playUI("sound_ui_click");
                    Global._library_selected_cardname = cardKey;
                    object nameValue = cardSpec[((object)("name"))];
                    if (!(nameValue is string)) nameValue = RuntimeServices.Coerce(nameValue, typeof (string));
                    Global._library_selected_name = (string)nameValue;
                    object descValue = cardSpec[((object)("desc"))];
                    if (!(descValue is string)) descValue = RuntimeServices.Coerce(descValue, typeof (string));
                    Global._library_selected_desc = (string)descValue;
                    if (RuntimeServices.EqualityOperator(cardSpec[((object)("libtype"))], ((object)("enemies")))) Global._library_selected_mana = string.Empty;
                    else
                    {
                        object manaCost = cardSpec[((object)("manacost"))];
                        if (!(manaCost is string)) manaCost = RuntimeServices.Coerce(manaCost, typeof (string));
                        Global._library_selected_mana = (string)manaCost;
                    }
                    Global._library_selected_icon = jjk + cardKey;
                }
                UnityEngine.GUI.EndGroup();
                // Wraps after column 3, giving four columns. Cards one to four fill row 0 and the
                // fifth starts row 1.
                if (ii > 2)
                {
                    ii = (int)0;
                    jj++;
                }
                else ii++;
                // Raises the height to 5 + (jj+1)*111 after each card, where jj already points to
                // the next card's row. With 9 cards the ninth leaves ii 1 and jj 2, so the height
                // is 338 and the scroll range is 45. After 4 cards jj has moved to 1, so the
                // height is 227.
                if (!((float)Global._library_deck_height >= (float)5 + (jj + 1f) * 111)) Global._library_deck_height = (int)5 + (jj + 1f) * 111;
            }
        }
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.EndGroup();
        // The detail panel to the right of the grid stays empty until a card is selected and an
        // icon key is set.
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)552, (float)110, (float)245, (float)293));
        if (Global._library_selected_icon != string.Empty)
        {
            UnityEngine.GUI.Box(new UnityEngine.Rect((float)70, (float)40, (float)107, (float)107), string.Empty, Global.getCommonImgStyle(Global._library_selected_icon, (int)107, (int)107));
            // An empty mana string, as set for enemies, hides the mana label.
            if (Global._library_selected_mana != string.Empty) Global.GUILabelStroke(new UnityEngine.Rect((float)135, (float)116, (float)60, (float)25), Global._library_selected_mana, gstyle_common.font_arial_14_bold_left_s, gstyle_common.font_arial_14_bold_left);
            UnityEngine.GUI.Label(new UnityEngine.Rect((float)0, (float)10, (float)245, (float)30), Global._library_selected_name, gstyle_common.font_arial_16_bold_center);
            UnityEngine.GUI.Label(new UnityEngine.Rect((float)10, (float)160, (float)225, (float)150), Global._library_selected_desc, gstyle_common.font_arial_14_bold_center_word_wrap);
        }
        UnityEngine.GUI.EndGroup();
        // Closes by sending "None" through Global.globalBus, the same path other screens use, so
        // SetInterface also releases the lock and the pause.
        if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)355, (float)440, (float)146, (float)73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
        }
        // The caption is drawn 22 px below the button's top so that it sits over the button.
        Global.GUILabelStroke(new UnityEngine.Rect((float)355, (float)462, (float)146, (float)73), "Закрыть", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        UnityEngine.GUI.EndGroup();
    }

    /// <summary>
    /// Lists Global._profiles in rows 34 px apart and lets the player pick one. Picking stores the
    /// profile's num and name in Global. Below the list are rename and delete buttons, a
    /// create-or-load button and a cancel button; each acts through bus messages.
    /// </summary>
    private void showProfileListGraphicFace()
    {
         UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 218), (float)(UnityEngine.Screen.height / 2 - 235), (float)436, (float)470));
         UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)436, (float)470), string.Empty, gstyle_common.pf_list_background);
         Global.GUILabelStroke(new UnityEngine.Rect((float)0, (float)25, (float)436, (float)40), "ИГРОКИ", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);

         UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)60, (float)67, (float)310, (float)230));
         int i = (int)0;
         string profileName;
         foreach (Hashtable profileSpecs in Global._profiles)
         {

            // The selection highlight is 43 px tall and is drawn behind the name, for the row
            // whose num equals _selectedProfileNum.
            if (RuntimeServices.EqualityOperator(Global._selectedProfileNum, profileSpecs[((object)("num"))]))
                 UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)(i*34), (float)310, (float)43), string.Empty, gstyle_common.pf_list_selection);

             object nameValue = profileSpecs[((object)("name"))];

             if (!(nameValue is string)) nameValue = RuntimeServices.Coerce(nameValue, typeof (string));

             profileName = (string)nameValue;

             // A profile whose name is the literal "ccccccc" shows a fixed label in place of its
             // name.
             if (profileName == "ccccccc") profileName = "НОВЫЙ ИГРОК";

             Global.GUILabelStroke(new UnityEngine.Rect((float)0, (float)(10+i*34), (float)310, (float)34), profileName, gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);

             // An invisible button over the row, drawn after the label. It stores the row's num
             // and stores its name as empty when the name is the "ccccccc" literal, so an empty
             // selected name means no named profile is chosen.
             if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)0, (float)(i*34), (float)310, (float)34), string.Empty, gstyle_common.emptystyle))
             {
                   object numValue = profileSpecs[((object)("num"))];
                   if (!(numValue is string)) numValue = RuntimeServices.Coerce(numValue, typeof (string));
                   Global._selectedProfileNum = (string)numValue;

                   object selectedName = !RuntimeServices.EqualityOperator(profileSpecs[((object)("name"))], ((object)("ccccccc"))) ? profileSpecs[((object)("name"))] : string.Empty;
                   if (!(selectedName is string)) selectedName = RuntimeServices.Coerce(selectedName, typeof (string));
                   Global._selectedProfileName = (string)selectedName;
             }

             i++;
         }

         UnityEngine.GUI.EndGroup();

         // Rename and delete are active only for a profile with a real name; otherwise disabled
         // boxes are drawn in their place. The captions below are drawn in both cases.
         if (!(Global._selectedProfileName == "ccccccc") && !(Global._selectedProfileName == string.Empty))
         {
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(63, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
            {
               Global._playUI("sound_ui_click");
               // The condition above already excludes the "ccccccc" name, so this copies the
               // current name into the field that the rename message can use.
               Global._selectedProfileName_Copy = (!(Global._selectedProfileName == "ccccccc")) ? Global._selectedProfileName : string.Empty;
               Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ProfileRename");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(229, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
            {
               Global._playUI("sound_ui_click");
               Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "DeleteProfileAsk");
            }
         }
         else
         {
            UnityEngine.GUI.Box(new UnityEngine.Rect(63, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
            UnityEngine.GUI.Box(new UnityEngine.Rect(229, 280, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
         }

         Global.GUILabelStroke(new UnityEngine.Rect((float)63, (float)303, (float)146, (float)73), "Изменить", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
         Global.GUILabelStroke(new UnityEngine.Rect((float)229, (float)303, (float)146, (float)73), "Удалить", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);

         // With no named profile selected, this button opens profile creation; with one selected,
         // it loads that profile.
         if (UnityEngine.GUI.Button(new UnityEngine.Rect(63, 360, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
         {
            Global._playUI("sound_ui_click");
            /*Если новый игрок*/
            if (Global._selectedProfileName == "ccccccc" || Global._selectedProfileName == string.Empty)
            {
               // The selected name here is either "ccccccc" or empty, and both give an empty copy,
               // so creation starts from a blank name.
               Global._selectedProfileName_Copy = (!(Global._selectedProfileName == "ccccccc")) ? Global._selectedProfileName : string.Empty;
               Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ProfileCreate");
            }
            /*Если уже создавший*/
            else
            {
               // SendMessage runs each receiver synchronously, so the save finishes before the two
               // reads, and the window closes only after the selected profile has been marked as
               // loaded and read back.
               Global._selectedProfileNumLoaded = Global._selectedProfileNum;
               Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
               Global.globalBus.SendMessage("_readProfiles");
               Global.globalBus.SendMessage("_read_ProfilesDatas");
               Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
            }
         }

         // The caption follows the same named-profile test as the button's action.
         if (!(Global._selectedProfileName == "ccccccc") && !(Global._selectedProfileName == string.Empty))
             Global.GUILabelStroke(new UnityEngine.Rect((float)63, (float)383, (float)146, (float)73), "Выбрать", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
         else
             Global.GUILabelStroke(new UnityEngine.Rect((float)63, (float)383, (float)146, (float)73), "Создать", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);

         // Closes without changing which profile is loaded.
         if (UnityEngine.GUI.Button(new UnityEngine.Rect(229, 360, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
         {
            Global._playUI("sound_ui_click");
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
         }
         Global.GUILabelStroke(new UnityEngine.Rect((float)229, (float)383, (float)146, (float)73), "Отмена", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);

         UnityEngine.GUI.EndGroup();
    }

    /// <summary>
    /// Shows one page of Global._briefingDescriptionArray, chosen by
    /// _briefingDescriptionArrayIndex. A page is either one full image or a portrait beside text.
    /// "Next" advances through the pages; after the last page it either starts the credits or loads
    /// the battle.
    /// </summary>
    private void showBriefingGraphicFace()
    {
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 325), (float)(UnityEngine.Screen.height / 2 - 212), (float)650, (float)450));
        UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)650, (float)424), string.Empty, gstyle_common.new_briefscreen_background);

        // When the character field holds "img", the text field is used as the image key for a
        // 575x378 picture.
        if (Global._briefingDescription_CHARIMG == "img")
            UnityEngine.GUI.Box(new UnityEngine.Rect((float)(37), (float)(14), (float)(575), (float)(378)), string.Empty, Global.getCommonImgStyle(Global._briefingDescription_TEXT, 575, 378));
        else
        {
            UnityEngine.GUI.Box(new UnityEngine.Rect((float)46, (float)102, (float)155, (float)181), string.Empty, gstyle_common.new_briefscreen_portret_background);
            UnityEngine.GUI.Box(new UnityEngine.Rect((float)57, (float)111, (float)135, (float)161), string.Empty, Global.getCommonImgStyle(Global._briefingDescription_CHARIMG, 135, 161));
            UnityEngine.GUI.Label(new UnityEngine.Rect((float)210, (float)40, (float)390, (float)320), (string)Global._briefingDescription_TEXT, gstyle_common.font_arial_18_bold_left_word_wrap);
        }

        if (UnityEngine.GUI.Button(new UnityEngine.Rect(250, 369, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");
            // Advances while a later page exists. With three pages, indices 0 and 1 advance and a
            // press on index 2 goes to the else branch.
            if (Global._briefingDescriptionArrayIndex < Global._briefingDescriptionArray.length - 1)
            {
                Global._briefingDescriptionArrayIndex++;

                // Page entries are Hashtables with "charachter" and "description" keys, which are
                // copied into the fields drawn above.
                object charValue = (Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex] as System.Collections.Hashtable)[((object)("charachter"))];
                if (!(charValue is string)) charValue = RuntimeServices.Coerce(charValue, typeof (string));
                Global._briefingDescription_CHARIMG = (string)charValue;

                object textValue = (Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex] as System.Collections.Hashtable)[((object)("description"))];
                if (!(textValue is string)) textValue = RuntimeServices.Coerce(textValue, typeof (string));
                Global._briefingDescription_TEXT = (string)textValue;
            }
            else
            {
                // At user level 30 and above, the last page starts the credits, beginning 10 px
                // above the bottom of the screen, and clears the window and message layers.
                if (Global._userLevel >= (int)30)
                {
                    Global._creditRotatorY = (float)UnityEngine.Screen.height - 10;
                    Global._is_CreditRotating = true;

                    Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Credits");
                }
                else
                {
                    // Below level 30, all three GUI layers are cleared before the battle loads.
                    // Levels are keyed by the current level number as a string, so level 5 looks
                    // up "5" and sends that entry's "map" value.
                    Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
                    Global.globalBus.SendMessage("c_GameController_Battle_command_LoadBattleLevel", (Global._gameLevels[((object)(Global._userCurrentLevel.ToString()))] as System.Collections.Hashtable)[((object)("map"))]);
                }
            }
        }

        Global.GUILabelStroke(new UnityEngine.Rect((float)250, (float)391, (float)146, (float)73), "Далее", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        UnityEngine.GUI.EndGroup();
    }

    /// <summary>
    /// Takes one card key off Global._noticeCardsAndMobs and copies that card's name, description,
    /// mana cost, enemy flag and icon key into the _currentNoticeCardOrMob fields that the notice
    /// window draws. An empty list leaves those fields as they were. Each popped key must exist in
    /// _fullCardsMapForLibrary.
    /// </summary>
    public virtual void _createOneNewMobOrCardInLevelForShow()
    {
        if (Global._noticeCardsAndMobs.length > 0)
        {
            object popped = Global._noticeCardsAndMobs.Pop();
            if (!(popped is string)) popped = RuntimeServices.Coerce(popped, typeof (string));
            Global._currentNoticeCardOrMob_cname = (string)popped;

            object nameValue = (Global._fullCardsMapForLibrary[((object)(Global._currentNoticeCardOrMob_cname))] as System.Collections.Hashtable)[((object)("name"))];
            if (!(nameValue is string)) nameValue = RuntimeServices.Coerce(nameValue, typeof (string));
            Global._currentNoticeCardOrMob_name = (string)nameValue;

            object descValue = (Global._fullCardsMapForLibrary[((object)(Global._currentNoticeCardOrMob_cname))] as System.Collections.Hashtable)[((object)("desc"))];
            if (!(descValue is string)) descValue = RuntimeServices.Coerce(descValue, typeof (string));
            Global._currentNoticeCardOrMob_desc = (string)descValue;

            object manaValue = (Global._fullCardsMapForLibrary[((object)(Global._currentNoticeCardOrMob_cname))] as System.Collections.Hashtable)[((object)("manacost"))];
            if (!(manaValue is string)) manaValue = RuntimeServices.Coerce(manaValue, typeof (string));
            Global._currentNoticeCardOrMob_manacost = (string)manaValue;
            // The enemy flag decides both the notice header and whether a mana cost is shown.
            Global._currentNoticeCardOrMob_is_mob = RuntimeServices.EqualityOperator((Global._fullCardsMapForLibrary[((object)(Global._currentNoticeCardOrMob_cname))] as System.Collections.Hashtable)[((object)("libtype"))], ((object)("enemies")));
            string icon = string.Empty;

            object libtypeValue = (Global._fullCardsMapForLibrary[((object)(Global._currentNoticeCardOrMob_cname))] as System.Collections.Hashtable)[((object)("libtype"))];
            if (!(libtypeValue is string)) libtypeValue = RuntimeServices.Coerce(libtypeValue, typeof (string));
            string libtype = (string)libtypeValue;

            // The same prefix mapping as the library, here chosen by the card's own libtype.
            if (libtype == "towers" || libtype == "traps" || libtype == "gains") icon = "towers_icons_mobile_";
            else if (libtype == "spells") icon = "spells_icons_mobile_";
            else if (libtype == "enemies") icon = "npc_icons_";
            Global._currentNoticeCardOrMob_iconame = icon + Global._currentNoticeCardOrMob_cname;
        }
    }
    /// <summary>
    /// Draws a 489x408 notice for one new card or enemy: a header chosen by the enemy flag, the
    /// name, the icon, the mana cost for cards only, and the description. "Next" either shows the
    /// next queued notice or closes the window, and at user level 0 it also starts the tutorial.
    /// </summary>
    private void showNewCardsAndMobsGraphicFace()
    {
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 244), (float)(UnityEngine.Screen.height / 2 - 214), (float)489, (float)408));
        UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)489, (float)408), string.Empty, gstyle_common.new_noticescreen_background);

        if (Global._currentNoticeCardOrMob_is_mob)
            UnityEngine.GUI.Label(new UnityEngine.Rect((float)0, (float)40, (float)489, (float)30), "ВАС АТАКУЕТ НОВЫЙ ВРАГ!", gstyle_common.font_arial_16_bold_center_brown);
        else
            UnityEngine.GUI.Label(new UnityEngine.Rect((float)0, (float)40, (float)489, (float)30), "ВЫ ОТКРЫЛИ НОВУЮ КАРТУ!", gstyle_common.font_arial_16_bold_center_brown);

        UnityEngine.GUI.Label(new UnityEngine.Rect((float)0, (float)65, (float)489, (float)40), (string)Global._currentNoticeCardOrMob_name, gstyle_common.font_arial_24_bold_center_red);

        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)190, (float)100, (float)107, (float)107));
        UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)107, (float)107), string.Empty, Global.getCommonIconStyle(Global._currentNoticeCardOrMob_iconame, (int)107));
        // Enemies get no mana label, matching the library tiles.
        if (!Global._currentNoticeCardOrMob_is_mob) Global.GUILabelStroke(new UnityEngine.Rect((float)65, (float)76, (float)60, (float)25), Global._currentNoticeCardOrMob_manacost, gstyle_common.font_arial_14_bold_left_s, gstyle_common.font_arial_14_bold_left);
        UnityEngine.GUI.EndGroup();

        UnityEngine.GUI.Label(new UnityEngine.Rect((float)40, (float)210, (float)409, (float)120), Global._currentNoticeCardOrMob_desc, gstyle_common.font_arial_14_bold_center_brown);

        if (UnityEngine.GUI.Button(new UnityEngine.Rect((float)171, (float)280, (float)146, (float)73), string.Empty, gstyle_common.mobile_realbattle_menu_btn))
        {
            Global._playUI("sound_ui_click");

            // While notices remain queued, "Next" refills the same fields and the window stays
            // open on the next item.
            if (Global._noticeCardsAndMobs.length > 0)
                _createOneNewMobOrCardInLevelForShow();
            else
            {
                // Closes before any tutorial is requested, so SetInterface releases its lock and
                // pause first.
                Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
                // Only at user level 0. The Hashtable keys isSelect, selectPos, tutorialPos, text
                // and callBack are handed to c_GuiMessageController_command_ShowTutorial. The
                // highlight y is Screen.height/2 - 182, which is 202 at height 768.
                if (Global._userLevel == (int)0)
                {
                    Hashtable tutorial = new Hashtable();
                    tutorial.Add("isSelect", true);
                    tutorial.Add("selectPos", new UnityEngine.Vector2((float)(68), (float)(UnityEngine.Screen.height / 2 - 265 + 83)));
                    tutorial.Add("tutorialPos", "bottom");
                    tutorial.Add("text", "Нажмите на карточку, чтобы добавить её в колоду!");
                    // When the first tutorial step completes, this callback sends each
                    // "managenerator" entry of _battleDeckWithAllCards to SetBattleCard, then
                    // decides whether a second step is needed.
                    tutorial.Add("callBack", (CompilerGenerated.rf)delegate()
                    {
                        foreach (Hashtable one in Global._battleDeckWithAllCards)
                        {
                            if (RuntimeServices.EqualityOperator(one[((object)("type"))], ((object)("managenerator"))))
                            {
                                Global.globalBus.SendMessage("c_GameController_Battle_command_SetBattleCard", (System.Collections.Hashtable)one);
                            }
                        }

                        // If the battle deck already holds a "lodgemunchkins" card, the return
                        // leaves the callback and the second step is skipped.
                        foreach (Hashtable one in Global._battleDeck)
                        {
                            if (RuntimeServices.EqualityOperator(one[((object)("type"))], ((object)("lodgemunchkins"))))
                            {
                                return;
                            }
                        }
                        // The second step highlights x 343 at the same height. Its callback asks
                        // the battle controller to place the tutorial tower into the deck.
                        Hashtable nextTutorial = new Hashtable();
                        nextTutorial.Add("isSelect", true);
                        nextTutorial.Add("selectPos", new UnityEngine.Vector2((float)(343), (float)(UnityEngine.Screen.height / 2 - 265 + 83 + 0)));
                        nextTutorial.Add("tutorialPos", "bottom");
                        nextTutorial.Add("text", "Нажмите на карточку, чтобы добавить её в колоду!");
                        nextTutorial.Add("callBack", (CompilerGenerated.rf)delegate()
                        {
                            Global.globalBus.SendMessage("c_GameController_Battle_command_letsetTowerToDeckFromTutorial");
                        });
                        Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", nextTutorial);
                    });
                    Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", tutorial);
                }
            }
        }

        Global.GUILabelStroke(new UnityEngine.Rect((float)171, (float)303, (float)146, (float)73), "Далее", gstyle_common.font_arial_24_bold_center_s, gstyle_common.font_arial_24_bold_center);
        UnityEngine.GUI.EndGroup();
    }

    /// <summary>
    /// Draws a 302x246 pause menu centred on the screen with Continue, a disabled Settings entry
    /// and Main menu.
    /// </summary>
    private void showPauseMenuGraphicFace()
    {
        UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 151), (float)(UnityEngine.Screen.height / 2 - 123), (float)302, (float)246));

        UnityEngine.GUI.Box(new UnityEngine.Rect((float)0, (float)0, (float)302, (float)246), string.Empty, gstyle_common.common_menu_back);

        if (UnityEngine.GUI.Button(new UnityEngine.Rect(81, 64, 140, 37), string.Empty, gstyle_common.common_menu_btn))
        {
            Global._playUI("sound_ui_click");
            // Continue closes through SetInterface, which resumes the battle if opening this
            // window paused it.
            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
        }
        Global.GUILabelStroke(new UnityEngine.Rect((float)81, (float)74, (float)140, 37), "Continue", gstyle_common.font_arial_14_bold_center_s, gstyle_common.font_arial_14_bold_center);

        // Settings is drawn as a disabled box with no click handling.
        UnityEngine.GUI.Box(new UnityEngine.Rect((float)81, (float)102, (float)140, 37), string.Empty, gstyle_common.common_menu_btn_disabled);
        Global.GUILabelStroke(new UnityEngine.Rect((float)81, (float)112, (float)140, 37), "Settings", gstyle_common.font_arial_14_bold_center_s, gstyle_common.font_arial_14_bold_center);

        if (UnityEngine.GUI.Button(new UnityEngine.Rect(81, 140, 140, 37), string.Empty, gstyle_common.common_menu_btn))
        {
            Global._playUI("sound_ui_click");
            // Closes the battle first, then this window, then switches the common GUI to its
            // "Base" screen, each as a synchronous bus message.
            Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");

            Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
            Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
        }
        Global.GUILabelStroke(new UnityEngine.Rect((float)81, (float)150, (float)140, 37), "Main menu", gstyle_common.font_arial_14_bold_center_s, gstyle_common.font_arial_14_bold_center);

        UnityEngine.GUI.EndGroup();
    }
    public virtual void Main() {}
}
