/*
 * Draws the game's main-screen interface on each OnGUI pass for whichever screen currentInterface
 * holds: the main menu, a plain background, the credits roll, the draggable mission map, deck
 * selection and the battle HUD. Screens are switched by
 * c_GuiCommonController_command_SetInterface, which this class and other controllers reach through
 * Global.globalBus.SendMessage, and most buttons hand their work to other controllers the same
 * way, by message name. State shared with those controllers lives in Global: profile, level, deck,
 * selected card, map offset, and the pause, lock and tutorial flags. Start must run before the
 * first draw, because each screen uses the style objects it finds.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class c_GuiCommonController : MonoBehaviour {

	/// <summary>
	/// None draws nothing, so the controller stays idle until a SetInterface message arrives.
	/// </summary>
	private CommonGameInterfaces currentInterface = CommonGameInterfaces.None;

	//Гуи стили
	private c_GuiCommonStyleController gstyle_common;
	private c_GuiWindowStyleController gstyle_window;
	private c_GuiMessageStyleController gstyle_message;

	/// <summary>
	/// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the lock is released only
	/// after the game resumes.
	/// </summary>
	public virtual IEnumerator c_GuiCommonController_command_unlockIFace(){
		yield return new WaitForSeconds(0.5f);
		Global.lockCommonInterface = false;
	}

	public virtual void c_GuiCommonController_command_lockIFace(){
		Global.lockCommonInterface = true;
	}

	public virtual void Start()
	{
		// Finds the style objects by the names the game scene gives them; they have to exist when
		// Start runs.
		gstyle_common = (c_GuiCommonStyleController)(GameObject.Find("_gui_styles_common")
			.GetComponent(typeof(c_GuiCommonStyleController)));
		gstyle_window = (c_GuiWindowStyleController)(GameObject.Find("_gui_styles_window")
			.GetComponent(typeof(c_GuiWindowStyleController)));
		gstyle_message = (c_GuiMessageStyleController)(GameObject.Find("_gui_styles_message")
			.GetComponent(typeof(c_GuiMessageStyleController)));
	}

	public virtual void c_GuiCommonController_command_SetInterface(string what){
		// An unrecognized name leaves the current screen unchanged, and the lock handling below
		// still runs for that screen.
		if(what == "None") currentInterface = CommonGameInterfaces.None;
		else if(what == "Base") currentInterface = CommonGameInterfaces.Base;
		else if(what == "BaseBack") currentInterface = CommonGameInterfaces.BaseBack;
		else if(what == "Credits") currentInterface = CommonGameInterfaces.Credits;
		else if(what == "GlobalMap") currentInterface = CommonGameInterfaces.GlobalMap;
		else if(what == "GenerateDeckBattle") currentInterface = CommonGameInterfaces.GenerateDeckBattle;
		else if(what == "RealBattle") currentInterface = CommonGameInterfaces.RealBattle;

		// Switching to None only schedules the unlock; any other screen locks the common interface
		// at once and unlocks it half a second later.
		if(currentInterface == CommonGameInterfaces.None){
			StartCoroutine(this.c_GuiCommonController_command_unlockIFace());
		}
		else {
			this.c_GuiCommonController_command_lockIFace();
			StartCoroutine(this.c_GuiCommonController_command_unlockIFace());
		}
	}

	public virtual void OnGUI()
	{
		GUI.depth = 3;

		// While the face is disabled, the controls drawn below ignore input; the color saved here
		// is put back after drawing.
		if(Global.isGUICommonDisableFace)
		{
			GUI.enabled = false;
			Global.guiCommonDisableFaceColor = GUI.color;
			GUI.color = new Color(1,1,1, 2);
		}

		// The four menu screens draw the black square first; the deck and battle screens draw over
		// the scene.
		switch (currentInterface)
		{
			case CommonGameInterfaces.Base:
				Global.setBlackSquareOnScreen();
				this.showBaseGraphicFace();
				break;
			case CommonGameInterfaces.BaseBack:
				Global.setBlackSquareOnScreen();
				this.showBaseBackGraphicFace();
				break;
			case CommonGameInterfaces.Credits:
				Global.setBlackSquareOnScreen();
				this.showCreditsGraphicFace();
				break;
			case CommonGameInterfaces.GlobalMap:
				Global.setBlackSquareOnScreen();
				this.showGlobalMapGraphicFace();
				break;
			case CommonGameInterfaces.GenerateDeckBattle:
				this.showGenerateDeckBattleGraphicFace();
				break;
			case CommonGameInterfaces.RealBattle:
				this.showRealBattleGraphicFace();
				break;
		}

		if(Global.isGUICommonDisableFace)
		{
			GUI.color = Global.guiCommonDisableFaceColor;
			GUI.enabled = true;
		}
	}

	// --- Part 1: main menu, global map, credits, menu music ---

	//Глобальная карта нарисована в координатах 1920x1080
	private int _global_map_width = 1920;
	private int _global_map_height = 1080;
	/// <summary>
	/// Starts far in the past so the first map draw counts as a fresh opening and centers on the
	/// current level.
	/// </summary>
	private int _global_map_last_frame = -10;
	private bool _isGlobalMapDragging = false;
	/// <summary>
	/// Set once the pointer travels more than 5 pixels. It stays set after release until the next
	/// press, so a drag never ends in a mission click.
	/// </summary>
	private bool _isGlobalMapDragMoved = false;
	private Vector2 _global_map_press_pos = new Vector2();

	/// <summary>
	/// Starts at -100 so the first menu or map draw is more than 10 seconds later and starts the
	/// menu music.
	/// </summary>
	private float _mainMenuMusicTime = -100f;

	//Титры: 34 строки по 40 точек, UpdateController возвращает в меню, когда они ушли вверх на 1360
	private string[] _credits_lines = new string[] {
		"ПОЗДРАВЛЯЕМ!", "Вы спасли страну Оз", "от армии Короля гномов!", "", "",
		"ТИТРЫ", "", "По мотивам сказок", "Л. Ф. Баума и А. М. Волкова", "",
		"Геймдизайн", "Команда разработчиков", "", "Программирование", "Команда разработчиков", "",
		"Графика и анимация", "Команда художников", "", "Музыка и звуки", "Команда звукорежиссёров", "",
		"Тексты и брифинги", "Команда сценаристов", "", "Тестирование", "Команда тестировщиков", "",
		"Благодарим всех, кто помогал", "в создании игры", "", "", "Спасибо за игру!", ""
	};

	private void showBaseGraphicFace(){

		this._keepMainMenuMusic();

		GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty, gstyle_common.new_menu_background);

		string _profileName = this._getLoadedProfileName();

		// The 453-pixel panel is centered: on a 1280-wide screen its left edge is 640 - 226 = 414.
		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 226, 40, 453, 73 ) );
			GUI.Box( new Rect( 0, 0, 453, 73 ), string.Empty, gstyle_common.mobile_realbattle_screennamepanel);
			Global.GUILabelStroke(new Rect(0, 18, 453, 40), "ИГРОК: " + (_profileName == string.Empty ? "НОВЫЙ ИГРОК" : _profileName), 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 
		GUI.EndGroup();

		// Five 73-pixel buttons spaced 83 apart, at 0, 83, 166, 249 and 332, so the last one ends
		// at 405, the group height.
		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 73, ( Screen.height / 2 ) - 200, 146, 405 ) );
			if( GUI.Button( new Rect( 0, 0, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				// Play branches three ways: no profile name opens profile creation, level 0 with
				// comics allowed shows the first comic, and anything else opens the map.
				if(_profileName == string.Empty){
					//Сначала игроку нужно имя
					Global._selectedProfileNum = Global._selectedProfileNumLoaded;
					Global._selectedProfileName_Copy = string.Empty;
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ProfileCreate");
				} else if(Global._letStartWithComics && Global._userLevel == 0){
					//Комикс, затем карта с брифингом первой миссии
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Comics1");
				} else {
					Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "GlobalMap");
				}
			}
			// Labels are drawn after their buttons and 23 pixels lower, so the text sits on top of
			// the button image.
			Global.GUILabelStroke(new Rect(0, 23, 146, 73), "Играть", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 

			if( GUI.Button( new Rect( 0, 83, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				// The loaded profile's number and name are copied into the selection before the
				// list opens.
				Global._selectedProfileNum = Global._selectedProfileNumLoaded;
				Global._selectedProfileName = _profileName;
				Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "ProfileList");
			}
			Global.GUILabelStroke(new Rect(0, 83 + 23, 146, 73), "Игроки", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 

			if( GUI.Button( new Rect( 0, 166, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "Library");
			}
			Global.GUILabelStroke(new Rect(0, 166 + 23, 146, 73), "Энциклопедия", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 

			if( GUI.Button( new Rect( 0, 249, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "Options");
			}
			Global.GUILabelStroke(new Rect(0, 249 + 23, 146, 73), "Настройки", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 

			if( GUI.Button( new Rect( 0, 332, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ExitToSystemAsk");
			}
			Global.GUILabelStroke(new Rect(0, 332 + 23, 146, 73), "Выход", 
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center); 
		GUI.EndGroup();
	}

	private string _getLoadedProfileName(){
		foreach(Hashtable _profile in Global._profiles){
			if(RuntimeServices.EqualityOperator(_profile["num"], Global._selectedProfileNumLoaded)){
				// Profiles are matched by number using boxed equality. A profile whose name equals
				// the stored marker value counts as unnamed, and finding no match also gives an
				// empty name.
				return RuntimeServices.EqualityOperator(_profile["name"], "ccccccc") ? string.Empty : (string)_profile["name"];
			}
		}
		return string.Empty;
	}

	private void showBaseBackGraphicFace(){
		GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty, gstyle_common.new_menu_background);
	}

	private void showCreditsGraphicFace(){

		GUI.Box( new Rect( 0, 0, Screen.width, Screen.height ), string.Empty, gstyle_common.new_menu_background);

		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 300, 0, 600, Screen.height ) );
			int i = 0;
			foreach(string _line in _credits_lines){
				if(_line != string.Empty){
					Global.GUILabelStroke(new Rect(0, Global._creditRotatorY + i * 40, 600, 40), _line, 
						gstyle_common.font_arial_24_bold_center_s,
						gstyle_common.font_arial_24_bold_center); 
				}
				i++;
			}
		GUI.EndGroup();
	}

	private void showGlobalMapGraphicFace(){

		this._keepMainMenuMusic();

		//Карта только что открылась: показать текущий уровень
		if(Time.frameCount > _global_map_last_frame + 1) this._setCameraToCurrentLevel();
		_global_map_last_frame = Time.frameCount;

		//Карту можно тащить мышью
		Vector2 _mouse = Event.current.mousePosition;
		// A press starts a drag only when the face is enabled and the point lies outside the map's
		// buttons; ngmPos stores the pressed point in map coordinates.
		if(!Global.isGUICommonDisableFace && Input.GetMouseButtonDown(0) && Global.notInterfaceOnGlobalMap(_mouse)){
			_isGlobalMapDragging = true;
			_isGlobalMapDragMoved = false;
			_global_map_press_pos = _mouse;
			Global.ngmPos = new Vector2(_mouse.x - Global._global_map_offset_x, _mouse.y - Global._global_map_offset_y);
		}
		if(_isGlobalMapDragging){
			// A move of exactly 5 pixels, such as from 100,100 to 103,104, still counts as a
			// click.
			if((_mouse - _global_map_press_pos).magnitude > 5) _isGlobalMapDragMoved = true;
			if(_isGlobalMapDragMoved){
				// The new offset puts the grabbed map point back under the pointer, and is then
				// clamped.
				Global._global_map_offset_x = Mathf.FloorToInt(_mouse.x - Global.ngmPos.x);
				Global._global_map_offset_y = Mathf.FloorToInt(_mouse.y - Global.ngmPos.y);
				this._normalize_global_map();
			}
			if(!Input.GetMouseButton(0)) _isGlobalMapDragging = false;
		}

		GUI.BeginGroup( new Rect( Global._global_map_offset_x, Global._global_map_offset_y, _global_map_width, _global_map_height ) );
			GUI.Box( new Rect( 0, 0, _global_map_width, _global_map_height ), string.Empty, gstyle_common.new_menu_background);

			foreach(object _key in Global._configGlobalMapArr){
				// Mission keys are stored boxed as floats and floored to ints; a mission with no
				// point list is skipped.
				int _mission = Mathf.FloorToInt(RuntimeServices.UnboxSingle(_key));
				Array _points = Global._configGlobalMap[_mission.ToString()] as Array;
				if(_points == null) continue;

				foreach(Hashtable _point in _points){
					// Only points marked as missions get a button, 60 by 60 and centered on the
					// point.
					if(RuntimeServices.UnboxInt32(_point["ismission"]) != 1) continue;

					Vector2 _pos = (Vector2)_point["pos"];
					Rect _r = new Rect(_pos.x - 30, _pos.y - 30, 60, 60);

					// Missions up to Global._userLevel can be clicked; later ones get a disabled
					// box.
					if(_mission <= Global._userLevel){
						if( GUI.Button( _r, string.Empty, gstyle_common.mobile_realbattle_menu_btn) && !_isGlobalMapDragMoved ) {
							Global._playUI("sound_ui_click");
							this._clickOnMapMission(_mission);
						}

						int _stars = 0;
						// Star counts come from the mission's progress string. Text that does not
						// parse, or a mission past the end of the list, gives no stars.
						if(_mission < Global._missionProgress.length) int.TryParse(Global._missionProgress[_mission] as string, out _stars);
						// Star boxes are 37, 73 or 109 wide and are centered on the point by
						// offsets of 18, 36 and 54; three or more stars show the three-star box.
						if(_stars == 1) 
							GUI.Box( new Rect( _pos.x - 18, _pos.y + 30, 37, 35 ), string.Empty, gstyle_common.new_starsscreen_star_1);
						else if(_stars == 2) 
							GUI.Box( new Rect( _pos.x - 36, _pos.y + 30, 73, 35 ), string.Empty, gstyle_common.new_starsscreen_star_2);
						else if(_stars >= 3) 
							GUI.Box( new Rect( _pos.x - 54, _pos.y + 30, 109, 35 ), string.Empty, gstyle_common.new_starsscreen_star_3);
					} else {
						GUI.Box( _r, string.Empty, gstyle_common.mobile_realbattle_menu_btn_disabled);
					}
					// Missions are numbered from 1 on screen, so mission 0 shows as 1.
					Global.GUILabelStroke(new Rect(_r.x, _r.y + 16, 60, 30), (_mission + 1).ToString(), 
						gstyle_common.font_arial_24_bold_center_s,
						gstyle_common.font_arial_24_bold_center); 
				}
			}
		GUI.EndGroup();

		//Кнопки карты (их места исключает Global.notInterfaceOnGlobalMap)
		if( GUI.Button( new Rect( Screen.width - 151, 5, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GuiCommonController_command_SetInterface", "Base");
		}
		Global.GUILabelStroke(new Rect( Screen.width - 151, 5 + 23, 146, 73 ), "Меню", 
			gstyle_common.font_arial_24_bold_center_s,
			gstyle_common.font_arial_24_bold_center); 

		if( GUI.Button( new Rect( Screen.width - 151, 83, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "Library");
		}
		Global.GUILabelStroke(new Rect( Screen.width - 151, 83 + 23, 146, 73 ), "Энциклопедия", 
			gstyle_common.font_arial_24_bold_center_s,
			gstyle_common.font_arial_24_bold_center); 
	}

	private Vector2 _getGlobalMapMissionPos(int mission){
		// Returns the first mission point of the given mission, or the map center 960,540 when
		// there is none.
		Array _points = Global._configGlobalMap[mission.ToString()] as Array;
		if(_points != null){
			foreach(Hashtable _point in _points){
				if(RuntimeServices.UnboxInt32(_point["ismission"]) == 1) return (Vector2)_point["pos"];
			}
		}
		return new Vector2(_global_map_width / 2, _global_map_height / 2);
	}

	public virtual void _clickOnMapMission(int mission){
		// A mission missing from the level config is ignored.
		if(!Global._gameLevels.ContainsKey(mission.ToString())) return;

		Global._userCurrentLevel = mission;
		// A level with no briefing pages gets an empty array. Then either the first page's
		// character and text are copied, or the defaults below are used when there are no pages.
		Global._briefingDescriptionArray = ((Hashtable)Global._gameLevels[mission.ToString()])["bfrief"] as Array ?? new Array();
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

	//Карта закрывает весь экран, а если экран больше карты - стоит посередине
	public virtual void _normalize_global_map(){
		// On a 1280-wide screen the x offset is clamped to -640..0, so the map's right edge never
		// comes onto the screen; on a 2560-wide screen it is fixed at 320.
		if(Screen.width >= _global_map_width)
			Global._global_map_offset_x = (Screen.width - _global_map_width) / 2;
		else
			Global._global_map_offset_x = Mathf.Clamp(Global._global_map_offset_x, Screen.width - _global_map_width, 0);

		if(Screen.height >= _global_map_height)
			Global._global_map_offset_y = (Screen.height - _global_map_height) / 2;
		else
			Global._global_map_offset_y = Mathf.Clamp(Global._global_map_offset_y, Screen.height - _global_map_height, 0);
	}

	public virtual void _setCameraToCurrentLevel(){
		Vector2 _pos = this._getGlobalMapMissionPos(Global._userLevel);
		// Centers the mission on screen before clamping. On 1280x720, a mission at 1500,300 gives
		// x = 640 - 1500 = -860, clamped to -640, and y = 360 - 300 = 60, clamped to 0.
		Global._global_map_offset_x = Mathf.FloorToInt(Screen.width / 2f - _pos.x);
		Global._global_map_offset_y = Mathf.FloorToInt(Screen.height / 2f - _pos.y);
		this._normalize_global_map();
	}

	public virtual void _playMainMenuMusic(bool isForce){
		// Without force, nothing restarts while menu music is already playing; the time is
		// recorded only when the music is started.
		if(!isForce && this._isMainMenuMusicPlaying()) return;
		_mainMenuMusicTime = Time.time;
		Global._playMusic("sound_music_menu");
	}

	private bool _isMainMenuMusicPlaying(){
		if(Global._globalDestroyer_groups.ContainsKey("globalsound_m")){
			// Looks through the music group kept in Global, skipping entries whose objects are
			// gone.
			foreach(DictionaryEntry kvp in Global._globalDestroyer_groups["globalsound_m"] as Hashtable){
				GameObject someobj = kvp.Value as GameObject;
				if(someobj == null) continue;
				AudioSource _source = (AudioSource)someobj.GetComponent(typeof(AudioSource));
				if(_source.isPlaying && _source.clip != null && _source.clip.name == "sound_music_menu") return true;
			}
		}
		return false;
	}

	//В меню и на карте играет музыка меню (после боя или когда она кончилась - снова)
	private void _keepMainMenuMusic(){
		// Once 10 seconds have passed since the music was last started, this check runs on every
		// draw and starts the menu music again if it has stopped.
		if(Time.time - _mainMenuMusicTime > 10f) this._playMainMenuMusic(false);
	}

	// --- Part 2: deck, battle HUD ---

	private void showGenerateDeckBattleGraphicFace(){
		// A tutorial disables the whole screen, so the previous enabled state is kept here and
		// restored at the end.
		bool _guiEnabled = GUI.enabled;
		if(Global._isTutorialShowing) GUI.enabled = false;

		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 226, 5, 453, 73 ) );
			GUI.Box( new Rect( 0, 0, 453, 73 ), string.Empty, gstyle_common.mobile_realbattle_screennamepanel);
			GUI.Label( new Rect( 0, 18, 453, 73 ), "КОЛОДА", gstyle_common.font_arial_30_modified_center);
		GUI.EndGroup();

		// все карты по порядку; доступны только карты уровня
		GUI.BeginGroup( new Rect( 40, ( Screen.height / 2 ) - 230, 825, 380 ) );
			GUI.Box( new Rect( 0, 0, 825, 380 ), string.Empty, gstyle_common.new_noticescreen_background);
			GUI.Label( new Rect( 28, 15, 600, 30 ), "Выберите карты для боя:", gstyle_common.font_arial_16_bold_left);

			int i = 0;
			foreach(Hashtable oneCard in Global._battleDeckWithAllCards){
				// Fourteen cards per row, 55 pixels apart across and 90 down: card 15 sits in
				// column 1, row 1, at 83,138.
				Rect _r = new Rect( 28 + ( i % 14 ) * 55, 48 + ( i / 14 ) * 90, 54, 83 );
				// Cards outside the level's allowed set show only an empty slot.
				if(Global._battleRightDeck.ContainsKey(oneCard["type"])){
					bool _isInDeck = Global._battleDeckHash.ContainsKey(oneCard["type"]);
					this.drawBattleCard(_r, oneCard, _isInDeck);
					if( GUI.Button( _r, string.Empty, gstyle_common.emptystyle) ) {
						// A click removes a card that is already in the deck and adds one while
						// slots remain; with a full deck it only plays the click sound.
						if(_isInDeck)
							Global.globalBus.SendMessage("c_GameController_Battle_command_UnSetBattleCard", oneCard);
						else if(Global._battleDeck.length < Global._systemSLOTS)
							Global.globalBus.SendMessage("c_GameController_Battle_command_SetBattleCard", oneCard);
						else
							Global._playUI("sound_ui_click");
					}
				} else {
					GUI.Box( _r, string.Empty, gstyle_common.realbattle_card_slot);
				}
				i++;
			}

			GUI.Label( new Rect( 28, 235, 600, 30 ), "Ваша колода: " + Global._battleDeck.length + " из " + Global._systemSLOTS,
				gstyle_common.font_arial_16_bold_left);
			for(int s = 0; s < Global._systemSLOTS; s++){
				Rect _r = new Rect( 28 + s * 55, 265, 54, 83 );
				// Slots past the deck's length are drawn empty; clicking a filled slot removes its
				// card.
				if(s < Global._battleDeck.length){
					Hashtable oneCard = (Hashtable)Global._battleDeck[s];
					this.drawBattleCard(_r, oneCard, false);
					if( GUI.Button( _r, string.Empty, gstyle_common.emptystyle) ) {
						Global.globalBus.SendMessage("c_GameController_Battle_command_UnSetBattleCard", oneCard);
					}
				} else {
					GUI.Box( _r, string.Empty, gstyle_common.realbattle_card_slot);
				}
			}

			if( GUI.Button( new Rect( 651, 270, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
				Global._playUI("sound_ui_click");
				if(this.isDeckReadyForBattle()){
					// On level 0 the tutorial mana flags are reset before the battle starts.
					if(Global._userLevel == 0){
						Global._isTutorialManaHasTaken = false;
						Global._isTutorialManaHasTakenForCheck = false;
					}
					Global.globalBus.SendMessage("c_GameController_Battle_command_LetStartRealBattleWithDeck");
				} else {
					Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "TellNoBattleAbout");
				}
			}
			Global.GUILabelStroke(new Rect(651, 293, 146, 73), "В бой!",
				gstyle_common.font_arial_24_bold_center_s,
				gstyle_common.font_arial_24_bold_center);
		GUI.EndGroup();

		GUI.enabled = _guiEnabled;
	}

	private void drawBattleCard(Rect _r, Hashtable oneCard, bool isSelected){
		// Spells use the spell icon set and other cards the tower set, while a selected card uses
		// the selected set instead: an unselected non-spell of type managenerator uses
		// towers_icons_mobile_managenerator.
		string _icon = RuntimeServices.EqualityOperator(oneCard["cardtype"], "spell") ? "spells_icons_mobile_" : "towers_icons_mobile_";
		GUI.Box( _r, string.Empty, Global.getCommonIconStyle((isSelected ? "selected_mobile_" : _icon) + oneCard["type"], 54));
		Global.GUILabelStroke(new Rect(_r.x + 2, _r.y + 60, 50, 20), oneCard["manacost"].ToString(),
			gstyle_common.font_arial_14_bold_center_s,
			gstyle_common.font_arial_14_bold_center);
	}

	// в колоде должны быть фонтан маны и хотя бы одна боевая башня
	private bool isDeckReadyForBattle(){
		bool _hasMana = false;
		bool _hasTower = false;
		foreach(Hashtable oneCard in Global._battleDeck){
			// Because of the else, the mana fountain counts only as mana and never as a tower, so
			// a deck made only of fountains is refused.
			if(RuntimeServices.EqualityOperator(oneCard["type"], "managenerator"))
				_hasMana = true;
			else if(Global._fullCardsMapForLibrary.ContainsKey(oneCard["type"]) &&
				RuntimeServices.EqualityOperator(((Hashtable)Global._fullCardsMapForLibrary[oneCard["type"]])["libtype"], "towers"))
				_hasTower = true;
		}
		return _hasMana && _hasTower;
	}

	private void showRealBattleGraphicFace(){
		bool _guiEnabled = GUI.enabled;
		if(Global._isTutorialShowing) GUI.enabled = false;

		// колода, мана и снос построек
		GUI.Box( new Rect( 0, Screen.height - 124, Global._mobile_width_battledeck, 124 ), string.Empty, gstyle_common.common_menu_back);
		Global.GUILabelStroke(new Rect(10, Screen.height - 80, 165, 40), "Мана: " + Global._system_manacount,
			gstyle_common.font_arial_24_bold_center_s,
			gstyle_common.font_arial_24_bold_center);

		int i = 0;
		foreach(Hashtable oneCard in Global._battleDeck){
			Rect _r = new Rect( 185 + i * 55, Screen.height - 102, 54, 83 );
			// Cooldown and mana cost are read from their text form on each draw.
			int _cooldown = int.Parse(oneCard["currentcooldown"].ToString());
			bool _isSelected = Global._isCurrentSelectedCard && Global._currentSelectedCardHashtable == oneCard;
			// A card is usable only during battle, with no cooldown left and enough mana.
			bool _canUse = Global._isBattleGoingRightNow && _cooldown <= 0 &&
				int.Parse(oneCard["manacost"].ToString()) <= Global._system_manacount;

			this.drawBattleCard(_r, oneCard, _isSelected);
			if(_cooldown > 0){
				Global.GUILabelStroke(new Rect(_r.x, _r.y + 25, 54, 30), _cooldown.ToString(),
					gstyle_common.font_arial_24_bold_center_s,
					gstyle_common.font_arial_24_bold_center);
			}

			bool _enabled = GUI.enabled;
			// The selected card stays clickable even when it cannot be used, so it can be
			// deselected; the enabled state is restored right after.
			if(!_canUse && !_isSelected) GUI.enabled = false;
			if( GUI.Button( _r, string.Empty, gstyle_common.emptystyle) ) {
				Global._playUI("sound_ui_click");
				if(_isSelected){
					this._unselectBattleCard();
				} else {
					this._selectBattleCard(oneCard);
				}
			}
			GUI.enabled = _enabled;
			i++;
		}

		// The break button sits 15 pixels past the last slot: with 8 slots, at x = 185 + 440 + 15
		// = 640.
		Rect _br = new Rect( 185 + Global._systemSLOTS * 55 + 15, Screen.height - 102, 54, 83 );
		// Break mode means the selected card has type systembreak. Pressing the button again
		// clears it; otherwise the current selection is cleared and c_UpdateController is asked to
		// start break selection.
		bool _isBrake = Global._isCurrentSelectedCard && Global._currentSelectedCardHashtable != null &&
			RuntimeServices.EqualityOperator(Global._currentSelectedCardHashtable["type"], "systembreak");
		bool _brakeEnabled = GUI.enabled;
		if(!Global._isBattleGoingRightNow) GUI.enabled = false;
		if( GUI.Button( _br, string.Empty, _isBrake ? gstyle_common.mobile_realbattle_menu_btn_disabled : gstyle_common.mobile_realbattle_menu_btn) ) {
			if(_isBrake){
				Global._playUI("sound_ui_click");
				this._unselectBattleCard();
			} else {
				this._unselectBattleCard();
				Global.globalBus.SendMessage("c_UpdateController_command_SetBrakeSelection");
			}
		}
		GUI.enabled = _brakeEnabled;
		Global.GUILabelStroke(new Rect(_br.x, _br.y + 30, 54, 25), "Снос",
			gstyle_common.font_arial_14_bold_center_s,
			gstyle_common.font_arial_14_bold_center);

		// ход волн и флажки больших волн
		GUI.BeginGroup( new Rect( ( Screen.width / 2 ) - 80, 5, 130, 55 ) );
			GUI.Box( new Rect( 0, 0, 130, 55 ), string.Empty, gstyle_common.common_menu_back);
			// The share of wave NPCs already out, capped at 1, with the divisor kept at least 1:
			// 30 of 120 shows 25% and a 25-pixel bar.
			float _wavesDone = Mathf.Min(1f, Global._currentOutGoingNpcsFromWavesScreen / (float)Mathf.Max(1, Global._maxNpcsInWaves));
			Global.GUILabelStroke(new Rect(0, 6, 130, 20), "Волны: " + Mathf.FloorToInt(_wavesDone * 100) + "%",
				gstyle_common.font_arial_14_bold_center_s,
				gstyle_common.font_arial_14_bold_center);
			GUI.Box( new Rect( 15, 32, 100, 12 ), string.Empty, gstyle_common.loader_backProgress);
			GUI.Box( new Rect( 15, 32, Mathf.FloorToInt(100 * _wavesDone), 12 ), string.Empty, gstyle_common.loader_frontProgress);
			foreach(object oneFlag in Global._flagsWaves){
				// Each flag is placed at its NPC count along the 100-pixel bar: 60 of 120 puts it
				// at x 65, with its box starting at 57.
				float _fx = 15 + 100f * RuntimeServices.UnboxInt32(oneFlag) / Mathf.Max(1, Global._maxNpcsInWaves);
				GUI.Box( new Rect( _fx - 8, 20, 16, 24 ), string.Empty, gstyle_common.realbattle_flag);
			}
		GUI.EndGroup();

		// пауза и выход в меню
		bool _pauseEnabled = GUI.enabled;
		if(!Global._isBattleGoingRightNow) GUI.enabled = false;
		// Pause first freezes the battle, then shows the pause message; the button works only
		// while the battle is running.
		if( GUI.Button( new Rect( Screen.width - 151, 5, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GameController_Base_command_setGamePauseInBattleMode");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "PauseMessage");
		}
		GUI.enabled = _pauseEnabled;
		Global.GUILabelStroke(new Rect(Screen.width - 151, 28, 146, 73), "Пауза",
			gstyle_common.font_arial_24_bold_center_s,
			gstyle_common.font_arial_24_bold_center);

		// The menu button is not gated on the battle, but the pause call itself does nothing when
		// no battle is running.
		if( GUI.Button( new Rect( Screen.width - 151, 83, 146, 73 ), string.Empty, gstyle_common.mobile_realbattle_menu_btn) ) {
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GameController_Base_command_setGamePauseInBattleMode");
			Global.globalBus.SendMessage("c_GuiMessageController_command_SetInterface", "ExitToMenuAsk");
		}
		Global.GUILabelStroke(new Rect(Screen.width - 151, 106, 146, 73), "В меню",
			gstyle_common.font_arial_24_bold_center_s,
			gstyle_common.font_arial_24_bold_center);

		// Esc - меню паузы
		if(GUI.enabled && Global._isBattleGoingRightNow && Event.current.type == EventType.Repaint && Input.GetKeyDown(KeyCode.Escape)){
			Global._playUI("sound_ui_click");
			Global.globalBus.SendMessage("c_GuiWindowController_command_SetInterface", "PauseMenu");
		}

		// капли маны собирает c_GuiMessageController: сам во время подсказки, по этому сообщению без нее
		if(!Global._isTutorialShowing) Global.globalBus.SendMessage("manaFellOffFromManageneraor");

		GUI.enabled = _guiEnabled;
	}

	private void _unselectBattleCard(){
		Global._isCurrentSelectedCardCatapult = false;
		// Each cursor object is destroyed only if it exists, so this works with nothing selected.
		if(Global._currentSelectedCardCatapultCursorGO != null) Destroy(Global._currentSelectedCardCatapultCursorGO);
		Global._isCurrentSelectedCard = false;
		if(Global._currentSelectedCardCursorTransparentGO != null) Destroy(Global._currentSelectedCardCursorTransparentGO);
		if(Global._currentSelectedCardCursorGO != null) Destroy(Global._currentSelectedCardCursorGO);
		Global._currentSelectedCardHashtable = null;
		Global._isSpellFiredWithOffsetByRow = false;
		Global._isSpellFiredWithOffsetByCell = false;
		Global._selectedCardName = string.Empty;
	}

	// карта выбрана: башня или ловушка ставится кликом по полю (c_UpdateController), заклинание - через c_GameController_BattleSpells
	private void _selectBattleCard(Hashtable oneCard){
		// The old selection and its cursors are removed first; spells are passed on without
		// becoming the selected card.
		this._unselectBattleCard();
		Global._selectedCardName = oneCard["type"].ToString();
		if(RuntimeServices.EqualityOperator(oneCard["cardtype"], "spell")){
			Global.globalBus.SendMessage("c_GameController_BattleSpells_command_SPELL", oneCard);
			return;
		}
		Global._currentSelectedCardHashtable = oneCard;
		// A solid cursor and a transparent one are created from prefabs named after the card type,
		// and the selection time is recorded.
		Global._currentSelectedCardCursorGO = (GameObject)Instantiate(Global.gass.Load("towers_cursor_" + oneCard["type"]),
			Vector3.zero, Quaternion.identity);
		Global._currentSelectedCardCursorTransparentGO = (GameObject)Instantiate(Global.gass.Load("towers_cursor_transparent_" + oneCard["type"]),
			Vector3.zero, Quaternion.identity);
		Global._isCurrentSelectedCard = true;
		Global._currentSelectedCardTime = Time.time;
	}

	// обучение (уровень 0) после первой капли маны: построить еще один фонтан маны, затем начинается первая волна
	public virtual void c_GuiCommonController_tutorial_oneMoreTimeManagenerator(){
		int _index = 0;
		Hashtable _manaCard = null;
		// The fountain's deck index gives the highlight position, which matches the HUD card at
		// 185 + 55·index and Screen.height - 102.
		foreach(Hashtable oneCard in Global._battleDeck){
			if(RuntimeServices.EqualityOperator(oneCard["type"], "managenerator")){
				_manaCard = oneCard;
				break;
			}
			_index++;
		}
		// With no fountain in the deck or no battle running, the tutorial step is skipped and the
		// battle starts.
		if(_manaCard == null || !Global._isBattleGoingRightNow){
			Global.globalBus.SendMessage("c_GameController_Battle_GoStartAfterManaSetInTutorial");
			return;
		}

		Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial",
			new Hashtable(new Hash(){
				{"isSelect", true},
				{"noPause", true},
				{"selectPos", new Vector2(185 + _index * 55, Screen.height - 124 + 22)},
				{"tutorialPos", "top"},
				{"text", "Постройте еще один фонтан маны. Нажмите на карточку."},
				{"callBack", new System.Action(delegate(){
					// Choosing the card selects it, then a second hint asks the player to build
					// it; that hint's callback starts the battle.
					this._selectBattleCard(_manaCard);
					Global.globalBus.SendMessage("c_GuiMessageController_command_ShowTutorial",
						new Hashtable(new Hash(){
							{"isSelect", false},
							{"needSetBuild", true},
							{"noPause", true},
							{"selectPos", new Vector2(0, 0)},
							{"tutorialPos", "top"},
							{"text", "Нажмите на дорожку, чтобы построить фонтан маны."},
							{"callBack", new System.Action(delegate(){
								Global.globalBus.SendMessage("c_GameController_Battle_GoStartAfterManaSetInTutorial");
							})}
						})
					);
				})}
			})
		);
	}

	public virtual void Main()
	{
	}
}
