using System;
using UnityEngine;

// The game's pause: a running battle stops (game time frozen) while a pause message, a window or a
// tutorial that asks for it is up, and goes on when it is closed.
[Serializable]
public class c_GameController_Base : MonoBehaviour
{
	public virtual void c_GameController_Base_command_setGamePauseInBattleMode()
	{
		if (!Global._isBattleGoingRightNow || Global._isGamePaused)
		{
			return;
		}
		Global._isGamePaused = true;
		Time.timeScale = 0;
	}

	public virtual void c_GameController_Base_command_unsetGamePauseInAllMode()
	{
		Global._isGamePaused = false;
		Time.timeScale = 1;
	}

	public virtual void Main()
	{
	}
}
