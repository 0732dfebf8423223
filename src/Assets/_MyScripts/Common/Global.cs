/*
 * Holds the game's shared runtime state as public static fields, together with static helpers for
 * sound, battlefield grid maths, IMGUI drawing, JSON conversion, hashtable utilities and save
 * signing. Menus, battle logic and config loaders read and write these fields directly, so any
 * value set by one scene stays visible to the next. Sound helpers create a "sound_2d" object from
 * the gass bundle and send it with its group name ("globalsound_s" or "globalsound_m") to
 * globalBus. Mute, volume and fade helpers then walk those groups in _globalDestroyer_groups.
 * Coroutines run on the c_DestroyController component of globalBus, because Global is not a
 * MonoBehaviour. gass, globalBus, _walkerCamera and _globalmapambient must be assigned before the
 * sound and style helpers are used.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Every field is static and marked NonSerialized, so nothing here is stored with a scene. All
/// state lives for the whole run, and it is reset only where other code assigns it.
/// </summary>
[Serializable]
public class Global
{
	[NonSerialized]
	public static bool isAndroidBuild;
	[NonSerialized]
	public static bool isIPhoneBuild;
	[NonSerialized]
	public static bool isGameDesignerBuild;
	[NonSerialized]
	public static bool isGameDesignerBuildButWithLevelSave = true;
	[NonSerialized]
	public static bool isEditorRunning = true;
	[NonSerialized]
	public static string _globalLevelSaveFileName = "sl.ini";
	[NonSerialized]
	public static string _globalSplashScreenImagesFileName = "splashimages.cfg";
	[NonSerialized]
	public static float _imageSplashChangeTime = 2f;
	[NonSerialized]
	public static string _globalSplashScreenVideoFileName = "splashvideo.cfg";
	[NonSerialized]
	public static bool _letStartWithComics = true;
	/// <summary>
	/// Single-character strings: line breaks, space and common punctuation, kept as a UnityScript
	/// Array for callers that test or strip characters.
	/// </summary>
	[NonSerialized]
	public static Array _symbols = new Array(new string[] { "\n", "\r", " ", "|", "/", "?", "\\", "!", "@", "#", "$", "%", "^", "&", "*", "(", ")", ";", ",", "±", "_", "+", "=", "}", "{", "\"", ":", ">", "<", "§", "~", "`", "'", "]", "[", "-", ".", "№" });
	[NonSerialized]
	public static string _selectedProfileName = string.Empty;
	[NonSerialized]
	public static string _selectedProfileName_Copy = string.Empty;
	[NonSerialized]
	public static string _selectedProfileNum = string.Empty;
	[NonSerialized]
	public static string _selectedProfileNumLoaded = string.Empty;
	/// <summary>
	/// Profile list; each element is a Hashtable whose "name" entry the two profile-exists checks
	/// compare against. _selectedProfileNum is treated as an index into this list.
	/// </summary>
	[NonSerialized]
	public static Array _profiles = new Array();
	[NonSerialized]
	public static string _profile_create_or_rename = string.Empty;
	[NonSerialized]
	public static bool _pauseAllWaves;
	[NonSerialized]
	public static float _mouseX_pos_for_library_slide_off;
	[NonSerialized]
	public static Hashtable _system_cardsnum = new Hashtable();
	[NonSerialized]
	public static Hashtable _system_cardsnum_str = new Hashtable();
	/// <summary>
	/// Saved music and sound levels, copied by the ducking helper and restored by its _OFF partner;
	/// _playUI also reads the sound copy for the big-wave sound.
	/// </summary>
	[NonSerialized]
	public static int _options_music_volume_orig;
	[NonSerialized]
	public static int _options_sound_volume_orig;
	/// <summary>
	/// Volumes are kept as whole percentages, 0 to 100, and divided by 100 before they reach an
	/// AudioSource.
	/// </summary>
	[NonSerialized]
	public static int _options_music_volume;
	[NonSerialized]
	public static int _options_sound_volume;
	[NonSerialized]
	public static bool _options_is_fullscreen;
	[NonSerialized]
	public static bool _options_is_gamecursor = true;
	[NonSerialized]
	public static bool _isGameFinished;
	[NonSerialized]
	public static Array _missionProgress = new Array();
	[NonSerialized]
	public static string _selectedCardName = string.Empty;
	[NonSerialized]
	public static bool _isTutorial_hasUsedSpell;
	[NonSerialized]
	public static bool _isTutorial_hasUsedTrap;
	[NonSerialized]
	public static bool _isTutorial_hasUsedWall;
	[NonSerialized]
	public static bool _isTutorial_hasUsedBreak;
	[NonSerialized]
	public static bool _isTutorial_hasUsedFlagHugeWave;
	[NonSerialized]
	public static bool _isTutorial_hasDroppedEmerald;
	[NonSerialized]
	public static bool _isTutorial_hasDroppedEmerald_helper;
	[NonSerialized]
	public static bool _isTutorial_hasExplodedEmerald;
	[NonSerialized]
	public static bool _isTutorial_woodsoldier_stop;
	[NonSerialized]
	public static bool _isTutorialShowing;
	[NonSerialized]
	public static bool _isTutorialTimerAutoNextByTimer;
	[NonSerialized]
	public static float _isTutorialTimer;
	/// <summary>
	/// Default of 5 for the tutorial timer count; the timer itself starts at zero.
	/// </summary>
	[NonSerialized]
	public static float _isTutorialTimerCount = 5f;
	[NonSerialized]
	public static bool _isTutorialTimerEnd;
	[NonSerialized]
	public static bool _isTutorialBuildHasSet;
	[NonSerialized]
	public static bool _isTutorialManaHasTaken;
	[NonSerialized]
	public static bool _isTutorialManaHasTakenForCheck;
	[NonSerialized]
	public static string _GAME_CURSOR = "select";
	[NonSerialized]
	public static bool _isSoundOn = true;
	[NonSerialized]
	public static bool _isMusicOn = true;
	[NonSerialized]
	public static AudioSource _globalmapambient;
	[NonSerialized]
	public static float _creditRotatorY;
	[NonSerialized]
	public static bool _is_CreditRotating;
	[NonSerialized]
	public static int _mouseX_pos_for_music_slide = 184;
	[NonSerialized]
	public static int _mouseX_pos_for_sound_slide = 184;
	[NonSerialized]
	public static int _mouseX_pos_for_music_slide_off = 184;
	[NonSerialized]
	public static Array _briefingDescriptionArray = new Array();
	[NonSerialized]
	public static int _briefingDescriptionArrayIndex;
	[NonSerialized]
	public static string _briefingDescription_TEXT = string.Empty;
	[NonSerialized]
	public static string _briefingDescription_CHARIMG = string.Empty;
	[NonSerialized]
	public static bool _isCheetManaDisabled = true;
	[NonSerialized]
	public static bool _isCheetCooldownDisabled = true;
	[NonSerialized]
	public static int _deck_offset_x;
	[NonSerialized]
	public static int _deck_offset_y;
	[NonSerialized]
	public static int _library_deck_offset_x;
	[NonSerialized]
	public static int _library_deck_offset_y;
	[NonSerialized]
	public static float _library_deck_height = 1f;
	[NonSerialized]
	public static string _library_selected_cardname = string.Empty;
	[NonSerialized]
	public static string _library_selected_icon = string.Empty;
	[NonSerialized]
	public static string _library_selected_name = string.Empty;
	[NonSerialized]
	public static string _library_selected_desc = string.Empty;
	[NonSerialized]
	public static string _library_selected_mana = string.Empty;
	[NonSerialized]
	public static bool _isGenerateDeckRuned;
	[NonSerialized]
	public static int _mobile_width_battledeck;
	[NonSerialized]
	public static bool _isGlobalMapRuned;
	[NonSerialized]
	public static int _jackpumpkinhead_numberattack_config;
	[NonSerialized]
	public static float _jackpumpkinhead_pauseOutMin_config;
	[NonSerialized]
	public static float _jackpumpkinhead_pauseOutMax_config;
	[NonSerialized]
	public static float _kinggnome_pauseOutMin_config;
	[NonSerialized]
	public static float _kinggnome_pauseOutMax_config;
	[NonSerialized]
	public static string _kinggnome_mobsrandom_config = string.Empty;
	[NonSerialized]
	public static float _kinggnome_tankdestroypercent_config;
	[NonSerialized]
	public static float _coordsArrowX;
	[NonSerialized]
	public static float _coordsArrowY;
	[NonSerialized]
	public static float _offsetArrowAnimY;
	[NonSerialized]
	public static bool _offsetArrowAnimY_up;
	/// <summary>
	/// Default pause before a wave starts, used until a value from config replaces it.
	/// </summary>
	[NonSerialized]
	public static float _system_pausebeforestartwave_from_config = 20f;
	[NonSerialized]
	public static bool _isIphoneTouchHasClicked;
	[NonSerialized]
	public static bool _isIphoneTouchCanClick;
	[NonSerialized]
	public static float _offset_shell_charge = 4f;
	[NonSerialized]
	public static Hashtable _battleEmptyEnemy = new Hashtable();
	[NonSerialized]
	public static Hashtable _emeraldsSteps = new Hashtable();
	[NonSerialized]
	public static float _someManaHasClickedTime;
	[NonSerialized]
	public static float _letNotLooseBattleTime;
	[NonSerialized]
	public static Array _flagsWaves = new Array();
	[NonSerialized]
	public static float _managenerator_manabubble_hidetime = 5f;
	[NonSerialized]
	public static Hashtable _configSPELLS = new Hashtable();
	[NonSerialized]
	public static Hashtable _configBUILDS = new Hashtable();
	[NonSerialized]
	public static Hashtable _configNPCS = new Hashtable();
	[NonSerialized]
	public static Hashtable _configCOOLDOWNS = new Hashtable();
	[NonSerialized]
	public static Hashtable _configGlobalMap = new Hashtable();
	[NonSerialized]
	public static Array _configGlobalMapArr = new Array();
	[NonSerialized]
	public static int _global_map_offset_x;
	[NonSerialized]
	public static int _global_map_offset_y;
	[NonSerialized]
	public static int shopPAGE;
	[NonSerialized]
	public static int shopTOTALPAGE;
	/// <summary>
	/// Maps a formation index, as a string "0" to "7", to a formation name.
	/// </summary>
	[NonSerialized]
	public static Hashtable _mapFormation = new Hashtable
	{
		{ "0", "simple" },
		{ "1", "suicide" },
		{ "2", "1_random_wave" },
		{ "3", "2_random_wave" },
		{ "4", "3_random_wave" },
		{ "5", "2_near_wave" },
		{ "6", "3_near_wave" },
		{ "7", "full_random_except_suicide" }
	};
	[NonSerialized]
	public static Hashtable _mapSomething = new Hashtable();
	/// <summary>
	/// Display order for the library. A Hashtable has no order, so this array lists every key of
	/// _fullCardsMapForLibrary once, grouped by tab.
	/// </summary>
	[NonSerialized]
	public static Array _fullCardsMapForLibraryArrayOrder = new Array(new string[] { "managenerator", "lodgemunchkins", "towermunchkins", "icetowermunchkins", "balista", "catapult", "flamethrower", "forpost", "multiarrow", "startower", "spellflashing", "spellfreezing", "spellpoisonouscloud", "spellmadness", "spellfireball", "spellfirewall", "spellarmageddon", "spellmagicalbarrier", "spellcalltoarms", "paling", "bomb", "mine", "poppylawn", "scaredowl", "spike", "simplewall", "superwall", "kustarium", "woodsoldier", "woodcapral", "wooddrummer", "woodgeneral", "sabertoothedtiger", "froggnome", "ozmonkey", "dwarf", "dreven", "mushroom", "jackpumpkinhead", "kinggnome" });
	/// <summary>
	/// Tab name to the card first selected when that tab opens; each value is the first entry of
	/// its tab in _fullCardsMapForLibraryArrayOrder.
	/// </summary>
	[NonSerialized]
	public static Hashtable _firstSelectorForLibrarySlots = new Hashtable
	{
		{ "towers", "managenerator" },
		{ "enemies", "woodsoldier" },
		{ "spells", "spellflashing" },
		{ "traps", "bomb" },
		{ "gains", "paling" }
	};
	[NonSerialized]
	public static Array _noticeCardsAndMobs = new Array();
	[NonSerialized]
	public static string _currentNoticeCardOrMob_cname = string.Empty;
	[NonSerialized]
	public static string _currentNoticeCardOrMob_name = string.Empty;
	[NonSerialized]
	public static string _currentNoticeCardOrMob_desc = string.Empty;
	[NonSerialized]
	public static string _currentNoticeCardOrMob_manacost = string.Empty;
	[NonSerialized]
	public static string _currentNoticeCardOrMob_iconame = string.Empty;
	[NonSerialized]
	public static bool _currentNoticeCardOrMob_is_mob;
	[NonSerialized]
	public static Array _randomPaidCards = new Array();
	[NonSerialized]
	public static Array _forRandomAllPaidCards = new Array();
	/// <summary>
	/// Library entry per card key: manacost (string), display name, description, libtype (one of
	/// the _libraryTabs keys) and ptype, which is "free" or "paid".
	/// </summary>
	[NonSerialized]
	public static Hashtable _fullCardsMapForLibrary = new Hashtable
	{
		{ "managenerator", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Фонтан Маны" },
			{ "desc", "Волшебная постройка, время от времени производит каплю маны." },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "startower", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Звездная башня" },
			{ "desc", "Магическая башня, обстреливает врагов сразу на пяти направлениях!" },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "lodgemunchkins", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Сторожка Жевунов" },
			{ "desc", "Защитная башня, обстреливает врагов одиночными огненными зарядами." },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "towermunchkins", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Башня Жевунов" },
			{ "desc", "Улучшенная защитная башня, стреляет двумя огненными зарядами подряд." },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "flamethrower", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Огнемет Мигунов" },
			{ "desc", "Защитная башня, выпускает струю обжигающего пламени с помощью специальной горючей смеси." },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "forpost", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Изумрудный форпост" },
			{ "desc", "Надежное укрепление, обстреливает врагов впереди и позади башни." },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "icetowermunchkins", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Ледяная башня" },
			{ "desc", "Защитная башня, стреляет ледяными зарядами, временно замедляющими передвижение врага." },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "balista", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Самострел Мигунов" },
			{ "desc", "Большой арбалет, который обстреливает как наземных, так и летающих существ." },
			{ "libtype", "towers" },
			{ "ptype", "free" }
		} },
		{ "catapult", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Катапульта Мигунов" },
			{ "desc", "Мощное оружие, наносит врагу смертельный урон в любой выбранной части поля." },
			{ "libtype", "towers" },
			{ "ptype", "paid" }
		} },
		{ "multiarrow", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Многострел" },
			{ "desc", "Мощное оружие, поражает стрелами наземных и летающих существ сразу на трех дорожках." },
			{ "libtype", "towers" },
			{ "ptype", "paid" }
		} },
		{ "spike", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Шипы" },
			{ "desc", "Наносят урон всем наземным существам, кроме древней и боссов." },
			{ "libtype", "traps" },
			{ "ptype", "free" }
		} },
		{ "mine", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Мина" },
			{ "desc", "Наносит врагу большой урон, но для ее активации нужно время." },
			{ "libtype", "traps" },
			{ "ptype", "free" }
		} },
		{ "scaredowl", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Ловушка страха" },
			{ "desc", "Пугает почти всех врагов так, что они переходят на соседнюю дорожку." },
			{ "libtype", "traps" },
			{ "ptype", "free" }
		} },
		{ "bomb", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Бомба" },
			{ "desc", "Убивает почти любого врага в радиусе одной клетки!" },
			{ "libtype", "traps" },
			{ "ptype", "free" }
		} },
		{ "simplewall", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Стена" },
			{ "desc", "Надежное препятствие на пути многих существ, кроме тех, которые могут его перепрыгнуть." },
			{ "libtype", "traps" },
			{ "ptype", "free" }
		} },
		{ "superwall", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Заслон" },
			{ "desc", "Эту высокую каменную стену не может перепрыгнуть никто!" },
			{ "libtype", "traps" },
			{ "ptype", "free" }
		} },
		{ "kustarium", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Кустарий" },
			{ "desc", "Дикое и хищное растение, которое хватает все что движется, а потом медленно переваривает добычу." },
			{ "libtype", "traps" },
			{ "ptype", "paid" }
		} },
		{ "poppylawn", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Маковая лужайка" },
			{ "desc", "На некоторое время усыпляет всех, кто вдохнул аромат маков." },
			{ "libtype", "traps" },
			{ "ptype", "paid" }
		} },
		{ "spellpoisonouscloud", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Ядовитое облако" },
			{ "desc", "Отравляет всех врагов, попавших в облако ядовитых газов." },
			{ "libtype", "spells" },
			{ "ptype", "free" }
		} },
		{ "spellfireball", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Огненный шар" },
			{ "desc", "Взрыв огненного шара наносит врагу страшный урон, но оставляет после себя кратеры." },
			{ "libtype", "spells" },
			{ "ptype", "free" }
		} },
		{ "spellflashing", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Молния" },
			{ "desc", "Небесная молния поражает всех врагов в границах одной клетки поля." },
			{ "libtype", "spells" },
			{ "ptype", "free" }
		} },
		{ "spellfreezing", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Заморозка" },
			{ "desc", "Временно замораживает и останавливает всех врагов на поле." },
			{ "libtype", "spells" },
			{ "ptype", "free" }
		} },
		{ "spellmadness", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Безумие" },
			{ "desc", "Сводит с ума выбранное существо и заставляет его атаковать своих же союзников." },
			{ "libtype", "spells" },
			{ "ptype", "free" }
		} },
		{ "spellfirewall", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Огненная стена" },
			{ "desc", "Сжигает всех врагов на одной дорожке поля." },
			{ "libtype", "spells" },
			{ "ptype", "free" }
		} },
		{ "spellarmageddon", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Армагеддон" },
			{ "desc", "Наносит смертельный урон всем врагам, попавшим под удар огненных метеоритов!" },
			{ "libtype", "spells" },
			{ "ptype", "paid" }
		} },
		{ "spellcalltoarms", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Призыв к оружию" },
			{ "desc", "Временно увеличивает урон от всех башен на поле боя." },
			{ "libtype", "spells" },
			{ "ptype", "paid" }
		} },
		{ "spellmagicalbarrier", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Волшебный барьер" },
			{ "desc", "Создает вокруг башни магическую преграду, увеличивающую прочность строения." },
			{ "libtype", "spells" },
			{ "ptype", "paid" }
		} },
		{ "paling", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Частокол" },
			{ "desc", "Строится вокруг башен и обеспечивает им дополнительную защиту от вражеских атак." },
			{ "libtype", "gains" },
			{ "ptype", "free" }
		} },
		{ "woodsoldier", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Деревянный солдат" },
			{ "desc", "Рядовые дуболомы составляют основу Деревянной армии короля гномов. Для защиты от них стройте башни." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "woodcapral", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Деревянный капрал" },
			{ "desc", "Упорный и закаленный в боях деревянный воин. Его не может остановить даже потеря конечности." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "wooddrummer", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Барабанщик" },
			{ "desc", "Придает силы всем врагам на поле." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "woodgeneral", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Деревянный генерал" },
			{ "desc", "Сильный и опасный враг, продолжает атаку, даже лишившись головы!" },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "sabertoothedtiger", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Саблезуб" },
			{ "desc", "Опасный хищник, может перепрыгнуть любое препятствие, кроме заслона." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "froggnome", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Жабий всадник" },
			{ "desc", "Некоторые Жевуны обучились верховой езде на гигантских жабах. Эти монстры могут перепрыгивать любые постройки, кроме Заслона." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "ozmonkey", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Летучая обезьяна" },
			{ "desc", "Коварные летучие обезьяны воруют ваши постройки! Используйте против этих монстров Самострелы." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "dwarf", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Гном" },
			{ "desc", "Подземный житель, который любит рыть тоннели, делать подкопы и атаковать с тыла. Используйте против гномов Изумрудный форпост." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "dreven", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Древень" },
			{ "desc", "Древень призывает на помощь живые грибы и давит любые преграды на своем пути, будучи раненым. Против него эффективна магия." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "mushroom", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Гриб" },
			{ "desc", "Древни могут призывать разумные грибы в больших количествах. Используйте против них заклинания, бьющие по площади." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "jackpumpkinhead", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Тыквоголовый Джек" },
			{ "desc", "Когда-то он был обыкновенным пугалом, но темная магия превратила его в самого страшного сподвижника короля гномов. Джек забрасывает башни своими взрывоопасными тыквами." },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} },
		{ "kinggnome", new Hashtable
		{
			{ "manacost", "0" },
			{ "name", "Король гномов" },
			{ "desc", "Владыка и повелитель Подземного мира, оседлавший механического Бурильщика – робота, сжигающего все на своем пути. Король гномов – самый опасный из врагов страны Оз!" },
			{ "libtype", "enemies" },
			{ "ptype", "free" }
		} }
	};
	[NonSerialized]
	public static Hashtable _fullCardsPackMapForShop = new Hashtable();
	/// <summary>
	/// Shop entry per card key. "pricecollect" and "pricereal" hold lookup names rather than
	/// numeric prices, "cardlabel" equals the entry's own key, and "type" uses the same tab names
	/// as libtype. Enemies have no entries here.
	/// </summary>
	[NonSerialized]
	public static Hashtable _fullCardsMap = new Hashtable
	{
		{ "spike", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "buscollprice" },
			{ "pricereal", "busrealprice" },
			{ "cardlabel", "spike" },
			{ "descr", "Шипы" },
			{ "type", "traps" }
		} },
		{ "managenerator", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "manasourcecollprice" },
			{ "pricereal", "manasourcerealprice" },
			{ "cardlabel", "managenerator" },
			{ "descr", "Фонтан Маны" },
			{ "type", "towers" }
		} },
		{ "spellarmageddon", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "armageddoncollprice" },
			{ "pricereal", "armageddonrealprice" },
			{ "cardlabel", "spellarmageddon" },
			{ "descr", "Армагеддон" },
			{ "type", "spells" }
		} },
		{ "catapult", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "catapultwinkiescollprice" },
			{ "pricereal", "catapultwinkiesrealprice" },
			{ "cardlabel", "catapult" },
			{ "descr", "Катапульта Мигунов" },
			{ "type", "towers" }
		} },
		{ "spellpoisonouscloud", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "poisoncloudcollprice" },
			{ "pricereal", "poisoncloudrealprice" },
			{ "cardlabel", "spellpoisonouscloud" },
			{ "descr", "Ядовитое облако" },
			{ "type", "spells" }
		} },
		{ "spellfireball", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "fireballcollprice" },
			{ "pricereal", "fireballrealprice" },
			{ "cardlabel", "spellfireball" },
			{ "descr", "Огненный шар" },
			{ "type", "spells" }
		} },
		{ "spellmagicalbarrier", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "magicalbarriercollprice" },
			{ "pricereal", "magicalbarrierrealprice" },
			{ "cardlabel", "spellmagicalbarrier" },
			{ "descr", "Волшебный барьер" },
			{ "type", "spells" }
		} },
		{ "spellcalltoarms", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "calltoarmscollprice" },
			{ "pricereal", "calltoarmsrealprice" },
			{ "cardlabel", "spellcalltoarms" },
			{ "descr", "Призыв к оружию" },
			{ "type", "spells" }
		} },
		{ "spellflashing", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "lightningcollprice" },
			{ "pricereal", "lightningrealprice" },
			{ "cardlabel", "spellflashing" },
			{ "descr", "Молния" },
			{ "type", "spells" }
		} },
		{ "mine", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "minecollprice" },
			{ "pricereal", "minerealprice" },
			{ "cardlabel", "mine" },
			{ "descr", "Мина" },
			{ "type", "traps" }
		} },
		{ "scaredowl", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "trapoffearcollprice" },
			{ "pricereal", "trapoffearrealprice" },
			{ "cardlabel", "scaredowl" },
			{ "descr", "Ловушка страха" },
			{ "type", "traps" }
		} },
		{ "multiarrow", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "lotofarrowscollprice" },
			{ "pricereal", "lotofarrowsrealprice" },
			{ "cardlabel", "multiarrow" },
			{ "descr", "Многострел" },
			{ "type", "towers" }
		} },
		{ "spellfreezing", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "frostcollprice" },
			{ "pricereal", "frostrealprice" },
			{ "cardlabel", "spellfreezing" },
			{ "descr", "Заморозка" },
			{ "type", "spells" }
		} },
		{ "paling", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "palisadecollprice" },
			{ "pricereal", "palisaderealprice" },
			{ "cardlabel", "paling" },
			{ "descr", "Частокол" },
			{ "type", "gains" }
		} },
		{ "kustarium", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "bushcollprice" },
			{ "pricereal", "bushrealprice" },
			{ "cardlabel", "kustarium" },
			{ "descr", "Кустарий" },
			{ "type", "traps" }
		} },
		{ "spellmadness", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "follycollprice" },
			{ "pricereal", "follyrealprice" },
			{ "cardlabel", "spellmadness" },
			{ "descr", "Безумие" },
			{ "type", "spells" }
		} },
		{ "startower", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "startowercollprice" },
			{ "pricereal", "startowerrealprice" },
			{ "cardlabel", "startower" },
			{ "descr", "Звездная башня" },
			{ "type", "towers" }
		} },
		{ "spellfirewall", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "firewallcollprice" },
			{ "pricereal", "firewallrealprice" },
			{ "cardlabel", "spellfirewall" },
			{ "descr", "Огненная стена" },
			{ "type", "spells" }
		} },
		{ "poppylawn", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "poppylawncollprice" },
			{ "pricereal", "poppylawnrealprice" },
			{ "cardlabel", "poppylawn" },
			{ "descr", "Маковая лужайка" },
			{ "type", "traps" }
		} },
		{ "simplewall", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "wallcollprice" },
			{ "pricereal", "wallrealprice" },
			{ "cardlabel", "simplewall" },
			{ "descr", "Стена" },
			{ "type", "traps" }
		} },
		{ "superwall", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "covercollprice" },
			{ "pricereal", "coverrealprice" },
			{ "cardlabel", "superwall" },
			{ "descr", "Заслон" },
			{ "type", "traps" }
		} },
		{ "towermunchkins", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "towermunchkinscollprice" },
			{ "pricereal", "towermunchkinsrealprice" },
			{ "cardlabel", "towermunchkins" },
			{ "descr", "Башня Жевунов" },
			{ "type", "towers" }
		} },
		{ "lodgemunchkins", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "lodgemunchkinscollprice" },
			{ "pricereal", "lodgemunchkinsrealprice" },
			{ "cardlabel", "lodgemunchkins" },
			{ "descr", "Сторожка Жевунов" },
			{ "type", "towers" }
		} },
		{ "flamethrower", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "flamethrowerwinkiescollprice" },
			{ "pricereal", "flamethrowerwinkiesrealprice" },
			{ "cardlabel", "flamethrower" },
			{ "descr", "Огнемет Мигунов" },
			{ "type", "towers" }
		} },
		{ "bomb", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "bombcollprice" },
			{ "pricereal", "bombrealprice" },
			{ "cardlabel", "bomb" },
			{ "descr", "Бомба" },
			{ "type", "traps" }
		} },
		{ "forpost", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "emeraldoutpostcollprice" },
			{ "pricereal", "emeraldoutpostrealprice" },
			{ "cardlabel", "forpost" },
			{ "descr", "Изумрудный форпост" },
			{ "type", "towers" }
		} },
		{ "icetowermunchkins", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "frozentowercollprice" },
			{ "pricereal", "frozentowerrealprice" },
			{ "cardlabel", "icetowermunchkins" },
			{ "descr", "Ледяная башня" },
			{ "type", "towers" }
		} },
		{ "balista", new Hashtable
		{
			{ "avaible", "1" },
			{ "pricecollect", "bowwinkiescollprice" },
			{ "pricereal", "bowwinkiesrealprice" },
			{ "cardlabel", "balista" },
			{ "descr", "Самострел Мигунов" },
			{ "type", "towers" }
		} }
	};
	/// <summary>
	/// Slot count, default 10.
	/// </summary>
	[NonSerialized]
	public static int _systemSLOTS = 10;
	[NonSerialized]
	public static int mapRows;
	[NonSerialized]
	public static Hashtable _gameLevels = new Hashtable();
	[NonSerialized]
	public static Hashtable _battleRightDeck = new Hashtable();
	[NonSerialized]
	public static int _userLevel;
	[NonSerialized]
	public static int _userCurrentLevel;
	[NonSerialized]
	public static WWW downloadBattleField;
	[NonSerialized]
	public static bool isDownloadBattleField;
	/// <summary>
	/// -1 marks that no random row has been picked yet.
	/// </summary>
	[NonSerialized]
	public static int battleLastRandomRow = -1;
	[NonSerialized]
	public static Array _commonSpellMagicbarrierEffs = new Array();
	[NonSerialized]
	public static Array _commonSpellCalltoarmsEffs = new Array();
	[NonSerialized]
	public static bool _isSpellMagicbarrier;
	[NonSerialized]
	public static bool _isSpellCalltoarms;
	[NonSerialized]
	public static float _absorbDamagePercent_spellmagicbarrier;
	[NonSerialized]
	public static float _increaseDamagePercent_spellcalltoarms;
	[NonSerialized]
	public static Hashtable _fireball_craters = new Hashtable();
	[NonSerialized]
	public static float _icetower_durationslowage = 5f;
	[NonSerialized]
	public static float _icetower_percentslowage = 30f;
	[NonSerialized]
	public static float _drummerDamagePercentBonus = 20f;
	[NonSerialized]
	public static Array _drummersLive = new Array();
	[NonSerialized]
	public static bool _isSpellFiredWithOffsetByRow;
	[NonSerialized]
	public static bool _isSpellFiredWithOffsetByCell;
	[NonSerialized]
	public static bool _isBattleMessageFadeOut;
	[NonSerialized]
	public static bool _isBattleMessageFadeIn;
	[NonSerialized]
	public static float _battleMessageFade = 1f;
	[NonSerialized]
	public static Hashtable _managenerator_manaproduct = new Hashtable();
	[NonSerialized]
	public static Hashtable _battleEmeraldBotleHoverToons = new Hashtable();
	[NonSerialized]
	public static Hashtable _battleCatapultHoverToons = new Hashtable();
	[NonSerialized]
	public static Hashtable _battleEmeraldBotles = new Hashtable();
	[NonSerialized]
	public static bool _isCurrentSelectedCardCatapult;
	[NonSerialized]
	public static GameObject _currentSelectedCardCatapultGO;
	[NonSerialized]
	public static float _currentSelectedCardCatapultTime;
	[NonSerialized]
	public static float _currentSelectedCardCatapultOneTime;
	[NonSerialized]
	public static GameObject _currentSelectedCardCatapultCursorGO;
	[NonSerialized]
	public static bool _isCurrentSelectedCard;
	[NonSerialized]
	public static Hashtable _currentSelectedCardHashtable = new Hashtable();
	[NonSerialized]
	public static GameObject _currentSelectedCardCursorGO;
	[NonSerialized]
	public static GameObject _currentSelectedCardCursorTransparentGO;
	[NonSerialized]
	public static float _currentSelectedCardTime;
	[NonSerialized]
	public static bool _isMessageFinalWaveHasShowed;
	[NonSerialized]
	public static string _textureMsgTypeCurrent = "readystart";
	[NonSerialized]
	public static string _messageFaceBeforePause = "None";
	[NonSerialized]
	public static int _fadeDownCounterForLooseBattleGame;
	[NonSerialized]
	public static bool _isFadeDownCounterForLooseBattleGame;
	[NonSerialized]
	public static bool _isGameWasJustLoose;
	[NonSerialized]
	public static float _fadeDownCounterForLooseBattleGameTime;
	[NonSerialized]
	public static float _allWavesHasGoneTimer;
	[NonSerialized]
	public static bool _allWavesHasGone;
	[NonSerialized]
	public static Hashtable _battleEmeralds = new Hashtable();
	[NonSerialized]
	public static Hashtable _towers = new Hashtable();
	[NonSerialized]
	public static Hashtable _traps = new Hashtable();
	/// <summary>
	/// Buckets "0" to "4" are created up front, so code that indexes _mobs by these keys finds a
	/// Hashtable without checking first.
	/// </summary>
	[NonSerialized]
	public static Hashtable _mobs = new Hashtable
	{
		{ "0", new Hashtable() },
		{ "1", new Hashtable() },
		{ "2", new Hashtable() },
		{ "3", new Hashtable() },
		{ "4", new Hashtable() }
	};
	/// <summary>
	/// Mana counter starting at 25; the _from_config copy keeps the configured start value.
	/// </summary>
	[NonSerialized]
	public static int _system_manacount = 25;
	[NonSerialized]
	public static int _system_manacount_from_config = 25;
	[NonSerialized]
	public static int _currentOutGoingNpcsFromWaves;
	[NonSerialized]
	public static int _currentOutGoingNpcsFromWavesScreen;
	[NonSerialized]
	public static float _currentOutGoingNpcsFromWavesScreenTime;
	[NonSerialized]
	public static int _maxNpcsInWaves = 10;
	[NonSerialized]
	public static int _levelRatingStars_num = 1;
	[NonSerialized]
	public static Array _battleWaves = new Array();
	[NonSerialized]
	public static Array _battleDeckWithAllCards = new Array();
	[NonSerialized]
	public static Array _battleDeck = new Array();
	[NonSerialized]
	public static Hashtable _battleDeckHash = new Hashtable();
	[NonSerialized]
	public static float _battleDeckCooldownTime;
	[NonSerialized]
	public static bool _isPausedByInterface;
	[NonSerialized]
	public static bool _isBattleGoingRightNow;
	[NonSerialized]
	public static bool _isGameFocused = true;
	[NonSerialized]
	public static bool _isGamePaused;
	[NonSerialized]
	public static float _gameFocusLooseTime;
	[NonSerialized]
	public static bool _canWeCameraControll;
	[NonSerialized]
	public static Vector3 realmPos = default(Vector3);
	/// <summary>
	/// Cache of GUIStyles keyed by image name, filled by generate_CommonStyles.
	/// </summary>
	[NonSerialized]
	public static Hashtable _commonStyles_store = new Hashtable();
	[NonSerialized]
	public static int _progressComplicatedLoader;
	[NonSerialized]
	public static string _labelComplicatedLoader = string.Empty;
	/// <summary>
	/// _globalDestroyer_groups maps a group name to a Hashtable whose values are GameObjects. The
	/// sound helpers read the groups "globalsound_s" and "globalsound_m" from it.
	/// </summary>
	[NonSerialized]
	public static Hashtable _globalDestroyer = new Hashtable();
	[NonSerialized]
	public static Hashtable _globalDestroyer_groups = new Hashtable();
	/// <summary>
	/// Asset bundles. gass is the one every sound, texture and "sound_2d" prefab is loaded from in
	/// this class.
	/// </summary>
	[NonSerialized]
	public static AssetBundle gbattlescene;
	[NonSerialized]
	public static AssetBundle gmainscene;
	[NonSerialized]
	public static AssetBundle gass;
	[NonSerialized]
	public static GameObject _walkerCamera;
	[NonSerialized]
	public static bool isGameLoaded;
	[NonSerialized]
	public static GameObject globalBus;
	[NonSerialized]
	public static Vector2 gmPos;
	[NonSerialized]
	public static Vector2 gmrPos;
	[NonSerialized]
	public static Vector2 ngmPos;
	[NonSerialized]
	public static bool lockInterface;
	[NonSerialized]
	public static Color guiCommonDisableFaceColor;
	[NonSerialized]
	public static Color guiWindowDisableFaceColor;
	[NonSerialized]
	public static Color guiMessageDisableFaceColor;
	[NonSerialized]
	public static bool lockCommonInterface;
	[NonSerialized]
	public static bool lockWindowInterface;
	[NonSerialized]
	public static bool lockMessageInterface;
	[NonSerialized]
	public static bool isGUICommonDisableFace;
	[NonSerialized]
	public static bool isGUIWindowDisableFace;
	[NonSerialized]
	public static bool isGUIMessageDisableFace;
	[NonSerialized]
	public static Hashtable _security_hash = new Hashtable();
	[NonSerialized]
	public static string _libraryTabsCurrent = "towers";
	/// <summary>
	/// Tab keys; they match the libtype values and the keys of _libraryTabsNames.
	/// </summary>
	[NonSerialized]
	public static Array _libraryTabs = new Array(new string[] { "towers", "enemies", "spells", "traps", "gains" });
	[NonSerialized]
	public static Hashtable _libraryTabsNames = new Hashtable
	{
		{ "towers", "Башни" },
		{ "enemies", "Враги" },
		{ "spells", "Магия" },
		{ "traps", "Ловушки" },
		{ "gains", "Улучшения" }
	};

	/// <summary>
	/// True when a profile other than the selected one already has pname, so renaming a profile to
	/// its current name is allowed. _selectedProfileNum must parse as an int, or int.Parse throws.
	/// </summary>
	public static bool _isProfileExistsWithTheSameName_for_rename(string pname)
	{
		int count = 0;
		foreach (Hashtable my_ht in _profiles)
		{
			// count tracks the list index, so the entry at the selected index is skipped. Equals
			// compares the strings case-sensitively.
			if (int.Parse(_selectedProfileNum) != count && Equals(my_ht["name"], pname)) return true;
			count++;
		}
		return false;
	}

	/// <summary>
	/// True when any profile, the selected one included, has exactly this name; an empty _profiles
	/// gives false.
	/// </summary>
	public static bool _isProfileExistsWithTheSameName(string pname)
	{
		foreach (Hashtable my_ht in _profiles)
		{
			if (Equals(my_ht["name"], pname)) return true;
		}
		return false;
	}

	public static void _saveGlobalOptions(int musicvolume, int soundvolume)
	{
		// Writes one line, fullscreen|music|sound|cursor, with the flags as "0" or "1". For
		// example, fullscreen on, 80, 60 and cursor on give "1|80|60|1". The volumes come from the
		// arguments, not from the option fields.
		Persist.writeStringToFilePersistJust((!_options_is_fullscreen ? "0" : "1") + "|" + musicvolume.ToString() + "|" + soundvolume.ToString() + "|" + (!_options_is_gamecursor ? "0" : "1") + "", "config.ut");
	}

	/// <summary>
	/// Mutes the ambient source and every object in the sound group; the music group is left
	/// untouched.
	/// </summary>
	public static void _game_OffSound()
	{
		_p_muteGameSound("globalsound_s", true);
		_globalmapambient.mute = true;
	}

	public static void _game_OnSound()
	{
		_p_muteGameSound("globalsound_s", false);
		_globalmapambient.mute = false;
	}

	public static void _game_OffMusic()
	{
		_p_muteGameSound("globalsound_m", true);
	}

	public static void _game_OnMusic()
	{
		_p_muteGameSound("globalsound_m", false);
	}

	/// <summary>
	/// Applies the stored percentage to the sound group, for example 75 becomes 0.75. Objects
	/// created later take their volume in _playSound or _playUI.
	/// </summary>
	public static void _game_VolumeSound()
	{
		_p_volumeGameSound("globalsound_s", _options_sound_volume / 100f * 1f);
	}

	public static void _game_VolumeMusic()
	{
		_p_volumeGameSound("globalsound_m", _options_music_volume / 100f * 1f);
	}

	/// <summary>
	/// Ducks both channels to a third while the saved copies keep the full levels. Each call must
	/// be matched by the _OFF call before the next one, otherwise the saved copies take the already
	/// lowered values.
	/// </summary>
	public static void _game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain()
	{
		_options_music_volume_orig = _options_music_volume;
		_options_sound_volume_orig = _options_sound_volume;
		// FloorToInt after dividing by 3: 80 gives 26, and 2 gives 0.
		_options_music_volume = Mathf.FloorToInt(_options_music_volume / 3f);
		_options_sound_volume = Mathf.FloorToInt(_options_sound_volume / 3f);
		_p_volumeGameSound("globalsound_s", _options_sound_volume / 100f * 1f);
		_p_volumeGameSound("globalsound_m", _options_music_volume / 100f * 1f);
	}

	/// <summary>
	/// Restores the levels saved by the ducking call and reapplies them to both groups.
	/// </summary>
	public static void _game_makeAllSoundAndMusicSomeQuietForBigWaveSoundAndReturnItAgain_OFF()
	{
		_options_music_volume = _options_music_volume_orig;
		_options_sound_volume = _options_sound_volume_orig;
		_p_volumeGameSound("globalsound_s", _options_sound_volume / 100f * 1f);
		_p_volumeGameSound("globalsound_m", _options_music_volume / 100f * 1f);
	}

	/// <summary>
	/// Sets mute on the AudioSource of each live object in the group. Entries whose object has been
	/// destroyed are skipped by the null test. A missing group does nothing, except for the ambient
	/// source in the sound case.
	/// </summary>
	public static void _p_muteGameSound(string wgroup, bool isMute)
	{
		// The ambient source is not in a group, so it is handled here by name; _globalmapambient
		// must be assigned for the sound group.
		if (wgroup == "globalsound_s") _globalmapambient.mute = isMute;
		if (_globalDestroyer_groups.ContainsKey(wgroup))
		{
			foreach (DictionaryEntry kvp in _globalDestroyer_groups[wgroup] as Hashtable)
			{
				GameObject someobj = kvp.Value as GameObject;
				if (someobj != null) (someobj.GetComponent(typeof(AudioSource)) as AudioSource).mute = isMute;
			}
		}
	}

	/// <summary>
	/// True as soon as one live object in the music group has a playing AudioSource; false for a
	/// missing or empty group.
	/// </summary>
	public static bool _p_CheckIfMusicPlaying()
	{
		if (_globalDestroyer_groups.ContainsKey("globalsound_m"))
		{
			foreach (DictionaryEntry kvp in _globalDestroyer_groups["globalsound_m"] as Hashtable)
			{
				GameObject someobj = kvp.Value as GameObject;
				if (someobj != null && ((AudioSource)someobj.GetComponent(typeof(AudioSource))).isPlaying) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same walk as _p_muteGameSound, but it sets volume, which Unity takes in the range 0 to 1.
	/// </summary>
	public static void _p_volumeGameSound(string wgroup, float vol)
	{
		if (wgroup == "globalsound_s") _globalmapambient.volume = vol;
		if (_globalDestroyer_groups.ContainsKey(wgroup))
		{
			foreach (DictionaryEntry kvp in _globalDestroyer_groups[wgroup] as Hashtable)
			{
				GameObject someobj = kvp.Value as GameObject;
				if (someobj != null) (someobj.GetComponent(typeof(AudioSource)) as AudioSource).volume = vol;
			}
		}
	}

	/// <summary>
	/// Fades out and destroys every current music object, so that _playMusic leaves only the new
	/// track.
	/// </summary>
	public static void _p_musicTakeSingle()
	{
		if (_globalDestroyer_groups.ContainsKey("globalsound_m"))
		{
			foreach (DictionaryEntry kvp in _globalDestroyer_groups["globalsound_m"] as Hashtable)
			{
				GameObject someobj = kvp.Value as GameObject;
				// The coroutine is started on globalBus's c_DestroyController, because a static
				// class cannot run coroutines. Each object gets its own 3.5 second fade.
				if (someobj != null) ((c_DestroyController)globalBus.GetComponent(typeof(c_DestroyController))).StartCoroutine(_p_FadeAudio_destroy(3.5f, "FadeOut", someobj));
			}
		}
	}

	/// <summary>
	/// Fades the AudioSource between 0 and the music volume over about timer seconds, then destroys
	/// the object. Any fadeType other than "FadeIn" fades out.
	/// </summary>
	public static IEnumerator _p_FadeAudio_destroy(float timer, string fadeType, GameObject someobj)
	{
		if (someobj != null)
		{
			float start = fadeType == "FadeIn" ? 0f : _options_music_volume / 100f * 1f;
			float end = fadeType == "FadeIn" ? _options_music_volume / 100f * 1f : 0f;
			float i = 0f;
			// i goes from 0 to past 1 at 1/timer per second of frame time. With timer 4 and 60
			// fps, each frame adds about 0.0042, so it takes about 240 frames. Lerp clamps, so the
			// final frame lands on end.
			float step = 1f / timer;
			while (i <= 1f)
			{
				i += step * Time.deltaTime;
				if (someobj != null) (someobj.GetComponent(typeof(AudioSource)) as AudioSource).volume = Mathf.Lerp(start, end, i);
				yield return null;
			}
			// DestroyImmediate runs only after the loop; destroying the object earlier just stops
			// the volume writes through the null check.
			UnityEngine.Object.DestroyImmediate(someobj);
		}
	}

	/// <summary>
	/// Same fade as _p_FadeAudio_destroy, but the object is kept; _playMusic uses it to fade a new
	/// track in.
	/// </summary>
	public static IEnumerator _p_FadeAudio(float timer, string fadeType, GameObject someobj)
	{
		if (someobj != null)
		{
			float start = fadeType == "FadeIn" ? 0f : _options_music_volume / 100f * 1f;
			float end = fadeType == "FadeIn" ? _options_music_volume / 100f * 1f : 0f;
			float i = 0f;
			float step = 1f / timer;
			while (i <= 1f)
			{
				i += step * Time.deltaTime;
				if (someobj != null) (someobj.GetComponent(typeof(AudioSource)) as AudioSource).volume = Mathf.Lerp(start, end, i);
				yield return null;
			}
		}
	}

	/// <summary>
	/// Plays a one-shot UI sound on a new "sound_2d" object attached to the walker camera and
	/// registers it in the sound group. Nothing happens without a camera or with an empty clip
	/// name.
	/// </summary>
	public static void _playUI(string whatsound)
	{
		if (_walkerCamera == null || whatsound == string.Empty) return;
		GameObject one = (GameObject)UnityEngine.Object.Instantiate(gass.Load("sound_2d"), _walkerCamera.transform.position, Quaternion.identity);
		one.transform.parent = _walkerCamera.transform;
		one.transform.localPosition = Vector3.zero;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).clip = (AudioClip)gass.Load(whatsound);
		// Honors the sound switch. The volume line below gives "sound_ui_bigwave" the saved
		// pre-ducking level, so it stays loud while the ducking helper has the rest cut to a
		// third.
		if (!_isSoundOn) (one.GetComponent(typeof(AudioSource)) as AudioSource).mute = true;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).volume = whatsound == "sound_ui_bigwave" ? _options_sound_volume_orig / 100f * 1f : _options_sound_volume / 100f * 1f;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).Stop();
		(one.GetComponent(typeof(AudioSource)) as AudioSource).Play();
		// Sent by message, so globalBus needs a component with this method; the group name decides
		// which mute and volume calls reach the object later.
		globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array { 
			"globalsound_s", 
			one
		});
	}

	/// <summary>
	/// Like _playUI, but the sound is parented to obj at its origin, so it follows that object. It
	/// always uses the current sound volume.
	/// </summary>
	public static void _playSound(GameObject obj, string whatsound)
	{
		if (obj == null || whatsound == string.Empty) return;
		GameObject one = (GameObject)UnityEngine.Object.Instantiate(gass.Load("sound_2d"), obj.transform.position, Quaternion.identity);
		one.transform.parent = obj.transform;
		one.transform.localPosition = Vector3.zero;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).clip = (AudioClip)gass.Load(whatsound);
		if (!_isSoundOn) (one.GetComponent(typeof(AudioSource)) as AudioSource).mute = true;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).volume = _options_sound_volume / 100f * 1f;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).Stop();
		(one.GetComponent(typeof(AudioSource)) as AudioSource).Play();
		globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array { 
			"globalsound_s", 
			one
		});
	}

	/// <summary>
	/// Replaces the current music: old tracks fade out over 3.5 s while the new one fades in from 0
	/// over 4 s. Mute follows _isMusicOn.
	/// </summary>
	public static void _playMusic(string whatsound)
	{
		if (_walkerCamera == null || whatsound == string.Empty) return;
		// This must run before the new object joins the music group, or the new track would be
		// faded out with the old ones.
		_p_musicTakeSingle();
		GameObject one = (GameObject)UnityEngine.Object.Instantiate(gass.Load("sound_2d"), _walkerCamera.transform.position, Quaternion.identity);
		one.transform.parent = _walkerCamera.transform;
		one.transform.localPosition = Vector3.zero;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).clip = (AudioClip)gass.Load(whatsound);
		if (!_isMusicOn) (one.GetComponent(typeof(AudioSource)) as AudioSource).mute = true;
		(one.GetComponent(typeof(AudioSource)) as AudioSource).Stop();
		(one.GetComponent(typeof(AudioSource)) as AudioSource).Play();
		((c_DestroyController)globalBus.GetComponent(typeof(c_DestroyController))).StartCoroutine(_p_FadeAudio(4, "FadeIn", one));
		globalBus.SendMessage("c_DestroyController_command_ADD_to_GROUP", new Array { 
			"globalsound_m", 
			one
		});
	}

	/// <summary>
	/// Splits keys on the first character of separator and checks a two-level path. For example,
	/// "towers|x" with "|" tests hash["towers"] and then its key "x". The first-level value must be
	/// a Hashtable, and keys must contain the separator.
	/// </summary>
	public static bool _containskeys(Hashtable hash, string keys, string separator)
	{
		Array arr = (Array)keys.Split(separator[0]);
		return hash.ContainsKey(arr[0]) && (hash[arr[0]] as Hashtable).ContainsKey(arr[1]);
	}

	/// <summary>
	/// Reads the two-level path that _containskeys checks, so call that first. DuckTyped lets Boo
	/// and UnityScript callers use the result without casts.
	/// </summary>
	[Boo.Lang.DuckTyped]
	public static object _getValueByKeys(Hashtable hash, string keys, string separator)
	{
		Array arr = (Array)keys.Split(separator[0]);
		return (hash[arr[0]] as Hashtable)[arr[1]];
	}

	/// <summary>
	/// Crit roll: above half health, chI is the crit chance in percent, otherwise chH is.
	/// Random.Range(0,100) gives 0 to 99, so a chance of 25 hits on 25 of the 100 values. 0 never
	/// hits and 100 always does.
	/// </summary>
	public static bool _calculateCritHit(float chH, float chI, int npcLife, int npcLifeMax)
	{
		return (npcLife > npcLifeMax / 2f ? UnityEngine.Random.Range(0, 100) >= chI ? false : true : UnityEngine.Random.Range(0, 100) >= chH ? false : true);
	}

	/// <summary>
	/// Adds a percentage: 200 and 15 give 230; a negative percent reduces.
	/// </summary>
	public static float addPercentOfNumber(float num, float percent)
	{
		return num + num * percent * 1f / 100f;
	}

	/// <summary>
	/// With any drummer in _drummersLive, adds _drummerDamagePercentBonus percent and truncates. At
	/// the default 20, 50 becomes 60 and 7 becomes 8, since 8.4 truncates to 8.
	/// </summary>
	public static int addDamageBonusFromDrummer(int damage)
	{
		return _drummersLive.length <= 0 ? damage : ((int)(damage + damage * _drummerDamagePercentBonus * 1f / 100f));
	}

	/// <summary>
	/// While the barrier flag is set, removes the absorb percent and truncates; at 30, 10 becomes
	/// 7.
	/// </summary>
	public static int absorbDamageForSpellMagicBarrier(int damage)
	{
		return !_isSpellMagicbarrier ? damage : ((int)(damage - damage * _absorbDamagePercent_spellmagicbarrier * 1f / 100f));
	}

	/// <summary>
	/// While call to arms is active, adds the configured percent and truncates, the same way as the
	/// drummer bonus.
	/// </summary>
	public static int increaseDamageForSpellCallToArms(int damage)
	{
		return !_isSpellCalltoarms ? damage : ((int)(damage + damage * _increaseDamagePercent_spellcalltoarms * 1f / 100f));
	}

	public static GameObject testDrawTileUnderNpc(int rr, int cc)
	{
		return new GameObject();
	}

	/// <summary>
	/// Converts world x to a column on a 4-unit grid. Tile centers from getVector3OfTileByRowCol
	/// map back: c=0 gives x=41, and 9-(34/4) gives 0.5, which floors to 0. c=2 gives x=33, and
	/// 9-6.5 gives 2.5, which floors to 2. isOffset shifts x by 2, half a tile.
	/// </summary>
	public static int getCellByVector3(Vector3 pos, bool isOffset)
	{
		return Mathf.FloorToInt(9f - (pos.x - 7f + (!isOffset ? 0 : 2)) / 4f);
	}

	/// <summary>
	/// Converts world z to a row the same way: r=0 gives z=23, and 5-(18/4) gives 0.5, so row 0.
	/// r=3 gives z=11, and 5-1.5 gives 3.5, so row 3.
	/// </summary>
	public static int getRowByVector3(Vector3 pos, bool isOffset)
	{
		return Mathf.FloorToInt(5f - (pos.z - 5f + (!isOffset ? 0 : 2)) / 4f);
	}

	/// <summary>
	/// Spawn point of a row: x=48, which is 7 units past column 0's center, and the row's z.
	/// </summary>
	public static Vector3 getStartVector3OfRow(int r)
	{
		return new Vector3(48f, 0f, (float)(23 - r * 4));
	}

	/// <summary>
	/// Tile center: x falls by 4 per column from 41, and z falls by 4 per row from 23.
	/// </summary>
	public static Vector3 getVector3OfTileByRowCol(int r, int c, bool isOffsetR, bool isOffsetC)
	{
		return new Vector3(41f - c * 4, 0f, (float)(23 - r * 4));
	}

	/// <summary>
	/// False when the point lies in one of three fixed screen rects of the global-map interface.
	/// The first one starts at half the screen height; the other two are 146x73 panels at the top
	/// right.
	/// </summary>
	public static bool notInterfaceOnGlobalMap(Vector3 mv)
	{
		return new Rect(Screen.width - 40, (float)(Screen.height / 2), 40, 120).Contains(mv) || new Rect(Screen.width - 151, 5, 146, 73).Contains(mv) || new Rect(Screen.width - 151, 83, 146, 73).Contains(mv) ? false : true;
	}

	/// <summary>
	/// False over the battle interface: the bottom deck strip, 124 high and
	/// _mobile_width_battledeck wide, a top-center box, and the top-right panel.
	/// </summary>
	public static bool notInterface(Vector3 mv)
	{
		return new Rect(0, Screen.height - 124, _mobile_width_battledeck, 124).Contains(mv) || new Rect(Screen.width / 2 - 80, 5, 130, 55).Contains(mv) || new Rect(Screen.width - 151, 5, 146, 151).Contains(mv) ? false : true;
	}

	public static bool isPointInRect(Rect place, Vector2 mv)
	{
		return !place.Contains(mv) ? false : true;
	}

	/// <summary>
	/// Draws an empty box 20 px past every screen edge, so no border shows.
	/// </summary>
	public static void setBlackSquareOnScreen()
	{
		GUI.Box(new Rect(-20, -20, Screen.width + 40, Screen.height + 40), string.Empty);
	}

	/// <summary>
	/// Outline text: eight copies in the shadow style, offset one pixel in each direction, then the
	/// front style on top. The front copy must come last so it is drawn over the shadows.
	/// </summary>
	public static void GUILabelStroke(Rect rct, string stext, GUIStyle shadow, GUIStyle front)
	{
		GUI.Label(new Rect(rct.x, rct.y + 1, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x + 1, rct.y, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x, rct.y - 1, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x - 1, rct.y, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x + 1, rct.y + 1, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x - 1, rct.y - 1, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x - 1, rct.y + 1, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x + 1, rct.y - 1, rct.width, rct.height), stext, shadow);
		GUI.Label(new Rect(rct.x, rct.y, rct.width, rct.height), stext, front);
	}

	/// <summary>
	/// Returns the cached style for img, creating it on first use with a fixed size and the texture
	/// from gass. The size from the first call stays for that image, so later calls with other
	/// sizes get the first one.
	/// </summary>
	public static GUIStyle generate_CommonStyles(string img, int sideW, int sideH)
	{
		if (!_commonStyles_store.ContainsKey(img))
		{
			GUIStyle gs = new GUIStyle();
			gs.stretchWidth = false;
			gs.fixedWidth = sideW;
			gs.fixedHeight = sideH;
			gs.normal.background = (Texture2D)gass.Load(img);
			_commonStyles_store.Add(img, gs);
		}
		object temp = _commonStyles_store[img];
		// The cache is an untyped Hashtable, so a non-GUIStyle value is converted through the Boo
		// runtime before the cast.
		if (!(temp is GUIStyle)) temp = Boo.Lang.Runtime.RuntimeServices.Coerce(temp, typeof(GUIStyle));
		return (GUIStyle)temp;
	}

	public static GUIStyle getCommonIconStyle(string icon, int side)
	{
		return generate_CommonStyles(icon, side, side);
	}

	public static GUIStyle getCommonImgStyle(string img, int sideW, int sideH)
	{
		return generate_CommonStyles(img, sideW, sideH);
	}

	/// <summary>
	/// Depth-first, in child order: it returns the first descendant with an exact name match, or
	/// null. The root itself is never compared.
	/// </summary>
	public static GameObject TraverseHierarchy(Transform root, string findObjName)
	{
		foreach (Transform child in root)
		{
			if (findObjName == child.name) return child.gameObject;
			var theritance = TraverseHierarchy(child, findObjName);
			if (theritance != null) return theritance;
		}
		return null;
	}

	/// <summary>
	/// Stops emission on every legacy ParticleEmitter below root, however deep. Particles already
	/// emitted are left alone, and root's own emitter is not touched.
	/// </summary>
	public static void TurnOffEmittersHierarchy(Transform root)
	{
		foreach (Transform child in root)
		{
			if (child != null && child.gameObject != null)
			{
				ParticleEmitter pe = (ParticleEmitter)child.gameObject.GetComponent(typeof(ParticleEmitter));
				if (pe != null) pe.emit = false;
				TurnOffEmittersHierarchy(child);
			}
		}
	}

	/// <summary>
	/// Schedules destruction after dtime seconds; a null object is ignored.
	/// </summary>
	public static void WaiterDestroyer(GameObject someObj, float dtime)
	{
		if (someObj != null) UnityEngine.Object.Destroy(someObj, dtime);
	}

	/// <summary>
	/// Sinks the object 6 units over dtime with a linear iTween move, then destroys it one second
	/// after the move ends. someObj must be non-null.
	/// </summary>
	public static void AnimationDeathWaiterDestroyer(GameObject someObj, float dtime)
	{
		GameObject obj = someObj;
		Hashtable ht = new Hashtable();
		ht.Add("x", someObj.transform.position.x);
		ht.Add("y", someObj.transform.position.y - 6);
		ht.Add("z", someObj.transform.position.z);
		ht.Add("time", dtime);
		ht.Add("delay", 0);
		ht.Add("easetype", "linear");
		iTween.MoveTo(obj, ht);
		if (someObj != null) UnityEngine.Object.Destroy(someObj, dtime + 1);
	}

	/// <summary>
	/// Formats seconds as zero-padded fields joined by sep. For example, 3725 with ":" gives
	/// "01:02:05", and a days field appears only when days &gt; 0. With isJustMinutes, hours and
	/// days are dropped, not folded in, so 3725 gives "02:05".
	/// </summary>
	public static string seconds2DHMS(int nSeconds, string sep, bool isJustMinutes)
	{
		Array hh = new Array();
		// nSeconds / 86400 is integer division, so the float cast and floor change nothing; each %
		// keeps the remainder for the next unit.
		int days = Mathf.FloorToInt((float)(nSeconds / 86400));
		nSeconds %= 86400;
		int hours = Mathf.FloorToInt((float)(nSeconds / 3600));
		nSeconds %= 3600;
		int minutes = Mathf.FloorToInt((float)(nSeconds / 60));
		nSeconds %= 60;
		if (!isJustMinutes)
		{
			if (days > 0) hh.Push(days >= 10 ? days.ToString() : Boo.Lang.Runtime.RuntimeServices.op_Addition("0", days.ToString()));
			hh.Push(hours >= 10 ? hours.ToString() : Boo.Lang.Runtime.RuntimeServices.op_Addition("0", hours.ToString()));
		}
		hh.Push(minutes >= 10 ? minutes.ToString() : Boo.Lang.Runtime.RuntimeServices.op_Addition("0", minutes.ToString()));
		hh.Push(nSeconds >= 10 ? nSeconds.ToString() : Boo.Lang.Runtime.RuntimeServices.op_Addition("0", nSeconds.ToString()));
		return hh.Join(sep);
	}

	/// <summary>
	/// Counts entries by enumeration, which gives the same number as Count.
	/// </summary>
	public static int getHashLength(Hashtable hh)
	{
		int count = 0;
		foreach (var el in hh) count++;
		return count;
	}

	/// <summary>
	/// Draws one frame of a sprite sheet into r and returns the updated state. helper.x is the
	/// frame index and helper.y the seconds left on that frame, so the caller must store the result
	/// and pass it back each OnGUI call.
	/// </summary>
	public static Vector2 GUIAniTexture(Rect r, Texture img, int frameCount, int cols, float rate, Vector2 helper, bool oneShot)
	{
		// When the countdown runs out, it resets to rate and the frame advances. Looping sets the
		// frame back to 0 at frameCount; with oneShot it is not reset.
		helper.y = helper.y - Time.deltaTime;
		if (!(helper.y > 0))
		{
			helper.y = rate;
			helper.x = helper.x + 1;
			if (!(helper.x < frameCount) && !oneShot) helper.x = 0;
		}
		// Frame to grid cell: frame 5 with 4 columns is row 1, column 1.
		var row = Mathf.FloorToInt(helper.x) / cols;
		var col = Mathf.FloorToInt((float)helper.x) - row * cols;
		GUI.BeginGroup(r);
		// The group clips to r, and the whole sheet is shifted by whole cells, so only the chosen
		// cell shows. Cells are assumed to be exactly r's size.
		GUI.DrawTexture(new Rect(-col * r.width, -row * r.height, (float)img.width, (float)img.height), img);
		GUI.EndGroup();
		return helper;
	}

	/// <summary>
	/// Writes a flat JSON object with LitJson, taking each key and value as a string.
	/// </summary>
	public static string sj(Hashtable ht)
	{
		StringBuilder sb = new StringBuilder();
		var w = new LitJson.JsonWriter(sb);
		w.WriteObjectStart();
		foreach (DictionaryEntry pair in ht)
		{
			w.WritePropertyName(pair.Key as string);
			w.Write(pair.Value as string);
		}
		w.WriteObjectEnd();
		return sb.ToString();
	}

	/// <summary>
	/// Same as sj but wrapped in brackets, giving a one-element JSON array that sjread reads back
	/// as one Hashtable.
	/// </summary>
	public static string sjplus(Hashtable ht)
	{
		StringBuilder sb = new StringBuilder();
		var w = new LitJson.JsonWriter(sb);
		w.WriteObjectStart();
		foreach (DictionaryEntry pair in ht)
		{
			w.WritePropertyName(pair.Key as string);
			w.Write(pair.Value as string);
		}
		w.WriteObjectEnd();
		string output = sb.ToString();
		return "[" + output + "]";
	}

	/// <summary>
	/// Reads JSON into an Array of flat Hashtables: properties collect until an ObjectEnd token,
	/// then a copy is pushed. For example, [{"a":"1"},{"b":"2"}] gives two tables.
	/// </summary>
	public static Array sjread(string str)
	{
		Array output = new Array();
		string json = str;
		var r = new LitJson.JsonReader(json);
		Hashtable ht = new Hashtable();
		while (r.Read())
		{
			// An ObjectEnd from a nested object also flushes, so nested objects are split into
			// separate entries, not kept as children.
			if (r.Token == LitJson.JsonToken.ObjectEnd)
			{
				var newo = new Hashtable();
				foreach (DictionaryEntry pair in ht)
				{
					newo[pair.Key] = pair.Value;
				}
				output.Push(newo);
				ht.Clear();
				ht = new Hashtable();
			}
			else if (r.Token == LitJson.JsonToken.PropertyName)
			{
				// Reads the token after the name and stores its Value. A repeated key inside one
				// object makes Hashtable.Add throw.
				string skey = r.Value as string;
				r.Read();
				ht.Add(skey, r.Value);
			}
		}
		return output;
	}

	/// <summary>
	/// Shallow copy: nested Hashtables are shared, not copied.
	/// </summary>
	public static Hashtable cloneHashtable(Hashtable wantclone)
	{
		Hashtable hh = new Hashtable();
		foreach (DictionaryEntry kvp in wantclone) hh.Add(kvp.Key, kvp.Value);
		return hh;
	}

	/// <summary>
	/// Merges into original in place, so values from wantconcat overwrite keys that already exist.
	/// </summary>
	public static void concatHashtable(Hashtable original, Hashtable wantconcat)
	{
		foreach (DictionaryEntry kvp in wantconcat)
		{
			if (original.ContainsKey(kvp.Key))
			{
				original[kvp.Key] = kvp.Value;
			}
			else
			{
				original.Add(kvp.Key, kvp.Value);
			}
		}
	}

	/// <summary>
	/// Disables every Renderer on the object and its children, hiding it without deactivating it;
	/// scripts and colliders keep running.
	/// </summary>
	public static void setGameObjectInvisible(GameObject one)
	{
		Array renderers = (Array)one.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer renderer in renderers) renderer.enabled = false;
	}

	public static void setGameObjectVisible(GameObject one)
	{
		Array renderers = (Array)one.GetComponentsInChildren(typeof(Renderer));
		foreach (Renderer renderer in renderers) renderer.enabled = true;
	}

	/// <summary>
	/// Encodes a level as (lvl²+5)·2+4, so 3 gives 32.
	/// </summary>
	public static int _cryptLevel(int lvl)
	{
		return ((lvl * lvl + 5) * 2 + 4);
	}

	/// <summary>
	/// Reverses _cryptLevel with integer steps: 32 gives (28/2)-5 = 9, and the square root
	/// truncates to 3.
	/// </summary>
	public static int _uncryptLevel(int crypt)
	{
		return ((int)Mathf.Sqrt(((crypt - 4) / 2 - 5)));
	}

	/// <summary>
	/// MD5 of the key, the value (twice), fixed separators and SystemInfo.deviceUniqueIdentifier. A
	/// signature made on one device does not match on another.
	/// </summary>
	public static string _calculateSecuritySigning(string somekey, string somevalue)
	{
		return CommonUtils.Md5(somekey + "ab" + somevalue + SystemInfo.deviceUniqueIdentifier + "cd" + somevalue);
	}

	/// <summary>
	/// Stores or replaces the signature for somekey, so a second call overwrites the first instead
	/// of throwing.
	/// </summary>
	public static void _generateSecuritySignings(string somekey, string somevalue)
	{
		string hash = _calculateSecuritySigning(somekey, somevalue);
		if (_security_hash.ContainsKey(somekey + "@hash")) _security_hash[somekey + "@hash"] = hash; else _security_hash.Add(somekey + "@hash", hash);
	}

	/// <summary>
	/// Returns the stored signature, or an empty string when none was generated.
	/// </summary>
	public static string _getSecuritySigning(string somekey)
	{
		if (_security_hash.ContainsKey(somekey + "@hash")) return (_security_hash[somekey + "@hash"] as string); else return string.Empty;
	}

	public Global()
	{
	}
	/// <summary>
	/// The static field initializers above run before the first use of any Global member.
	/// </summary>
	static Global()
	{
	}
}
