/*
 * Helper extensions: an in-place random shuffle for arrays and a count of the living characters in
 * a list.
 */
using System.Collections.Generic;

/// <summary>
/// バトルで使う配列・リストの拡張
/// </summary>
public static class BattleExtension
{
	/// <summary>並びをランダムに入れ替える</summary>
	public static void Shuffle<T>(this T[] array)
	{
		for (int i = array.Length - 1; i > 0; --i)
		{
			// Fisher–Yates shuffle: j ranges over 0..i inclusive, so every order is equally
			// likely. Arrays of length 0 or 1 are left as they are.
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = array[i];
			array[i] = array[j];
			array[j] = tmp;
		}
	}

	/// <summary>死んでいないキャラの数</summary>
	public static int AliveCount<T>(this List<T> list) where T : BattleCharacterBase
	{
		int count = 0;
		for (int i = 0; i < list.Count; ++i)
		{
			// Null entries are not counted.
			if (list[i] != null && !list[i].IsDead)
			{
				count++;
			}
		}
		return count;
	}
}
