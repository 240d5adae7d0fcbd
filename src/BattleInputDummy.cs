/*
 * Implements IBattleInput with settable state instead of device reading, so other code writes
 * stick, attack and skill values into it. Character switch, flick, super skill and attack repeat
 * always report nothing, and a single index stands for the pressed skill button.
 */
using UnityEngine;

/// <summary>
/// 画面操作のないキャラ（敵AI・NPC・通信相手）用の入力。値は外から書き込む。
/// </summary>
public class BattleInputDummy : IBattleInput
{
	public Vector2 StickInput { get; set; }
	public bool IsStickInput { get { return StickInput != Vector2.zero; } }
	/// <summary>
	/// Counts as input when the stick is off zero, attack is pressed, or a skill index is set.
	/// </summary>
	public bool IsAnyInput { get { return IsStickInput || IsAttackButtonPress || SkillButtonPressIndex >= 0; } }
	public Vector2 FlickInput { get { return Vector2.zero; } }
	public float LastFlickTime { get; set; }
	public bool IsStickPress { get; set; }
	public float LastStickPressTime { get; set; }

	/// <summary>押されているスキルボタン（-1 で無し）</summary>
	public int SkillButtonPressIndex { get; set; }

	public BattleInputDummy()
	{
		// -1 means no skill button; 999 matches what the time getters report for an unpressed
		// button, while a pressed skill reports 0.
		SkillButtonPressIndex = -1;
		LastFlickTime = 999f;
		LastStickPressTime = 999f;
		AttackButtonLastPressTime = 999f;
		SuperSkillButtonLastPressTime = 999f;
	}

	public bool IsCharacterSwitchButtonPressNow(int index) { return false; }
	public bool IsCharacterSwitchButtonPress(int index) { return false; }
	public float CharacterSwitchLastPressTime(int index) { return 999f; }
	public void ResetCharacterSwitchButtonLastPress(int index) { }
	public bool IsSkillButtonPressNow(int index) { return index == SkillButtonPressIndex; }
	public bool IsSkillButtonPress(int index) { return index == SkillButtonPressIndex; }
	public float SkillButtonLastPressTime(int index) { return index == SkillButtonPressIndex ? 0f : 999f; }
	public void ResetSkillButtonLastPress(int index)
	{
		// Clears only when the index matches the pressed one, so resetting another index keeps the
		// current press.
		if (index == SkillButtonPressIndex)
		{
			SkillButtonPressIndex = -1;
		}
	}
	public void SetSkillButton(int index) { SkillButtonPressIndex = index; }
	public bool IsSuperSkillButtonPress { get { return false; } }
	public float SuperSkillButtonLastPressTime { get; set; }
	public bool IsAttackButtonPressNow { get; set; }
	public bool IsAttackButtonPress { get; set; }
	public float AttackButtonPressTime { get; set; }
	public float AttackButtonLastHoldTime { get; set; }
	public float AttackButtonLastPressTime { get; set; }
	public int AttackButtonRepeatNum { get { return 0; } }
}
