/*
 * Keeps the buffs on one battle character and drives them: attaching, detaching, summing or
 * multiplying their params, per-frame updates, slip damage and which buff effect is on show.
 * Attaching from master data runs the attach conditions, scales the time by resistances, cancels
 * the listed groups and folds summed params. AttachBuffDirect then calls OnAttach, adds the buff
 * and re-picks the visible effect. Every detach removes the buff, re-picks the effect, notifies
 * the parent and may cascade to a group. Update lets each buff report removal or a condition
 * change, then deals rate and burning slip damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バフ
/// </summary>
public class BattleBuff
{
	/// <summary>
	/// バフ耐性
	/// </summary>
	public struct BuffResist
	{
		/// <summary>
		/// Master id compared with each attached buff's resist_id.
		/// </summary>
		public string BuffId;
		/// <summary>
		/// Multiplier for the effect time of matching buffs; it is parsed from a percent, so 50
		/// gives 0.5.
		/// </summary>
		public float TimeRate;
	}
	/// <summary>
	/// すり抜け用スキル回避バフ数
	/// </summary>
	private int m_KamewariDetachBuffCount;
	/// <summary>
	/// Incremented each time a KAMEWARI_VOMIT buff is detached; the setter lets callers reset it.
	/// </summary>
	public int KamewariDetachBuffCount { get { return m_KamewariDetachBuffCount; } set { m_KamewariDetachBuffCount = value; } }
	/// <summary>
	/// 親
	/// </summary>
	private BattleCharacterBase m_Parent;
	/// <summary>
	/// Element source for the attach conditions; it is taken from a BattlePlayer parent or given
	/// directly by InitForOutGame.
	/// </summary>
	private CharaVO m_ParentCharaVO;

	/// <summary>
	/// バフリスト
	/// </summary>
	private List<BattleBuffData> m_BuffList = new List<BattleBuffData>();
	/// <summary>
	/// Returns the list itself, so adding or removing through it skips OnAttach, sounds, effect
	/// selection and parent notification.
	/// </summary>
	public List<BattleBuffData> BuffList
	{
		get { return m_BuffList; }
	}

	/// <summary>
	/// バフ耐性リスト
	/// </summary>
	private List<BuffResist> m_BuffResistList = new List<BuffResist>();
	public List<BuffResist> BuffResistList
	{
		get { return m_BuffResistList; }
	}

	/// <summary>
	/// 体の色
	/// </summary>
	public Color BodyColor { get; private set; }

	/// <summary>
	/// エフェクト表示
	/// </summary>
	private bool m_IsVisible = true;

	/// <summary>
	/// Both arguments are optional, so Clone can create an empty instance and fill its fields
	/// afterwards.
	/// </summary>
	public BattleBuff(BattleCharacterBase parent = null, string timeRateForm = null)
	{
		Init(parent, timeRateForm);
	}

	/// <summary>
	/// Takes the CharaVO from the parent passed in when it is a BattlePlayer; otherwise the
	/// CharaVO stays null.
	/// </summary>
	public void Init(BattleCharacterBase parent, string timeRateForm = null)
	{
		CharaVO characterVo = null;
		if (parent != null)
		{
			var charaPlayer = parent as BattlePlayer;
			if (charaPlayer != null)
			{
				characterVo = charaPlayer.CharacterVo;
			}
		}

		Init(parent, characterVo, timeRateForm);
	}

	/// <summary>
	/// With no parent, attach checks rely on the given CharaVO, and any check that needs a parent
	/// (same-id limit, HP, throw or stun) rejects the buff; detach skips the parent notification
	/// and end sound.
	/// </summary>
	public void InitForOutGame(CharaVO parentCharaVO)
	{
		Init(null, parentCharaVO, null);
	}

	private void Init(BattleCharacterBase parent, CharaVO parentCharaVO, string timeRateForm)
	{
		BodyColor = Color.white;
		m_Parent = parent;
		m_ParentCharaVO = parentCharaVO;

		// timeRateForm is a comma-separated list of id:percent pairs, such as "a:50,b:200" giving
		// TimeRate 0.5 and 2; each pair must contain a colon.
		if (!StringExtension.IsNullOrNullStringOrEmpty(timeRateForm))
		{
			string[] buffResiSplit = timeRateForm.Split(',');
			for (int i = 0; i < buffResiSplit.Length; ++i)
			{
				string[] idResi = buffResiSplit[i].Split(':');
				BuffResist resi = new BuffResist();
				resi.BuffId = idResi[0];
				var resiVal = 100f;
				if(!float.TryParse(idResi[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out resiVal))
				{
					BaseDebug debug = new BaseDebug();
					debug.LogError("バフ耐性書式エラー:id=" + parent.Id + ":" + buffResiSplit[i]);
				}
				resi.TimeRate = resiVal / 100.0f;
				m_BuffResistList.Add(resi);
			}
		}
	}

    /// <summary>
    /// クローン作成 エネミー兄弟分身用
    /// </summary>
    /// <param name="parent"></param>
    /// <returns></returns>
    public BattleBuff Clone(BattleCharacterBase parent)
    {
        // The copy has no effect objects, and none of its buffs go through OnAttach, sounds or
        // effect selection.
        BattleBuff buff = new BattleBuff();
        buff.BodyColor = this.BodyColor;
        buff.m_Parent = parent;
        buff.m_ParentCharaVO = m_ParentCharaVO;
        for(int i = 0; i < this.BuffList.Count; i++)
        {
            buff.BuffList.Add(this.BuffList[i].CloneNoEffect);
            buff.m_BuffResistList = m_BuffResistList;
        }
        // Both instances hold the same resistance list object, so a change through either
        // BuffResistList shows in both.
        buff.m_BuffResistList = m_BuffResistList;

        return buff;
    }

	/// <summary>
	/// バフ情報を条件からチェック
	/// </summary>
	/// <param name="parent"></param>
	/// <param name="buffVo"></param>
	/// <returns>付けれるならtrue</returns>
	public static bool CheckBuffAttachCondition(BattleCharacterBase parent, battle_buff_mast_VO buffVo)
	{
		// Passes no CharaVO, so element conditions read it from the parent, which must not be null
		// here because parent.Buff is read.
		return CheckBuffAttachCondition(parent, null, parent.Buff, buffVo);
	}
	
	/// <summary>
	/// The same-id limit applies to every buff; after that the first condition_type range that
	/// matches decides the result, and a type in no range passes.
	/// </summary>
	private static bool CheckBuffAttachCondition(BattleCharacterBase parent, CharaVO charVo, BattleBuff buff, battle_buff_mast_VO buffVo)
	{
		// 付与数上限
		if (buffVo.limit_same_num > 0)
		{
			if (parent == null)
			{
				return false;
			}

			if (parent.IsInit == false)
			{
				return false;
			}

			// Example: limit_same_num 2 with two buffs of this master id already attached rejects
			// a third.
			int cnt = 0;
			for (int i = 0; i < parent.Buff.m_BuffList.Count; ++i)
			{
				if (parent.Buff.m_BuffList[i].BuffVo.id == buffVo.id)
				{
					++cnt;
				}
			}
			if (cnt >= buffVo.limit_same_num)
			{
				return false;
			}
		}

		// 属性
		if (1 <= buffVo.condition_type && buffVo.condition_type < 10)
		{
			if ( charVo == null )
			{
				// typeとelementの番号は好きで同じだよ。
				var bp = parent as BattlePlayer;
				if (bp != null)
				{
					charVo = bp.CharacterVo;
				}
			}
			// 属性一致
			if (charVo != null)
			{
				// condition_type 1..9 maps to elements starting at Element.JIN: type 1 is JIN,
				// type 2 the next element; the enum order must stay in step with this.
				return charVo.element == buffVo.condition_type-1 + Element.JIN; // エレメント+1絶対守ってね
			}

			return false;
		}

		// 投げ無効時
		if (buffVo.condition_type == 41)
		{
			// Types 41 and 43 pass only for a parent whose throw or stun invalid flag is off.
			if (parent != null)
			{
				return parent.IsThrowInvalid == false;
			}
			return false;
		}
		// 氷バフ中
		if (buffVo.condition_type == 42)
		{
			// Passes only while no enabled FREEZE_INVALID buff is attached; this type needs no
			// parent.
			return buff.IsBuff(BattleDefine.BUFF_ID.FREEZE_INVALID) == false;
		}
		// スタン無効時
		if (buffVo.condition_type == 43)
		{
			if(parent != null)
			{
				return parent.IsStunInvalid == false;
			}
			return false;
		}

		// 今はプレイヤーのみ
		// 属性一致（プレイヤー属性）
		if (60 <= buffVo.condition_type && buffVo.condition_type <= 66)
		{
            // For types 60 to 66, a CharaVO from the parent counts only for a BattlePlayer of type
            // PLAYER, while one given by InitForOutGame is used directly.
            if (charVo == null)
            {
                BattlePlayer plyr = parent as BattlePlayer;
                if (plyr != null)
                {
                    if (plyr.CharacterType != BattleCharacterBase.CHARACTER_TYPE.PLAYER)
                    {
                        return false;
                    }
                    charVo = plyr.CharacterVo;
                }
                else
                {
                    return false;
                }
            }
            // 属性一致
			if (charVo != null)
			{
				// The element index is the type minus 60, so type 62 accepts element value 2.
				return (int)charVo.element == buffVo.condition_type - 60;
			}

			return false;
		}

		// 70: 飛行中ではない
		if (buffVo.condition_type == 70)
		{
			return buff.IsBuff(BattleDefine.BUFF_ID.FLYING) == false;
		}

        // HPが指定パーセントより多い時
        if (100 <= buffVo.condition_type && buffVo.condition_type <= 110)
        {
            if (parent == null)
            {
                return false;
            }

            if (parent.IsInit == false)
            {
                return false;
            }

            // Types 100 to 110 need an HP rate of at least (type - 100) / 10: type 105 needs 0.5,
            // and type 100 passes any initialized parent.
            return parent.HpRate >= (buffVo.condition_type - 100) / 10f;
        }
        
        return true;
	}

	/// <summary>
	/// バフ情報を条件からチェック
	/// </summary>
	public static bool CheckBuffCondition(BattleCharacterBase parent, battle_buff_mast_VO buffVo)
	{
		// player is null for any parent that is not a BattlePlayer, which makes type 21 fail.
		BattlePlayer player = parent as BattlePlayer;
		if (buffVo == null) return true;

		// HPが指定パーセントより低い時
		if (11 <= buffVo.condition_type && buffVo.condition_type < 20)
		{
			if (parent == null)
			{
				return false;
			}

			if (parent.IsInit == false)
			{
				return false;
			}

			// Types 11 to 19 need an HP rate of at most (type - 11) / 10: type 14 allows up to
			// 0.3, and type 11 only a rate of 0 or below.
			return parent.HpRate <= (buffVo.condition_type - 11) / 10f;
		}
		
		// 属性一致/不一致（プレイヤー）
		if (buffVo.condition_type == 21)
		{
			if (player != null)
			{
				// Type 21 passes only while a skill other than the character's own basic skill is
				// in use and shares the character's element, which must not be NON.
				BattleSkill skill = player.CurrentSkill;
				//通常打撃もスキルのうちだよ
				if (skill != null && skill != player.CharacterSkill)
				{
					return player.CharacterVo.element == skill.m_AccessoryVo.element && player.CharacterVo.element != Element.NON;
				}
			}
			return false;
		}

		// 控え
		if (buffVo.condition_type == 31)
		{
			if (parent == null)
			{
				return false;
			}
			// Type 31 reads the parent's IsSwitchIn flag.
			return parent.IsSwitchIn;
		}

		// スーパースキルではない
		if (buffVo.condition_type == 51)
		{
			if(parent != null && parent.IsSuperSkill)
			{
				return false;
			}
			return true;
		}

		// 必殺待機中
		if (buffVo.condition_type == 32)
		{
			// Type 32 never passes.
			return false;
		}

		return true;
	}

	/// <summary>
	/// True when any attached buff with this id, enabled or not, accepts the target from
	/// paramStartIndex onward.
	/// </summary>
	public bool CheckRaceTarget(BattleCharacterBase target, BattleDefine.BUFF_ID buffId, int paramStartIndex)
	{
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			var buff = m_BuffList[i];
			if (buff.BuffId == buffId)
			{
				if (buff.CheckRaceTarget(target, paramStartIndex))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// バフリストからバフ取得
	/// </summary>
	/// <param name="buffParams"></param>
	public void AttachBuffFromList(string buffParams)
	{
		AttachTargetBuffFromList(buffParams, BattleDefine.BUFF_ID.NON);
	}
	/// <summary>
	/// Each comma-separated entry is id or id:param; a missing or non-integer param becomes 1, and
	/// unknown ids are logged and skipped. NON as targetBuff admits every type, while any other
	/// value admits only master data of that type.
	/// </summary>
	public void AttachTargetBuffFromList(string buffParams, BattleDefine.BUFF_ID targetBuff)
	{
		// The literal text "null" is treated like an empty list.
		if (!string.IsNullOrEmpty(buffParams) && buffParams != "null")
		{
			string[] buffSplit = buffParams.Split(',');
			for (int i = 0; i < buffSplit.Length; ++i)
			{
				string[] idParam = buffSplit[i].Split(':');
				string id = idParam[0];
				battle_buff_mast_VO buffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(id);
				if (buffVo == null) {
					BaseDebug debug = new BaseDebug();
					debug.LogError("存在しないバフID:" + id + " : " + buffParams);
				}
				else if(buffVo.type == (int)targetBuff || targetBuff == BattleDefine.BUFF_ID.NON)
				{
					int param;
					if (!(1 < idParam.Length && int.TryParse(idParam[1], out param)))
					{
						param = 1;
					}

					AttachBuffFromVo(buffVo, param);
				}
			}
		}
	}

    /// <summary>
    /// Unknown ids are ignored without a log.
    /// </summary>
    public void AttachBuffFromBuffMasterId(string buffId, float param)
    {
        var buffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(buffId);
        if (buffVo != null)
        {
            AttachBuffFromVo(buffVo, param);
        }
    }

	/// <summary>
	/// バフを付与
	/// </summary>
	/// <param name="buffVo"></param>
	/// <param name="param"></param>
	public BattleBuffData AttachBuffFromVo(battle_buff_mast_VO buffVo, float param, float time = -1.0f, Action<BattleBuffData> funcSetEffect = null, bool attachChecked = false)
	{
		// Callers that already ran the condition check pass attachChecked true to skip it.
		if ( attachChecked == false )
		{
			// 条件が満たない場合バフ付与しない
			if (CheckBuffAttachCondition(m_Parent, m_ParentCharaVO, this, buffVo) == false)
			{
				return null;
			}
		}

		// Every resist entry matching resist_id multiplies the time, so two entries of 50 give a
		// quarter; the default time of -1 stays negative for any positive rate.
		for (int i = 0; i < m_BuffResistList.Count; ++i)
		{
			if (m_BuffResistList[i].BuffId == buffVo.resist_id)
			{
				time *= m_BuffResistList[i].TimeRate;
			}
		}

		// GroupIDが一致しているものはキャンセルする
		if(buffVo.cancel_group_id != null)
		{
			for (int i = 0; i < buffVo.cancel_group_id.Count; ++i)
			{
				int id = buffVo.cancel_group_id[i];
				// A zero entry is skipped, so buffs with group_id 0 are never cancelled here.
				if (id == 0) continue;
				DetachBuff(id);
			}
		}

		BattleBuffData buffData = new BattleBuffData();
		buffData.BuffId = (BattleDefine.BUFF_ID)buffVo.type;
		buffData.SetBuffVo(buffVo);
		buffData.Param = param;
		buffData.EffectTime = time;

		// Runs before the params are mixed and before OnAttach.
		if (funcSetEffect != null)
		{
			funcSetEffect(buffData);
		}

		// 合計で保持するパラメータはここで足す
		if (buffData.IsMixParam)
		{
			buffData.Param += GetBuffParamSum(buffData.BuffId);

			// COUNT_BUFF totals are clipped to the summed COUNT_LIMIT_BUFF params while such a
			// buff is enabled.
			if ( buffData.BuffId == BattleDefine.BUFF_ID.COUNT_BUFF && this.IsBuff(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF) == true )
			{
				// 上限取得して
				buffData.Param = Mathf.Min( buffData.Param , GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF));
			}
			DetachBuff(buffData.BuffId);
		}

        AttachBuffDirect(buffData);

        return buffData;
	}

	/// <summary>
	/// バフを付与
	/// </summary>
	/// <param name="buffData"></param>
	public BattleBuffData AttachBuffFromID(BattleDefine.BUFF_ID buffId, float param, float time = -1.0f)
	{
		// Skips the condition, resistance, cancel and mixing steps and does not call SetBuffVo.
		BattleBuffData buffData = new BattleBuffData();
		buffData.BuffId = buffId;
		buffData.Param = param;
		buffData.EffectTime = time;
		AttachBuffDirect(buffData);
		return buffData;
	}

	/// <summary>
	/// 毒バフ用
	/// </summary>
	/// <param name="buff"></param>
	public void AttachGroundBuff(BattleBuffData buff)
	{
		AttachBuffDirect(buff);
	}


	private void AttachBuffDirect(BattleBuffData buff)
	{
		// すでに同じバフが張り付いていたら無視
		if (m_BuffList.Find((x) => { return x == buff; }) != null)
		{
			return;
		}

		// OnAttach runs before the add, and effect selection runs after it so the new buff can
		// win.
		buff.OnAttach(m_Parent);
		m_BuffList.Add(buff);
		EnableTopPriorityEffect();

		if (buff.BuffVo != null && StringExtension.IsNullOrNullStringOrEmpty(buff.BuffVo.start_se_id) == false)
		{
			SQ_BattleCtrl.Instance.SoundManager.PlaySe(buff.BuffVo.start_se_id, m_Parent.transform.position, 1.0f, 1.0f);
		}

    }

	/// <summary>
	/// バフ解除
	/// </summary>
	/// <param name="buff"></param>
	public void DetachBuff(int groupId)
	{
		// The index advances only when nothing is removed, because a removal shifts the next buff
		// into slot i.
		for (int i = 0; i < m_BuffList.Count;)
		{
			if (m_BuffList[i].BuffVo != null && m_BuffList[i].BuffVo.group_id == groupId)
			{
				DetachBuff(m_BuffList[i]);
				continue;
			}

			++i;
		}

    }
	
	public void DetachBuff(BattleDefine.BUFF_ID buffId)
	{
		for (int i = 0; i < m_BuffList.Count;)
		{
			if (m_BuffList[i].BuffId == buffId)
			{
				DetachBuff(m_BuffList[i]);
				continue;
			}

			++i;
		}
	}

	/// <summary>
	/// Order: remove, re-pick the shown effect, end sound, parent notification, the KAMEWARI_VOMIT
	/// count, then a cascade that detaches the group named by cancel_on_detach, which can detach
	/// further groups in turn.
	/// </summary>
	public void DetachBuff(BattleBuffData buff)
	{
		m_BuffList.Remove(buff);
		EnableTopPriorityEffect();

		if (m_Parent != null && buff.BuffVo != null && StringExtension.IsNullOrNullStringOrEmpty(buff.BuffVo.end_se_id) == false)
		{
			SQ_BattleCtrl.Instance.SoundManager.PlaySe(buff.BuffVo.end_se_id, m_Parent.transform.position, 1.0f, 1.0f);
		}

		if (m_Parent != null)
		{
			m_Parent.DetachBuff(buff, true);
		}
        
        if (buff.BuffId == BattleDefine.BUFF_ID.KAMEWARI_VOMIT)
        {
            ++m_KamewariDetachBuffCount;
        }

        if (buff.BuffVo != null && buff.BuffVo.cancel_on_detach != 0)
        {
            DetachBuff(buff.BuffVo.cancel_on_detach);
        }
    }

	/// <summary>
	/// デッドエンドで終了しているバフをすべて削除
	/// </summary>
	public void DetachBuffOnDeadEnd()
	{
		// Removes buffs with a positive remaining time; those with zero or negative time, such as
		// the default -1, stay.
		for (int i = 0; i < m_BuffList.Count; )
		{
			BattleBuffData buffData = m_BuffList[i];
			if (buffData.EffectTime > 0)
			{
				DetachBuff(buffData);
				continue;
			}

			++i;
		}
	}

	/// <summary>
	/// キャラ側の条件が変化した時
	/// </summary>
	/// <param name="cond">変化した条件</param>
	public void OnConditionChangeFromChara(BattleDefine.BUFF_CONDITION cond)
	{
		// Re-evaluates the enable state only for buffs whose condition type equals the changed
		// one.
		for(int i = 0; i < m_BuffList.Count; i++)
		{
			if (m_BuffList[i].ConditionType == cond)
			{
                m_BuffList[i].SetEnableCondition(this.m_Parent);
            }
		}
	}

    private void OnConditionChange(BattleBuffData buff)
	{
		// Called from Update on COND_CHANGE to pass the new enable state to the parent.
		m_Parent.ConditionChangeBuff(buff, buff.EnableCondition);
	}

	/// <summary>
	/// バフのパラメータ合計を取得
	/// </summary>
	/// <param name="buffId"></param>
	/// <returns></returns>
	public float GetBuffParamSum(BattleDefine.BUFF_ID buffId)
	{
		// Sums enabled buffs of the id, then caps the total by buff_cap_mast when a row exists: 30
		// and 40 with cap 50 give 50. Disabled buffs are left out, and a missing row means no cap.
		float total = 0;
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			if (m_BuffList[i].BuffId == buffId && m_BuffList[i].EnableCondition)
			{
				total += m_BuffList[i].Param;
			}
		}

		buff_cap_mast_VO capVO = buff_cap_mast_Proxy.Get_buff_cap_mast_VO_From_Buff_id((int)buffId);
		if(capVO != null)
		{
			total = Mathf.Min(total, capVO.cap);
		}

		return total;
	}

    public float GetBuffDefaultParamSum(BattleDefine.BUFF_ID buffId)
    {
        // Sums DefaultParam of enabled buffs with no cap.
        float total = 0;
        for (int i = 0; i < m_BuffList.Count; ++i)
        {
            if (m_BuffList[i].BuffId == buffId && m_BuffList[i].EnableCondition)
            {
                total += m_BuffList[i].DefaultParam;
            }
        }
        return total;
    }

	/// <summary>
	/// Uses up val across matching buffs in list order, then drops every buff of that id whose param
	/// is now exactly 0. Returns the leftover: taking 30 from buffs of 10 and 50 leaves 0 and 30.
	/// </summary>
	public float SubBuffParam(BattleDefine.BUFF_ID buffId, float val)
	{
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.EnableCondition)
			{
				if (val <= buff.Param)
				{
					buff.Param -= val;
					val = 0;
					m_Parent.ChangeBuffParam(buff);
					break;
				}

				val -= buff.Param;
				buff.Param = 0;
				m_Parent.ChangeBuffParam(buff);
			}
		}

		// This pass also removes disabled buffs of the id whose param is 0.
		for (int i = 0; i < m_BuffList.Count;)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.Param == 0)
			{
				DetachBuff(buff);
				continue;
			}

			++i;
		}
		return val;
	}

	/// <summary>
	/// バフのパラメータを乗算して取得
	/// </summary>
	/// <param name="buffId"></param>
	/// <returns></returns>
	public float GetBuffParamSumMul(BattleDefine.BUFF_ID buffId, float attenuationRate = 1)
	{
		// Positive and negative params are summed apart; the cap limits only the positive total,
		// and negatives are added afterwards.
		float plus = 0.0f;
		for (int i = 0; i < m_BuffList.Count; ++i )
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.Param > 0 && buff.EnableCondition)
			{
				float val = buff.Param;
				if (attenuationRate != 1.0f)
				{
					// Each earlier entry with the same master data multiplies a positive value by
					// the rate once more: three buffs of 10 at rate 0.5 give 10 + 5 + 2.5 = 17.5,
					// returned as 1.175.
					for (int j = 0; j < i; ++j)
					{
						if(buff.BuffVo == m_BuffList[j].BuffVo)
						{
							val *= attenuationRate;
						}
					}
				}

				plus += val;
			}
		}

		buff_cap_mast_VO capVO = buff_cap_mast_Proxy.Get_buff_cap_mast_VO_From_Buff_id((int)buffId);
		if(capVO != null)
		{
			plus = Mathf.Min(plus, capVO.cap);
		}

		for (int i = 0; i < m_BuffList.Count; ++i )
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.Param < 0 && buff.EnableCondition)
			{
				float val = buff.Param;
				if (attenuationRate != 1.0f)
				{
					// A negative value is attenuated at most once, however many earlier entries
					// share its master data.
					for (int j = 0; j < i; ++j)
					{
						if(buff.BuffVo == m_BuffList[j].BuffVo)
						{
							val *= attenuationRate;
							break;
						}
					}
				}

				plus += val;
			}
		}

		// Converts the percent to a multiplier: a total of 20 gives 1.2, and no matching buffs
		// give 1.
		return (1.0f + plus / 100.0f);
	}

	/// <summary>
	/// バフのパラメータを乗算して取得
	/// </summary>
	/// <param name="buffId"></param>
	/// <returns></returns>
	public float GetBuffParamMul(BattleDefine.BUFF_ID buffId)
	{
		float mul = 1;
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.EnableCondition)
			{
				// Compounds per buff: 10 and 20 give 1.1 times 1.2 = 1.32; no matching buff gives
				// 1.
				mul *= (1.0f + buff.Param / 100.0f);
			}
		}

		return mul;
	}


	public float GetBuffParamMulZeroStart(BattleDefine.BUFF_ID buffId)
	{
		float mul = 1;
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.EnableCondition)
			{
				// Product of percents: 50 and 50 give 0.25; no matching buff still gives 1.
				mul *= (buff.Param / 100.0f);
			}
		}

		return mul;
	}

    public float PopBuffStackParamSum(BattleDefine.BUFF_ID buffId)
	{
		float total = 0;
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.EnableCondition)
			{
				// PopStackParam is called on every enabled buff of the id, so all of them pop, not
				// just one.
				total += buff.PopStackParam();
			}
		}
		return total;
	}

	public float PopBuffStackParamMulZeroStart(BattleDefine.BUFF_ID buffId)
	{
		float mul = 1;
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.EnableCondition)
			{
				mul *= (buff.PopStackParam() / 100.0f);
			}
		}

		return mul;
	}

    /// <summary>
    /// バフ付与チェック
    /// </summary>
    /// <param name="buffId"></param>
    /// <returns></returns>
	public bool IsBuff(BattleDefine.BUFF_ID buffId)
	{
		return m_BuffList.Exists((x) => { return (x.BuffId == buffId && x.EnableCondition); });
	}

	public bool IsBuff(battle_buff_mast_VO buffVo)
	{
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffVo == buffVo)
			{
				return true;
			}
		}

		return false;
	}

	private bool CheckBuff(BattleDefine.BUFF_ID buffId)
	{
		return m_BuffList.Find((x) => { return x.BuffId == buffId; }) != null;
	}

	public BattleBuffData GetBuffDataTimeMin(BattleDefine.BUFF_ID buffId)
	{
		BattleBuffData result = null;
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.BuffId == buffId && buff.EnableCondition)
			{
				// Strict greater-than keeps the first of equal times; negative times such as -1
				// count as the smallest.
				if (result == null || result.EffectTime > buff.EffectTime)
				{
					result = buff;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// バフの残り発動時間のみ受け取り
	/// </summary>
	/// <param name="buffId"></param>
	/// <returns></returns>
	public float GetBuffTimeMin(BattleDefine.BUFF_ID buffId)
	{
		var buffData = GetBuffDataTimeMin(buffId);
		// -1 means no enabled buff of this id.
		return buffData != null ? buffData.EffectTime : -1.0f;
	}
	
	/// <summary>
	/// バフの前回更新時間を受け取り
	/// </summary>
	/// <param name="buffId"></param>
	/// <returns></returns>
	public float GetBuffUpdateTimeMin(BattleDefine.BUFF_ID buffId)
	{
        var buffData = GetBuffDataTimeMin(buffId);
		// Elapsed time of the soonest-ending buff: a default of 10 with 3 left gives 7.
		return buffData != null ? buffData.DefaultEffectTime - buffData.EffectTime : -1.0f;
	}

	/// <summary>
	/// バフの発動済み率を受け取り
	/// </summary>
	/// <param name="buffId"></param>
	/// <returns></returns>
	public float GetBuffTimeRateMin(BattleDefine.BUFF_ID buffId)
	{
		var buffData = GetBuffDataTimeMin(buffId);
		// Remaining fraction: 3 of 10 left gives 0.3.
		return buffData != null ? buffData.EffectTime / buffData.DefaultEffectTime : -1;
	}

	/// <summary>
	/// 溜め終わり状態にする
	/// </summary>
	public void ChargeMax()
	{
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			m_BuffList[i].ChargeMax();
		}
	}


#region 描画制御

	public void ShowBuffEffect(bool isShow)
	{
		// While hidden, m_IsVisible makes EnableTopPriorityEffect return at once, so attaches and
		// detaches show nothing until isShow is true again.
		m_IsVisible = isShow;
		if (isShow)
		{
			EnableTopPriorityEffect();
		}
		else
		{
			for (int i = 0; i < m_BuffList.Count; i++)
			{
				var buffData = m_BuffList[i];
				if (buffData == null)
				{
					continue;
				}
				if (buffData.StartEffect)
				{
					buffData.StartEffect.gameObject.SetActive(isShow);
				}
				if (buffData.LoopEffect)
				{
					buffData.LoopEffect.gameObject.SetActive(isShow);
				}
			}
		}
	}

	/// <summary>
	/// 表示エフェクトを一番優先度高いものだけにする
	/// </summary>
	/// <returns></returns>
	private void EnableTopPriorityEffect()
	{
		if (m_IsVisible == false)
		{
			return;
		}

		// NoHide buffs are left untouched and their body colors multiply together; among the rest
		// the highest effect_priority wins, and on a tie the one with less elapsed time wins.
		int maxPriority = -1;
		int topIndex = -1;
		Color color = Color.white;
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			BattleBuffData buff = m_BuffList[i];
			if (buff.NoHide)
			{
				color *= buff.BodyColor;
				continue;
			}

			// Every buff other than NoHide needs a BuffVo here.
			if (maxPriority < buff.BuffVo.effect_priority)
			{
				maxPriority = buff.BuffVo.effect_priority;
				topIndex = i;
			}

			// ※同じ優先度なら経過時間の短い方を表示
			if (maxPriority == buff.BuffVo.effect_priority &&
				m_BuffList[topIndex].DefaultEffectTime - m_BuffList[topIndex].EffectTime >
					buff.DefaultEffectTime - buff.EffectTime)
			{
				topIndex = i;
			}

			// Each call raises the count for every competing buff; the winner's net change is
			// zero.
			buff.HideCount++;	// バフが1つでもあったら非表示にする。
		}

		if (topIndex >= 0)
		{
			BattleBuffData buff = m_BuffList[topIndex];

			buff.HideCount--;	// この発動中のバフは非表示にしない。
			// A winner that lost in earlier calls still has a positive count, so only its loop
			// effect comes back, moved on with SetNextLoopAnim.
			if (buff.HideCount <= 0)
			{
				if (buff.StartEffect)
				{
					buff.StartEffect.gameObject.SetActive(true);
				}
				if (buff.LoopEffect)
				{
					buff.LoopEffect.gameObject.SetActive(true);
				}
			}
			else
			{
				if (buff.StartEffect)
				{
					buff.StartEffect.gameObject.SetActive(false);
				}
				if (buff.LoopEffect)
				{
					buff.LoopEffect.SetNextLoopAnim();
					buff.LoopEffect.gameObject.SetActive(true);
				}
			}

			// Body color is the product of the NoHide colors and the winner's color, or white
			// times the NoHide colors when no buff competes.
			BodyColor = color * buff.BodyColor;
		}
		else
		{
			BodyColor = color;
		}
		// 表示しない
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			// Turns off the effects of every competing buff except the winner.
			BattleBuffData buff = m_BuffList[i];
			if (buff.NoHide || i == topIndex) continue;
			if (buff.StartEffect)
			{
				buff.StartEffect.gameObject.SetActive(false);
			}
			if (buff.LoopEffect)
			{
				buff.LoopEffect.gameObject.SetActive(false);
			}
		}
	}

	public bool IsBuffEffect(BattleEffectBase effect)
	{
		if (effect == null)
		{
			return false;
		}
		for (int i = 0; i < m_BuffList.Count; i++)
		{
			// Matches the effect against both effect objects of every attached buff.
			if (m_BuffList[i].StartEffect == effect || m_BuffList[i].LoopEffect == effect)
			{
				return true;
			}
		}
		return false;
	}
#endregion

#region スリップダメージ

	/// <summary>
	/// その時のパラメータ依存のスリップダメージ
	/// </summary>
	/// <param name="buffId"></param>
	private void DirectSlipDamage(BattleDefine.BUFF_ID buffId)
	{
		// The soonest-ending buff only gates on IsStackParam; the damage is popped from every
		// enabled buff of the id and shown.
		BattleBuffData buff = GetBuffDataTimeMin(buffId);
		if (buff == null || !buff.IsStackParam)
		{
			return;
		}

		float damage = PopBuffStackParamSum(buffId);
		if (damage > 0 && !m_Parent.IsDead)
		{
			SlipDamage(damage, true);
		}
	}

	/// <summary>
	/// 現在HP割合依存のスリップダメージ
	/// </summary>
	/// <param name="buffId"></param>
	private void RateSlipDamage(BattleDefine.BUFF_ID buffId)
	{
		// Damage is MaxHp times the product of popped percents: one buff popping 5 deals 5% of
		// MaxHp, and two popping 10 deal 1%. The number is not shown.
		BattleBuffData buff = GetBuffDataTimeMin(buffId);
		if (buff == null || !buff.IsStackParam)
		{
			return;
		}

		if (!m_Parent.IsDead)
		{
			float damage = PopBuffStackParamMulZeroStart(buffId);
			SlipDamage(m_Parent.MaxHp * damage, false);
		}
	}

	/// <summary>
	/// Builds a damage with no attacker from the slip attack data, with ConstPower set to the
	/// amount and the hit point at half body height. It applies the HP-rate guts adjustment, then
	/// calls m_Parent.Damage without the regular damage calculation.
	/// </summary>
	private void SlipDamage(float damage, bool isShowDamage)
	{
		// ダメージ結果
		BattleDamageUtili.DamageResult damageRes = new BattleDamageUtili.DamageResult();
		damageRes.m_Damage = damage;

		BattleAttackData attachData;
		if (isShowDamage)
		{
			attachData = BattleAttackData.SlipDamage;
		}
		else
		{
			attachData = BattleAttackData.InvisibleSlipDamage;
		}
		// 攻撃力固定値にするために仮のものを足しておく
		attachData.ConstPower = damage;
		// ダメージ引数
        BattleCharacterBase.DamageArg argument = new BattleCharacterBase.DamageArg(
			null,
			attachData,
            null,
			m_Parent.transform.position + Vector3.up * m_Parent.BodyHeight / 2.0f,
			damageRes);

		// 気合を適応
		argument.DamageRes.m_Damage = BattleDamageUtili.DamageAtHpRateGuts(
			m_Parent,
			damage,
			argument.AttackData.IsHeal);

		// スリップダメージはダメージ計算しないよ
		m_Parent.Damage(argument);
	}
#endregion

	/// <summary>
	/// 更新
	/// </summary>
	public void Update(bool isBackGround = false)
	{
		// +++バフ解除・更新処理 +++
		for (int i = 0; i < m_BuffList.Count; ++i)
		{
			// Each buff updates itself and reports whether to stay, be removed or change its
			// enable state.
			BattleBuffData.UPDATE_RESULT result = m_BuffList[i].Update(m_Parent, isBackGround);

			if (result == BattleBuffData.UPDATE_RESULT.REMOVE)
			{
				DetachBuff(m_BuffList[i]);
				// Steps back so the buff shifted into slot i is not skipped.
				--i;
			}
			else if (result == BattleBuffData.UPDATE_RESULT.COND_CHANGE)
			{
				OnConditionChange(m_BuffList[i]);
			}
		}

		// +++毎秒変化バフの処理 +++
        // パーセント処理
        if (IsBuff(BattleDefine.BUFF_ID.RATE_SLIP_DAMAGE))
        {
			// Rate-based slip damage is applied before burning damage in the same frame.
			RateSlipDamage(BattleDefine.BUFF_ID.RATE_SLIP_DAMAGE);
        }
        // 炎上
		if (IsBuff(BattleDefine.BUFF_ID.BURNING))
		{
			DirectSlipDamage(BattleDefine.BUFF_ID.BURNING);
		}
    }
}
