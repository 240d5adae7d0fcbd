/*
 * Drives one enemy in battle by writing virtual stick, attack and skill input each frame from a
 * data-driven AI, on top of BattleCharacterBase. Init reads the enemy's master rows, builds buffs,
 * status, motion lists and the AI table, then enters APPEAR_WAIT through ChangeAI. Each Update
 * picks or refreshes a target and steers toward a move target chosen by ResetTargetPos. It then
 * presses the button the current AI entry asks for, scores the conditions of the current AI node
 * and every node chained after it, and draws the next AI by weight. ChangeAI is the one place that
 * resets AI timers, registers cooldowns, recomputes the move target and fires OnAttackEnd for
 * subscribers. The territory, formation and fake-clone helpers share CurrentTerritoryId and
 * m_FormationCtrl with these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 敵キャラ単体.
/// </summary>
public class BattleEnemy : BattleCharacterBase
{
	/// <summary>
	/// AI.
	/// </summary>
	[SerializeField]
	private BattleDefine.ENEMY_AI m_Ai = BattleDefine.ENEMY_AI.NON;
	/// <summary>
	/// DEBUG: AI.
	/// </summary>
	[SerializeField]
	private int m_DebugAi = 0;
	/// <summary>
	/// DEBUG: AI History.
	/// </summary>
	[SerializeField]
	private List< DebugAiLog >	m_DebugAiHistory = new List< DebugAiLog >();
	/// <summary>
	/// DEBUG: AI.
	/// </summary>
	[System.Serializable]
	private class DebugAiLog
	{
		/// <summary>
		/// AIの種類.
		/// </summary>
		public int	Ai = 0;
		/// <summary>
		/// 動きのモード
		/// </summary>
		public int		Mode = 0;
	}
	/// <summary>
	/// AIターゲットキャラ.
	/// </summary>
	[SerializeField]
	public BattleCharacterBase m_AiTarget;

	/// <summary>
	/// 最後にこちらにダメージを与えた敵.
	/// </summary>
	[SerializeField]
	public BattleCharacterBase m_LastDamageTarget;

	/// <summary>
	/// 敵キャラクタのイメージパラメータ.
	/// </summary>
	private BattleEnemyImageParam	m_EnemyImageParam  = null;

	/// <summary>
	/// AIの現在の時間.
	/// </summary>
	private float					m_AiTime = 0.0f;
	/// <summary>
	/// 硬直を考慮しないAI時間.
	/// </summary>
	private float					m_AiTimeWithoutHitStop = 0.0f;
	/// <summary>
	/// AIの終了時間.
	/// </summary>
	private float					m_AiEndTime = 0.0f;
	/// <summary>
	/// AIの変更から経過した時刻.
	/// </summary>
	private float					m_AiTargetTime = 0.0f;
	/// <summary>
	/// AI更新の現在の時間.
	/// </summary>
	private float					m_AiPutAttackTime = 0.0f;
	/// <summary>
	/// 攻撃終了時のイベント.
	/// </summary>
	public event System.Action<BattleEnemy> OnAttackEnd = null;

	/// <summary>
	/// 敵のAI.
	/// </summary>
	private BattleEnemyAI			m_BattleEnemyAi = null;
	/// <summary>
	/// 敵のAIの内容.
	/// </summary>
	private BattleEnemyAiData		m_BattleEnemyAiData = null;
	/// <summary>
	/// 敵のAIの攻撃の内容.
	/// </summary>
	private BattleEnemyAiData		m_BattleEnemyAiAttackData = null;

	/// <summary>
	/// 移動ターゲット座標.
	/// </summary>
	private Vector3					m_MoveTargetPos = Vector3.zero;

	/// <summary>
	/// 移動ターゲット座標のズレ.
	/// </summary>
	private Vector3					m_MoveTargetOffsetPos = Vector3.zero;

	/// <summary>
	/// 固定移動の方向.
	/// </summary>
	private Vector3					m_FixedMoveDir = Vector3.zero;

	/// <summary>
	/// 移動終了.
	/// </summary>
	private bool					m_IsMoveEnd = false;

	/// <summary>
	/// 隅から脱出中.
	/// </summary>
	private bool					m_IsEscapeFromCorner = false;

	/// <summary>
	/// 死亡終了時のイベント.
	/// </summary>
	private System.Action<BattleCharacterBase> m_OnDeadEndEvent = null;

	/// <summary>
	/// Enemy配置の中身.
	/// </summary>
	private BattleMapEnemyParam		m_EnemyParam = null;

	/// <summary>
	/// Enemy配置の中身.
	/// </summary>
	public BattleMapEnemyParam EnemyParam{ get{ return m_EnemyParam;}}

	/// <summary>
	/// Enemyのインデックス
	/// </summary>
	public int	EnemyIndex
	{
		// Set once in Init from its index argument.
		get;
		private set;
	}

	/// <summary>
	/// The enemy mast vo.
	/// </summary>
	private enemy_mast_VO m_EnemyMastVo = null;

	/// <summary>
	/// 耐性.
	/// </summary>
	private enemy_resist_mast_VO m_EnemyResistMastVo = null;
	/// <summary>
	/// 耐性.
	/// </summary>
	public enemy_resist_mast_VO EnemyResistMastVo{ get{ return m_EnemyResistMastVo;}}
	/// <summary>
	/// 耐性（配列）.
	/// </summary>
	private Dictionary<string,int> m_ExResist = null;
	/// <summary>
	/// 耐性（配列）.
	/// </summary>
	public Dictionary<string,int> ExResist{ get{ return m_ExResist;}}
	/// <summary>
	/// 種族.
	/// </summary>
	private string[]				m_Races = null;

	/// <summary>
	/// AI使用後の残り冷却時間.
	/// </summary>
	private Dictionary<int, float> m_AICoolTime	= new Dictionary<int, float>();

	/// <summary>
	/// 所属しているGroupAi.
	/// </summary>
	public BattleEnemyGroupAi		GroupAi
	{
		// Set in Init and cleared in OnDestroy. When null the enemy acts alone: its put-attack
		// rolls are open every frame, attack conditions pass without OnAttackEnd subscribers, and
		// no territory is tracked.
		get;
		private set;
	}
	/// <summary>
	/// 現在所属している移動領域番号.
	/// </summary>
	private int						CurrentTerritoryId = -1;

	/// <summary>
	/// 陣形生成用.
	/// </summary>
	private BattleFormationCtrl		m_FormationCtrl = new BattleFormationCtrl();

	/// <summary>
	/// AIが有効かどうか.
	/// </summary>
	public bool IsAiActive
	{
		// Only NO_ACTIVE counts as inactive; NON, the initial value, still reads as active.
		get{ return m_Ai != BattleDefine.ENEMY_AI.NO_ACTIVE;}
	}
	/// <summary>
	/// 攻撃待ちかどうか.
	/// </summary>
	public bool						IsWaitAttackSignal
	{
		// Recomputed on each read by walking the whole AI chain, so it costs a full
		// CheckWaitAttackSignal.
		get{ return CheckWaitAttackSignal();}
	}

	/// <summary>
	/// The condition types ChangeAIRandomAttack hands to GetRandomAi when RANDOM_ATTACK_START is
	/// entered; the same readiness conditions are scored in Update and tested in
	/// CheckWaitAttackSignal.
	/// </summary>
	private static readonly List< BattleDefine.ENEMY_AI_CONDITION >
		RandomAttackCondition = new List<BattleDefine.ENEMY_AI_CONDITION>
	{
		BattleDefine.ENEMY_AI_CONDITION.ATTACK_OK,
		BattleDefine.ENEMY_AI_CONDITION.READY_ATTACK_OK,
		BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_IN_RANGE_OK,	// 移動攻撃待機で攻撃範囲なら
		BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_LAST_ENEMY,		// 移動攻撃待機で最後の敵なら
		BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_NONE_GIMMICK,	// 移動攻撃待機で攻撃のギミックが無いなら
	};

	/// <summary>
	/// 形態.
	/// </summary>
	private int m_form = 1;
	/// <summary>
	/// 形態接頭辞.
	/// </summary>
	private string[] m_FormPrefix;
	/// <summary>
	/// 形態遷移HPバー.
	/// </summary>
	private float[] m_HpBarRate;
	/// <summary>
	/// 形態.
	/// </summary>
	public int Form
	{
		get{ return m_form;}
		set
		{
			// Enemies without form prefixes have a single form, so any assignment leaves Form at
			// 1.
			if (m_FormPrefix == null || m_FormPrefix.Length == 0)
			{
				m_form = 1;
				return;
			}
			// Clamps to 1 through the prefix count. With 3 prefixes, 0 becomes 1 and 5 becomes 3.
			// SetAnim indexes m_FormPrefix with Form - 1 and relies on this range.
			if (value < 1)
			{
				m_form = 1;
			}
			else if (value > m_FormPrefix.Length)
			{
				m_form = m_FormPrefix.Length;
			}
			else{
				m_form = value;
			}
		}
	}
	/// <summary>
	/// 敵の無敵の状態.
	/// </summary>
	public override BattleDefine.INVALID_TYPE Invalid
	{
		get
		{
			BattleDefine.INVALID_TYPE invalid = base.Invalid;
			// A positive DamageReversalSATime upgrades an otherwise vulnerable enemy to super
			// armor; any other state from the base class is returned unchanged.
			if (DamageReversalSATime > 0)
			{
				if (invalid == BattleDefine.INVALID_TYPE.NON)
				{
					return BattleDefine.INVALID_TYPE.SUPER_ARMER;
				}
			}
			return invalid;
		}
	}

	/// <summary>
	/// ダメージカウンター利用の無敵状態の時間.
	/// </summary>
	private float DamageReversalSATime{ get;set;}

	/// <summary>
	/// Same as GetHpBarRate with no pending damage.
	/// </summary>
	public override float HpBarRate
	{
		get
		{
			return GetHpBarRate(0);
		}
	}

	/// <summary>
	/// For multi-gauge enemies the result counts bars rather than giving a 0 to 1 rate. m_HpBarRate
	/// holds each bar's share of max HP, starting from the low-HP end. The result is the index of
	/// the bar holding current HP plus the fraction of it that is filled. With rates {0.5, 0.3,
	/// 0.2} and HP at 60 percent, the second bar covers 0.5 to 0.8, so the raw result is 1 + (0.6 -
	/// 0.5) / 0.3, about 1.33. damage lets a caller preview the bar after a hit.
	/// </summary>
	public override float GetHpBarRate(float damage)
	{
		if (m_EnemyMastVo != null
		&& m_EnemyMastVo.hp_gauge_num > 0)
		{
			float rate = (Hp - damage) / MaxHp;
			float border = 0;
			int i = 0;
			// If the rates sum to less than the current HP rate, i ends equal to the array length
			// and every bar is treated as full.
			for (; i < m_HpBarRate.Length; i++)
			{
				if (rate <= border + m_HpBarRate[i])
				{
					break;
				}
				border += m_HpBarRate[i];
			}
			float lastRatio = (i < m_HpBarRate.Length) ? (rate - border) / m_HpBarRate[i] + i : m_HpBarRate.Length;
			// The value cannot drop below hp_gauge_num - Form plus a small margin, so the bars for
			// forms not yet reached stay counted. With 3 gauges at Form 1, the 1.33 above is
			// raised to about 2.008. At Form 3 the floor is close to zero.
			float minRatio = m_EnemyMastVo.hp_gauge_num - Form + 0.0078125f;
			if (lastRatio < minRatio)
			{
				lastRatio = minRatio;
			}
			return lastRatio;
		}
		// Single-gauge enemies, and those without master data, use the plain HP rate. For example,
		// 300 of 1000 HP with 100 pending damage gives 0.2.
		return (Hp - damage) / MaxHp;
	}
	public override Color StatusColor
	{
		get
		{
			// Dead enemies are drawn in flat grey, whatever the base status color would be.
			if (IsDead)
			{
				return new Color(0.5f, 0.5f, 0.5f, 1.0f);
			}
			return base.StatusColor;
		}
	}

	/// <summary>
	/// 種族.
	/// </summary>
	public override string[] Races
	{
		get
		{
			// m_Races stays null unless the master row has a non-empty races column, so callers
			// get null both before Init and for enemies without races.
			if(m_EnemyMastVo != null)
			{
				return m_Races;
			}
			return null;
		}
	}

	public override int AttackTargetLayer
	{
		get
		{
		    // Holds the layer that Init looks up by name; it is 0 until Init runs.
		    return m_AttackTargetLayer;
		}
	}

	private int m_AttackTargetLayer = 0;
	
	public override BattleDefine.REGION TargetRegion
	{
		get
		{
			// Returns both player regions for every enemy, independent of GroupAi; AI targeting
			// uses AiTargetRegion instead.
			return BattleDefine.REGION.PLAYER | BattleDefine.REGION.PLAYER_GIMMICK; // AIでもanyでの指定があるので
		}
	}
	
	/// <summary>
	/// 敵AI用ターゲット.
	/// </summary>
	public BattleDefine.REGION AiTargetRegion
	{
		get
		{
			// Without a group AI the enemy aims at players and player gimmicks. With one, the
			// group decides, so all members of a group share the same region.
			if(GroupAi == null)
			{
				return BattleDefine.REGION.PLAYER | BattleDefine.REGION.PLAYER_GIMMICK;
			}
			return GroupAi.AiTargetRegion;
		}
	}

	/// <summary>
	/// AIのターゲットキャラ.
	/// </summary>
	public BattleCharacterBase TargetCharacter
	{
		get{ return m_AiTarget;}
		// The setter is private, so targets change only through ChangeTarget and the player
		// substitution in Update.
		private set{ m_AiTarget = value;}
	}

	private BattleInputDummy Input
	{
		// Init hands a new BattleInputDummy to the base class as its battle input. This property
		// exposes it with that type so the AI can set SkillButtonPressIndex.
		get{ return m_Input as BattleInputDummy;}
	}

	/// <summary>
	/// 現在の移動方向が斜めかそうでないか.
	/// </summary>
	/// <value><c>true</c> if this instance is axises input; otherwise, <c>false</c>.</value>
	private bool IsAxisesInput
	{
		get
		{
			// True when the stick lies close to an axis, that is when either normalized component
			// is under 0.125. (1, 0) gives true, (0.7, 0.7) gives false, and a zero stick also
			// gives true. MOVE_END uses this to treat near-straight movement like non-orbit
			// movement when it checks walls.
			Vector2 inputNor = m_Input.StickInput.normalized;
			return Mathf.Abs(inputNor.x) < 0.125f || Mathf.Abs(inputNor.y) < 0.125f;
		}
	}

	/// <summary>
	/// 出現中のBossエネミーかどうか.
	/// </summary>
	public bool						IsBossAppear
	{
		get
		{
			// Compares the current mode number against two fixed numeric ranges.
			// IsAnotherBossAppear uses the wider range 8300 to 8319, which contains the second
			// range here.
			return (8201 <= (int)Mode && (int)Mode <= 8209)
				|| (8301 <= (int)Mode && (int)Mode <= 8309);
		}
	}
	/// <summary>
	/// 追加のBossエネミーモードがかどうか.
	/// </summary>
	public bool						IsAnotherBossAppear
	{
		get{ return (8300 <= (int)Mode && (int)Mode <= 8319);}
	}

	/// <summary>
	/// ルビ.
	/// </summary>
	public string					NameRuby
	{
		// Reads the master row directly, so it needs Init to have found the enemy's master data.
		get{ return m_EnemyMastVo.enemy_ruby;}
	}

	/// <summary>
	/// 出現X座標オフセット.
	/// </summary>
	public float					AppearOffsetX
	{
		// The offset is mirrored for left-facing enemies so that it keeps the same side relative
		// to the facing.
		get{ return IsLeft ? m_EnemyImageParam.m_AppearOffsetX * -1.0f : m_EnemyImageParam.m_AppearOffsetX;}
	}
	/// <summary>
	/// 体の高さ.
	/// </summary>
	public override float			BodyHeight
	{
		// Read from the image parameters fetched in Init; OnDeadEnd sets m_EnemyImageParam to
		// null.
		get{ return m_EnemyImageParam.m_Height;}
	}
	/// <summary>
	/// MINIHPの高さ.
	/// </summary>
	public override float			MiniHpHeight
	{
		get{ return m_EnemyImageParam.m_MiniHpHeight;}
	}

	/// <summary>
	/// 移動ターゲットの座標を取得します.
	/// </summary>
	/// <value>The move target position.</value>
	public Vector3 MoveTargetPos
	{
		// Written by ResetTargetPos, by the per-frame updates for CURRENT and rotating move types,
		// and by ENEMY_WARP_POS move data in StartMoveData.
		get{ return m_MoveTargetPos;}
	}

	/// <summary>
	/// モーションIDの一覧を取得します.
	/// </summary>
	public static string[] GetMotionIdArray(string enemyId, string motionId, BattleBuff buff)
	{
		// Builds the motion id list in a fixed order. First come the enemy id and its own motion
		// id when set. Then come "raid" and "boss" when those buffs are attached, and finally the
		// shared enemy, enemy_gimmick and null sets. With no motion id and no buffs the result is
		// {enemyId, "enemy", "enemy_gimmick", "null"}. Init also builds a list from overWriteAiId
		// for BattleEnemyAI.Load.
		List<string> motionIds = new List<string>();
		motionIds.Add(enemyId);
		if (!string.IsNullOrEmpty(motionId))
		{
			motionIds.Add(motionId);
		}
		if (buff != null && buff.IsBuff(BattleDefine.BUFF_ID.RAID_SA))
		{
			motionIds.Add("raid");
		}
		if (buff != null && buff.IsBuff(BattleDefine.BUFF_ID.BOSS))
		{
			motionIds.Add("boss");
		}
		motionIds.Add("enemy");
		motionIds.Add("enemy_gimmick");
		motionIds.Add("null");
		return motionIds.ToArray();
	}

	/// <summary>
	/// 破棄時.
	/// </summary>
	protected override void OnDestroy()
	{
		// Subscribers get a last OnAttackEnd before the event is cleared, so they are notified
		// even when the enemy is destroyed in the middle of an attack.
		if (OnAttackEnd != null)
		{
			OnAttackEnd(this);
		}
		OnAttackEnd = null;

		base.OnDestroy();

		// References are dropped after the base cleanup so the destroyed component no longer holds
		// AI data, targets, master rows or its group.
		m_DebugAiHistory = null;

		m_AiTarget = null;

		m_LastDamageTarget = null;

		m_BattleEnemyAi = null;
		m_BattleEnemyAiData = null;
		m_BattleEnemyAiAttackData = null;

		m_OnDeadEndEvent = null;

		m_EnemyParam = null;

		m_EnemyMastVo = null;

		m_EnemyResistMastVo = null;

		GroupAi = null;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init(BattleMapEnemyParam enemyParam, ushort unitId, bool isLeft, Vector3 pos, string enemyId, int lv, BattleBuff buff, int index, BattleEnemyGroupAi groupAi, string overWriteAiId, BattleDefine.CHARA_MODE motionId, System.Action<BattleCharacterBase> OnDeadEndEvent)
	{

		// The placement data is kept for EnemyParam and for the drop handling in OnDead.
		m_EnemyParam = enemyParam;

		// This layer is what AttackTargetLayer returns for this enemy's attacks.
		m_AttackTargetLayer = LayerMask.NameToLayer("BattleAttackToChar");

		m_OnDeadEndEvent = OnDeadEndEvent;

		// A missing master row is logged and Init returns with nothing else set up, so the enemy
		// has no status, buffs, AI or image.
		enemy_mast_VO enemyMastVo = enemy_mast_Proxy.Get_enemy_mast_VO_From_enemy_id(enemyId);
		if (enemyMastVo == null)
		{
			m_BaseDebug.LogError(enemyId + " のマスター読み込みに失敗しました");
			return;
		}
		m_EnemyMastVo = enemyMastVo;
		// The resist row is used below without a null check, relying on GetOrDefault.
		m_EnemyResistMastVo = enemy_resist_mast_Proxy.GetOrDefault(enemyId);
		// Fills m_ExResist, exposed as ExResist, from the ex_resist column.
		BattleUtili.ConvResistCharacteristic(m_EnemyResistMastVo.ex_resist, out m_ExResist);
		if (!m_EnemyMastVo.races.IsNullOrNullStringOrEmpty())
		{
			// 種別
			m_Races = m_EnemyMastVo.races.Split(',');
		}
		// hp_gauge_num above zero marks a multi-gauge enemy. It sizes both the form prefix and bar
		// rate arrays and switches GetHpBarRate to counting bars.
		if (m_EnemyMastVo.hp_gauge_num > 0)
		{
			m_FormPrefix = new string[m_EnemyMastVo.hp_gauge_num];
			if (!m_EnemyMastVo.form_prefix.IsNullOrNullStringOrEmpty())
			{
				// The comma-separated prefix list must hold at least hp_gauge_num entries; extra
				// entries are ignored. Without the column every prefix is empty, so SetAnim looks
				// for names that begin with an underscore.
				string[] pre = m_EnemyMastVo.form_prefix.Split(',');
				for (int i = 0; i < m_EnemyMastVo.hp_gauge_num; i++)
				{
					m_FormPrefix[i] = pre[i];
				}
			}
			else
			{
				for (int i = 0; i < m_EnemyMastVo.hp_gauge_num; i++)
				{
					m_FormPrefix[i] = string.Empty;
				}
			}
		}
		if (m_EnemyMastVo.hp_gauge_num > 0)
		{
			// When hp_gauge_rate is empty, the array keeps its default zeros.
			m_HpBarRate = new float[m_EnemyMastVo.hp_gauge_num];
			if (!m_EnemyMastVo.hp_gauge_rate.IsNullOrNullStringOrEmpty())
			{
				string[] pre = m_EnemyMastVo.hp_gauge_rate.Split(',');
				for (int i = 0; i < m_EnemyMastVo.hp_gauge_num; i++)
				{
					// Same length rule as the prefixes. Parsed with the invariant culture, as the
					// master data writes its decimals with a dot.
					m_HpBarRate[i] = float.Parse(pre[i], System.Globalization.CultureInfo.InvariantCulture);
				}
			}
		}
		// Image parameters come from the enemy manager's prefab for this id. They feed the body
		// size, weight, heights and offsets used below and by the getters above.
		m_EnemyImageParam = SQ_BattleCtrl.Instance.EnemyManager.GetPrefab(enemyId);
		EnemyIndex = index;
		
		// Buffを先に初期化（StatusEnemyの計算に使用するため）
		buff.Init(this, enemyMastVo.buff_time_rate);
		buff.AttachBuffFromList(enemyMastVo.buff);
		// A throw resist of 100 or more grants THROW_INVALID once; the check keeps it from being
		// attached again when the master buff list already includes it.
		if(m_EnemyResistMastVo.throw_resist >= 100)
		{
			// 100%で投げ無効
			if (!buff.IsBuff(BattleDefine.BUFF_ID.THROW_INVALID))
			{
				buff.AttachBuffFromID(BattleDefine.BUFF_ID.THROW_INVALID, 1.0f, -1.0f);
			}
		}

		// ステータス初期化.
		BattleStatus battleStatus = new BattleStatus();
		battleStatus.Init(enemyMastVo, lv, buff);
		
		// データ初期化.
		CharacterBaseInitArg arg = new CharacterBaseInitArg();
		// The same image size is used as both bodySize and hitSize. The master
		// damage_weight_default is a percentage turned into a factor, so 150 becomes 1.5.
		// OnDeadEnd is passed as the base class dead-end callback and wraps the caller's
		// OnDeadEndEvent.
		arg.Set(BattleCharacterBase.CHARACTER_TYPE.ENEMY
		        , BattleDefine.REGION.ENEMY
	            , unitId
		        , name: enemyMastVo.enemy_name
		        , battleLevel: lv
		        , baseCharaStatus: battleStatus
		        , buffInfo: buff
		        , battleInput: new BattleInputDummy()
				, image: ((Component)m_EnemyImageParam).gameObject
		        , skinName: enemyMastVo.skin_name
		        , motionIdArray: GetMotionIdArray(enemyId, enemyMastVo.motion_id, buff)
		        , animDirModeOffset: null	// defaultが使われる
		        , bodySize: m_EnemyImageParam.m_BodySize
		        , bodyHeight: m_EnemyImageParam.m_BodyHeight
		        , hitSize: m_EnemyImageParam.m_BodySize
		        , weight: m_EnemyImageParam.m_Weight
		        , adhesion: m_EnemyImageParam.m_Adhesion
				, shadowSize: m_EnemyImageParam.m_ShadowSize
		        , damageWeight: enemyMastVo.damage_weight_default / 100f
		        , onDeadEndEvent:OnDeadEnd
		        );
		Init(arg);

		IsLeft = isLeft;
		
		// The AI table is loaded from overWriteAiId rather than enemyId, with the same
		// buff-dependent extra names as the motions. The RUN_TO_ATTACK data is cached for
		// GetAttackRange.
		m_BattleEnemyAi = new BattleEnemyAI();
		m_BattleEnemyAi.Load(GetMotionIdArray(overWriteAiId, null, buff));

		m_BattleEnemyAiAttackData = m_BattleEnemyAi.Get(BattleDefine.ENEMY_AI.RUN_TO_ATTACK);

		GroupAi = groupAi;

		ShadowHideHeight = m_EnemyImageParam.m_ShadowHideHeight;

		transform.position = pos;
		// A territory is registered only if none is held yet; OnStartMap runs the same check
		// later.
		if (CurrentTerritoryId < 0 && GroupAi != null)
		{
			CurrentTerritoryId = GroupAi.TerritoryCtrl.SetTerritoty(pos);
		}

		// A NavMesh agent is set up only on maps that have one. When m_NavMesh is null, Update
		// steers in a straight line toward the move target.
		if (SQ_BattleCtrl.Instance.HasNavMesh)
		{
			InitNavMeshAgent();
		}
		
		PostInitAfterEffect();

		// 待機モーションに変更
		ModeChange(motionId);

		// ChangeAI needs m_BattleEnemyAi loaded above; every enemy starts its AI in APPEAR_WAIT.
		ChangeAI(BattleDefine.ENEMY_AI.APPEAR_WAIT);
	}

	/// <summary>
	/// The on start map.
	/// </summary>
	public void OnStartMap()
	{
		// Same territory registration as in Init, but at the current position, for an enemy that
		// still holds none.
		if (CurrentTerritoryId < 0 && GroupAi != null)
		{
			CurrentTerritoryId = GroupAi.TerritoryCtrl.SetTerritoty(this.transform.position);
		}
	}
	/// <summary>
	/// The on dead end.
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	private void OnDeadEnd(BattleCharacterBase enemy)
	{
		// Territory消す
		if (CurrentTerritoryId >= 0 && GroupAi != null)
		{
			// Frees the territory in the group's territory control and resets the id. This also
			// stops SetAnim from adding a territory suffix.
			GroupAi.TerritoryCtrl.RemoveTerritory(CurrentTerritoryId);
			CurrentTerritoryId = -1;
		}
		// The image parameters are released before the caller's dead-end callback runs.
		m_EnemyImageParam = null;
		if (m_OnDeadEndEvent != null)
		{
			m_OnDeadEndEvent(enemy);
		}
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public override void Update()
	{
		// In co-op play a boss is driven only on the master client; other clients run just the
		// base update and none of the AI below.
		if(SVO.battle_coop_party != null)
		{
			// ネットワーク対応ゲーム.
			if(IsBossEnemy)
			{
				if(!SVO.battle_coop_party.IsMasterClient)
				{
					// 非マスタークライアント動作.
					// フィールド連携機能が動いていないので、非マスタークライアントは基礎データから動作.
					base.Update();
					return;
				}
			}
		}

		// 入力を初期化
		Input.StickInput = Vector2.zero;
		// Input is cleared every frame, so any stick or button value lasts only for the frame in
		// which the AI sets it.
		Input.IsAttackButtonPressNow = false;
		Input.IsAttackButtonPress = false;
		Input.SkillButtonPressIndex = -1;

		// AI時間を更新
		m_AiTime += SQ_BattleCtrl.Instance.GameDeltTime;

		// m_AiTime keeps counting through hit stop while m_AiTimeWithoutHitStop pauses; TIME_END
		// and TIME_END_WITHOUT_HITSTOP compare each against the same m_AiEndTime.
		if(IsHitStop == false)
		{
			m_AiTimeWithoutHitStop += SQ_BattleCtrl.Instance.GameDeltTime;
		}
		
		// Target切り替え後からの時間を計測
		m_AiTargetTime += SQ_BattleCtrl.Instance.GameDeltTime;
		
		// AI更新時間を更新
		m_AiPutAttackTime += SQ_BattleCtrl.Instance.GameDeltTime;
		
		// Ai更新.
		bool isPutAi = false;
		// Opens the PUT_ATTACK_TIME roll window. Without a group every frame qualifies. With a
		// group, a frame qualifies once more than PutAttackTime seconds have passed, and the timer
		// then restarts. For example, PutAttackTime 0.5 at 60 frames per second gives a roll about
		// every 31 frames.
		if (GroupAi == null || GroupAi.PutAttackTime < m_AiPutAttackTime)
		{
			isPutAi = true;
			m_AiPutAttackTime = 0.0f;
		}

		// 演出中ならその他は行わない.
		if(SQ_BattleCtrl.Instance.IsEvent || IsHitStop || GameDeltaTime <= 0f)
		{
			base.Update();
			return;
		}

		// ターゲット変更条件判定.
		for(int i=0;i<m_BattleEnemyAiData.ConditiionTargets.Length;i++)
		{
			BattleEnemyAiData.ConditionTarget conditiion = m_BattleEnemyAiData.ConditiionTargets[i];

			if ((conditiion.TargetCond & BattleDefine.ENEMY_AI_TARGET_CONDITION.ANY_TIME) == BattleDefine.ENEMY_AI_TARGET_CONDITION.ANY_TIME)
			{
				// 常にターゲット更新.
				ChangeTarget(conditiion.TargetSelectType, conditiion.Region);
				break;
			}
			else if ((conditiion.TargetCond & BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_DAMAGE) == BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_DAMAGE
					 && IsDamage)
			{
				// ダメージを受けたらターゲット更新.
				ChangeTarget(conditiion.TargetSelectType, conditiion.Region);
				break;
			}
			else if ((conditiion.TargetCond & BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_BODY) == BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_BODY
					 && IsDamage)
			{
				// 体にダメージを受けたらターゲット更新.
				ChangeTarget(conditiion.TargetSelectType, conditiion.Region);
				break;
			}
			else if ((conditiion.TargetCond & BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_BODY) == BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_BODY
					 && BodyCollider.IsBodyHit)
			{
				// 体がヒットしたらターゲット更新.
				ChangeTarget(conditiion.TargetSelectType, conditiion.Region);
				break;
			}
			else if ((conditiion.TargetCond & BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_TIME) == BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_TIME
					 && m_AiTargetTime > 10.0f)
			{
				// 10秒経過したらターゲットを更新
				ChangeTarget(conditiion.TargetSelectType, conditiion.Region);
				break;
			}
		}
		// Targetの死亡Check.
		bool isNoneTarget = false;
		// A missing or dead target is replaced by the nearest valid character in AiTargetRegion.
		// isNoneTarget still lets ON_DEAD_TARGET pass this same frame, even when a new target was
		// found.
		if (TargetCharacter == null || TargetCharacter.IsDead)
		{
			ChangeTarget(BattleDefine.ENEMY_AI_TARGET.LOW_RANGE, BattleDefine.REGION.NON);
			isNoneTarget = true;
		}
		// Playerを攻撃対象にしている場合はthis.TargetCharacterをPlayerにする
		if (TargetCharacter != null && TargetCharacter.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER && TargetCharacter != SQ_BattleCtrl.Instance.Player)
		{
			// Any other player-type target is swapped for the battle's main Player.
			TargetCharacter = SQ_BattleCtrl.Instance.Player;
		}
		// 移動攻撃中かどうか.
		bool isMoveAttack = false;

		// Steering runs in three passes on the current AI data. The first refreshes the move
		// target for types that track the target, the second turns it into stick input, and the
		// third presses the requested attack or skill button.
		if (m_BattleEnemyAiData != null && TargetCharacter != null)
		{
			// 移動目標位置を決定
			Vector3 targetRef = m_MoveTargetPos;
			Vector2 inputRot = Vector2.zero;
			// 攻撃目標.
			BattleCharacterBase charaBase = TargetCharacter;
			
			// CURRENT move types recompute m_MoveTargetPos here every frame. Rotating types
			// without CURRENT only refresh targetRef, the orbit center used below. All other types
			// keep the target ResetTargetPos chose when the AI began.
			switch (m_BattleEnemyAiData.MoveType)
			{
				case BattleDefine.ENEMY_MOVE.MOVE_TO_CURRENT_PLAYER:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_TO_CURRENT_PLAYER:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_CENTER_W_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_CENTER_W_SHAPE:
					if (charaBase != null)
					{
						BattleShape shape = m_BattleEnemyAiData.Shape;
						targetRef = BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiData.ShapeTarget, charaBase);
						// Nearest point of the shape around the target, measured from the enemy's
						// own position.
						m_MoveTargetPos = BattleCollisionUtil.GetNearPos(transform.position, shape, targetRef);
					}
					break;
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_CENTER_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_CENTER_SHAPE:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_SHAPE_Z_ONLY:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE_XZ_ONLY:
					int isMoveAttackSub;
					targetRef = BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiData.ShapeTarget, TargetCharacter, out isMoveAttackSub);
					Vector3 targetWProj		= BattleUtili.GetShapeTargetToTargetPos(this, m_BattleEnemyAiData.ShapeCheckTarget, TargetCharacter);
					int[] isMoveAttackSigns = BattleUtili.GetShapeSign(this, m_BattleEnemyAiData.ShapeSign, m_BattleEnemyAiData.IsWallReverse, m_BattleEnemyAiData.Shape, isMoveAttackSub, targetRef, targetWProj);
					// Applies the offset drawn in ResetTargetPos around the moving target. Among
					// the allowed signs it keeps the mirrored position closest to the check
					// target, so the enemy keeps its place in the shape as the target moves.
					m_MoveTargetPos = FindMoveTargetPosByMoveSigns(targetRef, targetWProj, isMoveAttackSigns, m_MoveTargetOffsetPos);
					// XZ_ONLY keeps the enemy's current height; Z_ONLY also pins x so that only
					// depth changes.
					if (m_BattleEnemyAiData.MoveType == BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE_XZ_ONLY)
					{
						m_MoveTargetPos.y = transform.position.y;
						targetRef.y = transform.position.y;
					}
					else if (m_BattleEnemyAiData.MoveType == BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_SHAPE_Z_ONLY)
					{
						m_MoveTargetPos.x = transform.position.x;
						m_MoveTargetPos.y = transform.position.y;
						targetRef.x = transform.position.x;
						targetRef.y = transform.position.y;
					}
					break;
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CENTER_W_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CENTER_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE_XZ_ONLY:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_TO_PLAYER:
					int rotMove;
					Vector3 rotMovePos = BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiData.ShapeTarget, TargetCharacter, out rotMove);
					targetRef = rotMovePos;
					if (m_BattleEnemyAiData.MoveType == BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE_XZ_ONLY)
					{
						targetRef.y = transform.position.y;
					}
					break;
			}
			
			// 目標位置に到達しているか.
			switch (m_BattleEnemyAiData.MoveType)
			{
				case BattleDefine.ENEMY_MOVE.MOVE_IN_SHAPE:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CENTER_SHAPE:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_SHAPE_Z_ONLY:
				case BattleDefine.ENEMY_MOVE.MOVE_TO_PLAYER:
				case BattleDefine.ENEMY_MOVE.MOVE_TO_CURRENT_PLAYER:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_SHAPE:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_CENTER_SHAPE:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_SHAPE_Z_ONLY:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CENTER_W_SHAPE:
				case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_CENTER_W_SHAPE:
					Vector3 toTargetDist		= m_MoveTargetPos - transform.position;
					if(m_IsMoveEnd == false && toTargetDist.sqrMagnitude >= 0.25f * 0.25f)
					{
						// When present, the NavMesh supplies a path direction; otherwise the raw
						// XZ direction to the target is used.
						if(m_NavMesh != null)
						{
							m_Input.StickInput	= m_NavMesh.UpdateAndGetAngle(m_MoveTargetPos);
						}
						else
						{
							Vector3 dir			= toTargetDist.normalized;
							m_Input.StickInput	= new Vector2(dir.x, dir.z);
						}
					}
					else
					{
						m_IsMoveEnd = true;
					}
					break;
					
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CENTER_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE_XZ_ONLY:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_TO_PLAYER:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_TO_CURRENT_PLAYER:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_CENTER_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE_XZ_ONLY:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CENTER_W_SHAPE:
				case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_CENTER_W_SHAPE:
					// Only ROT_MOVE_IN_CURRENT_SHAPE_XZ_ONLY checks for being cornered. Once set,
					// m_IsEscapeFromCorner lasts until the next ChangeAI, and the enemy heads
					// straight for the move target instead of orbiting.
					if (m_BattleEnemyAiData.MoveType == BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE_XZ_ONLY && IsCornered(targetRef))
					{
						m_IsEscapeFromCorner = true;
					}

					if (m_IsEscapeFromCorner)
					{
						Vector3 dir = (m_MoveTargetPos - transform.position).normalized;
						inputRot = new Vector2(dir.x, dir.z).normalized;
					}
					else
					{
						// (1)
						Vector3 ToballPos = transform.position - targetRef;
						// (1) gives the angles of the enemy and of the goal around the orbit
						// center targetRef, on the XZ plane.
						Vector3 ToballGoal = m_MoveTargetPos - targetRef;
						float ToballPosATan2 = Mathf.Atan2(ToballPos.z, ToballPos.x);
						float ToballGoalATan2 = Mathf.Atan2(ToballGoal.z, ToballGoal.x);
						
						// (2)
						float diffrot = ToballGoalATan2 - ToballPosATan2;
						// Wraps the angle difference into -PI to PI so the enemy circles the short
						// way; a raw 300 degrees becomes -60 degrees.
						for (; diffrot >   Mathf.PI; diffrot -= Mathf.PI * 2.0f) { }
						for (; diffrot <  -Mathf.PI; diffrot += Mathf.PI * 2.0f) { }//一応.
						
						// (3)
						float scale = (ToballPos.magnitude + ToballGoal.magnitude) * Mathf.PI * (diffrot) / (Mathf.PI * 2.0f);
						// scale is the orbit arc length, the average of the two radii times the
						// angle; radii of 2 and 2 with a quarter turn give about 3.14. t is this
						// frame's step Spd * 0.04 * GameDeltaTime as a share of that arc, capped
						// at 1, so a step of 0.314 gives t = 0.1. With a nonzero step, an arc of
						// zero length gives an infinite ratio, which the cap turns into 1.
						float t = Mathf.Min(Mathf.Abs(Spd * 0.04f * GameDeltaTime / scale), 1.0f);
						// The point after fraction t interpolates both angle and radius, so the
						// path spirals when the start and goal radii differ. With t = 0.1 above it
						// lies 9 degrees further round, at radius 2.
						Vector3 ans = targetRef + new Vector3(Mathf.Cos(ToballPosATan2 + diffrot * t), 0, Mathf.Sin(ToballPosATan2 + diffrot * t)) * (ToballPos.magnitude * (1.0f - t) + ToballGoal.magnitude * t);
						
						ToballPos = ans - transform.position;
						// The stick points from the enemy toward that interpolated point.
						inputRot = new Vector2(ToballPos.x, ToballPos.z).normalized;
					}
					
					// Uses the same 0.25 unit arrival rule as straight movers. isMoveAttack marks
					// an active orbit (not a corner escape) for the MOVE_END wall checks.
					Vector3 toTargetRotDist	= transform.position - m_MoveTargetPos;
					if(m_IsMoveEnd == false && toTargetRotDist.sqrMagnitude >= 0.25f * 0.25f)
					{
						m_Input.StickInput	= inputRot;
						isMoveAttack = !m_IsEscapeFromCorner;
					}
					else
					{
						m_IsMoveEnd = true;
					}
                    break;
				case BattleDefine.ENEMY_MOVE.MOVE_TO_TARGET_Z:
					// Walks along z in a fixed direction and reverses when the previous frame
					// touched the top or bottom wall. m_IsMoveEnd is forced false on every frame
					// of this type.
					if((m_FixedMoveDir.z > 0 && IsOldTopWall) || (m_FixedMoveDir.z < 0 && IsOldBottomWall))
					{
						m_FixedMoveDir.z = -m_FixedMoveDir.z;
					}
					m_Input.StickInput		= new Vector2(m_FixedMoveDir.x, m_FixedMoveDir.z);
					m_IsMoveEnd				= false;
					break;
				case BattleDefine.ENEMY_MOVE.MOVE_BY_FORMATION:
					// Formation movement is delegated to m_FormationCtrl relative to the target;
					// STOP_BY_FORMATION halts it and marks the move as ended.
					if(TargetCharacter != null)
					{
						m_FormationCtrl.UpdateMove(GameDeltaTime, TargetCharacter);
					}
					m_IsMoveEnd				= false;
					break;
				case BattleDefine.ENEMY_MOVE.STOP_BY_FORMATION:
					if(TargetCharacter != null)
					{
						m_FormationCtrl.StopMove();
					}
					m_IsMoveEnd				= true;
					break;
			}
			
			// 攻撃を選択
			switch (m_BattleEnemyAiData.InputType)
			{
				case BattleDefine.ENEMY_MOVE.ATTACK:
				case BattleDefine.ENEMY_MOVE.SKILL1:
				case BattleDefine.ENEMY_MOVE.SKILL2:
				case BattleDefine.ENEMY_MOVE.SKILL3:
				case BattleDefine.ENEMY_MOVE.SKILL4:
				case BattleDefine.ENEMY_MOVE.SKILL5:
				case BattleDefine.ENEMY_MOVE.SKILL6:
				case BattleDefine.ENEMY_MOVE.SKILL7:
				case BattleDefine.ENEMY_MOVE.SKILL8:

					// A standing attack with TurnFlag turns to face the target only when the
					// target is behind, that is when its x offset has the opposite sign of
					// MoveSign.
					if (m_BattleEnemyAiData.MoveType == BattleDefine.ENEMY_MOVE.NON && m_BattleEnemyAiData.TurnFlag)
					{
						// Player方向を向く
						if (TargetCharacter != null)
						{
							Vector3 diff = TargetCharacter.transform.localPosition - transform.localPosition;
							if (diff.x * MoveSign < 0)
							{
								m_Input.StickInput = new Vector2(diff.x, diff.z).normalized;
							}
						}
					}

					// ATTACK sets both press flags; SKILL1 to SKILL8 map to button indexes 0 to 7.
					switch (m_BattleEnemyAiData.InputType)
					{
						case BattleDefine.ENEMY_MOVE.ATTACK:
							m_Input.IsAttackButtonPressNow = true;
							m_Input.IsAttackButtonPress = true;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL1:
							Input.SkillButtonPressIndex = 0;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL2:
							Input.SkillButtonPressIndex = 1;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL3:
							Input.SkillButtonPressIndex = 2;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL4:
							Input.SkillButtonPressIndex = 3;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL5:
							Input.SkillButtonPressIndex = 4;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL6:
							Input.SkillButtonPressIndex = 5;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL7:
							Input.SkillButtonPressIndex = 6;
							break;
						case BattleDefine.ENEMY_MOVE.SKILL8:
							Input.SkillButtonPressIndex = 7;
							break;
					}
					break;
			}
		}
        
        // Cooldowns run down by game delta and stop at zero. A value of -1 is never decremented,
        // and the candidate check below treats -1 as still cooling, so the weighted draw never
        // picks that AI again.
        if (m_AICoolTime.Count > 0)
        {
            // The keys are copied first because entries are written while the loop runs.
            var keys = new List<int>(m_AICoolTime.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                var key = keys[i];
                if (m_AICoolTime[key] > 0)
                {
                    m_AICoolTime[key] -= SQ_BattleCtrl.Instance.GameDeltTime;
                    if (m_AICoolTime[key] < 0)
                    {
                        m_AICoolTime[key] = 0;
                    }
                }
            }
        }


        // 現在のAIの終了条件をチェック
        if (m_BattleEnemyAiData != null && GameTimeScale > 0)
		{
            // 移動を確率テーブルに登録.
            BattleEnemyAiData chgAi = m_BattleEnemyAiData;
            // Walks the current AI node and each node chained after it by GetNext, collecting
            // every passing condition into one weighted table; allWeight is the running total.
            int allWeight = 0;
            bool isHitCondCheckTypeFirstHitRecord = false;
            for (; chgAi != null; chgAi = m_BattleEnemyAi.GetNext(chgAi))
            {
                // Each node's temporary weights are cleared, including nodes skipped after a first
                // hit, so the draw below never sees values from an earlier frame.
                chgAi.ClearTempWeight();
                if (isHitCondCheckTypeFirstHitRecord)
                {
                    // 終了.
                    continue;
                }
                // storeAllWeight remembers the total before this node, so a FIRST_HIT_RECORD node
                // can tell whether it registered anything.
                int storeAllWeight = allWeight;
                for (int i = 0; i < chgAi.ConditiionAis.Length; i++)
                {
                    BattleEnemyAiData.ConditionAi conditiionAi = chgAi.ConditiionAis[i];
                    // An entry already holding a cumulative weight this frame is not registered
                    // again.
                    if (conditiionAi.TempRandWeight > 0)
                    {
                        // 条件を満たしたら次へ.
                        continue;
                    }
                    float coolTime = 0.0f;
                    // A positive remaining cooldown, or -1, excludes the entry.
                    if (m_AICoolTime.TryGetValue((int)conditiionAi.Ai, out coolTime))
                    {
                        // クールタイム中...
                        if (coolTime > 0 || coolTime == -1)
                        {
                            continue;
                        }
                    }
					bool isIn = false;
					// The area filter runs before the condition itself. IN_AREA_OFFSET needs the
					// node's check point inside its shape, OUT_AREA_OFFSET needs it outside, and
					// any other value passes.
					switch (conditiionAi.AreaConditiion)
					{
						case BattleDefine.ENEMY_AI_AREA_CONDITION.IN_AREA_OFFSET:
							if(CheckConditionInArea(chgAi))
							{
								isIn = true;
							}
							break;
						case BattleDefine.ENEMY_AI_AREA_CONDITION.OUT_AREA_OFFSET:
							if(!CheckConditionInArea(chgAi))
							{
								isIn = true;
							}
							break;
						default:
							isIn = true;
							break;
					}
					if (!isIn)
					{
						continue;
					}

                    // 確率テーブルに登録.
                    switch (conditiionAi.Conditiion)
                    {
                        case BattleDefine.ENEMY_AI_CONDITION.ENTER_PLAYER_IN_SHAPE:

                            // Passes when any field player's damage body overlaps this node's
                            // shape around its shape target; one player is enough.
                            for (int j = 0; j < SQ_BattleCtrl.Instance.FieldPlayers.Count; j++)
                            {
                                BattlePlayer player = SQ_BattleCtrl.Instance.FieldPlayers[j];
                                int targetSub;
                                Vector3 targetRef = BattleUtili.GetShapeTargetPos(this, chgAi.ShapeTarget, TargetCharacter, out targetSub);
                                Vector3 refPos = player.transform.position;
                                CollisionResult collisionResult = BattleCollisionUtil.CheckInRangeWithPoint(this, refPos, player.DamageBodySize, player.DamageBodyHeight, chgAi.Shape, targetRef, targetRef, targetSub);
                                if (collisionResult.IsHit)
                                {
                                    chgAi.SetTempWeight(conditiionAi, ref allWeight);
                                    break;
                                }
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.MOVE_END:
                            // Passes in three cases. The first is when the AI's end time is set
                            // (not negative) and has been exceeded. The second is when the enemy
                            // is within 0.25 units of the move target. The third, once more than
                            // one frame's time has passed, is when the enemy is blocked. Blocked
                            // means non-orbit or near-axis movement against a front wall while not
                            // escaping, or orbit movement against a corner wall. The time guard
                            // keeps a wall touched at the very start from ending the move at once.
                            Vector3 refTargetMoveEnd = m_MoveTargetPos;
                            Vector3 distToMoveTarget = refTargetMoveEnd - transform.position;
                            if ((m_AiEndTime >= 0 && m_AiTime > m_AiEndTime)
                                || distToMoveTarget.sqrMagnitude < 0.25f * 0.25f
                                || (m_AiTime > SQ_BattleCtrl.Instance.GameDeltTime  // 1フレーム以上経過したら通常判定.
									&& ((isMoveAttack == false || IsAxisesInput) // 移動攻撃じゃないか、4方向
										&& IsFrontWall && m_IsEscapeFromCorner == false // かつ通常wallにあたっているか、脱出中じゃない
										|| (isMoveAttack && IsFrontCornerWall) // または移動攻撃ならcornerにあたっているか
										)
									)
                                )
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.TIME_END:
                            // Unlike MOVE_END, this makes no check for a negative end time, so a
                            // negative MoveEndTime passes on every frame.
                            if (m_AiTime > m_AiEndTime)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.ATTACK_OK:
                            // Passes for a solo enemy, or when anything is subscribed to
                            // OnAttackEnd.
                            if (this.GroupAi == null || OnAttackEnd != null)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.READY_ATTACK_OK:
                            // Needs the enemy inside this node's area and also inside the area of
                            // the attack AI the entry leads to.
                            if (this.GroupAi == null || OnAttackEnd != null)
                            {
                                // 攻撃のRangeに入っているか.
                                bool isReadyAttackRange = CheckConditionInArea(chgAi);
                                // 攻撃可能か
                                BattleEnemyAiData checkAttackOkAi = m_BattleEnemyAi.Get(conditiionAi.Ai);
                                bool isReadyAttackOk = CheckConditionInArea(checkAttackOkAi);
                                if (isReadyAttackRange && isReadyAttackOk)
                                {
                                    chgAi.SetTempWeight(conditiionAi, ref allWeight);
                                }
                            }
                            break;
                        // MOTION_START and MOTION_END are exact opposites: the first passes
                        // outside damage and common motions, the second inside them.
                        case BattleDefine.ENEMY_AI_CONDITION.MOTION_START:
                            // ダメージ中は抜けられない
                            if (IsDamage == false && IsCommon == false)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.MOTION_END:
                            // ダメージ中でなければ、モードが終了
                            if (IsDamage || IsCommon)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.OUT_WAIT_AREA:
                            // 待機エリアから出たら
                            BattleEnemyAiData checkData = m_BattleEnemyAi.Get(BattleDefine.ENEMY_AI.WAIT_START);
                            if (CheckConditionInArea(checkData) == false)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.OUT_AREA:
                            // Areaから出たら.
                            if (CheckConditionInArea(chgAi) == false)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.ON_DAMAGE:
                            if (IsDamage)
                            {
                                // ダメージを受けている.
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.IN_AREA:
                            // エリアに入っていたら.
                            if (CheckConditionInArea(chgAi) == true)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_IN_RANGE_OK:
                            // 攻撃待機開始からの待機追加
                            if (this.GroupAi == null || OnAttackEnd != null)
                            {
                                // 攻撃のRangeに入っているか.
                                if (CheckConditionInArea(chgAi) == true)
                                {
                                    chgAi.SetTempWeight(conditiionAi, ref allWeight);
                                }
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_LAST_ENEMY:
                            // 攻撃待機開始からの待機追加
                            if (CheckLastEnemy())
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.INPUT_WAIT:
                            // 行動待機からの、入力可に入ったら.
                            if(m_BattleChainData != null)
                            {
                                // Passes when the current chain data lists an attack or skill
                                // input among its next conditions.
                                for(int j = 0; j < m_BattleChainData.NextConditionTypes.Length; j++)
                                {
                                    BattleDefine.CONDITION condition = m_BattleChainData.NextConditionTypes[j];
                                    if (condition == BattleDefine.CONDITION.ON_ATTACK
                                        || condition == BattleDefine.CONDITION.ON_SKILL1
                                        || condition == BattleDefine.CONDITION.ON_SKILL2
                                        || condition == BattleDefine.CONDITION.ON_SKILL3
                                        || condition == BattleDefine.CONDITION.ON_SKILL4
                                        || condition == BattleDefine.CONDITION.ON_SKILL5
                                        || condition == BattleDefine.CONDITION.ON_SKILL6
                                        || condition == BattleDefine.CONDITION.ON_SKILL7
                                        || condition == BattleDefine.CONDITION.ON_SKILL8
                                        )
                                    {
                                        chgAi.SetTempWeight(conditiionAi, ref allWeight);
                                    }
                                }
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.ON_STAND:
                            // 待機中は.
                            if(BattleDefine.CHARA_MODE_Extension.IsWait(Mode))
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_NONE_GIMMICK:
                            // ギミックがなければ.
                            if (CheckNoneGimmick())
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
						case BattleDefine.ENEMY_AI_CONDITION.ON_COMMON_MOTION:
							if(IsCommon)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.NO_MOVE_DATA:
							// The two move data conditions split on whether any move data is
							// currently running.
							if(BattleMoveData == null)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.HAVE_MOVE_DATA:
							if(BattleMoveData != null)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.ON_DEAD_TARGET:
							if(isNoneTarget)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.ENTER_BULLET_IN_SHAPE:
							
							// Only bullets aimed at the enemy region that still carry an attack
							// with positive power count; the first one inside the shape is enough.
							for (int j = 0; j < SQ_BattleCtrl.Instance.Bullets.Count; j++)
							{
								BattleBullet bullet = SQ_BattleCtrl.Instance.Bullets[j];

								if ((bullet.TargetRegion & BattleDefine.REGION.ENEMY) != BattleDefine.REGION.ENEMY)
								{
									// 攻撃対象じゃなければ.
									continue;
								}

								// 削除待機時のみダメージ判定が無くなるので、こちらもそれを参照。
								if (bullet.AttackCollider == null || bullet.AttackCollider.AttackData == null || bullet.AttackCollider.AttackData.Power <= 0)
								{
									continue;
								}

								int targetSub;
								Vector3 targetRef = BattleUtili.GetShapeTargetPos(this, chgAi.ShapeTarget, TargetCharacter, out targetSub);
								Vector3 refPos = bullet.transform.position;
								CollisionResult collisionResult = BattleCollisionUtil.CheckInRangeWithPoint(this, refPos, bullet.DamageBodySize, bullet.DamageBodyHeight, chgAi.Shape, targetRef, targetRef, targetSub);
								if (collisionResult.IsHit)
								{
									chgAi.SetTempWeight(conditiionAi, ref allWeight);
									break;
								}
							}
							break;
                        case BattleDefine.ENEMY_AI_CONDITION.ENEMY_IN_MAP:
                            {
                                // MoveArea is a rectangle over x and z, with its y fields holding
                                // the z bounds; the edges count as inside.
                                var mapRect = SQ_BattleCtrl.Instance.Map.MoveArea;
                                var pos = transform.position;
                                
                                if (pos.x >= mapRect.xMin && pos.x <= mapRect.xMax &&
                                    pos.z >= mapRect.yMin && pos.z <= mapRect.yMax)
                                {
                                    chgAi.SetTempWeight(conditiionAi, ref allWeight);
                                }
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.ENEMY_OUT_MAP:
                            
                            {
                                var mapRect = SQ_BattleCtrl.Instance.Map.MoveArea;
                                var pos = transform.position;
                                
                                if (pos.x < mapRect.xMin || pos.x > mapRect.xMax ||
                                    pos.z < mapRect.yMin || pos.z > mapRect.yMax)
                                {
                                    chgAi.SetTempWeight(conditiionAi, ref allWeight);
                                }
                            }
                            break;
						case BattleDefine.ENEMY_AI_CONDITION.TIME_END_WITHOUT_HITSTOP:
                            // Compares against the same m_AiEndTime as TIME_END, but with hit stop
                            // time left out.
                            if (m_AiTimeWithoutHitStop > m_AiEndTime)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);

                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.WAVE_COND_OK:
                            // Passes when any wave of the current map is an event wave that is
                            // ready but not yet active.
                            if(SQ_BattleCtrl.Instance.Map.CurrentMapParam != null)
                            {
                                for (int j = 0; j < SQ_BattleCtrl.Instance.Map.CurrentMapParam.WaveParams.Length; j++)
                                {
                                    var wave = SQ_BattleCtrl.Instance.Map.CurrentMapParam.WaveParams[j];
                                    
                                    if (wave.IsEvent == true && wave.IsActive == false && wave.IsReady == true)
                                    {
                                        chgAi.SetTempWeight(conditiionAi, ref allWeight);
                                        break;
                                    }
                                }
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_0:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_1:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_2:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_3:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_4:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_5:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_6:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_7:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_8:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_9:
                        case BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_10:
							// Rolled only inside this node's area, and only on frames opened by
							// the put-attack timer. The suffix sets the chance in tenths, so
							// PUT_ATTACK_TIME_3 passes on 30 percent of rolls. The float roll
							// includes both 0 and 1, so _10 always passes and _0 needs an exact
							// zero. The subtraction relies on the enum members being consecutive.
							if (CheckConditionInArea(chgAi))
							{
								float randomTime = (conditiionAi.Conditiion - BattleDefine.ENEMY_AI_CONDITION.PUT_ATTACK_TIME_0) / 10.0f;
								if (isPutAi && UnityEngine.Random.Range(0f, 1f) <= randomTime)
								{
									chgAi.SetTempWeight(conditiionAi, ref allWeight);
								}
							}
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_00:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_10:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_20:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_30:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_40:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_50:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_60:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_70:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_80:
                        case BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_90:
							// The threshold is in tenths of HP, so _30 looks for another living
							// enemy at 30 percent HP or less; see FindHealableEnemy.
							float checkHpRateHeal = (conditiionAi.Conditiion - BattleDefine.ENEMY_AI_CONDITION.ANY_HEALABLE_ENEMY_HP_LESS_00) * 0.1f;
							if(FindHealableEnemy(checkHpRateHeal) != null)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_0:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_1:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_2:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_3:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_4:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_5:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_6:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_7:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_8:
                        case BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_9:
                            // Passes when the map's event enemy count is at most the suffix, so _0
                            // needs none left.
                            int maxEventEnemies = conditiionAi.Conditiion - BattleDefine.ENEMY_AI_CONDITION.EVENT_ENEMY_NUM_LESS_THAN_0;
                            if (SQ_BattleCtrl.Instance.Map.EventEnemyNum <= maxEventEnemies)
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.AYAMIKOSHI_NOT_EXIST_MAP_LEFT:
                            // These three pass when the enemy's x lies outside the band 0 to
                            // 0.334, 0.333 to 0.667 or 0.666 to 1 of the map width respectively;
                            // neighbouring bands overlap slightly.
                            if (!CheckInMap(0.0f, 0.334f))
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.AYAMIKOSHI_NOT_EXIST_MAP_CENTER:
                            if (!CheckInMap(0.333f, 0.667f))
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.AYAMIKOSHI_NOT_EXIST_MAP_RIGHT:
                            if (!CheckInMap(0.666f, 1.0f))
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.HIZUMI_METEOR_LV1:
                            // Tied to the map level: level 0 needs HP at most 60 percent, level 1
                            // at most 30 percent.
                            if (SQ_BattleCtrl.Instance.Map.Level == 0 && CheckLessThanHP(60))
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
                        case BattleDefine.ENEMY_AI_CONDITION.HIZUMI_METEOR_LV2:
                            if (SQ_BattleCtrl.Instance.Map.Level == 1 && CheckLessThanHP(30))
                            {
                                chgAi.SetTempWeight(conditiionAi, ref allWeight);
                            }
                            break;
						case BattleDefine.ENEMY_AI_CONDITION.YUMIGARASU_STAY_AIR_0SEC:
							// m_IsStayAir and m_StayTime are updated after this loop, so these
							// checks see the previous frame's values. Each variant also needs a
							// common motion.
							if(IsCommon && m_IsStayAir && m_StayTime >= 0)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.YUMIGARASU_STAY_GROUND_0SEC:
							if(IsCommon && !m_IsStayAir && m_StayTime >= 0)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.YUMIGARASU_STAY_AIR_30SEC:
							if(IsCommon && m_IsStayAir && m_StayTime >= 30)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.YUMIGARASU_STAY_GROUND_15SEC:
							if(IsCommon && !m_IsStayAir && m_StayTime >= 15)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.SUIMEIGYOSHA_ALIVE_FAKE_CLONE:
							// The NOTALIVE variant below is the exact negation of this check.
							if(m_FormationCtrl.IsAliveAnyMember(this))
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.SUIMEIGYOSHA_NOTALIVE_FAKE_CLONE:
							if(!m_FormationCtrl.IsAliveAnyMember(this))
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_00:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_10:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_20:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_30:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_40:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_50:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_60:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_70:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_80:
						case BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_90:
							// The suffix times 10 gives a percentage, so HP_LESS_THAN_30 passes at
							// 30 percent HP or below.
							int checkHp = (conditiionAi.Conditiion - BattleDefine.ENEMY_AI_CONDITION.HP_LESS_THAN_00) * 10;
							if(CheckLessThanHP(checkHp))
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_00_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_10_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_20_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_30_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_40_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_50_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_60_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_70_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_80_SEC:
						case BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_90_SEC:
							// The suffix times 10 gives seconds of map game time, so _20 passes
							// once GameTime reaches 20.
							int elapsed = (conditiionAi.Conditiion - BattleDefine.ENEMY_AI_CONDITION.TIME_ELAPSED_00_SEC) * 10;
							if(CheckElapsedTime(elapsed))
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_00:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_01:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_02:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_03:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_04:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_05:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_06:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_07:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_08:
						case BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_09:
							// Passes when Form is at least the suffix, so _00 and _01 always pass,
							// since Form never goes below 1.
							int formGreater = conditiionAi.Conditiion - BattleDefine.ENEMY_AI_CONDITION.FORM_GREATER_00;
							if(Form >= formGreater)
							{
								chgAi.SetTempWeight(conditiionAi, ref allWeight);
							}
							break;
                    }
					// A FIRST_HIT_RECORD node stops at its first passing condition. Every node
					// after it in the chain is then only cleared, not checked, so the earlier node
					// takes priority.
					if (chgAi.CondCheckType == BattleDefine.COND_CHECK_TYPE.FIRST_HIT_RECORD)
					{
						if(storeAllWeight < allWeight)
						{
							isHitCondCheckTypeFirstHitRecord = true;
							storeAllWeight = allWeight;
							break;
						}
					}
                }
            }
            // When nothing passes, the AI stays unchanged this frame.
            if (allWeight > 0)
            {
                // 重み付けランダム抽選.
                int rand = UnityEngine.Random.Range(0, allWeight);
                // The draw picks the registered entry whose band, from TempRandWeight - Weight up
                // to TempRandWeight, contains rand. With weights 30 then 70 the bands are 0-29 and
                // 30-99, so rand 45 selects the second. The chain is walked in the same order as
                // above.
                chgAi = m_BattleEnemyAiData;
                BattleDefine.ENEMY_AI prevAi = m_Ai;
                bool isExit = false;
                while (chgAi != null && isExit == false)
                {
                    for (int i = 0; i < chgAi.ConditiionAis.Length; i++)
                    {
                        BattleEnemyAiData.ConditionAi conditiionAi = chgAi.ConditiionAis[i];
                        if (conditiionAi.TempRandWeight - conditiionAi.Weight <= rand && rand < conditiionAi.TempRandWeight)
                        {
                            if (TargetCharacter != null)
                            {
                                // 非反転モード以外は次の行動へ移行時に反転.
                                bool isNoTurn = false;
                                // The facing flip is skipped only when the next AI's data exists
                                // and has TurnFlag false.
                                BattleEnemyAiData nextAi = m_BattleEnemyAi.Get(conditiionAi.Ai);
                                if(nextAi != null)
                                {
                                    // 条件移動の次の行動が反転は対象外.
                                    if (nextAi.TurnFlag == false)
                                    {
                                        isNoTurn = true;
                                    }
                                }
                                if (isNoTurn == false)
                                {
                                    Vector3 dir = TargetCharacter.transform.localPosition - transform.localPosition;
                                    // Turns toward the target when it is behind. It also turns
                                    // when the stick points away from the target in x while
                                    // running move data allows turning at any time.
                                    if (MoveSign * dir.x < 0
                                        || (Input.StickInput.x * dir.x < 0     // x方向の入力が逆向き
										&& BattleMoveData != null && BattleMoveData.Return == BattleDefine.RETURN_TYPE.ANY_TIME_MOVE))
                                    {
                                        Input.StickInput = new Vector2(dir.x, dir.z).normalized;
                                    }
                                }
                            }
                            ChangeAI(conditiionAi.Ai);
                            // Leaving an attack or skill wait state notifies OnAttackEnd. This
                            // comes in addition to any call ChangeAI made for WAIT_START or WALK.
                            if (prevAi == BattleDefine.ENEMY_AI.ATTACK_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL2_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL3_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL4_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL5_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL6_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL7_WAIT
                                || prevAi == BattleDefine.ENEMY_AI.SKILL8_WAIT)
                            {
                                if (OnAttackEnd != null)
                                {
                                    OnAttackEnd(this);
                                }
                            }
                            isExit = true;
                            break;
                        }
                    }
                    chgAi = m_BattleEnemyAi.GetNext(chgAi);
                }
            }
		}

        // m_StayTime counts seconds since the enemy last switched between air and ground,
        // restarting from 0 at each switch.
        if (IsAir)
        {
            if (m_IsStayAir == false)
            {
                m_IsStayAir = true;
                m_StayTime = 0;
            }
            else
            {
                m_StayTime += SQ_BattleCtrl.Instance.GameDeltTime;
            }
        }
        else
        {
            if (m_IsStayAir)
            {
                m_IsStayAir = false;
                m_StayTime = 0;
            }
            else
            {
                m_StayTime += SQ_BattleCtrl.Instance.GameDeltTime;
            }
        }

		// 無敵時間切る
        if (DamageReversalSATime > 0)
        {
            // Taking damage ends the super-armor window at once; otherwise it runs down with
            // GameDeltaTime.
            if (IsDamage)
            {
                DamageReversalSATime = 0;
            }
            else
            {
                DamageReversalSATime -= GameDeltaTime;
            }
        }

        // The base update runs after all input for this frame has been written.
        base.Update();
	}

	/// <summary>
	/// Air or ground state and the time spent in it, read by the YUMIGARASU conditions in Update.
	/// </summary>
	bool m_IsStayAir = false;
	float m_StayTime = 0;

	/// <summary>
	/// モード変更.
	/// </summary>
	/// <param name="mode">Mode.</param>
	public override void ModeChange(BattleDefine.CHARA_MODE mode)
	{
		// IsDownMotion is read before base.ModeChange, so it describes the mode being left. A boss
		// changing mode out of a down motion gets 0.5 seconds of super armor through Invalid.
		if (IsDownMotion && IsBossEnemy)
		{
			// ダウン中のBossは一時的に無敵.
			DamageReversalSATime = 0.5f;
		}
		base.ModeChange(mode);
	}

	/// <summary>
	/// アニメーション設定（形態・領域に応じてアニメーション名を差し替える）.
	/// </summary>
	protected override bool SetAnim(SkeletonAnimation anim, string name, BattleEventObjectColor eventObj)
	{
		// Only the main skeleton's animation names are changed; other animations pass through
		// unchanged.
		if (anim == m_Anim)
		{
			if (m_FormPrefix != null && m_FormPrefix.Length > 0)
			{
				// With prefixes {"a", "b"} at Form 2, "attack" becomes "b_attack" if the skeleton
				// has that animation; otherwise the plain name is kept.
				string formName = m_FormPrefix[m_form - 1] + "_" + name;
				if (anim.state.Data.skeletonData.FindAnimation(formName) != null)
				{
					name = formName;
				}
			}
			if (CurrentTerritoryId >= 0 && GroupAi != null)
			{
				// A territory suffix is then appended, giving for example "b_attack_" plus the
				// suffix. It is skipped while appearing and for empty names or "continue". Unlike
				// the form prefix, the suffixed name is not checked for existence.
				if (!IsAppear && !name.IsNullOrNullStringOrEmpty() && name != "continue")
				{
					string suffix = GroupAi.TerritoryCtrl.GetTerritoryAnimeSuffix(CurrentTerritoryId);
					name += string.Format("_{0}", suffix);
				}
			}
		}
		return base.SetAnim(anim, name, eventObj);
	}

	/// <summary>
	/// 攻撃が終わったかチェック.
	/// </summary>
	/// <returns></returns>
	public bool CheckWaitAttackSignal()
	{
		// Reports whether any node in the chain has an attack readiness condition met right now.
		// ATTACK_OK counts here without the group or subscriber check used in Update, and no
		// cooldown or area filter applies.
		if (m_BattleEnemyAiData != null)
		{
			BattleEnemyAiData chgAi = m_BattleEnemyAiData;
			while (chgAi != null)
			{
				for (int i = 0; i < chgAi.ConditiionAis.Length; i++)
				{
					BattleEnemyAiData.ConditionAi conditiionAi = chgAi.ConditiionAis[i];
					if (conditiionAi.Conditiion == BattleDefine.ENEMY_AI_CONDITION.ATTACK_OK)
					{
						return true;
					}
					else if (conditiionAi.Conditiion == BattleDefine.ENEMY_AI_CONDITION.READY_ATTACK_OK && TargetCharacter != null)
					{
						
						// 攻撃のRangeに入っているか.
						bool isReadyAttackRange = CheckConditionInArea(chgAi);
						// 攻撃可能か
						BattleEnemyAiData checkAttackOkAi = m_BattleEnemyAi.Get(conditiionAi.Ai);
						bool isReadyAttackOk = CheckConditionInArea(checkAttackOkAi);
						if (isReadyAttackRange && isReadyAttackOk)
						{
							return true;
						}
					}
					else if (conditiionAi.Conditiion == BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_IN_RANGE_OK && TargetCharacter != null)
					{
						// 攻撃のRangeに入っているか.
						if (CheckConditionInArea(chgAi) == true)
						{
							return true;
						}
					}
					else if (conditiionAi.Conditiion == BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_LAST_ENEMY && TargetCharacter != null)
					{
						
						// 残りの敵が自分だけか.
						if (CheckLastEnemy() == true)
						{
							return true;
						}
					}
					else if (conditiionAi.Conditiion == BattleDefine.ENEMY_AI_CONDITION.READY_TO_ATTACK_NONE_GIMMICK && TargetCharacter != null)
					{
						// ギミックがなければ.
						if (CheckNoneGimmick())
						{
							return true;
						}
					}
				}
				chgAi = m_BattleEnemyAi.GetNext(chgAi);
			}
		}
		return false;
	}

	/// <summary>
	/// 攻撃待ちかどうか.
	/// </summary>
	public bool IsWaitMoveSignal
	{
		get
		{
			if (m_BattleEnemyAiData != null)
			{
				// Only the current node is scanned, not the nodes chained after it.
				for (int i = 0; i < m_BattleEnemyAiData.ConditiionAis.Length; i++)
				{
					BattleEnemyAiData.ConditionAi conditiionAi = m_BattleEnemyAiData.ConditiionAis[i];
					if (conditiionAi.Conditiion == BattleDefine.ENEMY_AI_CONDITION.MOVE_OK)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Reused by SelectWaitMoveAi so each call clears it instead of allocating a new list.
	/// </summary>
	private List<SelectProbability> m_SelectProbabilityList = new List<SelectProbability>();

	/// <summary>
	/// One cumulative band of the MOVE_OK draw. NextWeight is the running total up to and including
	/// this entry, and Value is the AI as an int.
	/// </summary>
	class SelectProbability
	{
		public int NextWeight { get; set; }

		public int Value { get; set; }
	}
 
	/// <summary>
	/// MOVEを確率テーブルから選択します.
	/// </summary>
	public BattleDefine.ENEMY_AI SelectWaitMoveAi()
	{
        if (m_BattleEnemyAiData != null)
        {
			// 抽選対象をリスト化.
			m_SelectProbabilityList.Clear();
			int probabilitySum = 0;	// 抽選数.
			// MOVE_OK weights 2 and 5 give NextWeight 2 and 7. rand is drawn from 0 to 6, so 0-1
			// pick the first and 2-6 the second. With no positive MOVE_OK entries the list stays
			// empty and NON is returned.
			for (int i = 0; i < m_BattleEnemyAiData.ConditiionAis.Length; i++)
			{
				BattleEnemyAiData.ConditionAi conditiionAi = m_BattleEnemyAiData.ConditiionAis[i];
				if (conditiionAi.Weight > 0 && conditiionAi.Conditiion == BattleDefine.ENEMY_AI_CONDITION.MOVE_OK)
				{
					// AIの数値をリストに追加.
					probabilitySum += conditiionAi.Weight;
					m_SelectProbabilityList.Add (new SelectProbability (){ NextWeight = probabilitySum, Value = (int)conditiionAi.Ai });
				}
			}
			// 抽選.
			int rand = UnityEngine.Random.Range(0, probabilitySum);
			// 当選者にAIを返します.
			for(int i = 0; i < m_SelectProbabilityList.Count; i++)
			{
				if(rand < m_SelectProbabilityList[i].NextWeight)
				{
					return (BattleDefine.ENEMY_AI)m_SelectProbabilityList[i].Value;
				}
			}
        }
		return BattleDefine.ENEMY_AI.NON;
	}
	/// <summary>
	/// AIを変更します.
	/// </summary>
	public void ChangeAI(BattleDefine.ENEMY_AI ai)
	{
		// Entering WAIT_START or WALK notifies OnAttackEnd before anything else changes.
		if (ai == BattleDefine.ENEMY_AI.WAIT_START
		    || ai == BattleDefine.ENEMY_AI.WALK)
		{
			if (OnAttackEnd != null)
			{
				OnAttackEnd(this);
			}
		}
		
		// AIを変更する前の条件でターゲットをAI終了で変更
		if (m_BattleEnemyAiData != null)
		{
			// Target conditions marked ON_END_AI are read from the AI being left, before
			// m_BattleEnemyAiData is replaced.
			for (int i = 0; i < m_BattleEnemyAiData.ConditiionTargets.Length; i++)
			{
				BattleEnemyAiData.ConditionTarget condition = m_BattleEnemyAiData.ConditiionTargets[i];
				if ((condition.TargetCond & BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_END_AI) == BattleDefine.ENEMY_AI_TARGET_CONDITION.ON_END_AI)
				{
					// ターンエンドでターゲット更新.
					ChangeTarget(condition.TargetSelectType, condition.Region);
					break;
				}
			}
		}

		m_Ai = ai;
        m_DebugAi = (int)ai;
		m_AiTime = 0.0f;
		m_AiTimeWithoutHitStop = 0.0f;
		// An AI id missing from the table keeps the previous data, while m_Ai still takes the new
		// id.
		BattleEnemyAiData newAiData = m_BattleEnemyAi.Get(m_Ai);
		if (newAiData != null)
		{
			m_BattleEnemyAiData = newAiData;
		}
		m_AiEndTime = m_BattleEnemyAiData.MoveEndTime;

		m_IsEscapeFromCorner = false;

		// クールタイム追加
		if (m_BattleEnemyAiData != null)
		{
			// A CoolTime of -1 is stored as it is and, by the loop in Update, never runs down.
			// Entering the same AI again restarts its cooldown.
			if (m_BattleEnemyAiData.CoolTime > 0 || m_BattleEnemyAiData.CoolTime == -1)
			{
				m_AICoolTime[(int)ai] = m_BattleEnemyAiData.CoolTime;
			}
		}

		// ターゲット位置を決定
		if (m_BattleEnemyAiData != null)
		{
			// The move state and target position are recomputed for the new data.
			m_IsMoveEnd = false; // 次のAIがあるのでリセット.
			ResetTargetPos();
		}

		// ランダム攻撃の開始だったら、ランダムに攻撃を選択する.
		if (ai == BattleDefine.ENEMY_AI.RANDOM_ATTACK_START)
		{
			// ChangeAIRandomAttack calls ChangeAI again with the chosen attack. After it returns,
			// m_BattleEnemyAiData belongs to that attack, and the START loop below runs on it once
			// more.
			ChangeAIRandomAttack();
		}

		// Targetの切り替え条件になければON_TIMEになるまで切り替わらない.
		for(int i=0;i<m_BattleEnemyAiData.ConditiionTargets.Length;i++)
		{
			BattleEnemyAiData.ConditionTarget conditiion = m_BattleEnemyAiData.ConditiionTargets[i];
			if ((conditiion.TargetCond & BattleDefine.ENEMY_AI_TARGET_CONDITION.START) == BattleDefine.ENEMY_AI_TARGET_CONDITION.START)
			{
				// AI開始時にターゲットを切り替える.
				ChangeTarget(conditiion.TargetSelectType, conditiion.Region);
				break;
			}
		}
	}

	/// <summary>
	/// ランダムな攻撃を選択します.
	/// </summary>
	public bool ChangeAIRandomAttack()
	{
		// GetRandomAi receives the RandomAttackCondition list; a NON result leaves the AI
		// unchanged. The return value is true either way.
		BattleDefine.ENEMY_AI selectAi = m_BattleEnemyAiData.GetRandomAi(RandomAttackCondition);
		if (selectAi != BattleDefine.ENEMY_AI.NON)
		{
			ChangeAI(selectAi);
		}
		return true;
	}

	/// <summary>
	/// 攻撃.
	/// </summary>
	/// <returns></returns>
	public bool ChangeAIAttack(BattleDefine.ENEMY_AI ai)
	{
		// Switches directly, with no condition check; the return value is always true.
		ChangeAI(ai);
		return true;
	}

	/// <summary>
	/// 攻撃レンジを取得します.
	/// 仮実装
	/// </summary>
	/// <returns>The attack range.</returns>
	public float GetAttackRange()
	{
		// With no target the fixed value 999 is returned.
		if (TargetCharacter == null)
		{
			return 999.0f;
		}
		// Measures from the enemy to the nearest point of the cached RUN_TO_ATTACK shape around
		// the target.
		BattleShape shape = m_BattleEnemyAiAttackData.Shape;
		Vector3 nearPos	 = BattleCollisionUtil.GetNearPos(transform.position, shape, BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiAttackData.ShapeTarget, TargetCharacter));
		Vector3 dist = nearPos - this.transform.localPosition;
		return dist.magnitude;
	}


	/// <summary>
	/// 条件判定対象の中に入っているかチェックする.
	/// </summary>
	/// <returns><c>true</c>, if condition in area was checked, <c>false</c> otherwise.</returns>
	/// <param name="checkData">Check data.</param>
	private bool CheckConditionInArea(BattleEnemyAiData checkData)
	{
		// Tests a single point, the node's check target with zero size, against the node's shape
		// around its shape target, once per allowed sign; any hit counts.
		var shape = checkData.Shape;
		int sub;
		Vector3 target	= BattleUtili.GetShapeTargetPos(this, checkData.ShapeTarget, TargetCharacter, out sub);
		Vector3 check	= BattleUtili.GetShapeTargetToTargetPos(this, checkData.ShapeCheckTarget, TargetCharacter);
		int[] signList = BattleUtili.GetShapeSign(this, checkData.ShapeSign, checkData.IsWallReverse, shape, sub, target, check);
		for (int i = 0; i < signList.Length; i++)
		{
			// 1つでも対象になっていれば判定を入れる.
			CollisionResult refPoint = BattleCollisionUtil.CheckInRangeWithPoint(this, check, 0.0f, 0.0f, shape, target, target, signList[i]);
			if (refPoint.IsHit)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// マップの指定範囲（X方向の割合）に入っているかチェックする.
	/// </summary>
	/// <param name="startXRate">開始位置の割合.</param>
	/// <param name="endXRate">終了位置の割合.</param>
	private bool CheckInMap(float startXRate, float endXRate)
	{
		// The band is given as fractions of the move area width from its left edge. A width of 30
		// starting at xMin -15 with 0.333 to 0.667 covers x from -5.01 to 5.01, edges included.
		Vector3 standbyOffset = new Vector3(SQ_BattleCtrl.Instance.Map.MoveArea.xMax - SQ_BattleCtrl.Instance.Map.MoveArea.xMin, 0.0f, 0.0f);
		Vector3 standbyStart = standbyOffset * startXRate;
		Vector3 standbyEnd = standbyOffset * endXRate;
		if (SQ_BattleCtrl.Instance.Map.MoveArea.xMin + standbyStart.x <= transform.localPosition.x
		    && transform.localPosition.x <= SQ_BattleCtrl.Instance.Map.MoveArea.xMin + standbyEnd.x)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	///残りの敵が自分だけかどうか
	/// </summary>
	private bool CheckLastEnemy()
	{
		// True when every other enemy in the battle list is dead, including when this enemy is the
		// only entry.
		for (int i = 0; i < SQ_BattleCtrl.Instance.Enemies.Count; i++)
		{
			BattleEnemy enemy = SQ_BattleCtrl.Instance.Enemies[i];
			if (enemy.IsDead == false && enemy != this)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	///ギミックがないかどうか.
	/// </summary>
	private bool CheckNoneGimmick()
	{
		// True when the map holds no enemy gimmicks.
		return (SQ_BattleCtrl.Instance.Map.EnemyGimmicks.Count <= 0);
	}

	/// <summary>
	/// HPが指定％以下か調査します.
	/// </summary>
	/// <returns><c>true</c>, if less than HP was checked, <c>false</c> otherwise.</returns>
	/// <param name="per">Per.</param>
	private bool CheckLessThanHP(int per)
	{
		// per is a percentage, so 60 passes at an HpRate of 0.6 or below.
		float checkRate = per / 100.0f;
		return HpRate <= checkRate;
	}
	
	/// <summary>
	/// 経過時間が指定以上か調査する.
	/// </summary>
	/// <returns><c>true</c>, if elapsed time was checked, <c>false</c> otherwise.</returns>
	/// <param name="sec">Sec.</param>
	private bool CheckElapsedTime(int sec)
	{
		// Compares whole seconds against the map's running game time.
		return (sec <= SQ_BattleCtrl.Instance.Map.GameTime);
	}

	/// <summary>
	/// 敵の中で指定回復割合のあるキャラを探す.
	/// </summary>
	/// <param name="checkHpRate">チェックする際のHP割合.</param>
	private BattleEnemy FindHealableEnemy(float checkHpRate)
	{
		// Returns the closest other living enemy that can be healed and whose HpRate is at or
		// below checkHpRate, or null. Distances are squared, so the starting value of 10000 limits
		// the search to within 100 units.
		float nearDist = 10000.0f;
		BattleEnemy target = null;
		for (int i = 0; i < SQ_BattleCtrl.Instance.Enemies.Count; i++)
		{
			BattleEnemy enemy = SQ_BattleCtrl.Instance.Enemies[i];
			if (enemy == this)
			{
				// 自分は選択しない.
				continue;
			}
			// 死亡している
			if (enemy.IsDead)
			{
				continue;
			}
			if (enemy.Buff.IsBuff(BattleDefine.BUFF_ID.INVALID_HEAL))
			{
				// 回復効かないキャラは、対象としない
				continue;
			}
			if (checkHpRate >= enemy.HpRate)
			{
				// 回復が必要なキャラ.
				float dist = (transform.position - enemy.transform.position).sqrMagnitude;
				if (dist < nearDist)
				{
					// 差が最も近かったら記録
					nearDist = dist;
					target = enemy;
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Homingターゲットの座標が存在するかどうか（可変なら可変移動の判定部分で個別にオーバーライドする）
	/// player:speed_homingで利用中(同様に利用する敵はxmlのskill/effectでこれに従ってAIを入れる)
	/// </summary>
	/// <returns></returns>
	protected override bool HasHomingTargetPos()
	{
		// Enemies with homing offsets in their image data always report a homing position.
		if (m_EnemyImageParam != null && m_EnemyImageParam.m_HomingOffsetXList != null && m_EnemyImageParam.m_HomingOffsetXList.Length > 0)
		{
			return true;
		}
		return base.HasHomingTargetPos();
	}
	
	/// <summary>
	/// speed_homing用、可変ターゲット位置取得
	/// </summary>
	/// <returns></returns>
	public override Vector3 GetHomingTargetPos(Vector3 attackerPos, int sign = 0)
	{
		if (m_EnemyImageParam != null && m_EnemyImageParam.m_HomingOffsetXList != null && m_EnemyImageParam.m_HomingOffsetXList.Length > 0)
		{
			// Each candidate is the enemy position shifted in x by one offset, mirrored by
			// MoveSign. A nonzero sign drops candidates on the opposite side of the attacker, and
			// the nearest remaining one wins, within just under 100 units since 9999 is a squared
			// limit. For example, with offsets {-1, 1}, the enemy at x 0 facing positive and the
			// attacker at x 3, sign +1 drops both and falls back to the base position. Sign -1
			// keeps both and returns x 1.
			float minDist = 9999f;
			int index = -1;

			// HomingTarget一覧から打点に近い位置を狙う（Player打点の場合はXを正反対にしたリストで算出）
			for (int i = 0; i < m_EnemyImageParam.m_HomingOffsetXList.Length; i++)
			{
				Vector3 targetPos = transform.position;
				targetPos.x += m_EnemyImageParam.m_HomingOffsetXList[i] * MoveSign;

				if (sign != 0)
				{
					//向きによって誘導範囲内判定
					if ((targetPos.x - attackerPos.x) * sign < 0f)
					{
						continue;
					}
				}

				float dist = (attackerPos - targetPos).sqrMagnitude;
				if (dist < minDist)
				{
					minDist = dist;
					index = i;
				}
			}

			if (index >= 0)
			{
				Vector3 targetPos = transform.position;
				targetPos.x += m_EnemyImageParam.m_HomingOffsetXList[index] * MoveSign;
				return targetPos;
			}
			else
			{
				//誘導範囲内打点がいない場合は通常敵のホーミング位置
				return base.GetHomingTargetPos(attackerPos, 0);
			}
		}
		return base.GetHomingTargetPos(attackerPos, 0);
	}

	/// <summary>
	/// ターゲット可能かどうか（一定の高さ以上にいる場合はターゲットにしない）.
	/// </summary>
	/// <returns></returns>
	public override bool IsTargetable()
	{
		// Enemies at a height of 2.5 or more cannot be targeted.
		if (transform.position.y >= 2.5f)
		{
			return false;
		}
		return true;
	}
	

	/// <summary>
	/// 目標位置を現在位置から抽選します.
	/// </summary>
	private void ResetTargetPos()
	{
		// Chooses the move target once, when an AI starts; Update refines it every frame only for
		// CURRENT and rotating types.
		switch (m_BattleEnemyAiData.MoveType)
		{
			case BattleDefine.ENEMY_MOVE.NON:
				m_MoveTargetPos = transform.position;
				m_MoveTargetOffsetPos = Vector3.zero;
				break;
			case BattleDefine.ENEMY_MOVE.MOVE_IN_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE_XZ_ONLY:
			case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE_XZ_ONLY:
				BattleShape shape = m_BattleEnemyAiData.Shape;
				int chkMoveTargetSub;
				Vector3 chkMoveTarget = BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiData.ShapeTarget, TargetCharacter, out chkMoveTargetSub);
				Vector3 chkSubTargetPos = BattleUtili.GetShapeTargetToTargetPos(this, m_BattleEnemyAiData.ShapeCheckTarget, TargetCharacter);
				// Heights are zeroed so that sampling and distance comparison happen on the ground
				// plane.
				chkMoveTarget.y = 0.0f;
				chkSubTargetPos.y = 0.0f;
				int[] chkSignList = BattleUtili.GetShapeSign(this, m_BattleEnemyAiData.ShapeSign, m_BattleEnemyAiData.IsWallReverse, shape, chkMoveTargetSub, chkMoveTarget, chkSubTargetPos);
				Vector3 minDistPos = Vector3.zero;
				Vector3 minDistOffsetPos = Vector3.zero;
				float minDist = -1.0f;
				// For each allowed sign, a random point in the shape is drawn up to three times
				// until it is inside the move area and outside walls. After the third miss, the
				// sign is dropped if another sign remains; otherwise the last draw is accepted
				// anyway. The kept point closest to the check target wins. With an empty sign list
				// the target becomes the origin.
				for (int i = 0; i < chkSignList.Length; i++)
				{
					int sign = chkSignList[i];
					Vector3 targetPos;
					Vector3 offsetPos;
					bool isSkip = false;
					int loopCount = 0;
					while (true)
					{
						targetPos = BattleCollisionUtil.GetRandomPos(chkMoveTarget, shape, sign);
						
						if (loopCount == 2 && i + 1 < chkSignList.Length)
						{
							// 複数回移動可能範囲外になる場合は、まだ移動方向があればそちらで抽選し直す.
							offsetPos = Vector3.zero;
							isSkip = true;
							break;
						}

						if (loopCount == 2 || SQ_BattleCtrl.Instance.Map.IsInMoveAreaAndOutWall(targetPos, 0.0f)) //Mapの大きさの関係で回数減らしてます
						{
							offsetPos = targetPos - chkMoveTarget;
							// The offset is stored with its x un-mirrored by the sign, so
							// FindMoveTargetPosByMoveSigns can apply any sign to it later in
							// Update.
							offsetPos.x *= sign;
							break;
						}
						else
						{
							loopCount++;
						}
					}
					if (isSkip)
					{
						continue;
					}
					float checkMinDist = (chkSubTargetPos - targetPos).sqrMagnitude;
					if (minDist < 0 || checkMinDist < minDist)
					{
						minDistPos = targetPos;
						minDistOffsetPos = offsetPos;
						minDist = checkMinDist;
					}
				}
				m_MoveTargetPos = minDistPos;
				m_MoveTargetOffsetPos = minDistOffsetPos;

				// XZ_ONLY types keep the enemy's current height and a flat offset.
				if (m_BattleEnemyAiData.MoveType == BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_SHAPE_XZ_ONLY
				    || m_BattleEnemyAiData.MoveType == BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_SHAPE_XZ_ONLY)
				{
					m_MoveTargetPos.y = transform.position.y;
					m_MoveTargetOffsetPos.y = 0;
				}

				break;
			case BattleDefine.ENEMY_MOVE.MOVE_IN_CENTER_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CENTER_SHAPE:
			case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_CENTER_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_CENTER_SHAPE:
				BattleShape chkShape = m_BattleEnemyAiData.Shape;
				int chkTargetSub;
				Vector3 chkTarget = BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiData.ShapeTarget, TargetCharacter, out chkTargetSub);
				Vector3 chkWPos = BattleUtili.GetShapeTargetToTargetPos(this, m_BattleEnemyAiData.ShapeCheckTarget, TargetCharacter);
				chkTarget.y = 0.0f;
				chkWPos.y = 0.0f;
				int[] chkSigns = BattleUtili.GetShapeSign(this, m_BattleEnemyAiData.ShapeSign, m_BattleEnemyAiData.IsWallReverse, chkShape, chkTargetSub, chkTarget, chkWPos);
				// Centered shapes use the shape's fixed offset, mirrored per sign, and pick the
				// sign closest to the check target.
				m_MoveTargetOffsetPos = chkShape.OffsetPos;
				m_MoveTargetPos = FindMoveTargetPosByMoveSigns(chkTarget, chkWPos, chkSigns, m_MoveTargetOffsetPos);
				break;
			case BattleDefine.ENEMY_MOVE.MOVE_TO_PLAYER:
			case BattleDefine.ENEMY_MOVE.MOVE_TO_CURRENT_PLAYER:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_TO_PLAYER:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_TO_CURRENT_PLAYER:
			case BattleDefine.ENEMY_MOVE.MOVE_IN_CENTER_W_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CENTER_W_SHAPE:
			case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_CENTER_W_SHAPE:
			case BattleDefine.ENEMY_MOVE.ROT_MOVE_IN_CURRENT_CENTER_W_SHAPE:
				if (TargetCharacter != null)
				{
					// Heads for the nearest point of the shape around the target, at ground
					// height. With no target, the previous move target stays.
					BattleShape playerShape = m_BattleEnemyAiData.Shape;
					m_MoveTargetPos = BattleCollisionUtil.GetNearPos(transform.position, playerShape, BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiData.ShapeTarget, TargetCharacter));
					m_MoveTargetPos.y = 0.0f;
				}
				break;
			case BattleDefine.ENEMY_MOVE.MOVE_IN_SHAPE_Z_ONLY:
			case BattleDefine.ENEMY_MOVE.MOVE_IN_CURRENT_SHAPE_Z_ONLY:
				{
					BattleShape chkShapeZ = m_BattleEnemyAiData.Shape;
					int subZ;
					Vector3 standby = BattleUtili.GetShapeTargetPos(this, m_BattleEnemyAiData.ShapeTarget, TargetCharacter, out subZ);
					Vector3 standbyWProj = BattleUtili.GetShapeTargetToTargetPos(this, m_BattleEnemyAiData.ShapeCheckTarget, TargetCharacter);
					standby.y = 0.0f;
					standbyWProj.y = 0.0f;
					int[] chkSignsZ = BattleUtili.GetShapeSign(this, m_BattleEnemyAiData.ShapeSign, m_BattleEnemyAiData.IsWallReverse, chkShapeZ, subZ, standby, standbyWProj);
					Vector3 movePos = FindMoveTargetPosByMoveSigns(standby, standbyWProj, chkSignsZ, m_MoveTargetOffsetPos);
					// Only depth is chosen, since x stays at the enemy's current x.
					// m_MoveTargetOffsetPos here is whatever the previous AI left in it.
					movePos.x = transform.position.x;
					m_MoveTargetPos = movePos;
				}
				break;
			case BattleDefine.ENEMY_MOVE.MOVE_TO_TARGET_Z:
				// Sets a unit z direction toward the target, or none without a target; Update
				// moves along it and flips it at walls. Equal z gives -1.
				if (TargetCharacter == null)
				{
					m_FixedMoveDir = new Vector3(0f, 0f, 0f);
				}
				else
				{
					if (transform.position.z < TargetCharacter.transform.position.z)
					{
						m_FixedMoveDir = new Vector3(0f, 0f, 1f);
					}
					else
					{
						m_FixedMoveDir = new Vector3(0f, 0f, -1f);
					}
				}
				break;
		}

		// The NavMesh destination is refreshed after every case, including cases that leave the
		// target unchanged.
		if (m_NavMesh != null)
		{
			m_NavMesh.ResetDestination(m_MoveTargetPos);
		}
	}

	/// <summary>
	/// 移動方向に合わせて最も近い移動目標位置を計算します.
	/// </summary>
	/// <param name="centerPos">Center position.</param>
	/// <param name="targetPos">Target position.</param>
	/// <param name="moveSigns">Move signs.</param>
	/// <param name="moveTargetOffsetPos">Move target offset position.</param>
	private Vector3 FindMoveTargetPosByMoveSigns(Vector3 centerPos, Vector3 targetPos, int[] moveSigns, Vector3 moveTargetOffsetPos)
	{
		// Each candidate is centerPos plus the offset with its x mirrored by one sign, and the one
		// nearest targetPos is chosen. For example, offset (2, 0, 1), signs {1, -1}, center at the
		// origin and targetPos (-3, 0, 0) give (2, 0, 1) at squared distance 26 and (-2, 0, 1) at
		// 2, so the second wins. Ties keep the earlier sign, and an empty sign list gives the zero
		// vector.
		Vector3 selectPos = Vector3.zero;
		float minDist = -1.0f;
		for (int i = 0; i < moveSigns.Length; i++)
		{
			Vector3 moveOffsetPos = moveTargetOffsetPos;
			moveOffsetPos.x *= moveSigns[i];
			Vector3 checkPos = centerPos + moveOffsetPos;
			float checkMinDist = (targetPos - checkPos).sqrMagnitude;
			if (minDist < 0 || checkMinDist < minDist)
			{
				selectPos = checkPos;
				minDist = checkMinDist;
			}
		}
		return selectPos;
	}

	/// <summary>
	/// 目標の近くで自身がマップの隅にいるか確認する
	/// </summary>
	/// <returns></returns>
	private bool IsCornered(Vector3 targetPos)
	{
		// Cornered means within 1 unit of the orbit center and, at the same time, within 1 unit of
		// both an x edge and a z edge of the move area.
		if ((targetPos - transform.position).sqrMagnitude < 1.0f * 1.0f)
		{
			Rect mapRect = SQ_BattleCtrl.Instance.Map.MoveArea;

			if (transform.position.x - 1.0f <= mapRect.xMin || transform.position.x + 1.0f >= mapRect.xMax)
			{
				if (transform.position.z - 1.0f <= mapRect.yMin || transform.position.z + 1.0f >= mapRect.yMax)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// ターゲットを変更します.
	/// </summary>
	private void ChangeTarget(BattleDefine.ENEMY_AI_TARGET targetType, BattleDefine.REGION region)
	{
		// NON means the data gave no region, so AiTargetRegion is used.
		if (region == BattleDefine.REGION.NON)
		{
			//未入力の場合は敵AIの対象領域で上書き.
			region = this.AiTargetRegion;
		}
		// The target and the ON_TIME timer are cleared first, so an unknown type leaves no target;
		// Update then picks the nearest valid character on the next frame.
		TargetCharacter = null;
		m_AiTargetTime = 0;
		switch (targetType)
		{
			case BattleDefine.ENEMY_AI_TARGET.NON:
			default:
				TargetCharacter = null;
				break;
			case BattleDefine.ENEMY_AI_TARGET.RANDOM:
				// Each scorer below returns true when a candidate should replace the best so far,
				// and writes that candidate's value into score.
				TargetCharacter = BattleUtili.FindTarget_Old(region, DamageRandom);
				break;
			case BattleDefine.ENEMY_AI_TARGET.HIGH_RANGE:
				TargetCharacter = BattleUtili.FindTarget_Old(region, DamageHighRange);
				break;
			case BattleDefine.ENEMY_AI_TARGET.LOW_RANGE:
				TargetCharacter = BattleUtili.FindTarget_Old(region, DamageLowRange);
				break;
			case BattleDefine.ENEMY_AI_TARGET.HIGH_HP:
				TargetCharacter
					= BattleUtili.FindTarget_Old(region, DamageHighHp);
				break;
			case BattleDefine.ENEMY_AI_TARGET.LOW_HP:
				TargetCharacter
					= BattleUtili.FindTarget_Old(region, DamageLowHp);
				break;
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_00:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_10:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_20:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_30:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_40:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_50:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_60:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_70:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_80:
			case BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_90:
				// The threshold is in tenths of HP, and the target is another enemy found by
				// FindHealableEnemy, whatever region was passed.
				float checkHpRate = (targetType - BattleDefine.ENEMY_AI_TARGET.ANY_HEALABLE_ENEMY_HP_LESS_00) * 0.1f;
				TargetCharacter = FindHealableEnemy(checkHpRate);
				break;
		}
	}

	/// <summary>
	/// ターゲットの有効性.
	/// </summary>
	/// <returns><c>true</c>, if target enable was checked, <c>false</c> otherwise.</returns>
	/// <param name="charaBase">Chara base.</param>
	private bool CheckTargetEnable(BattleCharacterBase charaBase)
	{
		// Dead characters and those immune to melee are never chosen, whatever the scoring.
		if(charaBase.IsDead)
		{
			return false;
		}
		if (charaBase.Buff != null && charaBase.Buff.IsBuff(BattleDefine.BUFF_ID.INVALID_MELEE))
		{
			// 近接攻撃されないキャラは、そもそも対象にしない
			return false;
		}
		return true;
	}

	/// <summary>
	/// ランダムでターゲットを探します.
	/// </summary>
	/// <returns><c>true</c>, if Damage was Rand, <c>false</c> otherwise.</returns>
	/// <param name="charaBase">Chara base.</param>
	/// <param name="score">Score.</param>
	private bool DamageRandom(BattleCharacterBase charaBase, ref float score, BattleCharacterBase currentTarget)
	{
		if (CheckTargetEnable(charaBase) == false)
		{
			return false;
		}
		// A candidate is kept when its random roll from 0 to 10000 does not exceed the current
		// score, so the smallest roll wins.
		float itemScore =  Random.Range(0, 10000.0f);
		if(itemScore > score)
		{
			return false;
		}
		score = itemScore;
		return true;
	}
	
	/// <summary>
	/// 距離でターゲットを探します.
	/// </summary>
	/// <returns><c>true</c>, if Damage was Rand, <c>false</c> otherwise.</returns>
	/// <param name="charaBase">Chara base.</param>
	/// <param name="score">Score.</param>
	private bool DamageHighRange(BattleCharacterBase charaBase, ref float score, BattleCharacterBase currentTarget)
	{
		if (CheckTargetEnable(charaBase) == false)
		{
			return false;
		}
		// Squared distance is used, which orders candidates the same way as true distance.
		Vector3 dist = charaBase.transform.position - transform.position;
		float itemScore = dist.sqrMagnitude;
		// This keeps the higher squared distance, the opposite of DamageLowRange.
		if(itemScore < score)
		{
			return false;
		}
		score = itemScore;
		return true;
	}
	
	/// <summary>
	/// 最も近いターゲットを探します.
	/// </summary>
	/// <returns><c>true</c>, if Damage was Rand, <c>false</c> otherwise.</returns>
	/// <param name="charaBase">Chara base.</param>
	/// <param name="score">Score.</param>
	private bool DamageLowRange(BattleCharacterBase charaBase, ref float score, BattleCharacterBase currentTarget)
	{
		if (CheckTargetEnable(charaBase) == false)
		{
			return false;
		}
		Vector3 dist = charaBase.transform.position - transform.position;
		float itemScore = dist.sqrMagnitude;
		// A score of zero or below is treated as unset, so the first valid candidate is always
		// taken. After that closer candidates win, with ties going to the later one.
		if(score > 0 && itemScore > score)
		{
			return false;
		}
		score = itemScore;
		return true;
	}

	/// <summary>
	/// 高い体力のキャラへ攻撃する.
	/// </summary>
	/// <param name="charaBase">Chara base.</param>
	/// <param name="score">Score.</param>
	private bool DamageHighHp(BattleCharacterBase charaBase, ref float score, BattleCharacterBase currentTarget)
	{
		if (CheckTargetEnable(charaBase) == false)
		{
			return false;
		}
		// Keeps the highest current HP; equal HP lets the later candidate win.
		float itemScore = charaBase.Hp;
		if(itemScore < score)
		{
			return false;
		}
		score = itemScore;
		return true;
	}
	
	/// <summary>
	/// 低い体力のキャラへ攻撃する.
	/// </summary>
	/// <param name="charaBase">Chara base.</param>
	/// <param name="score">Score.</param>
	private bool DamageLowHp(BattleCharacterBase charaBase, ref float score, BattleCharacterBase currentTarget)
	{
		if (CheckTargetEnable(charaBase) == false)
		{
			return false;
		}
		float itemScore = charaBase.Hp;
		// Uses the same unset rule as DamageLowRange, so a score of 0 never blocks a candidate,
		// and the lowest HP wins.
		if( score > 0 && itemScore > score)
		{
			return false;
		}
		score = itemScore;
		return true;
	}

	/// <summary>
	/// ダメージを受けます.
	/// </summary>
	/// <param name="arg">Damage arg.</param>
	public override BattleDamageUtili.DamageResult Damage( BattleCharacterBase.DamageArg arg )
	{
        // The hit is credited to the root of the attacker's parent chain.
        m_LastDamageTarget = arg.Attacker;

		if (m_LastDamageTarget != null)
		{
			m_LastDamageTarget = m_LastDamageTarget.RootParent;
		}

		// While fake clones are alive, any hit that carries a damage mode or is not marked
		// no-damage removes all of them before the damage itself is applied.
		if (m_FormationCtrl.IsAliveAnyMember(this))
		{
			// ダメージを受ける行動を起こしたら消す。ただし状態異常のみのスキルは分離必要.
			if(arg.AttackData != null)
			{
				if (arg.AttackData.DamageMode != 0 || !arg.AttackData.IsNoDamage)
				{
					DestroyAllFakeClones();
				}
			}

		}
		BattleDamageUtili.DamageResult result = base.Damage (arg);

		return result;
	}
	
	/// <summary>
	/// 陣形開始時.
	/// </summary>
	/// <param name="memberId"></param>
	public void OnStartFormation(int memberId)
	{
		// Starts a formation and records this enemy as the given member.
		m_FormationCtrl.StartFormation();
		m_FormationCtrl.SetFormationMember(memberId, this);
		// BossエネミーのHPバーが残る場合があるので、フォーメーション時には強制削除
		BattleUiMiniHp.Close();
	}

	/// <summary>
	/// 偽クローンを生成した時
	/// </summary>
	public void OnCreateFakeClone(BattleCharacterBase chara)
	{
		// The member slot comes from the clone's mode number with integer division, so mode 8201
		// gives (8201 - 8000) / 100 = 2.
		int memberId = ((int)chara.Mode - 8000) / 100;
		m_FormationCtrl.SetFormationMember(memberId, chara);
		chara.IsFakeClone = true;
	}


	/// <summary>
	/// 偽装クローンと同時に行動をする
	/// </summary>
	public void ModeChangeToFakeClone(int mode, float time)
	{

		// With live clones, the mode change is spread across the formation members over time;
		// otherwise only this enemy changes mode, at once.
		if (m_FormationCtrl.IsAliveAnyMember(this))
		{
			StartCoroutine(CoFakeCloneControl(mode, time));
		}
		else
		{
			ModeChange((BattleDefine.CHARA_MODE)mode);
		}
	}

	/// <summary>
	/// タイミングを時間差で変えて行動をする
	/// </summary>
	/// <param name="mode">モード</param>
	/// <param name="time">調整するタイミングの時間差</param>
	/// <returns>コルーチンで使用する</returns>
	private IEnumerator CoFakeCloneControl(int mode, float time)
	{
		WaitForSeconds waitTime = new WaitForSeconds(time);
		// The four slots 0 to 3 are reordered by the Shuffle extension. Each present member
		// changes to the given mode plus its own AnimDirModeOffset, with a pause of time after
		// each change except the last. Empty slots add no pause, so time 0.3 with four members
		// spreads the changes over 0.9 seconds.
		int[] order = new int[] { 0, 1, 2, 3 };
		order.Shuffle<int>();

		BattleCharacterBase member = m_FormationCtrl.GetFormationMember(order[0]);
		if (member != null)
		{
			member.ModeChange((BattleDefine.CHARA_MODE)mode + (int)member.AnimDirModeOffset);
			yield return waitTime;
		}

		member = m_FormationCtrl.GetFormationMember(order[1]);
		if (member != null)
		{
			member.ModeChange((BattleDefine.CHARA_MODE)mode + (int)member.AnimDirModeOffset);
			yield return waitTime;
		}

		member = m_FormationCtrl.GetFormationMember(order[2]);
		if (member != null)
		{
			member.ModeChange((BattleDefine.CHARA_MODE)mode + (int)member.AnimDirModeOffset);
			yield return waitTime;
		}

		member = m_FormationCtrl.GetFormationMember(order[3]);
		if (member != null)
		{
			member.ModeChange((BattleDefine.CHARA_MODE)mode + (int)member.AnimDirModeOffset);
		}

		yield break;
	}
	public bool IsCommonFakeClones()
	{
		return m_FormationCtrl.IsCommonAllMember(this);
	}

	/// <summary>
	/// クローン消去.
	/// </summary>
	private void DestroyAllFakeClones()
	{
		// Every member other than this enemy goes to DEAD_FLY; this enemy itself is left
		// untouched.
		List<BattleCharacterBase> members = m_FormationCtrl.GetFormationMembers();
		for (int i = 0; i < members.Count; ++i)
		{
			if (members[i] != null && members[i] != this)
			{
				members[i].ModeChange(BattleDefine.CHARA_MODE.DEAD_FLY);
                members[i].SetNoGameTimeScale(BattleCharacterBase.NO_TIME_SCALE_TYPE.DAMAGE);
            }
		}
	}

	/// <summary>
	/// ダメージ更新.
	/// </summary>
	/// <param name="time"></param>
	protected override void UpdateDamageTime(float time)
	{
		// Comparing damage time before and after the base update catches the frame on which a
		// boss's damage state ends, and that frame grants 0.5 seconds of super armor through
		// DamageReversalSATime.
		float oldTime = DamageTotalTime;
		base.UpdateDamageTime(time);

		// ダメージ終了時の無敵判定発動.
		if (oldTime > 0 && DamageTotalTime <= 0 && IsBossEnemy)
		{
            DamageReversalSATime = 0.5f;
        }
	}

    /// <summary>
    /// 移動データ開始時の処理
    /// </summary>
    /// <param name="newMoveData"></param>
    /// <param name="hasPrevMoveTime"></param>
    protected override void StartMoveData(BattleMoveData newMoveData, bool hasPrevMoveTime)
    {
        if (newMoveData != null)
        {
            // A warp move asks the group's territory control for a new territory, and the returned
            // position becomes the move target before the base class starts the move.
            if (newMoveData.MoveType == BattleDefine.BattleMoveType.ENEMY_WARP_POS
                && GroupAi != null )
            {
                // 移動先の領域を要求
                m_MoveTargetPos = GroupAi.TerritoryCtrl.RequestNewTerritory(this.UnitId, CurrentTerritoryId);
            }
        }
        base.StartMoveData(newMoveData, hasPrevMoveTime);
    }

    /// <summary>
    /// 移動データ終了時の処理
    /// </summary>
    /// <param name="oldMoveData"></param>
    /// <param name="isTimeOut"></param>
    /// <returns></returns>
    protected override bool EndMoveData(BattleMoveData oldMoveData, bool isTimeOut)
    {
        if (oldMoveData != null)
        {
            // When a warp move ends, the territory id becomes the one the territory control
            // reports, so SetAnim and OnDeadEnd use the new territory.
            if (oldMoveData.MoveType == BattleDefine.BattleMoveType.ENEMY_WARP_POS
                && this.GroupAi != null )
            {
                CurrentTerritoryId = GroupAi.TerritoryCtrl.OnFinishedMoveToTerritory(this.UnitId);
            }
        }
        return base.EndMoveData(oldMoveData, isTimeOut);
    }

	/// <summary>
	/// Dropアイテムを出現させる
	/// </summary>
	protected override void OnDead()
	{
		// Drops spawn once per placement, because m_AppearedFlg is set afterwards and a placement
		// whose drops already appeared gives none. Each item's draw angle is 0.2 more than the
		// previous one, so three drops get 0, 0.2 and 0.4.
		if (m_EnemyParam != null
		 && m_EnemyParam.ResultDropRarity != null
		 && !m_EnemyParam.m_AppearedFlg)
		{
			float drawAngle = 0f;
			for (int i = 0; i < m_EnemyParam.ResultDropRarity.Count; i++)
			{
				DropVO itemvo = m_EnemyParam.ResultDropRarity[i];
				var drop = SQ_BattleCtrl.Instance.EffectManager.GetInstance("Drop") as BattleEffectItemDrop;
				drop.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
				drop.Init(itemvo, transform.position, drawAngle, null);
				drawAngle += 0.2f;
			}

			m_EnemyParam.m_AppearedFlg = true;
		}
		base.OnDead();
	}

}
