/*
 * Plays splash screens on a GUITexture in two stages: first still images, then movies, each listed
 * one per line in a config file in the documents folder. Each entry shows until a timer, the
 * movie's end or a key press, and then the coroutine starts itself again for the next entry,
 * skipping names whose file is missing. When the images run out, it messages "_splash" to start
 * the video stage; when the movies run out, it messages "_bubus" to begin the game. Update passes
 * the timer and key press to the coroutines through _canChangeImage and _isAnyKeyDown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(GUITexture))]
[RequireComponent(typeof(AudioSource))]
public class s_SplashScene : MonoBehaviour
{
	private UnityScript.Lang.Array splashArr;

	private UnityScript.Lang.Array splashImagesArr;

	private bool _canChangeImage;

	private float imageSplashTime;

	/// <summary>
	/// Turns key detection on only while an entry is on screen, so a key pressed during loading
	/// does not skip the next one.
	/// </summary>
	private bool _isLoaderAnyKey;

	private bool _isAnyKeyDown;

	private WWW www;

	public s_SplashScene()
	{
	}

	public virtual void Update()
	{
		if (_isLoaderAnyKey == true && UnityEngine.Input.anyKeyDown)
		{
			_isLoaderAnyKey = false;
			_isAnyKeyDown = true;
		}
		// Restarted for each image in _startOneSplashImages, so this marks when the current
		// image's display time has elapsed.
		if (Time.time - imageSplashTime > Global._imageSplashChangeTime)
		{
			_canChangeImage = true;
			imageSplashTime = Time.time;
		}
	}

	private IEnumerator _startOneSplashImages()
	{
		if (splashImagesArr.length > 0)
		{
			_isLoaderAnyKey = false;
			// Shift consumes the first entry; stray CR, newline and space characters from the
			// config line are then removed.
			string oneSplash = (string)RuntimeServices.Coerce(splashImagesArr.Shift(), typeof(string));
			oneSplash = oneSplash.Replace("\n", string.Empty);
			oneSplash = oneSplash.Replace("\r", string.Empty);
			oneSplash = oneSplash.Replace(" ", string.Empty);
			if (Persist._isExistsFile(Persist.pathForDocumentsFile(oneSplash)) == true)
			{
				www = new WWW(RuntimeServices.op_Addition("file:", Persist.pathForDocumentsFile(oneSplash)));
				yield return www;
				UnityEngine.Texture imageTexture = www.texture;
				guiTexture.texture = imageTexture;
				transform.localScale = new Vector3(1, 1, 0);
				transform.position = new Vector3(0.5f, 0.5f, 0);
				Rect inset = guiTexture.pixelInset;
				inset.xMin = 0;
				inset.xMax = 0;
				inset.yMin = 0;
				inset.yMax = 0;
				guiTexture.pixelInset = inset;
				_isLoaderAnyKey = true;
				imageSplashTime = Time.time;
				_canChangeImage = false;
				// Holds the image until the timer fires or a key is pressed.
				while (_canChangeImage == false && _isAnyKeyDown == false)
				{
					yield return null;
				}
				_isAnyKeyDown = false;
				// Each entry starts a fresh coroutine and the current one ends, so the lists are
				// walked by chaining, not by a loop.
				StartCoroutine(_startOneSplashImages());
			}
			else
			{
				StartCoroutine(_startOneSplashImages());
			}
		}
		else
		{
			// Moves on to the video stage with the global video config name.
			GameObject.Find("_splash").SendMessage("s_SplashScene_beginPlaySplashVideo", Global._globalSplashScreenVideoFileName);
		}
	}

	private IEnumerator _startOneSplash()
	{
		if (splashArr.length > 0)
		{
			_isLoaderAnyKey = false;
			string oneSplash = (string)RuntimeServices.Coerce(splashArr.Shift(), typeof(string));
			oneSplash = oneSplash.Replace("\n", string.Empty);
			oneSplash = oneSplash.Replace("\r", string.Empty);
			oneSplash = oneSplash.Replace(" ", string.Empty);
			if (Persist._isExistsFile(Persist.pathForDocumentsFile(oneSplash)) == true)
			{
				www = new WWW(RuntimeServices.op_Addition("file:", Persist.pathForDocumentsFile(oneSplash)));
				UnityEngine.MovieTexture movieTexture = www.movie;
				// Waits for the movie to become ready before showing it.
				while (!movieTexture.isReadyToPlay)
				{
					yield return null;
				}
				guiTexture.texture = movieTexture;
				transform.localScale = new Vector3(1, 1, 0);
				transform.position = new Vector3(0.5f, 0.5f, 0);
				Rect inset = guiTexture.pixelInset;
				inset.xMin = 0;
				inset.xMax = 0;
				inset.yMin = 0;
				inset.yMax = 0;
				guiTexture.pixelInset = inset;
				audio.clip = movieTexture.audioClip;
				movieTexture.Play();
				audio.Play();
				_isLoaderAnyKey = true;
				// Plays until the movie finishes or a key is pressed; both movie and audio are
				// then paused.
				while (movieTexture.isPlaying && _isAnyKeyDown == false)
				{
					yield return null;
				}
				movieTexture.Pause();
				audio.Pause();
				_isAnyKeyDown = false;
				StartCoroutine(_startOneSplash());
			}
			else
			{
				StartCoroutine(_startOneSplash());
			}
		}
		else
		{
			_endOfSplashes();
		}
	}

	private void _endOfSplashes()
	{
		GameObject.Find("_bubus").SendMessage("s_StreamAdditiveScene_beginDownloadAndPlayGame");
	}

	public virtual void s_SplashScene_beginPlaySplashImages(string confname)
	{
		if (Persist._isExistsFile(Persist.pathForDocumentsFile(confname)) == true)
		{
			string _text = Persist.readStringFromFile(confname);
			// Splits only on '\n'; the '\r' of CRLF files is stripped later in the coroutine.
			splashImagesArr = (UnityScript.Lang.Array)_text.Split(new char[]
			{
				"\n"[0]
			});
			StartCoroutine(_startOneSplashImages());
		}
		else
		{
			// A missing image config skips straight to the video stage.
			GameObject.Find("_splash").SendMessage("s_SplashScene_beginPlaySplashVideo", Global._globalSplashScreenVideoFileName);
		}
	}

	public virtual void s_SplashScene_beginPlaySplashVideo(string confname)
	{
		if (Persist._isExistsFile(Persist.pathForDocumentsFile(confname)) == true)
		{
			string _text = Persist.readStringFromFile(confname);
			splashArr = (UnityScript.Lang.Array)_text.Split(new char[]
			{
				"\n"[0]
			});
			StartCoroutine(_startOneSplash());
		}
		else
		{
			// A missing video config ends the splashes at once.
			_endOfSplashes();
		}
	}

	public virtual void Main()
	{
	}
}
