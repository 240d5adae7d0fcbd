/*
 * Computes the outcome of one hit. Damage first lets CheckGuardOrArmor block it, then rolls a
 * miss, then sums DamageOnce over a critical re-roll loop. After that it applies no-kill clamps,
 * HP-rate guts, virtual HP and kill suppression, and finally attaches the attack's buffs.
 * DamageOnce builds each amount from attacker power, skill or super skill scaling, buff rates,
 * compatibility, critical, averaged attack and resist rates and defense, then soft-caps it with
 * DecayWithGomperz. Results go back in a DamageResult; constants come from SQ_BattleCtrl.Instance
 * and random rolls from UnityEngine.Random.
 */
using System.Collections.Generic;
using BattleDefine;
using UnityEngine;

public static class BattleDamageUtili
{
	/// <summary>
	/// Result of one Damage call; callers read m_Damage, the guard, armor and critical booleans,
	/// and m_Buffs to apply the hit.
	/// </summary>
	public class DamageResult
	{
		/// <summary>
		/// A buff to put on the target, holding the id, strength and duration worked out in Damage.
		/// </summary>
		public struct Buff
		{
			public string m_BuffId;

			public float m_BuffParam;

			public float m_BuffTime;
		}

		public float m_Damage;

		/// <summary>
		/// Damage beyond the target's effective HP, which includes virtual HP; it is always 0 for
		/// heals.
		/// </summary>
		public float m_DamageOverKill;

		/// <summary>
		/// Stays null unless the attack carries buffs and the hit was not guarded.
		/// </summary>
		public List<Buff> m_Buffs;

		public Vector3? m_DamagePos;

		public int m_DelayHitCount;

		public bool m_IsCritical;

		public bool m_IsGuard;

		public bool m_IsSuperArmor;

		public bool m_IsArmor;

		public bool m_IsKilled;

		/// <summary>
		/// True when the target's effective HP was already 0 or below before this hit.
		/// </summary>
		public bool m_IsDead;

		public bool m_IsWeakness;

		public bool m_IsResist;

		public bool m_IsExGuard;

		public bool m_IsBulletGuard;

		public bool m_IsSuperSkill;

		public bool m_IsMiss;

		/// <summary>
		/// Packs only the first eight flags into one byte, one bit each; ExGuard, BulletGuard,
		/// SuperSkill and Miss are left out. Example: a critical hit that kills gives 1 + 16 = 17,
		/// and setting 17 restores m_IsCritical and m_IsKilled and clears the other six.
		/// </summary>
		public byte Flags
		{
			get
			{
				return (byte)((m_IsCritical ? 1 : 0) + (m_IsGuard ? 2 : 0) + (m_IsSuperArmor ? 4 : 0) + (m_IsArmor ? 8 : 0) + (m_IsKilled ? 16 : 0) + (m_IsDead ? 32 : 0) + (m_IsWeakness ? 64 : 0) + (m_IsResist ? 128 : 0));
			}
			set
			{
				m_IsCritical = (value & 1) != 0;
				m_IsGuard = (value & 2) != 0;
				m_IsSuperArmor = (value & 4) != 0;
				m_IsArmor = (value & 8) != 0;
				m_IsKilled = (value & 0x10) != 0;
				m_IsDead = (value & 0x20) != 0;
				m_IsWeakness = (value & 0x40) != 0;
				m_IsResist = (value & 0x80) != 0;
			}
		}

		/// <summary>
		/// True for any of the three guard kinds that CheckGuardOrArmor can set.
		/// </summary>
		public bool IsAnyGuard
		{
			get
			{
				if (!m_IsGuard && !m_IsExGuard)
				{
					return m_IsBulletGuard;
				}
				return true;
			}
		}
	}

	/// <summary>
	/// Guards only when the attacker's root parent is a player or NPC whose element matches one of
	/// the target's element guard flags. Any other root type, or no root parent at all, never
	/// guards here.
	/// </summary>
	private static bool CheckElementPillarGuard(BattleCharacterBase a_attacker, BattleCharacterBase a_target)
	{
		if (a_attacker.RootParent == null)
		{
			return false;
		}
		if (a_attacker.RootParent.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER || a_attacker.RootParent.CharacterType == BattleCharacterBase.CHARACTER_TYPE.NPC)
		{
			if (IsAttackFromMatchElement(a_attacker.RootParent, a_target))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Looks up the attacker's master data by Id and pairs element_type 1 to 5 with the target's
	/// Jin, GI, Rei, Chi and Shin guard flags in that order. A missing master record means no
	/// match.
	/// </summary>
	private static bool IsAttackFromMatchElement(BattleCharacterBase attacker, BattleCharacterBase target)
	{
		chara_mast_VO charaVo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(attacker.Id);
		if (charaVo != null)
		{
			if ((target.IsGuardJinAttack && charaVo.element_type == 1) || (target.IsGuardGIAttack && charaVo.element_type == 2) || (target.IsGuardReiAttack && charaVo.element_type == 3) || (target.IsGuardChiAttack && charaVo.element_type == 4) || (target.IsGuardShinAttack && charaVo.element_type == 5))
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Builds the DamageResult for one hit, passing finalDamageRate to every DamageOnce call as a
	/// last multiplier. Guards and misses return early, before any damage or buffs. Critical passes
	/// add up their damage, and the kill checks run on that sum so that no-kill clamps and guts
	/// apply before m_IsKilled is derived.
	/// </summary>
	public static DamageResult Damage(BattleCharacterBase attacker, BattleAttackData attackData, BattleSkill skillData, BattleCharacterBase target, float finalDamageRate)
	{
		DamageResult damageResult = new DamageResult();
		bool isNoDamage = attackData.IsNoDamage;
		// A no-damage attack that carries buffs skips the guard and miss checks, so its buffs
		// still land.
		bool isBuffOnly = isNoDamage && attackData.Buffs != null;
		bool isHeal = attackData.IsHeal;
		// The hit counts as frontal when the target's MoveSign and the side the damage returns
		// toward have opposite signs; the negation is passed to DamageOnce as the back-attack
		// flag.
		bool isFrontAttack = target.MoveSign * (BattleUtili.IsDamageReturnLeft(attacker, attackData, target) ? 1 : (-1)) < 0;
		BattlePlayer battlePlayer = attacker as BattlePlayer;
		BattleBullet battleBullet = attacker as BattleBullet;
		BattlePlayer superSkillPlayer = null;
		// Attack ids from 40100 to 40900 used by a BattlePlayer are scored with that player's
		// super skill values. So is a bullet flagged as super skill whose root parent is a player.
		if (40100 <= attackData.Id && attackData.Id <= 40900 && battlePlayer != null)
		{
			superSkillPlayer = battlePlayer;
		}
		else if (battleBullet != null && battleBullet.IsSuperSkillBullet)
		{
			BattlePlayer rootPlayer = battleBullet.RootParent as BattlePlayer;
			if (rootPlayer != null)
			{
				superSkillPlayer = rootPlayer;
			}
		}
		// Heals and buff-only attacks bypass guards; any other blocked hit returns with zero
		// damage and only a guard flag set.
		if (!isBuffOnly && !isHeal && !CheckGuardOrArmor(attacker, attackData, target, isFrontAttack, ref damageResult))
		{
			return damageResult;
		}
		if (!isBuffOnly && !isHeal && target.Buff != null && !attackData.IsArmorless)
		{
			// MISS_RATE is read as a percent against an integer roll from 0 to 99. A sum of 30
			// misses on rolls 0 to 30, which is 31 out of 100. Armorless attacks never miss.
			float buffParamSum = target.Buff.GetBuffParamSum(BUFF_ID.MISS_RATE);
			if (buffParamSum > 0f && buffParamSum >= (float)Random.Range(0, 100))
			{
				damageResult.m_IsMiss = true;
				return damageResult;
			}
		}
		if (!isNoDamage)
		{
			// Each pass rolls critical independently and adds one DamageOnce result. The loop
			// continues only while passes keep being critical, up to GameConstCriticalRoolNum
			// passes. With a limit of 3 and rolls of crit, crit, normal, the hit deals three
			// summed amounts.
			for (int i = 0; i < SQ_BattleCtrl.Instance.GameConstCriticalRoolNum; i++)
			{
				bool isCritical = !isHeal && CheckCritical(attacker, attackData, target);
				bool isArmor = false;
				bool isSuperArmor = false;
				float addCompatibilityRate = 0f;
				damageResult.m_Damage += DamageOnce(attacker, attackData, skillData, superSkillPlayer, target, isCritical, !isFrontAttack, out isArmor, out isSuperArmor, out addCompatibilityRate, finalDamageRate);
				// m_IsArmor is assigned rather than OR-ed, so it can stay true only when the loop
				// ends after its first pass. Super armor is OR-ed and keeps the first pass's
				// value.
				damageResult.m_IsArmor = i == 0 && isArmor;
				damageResult.m_IsSuperArmor |= i == 0 && isSuperArmor;
				damageResult.m_IsCritical |= isCritical;
				damageResult.m_IsWeakness |= addCompatibilityRate > 0f;
				damageResult.m_IsResist |= addCompatibilityRate < 0f;
				damageResult.m_IsSuperSkill = superSkillPlayer != null;
				if (!isCritical)
				{
					break;
				}
			}
		}
		BattlePlayer targetPlayer = target as BattlePlayer;
		// NO_KILL attacks, friendly-fire attacks on friends, and targets being switched out all
		// leave at least 1 HP. With Hp 50 and 80 damage the result becomes 49, and a target at or
		// below 1 HP takes 0.
		if (((attackData.Characteristic & ATTACK_CHARACTERISTIC.NO_KILL) == ATTACK_CHARACTERISTIC.NO_KILL || ((attackData.Characteristic & ATTACK_CHARACTERISTIC.FRIEND_ATTACK) == ATTACK_CHARACTERISTIC.FRIEND_ATTACK && attacker.Region.IsFriend(target.Region)) || (targetPlayer != null && targetPlayer.IsSwitchOutFlag)) && damageResult.m_Damage >= target.Hp)
		{
			damageResult.m_Damage = Mathf.Max(0f, target.Hp - 1f);
		}
		damageResult.m_Damage = DamageAtHpRateGuts(target, damageResult.m_Damage, attackData.IsHeal);
		float targetHp = target.Hp;
		// Unless the attack is slip damage, virtual HP extends the effective HP for the kill and
		// overkill checks; m_Damage itself is not reduced.
		if (target.Buff != null && target.Buff.IsBuff(BUFF_ID.VIRTUAL_HP) && (attackData.Characteristic & ATTACK_CHARACTERISTIC.SLIP_DAMAGE) != ATTACK_CHARACTERISTIC.SLIP_DAMAGE)
		{
			targetHp += target.Buff.GetBuffParamSum(BUFF_ID.VIRTUAL_HP);
		}
		// Example: Hp 100, virtual HP 50 and 170 damage give a kill with 20 overkill; without the
		// virtual HP buff the overkill would be 70.
		damageResult.m_IsKilled = !isHeal && targetHp > 0f && damageResult.m_Damage >= targetHp;
		damageResult.m_DamageOverKill = (isHeal ? 0f : Mathf.Max(damageResult.m_Damage - targetHp, 0f));
		damageResult.m_IsDead = targetHp <= 0f;
		// In event battles that are not tutorials, no hit is reported as a kill, though the damage
		// and overkill values are kept.
		if (!SQ_BattleCtrl.Instance.IsTutotialBattle && SQ_BattleCtrl.Instance.IsEvent)
		{
			damageResult.m_IsKilled = false;
		}
		// Guts-type and wooden dummy buffs on the target only clear the kill flag; the damage
		// value is left as computed.
		if (damageResult.m_IsKilled && target.Buff != null && (target.Buff.IsBuff(BUFF_ID.GUTS) || target.Buff.IsBuff(BUFF_ID.GUTS_NO_COUNT) || target.Buff.IsBuff(BUFF_ID.ONIMARU_SKILL_GUTS)))
		{
			damageResult.m_IsKilled = false;
		}
		if (damageResult.m_IsKilled && target.Buff != null && target.Buff.IsBuff(BUFF_ID.WOODEN_DUMMY))
		{
			damageResult.m_IsKilled = false;
		}
		// Also adds 1 to overkill, so a hit of exactly the effective HP reports overkill 1 rather
		// than 0.
		if (damageResult.m_IsKilled && (attackData.Characteristic & ATTACK_CHARACTERISTIC.COMBO_NO_KILL) == ATTACK_CHARACTERISTIC.COMBO_NO_KILL)
		{
			damageResult.m_IsKilled = false;
			damageResult.m_DamageOverKill += 1f;
		}
		// Buffs are copied from the attack data. For default parameter types, a zero Param is
		// replaced by the current skill power, and skill or super skill buff time is added to the
		// base effect time.
		if (!damageResult.m_IsGuard && attackData.Buffs != null)
		{
			if (damageResult.m_Buffs == null)
			{
				damageResult.m_Buffs = new List<DamageResult.Buff>();
			}
			for (int j = 0; j < attackData.Buffs.Count; j++)
			{
				BattleAttackData.BattleAttackBuffData battleAttackBuffData = attackData.Buffs[j];
				DamageResult.Buff item = default(DamageResult.Buff);
				item.m_BuffId = battleAttackBuffData.BuffVo.id;
				item.m_BuffTime = battleAttackBuffData.EffectTime;
				switch (battleAttackBuffData.ParamType)
				{
				default:
					item.m_BuffParam = battleAttackBuffData.Param;
					if (skillData != null && skillData.m_AccessoryVo != null)
					{
						// Only a Param approximately equal to zero takes the skill power; a
						// non-zero Param is kept as is. The accessory skill and the character
						// skill each add their own flat bonus and multiplier from the root
						// parent's buffs, while any other skill uses the raw power.
						if (Mathf.Approximately(item.m_BuffParam, 0f))
						{
							float skillPower = skillData.m_AccessoryVo.current_power;
							if (skillData == battlePlayer.Skill)
							{
								skillPower += attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.SKILL_POWER_ADD_UP);
								skillPower *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.SKILL_POWER_UP);
							}
							else if (skillData == battlePlayer.CharacterSkill)
							{
								skillPower += attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.CHARACTER_SKILL_POWER_ADD_UP);
								skillPower *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.CHARACTER_SKILL_POWER_UP);
							}
							item.m_BuffParam += skillPower;
						}
						item.m_BuffTime += skillData.m_AccessoryVo.current_buff_time;
					}
					else if (superSkillPlayer != null)
					{
						// Super skill path: the same zero-Param rule applies, using the player's
						// super skill power plus SUPER_SKILL_POWER_ADD_UP with no multiplier.
						if (Mathf.Approximately(item.m_BuffParam, 0f))
						{
							float superSkillPower = superSkillPlayer.CharacterVo.current_super_skill_power;
							superSkillPower += attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.SUPER_SKILL_POWER_ADD_UP);
							item.m_BuffParam += superSkillPower;
						}
						item.m_BuffTime += superSkillPlayer.CharacterVo.current_super_skill_buff_time;
					}
					// MINUS_NORMAL goes through the same default steps and is then negated, so a
					// Param of 20 becomes -20.
					if (battleAttackBuffData.ParamType == BattleAttackData.BattleAttackBuffData.BUFF_PARAM_TYPE.MINUS_NORMAL)
					{
						item.m_BuffParam = 0f - item.m_BuffParam;
					}
					break;
				// Scales with the attacker's Atk: Atk 300 and Param 0.5 give a buff parameter of
				// 150, with no skill time added.
				case BattleAttackData.BattleAttackBuffData.BUFF_PARAM_TYPE.CHARACTER_ATTACK:
					item.m_BuffParam = attacker.Atk * battleAttackBuffData.Param;
					break;
				}
				damageResult.m_Buffs.Add(item);
			}
		}
		return damageResult;
	}

	/// <summary>
	/// Returns false when the hit is blocked outright: damage becomes 0, critical is cleared and
	/// one guard flag is set. The checks run in a fixed order and the first match wins. Returning
	/// true lets damage proceed.
	/// </summary>
	public static bool CheckGuardOrArmor(BattleCharacterBase attacker, BattleAttackData attackData, BattleCharacterBase target, bool isFrontAttack, ref DamageResult res)
	{
		BattleBullet battleBullet = attacker as BattleBullet;
		if (CheckElementPillarGuard(attacker, target))
		{
			res.m_Damage = 0f;
			res.m_IsCritical = false;
			res.m_IsGuard = true;
			return false;
		}
		BattleDefine.INVALID_TYPE invalid = target.Invalid;
		if (invalid == BattleDefine.INVALID_TYPE.FORCE_GUARD)
		{
			res.m_Damage = 0f;
			res.m_IsCritical = false;
			res.m_IsGuard = true;
			return false;
		}
		// Front and MUSASHI guards block only frontal hits, and GUARDLESS attacks pass through
		// them.
		if (invalid == BattleDefine.INVALID_TYPE.FRONT_GUARD || invalid == BattleDefine.INVALID_TYPE.MUSASHI_GUARD)
		{
			if (isFrontAttack && (attackData.Characteristic & ATTACK_CHARACTERISTIC.GUARDLESS) != ATTACK_CHARACTERISTIC.GUARDLESS)
			{
				res.m_Damage = 0f;
				res.m_IsCritical = false;
				res.m_IsGuard = true;
				return false;
			}
		}
		// Reported as ExGuard rather than as a normal guard.
		if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.GURENGAN_GATLING) == ATTACK_CHARACTERISTIC.GURENGAN_GATLING && target.Buff != null && target.Buff.IsBuff(BUFF_ID.GURENGAN_SLAYER))
		{
			res.m_Damage = 0f;
			res.m_IsCritical = false;
			res.m_IsExGuard = true;
			return false;
		}
		// Bullet guard applies when the attack is a bullet or BULLET-flagged, is not also MELEE,
		// and the target's GUARD_FROM_BULLET buff matches the attacker's root parent by race.
		if ((battleBullet != null || (attackData.Characteristic & ATTACK_CHARACTERISTIC.BULLET) == ATTACK_CHARACTERISTIC.BULLET) && (attackData.Characteristic & ATTACK_CHARACTERISTIC.MELEE) != ATTACK_CHARACTERISTIC.MELEE && target.Buff != null && target.Buff.CheckRaceTarget(attacker.RootParent, BUFF_ID.GUARD_FROM_BULLET, 1))
		{
			res.m_Damage = 0f;
			res.m_IsCritical = false;
			res.m_IsBulletGuard = true;
			return false;
		}
		// Suijin dance damage skips every super armor check below.
		if (attackData.DamageMode.IsSuijinDance())
		{
			return true;
		}
		// Only the first matching branch runs, and each one just sets the super armor flag without
		// stopping damage. The branches cover all-invalid targets, super armor states unless the
		// attack ignores them, and throws against throw-invalid targets or targets whose chain
		// data reacts to damage or weak-element damage.
		if (target.IsAllInvalid)
		{
			res.m_IsSuperArmor = true;
		}
		else if (invalid == BattleDefine.INVALID_TYPE.SUPER_ARMER && !attackData.IsLightArmorless)
		{
			res.m_IsSuperArmor = true;
		}
		else if (invalid == BattleDefine.INVALID_TYPE.RAID_SUPER_ARMER || (invalid == BattleDefine.INVALID_TYPE.DOWN && !attackData.IsArmorless))
		{
			res.m_IsSuperArmor = true;
		}
		else if (attackData.DamageMode.IsThrown() && ((target.IsThrowInvalid && !attackData.IsArmorless) || (target.BattleChainData != null && (target.BattleChainData.Contains(CONDITION.ON_DAMAGE) || target.BattleChainData.Contains(CONDITION.ON_WEEK_ELEMENT_DAMAGE)))))
		{
			res.m_IsSuperArmor = true;
		}
		return true;
	}

	/// <summary>
	/// Computes one damage amount, returned as a float holding a truncated whole number. The out
	/// values report armor, super armor and the summed compatibility rate, which Damage uses to set
	/// weakness and resist. There are three early exits. Constant-damage attacks with zero Power
	/// return their constant, at least the minimum damage. A HYPER_ARMER target takes 0 with armor
	/// set. Friendly fire on a friend deals exactly 1.
	/// </summary>
	private static float DamageOnce(BattleCharacterBase attacker, BattleAttackData attackData, BattleSkill skillData, BattlePlayer superSkillPlayer, BattleCharacterBase target, bool isCritical, bool isBackAttack, out bool isArmor, out bool isSuperArmor, out float addCompatibilityRate, float finalDamageRate)
	{
		bool isHeal = attackData.IsHeal;
		isArmor = false;
		isSuperArmor = false;
		addCompatibilityRate = 0f;
		if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.CONST_DAMAGE) == ATTACK_CHARACTERISTIC.CONST_DAMAGE && attackData.Power == 0f)
		{
			return Mathf.Max(attackData.ConstPower, SQ_BattleCtrl.Instance.GameConstMinDamage);
		}
		if (target.Buff != null && target.Buff.IsBuff(BUFF_ID.HYPER_ARMER))
		{
			isArmor = true;
			return 0f;
		}
		if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.FRIEND_ATTACK) == ATTACK_CHARACTERISTIC.FRIEND_ATTACK && attacker.Region.IsFriend(target.Region))
		{
			return 1f;
		}
		BattlePlayer battlePlayer = attacker.RootParent as BattlePlayer;
		BattleEnemy battleEnemy = target as BattleEnemy;
		float power = attackData.Power;
		// Revise values from the player's character data are added to Power for each matching
		// attack characteristic. EX_ATK1 receives both the general and the EX1-specific bonus, and
		// the boost multiplier applies after these additions.
		if (battlePlayer != null)
		{
			if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.SWITCH_ATTACK) == ATTACK_CHARACTERISTIC.SWITCH_ATTACK)
			{
				power += battlePlayer.CharacterVo.GetReviseValue(CharaReviseType.SWITCH_ATTACK_POWER_UP);
			}
			if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.EX_ATK1) == ATTACK_CHARACTERISTIC.EX_ATK1)
			{
				power += battlePlayer.CharacterVo.GetReviseValue(CharaReviseType.EX_ATTACK_POWER_UP);
				power += battlePlayer.CharacterVo.GetReviseValue(CharaReviseType.EX_ATTACK1_POWER_UP);
			}
			if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.EX_ATK2) == ATTACK_CHARACTERISTIC.EX_ATK2)
			{
				power += battlePlayer.CharacterVo.GetReviseValue(CharaReviseType.EX_ATTACK_POWER_UP);
			}
			if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.COMMON_THROW) == ATTACK_CHARACTERISTIC.COMMON_THROW)
			{
				power += battlePlayer.CharacterVo.GetReviseValue(CharaReviseType.COMMON_THROW_POWER_UP);
			}
			if (battlePlayer.Buff != null && battlePlayer.Buff.IsBuff(BUFF_ID.ATTACK_POWER_BOOST) && (attackData.Characteristic & ATTACK_CHARACTERISTIC.BOOST_ATTACK) == ATTACK_CHARACTERISTIC.BOOST_ATTACK)
			{
				power *= battlePlayer.Buff.GetBuffParamSumMul(BUFF_ID.ATTACK_POWER_BOOST);
			}
		}
		float attackValue = attacker.Atk * SQ_BattleCtrl.Instance.GameConstAtkRate;
		float addPower = 0f;
		float powerRate = 1f;
		string[] skillElements = null;
		// With a skill, the attack value becomes Atk × AtkRate × revision × RevisionRate + skill
		// power. Accessory skills and super skills each have their own flat and rate buffs, while
		// plain attacks get only the common rate.
		if (skillData != null && skillData.m_AccessoryVo != null)
		{
			attackValue *= skillData.m_AccessoryVo.current_revision * SQ_BattleCtrl.Instance.GameConstRevisionRate;
			attackValue += skillData.m_AccessoryVo.current_power;
			skillElements = skillData.m_AccessoryVo.attack_elements;
			if (attacker.RootParent.Buff != null && battlePlayer != null)
			{
				if (skillData == battlePlayer.Skill)
				{
					addPower = attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.SKILL_POWER_ADD_UP);
					powerRate *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.SKILL_POWER_UP);
					// The attenuation and active multipliers are added and then one is subtracted,
					// so they combine additively: 1.2 and 1.3 give 1.5 rather than 1.56.
					powerRate *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.SKILL_POWER_ATTENUATION_RATE_UP, 0.5f) + attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.SKILL_POWER_UP_ACTIVE) - 1f;
				}
				else if (skillData == battlePlayer.CharacterSkill)
				{
					addPower = attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.CHARACTER_SKILL_POWER_ADD_UP);
					powerRate *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.CHARACTER_SKILL_POWER_UP);
					powerRate *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.CHARACTER_SKILL_POWER_UP_ACTIVE);
				}
			}
		}
		else if (superSkillPlayer != null)
		{
			attackValue *= superSkillPlayer.CharacterVo.current_super_skill_revision * SQ_BattleCtrl.Instance.GameConstRevisionRate;
			attackValue += superSkillPlayer.CharacterVo.current_super_skill_power;
			skillElements = superSkillPlayer.CharacterVo.super_skill_attack_elements;
			addPower = attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.SUPER_SKILL_POWER_ADD_UP);
			powerRate *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.SUPER_SKILL_POWER_UP);
			powerRate *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.SUPER_SKILL_POWER_ATTENUATION_RATE_UP, 0.5f) + attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.SUPER_SKILL_POWER_UP_ACTIVE) - 1f;
		}
		else
		{
			powerRate *= attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.COMMON_POWER_ATTENUATION_RATE_UP, 0.5f) + attacker.RootParent.Buff.GetBuffParamSumMul(BUFF_ID.COMMON_POWER_UP_ACTIVE) - 1f;
		}
		// The flat bonus is added before the rate, then the whole value is scaled by the attack's
		// Power and GameConstPowerRate.
		attackValue += addPower;
		attackValue *= powerRate;
		attackValue *= power * SQ_BattleCtrl.Instance.GameConstPowerRate;
		// Elements from the skill and from the attack data are both summed against every target
		// race. A positive result marks weakness and a negative one resistance in Damage.
		addCompatibilityRate = CalcCompatibility(skillElements, attackData.attack_elements, target.Races);
		float damageRate = 1f;
		if (isCritical)
		{
			// The critical bonus is a base rate plus a stat-based part. A CRITICAL buff replaces
			// it with its parameter read as a percent. Enemy critical_resist then cuts it by that
			// percent, so 30 leaves 70% of the bonus.
			float critical = attacker.Critical + attackData.Critical;
			float criticalRate = SQ_BattleCtrl.Instance.GameConstCriticalDamageBaseRate + SQ_BattleCtrl.Instance.GameConstCriticalDamageStatusRate * critical * SQ_BattleCtrl.Instance.GameConstCtrRate;
			if (attacker.RootParent.Buff.IsBuff(BUFF_ID.CRITICAL))
			{
				criticalRate = attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.CRITICAL) / 100f;
			}
			if (battleEnemy != null && battleEnemy.EnemyResistMastVo.critical_resist != 0)
			{
				criticalRate *= 1f - (float)battleEnemy.EnemyResistMastVo.critical_resist / 100f;
			}
			damageRate += criticalRate;
		}
		// All damage rate bonuses are added onto 1: critical 0.5, weakness 0.2 and back attack 0.1
		// give 1.8.
		damageRate += addCompatibilityRate;
		if (attacker.RootParent is BattlePlayer)
		{
			damageRate += SQ_BattleCtrl.Instance.ComboDamageAddRate;
		}
		if (isBackAttack)
		{
			damageRate += attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.BACK_ATTACK_DAMAGE_RATE_UP) / 100f;
		}
		if (target.IsAir || target.IsFlyingBuff)
		{
			damageRate += attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.AIR_ATTACK_DAMAGE_RATE_UP) / 100f;
		}
		float damage = attackValue * damageRate;
		// Attack rates and resist rates are percentages from master data. Each non-zero entry that
		// applies is counted, and the sums are averaged so several matches do not stack. Zero
		// entries are skipped entirely.
		float attackRate = 0f;
		int attackRateCount = 0;
		float resistRate = 0f;
		int resistCount = 0;
		if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.THROW) == ATTACK_CHARACTERISTIC.THROW)
		{
			if (battlePlayer != null && battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.throw_attack_rate != 0)
			{
				attackRate += (float)battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.throw_attack_rate / 100f;
				attackRateCount++;
			}
			if (battleEnemy != null && !attackData.IsBodyBullet && battleEnemy.EnemyResistMastVo.throw_resist != 0)
			{
				resistRate += (float)battleEnemy.EnemyResistMastVo.throw_resist / 100f;
				resistCount++;
			}
		}
		if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.BOW_ATTACK) == ATTACK_CHARACTERISTIC.BOW_ATTACK && battleEnemy != null && battleEnemy.EnemyResistMastVo.bow_attack_resist != 0)
		{
			resistRate += (float)battleEnemy.EnemyResistMastVo.bow_attack_resist / 100f;
			resistCount++;
		}
		if (attackData.IsBodyBullet && battleEnemy != null && battleEnemy.EnemyResistMastVo.throw_bullet_resist != 0)
		{
			resistRate += (float)battleEnemy.EnemyResistMastVo.throw_bullet_resist / 100f;
			resistCount++;
		}
		// Targets at or above GameConstHighAttack height use the enemy's high attack resist.
		if (target.transform.position.y >= SQ_BattleCtrl.Instance.GameConstHighAttack && battleEnemy != null && battleEnemy.EnemyResistMastVo.high_attack_resist != 0)
		{
			resistRate += (float)battleEnemy.EnemyResistMastVo.high_attack_resist / 100f;
			resistCount++;
		}
		if (battlePlayer != null && battleEnemy != null)
		{
			for (int i = 0; i < attackData.OtherCharacteristic.Count; i++)
			{
				string key = attackData.OtherCharacteristic[i];
				if (battleEnemy.ExResist.ContainsKey(key) && battleEnemy.ExResist[key] != 0)
				{
					resistRate += (float)battleEnemy.ExResist[key] / 100f;
					resistCount++;
				}
			}
		}
		if (skillData != null && skillData.m_AccessoryVo != null)
		{
			if (battlePlayer != null)
			{
				if (battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.skill_attack_rate != 0)
				{
					attackRate += (float)battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.skill_attack_rate / 100f;
					attackRateCount++;
				}
				if (battleEnemy != null && battleEnemy.EnemyResistMastVo.skill_attack_resist != 0)
				{
					resistRate += (float)battleEnemy.EnemyResistMastVo.skill_attack_resist / 100f;
					resistCount++;
				}
			}
		}
		else if (superSkillPlayer != null)
		{
			if (battlePlayer != null)
			{
				if (battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.spe_skill_attack_rate != 0)
				{
					attackRate += (float)battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.spe_skill_attack_rate / 100f;
					attackRateCount++;
				}
				if (battleEnemy != null && battleEnemy.EnemyResistMastVo.spe_skill_attack_resist != 0)
				{
					resistRate += (float)battleEnemy.EnemyResistMastVo.spe_skill_attack_resist / 100f;
					resistCount++;
				}
			}
		}
		else if (battlePlayer != null && attackRateCount <= 0)
		{
			// The common attack rate and resist apply only to non-skill attacks by a player for
			// which no throw attack rate was counted.
			if (battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.common_attack_rate != 0)
			{
				attackRate += (float)battlePlayer.CharacterVo.m_chara_attack_rate_mast_VO.common_attack_rate / 100f;
				attackRateCount++;
			}
			if (battleEnemy != null && battleEnemy.EnemyResistMastVo.common_attack_resist != 0)
			{
				resistRate += (float)battleEnemy.EnemyResistMastVo.common_attack_resist / 100f;
				resistCount++;
			}
		}
		// Example: throw resist 20 and high attack resist 40 average to 0.3, so damage is
		// multiplied by 0.7. With no attack rate entry, attackRate is 1.
		if (attackRateCount > 0)
		{
			attackRate /= (float)attackRateCount;
		}
		else
		{
			attackRate = 1f;
		}
		if (resistCount > 0)
		{
			resistRate /= (float)resistCount;
		}
		else
		{
			resistRate = 0f;
		}
		damage *= attackRate * (1f - resistRate);
		// A non-critical, non-heal hit below the target's Armor collapses to 1 and is marked as
		// armor. The later steps still run, and isArmor is kept only if the final value stays at
		// or below 1.
		if (!target.IsNoArmor && !isCritical && !isHeal && damage < target.Armor && (attackData.Characteristic & ATTACK_CHARACTERISTIC.ARMORLESS) != ATTACK_CHARACTERISTIC.ARMORLESS)
		{
			isArmor = true;
			damage = 1f;
		}
		// Super armor here only sets the flag; the damage is unchanged.
		if (!target.IsNoArmor && !isCritical && !isHeal && damage < target.SuperArmor && (attackData.Characteristic & ATTACK_CHARACTERISTIC.ARMORLESS) != ATTACK_CHARACTERISTIC.ARMORLESS)
		{
			isSuperArmor = true;
		}
		float defRate;
		float defSub = 0f;
		float def = target.Def;
		// Penetration and heals ignore positive defense. A critical hit ignores defense too,
		// except against an enemy with critical_resist, which keeps that percent of it: def 100
		// with resist 30 keeps 30.
		if (((attackData.Characteristic & ATTACK_CHARACTERISTIC.PENETRATION) == ATTACK_CHARACTERISTIC.PENETRATION && def > 0f) || isHeal)
		{
			def = 0f;
		}
		else if (isCritical && def > 0f)
		{
			if (battleEnemy != null && battleEnemy.EnemyResistMastVo.critical_resist != 0)
			{
				def *= (float)battleEnemy.EnemyResistMastVo.critical_resist / 100f;
			}
			else
			{
				def = 0f;
			}
		}
		// Non-positive defense scales damage up, so def -20 gives 1.2. Player targets use a ratio,
		// 100 / (100 + def × PlayerDefRate). Other targets instead have defense subtracted from
		// damage, scaled by EnemyDefRate.
		if (def <= 0f)
		{
			defRate = (100f - def) / 100f;
		}
		else if (target as BattlePlayer)
		{
			defRate = 100f / (100f + def * SQ_BattleCtrl.Instance.GameConstPlayerDefRate);
		}
		else
		{
			defSub = def * SQ_BattleCtrl.Instance.GameConstEnemyDefRate;
			defRate = 1f;
		}
		defRate *= SQ_BattleCtrl.Instance.GameConstDamageRate;
		if (target.Buff != null && !isHeal)
		{
			defSub += target.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_CONST_SUB);
		}
		// The subtraction happens before the rate, and the result is floored at 0. A random
		// factor, skipped for armor and heals, and the flat constant power are then applied.
		float baseDamage = Mathf.Max((damage - defSub) * defRate, 0f);
		float randRate = (isArmor || isHeal) ? 1f : Random.Range(SQ_BattleCtrl.Instance.GameConstRandDamageRateMin, SQ_BattleCtrl.Instance.GameConstRandDamageRateMax);
		float constPower = attackData.ConstPower;
		if (isHeal)
		{
			constPower = 0f;
		}
		else if (attacker.RootParent.Buff != null)
		{
			constPower += attacker.RootParent.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_CONST_ADD);
		}
		float finalDamage = baseDamage * randRate + constPower;
		if (attacker.RootParent.Buff != null)
		{
			// The caller's rate is multiplied by the attacker's DAMAGE_RATE buff value and by the
			// DAMAGE_TAKEN_RATE buff value of the target's root parent.
			finalDamageRate *= attacker.RootParent.Buff.GetBuffParamMulZeroStart(BUFF_ID.DAMAGE_RATE);
		}
		if (target.RootParent.Buff != null)
		{
			finalDamageRate *= target.RootParent.Buff.GetBuffParamMulZeroStart(BUFF_ID.DAMAGE_TAKEN_RATE);
		}
		finalDamage *= finalDamageRate;
		float buffParamSum = 0f;
		// DAMAGE_CONST_SUB_AND_ARMOR subtracts its value, but if less than 2 would remain, the hit
		// becomes 1 and counts as super armor. That flag is skipped when the target has no armor
		// or the attack is armorless. With a value of 50, damage 100 becomes 50 and damage 51
		// becomes 1.
		if (target.Buff != null && !isCritical && !isHeal)
		{
			buffParamSum = target.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_CONST_SUB_AND_ARMOR);
			if (buffParamSum > 0f)
			{
				if (finalDamage - buffParamSum < 2f)
				{
					if (!target.IsNoArmor && (attackData.Characteristic & ATTACK_CHARACTERISTIC.ARMORLESS) != ATTACK_CHARACTERISTIC.ARMORLESS)
					{
						isSuperArmor = true;
					}
					finalDamage = 1f;
				}
				else
				{
					finalDamage -= buffParamSum;
				}
			}
		}
		// An armored hit that is still at or below 1 stays at 1 and skips the cap and minimum
		// below. If it grew above 1, the armor flag is cleared and it is treated as a normal hit.
		if (isArmor && finalDamage <= 1f)
		{
			finalDamage = 1f;
		}
		else if (isArmor && finalDamage > 0f)
		{
			isArmor = false;
		}
		int gameConstMaxLimitStartDamage = SQ_BattleCtrl.Instance.GameConstMaxLimitStartDamage;
		int gameConstMaxDamage = SQ_BattleCtrl.Instance.GameConstMaxDamage;
		// The cap start and ceiling come from game constants. A boost buff raises the start, the
		// once-only limit break values replace both, and per-attack-type limit buffs then add to
		// both ends of the curve.
		if (!isArmor)
		{
			if (battlePlayer != null && battlePlayer.Buff != null && battlePlayer.Buff.IsBuff(BUFF_ID.DAMAGE_MAX_LIMIT_BOOST) && (attackData.Characteristic & ATTACK_CHARACTERISTIC.BOOST_ATTACK) == ATTACK_CHARACTERISTIC.BOOST_ATTACK)
			{
				gameConstMaxLimitStartDamage += (int)battlePlayer.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_MAX_LIMIT_BOOST);
			}
			if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.DAMAGE_LIMITBREAK_ONCE) == ATTACK_CHARACTERISTIC.DAMAGE_LIMITBREAK_ONCE)
			{
				gameConstMaxLimitStartDamage = SQ_BattleCtrl.Instance.GameMaxDamageOnceDeclineLine;
				gameConstMaxDamage = SQ_BattleCtrl.Instance.GameMaxDamageOnceValue;
			}
			if (battlePlayer != null && battlePlayer.Buff != null)
			{
				int limitAdd = 0;
				limitAdd = ((skillData == null || skillData.m_AccessoryVo == null) ? ((superSkillPlayer != null) ? ((int)battlePlayer.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_MAX_LIMIT_SPECIAL)) : ((int)battlePlayer.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_MAX_LIMIT_COMMON_ATTACK))) : ((skillData != battlePlayer.CharacterSkill) ? ((int)battlePlayer.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_MAX_LIMIT_ACCE_SKILL)) : ((int)battlePlayer.Buff.GetBuffParamSum(BUFF_ID.DAMAGE_MAX_LIMIT_CHARA_SKILL))));
				gameConstMaxLimitStartDamage += limitAdd;
				gameConstMaxDamage += limitAdd;
			}
			finalDamage = DecayWithGomperz(finalDamage, gameConstMaxLimitStartDamage, gameConstMaxDamage);
			// Below the minimum, damage becomes a random integer from 1 up to one less than
			// GameConstMinDamage, or the minimum itself when it is 1 or less.
			if (finalDamage < (float)SQ_BattleCtrl.Instance.GameConstMinDamage)
			{
				finalDamage = ((SQ_BattleCtrl.Instance.GameConstMinDamage > 1) ? ((float)Random.Range(1, SQ_BattleCtrl.Instance.GameConstMinDamage)) : ((float)SQ_BattleCtrl.Instance.GameConstMinDamage));
			}
		}
		// Truncated toward zero, so any fractional damage is dropped.
		return (int)finalDamage;
	}

	/// <summary>
	/// INVISIBLE_FINISH rules out a critical before any other check. A CRITICAL buff, or a stunned
	/// target hit by a CRITICAL_FOR_STUN attack, forces one. Otherwise the rate from critical stats
	/// is soft-capped with the default 0.8 to 1 curve and compared with a uniform roll.
	/// </summary>
	private static bool CheckCritical(BattleCharacterBase attacker, BattleAttackData attackData, BattleCharacterBase target)
	{
		if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) == ATTACK_CHARACTERISTIC.INVISIBLE_FINISH)
		{
			return false;
		}
		if (attacker.RootParent.Buff.IsBuff(BUFF_ID.CRITICAL))
		{
			return true;
		}
		if ((attackData.Characteristic & ATTACK_CHARACTERISTIC.CRITICAL_FOR_STUN) == ATTACK_CHARACTERISTIC.CRITICAL_FOR_STUN && target.Buff.IsBuff(BUFF_ID.STUN))
		{
			return true;
		}
		float critical = attacker.Critical + attackData.Critical;
		float criticalRate = critical * SQ_BattleCtrl.Instance.GameConstCtrRate;
		criticalRate = DecayWithGomperz(criticalRate);
		float value = Random.Range(0f, 1f);
		return criticalRate > value;
	}

	/// <summary>
	/// Sums race bonuses for every element in both arrays. Null arrays add nothing, no races gives
	/// 0, and a repeated element is counted each time it appears.
	/// </summary>
	private static float CalcCompatibility(string[] attackElements, string[] attackElements2, string[] targetRaces)
	{
		if (targetRaces == null || targetRaces.Length <= 0)
		{
			return 0f;
		}
		float total = 0f;
		if (attackElements != null)
		{
			for (int i = 0; i < attackElements.Length; i++)
			{
				string attackElement = attackElements[i];
				total += CalcCompatibility(attackElement, targetRaces);
			}
		}
		if (attackElements2 != null)
		{
			for (int j = 0; j < attackElements2.Length; j++)
			{
				string attackElement2 = attackElements2[j];
				total += CalcCompatibility(attackElement2, targetRaces);
			}
		}
		return total;
	}

	/// <summary>
	/// Adds the bonus for each target race listed for this element; races without an entry, or an
	/// element with no bonus list, contribute 0. Example: bonuses {X: 0.5, Y: -0.2} with races [X,
	/// Y] give 0.3.
	/// </summary>
	private static float CalcCompatibility(string attackElement, string[] targetRaces)
	{
		Dictionary<string, float> raceBonusList = compatibility_mast_Proxy.GetRaceBonusList(attackElement);
		if (raceBonusList == null)
		{
			return 0f;
		}
		float total = 0f;
		for (int i = 0; i < targetRaces.Length; i++)
		{
			string key = targetRaces[i];
			float value = 0f;
			if (!raceBonusList.TryGetValue(key, out value))
			{
				continue;
			}
			total += value;
		}
		return total;
	}

	/// <summary>
	/// Keeps HP from falling below the HP_RATE_GUTS percentage of max HP. MaxHp 1000 with 20 gives
	/// a floor of 200, so Hp 500 hit for 400 takes 300 instead. A target already under the floor
	/// takes 0, and heals pass through unchanged.
	/// </summary>
	public static float DamageAtHpRateGuts(BattleCharacterBase target, float damage, bool isHeal)
	{
		if (target.Buff != null && target.Buff.IsBuff(BUFF_ID.HP_RATE_GUTS) && !isHeal)
		{
			float gutsRate = target.Buff.GetBuffParamSum(BUFF_ID.HP_RATE_GUTS) * 0.01f;
			if (target.Hp - damage < target.MaxHp * gutsRate)
			{
				return Mathf.Max(0f, target.Hp - target.MaxHp * gutsRate);
			}
		}
		return damage;
	}

	/// <summary>
	/// Soft cap: values up to limitStart pass through, and larger ones are mapped between
	/// limitStart and limitEnd by a Gompertz-style curve that nears limitEnd as the excess grows.
	/// If limitEnd is not above limitStart, it is a hard clamp to limitEnd. Example with start
	/// 10000 and end 20000: 60000 has an excess of 50000, exp(-2) ≈ 0.135 and 0.01^0.135 ≈ 0.536,
	/// giving about 15360.
	/// </summary>
	private static float DecayWithGomperz(float param, float limitStart = 0.8f, float limitEnd = 1f)
	{
		if (limitEnd <= limitStart)
		{
			param = Mathf.Min(param, limitEnd);
		}
		else if (limitStart < param)
		{
			float over = param - limitStart;
			float range = limitEnd - limitStart;
			// Because the coefficient is small, small excesses barely move the value: with the
			// default 0.8 to 1 range, an input of 1 gives about 0.802.
			float expValue = Mathf.Exp(-4E-05f * over);
			float decay = Mathf.Pow(0.01f, expValue);
			param = limitStart + decay * range;
		}
		return param;
	}
}
