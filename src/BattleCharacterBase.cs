/*
 * Holds the shared state of a battle character as a Unity component: its current mode, network
 * role, buffs, status, facing, wall contacts, damage bookkeeping, effects, bullets and throw
 * links. Most members are fields plus read-only properties derived from them on each read. The
 * mode m_Mode is classified either by named values or by casting it to int and testing ranges.
 * CharacterType, together with whether this client is the co-op master, decides whether the
 * character can be hit, whether it takes input and whether it is invulnerable. Many properties
 * read SQ_BattleCtrl.Instance, m_BattleMaster, m_Status or m_Input without null checks, so those
 * must be set before such properties are read.
 */
using UnityEngine;
using BattleDefine;
using System.Collections.Generic;
using System;

/// <summary>
/// キャラクター基底
/// </summary>
public partial class BattleCharacterBase : MonoBehaviour {

	/// <summary>
	/// Role type read by IsAttackEnable, Invalid, IsThroughCommon and the Input*Enable gates.
	/// Changing it at runtime, as SetNpc does, changes all of their results at once.
	/// </summary>
	public CHARACTER_TYPE CharacterType { get ;set ;}

    /// <summary>
    /// NPCにする。
    /// </summary>
    public void SetNpc()
    {
        // Only a PHOTON_PLAYER is converted, and any other type is left as it is, so a repeated
        // call has no effect. After the switch the character follows the PHOTON_NPC rules, which
        // depend on whether this client is the master.
        if(CharacterType == CHARACTER_TYPE.PHOTON_PLAYER)
        {
            CharacterType = CHARACTER_TYPE.PHOTON_NPC;
        }
    }

    /// <summary>
    /// コンディション用のギミック
    /// </summary>
    public bool IsBattleConditionGimmick { get; set; }

    /// <summary>
    /// フェイクで作ったクローンの場合。
    /// これを見ることで、ボスゲージが消されたりします。
    /// </summary>
    public bool IsFakeClone { get; set; }

    /// <summary>
    /// 領域
    /// </summary>
    public virtual BattleDefine.REGION Region { get; private set; }

	/// <summary>
	/// 現在のモード
	/// </summary>
	[SerializeField]
	protected BattleDefine.CHARA_MODE m_Mode;
	/// <summary>
	/// Read-only view of the serialized mode. The Is* properties below test it either against named
	/// values or as an int range such as [10010, 20000).
	/// </summary>
	public BattleDefine.CHARA_MODE Mode { get { return m_Mode; } }

    /// <summary>
    /// アーマーを無しにするかどうか
    /// </summary>
    public virtual bool IsNoArmor {
		get {
			// True in any listed knockback or bound mode, in any blow-damage or thrown mode, or
			// when a damage mode coincides with being airborne. When evaluation reaches the IsAir
			// term, it also evaluates the whole Invalid chain.
			return
				m_Mode == BattleDefine.CHARA_MODE.AIR_DAMAGE || 
				m_Mode.IsBlowDamage() || 
				m_Mode == BattleDefine.CHARA_MODE.SIDE_BLOW_END || 
                m_Mode == BattleDefine.CHARA_MODE.UPPER_DAMAGE_UNLIMIT ||
                m_Mode == BattleDefine.CHARA_MODE.UPPER_DAMAGE_HANABI ||
                m_Mode == BattleDefine.CHARA_MODE.SIDE_BOUND ||
                m_Mode == BattleDefine.CHARA_MODE.TOP_BOUND ||
                (IsDamage && IsAir) ||
                m_Mode.IsThrown();
		}
	}

	/// <summary>
	/// デバッグ用
	/// </summary>
	[SerializeField]
	int m_DebugMode = 0;
	protected BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// モードの開始時からの時間計測
	/// </summary>
	[SerializeField]
	protected float m_ModeTime = 0;

	[SerializeField]
	protected Collider m_BodyCollider = null;
	/// <summary>
	/// Public view of the body collider. Only this class and its subclasses can assign it.
	/// </summary>
	public BattleBodyCollider BodyCollider { get; protected set; }

	/// <summary>
	/// 攻撃判定を発生させる、コライダー
	/// </summary>
	[SerializeField]
	BattleAttackCollider m_AttackCollider = null;            
	public BattleAttackCollider AttackCollider { get { return m_AttackCollider; } }

    /// <summary>
    /// 攻撃を受けられる状態かどうか
    /// </summary>
    public bool IsAttackEnable
    {
        // False on every client for PHOTON_PLAYER and PHOTON_BULLET. A PHOTON_NPC is hittable only
        // when this client is the master, and every other type returns true whatever the master
        // status.
        get { return CharacterType != CHARACTER_TYPE.PHOTON_PLAYER && CharacterType != CHARACTER_TYPE.PHOTON_BULLET && (CharacterType != CHARACTER_TYPE.PHOTON_NPC || SVO.battle_coop_party.IsMasterClient); }
    }


    /// <summary>
    /// 影のObj
    /// </summary>
    [SerializeField]
	protected GameObject m_Shadow = null;

	/// <summary>
	/// 連携の基準時間
	/// </summary>
	float m_ChainStartTime = 0;	// 連携開始時間

	/// <summary>
	/// 連携モード（ボタン押下しっぱ可能）か
	/// </summary>
	bool m_ChainEnable = false;	// 連携の組めるタイミングか

	/// <summary>
	/// ランダム設定テーブル
	/// </summary>
	protected int[] m_RandomTable = new int[16];
	protected float m_ChainDataRandom;	// ランダムタイミング演出

	/// <summary>
	/// 移動開始時間
	/// </summary>
	protected float m_MoveStartTime;

    /// <summary>
    /// 使っているエリア
    /// </summary>
    private int m_UsedAreaNo = -1;

    /// <summary>
    /// アニメーションの親
    /// </summary>
    [SerializeField]
	protected Transform m_AnimParent = null;
	public Transform AnimParent {
		get {
			return m_AnimParent;
		}
	}

	/// <summary>
	/// アニメ色
	/// </summary>
	protected BattleEventObjectColor[] m_AnimColor = null;

	/// <summary>
	/// spine アニメ
	/// </summary>
	[SerializeField]
	protected SkeletonAnimation m_Anim = null;
	public SkeletonAnimation Anim {
		get {
			return m_Anim;
		}
	}

	/// <summary>
	/// エフェクト用Spine
	/// </summary>
	[SerializeField]
	protected SkeletonAnimation m_EffectAnim = null;
	public SkeletonAnimation EffectAnim {
		get {
			return m_EffectAnim;
		}
	}

	/// <summary>
	/// spine 制御
	/// </summary>
	protected BattleBillboard m_AnimEventObject;
	public BattleBillboard AnimEventObject {
		get {
			return m_AnimEventObject;
		}
	}

	/// <summary>
	/// spine 制御
	/// </summary>
	protected BattleBillboard m_EffectAnimEventObject;

	public BattleEventObjectColor AnimEventObjectColor {
		get {
			// Returns the first color controller, or null while the array is unassigned. A
			// non-null array is expected to hold at least one element.
			return m_AnimColor != null ? m_AnimColor[0] : null;
		}
	}

	/// <summary>
	/// Material制御
	/// </summary>
	protected BattleEventObjectShader m_AnimShader;
	public BattleEventObjectShader AnimShader {
		get {
			return m_AnimShader;
		}
	}

	/// <summary>
	/// エフェクトのパーティクル
	/// </summary>
	protected ParticleSystem[] m_EffectParticles = null;

	/// <summary>
	/// ビルボードを有効にする
	/// </summary>
	protected bool m_IsBillBoard = true;

	/// <summary>
	/// エフェクトスプライトのビルボードを有効にする
	/// </summary>
	protected bool m_IsEffectBillBoard = true;

	/// <summary>
	/// 子のエフェクトを時間スケールに合わせる
	/// </summary>
	[SerializeField]
	bool m_IsChildEffectSyncTimeScale = true;

	/// <summary>
	/// 入力
	/// </summary>
	protected IBattleInput m_Input;

	/// <summary>
	/// 汎用のマスターデータ保持
	/// </summary>
	protected BattleMasterData m_BattleMaster;

	/// <summary>
	/// モーションのマスターデータ
	/// </summary>
	protected BattleMotionData m_BattleMotionData;

	/// <summary>
	/// チェインのマスターデータ
	/// </summary>
	protected BattleChainData m_BattleChainData;

	/// <summary>
	/// 攻撃のマスターデータ
	/// </summary>
	protected BattleAttackData m_BattleAttackData;

	/// <summary>
	/// 色変化のマスターデータ
	/// </summary>
	protected BattleColorData m_BattleColorData;

	/// <summary>
	/// SEのマスターデータ
	/// </summary>
	protected BattleSeData m_BattleSeData;

	/// <summary>
	/// 現在のオーラスキル
	/// </summary>
	protected BattleSkill m_BattleSkill;
	public BattleSkill BattleSkill {
		get {
			return m_BattleSkill;
		}
	}

	/// <summary>
	/// 左向きか
	/// </summary>
	protected bool m_IsLeft = false;

	public virtual bool IsLeft {
		get {
			return m_IsLeft;
		}
		set {
			m_IsLeft = value;
            // Mirrors the transform on X, using -1 when facing left. Y and Z scale are reset to 1
            // on every assignment, so any other scale on this transform is overwritten.
            transform.localScale = new Vector3(m_IsLeft ? -1 : 1, 1, 1);

            // スキンを変更する
            if( SQ_BattleCtrl.Instance != null)
            {
                // Skins are switched only while a battle controller exists; otherwise only the
                // scale flip happens. Each skeleton is handled on its own and is skipped when it
                // is unassigned.
                if (m_Anim != null)
                {
                    SetAnimSkin(m_Anim, m_IsLeft ? "left" : "right");
                }
                if (m_EffectAnim != null)
                {
                    SetAnimSkin(m_EffectAnim, m_IsLeft ? "left" : "right");
                }
            }
		}
	}

	/// <summary>
	/// X側の移動方向
	/// </summary>
	public int MoveSign {
		get {
			// Gives -1 when facing left and 1 otherwise, matching the localScale flip applied in
			// IsLeft.
			return m_IsLeft ? -1 : 1;
		}
	}

	/// <summary>
	/// Z側の移動方向
	/// </summary>
	public int ZSign {
		get {
			// Constant 1: unlike MoveSign, the Z sign does not depend on facing.
			return 1;
		}
	}

	/// <summary>
	/// 外周の壁を通り抜ける
	/// </summary>
    public bool IsOuterWallThrough
    {
        get {
            // A flag in the current move data can force pass-through. Without move data, or
            // without the flag, the result comes from the shared rules in IsThroughCommon.
            if (BattleMoveData != null && BattleMoveData.IsOuterWallThrough)
            {
                return true;
            }
            return IsThroughCommon; 
        }
    }

	/// <summary>
	/// 地面を通り抜ける
	/// </summary>
    public bool IsGroundThrough
    {
        get { 
            if(BattleMoveData != null && BattleMoveData.IsGroundThrough){
                return true;
            }
            return IsThroughCommon;
        }
    }

    /// <summary>
    /// 外周の壁判定にキャラの大きさを含める
    /// </summary>
    public bool IsOuterWallHitWithBodySize
    {
        get { 
            // Unlike the pass-through checks, this has no IsThroughCommon fallback: without move
            // data or its flag the result is false.
            if(BattleMoveData != null && BattleMoveData.IsOuterWallHitWithBodySize){
                return true;
            }
            return false;
        }
    }

	/// <summary>
	/// 壁に当たらない
	/// </summary>
	public bool IsWallThrough
	{
        get { 
            if(BattleMoveData != null && BattleMoveData.IsWallThrough){
                return true;
            }
            return IsThroughCommon; 
        }
    }
    /// <summary>
    /// 共通の通り抜け条件
    /// </summary>
    private bool IsThroughCommon{
        get{
            // Lets a dead character that is already outside the map's move area pass through.
            // Because && short-circuits, SQ_BattleCtrl.Instance.Map is dereferenced only when
            // IsDead is true.
            if(IsDead && SQ_BattleCtrl.Instance.Map.IsInMoveArea(m_MotionCenterPos) == false){
                return true;
            }
            if(
                (Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.THROUGH)) ||
                CharacterType == CHARACTER_TYPE.SHADOW_AVATER ||
                CharacterType == CHARACTER_TYPE.PHOTON_PLAYER
            ){
                // A THROUGH buff, a SHADOW_AVATER or a PHOTON_PLAYER also passes through. Any
                // other live character, or a dead one still inside the move area, returns false.
                return true;
            }
            return false;
        }
    }
	/// <summary>
	/// キャラ同士当たらない
	/// </summary>
    public bool IsCharaThrough {
        get {
            // As with the body-size flag, there is no IsThroughCommon fallback.
            // Character-to-character pass-through comes only from the current move data.
            if(BattleMoveData != null && BattleMoveData.IsCharacterThrough){
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 壁に挟まれたか
    /// </summary>
    public bool IsCaughtWall;

    /// <summary>
    /// 前回壁に挟まれたか
    /// </summary>
	public bool IsOldCaughtWall;

	/// <summary>
	/// 左の壁に当たったか
	/// </summary>
	public bool IsLeftWall { get; set; }

	/// <summary>
	/// 右の壁に当たったか
	/// </summary>
	public bool IsRightWall { get; set; }

	/// <summary>
	/// 上（前）の壁に当たったか
	/// </summary>
	public bool IsTopWall { get; set; }

	/// <summary>
	/// 下（後）の壁に当たったか
	/// </summary>
	public bool IsBottomWall { get; set; }

	/// <summary>
	/// 前回左の壁に当たったか
	/// </summary>
	public bool IsOldLeftWall { get; set; }

	/// <summary>
	/// 前回右の壁に当たったか
	/// </summary>
	public bool IsOldRightWall { get; set; }

	/// <summary>
	/// 前回上（前）の壁に当たったか
	/// </summary>
	public bool IsOldTopWall { get; set; }

	/// <summary>
	/// 前回下（後）の壁に当たったか
	/// </summary>
	public bool IsOldBottomWall { get; set; }

	/// <summary>
	/// 壁に当たったか
	/// </summary>
	public bool IsWall {
		get {
			// Any of the four directional contacts counts, and so does being caught between walls.
			// OldIsWall gives the same test over the previous contact flags.
			return IsLeftWall || IsRightWall || IsTopWall || IsBottomWall || IsCaughtWall;
		}
	}

	/// <summary>
	/// 進行方向に応じた正面の壁に当たったか
	/// </summary>
	protected bool IsFrontWall {
		get {
			// A wall counts only when the matching speed component points into it. For example,
			// m_Speed.x = -2 with IsLeftWall gives true, while m_Speed.x = 2 with only IsLeftWall
			// gives false. A zero component never selects a wall on that axis.
			return (m_Speed.x < 0 && IsLeftWall) || (m_Speed.x > 0 && IsRightWall) || (m_Speed.z > 0 && IsTopWall) || (m_Speed.z < 0 && IsBottomWall);
		}
	}

	/// <summary>
	/// 進行方向に応じた正面の角の壁に当たったか
	/// </summary>
	protected bool IsFrontCornerWall {
		get {
			// Needs one X-side wall and one Z-side wall, both in the direction of travel. For
			// example, speed (1, 0, -1) with IsRightWall and IsBottomWall is a corner, but
			// IsRightWall alone is not.
			return ((m_Speed.x < 0 && IsLeftWall) || (m_Speed.x > 0 && IsRightWall)) && ((m_Speed.z > 0 && IsTopWall) || (m_Speed.z < 0 && IsBottomWall));
		}
	}

	/// <summary>
	/// 前回壁に当たったか
	/// </summary>
	public bool OldIsWall {
		get {
			return IsOldLeftWall || IsOldRightWall || IsOldTopWall || IsOldBottomWall || IsOldCaughtWall;
		}
	}

	/// <summary>
	/// 以前の地面にいるか
	/// </summary>
	public bool OldIsGround { get; set; }

	/// <summary>
	/// ナビメッシュ
	/// </summary>
	protected BattleNavMesh m_NavMesh = null;


    /// <summary>
    /// 外部から見た攻撃対象レイヤー
    /// </summary>
	public virtual int AttackTargetLayer {
		get { 
			// The base class targets layer 0 and region NON. Subclasses can override both to give
			// the character real targets.
			return 0;
		}
	}

	/// <summary>
	/// 外部から見た攻撃対象領域
	/// </summary>
	virtual public BattleDefine.REGION TargetRegion {
		get {
			return BattleDefine.REGION.NON;
		}
	}

    /// <summary>
    /// Type=PHOTON_PLAYERはプレイヤーではなくて、masterなNPCが見ているので
    /// 攻撃を実際に受けているのはPHOTON_NPCになる。趣旨が違う。
    /// </summary>
    public virtual BattleDefine.INVALID_TYPE Invalid {
		get {
            // Rules are checked in order and the first match wins. A PHOTON_PLAYER on any client,
            // and a PHOTON_NPC on a non-master client, are fully invulnerable.
            if (
                CharacterType == CHARACTER_TYPE.PHOTON_PLAYER ||
                (CharacterType == CHARACTER_TYPE.PHOTON_NPC && !SVO.battle_coop_party.IsMasterClient))
            {
                return BattleDefine.INVALID_TYPE.ALL;
            }
            // In co-op, anything in the PLAYER_GIMMICK region is fully invulnerable on non-master
            // clients.
            if (SQ_BattleCtrl.Instance.IsCoop && !SVO.battle_coop_party.IsMasterClient && Region == BattleDefine.REGION.PLAYER_GIMMICK)
            {
                return BattleDefine.INVALID_TYPE.ALL;
            }
            if (Buff != null)
            {
                // If no other enemy is alive, evaluation falls through to the GUARD check and then
                // to the motion data. This enemy scan runs on every read of Invalid.
                if (Buff.GetBuffParamSum(BattleDefine.BUFF_ID.LAST_ENEMY) > 0)
                {
                    bool is_alive_other_enemy = false;
                    // 他に生きている敵がいる場合は無敵じゃなくして、無敵ガードになりまーす
                    for (int i = 0; i < SQ_BattleCtrl.Instance.Enemies.Count; i++)
                    {
                        BattleEnemy ee = SQ_BattleCtrl.Instance.Enemies[i];
                        // The reference comparison skips the character itself, so its own death
                        // state does not matter here.
                        if (!ee.IsDead && ee != this)
                        {
                            is_alive_other_enemy = true;
                            break;
                        }
                    }
                    if (is_alive_other_enemy)
                    {
                        return BattleDefine.INVALID_TYPE.FORCE_GUARD;
                    }
                }
                // A positive GUARD buff sum gives FORCE_GUARD whatever the current motion says.
                if (Buff.GetBuffParamSum(BattleDefine.BUFF_ID.GUARD) > 0)
                {
                    return BattleDefine.INVALID_TYPE.FORCE_GUARD;
                }
            }

            if (m_BattleMotionData != null)
            {
                // RAID_SA upgrades only a motion whose invalid type is NON; a motion that defines
                // its own type keeps it. Without motion data the result is NON even when RAID_SA
                // is present.
                if (m_BattleMotionData.Invalid == BattleDefine.INVALID_TYPE.NON && Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.RAID_SA))
                {
                    // 非Attackかつレイド碑文持ち
                    return BattleDefine.INVALID_TYPE.RAID_SUPER_ARMER;
                }
                return m_BattleMotionData.Invalid;
            }
            else
            {
                return BattleDefine.INVALID_TYPE.NON;
            }
		}
	}

	/// <summary>
	/// ダウン中
	/// </summary>
	public bool IsDown {
		get {
			// True only when Invalid resolves to DOWN. The earlier network and buff rules in
			// Invalid take precedence over the motion data's DOWN.
			return Invalid == BattleDefine.INVALID_TYPE.DOWN;
		}
	}

	/// <summary>
	/// チャージ移動が終わっているか
	/// </summary>
	public virtual bool IsChargeEnd {
		get {
			return false;
		}
	}

	/// <summary>
	/// カットインを持っているか
	/// </summary>
	public virtual bool IsCutIn {
		get {
			// A held cut-in effect object alone makes this true. Subclasses can override it.
			return m_CutInEffect != null;
		}
	}

    /// <summary>
    /// カットイン前の時間スケール
    /// </summary>
    float m_CutinOldTimeScale = 0f;
    
    /// <summary>
    /// 時間スケールを自分で持つ
    /// </summary>
    float m_GameTimeScaleSelf = 1f;
    public float GameTimeScaleSelf { get { return m_GameTimeScaleSelf; } }
    
    /// <summary>
    /// [外部アクセサ]ゲーム内デルタタイム
    /// </summary>
    /// <value>The game delta time.</value>
    public float GameDeltaTime
    {
        get
        {
            // Returns the unscaled delta when scaling is off; otherwise multiplies it by
            // GameTimeScale. Example: raw delta 0.02, own scale 0.5 and controller scale 2 give
            // 0.02 × 1.0 = 0.02, while own scale 0.25 gives 0.01.
            if(NoGameTimeScale)
            {
                return SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
            }
            return SQ_BattleCtrl.Instance.GameDeltTimeNoScale * GameTimeScale;
        }
    }

    /// <summary>
    /// ゲーム内時間スケール
    /// </summary>
    protected float GameTimeScale
    {
        get
        {
            if (NoGameTimeScale)
            {
                return 1f;
            }
            // Product of the character's own scale and the controller's global scale. Returning 1
            // in the no-scale case keeps this consistent with GameDeltaTime.
            return m_GameTimeScaleSelf * SQ_BattleCtrl.Instance.GameTimeScale;
        }
    }

    /// <summary>
    /// 【外部アクセス】ゲーム内時間スケール無効にする
    /// </summary>
    public bool NoGameTimeScale
    {
        get
        {
            // True in three cases: type DAMAGE while IsDamage holds, type NO_SCALE at any time, or
            // a NO_TIME_SCALE buff. With DAMAGE, the result turns on and off as the mode enters
            // and leaves the damage range.
            return (m_NoGameTimeScaleType == BattleCharacterBase.NO_TIME_SCALE_TYPE.DAMAGE && IsDamage) || (m_NoGameTimeScaleType == BattleCharacterBase.NO_TIME_SCALE_TYPE.NO_SCALE || (m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.NO_TIME_SCALE)));
        }
        set
        {
            // The bool setter passes the enum value 1 for true and 0 for false to
            // SetNoGameTimeScale.
            SetNoGameTimeScale((BattleCharacterBase.NO_TIME_SCALE_TYPE)(value ? 1 : 0));
        }
    }

    /// <summary>
    /// 加速時間取得
    /// </summary>
    BattleAcceleFlip m_MoveAccele = new BattleAcceleFlip();

    /// <summary>
    /// 連携時間
    /// </summary>
    public float ChainTime { get { return m_ModeTime - m_ChainStartTime; } }

    /// <summary>
    /// ダメージを受けてからの時間
    /// </summary>
    protected float m_DamageTime = 0;
    protected float m_DamageTimeRevGround = 0;  // 地面オブジェに当たった時
    protected float m_DamageTimeRevAir = 0;     // 地面オブジェの上面に当たった時
    protected float m_DamageTimeRevUpper = 0;   // プレイヤーなどの上面に当たった時

    /// <summary>
    /// ダメージを見るための時間
    /// </summary>
    float m_DamageCount = 0;
	public float DamageCount { get { return m_DamageCount; } }

	public float DamageTotalTime { get { return m_DamageTotalTime; } }

	float m_DamageTotalTime = 0;

	/// <summary>
	/// ダメージの対象のルートのもの
	/// </summary>
	protected BattleCharacterBase m_DamageRootAttacker;
	public BattleCharacterBase DamageRootAttacker {
		get {
			return m_DamageRootAttacker;
		}
	}

	/// <summary>
	/// ダメージの対象
	/// </summary>
	protected BattleCharacterBase m_DamageAttacker;
	public BattleCharacterBase DamageAttacker {
		get {
			return m_DamageAttacker;
		}
	}

	/// <summary>
	/// ダメージの対象の発生スキル
	/// </summary>
	protected BattleSkill m_DamageAttackerSkill;

	/// <summary>
	/// ダメージの対象の攻撃移動
	/// </summary>
	protected BattleAttackData m_DamageData;

	/// <summary>
	/// 現在の攻撃がダメージ由来の攻撃か
	/// </summary>
	public bool IsDamageAttack {
		get {
			// Both data objects must be set. The current attack counts as damage-derived when it
			// is the same object (by reference) as one of the reaction attacks named by the
			// received damage data: wall, field wall, ground, camera side or body bullet.
			if (m_BattleAttackData != null && m_DamageData != null) {
				if (m_DamageData.m_WallDamage == m_BattleAttackData ||
					m_DamageData.m_WallDamageFieldOn == m_BattleAttackData ||
					m_DamageData.m_GroundDamage == m_BattleAttackData ||
					m_DamageData.m_CameraSideDamage == m_BattleAttackData ||
					m_DamageData.m_BodyBullet == m_BattleAttackData) {
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// ダメージの算出情報
	/// </summary>
	BattleDamageUtili.DamageResult m_DamageResult;

	/// <summary>
	/// ダメージで転がる方向
	/// </summary>
	Vector3 m_DamageVector = Vector3.zero;

	/// <summary>
	/// ダメージで転がる移動量
	/// </summary>
	Vector3 m_DamageMove = Vector3.zero;

	/// <summary>
	/// 振動させるベクトル
	/// </summary>
	Vector3 m_VibVector = Vector3.zero;
	public Vector3 VibVector {
		get {
			return m_VibVector;
		}
	}

	/// <summary>
	/// 振動させる時間
	/// </summary>
	float m_VibCount = 0;

	/// <summary>
	/// ステータス
	/// </summary>
	protected BattleStatus m_Status;

	/// <summary>
	/// バフ情報
	/// </summary>
	protected BattleBuff m_Buff;
	public BattleBuff Buff {
		get {
			return m_Buff;
		}
	}

	/// <summary>
	/// ボスか
	/// </summary>
	public bool IsBossEnemy {
		get {
			// Boss status comes only from the BOSS buff; without a buff component the result is
			// false.
			return m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.BOSS);
		}
	}

	/// <summary>
	/// 体力ゲージに表示する名前
	/// </summary>
	public virtual string MiniHpName {
		get {
			// The base class supplies no gauge name (null) and a gauge height of 1.1. Subclasses
			// can override both.
			return null;
		}
	}

	/// <summary>
	/// 体力ゲージの高さ
	/// </summary>
	public virtual float MiniHpHeight {
		get {
			return 1.1f;
		}
	}

	/// <summary>
	/// ダメージ判定の体の大きさ
	/// </summary>
	public float DamageBodySize { get; protected set; }

	/// <summary>
	/// ダメージ判定の体の高さ
	/// </summary>
	public float DamageBodyHeight { get; protected set; }

	/// <summary>
	/// コライダーの対象領域
	/// </summary>
	public virtual BattleDefine.REGION ColliderTarget {
		get {
			return BattleDefine.REGION.ENEMY;
		}
	}

	/// <summary>
	/// キャラの高さ
	/// </summary>
	public virtual float BodyHeight {
		get {
			return 0.75f;
		}
	}

	/// <summary>
	/// 汎用影サイズ
	/// </summary>
	public float ShadowSize { get; protected set; }

	/// <summary>
	/// デフォルトの影のサイズ
	/// </summary>
	public float DefaultShadowSize { get; private set; }

	/// <summary>
	/// 影を非表示にするための高さ設定：Floorに変換
	/// </summary>
	public float ShadowHideHeight { get; set; }

    /// <summary>
    /// 攻撃を受けた上での現在体力
    /// </summary>
    public float Hp { get { return m_Hp; } set { m_Hp = value; } }
	/// <summary>
	/// Starts at 100 until it is set. Nothing here clamps it, so IsDead and the rate properties see
	/// whatever value was last assigned, including negative values.
	/// </summary>
	protected float m_Hp = 100;

	/// <summary>
	/// 体力ゲージ保持
	/// </summary>
	BattleUIMiniHp m_BattleUiMiniHp;
	public BattleUIMiniHp BattleUiMiniHp { get { return m_BattleUiMiniHp; } }

    /// <summary>
    /// マスターデータパック
    /// </summary>
    public virtual BattleMasterData[] AllMaster { get { return (new BattleMasterData[] { m_BattleMaster }); } }

    /// <summary>
    /// 体力上限
    /// </summary>
    public float MaxHp { get { return m_Status.MaxHp; } }

	/// <summary>
	/// 体力の割合 0 ~ 1
	/// </summary>
	public virtual float HpRate {
		get {
			// The result is not clamped. For example, Hp 30 with MaxHp 120 gives 0.25, and Hp
			// above MaxHp gives more than 1. With MaxHp 0, float division gives infinity or NaN,
			// and m_Status must be assigned before this is read.
			return Hp / MaxHp;
		}
	}

	/// <summary>
	/// 体力の割合 0 ~ 1のバー用
	/// </summary>
	public virtual float HpBarRate {
		get {
			return Hp / MaxHp;
		}
	}

	public virtual float GetHpBarRate(float damage) {
		// Previews the bar after a hit without changing Hp. For example, Hp 50, damage 20 and
		// MaxHp 100 give 0.3. Damage larger than Hp gives a negative rate.
		return (Hp - damage) / MaxHp;
	}

	/// <summary>
	/// 体力ゲージのステータスカラー　優先度高
	/// </summary>
	Color m_StatusColor = Color.white;
	public virtual Color StatusColor {
		get {
			return m_StatusColor;
		}
	}

	/// <summary>
	/// 攻撃力 0 ~ 255
	/// </summary>
	public float Atk {
		get {
			// This and the other stat getters read m_Status directly, so m_Status must be assigned
			// before any of them is read.
			return m_Status.Atk;
		}
	}

	/// <summary>
	/// 防御力 0 ~ 255
	/// </summary>
	public float Def {
		get {
			return m_Status.Def;
		}
	}

	/// <summary>
	/// アーマー値 0 ~ 255
	/// </summary>
	public float Armor {
		get {
			return m_Status.Armor;
		}
	}


	/// <summary>
	/// スーパーアーマー値
	/// </summary>
	public float SuperArmor {
		get {
			return m_Status.SuperArmor;
		}
	}

	/// <summary>
	/// クリティカル
	/// </summary>
	public float Critical {
		get {
			return m_Status.Critical;
		}
	}

	/// <summary>
	/// 移動量 0 ~ 255
	/// </summary>
	public float Spd {
		get {
			return m_Status.Spd;
		}
	}

	/// <summary>
	/// 死んでいるか
	/// </summary>
	public bool IsDead {
		get {
			// Zero counts as dead: Hp 0 gives true and Hp 0.1 gives false.
			return Hp <= 0;
		}
	}

	/// <summary>
	/// 死ぬ可能性があるか
	/// </summary>
	public bool IsDeadly { 
		get;
		protected set;
	}

    /// <summary>
    /// カウンターのように攻撃を取り消しでダメージを受けたか
    /// </summary>
    public bool IsCountered
    {
        get; private set;
    }

	/// <summary>
	/// 通常の種族
	/// </summary>
	public virtual string[] Races {
		get {
			return null;
		}
	}

	/// <summary>
	/// 通常状態か
	/// </summary>
	public bool IsCommon {
		get {
			return m_Mode.IsCommon();
		}
	}

	/// <summary>
	/// 行動の継続か
	/// </summary>
	public bool IsContinue {
		get {
			return m_Mode == BattleDefine.CHARA_MODE.CONTINUE;
		}
	}

	/// <summary>
	/// ダメージを受けているか
	/// </summary>
	public bool IsDamage {
		get {
			// Tests the integer range [10010, 20000). For example, a mode value of 15000 counts as
			// damage, while 10000 and 20000 do not. IsJustDamage narrows this same range further.
			return 10010 <= (int)m_Mode && (int)m_Mode < 20000;
		}
	}

	/// <summary>
	/// ダウン演出中か
	/// </summary>
	public bool IsDownMotion {
		get {
			// [18000, 19000) lies wholly inside the IsDamage range, so every down-motion mode also
			// satisfies IsDamage.
			return 18000 <= (int)m_Mode && (int)m_Mode < 19000;
		}
	}

	/// <summary>
	/// 純粋なダメージを受けているか
	/// </summary>
	public bool IsJustDamage {
		get { 
			// Same range as IsDamage, minus DOWN, STUN, FREEZE and any mode for which IsThrown()
			// holds.
			return 
				10010 <= (int)m_Mode && (int)m_Mode < 20000 && 
				m_Mode != BattleDefine.CHARA_MODE.DOWN &&
				m_Mode != BattleDefine.CHARA_MODE.STUN &&
				m_Mode != BattleDefine.CHARA_MODE.FREEZE &&
                !m_Mode.IsThrown();
		}
	}

	/// <summary>
	/// かち上がりか
	/// </summary>
	public bool IsUpperDamage {
		get {
			// Exactly three named modes. All three also appear in IsNoArmor, so any upper-damage
			// mode also means no armor.
			return 
			m_Mode == BattleDefine.CHARA_MODE.SIDE_BLOW_END || m_Mode == BattleDefine.CHARA_MODE.UPPER_DAMAGE_UNLIMIT || m_Mode == BattleDefine.CHARA_MODE.UPPER_DAMAGE_HANABI;
		}
	}

	/// <summary>
	/// 通常攻撃か
	/// </summary>
	public bool IsCommonAttack {
		get {
			// Normal attacks use [20000, 30000), skills [30000, 40000) and super skills [40100,
			// 40900). These ranges do not overlap, and values from 40000 to 40099, or from 40900
			// upward, match none of them.
			return 20000 <= (int)m_Mode && (int)m_Mode < 30000;
		}
	}

	/// <summary>
	/// スキルか
	/// </summary>
	public virtual bool IsSkill {
		get {
			return 30000 <= (int)m_Mode && (int)m_Mode < 40000;
		}
	}

	/// <summary>
	/// スーパースキルか
	/// </summary>
	public virtual bool IsSuperSkill {
		get {
			return 40100 <= (int)m_Mode && (int)m_Mode < 40900;
		}
	}

	/// <summary>
	/// ヒットストップ中か
	/// </summary>
	public bool IsHitStop
	{
		get {
			// Any positive remaining hit-stop time means the character is stopped; zero or less
			// means it is not.
			return m_HitStopTime > 0;
		}
	}
	protected float m_HitStopTime = 0;

	/// <summary>
	/// 死亡終了か
	/// </summary>
	public bool IsDeadEnd
	{
		get {
			// Needs both Hp <= 0 and one of the two dead-end modes. A dead-end mode while Hp is
			// still above 0 gives false.
			return IsDead && (m_Mode == BattleDefine.CHARA_MODE.DEAD_END || m_Mode == BattleDefine.CHARA_MODE.DEAD_END_LAST);
		}
	}

    /// <summary>
    /// 完全無敵か
    /// </summary>
	public bool IsAllInvalid
	{
		get {
			// Reads Invalid up to twice, so the whole Invalid chain, including its enemy scan, can
			// run twice per call.
			return Invalid == BattleDefine.INVALID_TYPE.ALL || Invalid == BattleDefine.INVALID_TYPE.FLYING_AND_ALL;
		}
	}

	/// <summary>
	/// 空
	/// </summary>
	public bool IsAir
	{
		get {
			// Airborne means a height above y = 0 or an AIR invalid type. A character standing
			// exactly at y = 0 counts as grounded.
			return this.transform.position.y > 0 || Invalid == BattleDefine.INVALID_TYPE.AIR;
		}
	}

	/// <summary>
	/// フライング系バフを保持しているか
	/// </summary>
	public bool IsFlyingBuff {
		get {
			return Buff != null && (Buff.IsBuff(BattleDefine.BUFF_ID.FLYING) || Buff.IsBuff(BattleDefine.BUFF_ID.BODY_FRYING));
		}
	}

	/// <summary>
	/// 飛んでいるか
	/// </summary>
	public bool IsFlying
	{
		get {
			// Either flight buff, or a FLYING or FLYING_AND_ALL invalid type, counts.
			// FLYING_AND_ALL also makes IsAllInvalid true.
			return IsFlyingBuff || Invalid == BattleDefine.INVALID_TYPE.FLYING || Invalid == BattleDefine.INVALID_TYPE.FLYING_AND_ALL;
		}
	}

	/// <summary>
	/// 登場中か
	/// </summary>
	public bool IsAppear
	{
		get {
			// Tests [8000, 9000), so the value 9000 itself is outside this range and is caught by
			// IsSwitchIn instead.
			return 8000 <= (int)m_Mode && (int)m_Mode < 9000;
		}
	}

	public bool IsEndAnime
	{
		get; private set;
	}

	float m_IsEndAnimCount = 0;
	/// <summary>
	/// 交代中か
	/// </summary>
	public bool IsSwitchOut {
		get {
			// Leaving the field covers the values [9010, 9020).
			return 9010 <= (int)m_Mode && (int)m_Mode < 9020;
		}
	}

	/// <summary>
	/// 交代中か
	/// </summary>
	public bool IsSwitchIn {
		get {
			// For integer modes each range holds a single value, so only exactly 9000 or exactly
			// 9040 counts as switching in.
			return (9000 <= (int)m_Mode && (int)m_Mode < 9001) || (9040 <= (int)m_Mode && (int)m_Mode < 9041);
		}
	}

	/// <summary>
	/// 落下中か
	/// </summary>
	public bool IsFall {
		get {
			return m_Mode == BattleDefine.CHARA_MODE.FALL;
		}
	}

	/// <summary>
	/// 落下終了中か
	/// </summary>
	public bool IsFallEnd {
		get {
			return m_Mode == BattleDefine.CHARA_MODE.FALL_END;
		}
	}

    /// <summary>
    /// 事前モードチェンジ用の機構
    /// </summary>
	 
	bool m_IsPreInitAnim = false;


    /// <summary>
    /// エフェクトの制御
    /// </summary>
	BattleEffectData m_BattleEffectData;
	protected List<BattleEffectBase> m_Effects = new List<BattleEffectBase>();
	protected List<BattleEffectBase> m_ChildEffects = new List<BattleEffectBase>();

	/// <summary>
	/// IsCutIn tests only whether this reference is non-null.
	/// </summary>
	BattleEffectBase m_CutInEffect = null;
	BattleEffectBase m_BGCutInEffect = null;
	protected BattleUIComboRing m_EffectComboRing = null;

	Vector3 m_LastSpecifyTimeEffectPos = Vector3.zero;

	/// <summary>
	/// 出した弾
	/// </summary>
	protected List<BattleBullet> m_BulletList = new List<BattleBullet>();
	protected BattleBulletPool m_BattleBulletPool;

	/// <summary>
	/// 置いたギミック
	/// </summary>
	protected List<BattleGimmick> m_Gimmicks = new List<BattleGimmick>();

	/// <summary>
	/// 移動情報
	/// </summary>
	BattleMoveData m_BattleMoveData;

	/// <summary>
	/// 現在のスピード
	/// </summary>
	protected Vector3 m_Speed = new Vector3();

    /// <summary>
    /// IsThroughCommon tests this position against the map's move area for dead characters.
    /// </summary>
    Vector3 m_MotionCenterPos = new Vector3();
    Vector3 m_BoneMoveAnimCenterPos = new Vector3();

    /// <summary>
    /// 移動の開始・中間・終了座標と高さ
    /// </summary>
    Vector3 m_MoveStartPos;
    Vector3 m_MoveMidPos;
    /// <summary>
    /// Nullable, so the end position can be absent, unlike the start and middle positions.
    /// </summary>
    Vector3? m_MoveEndPos;
    float m_MoveHeight;

    public BattleAttackData BattleAttackData
    {
        get { return m_BattleAttackData; }
    }

    public BattleMotionData BattleMotionData
    {
        get { return m_BattleMotionData; }
    }

    public BattleChainData BattleChainData
    {
        get { return m_BattleChainData; }
    }

	/// <summary>
	/// 持っている親と子
	/// </summary>
	BattleCharacterBase m_ThrowParent;
	BattleCharacterBase m_ThrowChild;

	public BattleCharacterBase ThrowChild
	{
		get { return m_ThrowChild; }
	}

    public List<BattleCharacterBase> BulletThrowChild
    {
        get { 
            // Builds a new list on every read. It collects the thrown characters held by this
            // character's bullets in bullet-list order and skips bullets without one. When none
            // are held it returns an empty list, not null.
            List<BattleCharacterBase> chi = new List<BattleCharacterBase>();
            for (int i = 0; i < m_BulletList.Count; i++)
            {
                if (m_BulletList[i].ThrowChild != null)
                {
                    chi.Add(m_BulletList[i].ThrowChild);
                }
            }
            return chi;
        }
    }

    /// <summary>
    /// 持たれているか
    /// </summary>
    public bool IsThrown
    {
        get { 
            // Being thrown is defined only by having a throw parent; m_ThrowChild holds the other
            // side of the link.
            return m_ThrowParent != null;
        }
    }

    /// <summary>
    /// 持たれるのを無効にするか
    /// </summary>
    public bool IsThrowInvalid
    {
        // This and the following buff-based immunities and guards are false when there is no buff
        // component.
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.THROW_INVALID); }
    }

    /// <summary>
    /// スタンを無効にするか
    /// </summary>
    public bool IsStunInvalid
    {
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.STUN_INVALID); }
    }

    /// <summary>
    /// かち上げを無効にするか
    /// </summary>
    public bool IsUpperInvalid
    {
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.UPPER_INVALID); }
    }

    /// <summary>
    /// 吹き飛ばしを無効にするか
    /// </summary>
    public bool IsBlowInvalid
    {
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.BLOW_INVALID); }
    }

    /// <summary>
    /// 迅属性の攻撃をガードするか
    /// </summary>
    public bool IsGuardJinAttack
    {
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.GURAD_FROM_JIN); }
    }

    /// <summary>
    /// 技属性の攻撃をガードするか
    /// </summary>
    public bool IsGuardGIAttack
    {
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.GURAD_FROM_GI); }
    }

    /// <summary>
    /// 霊属性の攻撃をガードするか
    /// </summary>
    public bool IsGuardReiAttack
    {
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.GURAD_FROM_REI); }
    }

	/// <summary>
	/// ダメージモーションの呼び出し
	/// </summary>
	public event Action<BattleCharacterBase> OnDamageMotionEvent;

    /// <summary>
    /// 死亡モーションの呼び出し
    /// </summary>
    public event Action<BattleCharacterBase> OnDeadEvent;

    /// <summary>
    /// 死亡モーション修了の呼び出し
    /// </summary>
    public event Action<BattleCharacterBase> OnDeadEndEvent;

    /// <summary>
    /// 登場終了
    /// </summary>
    public event Action<BattleCharacterBase> OnSwitchInEndEvent;

    /// <summary>
    /// 交代開始
    /// </summary>
    public event Action<BattleCharacterBase> OnSwitchOutEndEvent;

    /// <summary>
    /// 状態変化
    /// </summary>
    public event ConditionChangeEvent OnConditionChange;

    /// <summary>
    /// モーション変更
    /// </summary>
    public event Action<BattleDefine.CHARA_MODE> OnMotionChanged;

	/// <summary>
	/// ベジェ移動用の座標
	/// </summary>
	List<Vector3> m_BezierPoints;
    Spine.Bone m_AttachParentBone = null;
	Vector3 m_TempPos = new Vector3();

    /// <summary>
    /// ユニットID
    /// </summary>
    public ushort UnitId { get; protected set; }

    /// <summary>
    /// 位置を決めるための位置（左から右へ作る）
    /// </summary>
    public Vector3 FormationBasePos { get; set; }

    /// <summary>
    /// アニメの向きのオフセット
    /// </summary>
	public BattleDefine.ANIM_DIR_MODE_OFFSET AnimDirModeOffset { get; set; }

	protected bool InputStickEnable {
		get {
            // && binds tighter than ||, so the last clause reads (not PHOTON_ENEMY and not
            // PHOTON_NPC) or master. For example, a PHOTON_ENEMY gets false on a non-master client
            // and true on the master. PHOTON_PLAYER and SHADOW_AVATER never get stick input.
            if (CharacterType != CHARACTER_TYPE.PHOTON_PLAYER &&
                CharacterType != CHARACTER_TYPE.SHADOW_AVATER &&
                (CharacterType != CHARACTER_TYPE.PHOTON_ENEMY && CharacterType != CHARACTER_TYPE.PHOTON_NPC || SVO.battle_coop_party.IsMasterClient)
                )
            {
				return true;
			}
			return false;
		}
	}

    protected bool InputAttackEnable {
        get {
            // Checks run in order. A PLAYER loses attack input while BattleUI exists and its
            // attack button is disabled. A DISABLE_ANY_ATTACK buff then blocks input, and finally
            // the network rule from InputStickEnable applies, except that SHADOW_AVATER is not
            // excluded here.
            if (CharacterType == CHARACTER_TYPE.PLAYER && BattleUI.Instance != null && !BattleUI.Instance.IsEnableAttackButton) {
                // ボタン無効中は入力不可
                return false;
            }
            if (Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.DISABLE_ANY_ATTACK))
            {
                // 宝箱獲得などの演出で攻撃不可
                return false;
            }
			if (CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_PLAYER &&
				(CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_ENEMY && CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC || SVO.battle_coop_party.IsMasterClient)
				)
			{
				return true;
			}
			return false;
		}
	}

    protected bool InputSkillEnable
    {
        get
        {
            // Same three-step check as InputAttackEnable, but the UI gate uses the skill button's
            // state.
            if (CharacterType == CHARACTER_TYPE.PLAYER && BattleUI.Instance != null && !BattleUI.Instance.IsEnableSkillButton)
            {
                // ボタン無効中は入力不可
                return false;
            }
            if (Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.DISABLE_ANY_ATTACK))
            {
                // 宝箱獲得などの演出で攻撃不可
                return false;
            }
            if (CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_PLAYER &&
                (CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_ENEMY && CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC || SVO.battle_coop_party.IsMasterClient)
                )
            {
                return true;
            }
            return false;
        }
    }

    protected bool InputSuperSkillEnable
    {
        get
        {
            // Same three-step check as InputAttackEnable, but the UI gate uses the super-skill
            // button's state.
            if (CharacterType == CHARACTER_TYPE.PLAYER && BattleUI.Instance != null && !BattleUI.Instance.IsEnableSuperSkillButton)
            {
                // ボタン無効中は入力不可
                return false;
            }
            if (Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.DISABLE_ANY_ATTACK))
            {
                // 宝箱獲得などの演出で攻撃不可
                return false;
            }
            if (CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_PLAYER &&
                (CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_ENEMY && CharacterType != BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC || SVO.battle_coop_party.IsMasterClient)
                )
            {
                return true;
            }
            return false;
        }
    }

	/// <summary>
	/// 「器」が共通の移動処理。
	/// アニメか演算に移動する。
	/// </summary>
	protected BattleMove m_BattleMove {
		get {
			// This and the other shared controllers below are read through m_BattleMaster. They
			// need it assigned before any access, and they all change together if it is replaced.
			return m_BattleMaster.m_BattleMove;
		}
	}

	/// <summary>
	/// 「器」が共通のモーション制御
	/// </summary>
	protected BattleMotion m_BattleMotion {
		get {
			return m_BattleMaster.m_BattleMotion;
		}
	}

	/// <summary>
	/// 「器」が共通のチェイン制御
	/// </summary>
	protected BattleChain m_BattleChain {
		get {
			return m_BattleMaster.m_BattleChain;
		}
	}

	/// <summary>
	/// 「器」が共通の攻撃制御
	/// </summary>
	protected BattleAttack m_BattleAttack {
		get {
			return m_BattleMaster.m_BattleAttack;
		}
	}

	/// <summary>
	/// 「器」が共通のエフェクト制御
	/// </summary>
	protected BattleEffect m_BattleEffect {
		get {
			return m_BattleMaster.m_BattleEffect;
		}
	}

	/// <summary>
	/// 「器」が共通のアニメの色変化制御
	/// </summary>
	protected BattleColor m_BattleColor {
		get {
			return m_BattleMaster.m_BattleColor;
		}
	}

	/// <summary>
	/// 「器」が共通のアニメの向き
	/// </summary>
	protected BattleRot m_BattleRot {
		get {
			return m_BattleMaster.m_BattleRot;
		}
	}
	protected BattleEventObjectRot m_AnimParentRot;
	protected BattleEventObjectShift m_AnimShift;
    protected BattleEventObjectShift m_AnimShiftInv;

	protected BattleRotData m_BattleRotData;

	/// <summary>
	/// 「器」が共通のSE制御
	/// </summary>
	protected BattleSe m_BattleSe {
		get {
			return m_BattleMaster.m_BattleSe;
		}
	}

	/// <summary>
	/// 「器」が共通の音声制御
	/// </summary>
	public BattleVoice m_BattleVoice {
		get {
			return m_BattleMaster.m_BattleVoice;
		}
	}

	/// <summary>
	/// 最後に攻撃した範囲の中心座標
	/// </summary>
	Vector3 m_LastAttackCenterPos = new Vector3();
	public Vector3 LastAttackCenterPos {
		get {
			return m_LastAttackCenterPos;
		}
	}

	/// <summary>
	/// ダメージを受ける直前の状態の保持
	/// </summary>
	protected float m_PreHp;
	protected bool m_ApparentDeathFlg;		// 見せかけ死亡用のFlag

	/// <summary>
	/// ウッディダミー用
	/// </summary>
	protected float m_WoodenDummyTimesBackup;

    /// <summary>
    /// 最後にいた敵
    /// </summary>
	protected BattleCharacterBase m_LastTarget;

    /// <summary>
    /// ホーミング先のターゲット
    /// </summary>
    public BattleCharacterBase HomingTarget { get { return m_HomingTarget; } }
	protected BattleCharacterBase m_HomingTarget;

	/// <summary>
	/// ボイスを再生するAudioPlayer
	/// </summary>
	Adx2Player m_AudioPlayer = null;

	/// <summary>
	/// 最後に再生したPlayLoopSe
	/// </summary>
	string m_LastPlayLoopSe = null;

	/// <summary>
	/// 最後に再生したVoice
	/// </summary>
	string m_LastPlayVoice = null;

    /// <summary>
    /// 拘束開始時のヒットストップ下でも回避できちゃうのを防ぐため、ヒットストップ無視の終了状態
    /// </summary>
    public bool IsNoHitStopChaseEnd { get; set; }

    /// <summary>
    /// ステータスコンポーネント
    /// </summary>
	public BattleStatus Status { 
		get {
			return m_Status;
		}
	}

    /// <summary>
    /// この時を過ぎたら強制的にタイムアップ
    /// </summary>
    float m_DurationTimeLimit = 0;

    /// <summary>
    /// リミットタイマー
    /// </summary>
    float m_DurationTime = 0;

    /// <summary>
    /// リミットタイマー動作してるか
    /// </summary>
    bool m_IsTimerActive = false;

    /// <summary>
    /// ボイスのリソースキー
    /// </summary>
    string m_VoiceResourceKey;

    /// <summary>
    /// ボイスキーの上書き
    /// </summary>
    protected string OverWriteVoiceKey { get; set; }

    /// <summary>
    /// ボイスパス
    /// </summary>
	public string VoicePath {
		get; private set;
	}

    /// <summary>
    /// キャラ名
    /// </summary>
	public string CharaName {
		get; private set;
	}

	/// <summary>
	/// IDデータ
	/// </summary>
	public string Id {
		get; private set;
	}

	/// <summary>
	/// ユーザーレベル
	/// </summary>
	public int Level {
		get; private set;
	}

    /// <summary>
    /// 重いキャラか
    /// </summary>
	public bool IsHeavy {
		get {
			return false;
		}
	}

	/// <summary>
	/// カメラトレースを有効にするか
	/// </summary>
	public bool CameraTraceEnable {
		get {
			// Camera tracing is off only in SIDE_BLOW and on in every other mode.
			return !(m_Mode == BattleDefine.CHARA_MODE.SIDE_BLOW);
		}
	}

	/// <summary>
	/// ルートの親
	/// </summary>
	public virtual BattleCharacterBase RootParent {
		get {
			// The base class returns itself; subclasses can return a different root character.
			return this;
		}
	}

	/// <summary>
	/// 攻撃ボタン押下時間
	/// </summary>
	public float AttackButtonPressTime {
		get {
			// Forwards both reads and writes to the input object, so m_Input must be set before
			// either is used.
			return m_Input.AttackButtonPressTime;
		}
		set {
			m_Input.AttackButtonPressTime = value;
		}
	}


    /// <summary>
    /// 吹き飛ばしの重さ
    /// </summary>
    float m_DamageMoveWeight;
    
    /// <summary>
    /// 吹き飛ばし耐性
    /// </summary>
	public float DamageMoveWeight {
		get {
			// Example: a stored weight of 0.5 with a DAMAGE_MOVE_WEIGHT_DOWN sum of 30 gives 0.5 −
			// 0.3 = 0.2, while a sum of 80 gives −0.3, which is clamped to 0. Without a buff
			// component the stored weight is returned without any clamping.
			if(Buff != null){
				// バフツリーから補正
				return Mathf.Max(0f ,m_DamageMoveWeight - Buff.GetBuffParamSum(BattleDefine.BUFF_ID.DAMAGE_MOVE_WEIGHT_DOWN) / 100f);
			}
			return m_DamageMoveWeight; 
		}
	}

	ushort m_CurrentplayerUnitId;

    /// <summary>
    /// NoGameTimeScaleのタイプ
    /// </summary>
    private BattleCharacterBase.NO_TIME_SCALE_TYPE m_NoGameTimeScaleType;
}
