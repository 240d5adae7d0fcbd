/*
 * Battle constants: direction-mode offsets spaced in steps of ten from 0 to 50, and a long-backed
 * [Flags] set of attack traits. Each trait owns one bit, so traits combine with bitwise OR and are
 * tested with AND or HasFlag.
 */
using System;

namespace BattleDefine
{
	// アニメーション方向モードのオフセット
	public enum ANIM_DIR_MODE_OFFSET
	{
		NONE = 0,
		DIRECTLY_IN_FRONT = 10,
		FRONT = 20,
		SIDE = 30,
		BACK = 40,
		TRUE_BACK = 50,
	}

	// 攻撃特性
	[Flags]
	public enum ATTACK_CHARACTERISTIC : long
	{
		NON = 0L,
		GUARDLESS = 1L << 0,
		GROUND = 1L << 1,
		GROUND_POS = 1L << 2,
		SWITCH_ATTACK = 1L << 3,
		EX_ATK1 = 1L << 4,
		EX_ATK2 = 1L << 5,
		NO_KILL = 1L << 6,
		NO_HIT_CORPSE = 1L << 7,
		ARMORLESS = 1L << 8,
		COMBO_NO_KILL = 1L << 9,
		INVISIBLE_FINISH = 1L << 10,
		INEVITABLE_ATTACK = 1L << 11,
		COMMON_THROW = 1L << 12,
		HEAL_HP = 1L << 13,
		HEAL_SPE = 1L << 14,
		HEAL_SKILL = 1L << 15,
		THROW = 1L << 16,
		BOW_ATTACK = 1L << 17,
		GURENGAN_GATLING = 1L << 18,
		NO_MOTION_END_HIT = 1L << 19,
		BOOST_ATTACK = 1L << 20,
		WALL_KNOCK_BACK = 1L << 21,
		ARMORED_ENABLE = 1L << 22,
		FRIEND_ATTACK = 1L << 23,
		INVISIBLE_ATTACK = 1L << 24,
		RESET_COMBO_TIME = 1L << 25,
		PENETRATION = 1L << 26,
		NO_WEIGHT = 1L << 27,
		SLIP_DAMAGE = 1L << 28,
		CONST_DAMAGE = 1L << 29,
		BULLET = 1L << 30,
		MELEE = 1L << 31,
		/// <summary>
		/// Bits 32 to 36 need the long base type. Casting a combined value to int drops them, and
		/// MELEE at bit 31 would make that int negative.
		/// </summary>
		DAMAGE_LIMITBREAK_ONCE = 1L << 32,
		EVENT_ATTACK = 1L << 33,
		LIGHT_ARMORLESS = 1L << 34,
		CRITICAL_FOR_STUN = 1L << 35,
		TARGET_BLACK = 1L << 36,
	}
}
