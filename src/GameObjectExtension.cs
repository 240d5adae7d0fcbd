using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GameObject の拡張
/// </summary>
public static class GameObjectExtension
{
	/// <summary>
	/// 子孫（非表示のものも）のすべての Text の文字サイズを変える
	/// </summary>
	public static void SetFontSizeRecursively(this GameObject a_Self, int a_FontSize)
	{
		foreach (Text text in a_Self.GetComponentsInChildren<Text>(true))
		{
			text.fontSize = a_FontSize;
		}
	}
}
