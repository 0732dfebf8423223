/*
 * Draws the game's modal message layer with IMGUI. This covers the pause, win, loss, star rating,
 * options, comics, profile and error dialogs, plus a centred battle banner, a loading bar and a
 * tutorial overlay with its pointing arrow and clickable mana drops. Other objects switch the
 * active face by sending c_GuiMessageController_command_SetInterface over Global.globalBus with a
 * string name; that method stores an enum in currentInterface and sets the shared Global lock and
 * disable flags, and OnGUI draws whatever currentInterface names on every GUI pass. Dialog buttons
 * act by posting further bus messages and writing Global fields, so volumes, profiles, mission
 * progress and tutorial timers live in Global rather than here. A tutorial is armed by
 * c_GuiMessageController_command_ShowTutorial, drawn by _renderTutorial above the dialogs, and
 * ended by a click, a build flag or a timer, each of which runs the stored callback and unpauses
 * the game.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class c_GuiMessageController : MonoBehaviour {

	/// <summary>
	/// The face OnGUI draws on each pass; only SetInterface changes it, and None draws no dialog,
	/// leaving just the tutorial and cursor layers.
	/// </summary>
	private MessageGameInterfaces currentInterface = MessageGameInterfaces.None;

	//Гуи стили
	private c_GuiCommonStyleController gstyle_common;
	private c_GuiWindowStyleController gstyle_window;
	/// <summary>
	/// Filled in Start; read only by getTextureByMsgType to pick the battle banner images.
	/// </summary>
	private c_GuiMessageStyleController gstyle_message;

	/// <summary>
	/// Bus message name sent when the corrupted-file dialog's OK button is pressed; an empty string
	/// means no follow-up message is sent.
	/// </summary>
	private string _functionAfterCorruptedFile = string.Empty;

	/// <summary>
	/// Set by ShowTutorial when the manualArrow key is present; the manual arrow is drawn at
	/// _tutorial_manualArrowPos whether or not a select target is shown.
	/// </summary>
	private bool _tutorial_isManualArrow = false;
	private Vector2 _tutorial_manualArrowPos = new Vector2(0, 0);

	/// <summary>
	/// When true, the automatic arrow beside the select target is not drawn; the target itself
	/// still works.
	/// </summary>
	private bool _tutorial_noArrow = false;
	/// <summary>
	/// When true, the select target is drawn with an empty style and sized from
	/// _tutorial_invisibleSelectRect; only that rect's width and height are used, while the
	/// position still comes from _tutorial_selectPos.
	/// </summary>
	private bool _tutorial_invisibleSelect = false;
	/// <summary>
	/// Hides the text strip only; the select target, arrows and completion checks still run.
	/// </summary>
	private bool _tutorial_isTutorialNotVisible = false;
	private Rect _tutorial_invisibleSelectRect = new Rect();
	/// <summary>
	/// When true and no select target is shown, the tutorial ends as soon as
	/// Global._isTutorialBuildHasSet becomes true.
	/// </summary>
	private bool _tutorial_needSetBuild = false;
	/// <summary>
	/// When true, a clickable target is drawn at _tutorial_selectPos (screen pixels, top-left
	/// corner), and clicking it ends the tutorial.
	/// </summary>
	private bool _tutorial_isSelect = false;
	private Vector2 _tutorial_selectPos = new Vector2();
	private string _tutorial_text = string.Empty;
	/// <summary>
	/// Y offset of the 73-pixel text strip, computed once in ShowTutorial from Screen.height.
	/// </summary>
	private int _tutorial_textPos = 0;
	/// <summary>
	/// Invoked once by whichever of the three completion paths in _renderTutorial closes the
	/// tutorial.
	/// </summary>
	private ICallable _tutorial_callBack = null;
	
	private bool _isTutorialTimerAutoNextByTimer = false;

	/// <summary>
	/// Wraps a parameterless System.Action as a Boo ICallable, so C# lambdas and callables from
	/// script code can share the _tutorial_callBack field; Call ignores its arguments and always
	/// returns null.
	/// </summary>
	private class TutorialCallback : ICallable {
		private System.Action _action;

		public TutorialCallback(System.Action action){
			_action = action;
		}

		public object Call(object[] args){
			_action();
			return null;
		}
	}
	

	/// <summary>
	/// Clears the shared message lock half a second after it is started instead of at once. It
	/// fires even if lockIFace has been called in the meantime, leaving the lock cleared.
	/// </summary>
	public virtual IEnumerator c_GuiMessageController_command_unlockIFace(){
		yield return new WaitForSeconds(0.5f);
		Global.lockMessageInterface = false;
	}

	/// <summary>
	/// Sets the lock immediately, with no delay.
	/// </summary>
	public virtual void c_GuiMessageController_command_lockIFace(){
		Global.lockMessageInterface = true;
	}
	
	/// <summary>
	/// Looks up the three shared style components by scene object name; every draw method reads
	/// them, so these objects must exist when Start runs.
	/// </summary>
	public virtual void Start()
	{
		gstyle_common = (c_GuiCommonStyleController)(GameObject.Find("_gui_styles_common")
			.GetComponent(typeof(c_GuiCommonStyleController)));
		gstyle_window = (c_GuiWindowStyleController)(GameObject.Find("_gui_styles_window")
			.GetComponent(typeof(c_GuiWindowStyleController)));
		gstyle_message = (c_GuiMessageStyleController)(GameObject.Find("_gui_styles_message")
			.GetComponent(typeof(c_GuiMessageStyleController)));
	}
	
	/// <summary>
	/// Switches the face by name in five steps. Closing with None first releases locks if a profile
	/// dialog or the banner is being left. The name is then matched and stored, and every face
	/// except PauseMessage and ComlicatedLoader is also recorded in Global._messageFaceBeforePause.
	/// Unless the result is the banner or a profile dialog, the disable flags are cleared and
	/// unlocks are issued. None then resets and returns. Any other face relocks everything except
	/// the banner. An unknown name leaves currentInterface unchanged but still runs the unlock and
	/// lock steps on the old value.
	/// </summary>
	public virtual void c_GuiMessageController_command_SetInterface(string what){

		if(what == "None")
		{
			// Runs before currentInterface is reset further down, so it tests the face being
			// closed. Closing a profile dialog re-enables only the window layer and leaves
			// Global.isGUICommonDisableFace as it was.
			if(currentInterface == MessageGameInterfaces.DeleteProfileAsk || 
				currentInterface == MessageGameInterfaces.TellExistingProfileAbout || 
				currentInterface == MessageGameInterfaces.ProfileCreate || 
				currentInterface == MessageGameInterfaces.ProfileRename )
			{
				Global.isGUIWindowDisableFace = false;
				StartCoroutine(this.c_GuiMessageController_command_unlockIFace());
				Global.globalBus.SendMessage("c_GuiWindowController_command_unlockIFace");
			}
			else if (currentInterface == MessageGameInterfaces.BattleMessage)
			{
				// Leaving the battle banner re-enables both the window and the common layer.
				Global.isGUIWindowDisableFace = false;
				Global.isGUICommonDisableFace = false;
				StartCoroutine(this.c_GuiMessageController_command_unlockIFace());
				Global.globalBus.SendMessage("c_GuiWindowController_command_unlockIFace");
			}
		}
		
		if(what == "ComlicatedLoader")
		{
			currentInterface = MessageGameInterfaces.ComlicatedLoader;
			// Gives the loader a random starting progress; Random.Range with two int arguments
			// excludes the upper bound, so the value is 10 to 39.
			Global._progressComplicatedLoader = Mathf.FloorToInt(UnityEngine.Random.Range(10, 40));
		}

		if(what == "PauseMessage")
		{
			// Pause deliberately leaves _messageFaceBeforePause alone, so the pause dialog's
			// continue button can return to the face that was open before pausing.
			currentInterface = MessageGameInterfaces.PauseMessage;
		}
		else if(what == "LooseMessage")
		{
			Global._playMusic("sound_music_loose");
			currentInterface = MessageGameInterfaces.LooseMessage;
			Global._messageFaceBeforePause = "LooseMessage";
		}
		else if(what == "WinMessage")
		{
			Global._playMusic("sound_music_win");
			currentInterface = MessageGameInterfaces.WinMessage;
			Global._messageFaceBeforePause = "WinMessage";
		}
		else if(what == "StarsMessage")
		{
			currentInterface = MessageGameInterfaces.StarsMessage;
			Global._messageFaceBeforePause = "StarsMessage";
		}
		else if(what == "Options")
		{
			// A channel that is switched off is shown at volume 0 on its slider.
			if(!Global._isSoundOn)
			{
				Global._options_sound_volume = 0;
			}

			if(!Global._isMusicOn)
			{
				Global._options_music_volume = 0;
			}

			// Maps volume 0..100 onto the knob x inside the dialog group, along a 156-pixel track
			// from 184 to 340. For example, volume 50 gives floor(78 - 156 + 340) = 262, volume 0
			// gives 184 and volume 100 gives 340.
			Global._mouseX_pos_for_music_slide = Mathf.FloorToInt(156 * Global._options_music_volume/(float)100 - 156 + 340);
			Global._mouseX_pos_for_sound_slide = Mathf.FloorToInt(156 * Global._options_sound_volume/(float)100 - 156 + 340);

			currentInterface = MessageGameInterfaces.Options;
			Global._messageFaceBeforePause = "Options";
		}
		else if(what == "Comics1")
		{
			currentInterface = MessageGameInterfaces.Comics1;
			Global._messageFaceBeforePause = "Comics1";
		}
		else if(what == "Comics2")
		{
			currentInterface = MessageGameInterfaces.Comics2;
			Global._messageFaceBeforePause = "Comics2";
		}
		else if(what == "ExitToMenuAsk")
		{
			currentInterface = MessageGameInterfaces.ExitToMenuAsk;
			Global._messageFaceBeforePause = "ExitToMenuAsk";
		}
		else if(what == "DeleteProfileAsk")
		{
			currentInterface = MessageGameInterfaces.DeleteProfileAsk;
			Global._messageFaceBeforePause = "DeleteProfileAsk";
		}
		else if(what == "ProfileCreate")
		{
			currentInterface = MessageGameInterfaces.ProfileCreate;
			Global._messageFaceBeforePause = "ProfileCreate";
		}
		else if(what == "ProfileRename")
		{
			currentInterface = MessageGameInterfaces.ProfileRename;
			Global._messageFaceBeforePause = "ProfileRename";
		}
		else if(what == "TellExistingProfileAbout")
		{
			currentInterface = MessageGameInterfaces.TellExistingProfileAbout;
			Global._messageFaceBeforePause = "TellExistingProfileAbout";
		}
		else if(what == "TellNoBattleAbout")
		{
			currentInterface = MessageGameInterfaces.TellNoBattleAbout;
			Global._messageFaceBeforePause = "TellNoBattleAbout";
		}
		else if(what == "DisplayError")
		{
			currentInterface = MessageGameInterfaces.DisplayError;
			Global._messageFaceBeforePause = "DisplayError";
		}
		else if(what == "CorruptedFileError")
		{
			currentInterface = MessageGameInterfaces.CorruptedFileError;
			Global._messageFaceBeforePause = "CorruptedFileError";
		}
		else if(what == "ExitToSystemAsk")
		{
			currentInterface = MessageGameInterfaces.ExitToSystemAsk;
			Global._messageFaceBeforePause = "ExitToSystemAsk";
		}
		else if(what == "BattleMessage")
		{
			currentInterface = MessageGameInterfaces.BattleMessage;
			Global._messageFaceBeforePause = "BattleMessage";
		}

		// Runs for every face except the banner and the four profile dialogs. For ordinary
		// dialogs, the lock block below relocks at once, while the coroutine started here still
		// clears Global.lockMessageInterface about half a second later.
		if(currentInterface != MessageGameInterfaces.BattleMessage && 
			currentInterface != MessageGameInterfaces.DeleteProfileAsk && 
			currentInterface != MessageGameInterfaces.TellExistingProfileAbout && 
			currentInterface != MessageGameInterfaces.ProfileCreate && 
			currentInterface != MessageGameInterfaces.ProfileRename )
		{
			Global.isGUIWindowDisableFace = false;	
			Global.isGUICommonDisableFace = false;
			StartCoroutine(this.c_GuiMessageController_command_unlockIFace());
			Global.globalBus.SendMessage("c_GuiWindowController_command_unlockIFace");
		}

		// The reset happens only after the checks above, because those checks needed to see the
		// face being closed.
		if(what == "None")
		{
			currentInterface = MessageGameInterfaces.None;
			Global._messageFaceBeforePause = "None";
		}

		if(what == "None")
		{
			return;
		}

		// Every opened face except the banner disables the other GUI layers and locks them, so
		// gameplay GUI stays usable only under the banner.
		if(currentInterface != MessageGameInterfaces.BattleMessage)
		{
			Global.isGUIWindowDisableFace = true;	
			Global.isGUICommonDisableFace = true;
			this.c_GuiMessageController_command_lockIFace();
			Global.globalBus.SendMessage("c_GuiWindowController_command_lockIFace");
		}
	}

	/// <summary>
	/// Runs on every IMGUI pass. GUI.depth orders this script against other OnGUI scripts, and a
	/// lower depth is drawn on top.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.depth = 1;

		// While a tutorial is up, GUI.enabled is turned off before the dialogs are drawn, so none
		// of their controls react. The current color is saved so it can be restored after the
		// switch.
		if(Global._isTutorialShowing) 
		{
			GUI.enabled = false;
			Global.guiMessageDisableFaceColor = GUI.color;
			GUI.color = new Color(1,1,1, 2);
		}

		// Another layer can set isGUIMessageDisableFace to grey out this layer the same way; the
		// battle banner is exempt.
		if(Global.isGUIMessageDisableFace && 
			currentInterface != MessageGameInterfaces.BattleMessage)
		{
			GUI.enabled = false;
			Global.guiMessageDisableFaceColor = GUI.color;
			GUI.color = new Color(1,1,1, 2);
		}
		
		// Every dialog face first calls Global.setBlackSquareOnScreen before drawing itself; the
		// banner skips that call so the battlefield stays visible.
		switch (currentInterface)
		{
			case MessageGameInterfaces.PauseMessage:
				Global.setBlackSquareOnScreen();
				this.showPauseMessageGraphicFace();
				break;
			case MessageGameInterfaces.LooseMessage:
				Global.setBlackSquareOnScreen();
				this.showLooseMessageGraphicFace();
				break;
			case MessageGameInterfaces.WinMessage:
				Global.setBlackSquareOnScreen();
				this.showWinMessageGraphicFace();
				break;
			case MessageGameInterfaces.Comics1:
				Global.setBlackSquareOnScreen();
				this.showComics1GraphicFace();
				break;
			case MessageGameInterfaces.Comics2:
				Global.setBlackSquareOnScreen();
				this.showComics2GraphicFace();
				break;
			case MessageGameInterfaces.StarsMessage:
				Global.setBlackSquareOnScreen();
				this.showStarsMessageGraphicFace();
				break;
			case MessageGameInterfaces.Options:
				Global.setBlackSquareOnScreen();
				this.showOptionsGraphicFace();
				break;
			case MessageGameInterfaces.ExitToMenuAsk:
				Global.setBlackSquareOnScreen();
				this.showExitToMenuAskGraphicFace();
				break;
			case MessageGameInterfaces.TellExistingProfileAbout:
				Global.setBlackSquareOnScreen();
				this.showTellExistingProfileAboutGraphicFace();
				break;
			case MessageGameInterfaces.DeleteProfileAsk:
				Global.setBlackSquareOnScreen();
				this.showDeleteProfileAskGraphicFace();
				break;
			case MessageGameInterfaces.ProfileCreate:
				Global.setBlackSquareOnScreen();
				this.showProfileCreateGraphicFace();
				break;
			case MessageGameInterfaces.ProfileRename:
				Global.setBlackSquareOnScreen();
				this.showProfileRenameGraphicFace();
				break;
			case MessageGameInterfaces.DisplayError:
				Global.setBlackSquareOnScreen();
				this.showDisplayErrorGraphicFace();
				break;
			case MessageGameInterfaces.CorruptedFileError:
				Global.setBlackSquareOnScreen();
				this.showCorruptedFileErrorGraphicFace();
				break;

			case MessageGameInterfaces.TellNoBattleAbout:
				Global.setBlackSquareOnScreen();
				this.showTellNoBattleAboutGraphicFace();
				break;
			case MessageGameInterfaces.ExitToSystemAsk:
				Global.setBlackSquareOnScreen();
				this.showExitToSystemAskGraphicFace();
				break;
			case MessageGameInterfaces.BattleMessage:
				this.showBattleMessageGraphicFace();
				break;
			
			case MessageGameInterfaces.ComlicatedLoader:
				Global.setBlackSquareOnScreen();
				Global.setBlackSquareOnScreen();
				Global.setBlackSquareOnScreen();
				Global.setBlackSquareOnScreen();
				Global.setBlackSquareOnScreen();
				this.showComlicatedLoaderGraphicFace();
				break;
		}
		
		// Restores the color and enabled state saved above, in reverse order of the checks.
		if(Global.isGUIMessageDisableFace && 
			currentInterface != MessageGameInterfaces.BattleMessage)
		{
			GUI.color = Global.guiMessageDisableFaceColor;
			GUI.enabled = true;
		}

		// GUI is re-enabled before _renderTutorial, so the tutorial's own target stays clickable
		// while the dialogs drawn underneath were not.
		if(Global._isTutorialShowing) 
		{
			GUI.color = Global.guiMessageDisableFaceColor;
			GUI.enabled = true;
			this._renderTutorial();
		}

		// Draws a 35x35 software cursor at the mouse position, last in this layer so it sits over
		// everything here. An empty cursor name is replaced with select before drawing.
		if(Global._options_is_gamecursor)
		{
			if(Global._GAME_CURSOR == string.Empty)
			{
				Global._GAME_CURSOR = "select";
			}
			Vector2 _mouse_position = Event.current.mousePosition;
			GUI.BeginGroup( new Rect( _mouse_position.x, _mouse_position.y, 35, 35 ) );
			GUI.Box( new Rect( 0, 0,  35, 35 ), string.Empty, gstyle_common._gameCursor);
			GUI.EndGroup ();
		}
	}

	/// <summary>
	/// Remembers which bus message to send after the user confirms, then opens the error face
	/// through the bus so it passes through the normal SetInterface locking.
	/// </summary>
	public virtual void c_MessageController_command_setCorruptedFileMessage( string callbackFunc){
		_functionAfterCorruptedFile = callbackFunc;
		Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "CorruptedFileError");
	}


	/// <summary>
	/// Covers the whole screen with the menu background, then centres a 436x282 box by offsetting
	/// 218 and 151 from the screen centre. OK sends the stored message first and closes the dialog
	/// afterwards.
	/// </summary>
	private void showCorruptedFileErrorGraphicFace(){

		GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty, gstyle_common.new_menu_background);

		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 151, 436, 282 ) );
			GUI.Box( new Rect( 0, 0, 436, 282 ), string.Empty, gstyle_common.new_quitquestion_background );
			Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Error", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 
			GUI.Label(new Rect(0, 75, 436, 70), "Profile files is corrupted!", 
				gstyle_common.font_arial_16_bold_center); 

			if( GUI.Button( new Rect( 145, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				if(_functionAfterCorruptedFile != string.Empty){
					Global.globalBus.SendMessage(_functionAfterCorruptedFile);
				}
				Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
			}
			Global.GUILabelStroke(new Rect(145, 188, 146, 73), "OK", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 
		GUI.EndGroup();
	
	}

	/// <summary>
	/// Arms a tutorial from a Hashtable. The keys isSelect, selectPos, text and callBack are read
	/// unconditionally. tutorialPos is compared with top, and any other value or a missing key puts
	/// the strip in the lower half. The optional flags act on the presence of a key only, so
	/// {noPause, false} still skips the pause. Global._isTutorialShowing is set last, so OnGUI only
	/// starts drawing once every field is filled.
	/// </summary>
	public virtual void c_GuiMessageController_command_ShowTutorial(Hashtable hs){

		if(!hs.ContainsKey("noPause")){
			Global.globalBus.SendMessage("c_GameController_Base_command_setGamePauseInBattleMode");
		}

		_tutorial_isSelect = RuntimeServices.UnboxBoolean(hs["isSelect"]);
		_tutorial_selectPos = (Vector2)hs["selectPos"];
		_tutorial_text = (string)hs["text"];
		object callBack = hs["callBack"];
		// An ICallable is stored as is. Anything else is wrapped, and at call time it is cast to
		// Delegate and invoked with no arguments through DynamicInvoke, so the cast happens when
		// the tutorial ends, not here.
		_tutorial_callBack = callBack as ICallable ?? new TutorialCallback(() => ((System.Delegate)callBack).DynamicInvoke());

		if(hs.ContainsKey("manualArrow")){
			_tutorial_isManualArrow = true;
			_tutorial_manualArrowPos = (Vector2) hs["manualArrow"];
		} else { 
			_tutorial_isManualArrow = false;
		}

		if(hs.ContainsKey("isTutorialNotVisible")){
			_tutorial_isTutorialNotVisible = true;
		} else { 
			_tutorial_isTutorialNotVisible = false;
		}

		if(hs.ContainsKey("autoNextByTimer")){
			// The countdown length defaults to 5 seconds when autoNextByTimerCount is absent, and
			// the start time is taken from Time.time. _renderTutorial closes the tutorial once
			// Global._isTutorialTimerEnd becomes true while the auto flag is set.
			Global._isTutorialTimerCount = RuntimeServices.UnboxSingle( (object) (hs.ContainsKey("autoNextByTimerCount") ? hs["autoNextByTimerCount"]: 5f ) );
			Global._isTutorialTimerEnd = false;
			Global._isTutorialTimer = Time.time;
			Global._isTutorialTimerAutoNextByTimer = true;
		} else {
			Global._isTutorialTimerAutoNextByTimer = false;
		}


		if(hs.ContainsKey("noArrow")){
			_tutorial_noArrow = true;
		} else { 
			_tutorial_noArrow = false;
		}

		if(hs.ContainsKey("needSetBuild")){
			_tutorial_needSetBuild = true;
			// Resets the shared build flag so a build made before this tutorial cannot end it
			// immediately.
			Global._isTutorialBuildHasSet = false;
		} else { 
			_tutorial_needSetBuild = false;
		}

		if(hs.ContainsKey("invisibleSelect")){
			// A 100x100 rect is the default when invisibleSelectRect is absent; only its width and
			// height are used.
			_tutorial_invisibleSelectRect = (Rect)(hs.ContainsKey("invisibleSelectRect") ? hs["invisibleSelectRect"]: new Rect(0,0,100,100));
			_tutorial_invisibleSelect = true;
		} else { 
			_tutorial_invisibleSelect = false;
		}


		// Centres the 73-pixel strip in the upper or lower half of the screen. With a height of
		// 768, top gives floor((384 - 73) / 2) = 155, and bottom gives floor(384 + 155.5) = 539.
		if(RuntimeServices.EqualityOperator(hs["tutorialPos"], "top")){
			_tutorial_textPos = Mathf.FloorToInt((( Screen.height / 2f ) - 73) / 2f);
		} else {
			_tutorial_textPos = Mathf.FloorToInt(Screen.height / 2f + (( Screen.height / 2f ) - 73) / 2f);
		}

		Global._isTutorialShowing = true;
	}

	/// <summary>
	/// Drawn on every pass while a tutorial shows, in this order: mana drops, text strip, select
	/// target with its arrow or the automatic completion checks, then the manual arrow. The else-if
	/// chain means the build and timer paths are only checked when no select target is shown.
	/// </summary>
	private void _renderTutorial(){
		this.manaFellOffFromManageneraor();
		if(!_tutorial_isTutorialNotVisible){
			GUI.BeginGroup( new Rect(0, _tutorial_textPos, Screen.width, 73) );
			GUI.Box( new Rect(0, 0, 226, 73), string.Empty, gstyle_common.tutorial_left_back);
			GUI.Box( new Rect(226, 0, Screen.width - 452, 73), string.Empty, gstyle_common.tutorial_center_back);
			GUI.Box( new Rect(Screen.width - 226, 0, 226, 73), string.Empty, gstyle_common.tutorial_right_back);
			GUI.Label( new Rect(50, 0, Screen.width - 100, 73), _tutorial_text, 
			gstyle_common.font_arial_24_bold_center_word_wrap_midle);
			GUI.EndGroup();
		}

		// Mobile builds use a 107x107 target and PC builds a 54x83 one, unless invisibleSelect
		// supplies a custom size drawn with an empty style.
		if(_tutorial_isSelect){

			if(Global.isAndroidBuild || Global.isIPhoneBuild){
				if (GUI.Button(
					new Rect(_tutorial_selectPos.x, _tutorial_selectPos.y, _tutorial_invisibleSelect ? _tutorial_invisibleSelectRect.width : 107,  _tutorial_invisibleSelect ? _tutorial_invisibleSelectRect.height : 107 ),
					string.Empty, 
					_tutorial_invisibleSelect ? gstyle_common.emptystyle : gstyle_common.tutorial_selectme_mobile
				)) {
					// Clears the flag, runs the callback, then unpauses. Because the flag is
					// cleared before the callback, a ShowTutorial reached from the callback sets
					// it true again and is not overwritten here.
					Global._isTutorialShowing = false;
					_tutorial_callBack.Call(new object[0]);
					Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
				}
			} else {
				if (GUI.Button(
					new Rect(_tutorial_selectPos.x, _tutorial_selectPos.y, _tutorial_invisibleSelect ? _tutorial_invisibleSelectRect.width : 54,  _tutorial_invisibleSelect ? _tutorial_invisibleSelectRect.height : 83 ),
					string.Empty, 
					_tutorial_invisibleSelect ? gstyle_common.emptystyle : gstyle_common.tutorial_selectme_pc
				)) {
					Global._isTutorialShowing = false;
					_tutorial_callBack.Call(new object[0]);
					Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
				}
			}

			// On PC, the arrow goes above the target when selectPos.y is over 66, placed at y - 66
			// and pointing down; otherwise it goes below at y + 42, pointing up. x + 3 centres the
			// 48-wide arrow on the 54-wide target (27 - 24). For example, selectPos (200, 40) puts
			// an up arrow at (203, 82).
			if(!_tutorial_noArrow){
				bool isTop = false;

				if(_tutorial_selectPos.y > 70 - 4)
				{
					isTop = true;
					Global._coordsArrowY = _tutorial_selectPos.y - 70 + 4;
				}
				Global._coordsArrowX = _tutorial_selectPos.x + 27 - 24;

				if(!isTop) Global._coordsArrowY = _tutorial_selectPos.y + 46 - 4;

				// Mobile targets are 107 wide, so the arrow x becomes x + 29 (53 - 24), and an
				// arrow below the target sits at y + 53.
				if(Global.isAndroidBuild || Global.isIPhoneBuild){
					Global._coordsArrowX = _tutorial_selectPos.x + 53 - 24;
					if(!isTop) Global._coordsArrowY = _tutorial_selectPos.y + 53;
				}

				// Bounce: the offset eases toward 14 until it passes 11, then toward 0 until it
				// drops below 2, with Global._offsetArrowAnimY_up choosing the direction. The
				// thresholds stop short of 14 and 0 because an eased value only approaches its
				// target.
				if(Global._offsetArrowAnimY < 14 && Global._offsetArrowAnimY_up == false)
				{
					Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 14f, 2);
					if(Global._offsetArrowAnimY > 11) Global._offsetArrowAnimY_up = true;
				}
				else if(Global._offsetArrowAnimY > 0 && Global._offsetArrowAnimY_up == true)
				{
					Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 0f, 2);
					if(Global._offsetArrowAnimY < 2) Global._offsetArrowAnimY_up = false;
				}


				GUI.Box(
					new Rect(Global._coordsArrowX, Global._coordsArrowY + Global._offsetArrowAnimY, 48, 66), 
					string.Empty, 
					!isTop ? gstyle_common.tutorial_arrow_up : gstyle_common.tutorial_arrow_down 
				);
			}

		} else if (Global._isTutorialBuildHasSet && _tutorial_needSetBuild){
			// Build path: both flags are cleared before the callback, so this branch fires only
			// once.
			Global._isTutorialBuildHasSet = false;
			_tutorial_needSetBuild = false;
			Global._isTutorialShowing = false;
			_tutorial_callBack.Call(new object[0]);
			Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
		} else if(Global._isTutorialTimerEnd && Global._isTutorialTimerAutoNextByTimer){
			// Timer path: its flags are cleared first for the same reason, so the callback runs
			// only once.
			Global._isTutorialTimerEnd = false;
			Global._isTutorialShowing = false;
			Global._isTutorialTimerAutoNextByTimer = false;
			_tutorial_callBack.Call(new object[0]);
			Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
		}

		// The manual arrow always points up and is shifted 24 pixels left so its centre sits on
		// the given point. It shares Global._offsetArrowAnimY with the automatic arrow.
		if(_tutorial_isManualArrow){
			Global._coordsArrowY = _tutorial_manualArrowPos.y;
			Global._coordsArrowX = _tutorial_manualArrowPos.x - 24;

			if(Global._offsetArrowAnimY < 14 && Global._offsetArrowAnimY_up == false)
			{
				Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 14f, 2);
				if(Global._offsetArrowAnimY > 11) Global._offsetArrowAnimY_up = true;
			}
			else if(Global._offsetArrowAnimY > 0 && Global._offsetArrowAnimY_up == true)
			{
				Global._offsetArrowAnimY = iTween.FloatUpdate(Global._offsetArrowAnimY, 0, 2);
				if(Global._offsetArrowAnimY < 2) Global._offsetArrowAnimY_up = false;
			}

			GUI.Box(
				new Rect(Global._coordsArrowX, Global._coordsArrowY + Global._offsetArrowAnimY, 48, 66), 
				string.Empty, 
				gstyle_common.tutorial_arrow_up
			);
		}
	}

	/// <summary>
	/// Animates and draws the collectable mana drops while a tutorial shows. Each value in
	/// Global._managenerator_manaproduct is a Hashtable that has isExists set is drawn, using the
	/// keys pos, xshift, xshiftdestination, yshift, up, mrow and value. The world position, raised
	/// 2 units, is projected to the screen, and y is flipped because screen coordinates start at
	/// the bottom while GUI coordinates start at the top.
	/// </summary>
	private void manaFellOffFromManageneraor(){
			foreach(DictionaryEntry _mr_world in Global._managenerator_manaproduct){
				if(RuntimeServices.ToBool((_mr_world.Value as Hashtable)["isExists"])){

					Vector3 _mr = (Vector3)(_mr_world.Value as Hashtable)["pos"];

					Vector3 _mr_on_screen = Camera.main.WorldToScreenPoint(new Vector3(_mr.x, _mr.y + 2, _mr.z));
					_mr_on_screen.y = Screen.height - _mr_on_screen.y;

					(_mr_world.Value as Hashtable)["xshift"] =  iTween.FloatUpdate(
						RuntimeServices.UnboxSingle((_mr_world.Value as Hashtable)["xshift"]), 
						RuntimeServices.UnboxSingle((_mr_world.Value as Hashtable)["xshiftdestination"]), 
						1
					);

					// Rise phase: yshift eases toward -30 and switches to falling once it reaches
					// -28 or less. The fall eases toward 70, or toward 30 when mrow is 4.
					if(RuntimeServices.ToBool((_mr_world.Value as Hashtable)["up"])){
						(_mr_world.Value as Hashtable)["yshift"] =  iTween.FloatUpdate(
							RuntimeServices.UnboxSingle((_mr_world.Value as Hashtable)["yshift"])
							,-30
							,3
						);

						if(RuntimeServices.UnboxSingle((_mr_world.Value as Hashtable)["yshift"]) <= -28){
							(_mr_world.Value as Hashtable)["up"] = false;
						}
					} else {
						(_mr_world.Value as Hashtable)["yshift"] =  iTween.FloatUpdate(
							RuntimeServices.UnboxSingle((_mr_world.Value as Hashtable)["yshift"])
							,!RuntimeServices.EqualityOperator((_mr_world.Value as Hashtable)["mrow"], "4") ? 70 : 30
							,1
						);
					}
		
					// The click area is an invisible 100x100 button whose corner is 30 pixels up
					// and left of the projected point, plus the animated offsets.
					float _xshift = RuntimeServices.UnboxSingle((_mr_world.Value as Hashtable)["xshift"]);
					float _yshift = RuntimeServices.UnboxSingle((_mr_world.Value as Hashtable)["yshift"]);

					GUI.BeginGroup( new Rect(_mr_on_screen.x - 30 + _xshift, _mr_on_screen.y - 30 + _yshift,  100, 100 ) );
						if( GUI.Button( new Rect(0, 0,  100, 100 ), string.Empty,gstyle_common.emptystyle) ){
							// The drop is marked gone before the count is touched, so it
							// disappears even if the count update below is refused.
							Global._someManaHasClickedTime = Time.time;
							(_mr_world.Value as Hashtable)["isExists"] = false;
							
							// Mana is added only when the stored bmana signature matches one
							// computed from the current count, and the result is signed again
							// afterwards. For example, 20 plus value 5 gives 25, re-signed for 25.
							// On a mismatch, the loop stops: no sound, no tutorial and no further
							// drops on this pass.
							if(Global._getSecuritySigning("bmana") == Global._calculateSecuritySigning("bmana", 
								Global._system_manacount.ToString()))
							{
								// The drop value is stored as a string and parsed here.
								Global._system_manacount += int.Parse((string)((_mr_world.Value as Hashtable)["value"]));
								Global._generateSecuritySignings("bmana", Global._system_manacount.ToString());
							} else {
								break;
							}

							Global._playSound(Global._walkerCamera, "sound_obj_towers_managenerator_attack");

							// The first pick-up on level 0 shows a non-pausing tutorial without a
							// select target, which closes itself after 6 seconds and then sends
							// the follow-up message from its callback.
							if(Global._userLevel == 0 && !Global._isTutorialManaHasTaken){
								 Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial", 
						            new Hashtable(new Hash(){
						              {"isSelect", false},
						              {"noPause", true},
						              {"autoNextByTimer", true}, {"autoNextByTimerCount", 6f},
						              {"selectPos", new Vector2(0, 0)},
						              {"tutorialPos", "top"},
						              {"text", "Чем больше фонтанов маны, тем быстрее можно строить башни."},
						              {"callBack", new TutorialCallback(delegate(){
						                Global.globalBus.SendMessage("c_GuiCommonController_tutorial_oneMoreTimeManagenerator");
						              })}
						            })
						        );
							}

							// Set after the check above, so the tutorial appears only for the
							// first pick-up on level 0.
							if(Global._userLevel == 0) Global._isTutorialManaHasTaken = true;

							// One-shot notification: the flag is cleared before the message is
							// sent, so the check message goes out once.
							if(Global._isTutorialManaHasTakenForCheck){
								Global._isTutorialManaHasTakenForCheck = false;
								Global.globalBus.SendMessage("c_GameController_Battle_CheckForMana_BuildTowerForTutorial");
							}

						}

					GUI.EndGroup();
				}
			}
	}

	/// <summary>
	/// Returns a two-element Array of a GUIStyle and a Rect whose width and height give the image
	/// size. An unknown type returns an empty Array, for which showBattleMessageGraphicFace draws
	/// nothing. The table is rebuilt on every call, which means every GUI pass.
	/// </summary>
	[DuckTyped()]
	private object getTextureByMsgType(string msgtype){
		Hashtable l = new Hashtable( new Hash() {
			{ "readystart", 	new Array( gstyle_message.messages_msg_readytostart, new Rect(0, 0, 530, 42)) },
			{ "readybuild", 	new Array( gstyle_message.messages_msg_build, new Rect(0, 0, 247, 73)) },
			{ "readyattack", 	new Array( gstyle_message.messages_msg_armyattack, new Rect(0, 0, 508, 42)) },
			{ "readyfinalwave", new Array( gstyle_message.messages_msg_finalwave, new Rect(0, 0, 496, 48)) },
			{ "hugewave", 		new Array( gstyle_message.messages_msg_hugewave, new Rect(0, 0, 478, 34)) }
		});

		return l.ContainsKey(msgtype) ?
			l[msgtype] :
			new Array();
	}

	/// <summary>
	/// Fade-out eases alpha toward 0 at speed 2, and fade-in eases it toward 1 at speed 3. If both
	/// flags are set, fade-in runs last and wins.
	/// </summary>
	private void showBattleMessageGraphicFace(){

		if(Global._isBattleMessageFadeOut)
			Global._battleMessageFade = iTween.FloatUpdate(Global._battleMessageFade, 0, 2);

		if(Global._isBattleMessageFadeIn)
			Global._battleMessageFade = iTween.FloatUpdate(Global._battleMessageFade, 1, 3);

		Array _imgdata = (Array)this.getTextureByMsgType(Global._textureMsgTypeCurrent);
		 
		// The image is centred from its stored size. For example, readybuild (247x73) on a
		// 1024x768 screen lands at (388.5, 347.5). GUI.color is changed only during a fade and
		// restored right after the box.
		if(_imgdata.length > 0){
			Rect _imgsize = (Rect)_imgdata[1];
			GUIStyle _style = (GUIStyle)_imgdata[0];
			Color _tempColor = new Color();

			if(Global._isBattleMessageFadeOut || Global._isBattleMessageFadeIn){
				_tempColor = GUI.color;
				GUI.color = new Color(_tempColor.r, _tempColor.g, _tempColor.b, 
					Global._battleMessageFade);
			}

			GUI.Box(
				new Rect(
					Screen.width / 2 - _imgsize.width / 2, 
					Screen.height / 2 - _imgsize.height / 2, 
					_imgsize.width, 
					_imgsize.height
				), 
				string.Empty, 
				_style);

			if(Global._isBattleMessageFadeOut || Global._isBattleMessageFadeIn) GUI.color = _tempColor;

		}

	}

	private void showFaceBookConnectorGraphicFace(){

		GUI.Box( new Rect( ( Screen.width / 2 ) - 512, ( Screen.height / 2 ) - 384, 1024, 768 ), string.Empty, gstyle_common.new_menu_background);

	}

	/// <summary>
	/// Continue unpauses, then reopens Global._messageFaceBeforePause. Pausing does not overwrite
	/// that value, so a face open before the pause, such as Options, comes back; otherwise it is
	/// None.
	/// </summary>
	private void showPauseMessageGraphicFace(){

			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 110, 436, 250 ) );
				GUI.Box( new Rect( 0, 0, 436, 217 ), string.Empty, gstyle_common.new_pausescreen_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "ИГРА ОСТАНОВЛЕНА", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 90, 436, 40), "Нажмите для продолжения игры", 
					gstyle_common.font_arial_16_bold_center); 

				if( GUI.Button( new Rect( 145, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", Global._messageFaceBeforePause);
				}
				Global.GUILabelStroke(new Rect(145, 188, 146, 73), "Далее", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			
			GUI.EndGroup();
	}

	private void showLooseMessageGraphicFace(){

		// Set on every pass while this face is visible.
		Global._isBattleGoingRightNow = false;

			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 110, 436, 250 ) );
				GUI.Box( new Rect( 0, 0, 436, 217 ), string.Empty, gstyle_common.new_pausescreen_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "ПОРАЖЕНИЕ!",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 90, 436, 40),
					"К сожалению, вы проиграли!\nНе расстраивайтесь!Чтобы выиграть эту битву,\nприобретите:",
					gstyle_common.font_arial_16_bold_center); 

				if( GUI.Button( new Rect( 65, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");

					// Retry closes the battle, resets all three GUI layers, then reloads the map
					// of the current level, looking it up in Global._gameLevels by the level
					// number as a string.
					Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
					Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "None");
					Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "None");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					Global.globalBus.SendMessage("c_GameController_Battle_command_LoadBattleLevel", 
						( (Hashtable)Global._gameLevels[Global._userCurrentLevel.ToString()] )["map"]);

				}
				Global.GUILabelStroke(new Rect(65, 188, 146, 73), "Заново",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 

				if( GUI.Button( new Rect( 220, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");

					// Going to the map closes the battle and switches only the message and common
					// layers.
					Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");

				}
				Global.GUILabelStroke(new Rect(220, 188, 146, 73), "На карту",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			
			GUI.EndGroup();
	}

	/// <summary>
	/// The first comic page leads to the second; the Next button sits 20 pixels in from the
	/// bottom-right corner.
	/// </summary>
	private void showComics1GraphicFace(){

			GUI.BeginGroup( new Rect( 0, 0, Screen.width, Screen.height ) );
				GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty, gstyle_common.tutorial_comics_1);

				if( GUI.Button( new Rect(Screen.width - 146 - 20, Screen.height - 73 - 20, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Comics2");
				}
				Global.GUILabelStroke(new Rect(Screen.width - 146 - 20, Screen.height - 73, 146, 73), "Далее", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			
			GUI.EndGroup();
	}

	private void showComics2GraphicFace(){

			GUI.BeginGroup( new Rect( 0, 0, Screen.width, Screen.height ) );
				GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty, gstyle_common.tutorial_comics_2);

				if( GUI.Button( new Rect(Screen.width - 146 - 20, Screen.height - 73 - 20, 146, 73), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					// The second page closes the comics, opens the global map and sends
					// _clickOnMapMission with the player's level.
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
					Global.globalBus.SendMessage("_clickOnMapMission", Global._userLevel);
				}
				Global.GUILabelStroke(new Rect(Screen.width - 146 - 20, Screen.height - 73, 146, 73), "Далее", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			
			GUI.EndGroup();
	}

	/// <summary>
	/// Acts only when the player has reached level 30 and has just played level 29. It loads the
	/// briefing list of level _userLevel under the key bfrief and shows its first entry, or a
	/// default character and text when the list is empty, then opens the Briefing face in the
	/// window layer.
	/// </summary>
	private void _showLastBriefingWindow(){
		if(Global._userLevel >= 30 && Global._userCurrentLevel == 29){
			Global._briefingDescriptionArray = (Array) ((Hashtable)Global._gameLevels[Global._userLevel.ToString()])["bfrief"];
			Global._briefingDescriptionArrayIndex = 0;
			if(Global._briefingDescriptionArray.length > 0){			
				Global._briefingDescription_CHARIMG = (string)((Hashtable)Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex])["charachter"];
				Global._briefingDescription_TEXT  = (string)((Hashtable)Global._briefingDescriptionArray[Global._briefingDescriptionArrayIndex])["description"];
			} else {
				Global._briefingDescription_CHARIMG = "character_default";
				Global._briefingDescription_TEXT = "Lorem Ipsum is simply dummy text of the printing and typesetting industry.";
			}

			Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "Briefing");
		}
	}

	private void showWinMessageGraphicFace(){

			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 110, 436, 250 ) );
				GUI.Box( new Rect( 0, 0, 436, 217 ), string.Empty, gstyle_common.new_pausescreen_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "ПОБЕДА!",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 90, 436, 40), "Поздравляем, вы победили!",
					gstyle_common.font_arial_16_bold_center); 
				if( GUI.Button( new Rect( 145, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					
					// Stars come from Global._battleEmeralds according to mapRows. With 1 row, the
					// result is 3 if emerald 2 exists and 0 otherwise. With 3 rows, each of
					// emeralds 1 to 3 adds one. Any other row count keeps 3.
					Global._levelRatingStars_num = 3;
					if(Global.mapRows == 1){
						if( RuntimeServices.ToBool( ( (Hashtable) Global._battleEmeralds["2"])["exists"] ) )
							Global._levelRatingStars_num = 3;
						else
							Global._levelRatingStars_num = 0;
					} else if(Global.mapRows == 3){
						Global._levelRatingStars_num = 0;
						for(int i = 1; i <= 3; i++){
							if( RuntimeServices.ToBool( ( (Hashtable) Global._battleEmeralds[i.ToString()])["exists"] ) ){
								Global._levelRatingStars_num += 1;
							}
						}
					} else if(Global.mapRows == 5){
						// With 5 rows, emeralds 0 to 4 are counted: 5 gives 3 stars, 3 or 4 give
						// 2, 1 or 2 give 1, and 0 gives 0. For example, 4 emeralds give 2 stars.
						Global._levelRatingStars_num = 0;
						var _stars = 0;
						for(int i = 0; i <= 4; i++){
							if( RuntimeServices.ToBool( ( (Hashtable) Global._battleEmeralds[i.ToString()])["exists"] ) ){
								_stars += 1;
							}
						}
						
						if(_stars == 5)
							Global._levelRatingStars_num = 3;
						
						if(_stars >= 3 && _stars < 5)
							Global._levelRatingStars_num = 2;
						
						if(_stars <= 2 && _stars >= 1)
							Global._levelRatingStars_num = 1;

					}
					
					// With zero stars, the stars screen is skipped and the player goes straight
					// back to the map.
					if(Global._levelRatingStars_num == 0){
						Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
						Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
						Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
						this._showLastBriefingWindow();
					} else {

					if(Global._levelRatingStars_num > 0){
						// Progress is stored as strings indexed by the current level. It is only
						// raised, never lowered, and saved only when it improves; for example, a
						// stored 1 and a new 3 become 3 and are saved.
						if(int.Parse((string)Global._missionProgress[Global._userCurrentLevel]) < Global._levelRatingStars_num){
							Global._missionProgress[Global._userCurrentLevel] = Global._levelRatingStars_num.ToString();
							Global.globalBus.SendMessage("c_StartController_command_SaveMissionProgress");
						}
					}

					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "StarsMessage");
					}

				}
				Global.GUILabelStroke(new Rect(145, 188, 146, 73), "Далее", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			
			GUI.EndGroup();
	}

	private void showStarsMessageGraphicFace(){

			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 186, 436, 400 ) );
				GUI.Box( new Rect( 0, 0, 436, 353 ), string.Empty, gstyle_common.new_starsscreen_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "ПОЗДРАВЛЯЕМ!",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 75, 436, 40), "Вы заработали рейтинг:",
					gstyle_common.font_arial_16_bold_center); 
				// The star image width and x depend on the count (163, 108 or 55 to stay centred);
				// zero stars draws no image.
				if(Global._levelRatingStars_num == 1) 
					GUI.Box( new Rect( 163, 120, 110, 105 ), string.Empty, gstyle_common.new_starsscreen_star_1);
				else if(Global._levelRatingStars_num == 2) 
					GUI.Box( new Rect( 108, 120, 220, 105 ), string.Empty, gstyle_common.new_starsscreen_star_2);
				else if(Global._levelRatingStars_num == 3) 
					GUI.Box( new Rect( 55, 120, 327, 105 ), string.Empty, gstyle_common.new_starsscreen_star_3);
				
				// Next closes the battle, returns to the map and may open the last briefing.
				if( GUI.Button( new Rect( 145, 298, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
					this._showLastBriefingWindow();
				}
				Global.GUILabelStroke(new Rect(145, 321, 146, 73), "Далее", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			
			GUI.EndGroup();
	}
	
	/// <summary>
	/// Each mouse event records the mouse x, clamped to the screen range that matches 184..340
	/// inside the group, whose left edge is at Screen.width / 2 - 218. Both sliders read this same
	/// clamped value.
	/// </summary>
	private void showOptionsGraphicFace(){
		
			Event _menu_event = Event.current;
		
			if(_menu_event.isMouse)
			{
				Global._mouseX_pos_for_music_slide_off = (int) _menu_event.mousePosition.x;
					
				if ( Global._mouseX_pos_for_music_slide_off < 184 + (Screen.width / 2) - 218 )
				{
					Global._mouseX_pos_for_music_slide_off = 184 + (Screen.width / 2) - 218;
				}
				if ( Global._mouseX_pos_for_music_slide_off > 340 + (Screen.width / 2) - 218 )
				{
					Global._mouseX_pos_for_music_slide_off = 340 + (Screen.width / 2) - 218;
				}
			}
			
			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 186, 436, 400 ) );
				GUI.Box( new Rect( 0, 0, 436, 353 ), string.Empty, gstyle_common.new_optionscreen_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "НАСТРОЙКИ",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(70, 85, 250, 40), "Музыка",
					gstyle_common.font_arial_16_bold_left); 
				GUI.Label(new Rect(70, 135, 250, 40), "Звуки",
					gstyle_common.font_arial_16_bold_left); 
				
				GUI.Box( new Rect( 160, 87, 203, 15), string.Empty, gstyle_common.new_optionscreen_slide_back);
				GUI.Box( new Rect( 160, 137, 203, 15), string.Empty, gstyle_common.new_optionscreen_slide_back);
				GUI.Box( new Rect( Global._mouseX_pos_for_music_slide - 9, 83, 19, 23), string.Empty, gstyle_common.new_optionscreen_slide_slider);
				if( GUI.RepeatButton( new Rect( 150, 83, 250, 23), string.Empty, gstyle_common.emptystyle) ) {
					// While the button is held, x is converted back to group coordinates and then
					// to volume = floor((156 - (340 - x)) * 100 / 156). For example, x = 262 gives
					// 50 and x = 184 gives 0.
					Global._mouseX_pos_for_music_slide = (int)Global._mouseX_pos_for_music_slide_off - (( Screen.width / 2 ) - 218);
					Global._options_music_volume = Mathf.FloorToInt((156 - (340-Global._mouseX_pos_for_music_slide)) * 100 / (float)156);
				}
				GUI.Box( new Rect( Global._mouseX_pos_for_sound_slide - 9, 133, 19, 23), string.Empty, gstyle_common.new_optionscreen_slide_slider);
				if( GUI.RepeatButton( new Rect( 150, 133, 250, 23), string.Empty, gstyle_common.emptystyle) ) {
					Global._mouseX_pos_for_sound_slide = (int)Global._mouseX_pos_for_music_slide_off - (( Screen.width / 2 ) - 218);
					Global._options_sound_volume = Mathf.FloorToInt((156 - (340-Global._mouseX_pos_for_sound_slide)) * 100 / (float)156);
				}

				// Desktop only. The fullscreen box switches to fullscreen at the desktop
				// resolution or back to a 1024x768 window, notifies the map and camera, and saves
				// at once, storing 0 for any muted channel.
				if(!Global.isAndroidBuild && !Global.isIPhoneBuild){
					GUI.Label(new Rect(70, 195, 250, 40), "Во весь экран",
						gstyle_common.font_arial_16_bold_left); 
					GUI.Box( new Rect( 220, 180, 54, 53 ), string.Empty, gstyle_common.new_optionscreen_checkbox_back);
					if(Screen.fullScreen) GUI.Box( new Rect( 220, 180, 54, 53 ), string.Empty, gstyle_common.new_optionscreen_checkbox_check);
					if( GUI.Button( new Rect( 220, 180, 54, 53 ), string.Empty, gstyle_common.emptystyle) ) {
						Global._playUI("sound_ui_check");
						if(!Screen.fullScreen == true)
						{
							Global._options_is_fullscreen = true;
							Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height,true);
							Global.globalBus.SendMessage("_normalize_global_map");
							Global.globalBus.SendMessage("_setCameraToCurrentLevel");
							Global._saveGlobalOptions(!Global._isMusicOn ? 0 : Global._options_music_volume, 
								!Global._isSoundOn ? 0 : Global._options_sound_volume);
						}else
						{
							Global._options_is_fullscreen = false;
							Screen.SetResolution(1024,768,false);
							Global.globalBus.SendMessage("_normalize_global_map");
							Global.globalBus.SendMessage("_setCameraToCurrentLevel");
							Global._saveGlobalOptions(!Global._isMusicOn ? 0 : Global._options_music_volume, 
								!Global._isSoundOn ? 0 : Global._options_sound_volume);
						}
					}

					GUI.Label(new Rect(70, 255, 250, 40), "Особый курсор",
						gstyle_common.font_arial_16_bold_left); 
					GUI.Box( new Rect( 220, 240, 54, 53 ), string.Empty, gstyle_common.new_optionscreen_checkbox_back);
					if(Global._options_is_gamecursor) GUI.Box( new Rect( 220, 240, 54, 53 ), string.Empty, gstyle_common.new_optionscreen_checkbox_check);
					if( GUI.Button( new Rect( 220, 240, 54, 53 ), string.Empty, gstyle_common.emptystyle) ) {
						Global._playUI("sound_ui_check");
						// Toggling the custom cursor hides or shows the system cursor, and OnGUI
						// draws the game cursor while the option is on.
						if(Global._options_is_gamecursor) {
							Global._options_is_gamecursor = false;
							Screen.showCursor = true;
						} else {
							Global._options_is_gamecursor = true;
							Screen.showCursor = false;
						}

					}
				}
				
				if( GUI.Button( new Rect( 145, 298, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					// Accept turns each channel on or off according to whether its volume is above
					// 0, saves, closes the dialog, applies both volumes, then switches each
					// channel on or off.
					if(Global._options_sound_volume > 0) Global._isSoundOn = true;
					if(Global._options_music_volume > 0) Global._isMusicOn = true;

					if(Global._options_sound_volume <= 0) Global._isSoundOn = false;
					if(Global._options_music_volume <= 0) Global._isMusicOn = false;

					Global._saveGlobalOptions(Global._options_music_volume, Global._options_sound_volume);

					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					Global._game_VolumeSound();
					Global._game_VolumeMusic();
					if(Global._options_sound_volume > 0) Global._game_OnSound();
					if(Global._options_music_volume > 0) Global._game_OnMusic();
					
					if(Global._options_sound_volume <= 0) Global._game_OffSound();
					if(Global._options_music_volume <= 0) Global._game_OffMusic();
				}
				Global.GUILabelStroke(new Rect(145, 298 + 23, 146, 73), "Принять", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			
			GUI.EndGroup();
	}

	/// <summary>
	/// The resolution error's OK button quits the application.
	/// </summary>
	private void showDisplayErrorGraphicFace(){

		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 151, 436, 282 ) );
			GUI.Box( new Rect( 0, 0, 436, 282 ), string.Empty, gstyle_common.new_quitquestion_background);
			Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Ошибка!", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 
			GUI.Label(new Rect(0, 75, 436, 70), "Игра не поддерживает ваше разрешение\nэкрана. Минимальное разрешение 1024x768.", 
				gstyle_common.font_arial_16_bold_center); 
				
			if( GUI.Button( new Rect( 145, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				Application.Quit();
			}
			Global.GUILabelStroke(new Rect(145, 188, 146, 73), "OK", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 
		GUI.EndGroup();
	}

	/// <summary>
	/// Informational only; OK just closes the dialog.
	/// </summary>
	private void showTellNoBattleAboutGraphicFace(){
			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 151, 436, 282 ) );
				GUI.Box( new Rect( 0, 0, 436, 282 ), string.Empty, gstyle_common.new_quitquestion_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Внимание!", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 75, 436, 70), "Поместите Фонтан Маны и любую боевую башню\nв вашу колоду. Без маны вы не сможете\nиспользовать другие карты, а без\nбоевых башен, вы проиграете сражение!", 
					gstyle_common.font_arial_16_bold_center); 
				if( GUI.Button( new Rect( 145, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
				}
				Global.GUILabelStroke(new Rect(145, 188, 146, 73), "OK", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			GUI.EndGroup();
	}

	private void showExitToMenuAskGraphicFace(){
			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 151, 436, 282 ) );
				GUI.Box( new Rect( 0, 0, 436, 282 ), string.Empty, gstyle_common.new_quitquestion_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Покинуть игру?", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 75, 436, 70), "Вы действительно хотите\nперейти в главное меню?\nВаш прогресс будет сохранен.",
					gstyle_common.font_arial_16_bold_center); 
				// Leaving to the menu unpauses, closes the battle, starts the menu music, switches
				// the common layer to Base, closes this dialog and then runs a garbage collection.
				if( GUI.Button( new Rect( 60, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
					Global.globalBus.SendMessage("c_GameController_Battle_command_LetCloseNewBattle");
					Global.globalBus.SendMessage("_playMainMenuMusic", false);
					Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					System.GC.Collect();
				}
				Global.GUILabelStroke(new Rect(60, 188, 146, 73), "Выйти", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				// Cancel unpauses and closes without leaving the battle.
				if( GUI.Button( new Rect( 220 + 10, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GameController_Base_command_unsetGamePauseInAllMode");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
				}
				Global.GUILabelStroke(new Rect(220 + 10, 188, 146, 73), "Отмена", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			GUI.EndGroup();
	}

	private void showDeleteProfileAskGraphicFace(){

		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 151, 436, 282 ) );
				GUI.Box( new Rect( 0, 0, 436, 282 ), string.Empty, gstyle_common.new_quitquestion_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "УДАЛИТЬ ИГРОКА?",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 75, 436, 70), "Вы действительно хотите\nудалить этого игрока?",
					gstyle_common.font_arial_16_bold_center); 
				// Confirming closes the dialog and renames the selected profile to ccccccc, a name
				// the checks below treat as a deleted slot. It then deletes three files in that
				// profile's folder, and any exception from those deletes is ignored.
				if( GUI.Button( new Rect( 60, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
					(Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"] = "ccccccc";
					try{
						System.IO.File.Delete(Persist.pathForDocumentsFilePersistJust(
							Global._selectedProfileNum + "/" + Global._globalLevelSaveFileName));
						System.IO.File.Delete(Persist.pathForDocumentsFilePersistJust(
							Global._selectedProfileNum + "/" + "astra" + ".dat"));
						System.IO.File.Delete(Persist.pathForDocumentsFilePersistJust(
							Global._selectedProfileNum + "/" + "hlp" + ".dat"));
					}catch ( System.Exception ){
					}
					
					// If the deleted profile was the loaded one, the loop keeps the last profile
					// whose name is neither ccccccc nor empty. If none qualifies, the selection
					// still points at the deleted slot, so the check below falls back to 0. The
					// result becomes the loaded profile, and profiles are saved and read back.
					if(Global._selectedProfileNum == Global._selectedProfileNumLoaded){
						//Select any other profile
						foreach(Hashtable _profile_watcher in Global._profiles){
							if(
								!RuntimeServices.EqualityOperator(_profile_watcher["name"], "ccccccc") && 
								!RuntimeServices.EqualityOperator(_profile_watcher["name"], string.Empty)
							)
							{
								Global._selectedProfileNum = (string)_profile_watcher["num"];
							}
						}

						if(RuntimeServices.EqualityOperator((Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"], "ccccccc") ||
							RuntimeServices.EqualityOperator((Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"], string.Empty)) 
						{
							Global._selectedProfileNum = "0";
							Global._selectedProfileNumLoaded = "0";
						}


						Global._selectedProfileNumLoaded = Global._selectedProfileNum;
						Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
						Global.globalBus.SendMessage("_readProfiles");
						Global.globalBus.SendMessage("_read_ProfilesDatas");
						
					} else {
						// Deleting a profile that was not loaded only restores the selection to
						// the loaded profile and saves.
						Global._selectedProfileNum = Global._selectedProfileNumLoaded;
						Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
					}
				}
				Global.GUILabelStroke(new Rect(60, 188, 146, 73), "Да", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				if( GUI.Button( new Rect( 220 + 10, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
				}
				Global.GUILabelStroke(new Rect(220 + 10, 188, 146, 73), "Нет", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
		GUI.EndGroup();
	}

	/// <summary>
	/// OK returns to the face named in Global._profile_create_or_rename, either ProfileCreate or
	/// ProfileRename, and the typed name is kept in _selectedProfileName_Copy.
	/// </summary>
	private void showTellExistingProfileAboutGraphicFace(){
			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 151, 436, 282 ) );
				GUI.Box( new Rect( 0, 0, 436, 282 ), string.Empty, gstyle_common.new_quitquestion_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Внимание!", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 75, 436, 70), "Игрок с таким именем\nуже существует. Введите\nдругое имя.", 
					gstyle_common.font_arial_16_bold_center); 
				if( GUI.Button( new Rect( 145, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", Global._profile_create_or_rename);
				}
				Global.GUILabelStroke(new Rect(145, 188, 146, 73), "OK", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			GUI.EndGroup();
	}

	private void showProfileCreateGraphicFace(){

			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 108, 436, 217 ) );
				GUI.Box( new Rect( 0, 0, 436, 217 ), string.Empty, gstyle_common.pf_create_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Введите ваше имя",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center);
				GUI.SetNextControlName("TextFieldTozCreate");
				// The text field edits _selectedProfileName_Copy on every pass. Each string in
				// Global._symbols is stripped out, then the name is cut to 10 characters; for
				// example, a 12-character name keeps its first 10.
				Global._selectedProfileName_Copy = GUI.TextField(new Rect(0, 85, 436, 40), Global._selectedProfileName_Copy, gstyle_common.font_arial_24_bold_center);
				foreach(string _l in Global._symbols){
					Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Replace(_l, string.Empty);
				}
				if(Global._selectedProfileName_Copy.Length > 10) Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Substring(0, 10);
			GUI.EndGroup();

			// An empty name shows a disabled box in place of OK. The button is drawn outside the
			// group, so its position adds the group origin to (145, 150).
			if( Global._selectedProfileName_Copy == string.Empty){
				GUI.Box( new  Rect( ( Screen.width / 2 ) -218 + 145, ( Screen.height / 2 ) - 108 + 150, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
			} else {
				if( GUI.Button( new  Rect( ( Screen.width / 2 ) -218 + 145, ( Screen.height / 2 ) - 108 + 150, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					// A duplicate name records which dialog to come back to before showing the
					// warning.
					if(Global._isProfileExistsWithTheSameName(Global._selectedProfileName_Copy)){
						Global._profile_create_or_rename = "ProfileCreate";
						Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "TellExistingProfileAbout");
					} else {
						// On success, the dialog closes, the name is written into the selected
						// profile slot, that slot becomes the loaded profile, and profiles are
						// saved and reread. A level 0 player with comics enabled is then sent to
						// Comics1.
						Global._playUI("sound_ui_click");
						Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
						Global._selectedProfileName = Global._selectedProfileName_Copy;
						(Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"] = (string)Global._selectedProfileName;
						Global._selectedProfileNumLoaded = Global._selectedProfileNum;
						Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
						Global.globalBus.SendMessage("_readProfiles");
						Global.globalBus.SendMessage("_read_ProfilesDatas");

						if(Global._letStartWithComics && Global._userLevel == 0){
							Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Comics1");
						}
					}
				}
			}
				Global.GUILabelStroke(new Rect( ( Screen.width / 2 ) -218 + 145, ( Screen.height / 2 ) - 108 + 150 + 23, 146, 73 ), "OK", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 

			// Refocuses the field whenever nothing has focus, so typing always goes into the name.
			if(GUI.GetNameOfFocusedControl() == string.Empty) GUI.FocusControl("TextFieldTozCreate");
	}

	private void showProfileRenameGraphicFace(){

			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 108, 436, 217 ) );
				GUI.Box( new Rect( 0, 0, 436, 217 ), string.Empty, gstyle_common.pf_create_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "Введите новое имя",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center);
				GUI.SetNextControlName("TextFieldTozRename");
				Global._selectedProfileName_Copy = GUI.TextField(new Rect(0, 85, 436, 40), Global._selectedProfileName_Copy, gstyle_common.font_arial_24_bold_center);
				foreach(string _l in Global._symbols){
					Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Replace(_l, string.Empty);
				}
				if(Global._selectedProfileName_Copy.Length > 10) Global._selectedProfileName_Copy = Global._selectedProfileName_Copy.Substring(0, 10);
			GUI.EndGroup();

			
			if( Global._selectedProfileName_Copy == string.Empty){
				GUI.Box( new  Rect( ( Screen.width / 2 ) -218 + 145, ( Screen.height / 2 ) - 108 + 150, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
			} else {
				if( GUI.Button( new  Rect( ( Screen.width / 2 ) -218 + 145, ( Screen.height / 2 ) - 108 + 150, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					// Uses the rename-specific duplicate check. On success, it only writes the
					// name and saves, without changing the loaded profile or rereading profiles.
					if(Global._isProfileExistsWithTheSameName_for_rename(Global._selectedProfileName_Copy)){
						Global._profile_create_or_rename = "ProfileRename";
						Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "TellExistingProfileAbout");
					} else {
						Global._playUI("sound_ui_click");
						Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
						Global._selectedProfileName = Global._selectedProfileName_Copy;
						(Global._profiles[int.Parse(Global._selectedProfileNum)] as Hashtable)["name"] = (string)Global._selectedProfileName;
						Global.globalBus.SendMessage("c_StartController_command_SaveProfiles");
					}
				}
			}
				Global.GUILabelStroke(new Rect( ( Screen.width / 2 ) -218 + 145, ( Screen.height / 2 ) - 108 + 150 + 23, 146, 73 ), "OK", 
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 

			if(GUI.GetNameOfFocusedControl() == string.Empty) GUI.FocusControl("TextFieldTozRename");

	}

	private void showExitToSystemAskGraphicFace(){

			GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 218, ( Screen.height / 2 ) - 151, 436, 282 ) );
				GUI.Box( new Rect( 0, 0, 436, 282 ), string.Empty, gstyle_common.new_quitquestion_background);
				Global.GUILabelStroke(new Rect(0, 25, 436, 40), "ВЫХОД",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				GUI.Label(new Rect(0, 75, 436, 70), "Вы действительно хотите\nвыйти из игры?",
					gstyle_common.font_arial_16_bold_center); 
				// Quit runs a garbage collection and then exits the application.
				if( GUI.Button( new Rect( 60, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					System.GC.Collect();
					Application.Quit();
				}
				Global.GUILabelStroke(new Rect(60, 188, 146, 73), "Выйти",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
				if( GUI.Button( new Rect( 220 + 10, 165, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
					Global._playUI("sound_ui_click");
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "None");
				}
				Global.GUILabelStroke(new Rect(220 + 10, 188, 146, 73), "Отмена",
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center); 
			GUI.EndGroup();
	}

	/// <summary>
	/// Draws a full-screen background and a progress bar in the bottom-right corner.
	/// </summary>
	private void showComlicatedLoaderGraphicFace(){

		GUI.BeginGroup( new Rect( 0 , 0, Screen.width, Screen.height ) );
			GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty, gstyle_common.new_menu_background);
		GUI.EndGroup();

		GUI.BeginGroup( new Rect(Screen.width - 360, Screen.height - 93, 337, 93 ) );
			GUI.Box( new Rect( 0, 21, 337, 52 ), string.Empty, gstyle_common.loader_backProgress);
			GUI.BeginGroup( new Rect(39, 36, 259, 16) );
				// The inner group's width, progress * 259 / 100, clips the full-length front bar;
				// for example, progress 40 shows about 103 pixels.
				GUI.BeginGroup( new Rect(0, 0, Global._progressComplicatedLoader * 259 / 100, 16 ) );
					GUI.Box( new Rect(0, 0, 259, 16), string.Empty, gstyle_common.loader_frontProgress);
				GUI.EndGroup();
			GUI.EndGroup();
			Global.GUILabelStroke(new Rect(0,0,337,60), 
				Global._labelComplicatedLoader,
				gstyle_common.loader_labelProgressShadow, gstyle_common.loader_labelProgress );
		GUI.EndGroup();
	}
}
