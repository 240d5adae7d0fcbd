/*
 * Holds the live state of one buff on a battle character: its master record, its strength, its
 * remaining time and whether its condition currently holds. SetBuffVo stores the record and parses
 * any optional param list. OnAttach then snapshots Param and EffectTime as their defaults, which
 * the stacking helpers compare against. Update runs each tick: it counts the time down, re-checks
 * the condition through BattleBuff.CheckBuffCondition, calls OnEnable when the condition turns on,
 * and tells the caller whether to remove the buff or react to a condition change. OnEnable charges
 * player gauges, with the once-only kinds firing only on the first enable since the last
 * ChargeMax.
 */
using UnityEngine;

/// <summary>
/// BattleCharacter が持つ Buff のデータ
/// </summary>
public class BattleBuffData
{
	/// <summary>
	/// 更新結果
	/// </summary>
	public enum UPDATE_RESULT
	{
		NON,
		REMOVE,
		/// <summary>
		/// Returned by Update when the condition flips in either direction.
		/// </summary>
		COND_CHANGE,
	}

	/// <summary>
	/// Result of the last condition check; only OnAttach, Update and SetEnableCondition change it.
	/// </summary>
	bool m_EnableCondition;

	/// <summary>
	/// Stays null when the record has no param string, so race checks pass and value lookups return
	/// their defaults.
	/// </summary>
	BattleParamCtrl m_ParamCtrl;


	/// <summary>コンストラクタ</summary>
	public BattleBuffData()
	{
	}

	/// <summary>Buffマスタ</summary>
	public battle_buff_mast_VO	BuffVo				{ get; private set; }

	/// <summary>条件ON</summary>
	public bool					EnableCondition		{ get { return m_EnableCondition; } }

	/// <summary>効果ONになった回数</summary>
	int EnableCount;

	/// <summary>BuffID</summary>
	public BattleDefine.BUFF_ID	BuffId				{ get; set; }

	/// <summary>強さ</summary>
	public float Param							{ get; set; }

	/// <summary>強さ初期値</summary>
	public float DefaultParam				{ get; private set; }

	/// <summary>効果時間</summary>
	public float EffectTime					{ get; set; }

	/// <summary>スタック表示を行った数</summary>
	public int EffectCount				{ get; private set; }

	/// <summary>Paramを累積する有効時間を超えたか</summary>
	public bool IsStackParam
	{
		get
		{
			// Truncates elapsed time to whole units. For example, DefaultEffectTime 10 and
			// EffectTime 6.5 give 3, so with EffectCount 1 this is true.
			return EffectCount < (int)(DefaultEffectTime - EffectTime);
		}
	}

	/// <summary>効果時間初期値</summary>
	public float DefaultEffectTime			{ get; private set; }

	/// <summary>開始エフェクト</summary>
	public BattleEffectBase StartEffect		{ get; set; }


	/// <summary>ループエフェクト</summary>
	public BattleEffectBase LoopEffect		{ get; set; }
	/// <summary>効果非表示回数</summary>
	public int HideCount					{ get; set; }

	/// <summary>元のParamに Mix 表示する Buff ( HP 表示 ) か</summary>
	public bool IsViewParam					{ get { return BuffId == BattleDefine.BUFF_ID.GUTS; } }

	/// <summary>元のParamに Mix する Buff ( HP に加算 ) か</summary>
	public bool IsMixParam
	{
		get
		{
			switch ( BuffId )
			{
			case BattleDefine.BUFF_ID.GUTS:			// 不殺
			case BattleDefine.BUFF_ID.COUNT_BUFF:	// カウンター
				return true;
			}

			return false;
		}
	}


	/// <summary>BuffVoの条件</summary>
	public BattleDefine.BUFF_CONDITION			ConditionType	{ get { return BuffVo != null ? (BattleDefine.BUFF_CONDITION)BuffVo.condition_type : BattleDefine.BUFF_CONDITION.NON; } }

	/// <summary>BuffVoのカウントダウン</summary>
	public BattleDefine.BUFF_COUNT_DOWN			CountDownType	{ get { return BuffVo != null ? (BattleDefine.BUFF_COUNT_DOWN)BuffVo.count_down_type : BattleDefine.BUFF_COUNT_DOWN.NORMAL; } }

	/// <summary>
	/// Always stores vo, even null. A controller is built only for a non-empty param, so calling it
	/// with null or an empty param leaves any earlier m_ParamCtrl in place.
	/// </summary>
	public void SetBuffVo(battle_buff_mast_VO vo)
	{
		BuffVo = vo;
		if(vo == null) return;
		if(vo.param.IsNullOrNullStringOrEmpty() == false)
		{
			m_ParamCtrl = new BattleParamCtrl();
			m_ParamCtrl.Init(vo.param);
		}
	}

	/// <summary>[ 表示用 ] 効果値を累積できる時間を超えた値を計算から発生</summary>
	public float PopStackParam()
	{
		int intervalParam = (int)(DefaultEffectTime - EffectTime);
		if(EffectCount < intervalParam)
		{
			// Pays out every whole unit not yet shown and marks it as shown. For example, interval
			// 3, EffectCount 1 and Param 2 return 4 and set EffectCount to 3, and a second call
			// returns 0 until another unit elapses.
			float addParam = (intervalParam - EffectCount) * Param;
			EffectCount = intervalParam;
			return addParam;
		}
		return 0f;
	}

	/// <summary>[ 表示用 ] BodyColor</summary>
	public Color	BodyColor
	{
		get
		{
			switch(BuffId)
			{
			case BattleDefine.BUFF_ID.BURNING:	return new Color(1f,0.5f,0.5f,1f);

			case BattleDefine.BUFF_ID.KORYU_SHADOW_AVATER:
			case BattleDefine.BUFF_ID.BODY_BLACK:
				return new Color(0f,0f,0f,1f);

			}
			return Color.white;
		}
	}

	/// <summary>[ 表示用 ] エフェクトが無いので効果非表示は行わない</summary>
	public bool	NoHide
	{
		get
		{
			// Hiding is skipped when there is no record, when there are no effects, or when
			// effect_priority is negative.
			return	BuffVo == null ||
					(StartEffect == null && LoopEffect == null) ||
					BuffVo.effect_priority < 0;
		}
	}

	/// <summary>[ 表示用 ] エフェクトが無い状態のClone</summary>
	public BattleBuffData	CloneNoEffect
	{
		get
		{
			// Copies the data fields but not the effects, HideCount or m_ParamCtrl, so the clone's
			// race check always passes and its param lookups return defaults.
			return new BattleBuffData()
			{
				BuffVo				= BuffVo,
				m_EnableCondition	= m_EnableCondition,
				EnableCount			= EnableCount,
				BuffId				= BuffId,
				Param				= Param,
				DefaultParam		= DefaultParam,
				EffectTime			= EffectTime,
				EffectCount			= EffectCount,
				DefaultEffectTime	= DefaultEffectTime,
			};
		}
	}

	/// <summary>BattleCharacterに装着された</summary>
	public void OnAttach(BattleCharacterBase parent)
	{
		// Param and EffectTime must already be set, because they become the defaults that stacking
		// is measured from.
		m_EnableCondition	= BattleBuff.CheckBuffCondition(parent,BuffVo);
		DefaultParam		= Param;
		DefaultEffectTime	= EffectTime;
		EffectCount = 0;
	}

	/// <summary>[ Buff内部処理 ] 効果有効になった</summary>
	public void OnEnable(BattleCharacterBase parent)
	{
		// Param is a percentage, so Param 25 charges 0.25. Characters that are not BattlePlayer
		// are skipped by the cast.
		++EnableCount;

		// 初回のみのゲージ増加 Buff
		if( EnableCount == 1 )
		{
			if ( BuffId == BattleDefine.BUFF_ID.CHARACTER_SKILL_GAUGE_UP_ONCE )
			{
				BattlePlayer player = parent as BattlePlayer;
				if ( player != null && player.CharacterSkill != null )
				{
					player.CharacterSkill.ChargeNum( Param / 100f );
				}
			}
			if ( BuffId == BattleDefine.BUFF_ID.SKILL_GAUGE_UP_ONCE )
			{
				BattlePlayer player = parent as BattlePlayer;
				if ( player != null && player.Skill != null )
				{
					player.Skill.ChargeNum( Param / 100f );
				}
			}
			if ( BuffId == BattleDefine.BUFF_ID.SUPER_SKILL_GAUGE_UP_ONCE )
			{
				BattlePlayer player = parent as BattlePlayer;
				if ( player != null )
				{
					player.ChargeSuperSkillNum( Param / 100f );
				}
			}
		}
		// Unlike the once-only kinds, these charge on every enable.
		if ( BuffId == BattleDefine.BUFF_ID.CHARACTER_SKILL_GAUGE_UP )
		{
			BattlePlayer player = parent as BattlePlayer;
			if ( player != null && player.CharacterSkill != null )
			{
				player.CharacterSkill.ChargeNum( Param / 100f );
			}
		}
		if ( BuffId == BattleDefine.BUFF_ID.SKILL_GAUGE_UP )
		{
			BattlePlayer player = parent as BattlePlayer;
			if ( player != null && player.Skill != null )
			{
				player.Skill.ChargeNum( Param / 100f );
			}
		}

	}

	/// <summary>[ Buff内部処理 ] 更新</summary>
	public UPDATE_RESULT Update(BattleCharacterBase parent, bool isBackGround)
	{
		// 常時以外は、BackGround更新はまだ実装していない
		if (isBackGround && CountDownType != BattleDefine.BUFF_COUNT_DOWN.BACK_GROUND) return UPDATE_RESULT.NON;

		if (Param == 0f)
		{
			// バフ効果値が 0 のときは、即座に削除する (カード効果の効力値が 0 になっているため )
			EffectTime = 0f;
			return UPDATE_RESULT.REMOVE;
		}

		// Removes the buff a tick early, before the remaining time would pass zero. A buff whose
		// EffectTime is already zero or less never meets this test.
		if (EffectTime > 0f && EffectTime <= SQ_BattleCtrl.Instance.GameDeltTime)
		{
			// 効果時間あるやつで消そうとしても一周回らない問題
			EffectTime = 0f;
			return UPDATE_RESULT.REMOVE;
		}

		{
			// Time is frozen during events. USE_TIME_SCAE uses the character's own delta, and
			// every other type uses the global delta.
			if(SQ_BattleCtrl.Instance.IsEvent == false)
			{
				// イベント中以外のみサゲる
				switch(CountDownType)
				{
				case BattleDefine.BUFF_COUNT_DOWN.USE_TIME_SCAE:EffectTime -= parent.GameDeltaTime;break;
				default:								EffectTime -= SQ_BattleCtrl.Instance.GameDeltTime;	break;
				}
			}
			else
			{
				// イベント中は常に影響を受けぬバーフ時間
			}
		}

		// OnEnable fires only on a rising edge. A falling edge is reported as COND_CHANGE with no
		// callback.
		bool wasEnableCondition	= m_EnableCondition;
		m_EnableCondition		= BattleBuff.CheckBuffCondition(parent,BuffVo);

		if(m_EnableCondition && wasEnableCondition == false)
		{
			OnEnable(parent);
		}

		return (wasEnableCondition != m_EnableCondition) ? UPDATE_RESULT.COND_CHANGE : UPDATE_RESULT.NON;
	}

	/// <summary>[ Buff内部処理 ] 条件を強制 ON する ( 先行権とかパッシブスキルとか )</summary>
	public void	SetEnableCondition(BattleCharacterBase parent)
	{
		// Calls OnEnable even when the condition was already on, so each call raises EnableCount
		// and charges the repeating gauge buffs again.
		m_EnableCondition = true;
		OnEnable(parent);
	}

	/// <summary>効果ON回数をリセット</summary>
	public void ChargeMax()
	{
		// Lets the next enable fire the once-only gauge charges again.
		EnableCount = 0;
	}

	/// <summary>種族リストから、対象種族かをチェック</summary>
	public bool CheckRaceTarget(BattleCharacterBase target, int paramStartIndex)
	{
		//  種族参照しているものではない
		if(	m_ParamCtrl == null || paramStartIndex >= m_ParamCtrl.ParamList.Count)
		{
			// A missing param list, or a start index past its end, counts as a match.
			return true;
		}

		var paramList = m_ParamCtrl.ParamList;
		// For example, ParamList [a, r1, r2] with paramStartIndex 1 matches if the target has race
		// r1 or r2.
		for ( int i = paramStartIndex; i < paramList.Count; ++i )
		{
			if ( target.IsRace( paramList[i] ) )
			{
				return true;
			}
		}

		return false;
	}


	/// <summary>float値を取ってくる</summary>
	public float	TryGetFloatParam(int index, float defaultParam)
	{
		if(m_ParamCtrl == null)
		{
			return defaultParam;
		}

		// Defaults pass through to the controller, which handles out-of-range indexes itself.
		return m_ParamCtrl.TryGetFloatParam(index, defaultParam);
	}

	/// <summary>string値を取ってくる</summary>
	public string TryGetStringParam(int index, string defaultParam)
	{
		if(m_ParamCtrl == null)
		{
			return defaultParam;
		}

		return m_ParamCtrl.TryGetStringParam(index, defaultParam);
	}
}
