/*
 * Converts a world or screen point to a local position in a battle UI rectangle by offsetting it
 * from the screen centre and scaling it by the parent rect's size relative to the screen.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Camera
/// </summary>
public class CameraUtil
{
    public static Vector2 WorldPosToCanvasLocalPosForBattle(Camera camera, CanvasScaler scaler, Vector3 worldPos, RectTransform parent)
    {
		Vector3 screenPos = camera.WorldToScreenPoint(worldPos);
		return ScreenPosToCanvasLocalPosForBattle( camera, scaler, screenPos, parent);
	}

	public static Vector2 ScreenPosToCanvasLocalPosForBattle(Camera camera, CanvasScaler scaler, Vector3 screenPos, RectTransform parent)
	{
		Vector2 ret;
		// Example: with a screen width of 1920, a parent width of 1136 and x = 1440, the result is
		// (1440 - 960) * 1136 / 1920 = 284. Screen.width / 2 is integer division.
		ret.x = (screenPos.x - Screen.width / 2) * parent.rect.width / Screen.width;
		ret.y = (screenPos.y - Screen.height / 2) * parent.rect.height / Screen.height;

		return ret;
	}

}
