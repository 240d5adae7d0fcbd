/*
 * Timed float. Init pushes the start value through the setter at once, and because interpolation
 * is unclamped, moves may overshoot.
 */
using UnityEngine;
using System;

/// <summary>
/// 時間をかけて変わる float（カメラのズーム・画角）
/// </summary>
public class BattleEventObjectFloat : BattleEventObject<float>
{
	public void Init(float value, Action<float> setter)
	{
		InitValue(value, setter);
	}

	protected override float Lerp(float from, float to, float rate)
	{
		return Mathf.LerpUnclamped(from, to, rate);
	}
}
