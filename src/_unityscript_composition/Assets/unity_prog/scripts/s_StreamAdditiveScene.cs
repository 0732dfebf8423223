/*
 * Runs the startup and loading screen. Awake refuses to continue if another copy is running, then
 * requires at least 1024x768 and reads the saved options. goon_next_loading applies those options
 * and hands off to the object named "_splash". Later,
 * s_StreamAdditiveScene_beginDownloadAndPlayGame loads two asset bundles into Global and switches
 * to the "game" level. OnGUI draws either the progress panel or an error dialog driven by the
 * private flags, while Update feeds the mouse position to the drawn cursor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class s_StreamAdditiveScene : MonoBehaviour
{
	/// <summary>
	/// Holds the current request; it is reused for both bundles, and OnGUI reads its progress every
	/// frame.
	/// </summary>
	WWW download;
	public GUIStyle backProgress;
	public GUIStyle frontProgress;
	public GUIStyle labelProgress;
	public GUIStyle labelProgressShadow;
	public GUIStyle backGround;
	public GUIStyle titleGround;
	public GUIStyle labelBetaProgress;
	public GUIStyle labelBetaProgressShadow;
	public GUIStyle gamecursor;
	
	public GUIStyle new_quitquestion_background;
	public GUIStyle font_arial_24_bold_center_s;
	public GUIStyle font_arial_24_bold_center;
	public GUIStyle font_arial_16_bold_center;
	public GUIStyle mobile_realbattle_menu_btn;
	
	/// <summary>
	/// Text shown above the progress bar; startDownload changes it at each stage.
	/// </summary>
	string whatDownloadLabel = String.Empty;
	int progress;
	/// <summary>
	/// Once set, this switches OnGUI to the loading screen.
	/// </summary>
	bool _isStartDownloadGame;
	/// <summary>
	/// At most one of these three flags is ever set, because each error path stops before the next
	/// check runs. Only _wasConfigFileCorrupted lets loading resume; the other two end in quitting.
	/// </summary>
	bool _isAnotherCopyRun;	
	bool _isDisplayError;
	bool _wasConfigFileCorrupted;
	
	public virtual void Awake ()
	{		
		Application.targetFrameRate = 30;
		Application.runInBackground = false;
		
		// With another copy running, both the resolution check and config loading are skipped, and
		// only the error dialog appears.
		if (AppHelper.isAlreadyRunning ()) {
			_isAnotherCopyRun = true;
		} else {
			checkForMinResolution ();
		}
	}
	
	/// <summary>
	/// Defaults used when the config file is missing or unreadable.
	/// </summary>
	void _autoconfig()
	{
		Global._options_music_volume = 60;
		Global._options_sound_volume = 70;
		Global._options_is_fullscreen = true;
		Global._options_is_gamecursor = true;
		Global._isSoundOn = true;
		Global._isMusicOn = true;
	}
	
	public virtual void Start ()
	{				
	}
	
	void checkForMinResolution ()
	{
		// Either dimension below the minimum fails; for example, 1280x720 is rejected because 720
		// < 768.
		if (Screen.currentResolution.width < 1024 || Screen.currentResolution.height < 768) {
			_isDisplayError = true;
			return;			
		}
		
		RealStart ();
	}
	
	void RealStart ()
	{
		// The file holds four integers separated by '|': fullscreen, music volume, sound volume
		// and cursor, for example "1|60|70|0". Any flag value other than 1 means false. Missing
		// fields or non-numbers throw and fall into the catch below.
		if (Persist._isExistsFile (Persist.pathForDocumentsFilePersistJust ("config.ut"))) {
			try {
				string[] stats = Persist.readStringFromFilePersistJust ("config.ut").Split ("|" [0]);			
				Global._options_is_fullscreen = (int.Parse (stats [0]) == 1 ? true : false);
				Global._options_music_volume = int.Parse (stats [1]);			
				Global._options_sound_volume = int.Parse (stats [2]);
				Global._options_is_gamecursor = (int.Parse (stats [3]) == 1 ? true : false);
				
				// A zero volume only switches a channel off; a nonzero volume leaves the on flag
				// untouched.
				if (Global._options_sound_volume == 0)
					Global._isSoundOn = false;
				if (Global._options_music_volume == 0)
					Global._isMusicOn = false;
				
				// Loading continues at once only on success; after a failure it waits for the OK
				// button in OnGUI.
				StartCoroutine (goon_next_loading ());
				
			} catch (Exception) {
				// A failed delete is ignored so that defaults are still applied.
				try {
					File.Delete (Persist.pathForDocumentsFilePersistJust ("config.ut"));
				} catch (Exception) {
				}
				
				_autoconfig ();
				_wasConfigFileCorrupted = true;
			}
			
		} else {
			_autoconfig ();
			StartCoroutine (goon_next_loading ());
		}
	}
	
	System.Collections.IEnumerator goon_next_loading ()
	{
		if (Global._options_is_gamecursor) {
			Screen.showCursor = false;
		} else {
			Screen.showCursor = true;		
		}
		
		// Maps a volume of 0 to 100 onto slider x positions 184 to 340; for example, volume 60
		// gives floor(93.6 - 156 + 340) = 277.
		Global._mouseX_pos_for_music_slide = Mathf.FloorToInt (156 * Global._options_music_volume / 100.0f - 156 + 340);
		Global._mouseX_pos_for_sound_slide = Mathf.FloorToInt (156 * Global._options_sound_volume / 100.0f - 156 + 340);
		
		// Fullscreen uses the desktop resolution, while windowed mode is fixed at the 1024x768
		// minimum.
		if (Global._options_is_fullscreen) {
			Screen.SetResolution (Screen.currentResolution.width, Screen.currentResolution.height, true);
		} else {
			Screen.SetResolution (1024, 768, false);		
		}
		
		yield return new WaitForSeconds (1);
		
		// Requires an object named "_splash" that accepts this message.
		GameObject.Find ("_splash").SendMessage ("s_SplashScene_beginPlaySplashImages", Global._globalSplashScreenImagesFileName);		
	}
	
	public virtual void s_StreamAdditiveScene_beginDownloadAndPlayGame ()
	{
		// The flag is set before the coroutine starts, so the very next OnGUI already draws the
		// loading screen.
		_isStartDownloadGame = true;		
		StartCoroutine (startDownload ());
	}
	
	System.Collections.IEnumerator startDownload ()
	{			
		whatDownloadLabel = "Загрузка ресурсов...";
		
		// Desktop players and iPhone read the bundle beside the data folder, the editor reads it
		// one level up, and Android reads it inside the package through a jar: URL.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer) {
			download = new WWW ("file://" + Application.dataPath + "/resources.unity3d");
			
		} else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			download = new WWW ("file://" + Application.dataPath + "/../resources.unity3d");
			
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			download = new WWW ("file://" + Application.dataPath + "/resources.unity3d");
			
		} else if (Application.platform == RuntimePlatform.Android) {
			download = new WWW ("jar:file://" + Application.dataPath + "!/assets/resources.unity3d");
		}
		
		// Yielding the request suspends until it finishes; the bundle is then kept in Global for
		// the game scene.
		yield return download;		
		Global.gass = download.assetBundle;
		
		yield return new WaitForSeconds (1);	
		whatDownloadLabel = "Загрузка модулей...";
		
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsPlayer) {
			download = new WWW ("file://" + Application.dataPath + "/original.unity3d");
			
		} else if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			download = new WWW ("file://" + Application.dataPath + "/../original.unity3d");
			
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			download = new WWW ("file://" + Application.dataPath + "/original.unity3d");
			
		} else if (Application.platform == RuntimePlatform.Android) {
			download = new WWW ("jar:file://" + Application.dataPath + "!/assets/original.unity3d");
		}
		
		yield return download;		
		Global.gmainscene = download.assetBundle;
		
		// The one-second pauses keep each stage label visible.
		yield return new WaitForSeconds (1);
		whatDownloadLabel = "Инициализация...";
		
		yield return new WaitForSeconds (1);
		Application.LoadLevel ("game");
	}
	
	/// <summary>
	/// Draws the text eight times in the shadow style, offset one pixel in every direction, then
	/// once in the front style on top, giving a one-pixel outline.
	/// </summary>
	void GUILabelStroke (Rect rct, string stext, GUIStyle shadow, GUIStyle front)
	{
		GUI.Label (new Rect (rct.x, rct.y + 1, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x + 1, rct.y, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x, rct.y - 1, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x - 1, rct.y, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x + 1, rct.y + 1, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x - 1, rct.y - 1, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x - 1, rct.y + 1, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x + 1, rct.y - 1, rct.width, rct.height), stext, shadow);
		GUI.Label (new Rect (rct.x, rct.y, rct.width, rct.height), stext, front);
	}
	
	public virtual void OnGUI ()
	{
		if (_isStartDownloadGame) {		
			GUI.BeginGroup (new Rect (0, 0, Screen.width, Screen.height));		
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), String.Empty, backGround);
			GUI.EndGroup ();
			
			// The panel is anchored 360 px from the right edge and 93 px from the bottom.
			GUI.BeginGroup (new Rect (Screen.width - 360, Screen.height - 93, 337, 93));		
			GUI.Box (new Rect (0, 21, 337, 52), String.Empty, backProgress);
			
			// The progress fraction becomes a percent, and the inner group's width clips the full
			// bar; for example, 50% gives 50*259/100 = 129 px. No bar is drawn while there is no
			// request or it reports an error.
			if (!RuntimeServices.EqualityOperator (download, null) && download.error == null) {
				progress = UnityBuiltins.parseInt (download.progress * 100);
				GUI.BeginGroup (new Rect (39, 36, 259, 16));				
				GUI.BeginGroup (new Rect (0, 0, progress * 259 / 100, 16));
				GUI.Box (new Rect (0, 0, 259, 16), String.Empty, frontProgress);
				GUI.EndGroup ();
				GUI.EndGroup ();
			}
			
			GUILabelStroke (new Rect (0, 0, 337, 60), whatDownloadLabel, labelProgressShadow, labelProgress);		
			GUI.EndGroup ();
			
			// The software cursor is drawn last so it sits above the panel, at the position set by
			// Update.
			if (Global._options_is_gamecursor) {
				GUI.BeginGroup (new Rect (Global.gmrPos.x, Global.gmrPos.y, 35, 35));		
				GUI.Box (new Rect (0, 0, 35, 35), String.Empty, gamecursor);
				GUI.EndGroup ();
			}
		}
		
		if (_isAnotherCopyRun || _isDisplayError || _wasConfigFileCorrupted) {
			GUI.Box (new Rect (0, 0, Screen.width, Screen.height), String.Empty, backGround);
			// Centres the 436x282 dialog on the screen.
			GUI.BeginGroup (new Rect (Screen.width / 2 - 218, Screen.height / 2 - 151, 436, 282));
			GUI.Box (new Rect (0, 0, 436, 282), String.Empty, new_quitquestion_background);		
			
			Global.GUILabelStroke (new Rect (0, 25, 436, 40), "Ошибка!", font_arial_24_bold_center_s, font_arial_24_bold_center);
			
			if (_isAnotherCopyRun) {
				GUI.Label (new Rect (0, 75, 436, 70), "Другая копия игры\nуже запущена!", font_arial_16_bold_center);
			} 
			
			if (_isDisplayError) {
				GUI.Label (new Rect (0, 75, 436, 70), "Игра не поддерживает ваше\nразрешение экрана. Минимальное разрешение 1024x768.", font_arial_16_bold_center);
			}
			
			if (_wasConfigFileCorrupted) {
				GUI.Label (new Rect (0, 75, 436, 70), "Файл настроек поврежден.\nИспользуются настройки по умолчанию.", font_arial_16_bold_center);
			}
			
			// For a corrupted config the button dismisses the dialog and resumes loading; for the
			// other errors it quits.
			if (GUI.Button (new Rect (145, 165, 146, 73), String.Empty, mobile_realbattle_menu_btn)) {
				if (_wasConfigFileCorrupted) {
					_wasConfigFileCorrupted = false;
					StartCoroutine (goon_next_loading ());
				} else {
					Application.Quit ();
				}
			}
			
			// The caption matches the button's action: "OK" when loading can resume, otherwise the
			// quit label.
			Global.GUILabelStroke (new Rect (145, 188, 146, 73), !_wasConfigFileCorrupted ? "Выйти" : "OK", font_arial_24_bold_center_s, font_arial_24_bold_center);
			
			GUI.EndGroup ();
			
			if (Global._options_is_gamecursor) {
				GUI.BeginGroup (new Rect (Global.gmrPos.x, Global.gmrPos.y, 35, 35));		
				GUI.Box (new Rect (0, 0, 35, 35), String.Empty, gamecursor);
				GUI.EndGroup ();
			}
		}
	}
	
	public virtual void Update ()
	{
		// Once the game is loaded, this stops writing the cursor position.
		if (Global.isGameLoaded)
			return;
		
		Vector3 mpos = Input.mousePosition;
		// Input measures y from the bottom while GUI measures from the top; for example, with
		// height 768 a mouse y of 700 becomes 68.
		Global.gmrPos = new Vector2 (mpos.x, Screen.height - mpos.y);
	}
}
