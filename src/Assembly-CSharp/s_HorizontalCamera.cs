/*
 * Each frame pans the camera along x, from the Horizontal axis or from the pointer resting at a
 * screen edge, kept within minH and maxH, and scrolls the shared library deck offset vertically
 * when the deck is taller than 293.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class s_HorizontalCamera : MonoBehaviour
{
	public float moveSpeed;

	public float minH;

	public float maxH;

	public s_HorizontalCamera()
	{
	}

	public virtual void Update()
	{
		float distance = Time.deltaTime;
		Vector3 screenPos = UnityEngine.Input.mousePosition;
		if (Global._canWeCameraControll)
		{
			// Panning only reacts while the pointer is inside the game window.
			if (screenPos.x >= 0 && screenPos.x <= Screen.width && screenPos.y >= 0 && screenPos.y <= Screen.height)
			{
				if (UnityEngine.Input.GetAxis("Horizontal") != 0)
				{
					// Axis panning scales with frame time and moveSpeed.
					float horizontalStep = UnityEngine.Input.GetAxis("Horizontal") * distance * moveSpeed * 1f;
					if (horizontalStep != 0)
					{
						letsMoveCamera(horizontalStep);
					}
				}
				else if (screenPos.x >= 0 && screenPos.x <= 5)
				{
					// Within 5 pixels of an edge the step is a fixed 0.2 per frame, not scaled by
					// frame time.
					letsMoveCamera(-1f * 0.2f);
				}
				else if (screenPos.x >= Screen.width - 5 && screenPos.x <= Screen.width)
				{
					letsMoveCamera(1f * 0.2f);
				}
			}
		}
		// 293 is the visible height; the offset ranges from 0 down to -(height - 293), e.g. a
		// height of 500 allows -207 to 0.
		if (Global._library_deck_height > 293)
		{
			float straightnes = 0;
			if (UnityEngine.Input.GetAxis("Mouse ScrollWheel") != 0)
			{
				straightnes = UnityEngine.Input.GetAxis("Mouse ScrollWheel") * distance * moveSpeed * 50f;
			}
			else if (UnityEngine.Input.GetKey(KeyCode.UpArrow))
			{
				straightnes = 1f * distance * moveSpeed * 10f;
			}
			else if (UnityEngine.Input.GetKey(KeyCode.DownArrow))
			{
				straightnes = -1f * distance * moveSpeed * 10f;
			}
			if (Global._library_deck_offset_y + straightnes >= 0)
			{
				Global._library_deck_offset_y = 0;
			}
			else if (Global._library_deck_offset_y + straightnes <= 0 && Global._library_deck_offset_y + straightnes >= -(Global._library_deck_height - 293))
			{
				// Rounds away from zero in the direction of travel so small steps still move the
				// integer offset; e.g. -10 with a step of -0.3 becomes -11.
				Global._library_deck_offset_y = (straightnes < 0) ? Mathf.FloorToInt(Global._library_deck_offset_y + straightnes) : Mathf.CeilToInt(Global._library_deck_offset_y + straightnes);
			}
			else if (Global._library_deck_offset_y + straightnes <= -(Global._library_deck_height - 293))
			{
				Global._library_deck_offset_y = (int)(-(Global._library_deck_height - 293));
			}
		}
	}

	private void letsMoveCamera(float horizontalStep)
	{
		// An overshooting step snaps to the bound; a normal step is applied only while x is
		// already in range.
		if (gameObject.transform.position.x + horizontalStep < minH)
		{
			Vector3 position = gameObject.transform.position;
			position.x = minH;
			gameObject.transform.position = position;
		}
		else if (gameObject.transform.position.x + horizontalStep > maxH)
		{
			Vector3 position = gameObject.transform.position;
			position.x = maxH;
			gameObject.transform.position = position;
		}
		else
		{
			if (gameObject.transform.position.x >= minH && gameObject.transform.position.x <= maxH)
			{
				gameObject.transform.Translate(horizontalStep, 0, 0);
			}
		}
	}

	public virtual void Main()
	{
	}
}
