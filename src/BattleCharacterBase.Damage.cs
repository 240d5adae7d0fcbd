/*
 * Damage applies one incoming hit to this character. It drops ignored hits, then computes or
 * reuses a damage result and attaches its buffs. It changes HP or skill gauges, lets survival
 * buffs cancel a pending death, and updates the combo counter. It then spawns hit, guard and
 * critical effects, records the attacker, picks a reaction through DamageModeChange, and applies
 * hit stop, camera shake, knockback, sound and the mini HP bar. DamageModeChange turns the
 * attack's damage mode and the target's state into at most one ModeChange call, and returns false
 * when a guard or armor absorbed the hit. SetThrown and ReleaseThrown create and remove the
 * two-way holder link kept in m_ThrowParent and m_ThrowChild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// バトルに登場する全キャラクタの基底クラス
/// </summary>
public partial class BattleCharacterBase : MonoBehaviour
{
	/// <summary>
	/// ダメージ判定
	/// </summary>
	public virtual BattleDamageUtili.DamageResult Damage(DamageArg arg)
	{
		// All inputs come from arg. A non-null arg.DamageRes is reused as is instead of being
		// recalculated further down.
		BattleCharacterBase attacker = arg.Attacker;
		BattleAttackData attackData = arg.AttackData;
		BattleDamageUtili.DamageResult damageRes = arg.DamageRes;

		// An empty overrideEffect means no hit effect is spawned later. Only the guard, ExGuard
		// and normal-hit branches fill it.
		string overrideEffect = string.Empty;
		string overrideEffectAnim = null;

		float overrideEffectAngle = 0f;
		Vector3 overrideEffectPos = Vector3.zero;
		// left is the facing sign passed to the spawned effects: the attacker's MoveSign for hits,
		// its negation for guards, and 1 for heals. It stays 0 when no branch sets it.
		int left = 0;
		Vector3 effectScale = Vector3.one;

		bool isNoHit = false;
		bool isNotInvalidNoHit = false;
		bool isModeChange = false;
		// Counts buffs whose AttachBuff call returned null and reported an icon. It later staggers
		// the ShowNoEffect popups and hides the armored popup.
		int buffCount = 0;	// 表示するバフアイコンの数
		if (m_Buff.IsBuff(BattleDefine.BUFF_ID.WOODEN_DUMMY))
		{
			// With WOODEN_DUMMY active, the HP before this hit is saved in m_PreHp.
			m_PreHp = Hp;
		}

		Vector3 hitPos = arg.HitPos;
		// Defaults to this character's own position. It is later used as the mini HP bar offset,
		// which is zero unless homing replaces it.
		Vector3 hitHomingPos = transform.position;

		if(
			( attackData != null ) &&
			HasHomingTargetPos()
		)
		{
			// The homing origin is the attacker position plus the shape offset, with x mirrored by
			// MoveSign. For example, an offset x of 1 with MoveSign -1 adds -1 to x.
			Vector3 HomingPos = attacker.transform.position;
			Vector3 HomingOffsetPos = attackData.Shape.OffsetPos;
			HomingOffsetPos.x *= attacker.MoveSign;
			HomingPos += HomingOffsetPos;
			hitHomingPos = GetHomingTargetPos( HomingPos );
			// バブルの特別対応：今はｙを1くらいにしとかないと地面にエフェクトが出てしまっている
			if(hitPos.y < 1f )
			{
				// Only x and z are taken from the homing point, so the original hit height is
				// kept.
				hitPos.x = hitHomingPos.x;
				hitPos.z = hitHomingPos.z;
			}
		}

		if (attackData != null)
		{
			isNoHit = attackData.IsNoDamage;
			// A no-damage attack that still carries buffs is kept, so its buffs can attach.
			isNotInvalidNoHit = ((isNoHit) && (attackData.Buffs != null));
			isModeChange = (attackData.DamageMode != BattleDefine.CHARA_MODE.NONE);
		}

		// ハイパーアーマー中は無効
		isNoHit |= this.Buff.IsBuff(BattleDefine.BUFF_ID.HYPER_ARMER);

		if (attackData != null)
		{
			// A no-hit that neither changes mode nor carries buffs returns null before any result
			// is computed. Hyper armor counts as a no-hit here.
			if (isNoHit && !isModeChange && !isNotInvalidNoHit)
			{
				return null;
			}
			// Attacks flagged NO_HIT_CORPSE pass through characters that are already dead.
			if (IsDead &&
				(attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.NO_HIT_CORPSE) == BattleDefine.ATTACK_CHARACTERISTIC.NO_HIT_CORPSE)
			{
				return null;
			}
		}

		if (damageRes == null && attackData != null)
		{
			// The computed result is written back to arg, so later users of the same arg see the
			// same numbers.
			damageRes = BattleDamageUtili.Damage(attacker, attackData, arg.Skill, this, arg.DamageRate);
			arg.DamageRes = damageRes;
		}

		// ミスヒット判定
		if (damageRes.m_IsMiss)
		{
			// ダメージ数値の表示
			if (attackData.IsShowDamage)
			{
				BattleUI.Instance.ShowDamageNumber(attackData, damageRes, this, hitPos);
			}
			// A miss only shows the number and plays the miss SE, then returns. No buffs, HP
			// change, effects or hit stop follow.
			SQ_BattleCtrl.Instance.SoundManager.PlaySe(
				"se451",
				hitPos,
				1,
				attackData.HitSePitch
			);

			return damageRes;
		}


		// DamageData の処理
		bool isArmor = (damageRes != null) && (damageRes.m_IsArmor || (damageRes.m_IsSuperArmor && this is BattlePlayer));
		if (isModeChange)
		{
			// The damage motion event fires only for mode-changing hits that were not guarded.
			if ((damageRes == null) || (!damageRes.IsAnyGuard))
			{
				// ガード以外でダメージアニメーションがある
				if (OnDamageMotionEvent != null)
				{
					OnDamageMotionEvent(this);
				}
			}
		}

		if (isModeChange)
		{
			// FREEZE is removed before this hit's buffs attach. A mode-changing hit that applies
			// FREEZE therefore keeps it, and DamageModeChange then picks the FREEZE mode.
			Buff.DetachBuff(BattleDefine.BUFF_ID.FREEZE);
		}

		// Buffの処理
		if (damageRes != null && damageRes.m_Buffs != null)
		{
			for (int i = 0; i < damageRes.m_Buffs.Count; i++)
			{
				BattleDamageUtili.DamageResult.Buff buff = damageRes.m_Buffs[i];
				battle_buff_mast_VO buffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(buff.m_BuffId);

				bool isBuffIcon;
				// A buff counts toward buffCount only when AttachBuff returns null and sets
				// isBuffIcon.
				if (AttachBuff(attacker, buffVo, buff.m_BuffParam, buff.m_BuffTime, out isBuffIcon) == null)
				{
					if (isBuffIcon)
					{
						buffCount++;
					}
				}

				// 味方以外からのバフだったら
				if (!BattleDefine.REGION_Extension.IsFriend(attacker.Region, this.Region))
				{
					// 弱体ボイス
					OverWriteVoiceKey = "Weak";
				}
			}
		}

		// ガードした
		if (damageRes != null && damageRes.m_IsGuard && m_Buff != null)
		{
			// Tells the buff system a guard happened, so buffs conditioned on GUARD can react.
			m_Buff.OnConditionChangeFromChara(BattleDefine.BUFF_CONDITION.GUARD);
		}

		// 無効チェック
		if (!isNoHit)
		{
			// ダメージ数値の表示
			if (attackData.IsShowDamage)
			{
				BattleUI.Instance.ShowDamageNumber(attackData, damageRes, this, hitPos);
			}

			// isAdd marks heal attacks. Heals skip the VIRTUAL_HP absorption and the combo reset.
			bool isAdd = attackData.IsHeal;
			float add = damageRes.m_Damage;
			// Only non-slip damage is absorbed by VIRTUAL_HP. The value SubBuffParam returns
			// replaces the amount applied to HP.
			if (!isAdd && this.Buff.IsBuff(BattleDefine.BUFF_ID.VIRTUAL_HP))
			{
				if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE) != BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE)
				{
					// 即減り仮想HPだったら仮想HPを減らす
					add = Buff.SubBuffParam(BattleDefine.BUFF_ID.VIRTUAL_HP, add);
				}
			}

			// ダメージを与える
			// 死亡フラグが立っていたら体力を０にする
			// ※ダメージのログをみる都合上ちょっと恥ずかしい処理です
			if (damageRes.m_IsKilled || damageRes.m_IsDead)
			{
				// A killed or dead result forces HP to 0. It skips the heal branches, the HP clamp
				// and the counter check.
				m_Hp = 0;
				IsDeadly = true;
			}
			else
			{
				// Characteristic is a flag set checked in order HEAL_HP, HEAL_SPE, HEAL_SKILL, so
				// only the first matching heal applies. Anything else subtracts add from HP.
				if((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_HP) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_HP)
				{
					m_Hp += add;

					// 自キャラなので回復を通知する
					if (this == SQ_BattleCtrl.Instance.Player)
					{
						BattleUI.Instance.BattleUIGaugeUp.PlayGaugeUp(BattleUIGaugeUp.UP_TYPE.HP, add, arg.HitPos);
					}
				}
				else if((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SPE) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SPE)
				{
					BattlePlayer playerChara = this as BattlePlayer;
					// 自キャラなので回復を通知する
					if (this == SQ_BattleCtrl.Instance.Player)
					{
						// Gauges are charged by add / 100, so 250 gives 2.5. This happens only
						// when this character is the controlled Player.
						playerChara.ChargeSuperSkillNum(add / 100);
						BattleUI.Instance.BattleUIGaugeUp.PlayGaugeUp(BattleUIGaugeUp.UP_TYPE.SPECIAL, add, arg.HitPos);
					}
				}
				else if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SKILL) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SKILL)
				{
					BattlePlayer playerChara = this as BattlePlayer;
					// 自キャラなので回復を通知する
					if (this == SQ_BattleCtrl.Instance.Player)
					{
						BattleSkill[] skills = playerChara.Skills;
						for (int i = 0; i < skills.Length; i++)
						{
							if (skills[i] != null)
							{
								skills[i].ChargeNum(add / 100);

								// Slot 0 shows the SKILL1 gauge popup and every other slot shows
								// SKILL2.
								BattleUI.Instance.BattleUIGaugeUp.PlayGaugeUp((i == 0) ? BattleUIGaugeUp.UP_TYPE.SKILL1 : BattleUIGaugeUp.UP_TYPE.SKILL2, add, arg.HitPos);
							}
						}
					}
				}
				else
				{
					m_Hp -= add;
				}

				// HP never ends below 1 here. For example, 30 HP minus 50 damage gives -20, which
				// becomes 1 with IsDeadly set. Slip damage leaves 1 HP without setting IsDeadly.
				// Heals are clamped to MaxHp.
				if (m_Hp <= 0)
				{
					m_Hp = 1;
					if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE) != BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE)
					{
						IsDeadly = true;
					}
				}
				else if (m_Hp > MaxHp)
				{
					m_Hp = MaxHp;
				}

				// ダメージを与えた場合、カウンターフラグを立てる
				if( m_BattleChainData != null )
				{
					// Requires ON_COUNTER chain data, an unarmored and unguarded mode-changing
					// hit, and HP above 0. IsCountered is consumed in DamageModeChange, which
					// switches to COUNTER.
					if (	m_BattleChainData.Contains(BattleDefine.CONDITION.ON_COUNTER) &&
							!damageRes.m_IsArmor && !damageRes.IsAnyGuard &&
							m_Hp > 0 &&
							isModeChange
						)
					{
						IsCountered = true;
					}
				}
			}

			// 不屈も回避
			// ※このフラグは大きめの攻撃でON/OFFされているはずなので、
			// 　コンボが継続できない攻撃でOFFしないようにしておく
			bool isComboNoKill = ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL) == BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL);
			// COMBO_NO_KILL attacks skip every survival check, so IsDeadly stays set. The checks
			// run in order: ONIMARU_SKILL_GUTS (consumes 1), then GUTS_NO_COUNT or HP_RATE_GUTS
			// (consume nothing), then GUTS (consumes 1), then WOODEN_DUMMY. The first one that
			// clears IsDeadly stops the rest.
			if(!isComboNoKill && IsDeadly)
			{
				if (this.Buff.IsBuff(BattleDefine.BUFF_ID.ONIMARU_SKILL_GUTS))
				{
					this.Buff.SubBuffParam(BattleDefine.BUFF_ID.ONIMARU_SKILL_GUTS, 1);
					IsDeadly = false;
				}
			}

			// 不屈・フライトリガーを回避
			// ※このフラグは大きめの攻撃でON/OFFされているはずなので、
			// 　コンボが継続できない攻撃でOFFしないようにしておく
			if (!isComboNoKill && IsDeadly)
			{
				if (this.Buff.IsBuff(BattleDefine.BUFF_ID.GUTS_NO_COUNT) || this.Buff.IsBuff(BattleDefine.BUFF_ID.HP_RATE_GUTS))
				{
					IsDeadly = false;
				}
			}

			// 不屈を回避
			// ※このフラグは大きめの攻撃でON/OFFされているはずなので、
			// 　コンボが継続できない攻撃でOFFしないようにしておく
			if (!isComboNoKill && IsDeadly)
			{
				if (this.Buff.IsBuff(BattleDefine.BUFF_ID.GUTS))
				{
					this.Buff.SubBuffParam(BattleDefine.BUFF_ID.GUTS, 1);
					IsDeadly = false;
				}
			}

			// 死んだふりの木人へのダメージ
			// ※このフラグは大きめの攻撃でON/OFFされているはずなので、
			// 　コンボが継続できない攻撃でOFFしないようにしておく
			if (!isComboNoKill && IsDeadly)
			{
				// The wooden dummy fakes death through m_ApparentDeathFlg instead of setting
				// IsDeadly.
				if (this.m_Buff.IsBuff(BattleDefine.BUFF_ID.WOODEN_DUMMY))
				{
					// 仮に死亡しているのでダメージは当てる
					m_ApparentDeathFlg = true;
					// 仮に死亡しているので死亡フラグは解除する
					IsDeadly = false;
				}
			}

			//指定のHPまで減るとバフが消える
			if (this.Buff.IsBuff(BattleDefine.BUFF_ID.HP_LESS_THAN_DELETE))
			{
				//効果のあるバフ取得
				List<BattleBuffData> list = Buff.BuffList.FindAll(x => x.BuffId == BattleDefine.BUFF_ID.HP_LESS_THAN_DELETE && x.EnableCondition);
				// FindAll returns a separate list, so detaching inside the loop is fine. A Param
				// of 30 removes the buff once HpRate drops below 0.3.
				for (int i = 0; i < list.Count; i++)
				{
					if (this.HpRate < list[i].Param / 100f)
					{
						//バフ解除
						Buff.DetachBuff(list[i]);
					}
				}
			}

			// スコアの計算に入れるか？
			if ((CharacterType == CHARACTER_TYPE.PLAYER || CharacterType == CHARACTER_TYPE.PHOTON_PLAYER) && !isAdd)
			{
				// ガード等でなければコンボをリセット
				if (!(
						(Invalid == BattleDefine.INVALID_TYPE.MUSASHI_GUARD) ||
						(attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE) == BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE ||
						( Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.PAUSE_ON_GUARD) ) ||
						( damageRes.m_IsExGuard || damageRes.m_IsBulletGuard)
					)
				)
				{
					// Damage taken by a player-type character resets the combo unless it was a
					// Musashi guard, slip damage, a PAUSE_ON_GUARD guard, or an Ex or bullet
					// guard.
					SQ_BattleCtrl.Instance.ResetCombo();
				}
			}
			else
			{
				if (attacker != null)
				{
					// Damage to non-player targets, and heals on players, add to the combo when
					// the attacker's root is a player, NPC or shadow avatar. Armored, guarded,
					// dead or INVISIBLE_FINISH hits add 0.
					if (attacker.RootParent.CharacterType == CHARACTER_TYPE.PLAYER || attacker.RootParent.CharacterType == CHARACTER_TYPE.PHOTON_PLAYER 
					 || attacker.RootParent.CharacterType == CHARACTER_TYPE.PHOTON_NPC || attacker.RootParent.CharacterType == CHARACTER_TYPE.NPC
					 || attacker.RootParent.CharacterType == CHARACTER_TYPE.SHADOW_AVATER)
					{
						// アーマー・ガード・死亡時は0
						// それ以外はカウント
						if (damageRes != null && (damageRes.m_IsArmor || damageRes.IsAnyGuard || damageRes.m_IsDead ||
							(attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) == BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH))
						{
							SQ_BattleCtrl.Instance.AddCombo(0);
						}
						else
						{
							SQ_BattleCtrl.Instance.AddCombo(1);
						}
					}
				}
			}
		}

		for (int i = 0; i < buffCount; i++)
		{
			// Each buff icon popup is delayed 0.2 s after the previous one.
			BattleUI.Instance.ShowNoEffect(attackData, this, i * 0.2f);
		}

		// SE＋エフェクト指定
		if (attacker != null)
		{
			if ((damageRes != null && damageRes.m_IsGuard) || damageRes.m_IsBulletGuard)
			{
				// A guard uses SpineGuard by default. It is replaced by the first string param of
				// the GUARD or GUARD_FROM_BULLET buff returned by GetBuffDataTimeMin, when that
				// buff has a param.
				overrideEffect = "SpineGuard";

				if (m_Buff != null)
				{
					BattleBuffData buffData = null;
					if (damageRes.m_IsGuard)
					{
						buffData = m_Buff.GetBuffDataTimeMin(BattleDefine.BUFF_ID.GUARD);
					}
					else if(damageRes.m_IsBulletGuard)
					{
						buffData = m_Buff.GetBuffDataTimeMin(BattleDefine.BUFF_ID.GUARD_FROM_BULLET);
					}
					if (buffData != null && buffData.BuffVo != null)
					{
						if (!buffData.BuffVo.param.IsNullOrNullStringOrEmpty())
						{
							overrideEffect = buffData.TryGetStringParam(0, "SpineGuard");
						}
					}
				}

				overrideEffectAngle = 0f;
				left = attacker.MoveSign * -1;
				overrideEffectPos = new Vector3(0f, 0.2f, -1f);
				effectScale = new Vector3(left, 1f, 1f);
			}
			else if (damageRes != null && damageRes.m_IsExGuard)
			{
				overrideEffect = "ExGuard";
				// Integer Random.Range excludes the upper bound, so this picks slice1 through
				// slice4. The position gets a small random offset.
				overrideEffectAnim = string.Format("slice{0}", UnityEngine.Random.Range(1, 5));
				overrideEffectPos = new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), UnityEngine.Random.Range(0.15f, 0.25f), -1f);
				overrideEffectAngle = 0f;
				left = attacker.MoveSign * -1;
				effectScale = new Vector3(left, 1f, 1f);
			}
			else if (!isArmor)
			{
				if (attackData != null && attackData.IsHeal)
				{
					// Heal effects sit at zero offset and are later parented to this character, so
					// they follow the target.
					overrideEffect = attackData.HitEffect;
					left = 1;
					overrideEffectAngle = MoveSign;	// 回復なので向きはあっていればよい
					overrideEffectPos = Vector3.zero;				       // 回復なので重なる位置に出す
					effectScale = Vector3.one;				   // 回復なのでスケールは１
					hitPos = Vector3.zero;
				}
				else if (attackData != null)
				{
					overrideEffect = attackData.HitEffect;
					left = attacker.MoveSign;

					// A HitEffectAngle of 999 selects a random angle from 0 to 360. Any other
					// value is used directly, mirrored by the attacker's facing.
					if (Mathf.Approximately(attackData.HitEffectAngle, 999))
					{
						overrideEffectAngle = UnityEngine.Random.Range(0f, 360f) * left;
					}
					else
					{
						overrideEffectAngle = attackData.HitEffectAngle * left;
					}
					overrideEffectPos = new Vector3(0f, 0.2f, -1f);
					effectScale = new Vector3(left, 1f, 1f);
				}
			}
		}

		if (!string.IsNullOrEmpty(overrideEffect))
		{
			BattleEffectBase effect = SQ_BattleCtrl.Instance.EffectManager.GetInstance(overrideEffect);

			// 回復エフェクトは攻撃者の時間経過に合わせる
			float effTimeScale = 1.0f;
			if (attackData != null && attackData.IsHeal)
			{
				// Heal effects are parented to this character and run at the attacker's own time
				// scale. Other effects go under the shared EffectParent at scale 1.
				effect.transform.SetParent(this.transform, false);
				effTimeScale = attacker.GameTimeScaleSelf;
			}
			else
			{
				effect.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
			}

			effect.Init(
				overrideEffectAnim,
				1f,
				effTimeScale,
				0,
				hitPos + overrideEffectPos,
				new Vector3(0f, 0f, overrideEffectAngle),
				left, 
				BattleDefine.EFFECT_TURN_TYPE.NON,
				effectScale,
				Color.white,
				attacker,
				false,
				false,
				null
			);

			MeshRenderer meshRenderer = effect.GetComponent<MeshRenderer>();
			if (meshRenderer)
			{
				// Sorting order 1 draws the effect above order-0 renderers.
				meshRenderer.sortingOrder = 1;
			}
		}

		if (attacker != null && damageRes != null && damageRes.m_IsCritical)
		{
			// The critical effect reuses overrideEffectPos and left from the branch above, with a
			// random rotation.
			overrideEffect = "CriticalHit";
			overrideEffectAngle = UnityEngine.Random.Range(0f, 360f);

			BattleEffectBase effect = SQ_BattleCtrl.Instance.EffectManager.GetInstance(overrideEffect);
			effect.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
			effect.Init(
				null,
				1f,
				0f,
				hitPos + overrideEffectPos,
				new Vector3(0f, 0f, overrideEffectAngle),
				left, 
				BattleDefine.EFFECT_TURN_TYPE.NON,
				Vector3.one,
				Color.white,
				null
			);

			MeshRenderer meshRenderer = effect.GetComponent<MeshRenderer>();
			if (meshRenderer)
			{
				meshRenderer.sortingOrder = 1;
			}
		}

		// アーマーではない
		if (attackData != null && damageRes != null && !damageRes.m_IsSuperArmor)
		{
			// ダメージ返しが有効
			if (Buff == null || !Buff.IsBuff(BattleDefine.BUFF_ID.NO_DAMAGE_RETURN))
			{
				// ダメージ返しは図形衝突とガードorハイパーアーマー以外の時に発動する
				if (!isArmor && !damageRes.m_IsBulletGuard)
				{
					// 画面外だと向きがおかしいので
					// 返し判定は攻撃側に委譲する
					this.IsLeft = BattleUtili.IsDamageReturnLeft(attacker, attackData, this);
				}
			}
		}

		if (isModeChange || (damageRes != null && damageRes.m_IsGuard))
		{
			// The attacker, skill, data and result are recorded only for mode-changing hits or
			// guards. Plain hits leave the previous values in place.
			m_DamageRootAttacker = ((attacker != null) ? attacker.RootParent : null);
			m_DamageAttacker = attacker;
			m_DamageAttackerSkill = arg.Skill;
			m_DamageData = attackData;
			m_DamageResult = damageRes;
		}
		if (isModeChange)
		{
			if (attackData != null)
			{
				if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.RESET_COMBO_TIME) == BattleDefine.ATTACK_CHARACTERISTIC.RESET_COMBO_TIME)
				{
					m_DamageTotalTime = 0;
				}
				// Both the remaining damage time and the count start at the attack's DamageTime.
				m_DamageTime = m_DamageCount = attackData.DamageTime;
				float damageMoveWeight = DamageMoveWeight;
				if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.NO_WEIGHT) == BattleDefine.ATTACK_CHARACTERISTIC.NO_WEIGHT)
				{
					damageMoveWeight = 1f;
				}

				// ヒットごとに変わる変動ダメージの時間計算
				float timeWeight = 4f * damageMoveWeight;
				timeWeight = Mathf.Max(timeWeight, 1.5f);
				// resistTime grows once m_DamageTotalTime passes timeWeight = max(4 × weight,
				// 1.5). For example, with weight 1, total 8, DamageTime 0.5 and y 2: resist is
				// 0.25, air time is 0.625 - 0.25 = 0.375, ground time is 0.25 and upper time is
				// 0.25. Each is clamped to 0 or more.
				float resistTime = Mathf.Max((m_DamageTotalTime - timeWeight) / 16f, 0);
				m_DamageTimeRevAir = (0.5f + this.transform.position.y / 16f) * Mathf.Sqrt(damageMoveWeight) - resistTime;    // 空中
				m_DamageTimeRevAir = Mathf.Max(m_DamageTimeRevAir, 0f);
				// A weight of 0 would divide by zero, so ground time becomes 0 if any resistance
				// exists, otherwise the full DamageTime.
				if (damageMoveWeight > 0f)
				{
					m_DamageTimeRevGround = m_DamageTime - resistTime / damageMoveWeight;    // 地上
				}
				else
				{
					// 重さが０だったら地上の計算が無限になるので
					if(resistTime > 0f)
					{
						m_DamageTimeRevGround = 0f;
					}
					else
					{
						m_DamageTimeRevGround = m_DamageTime;
					}
				}
				m_DamageTimeRevGround = Mathf.Max(m_DamageTimeRevGround, 0f);
				m_DamageTimeRevUpper = m_DamageTime * Mathf.Sqrt(damageMoveWeight) - resistTime;   // ダメージが上方向ベクトルの時
				m_DamageTimeRevUpper = Mathf.Max(m_DamageTimeRevUpper, 0f);

				// Points from this character toward the attacker position plus the unmirrored
				// shape offset.
				m_DamageVector = (attacker.transform.position + attackData.Shape.OffsetPos - this.transform.position).normalized;
				m_DamageMove = attackData.DamageMove;

				// ダメージ移動量にバフの倍率を掛ける
				if (attacker.RootParent.Buff != null)
				{
					// DamageMove is scaled by the summed DAMAGE_MOVE_RATEUP multiplier on the
					// attacker's root, which defaults to 1.
					m_DamageMove = attackData.DamageMove * attacker.RootParent.Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.DAMAGE_MOVE_RATEUP, 1);
				}
			}

			bool isUpperBlocked = false;
			// Returns false when a guard or armor absorbed the reaction. isUpperBlocked is true
			// only when a blow or upper launch was resisted on the ground.
			bool isDamaged = DamageModeChange(arg, out isUpperBlocked);

			// 超スキルをスローにする
			if (attacker != null)
			{
				if((attacker.RootParent.IsSuperSkill || (attacker.IsDamageAttack && attacker.DamageAttacker.IsSuperSkill)))
				{
					if (SQ_BattleCtrl.Instance.GameTimeScale <= 0f && isDamaged)
					{
						// While a super skill has stopped game time, a target that reacted is
						// exempted from the time scale so its reaction still plays.
						SetNoGameTimeScale(BattleCharacterBase.NO_TIME_SCALE_TYPE.DAMAGE);
					}
				}
			}

			if (isUpperBlocked && buffCount <= 0)
			{
				// The armored popup is shown only if no buff icon popups are queued.
				BattleUI.Instance.ShowArmored(attackData, this);
			}
			isUpperBlocked = false;

			if(isDamaged)
			{
				// A character that reacts lets go of anything it is holding.
				ReleaseThrowChild();
			}

			// 死亡
			if (damageRes != null && damageRes.m_IsKilled)
			{
				OnDead();
			}

			// スーパーアーマー状態の時は点滅エフェクト表示
			if (damageRes != null)
			{
				// Super armor that is not counted as armor flashes every animation color red,
				// fading back toward white.
				if (damageRes.m_IsSuperArmor && !isArmor && !damageRes.m_IsKilled)
				{
					for (int i = 0; i < m_AnimColor.Length; i++)
					{
						var color = m_AnimColor[i];
						if (color != null)
						{
							color.Set(Color.red);
							color.ColorToUpdate(Color.white, 0.4f, 1.0f);
						}
					}
				}
			}
		}

		if (attackData != null &&
			(attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.TARGET_BLACK) == BattleDefine.ATTACK_CHARACTERISTIC.TARGET_BLACK)
		{
			// 黒色に染める
			if (this.AnimEventObjectColor != null)
			{
				this.AnimEventObjectColor.ColorToUpdate(Color.black, 0f, 1f);
			}
		}

		// isSp means a counter hit. It raises hit stop to at least 0.75 and camera shake to at
		// least 0.7 for 1.25 s.
		bool isSp = (m_Mode == BattleDefine.CHARA_MODE.COUNTER && m_ModeTime <= 0);

		Vector3 vib = Vector3.zero;

		if (damageRes != null && damageRes.IsAnyGuard)
		{
			// ガードした時はゼロ
			vib = Vector3.zero;
		}
		else if (attackData != null && damageRes != null && damageRes.m_IsSuperArmor && ! isArmor)
		{
			// スーパーアーマーだったらランダムな振動を付ける
			float r = UnityEngine.Random.Range(0f, 360f);
			// Super armor gets a random direction of magnitude 0.1 instead of the attack's
			// CharaVib.
			vib = new Vector3(Mathf.Sin(r) * 0.1f, Mathf.Cos(r) * 0.1f);
		}
		// 空振りは振動起こしたい（空振りが出なくなっていますが念のため）
		else if (attackData != null)
		{
			float r = UnityEngine.Random.Range(0f, 360f);
			vib = new Vector3(Mathf.Sin(r) * attackData.CharaVib, Mathf.Cos(r) * attackData.CharaVib);
			vib *= SQ_BattleCtrl.Instance.DebugCharaVib;
		}

		// 振動値と時間
		if (attackData != null)
		{
			float hitstoptime = attackData.HitStopTime;
			if (isSp)
			{
				hitstoptime = Mathf.Max(hitstoptime, 0.75f);
			}
			else if (damageRes != null && (damageRes.m_IsExGuard || damageRes.m_IsBulletGuard))
			{
				// Ex guards and bullet guards cancel hit stop unless this is a counter hit.
				hitstoptime = 0;
			}

			// SUPER_ARMORの時はハイパーアーマー時のヒットストップタイムを付ける
			if (damageRes != null && (damageRes.m_IsSuperArmor || damageRes.m_IsArmor))
			{
				if (!IsDamage)
				{
					// Armor adds the constant super armor hit stop, but only when the target is
					// not already in damage.
					SetHitStop(hitstoptime + SQ_BattleCtrl.Instance.GameConstSuperArmerHitStop, vib);
				}
				else
				{
					SetHitStop(hitstoptime, vib);
				}
			}
			else
			{
				SetHitStop(hitstoptime, vib);
			}

			// 振動値と時間
			// ターゲットが攻撃した方に関してはヒットストップは変更なし
			// カウンターの時間も反映される
			if (attacker != null && !attackData.IsHitStopTargetOnly)
			{
				float dhitstop = hitstoptime;
				// HitStopタイムを元に戻す
				if (Invalid == BattleDefine.INVALID_TYPE.MUSASHI_GUARD)
				{
					// A Musashi guard replaces the attacker's stop with param 0 of the invalid
					// data, falling back to hitstoptime.
					dhitstop = BattleMotionData.TryGetFloatInvalidParam(0, hitstoptime);
				}

				// プレイヤーの攻撃はすべてのキャラのヒットストップを合わせる
				if (attacker.CharacterType == CHARACTER_TYPE.PLAYER ||
					(attacker.CharacterType == CHARACTER_TYPE.BULLET && isSp)
				)
				{
					// カウンターヒットストップは無視しちゃう
					attacker.SetHitStop(dhitstop, Vector3.zero);
					// Player attacks, and bullets on a counter hit, freeze the attacker and every
					// enemy not already in hit stop. Other non-bullet attackers only freeze
					// themselves.
					foreach (var enemy in SQ_BattleCtrl.Instance.Enemies)
					{
						if (enemy.IsHitStop)
						{
							continue;
						}
						enemy.SetHitStop(hitstoptime, Vector3.zero);
					}
				}
				else if (attacker.CharacterType != CHARACTER_TYPE.BULLET)
				{
					attacker.SetHitStop(dhitstop, Vector3.zero);
				}
			}
		}

		if(Buff != null)
		{
			if(m_Anim != null && m_Anim.state != null)
			{
				if( damageRes.m_IsGuard && Buff.IsBuff(BattleDefine.BUFF_ID.REWIND_ON_GUARD) )
				{
					Spine.TrackEntry currentEntry = m_Anim.state.GetCurrent(0);
					if (currentEntry != null)
					{
						// With REWIND_ON_GUARD, a guard restarts the animation on track 0.
						currentEntry.Time = 0;
					}
				}
			}
		}

		// 振動値と時間
		if (attacker != null)
		{
			// Camera shake runs only when the attacker's root or this target is the player.
			if (attacker.RootParent.CharacterType == CHARACTER_TYPE.PLAYER || CharacterType == CHARACTER_TYPE.PLAYER)
			{
				if (attackData != null && attackData.CameraVib > 0f && attackData.CameraVibTime > 0f && !isArmor && arg.IsCameraVib)
				{
					float r = 0f;
					float camvib = attackData.CameraVib;
					float camtime = attackData.CameraVibTime;
					if (isSp)
					{
						camvib = Mathf.Max(camvib, 0.7f);
						camtime = Mathf.Max(camtime, 1.25f);
					}
					// r is always 0 here, so Sin gives 0 and Cos gives 1, making the shake
					// vertical: (0, camvib).
					vib = new Vector3(Mathf.Sin(r) * camvib, Mathf.Cos(r) * camvib);
					vib *= SQ_BattleCtrl.Instance.DebugCameraVib;
					// アタック・カメラ振動処理
					SQ_BattleCtrl.Instance.BattleCamera.SetVib(vib, camtime);
				}
			}
		}

		// ハイパーアーマーの時、技の時に少し後ろにいく処理を追加
		if ((damageRes != null && damageRes.m_IsArmor && !Buff.IsBuff(BattleDefine.BUFF_ID.RAID_SA) && !Buff.IsBuff(BattleDefine.BUFF_ID.HYPER_ARMER)))
		{
			// 後ろに下がる
			this.transform.position += new Vector3(-0.1f * this.MoveSign, 0, 0);
		}

		if (attackData != null && (attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.WALL_KNOCK_BACK) == BattleDefine.ATTACK_CHARACTERISTIC.WALL_KNOCK_BACK)
		{
			// When the target touches the wall on the side matching this check, the attacker is
			// pushed back 0.1 instead.
			if ((this.IsLeft && this.IsOldRightWall) ||
			   (!this.IsLeft && this.IsOldLeftWall))
			{
				// 後ろに下がる
				Vector3 rest = new Vector3(-0.1f * attacker.MoveSign, 0, 0);
				attacker.SetPos(attacker.transform.position + rest, rest);
			}
		}

		// SE＋エフェクト指定
		string overrideSeKey = null;
		if (attackData != null && !string.IsNullOrEmpty(attackData.HitSe))
		{
			// SE priority is guard or bullet guard first, then ExGuard, then armor, then the
			// attack's HitSe. A critical hit also plays its own SE afterwards.
			overrideSeKey = attackData.HitSe;
		}
		if ((damageRes != null && damageRes.m_IsGuard) || damageRes.m_IsBulletGuard)
		{
			overrideSeKey = "se011";
		}
		else if (damageRes != null && damageRes.m_IsExGuard)
		{
			overrideSeKey = "se289_1";
		}
		else if (damageRes != null && isArmor)
		{
			overrideSeKey = "Armor";
		}

		// SeNameは指定あるものだけ再生
		if (!string.IsNullOrEmpty(overrideSeKey))
		{
			SQ_BattleCtrl.Instance.SoundManager.PlaySe(
				overrideSeKey,
				hitPos,
				1,
				attackData.HitSePitch
			);
		}


		if (damageRes != null && damageRes.m_IsCritical)
		{
			SQ_BattleCtrl.Instance.SoundManager.PlaySe(
				"se017",
				hitPos,
				1,
				1
			);
		}

		if (!isNoHit && m_BattleUiMiniHp != null)
		{
			// Living targets show the mini HP bar at the hit offset, or at zero offset while
			// thrown. Dead targets close it.
			if (!IsDead)
			{
				if( IsThrown )
				{
					m_BattleUiMiniHp.Show(Vector3.zero);
				}
				else
				{
					m_BattleUiMiniHp.Show(hitHomingPos-this.transform.position);
				}
			}
			else
			{
				m_BattleUiMiniHp.Close();
			}
		}

		// The same result object is returned, and it was also stored in arg.DamageRes.
		return damageRes;
	}

	/// <summary>
	/// ダメージの内容にキャラの行動を変更する
	/// </summary>
	public virtual bool DamageModeChange(DamageArg arg, out bool isUpperBlocked)
	{
		isUpperBlocked = false;

		BattleAttackData data = arg.AttackData;
		BattleDamageUtili.DamageResult damageRes = arg.DamageRes;

		// With no attack data the reaction defaults to DAMAGE_START.
		BattleDefine.CHARA_MODE damageMode = (data != null) ? data.DamageMode : BattleDefine.CHARA_MODE.DAMAGE_START;

		// 地上・空中どちらでも食らえるダメージ
		bool isGroundAndAir = damageMode == BattleDefine.CHARA_MODE.DAMAGE_START ||
							  damageMode == BattleDefine.CHARA_MODE.CONST_MOVE_DAMAGE ||
							  damageMode == BattleDefine.CHARA_MODE.Z_MOVE_DAMAGE ||
							  damageMode == BattleDefine.CHARA_MODE.EXTINCTION_WHEN_DEAD;

		// 吹き飛ばしダメージ
		bool isBlowDmg = BattleDefine.CHARA_MODE_Extension.IsBlowDamage(damageMode);
		// 吹き飛ばしダメージ（無効状態）
		bool isBlowDmgInv = isBlowDmg && (m_ThrowParent == null) && data.IsArmorless == false && this.IsBlowInvalid;
		// 上方向直線ダメージ（無効状態）
		bool isUDmgInv = (damageMode == BattleDefine.CHARA_MODE.SIDE_BLOW_END ||
						  damageMode == BattleDefine.CHARA_MODE.UPPER_DAMAGE_UNLIMIT ||
						  damageMode == BattleDefine.CHARA_MODE.UPPER_DAMAGE_HANABI) // ※花火は別のダメージメッセージにしたい
						  && data.IsArmorless == false && this.IsUpperInvalid;
		// 単発打ち上げのような無効にすると困るダメージ
		bool isNgInvalid = (damageMode == BattleDefine.CHARA_MODE.SHORT_DEAD_DAMAGE ||
							damageMode == BattleDefine.CHARA_MODE.THROW_SIDE_BLOW ||
							BattleDefine.CHARA_MODE_Extension.IsThrown(damageMode) ||
							damageMode == BattleDefine.CHARA_MODE.THROWN_END);

		//・バウンド攻撃（最終連続ヒットは別）
		bool isBound = (damageMode == BattleDefine.CHARA_MODE.SIDE_BOUND ||
						damageMode == BattleDefine.CHARA_MODE.TOP_BOUND);

		//・地面に叩きつける範囲ダメージ
		bool isDownDmg = (damageMode == BattleDefine.CHARA_MODE.DOWN);


		bool isComboNoKill = ((data.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL) == BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL);

		// 水陣斬り思案特殊攻撃
		if (damageMode == BattleDefine.CHARA_MODE.SUIJINGIRI_DANCE)
		{
			// 2種類からランダム
			this.ModeChange((BattleDefine.CHARA_MODE)((int)damageMode + UnityEngine.Random.Range(0, 2)));
			return true;
		}
		//水陣斬り思案特殊攻撃終了
		else if (damageMode == BattleDefine.CHARA_MODE.SUIJINGIRI_DANCE3 || damageMode == BattleDefine.CHARA_MODE.SUIJINGIRI_DANCE2)
		{
			this.ModeChange(damageMode);
			return true;
		}

		// 追撃できるような攻撃（上下吹き飛ばし）、または上下攻撃の時は「ダウン」「空中」ではない
		if (IsDead && ((!isBlowDmg || isBlowDmgInv)
			&& ((!isNgInvalid || (isBlowDmg && isBlowDmgInv))
			&& (!isBound && !isDownDmg && !isComboNoKill)) || Invalid == BattleDefine.INVALID_TYPE.RAID_SUPER_ARMER))
		{
			if (damageMode == BattleDefine.CHARA_MODE.EXTINCTION_WHEN_DEAD && DamageBodySize < SQ_BattleCtrl.Instance.ExtinctionWhenDeadSize)
			{
				this.ModeChange(BattleDefine.CHARA_MODE.DEAD_END);
			}
			else
			{
				this.ModeChange(BattleDefine.CHARA_MODE.DEAD_FLY);
			}
		}
		else if (IsDead && damageMode == BattleDefine.CHARA_MODE.DOWN)
		{
			// Checks run in priority order: death, dead knockdown, fall, freeze, counter, then the
			// normal branch. The first match wins.
			this.ModeChange(BattleDefine.CHARA_MODE.DEAD_BOUND);
		}
		else if (damageMode == BattleDefine.CHARA_MODE.FALL)
		{
			this.ModeChange(BattleDefine.CHARA_MODE.FALL);
		}
		else if (Buff!=null && Buff.IsBuff(BattleDefine.BUFF_ID.FREEZE))
		{
			this.ModeChange(BattleDefine.CHARA_MODE.FREEZE);
		}
		else if (IsCountered && !isComboNoKill)
		{
			// The counter flag is consumed here, so one flag gives exactly one COUNTER mode.
			IsCountered = false;
			this.ModeChange(BattleDefine.CHARA_MODE.COUNTER);
		}
		else
		{
			// ノーマルガード判定
			if( damageRes != null && damageRes.IsAnyGuard)
			{
				// ガード硬直解除
				if (Buff!=null && Buff.IsBuff(BattleDefine.BUFF_ID.PAUSE_ON_GUARD))
				{
					// A guard returns false without a reaction. With PAUSE_ON_GUARD, the guard
					// stiffness is cut by switching to DASH_END.
					ModeChange(BattleDefine.CHARA_MODE.DASH_END);
				}

				return false;
			}

			// スーパーアーマー状態の時はアーマーチェインでない限り反応しない
			if (damageRes != null)
			{
				if (damageRes.m_IsSuperArmor || damageRes.m_IsArmor)
				{
					if (!damageRes.m_IsKilled)
					{
						// Super armor or armor absorbs the reaction unless the hit killed the
						// character.
						return false;
					}
				}
			}

			// 掴んだ持つの場合
			if (BattleDefine.CHARA_MODE_Extension.IsThrown(damageMode) )
			{
				// SetThrown runs before ModeChange so the thrown mode starts already attached to
				// the holder.
				SetThrown(arg);
				ModeChange(damageMode);
			}
			// ダウン中
			else if (isGroundAndAir && IsDown && data.IsArmorless == false)
			{
				this.ModeChange(BattleDefine.CHARA_MODE.DOWN_DAMAGE);
			}
			// 空中だったら浮かす判定
			else if (IsAir && isGroundAndAir)
			{
				this.ModeChange(BattleDefine.CHARA_MODE.AIR_DAMAGE);
			}
			// 地上技が空中にあたった場合はあたらないように空中ダメージ
			else if (damageMode == BattleDefine.CHARA_MODE.CONST_MOVE_GROUND_AND_AIR_DAMAGE && IsAir)
			{
				this.ModeChange(BattleDefine.CHARA_MODE.CONST_MOVE_AIR_DAMAGE);
			}
			// 吹き飛ばし無効で空中なら空中に浮かす
			else if (((isBlowDmg && isBlowDmgInv) || isUDmgInv) && IsAir)
			{
				this.ModeChange(BattleDefine.CHARA_MODE.AIR_DAMAGE);
			}
			// 横吹き飛ばし終端は空中か重いキャラなら空中ダメージ
			else if (damageMode == BattleDefine.CHARA_MODE.SIDE_BLOW_END && (IsAir || IsHeavy))
			{
				this.ModeChange(BattleDefine.CHARA_MODE.AIR_DAMAGE);
			}
			// 吹き飛ばし無効なら地上で耐える
			else if (isUDmgInv || isBlowDmgInv)
			{
				// Resisted blow or upper damage on the ground keeps the target standing and sets
				// the flag that shows the armored popup.
				isUpperBlocked = true;
				this.ModeChange(BattleDefine.CHARA_MODE.CONST_GROUND_DAMAGE);
			}
			else
			{
				ModeChange(damageMode);
			}
		}

		// Every branch except the guard and armor returns reports that a reaction happened.
		return true;
	}
	
	/// <summary>
	/// プレイヤーに持たれた時の処理
	/// </summary>
	private void SetThrown(DamageArg arg)
	{
		// The holder's animation root becomes this character's parent.
		Transform trans = arg.Attacker.m_AnimParent.transform;

		// 引き寄せ投げ以外は持った位置に配置する
		if (arg.AttackData.DamageMode != BattleDefine.CHARA_MODE.ATTRACT_THROWN)
		{
			// Normal throws snap to the attack's DamageMove as a local offset. ATTRACT_THROWN
			// keeps the current world position.
			this.transform.SetParent(trans, false);
			this.transform.localPosition = arg.AttackData.DamageMove;
		}
		else
		{
			this.transform.SetParent(trans);
		}
		this.IsLeft = true;

		// The link is two-way, and ReleaseThrown clears both sides.
		m_ThrowParent = arg.Attacker;
		arg.Attacker.m_ThrowChild = this;
	}

	/// <summary>
	/// プレイヤーに持たれていた時のリリース 
	/// </summary>
	private void ReleaseThrown()
	{
		// On release this character faces opposite to its holder.
		IsLeft = !m_ThrowParent.IsLeft;

		Vector3 pos = this.transform.position;
		// Reparents to the battle controller and restores the world position captured before the
		// SetParent call.
		this.transform.SetParent(SQ_BattleCtrl.Instance.transform, false);
		this.transform.position = pos;
		if (m_Shadow != null)
		{
			// 持たれていたときに傾いていたらリセット
			m_Shadow.transform.rotation = Quaternion.identity;
		}

		// m_ThrowParent must still be set here, because both link ends are cleared through it.
		m_ThrowParent.m_ThrowChild = null;
		m_ThrowParent = null;
	}
}
