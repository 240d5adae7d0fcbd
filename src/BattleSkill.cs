/*
 * Tracks a skill's stacked uses as one running charge time: each use costs one cool time, and the
 * count of ready uses is the charge time divided by that cool time. PreInit loads the master data
 * by motion id. Init then sets the cool time, the max count and the cap, starts the charge full,
 * and as a coroutine waits for the button icon to load. The host adds elapsed time through
 * UpdateLocal, ChargeTime or ChargeNum, and spends uses through UseCount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleSkill
{
	public AccessoryVO m_AccessoryVo;

	/// <summary>
	/// Accumulated charge, kept between 0 and m_MaxChargeTime by the charge and use methods.
	/// </summary>
	public float m_ChargeTime;

	public float m_OneCoolTime;

	/// <summary>
	/// Set in Init to m_MaxCount times m_OneCoolTime.
	/// </summary>
	public float m_MaxChargeTime;

	public int m_MaxCount;

	public BattleMasterData m_BattleMaster;

	private List<string> m_OtherCharacteristic;

	/// <summary>
	/// This and the following properties forward to the master data loaded in PreInit, so PreInit
	/// must run first.
	/// </summary>
	public BattleMotion m_BattleMotion
	{
		get
		{
			return this.m_BattleMaster.m_BattleMotion;
		}
	}

	public BattleChain m_BattleChain
	{
		get
		{
			return this.m_BattleMaster.m_BattleChain;
		}
	}

	public BattleMove m_BattleMove
	{
		get
		{
			return this.m_BattleMaster.m_BattleMove;
		}
	}

	public BattleAttack m_BattleAttack
	{
		get
		{
			return this.m_BattleMaster.m_BattleAttack;
		}
	}

	public BattleEffect m_BattleEffect
	{
		get
		{
			return this.m_BattleMaster.m_BattleEffect;
		}
	}

	public BattleColor m_BattleColor
	{
		get
		{
			return this.m_BattleMaster.m_BattleColor;
		}
	}

	public BattleRot m_BattleRot
	{
		get
		{
			return this.m_BattleMaster.m_BattleRot;
		}
	}

	public BattleSe m_BattleSe
	{
		get
		{
			return this.m_BattleMaster.m_BattleSe;
		}
	}

	public float CoolTimeRate
	{
		get
		{
			// The filled fraction of the next use, or 1 when full; e.g. cool 10 and charge 25 give
			// 2.5 - 2 = 0.5.
			return (this.m_ChargeTime != this.m_MaxChargeTime ? this.m_ChargeTime / this.m_OneCoolTime - (float)this.SkillCount : 1f);
		}
	}

	public float CoolTime
	{
		get
		{
			// Time left until the next use; cool 10 and charge 25 give 10 * 3 - 25 = 5.
			return this.m_OneCoolTime * (float)(this.SkillCount + 1) - this.m_ChargeTime;
		}
	}

	public float CountCoolTimeRate
	{
		get
		{
			return this.m_ChargeTime / this.m_OneCoolTime;
		}
	}

	public int SkillCount
	{
		get
		{
			// Whole uses ready, truncated; charge 25 with cool 10 gives 2.
			return (int)(this.m_ChargeTime / this.m_OneCoolTime);
		}
	}

	public int SkillMaxCount
	{
		get
		{
			return this.m_MaxCount;
		}
	}

	public bool IsPauseCharge
	{
		get;
		set;
	}

	public BattleDefine.ATTACK_CHARACTERISTIC Characteristic
	{
		get;
		private set;
	}

	public List<string> OtherCharacteristic
	{
		get
		{
			return this.m_OtherCharacteristic;
		}
	}

	public Sprite ButtonIcon
	{
		get;
		private set;
	}

	public string AccessoryId
	{
		get
		{
			return this.m_AccessoryVo.accessory_id;
		}
	}

	public string MotionId
	{
		get
		{
			return this.m_AccessoryVo.m_accessory_mast_VO.motion_id;
		}
	}

	public accessory_mast_VO AccessoryMast
	{
		get
		{
			return this.m_AccessoryVo.m_accessory_mast_VO;
		}
	}

	public BattleSkill()
	{
	}

	public void PreInit(AccessoryVO accessoryVo, BattlePlayer player)
	{
		this.m_AccessoryVo = accessoryVo;
		// The player-specific id, formed as motion id, dash, player id, is passed ahead of the
		// plain motion id.
		string motionId = string.Concat(this.MotionId, "-", player.Id);
		string[] mOtherCharacteristic = new string[] { motionId, this.MotionId };
		this.m_BattleMaster = BattleMasterData.Load(mOtherCharacteristic, null, this);
	}

	public IEnumerator Init(BattlePlayer player, BattleVoice voice, bool isCharaSkill)
	{
		this.m_OneCoolTime = this.m_AccessoryVo.current_cooltime;
		this.m_MaxCount = this.m_AccessoryVo.current_count;
		// A count of zero or less is logged and raised to 1, so the skill always holds at least
		// one use.
		if (this.m_MaxCount <= 0)
		{
			(new BaseDebug()).LogError(string.Concat("弾数が0の技:", this.m_AccessoryVo.accessory_id));
			this.m_MaxCount = 1;
		}
		if (isCharaSkill)
		{
			// Character skills add the summed count-up buff, truncated to an int.
			this.m_MaxCount = this.m_MaxCount + (int)player.Buff.GetBuffParamSum(BattleDefine.BUFF_ID.CHARACTER_SKILL_NUM_UP);
		}
		this.m_MaxChargeTime = (float)this.m_MaxCount * this.m_OneCoolTime;
		this.ChargeMax();
		this.m_BattleMaster.m_BattleVoice = voice;
		this.Characteristic = BattleUtili.ConvCharacteristic(this.AccessoryMast.characteristic, out this.m_OtherCharacteristic);
		bool isEnd = false;
		ResourceUtil.LoadAccessoryBattleIconImage(this.m_AccessoryVo.m_accessory_mast_VO.battle_icon_id, (Sprite sprite) => {
			this.ButtonIcon = sprite;
			isEnd = true;
		});
		// Keeps the coroutine pending until the icon callback runs; if it never runs, Init never
		// finishes.
		while (!isEnd)
		{
			yield return null;
		}
	}

	public void InitBySuperSkill(BattlePlayer player)
	{
		this.Characteristic = BattleUtili.ConvCharacteristic(player.CharacterVo.m_chara_special_skill_level_mast_VO.characteristic, out this.m_OtherCharacteristic);
	}

	public void ChargeMax()
	{
		this.m_ChargeTime = this.m_MaxChargeTime;
	}

	public void ChargeEmpty()
	{
		this.m_ChargeTime = 0f;
	}

	public void ChargeNum(float num)
	{
		// Adds num uses' worth of time, e.g. num 0.5 with cool 10 adds 5.
		this.ChargeTime(this.m_OneCoolTime * num);
	}

	public void ChargeTime(float deltTime)
	{
		if (this.IsPauseCharge)
		{
			return;
		}
		// Capped at the max; while charging is paused, all added time is ignored.
		if (this.m_ChargeTime + deltTime >= this.m_MaxChargeTime)
		{
			this.m_ChargeTime = this.m_MaxChargeTime;
		}
		else
		{
			this.m_ChargeTime = this.m_ChargeTime + deltTime;
		}
	}

	public void UseCount(int count)
	{
		// Each use removes one cool time, and the result is floored at zero, so overspending never
		// goes negative.
		this.m_ChargeTime = this.m_ChargeTime - this.m_OneCoolTime * (float)count;
		if (this.m_ChargeTime < 0f)
		{
			this.m_ChargeTime = 0f;
		}
	}

	public void UpdateLocal(float deltTime)
	{
		this.ChargeTime(deltTime);
	}
}
