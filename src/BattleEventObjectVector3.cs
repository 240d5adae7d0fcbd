/*
 * Timed Vector3 passed to a setter on each update. Init applies the start value at once, and
 * interpolation is unclamped.
 */
using UnityEngine;
using System;

/// <summary>
/// 時間をかけて変わる Vector3（カメラの位置・角度）
/// </summary>
public class BattleEventObjectVector3 : BattleEventObject<Vector3>
{
	public void Init(Vector3 value, Action<Vector3> setter)
	{
		InitValue(value, setter);
	}

	protected override Vector3 Lerp(Vector3 from, Vector3 to, float rate)
	{
		return Vector3.LerpUnclamped(from, to, rate);
	}
}
