/*
 * Sets up and drives a stage gimmick as a battle character. Init either builds status, buffs and a
 * CharacterBaseInitArg from the enemy master row named by enemy_id and hands them to the base
 * Init, or, with no id, gives the gimmick a default BattleStatus and its own buff holder. Init
 * then links its attack collider to another gimmick's collider that has the same link id, and ends
 * by switching to the requested mode. Later mode changes show, hide or trigger the optional
 * Animator model according to the motion's AnimeId, while Update and OnChangeTimeScale keep the
 * Animator's speed in step with hit stop and time scale. SetDisp hides the object, then reshows it
 * and restores the Animator state it was in when hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleGimmick : BattleCharacterBase
{
    //----------------------------------------------------------------------------------//
    // 公開 関数.
    //----------------------------------------------------------------------------------//
    /// <summary>ギミックで使われるモーションID配列を取得</summary>
    public static string[] GetMotionIdArray( string enemyId, string motionId )
    {
        // Builds the chara_ids key list passed to SetGimmick in a fixed order: the enemy id, then
        // the motion id when it is non-empty, then the two generic keys. For example, ("e1", null)
        // yields {"e1", "enemy_gimmick", "gimmick"} and ("e1", "m2") yields {"e1", "m2",
        // "enemy_gimmick", "gimmick"}.
        System.Collections.Generic.List<string> ids = new List<string>();
        ids.Add(enemyId);

        //MotionIDを先に優先
        if (!string.IsNullOrEmpty(motionId))
        {
            ids.Add(motionId);
        }
        ids.Add("enemy_gimmick");

        ids.Add("gimmick");

        return ids.ToArray();
    }


    //----------------------------------------------------------------------------------//
    // プロパティ.
    //----------------------------------------------------------------------------------//
    /// <summary>バトルフィールド表示フラグ</summary>
    public bool IsFieldDisp { get { return m_IsFieldDisp; } }
    /// <summary>領域識別子</summary>
    public string TerritorySuffix { get { return m_TerritorySuffix; } }
    /// <summary>MiniHpバーの高さ</summary>
    public override float MiniHpHeight { get { return m_MiniHpHeight; } }
    /// <summary>無敵タイプ</summary>
    public override BattleDefine.INVALID_TYPE Invalid
    {
        get
        {
            // A gimmick whose DamageBodySize is zero or below always reports INVINCIBLE; only a
            // positive size defers to the base rule.
            return (DamageBodySize <= 0f ? BattleDefine.INVALID_TYPE.INVINCIBLE : base.Invalid);
        }
    }
    /// <summary>攻撃対象リージョンを取得</summary>
    public override BattleDefine.REGION TargetRegion
    {
        get
        {
            // Enemy gimmicks aim at the player side and player gimmicks at the enemy side, each
            // including the other side's gimmicks. A gimmick in any other region targets all four
            // region flags at once.
            switch (Region)
            {
                case BattleDefine.REGION.ENEMY_GIMMICK: return (BattleDefine.REGION.PLAYER | BattleDefine.REGION.PLAYER_GIMMICK);
                case BattleDefine.REGION.PLAYER_GIMMICK: return (BattleDefine.REGION.ENEMY | BattleDefine.REGION.ENEMY_GIMMICK);
                default: return (BattleDefine.REGION.PLAYER | BattleDefine.REGION.ENEMY | BattleDefine.REGION.ENEMY_GIMMICK | BattleDefine.REGION.PLAYER_GIMMICK);
            }
        }
    }

    public override BattleCharacterBase RootParent
    {
        get
        {
            // Falls back to the gimmick itself, so RootParent is never null, even for a gimmick
            // created without a parent.
            return (m_RootParent != null) ? m_RootParent : this;
        }
    }

    public string NameRuby { get; private set; }

    //----------------------------------------------------------------------------------//
    // 公開 関数.
    //----------------------------------------------------------------------------------//
    /// 　初期化前処理
    public virtual void PreInit() { }
    /// <summary>初期化</summary>
    public virtual void Init(ushort unitId, BattleCharacterBase rootParent, string enemy_id, int lv, BattleBuff buff,
                            BattleDefine.REGION region, bool isLeft, Vector3 angle,
                            string gimmickParam, int attackLinkId,
                            string territorySuffix,
                            BattleDefine.CHARA_MODE motionId,
							System.Action<BattleCharacterBase> onDeadEnd = null)
    {
        // Stored first, so RootParent already points at the parent for the rest of initialization.
        m_RootParent = rootParent;

        if (!string.IsNullOrEmpty(enemy_id))
        {
            enemy_mast_VO vo = enemy_mast_Proxy.Get_enemy_mast_VO_From_enemy_id(enemy_id);

            BattleStatus status = new BattleStatus();

            // THROUGH, HEAVY_COLLISION and INVALID_BUFF are attached, followed by the master
            // list's buffs, before status.Init runs. The stat recalculation there therefore sees
            // all of them.
            buff.AttachBuffFromID(BattleDefine.BUFF_ID.THROUGH, 1f, -1f);

            // ギミックの無敵フラグを常時つける.
            buff.AttachBuffFromID(BattleDefine.BUFF_ID.HEAVY_COLLISION, 1f, -1f);
            buff.AttachBuffFromID(BattleDefine.BUFF_ID.INVALID_BUFF, 1f, -1f);

            buff.AttachBuffFromList(vo.buff);

            // Computes level-scaled stats from the enemy master row, with speed allowed to fall to
            // 0, using the buff holder as filled above.
            status.Init(vo, lv, buff);
            NameRuby = vo.enemy_ruby;

            // 戦闘初期化.
            CharacterBaseInitArg argv = new CharacterBaseInitArg();
            BattleDefine.SHADER_TYPE shaderType;
            float timeScale;
            // 行動速度変化なしバフの場合.
            if (buff != null && buff.IsBuff(BattleDefine.BUFF_ID.NO_TIME_SCALE))
            {
                shaderType = BattleDefine.SHADER_TYPE.NORMAL;
                timeScale = 1.0f;
            }
            // 親がいる場合.
            else if (rootParent != null)
            {
                // 親がモノクロならモノクロ.
                if (rootParent.Buff != null && rootParent.Buff.IsBuff(BattleDefine.BUFF_ID.BODY_MONOCHROME))
                {
                    shaderType = BattleDefine.SHADER_TYPE.MONOCHROME;
                }
                else
                {
                    shaderType = BattleDefine.SHADER_TYPE.NORMAL;
                }
                timeScale = rootParent.GameTimeScaleSelf;
            }
            else
            {
                shaderType = SQ_BattleCtrl.Instance.ShaderManager.WorldShaderType;
                timeScale = SQ_BattleCtrl.Instance.Map.FieldParam.TimeScale;
            }
            // The serialized sizes feed the hit and body values, while bodyAdhesion and
            // damageMoveWeight are fixed at 1f. SetGimmick turns bodyEnable on only when
            // m_BodySize is above zero, and an input object exists only when m_IsUseInput is set.
            argv.SetGimmick(
                        CHARACTER_TYPE.GIMMICK,
                        region,
                        unitId,
                        vo.enemy_name,
                        lv,
                        status, buff, m_IsUseInput ? new BattleInputDummy() : null,
                        null,   // アニメーションプレハブ
                        null,   // キャラスキン
                        shaderType,
                        GetMotionIdArray(enemy_id, vo.motion_id),
                        null,   // ボイス
                        m_DamageBodySize,
                        m_DamageBodyHeight,
                        m_BodySize,
                        m_BodySizeWeight,
                        1f,
                        m_ShadowSize,
                        1f,
                        timeScale,
                        onDeadEnd
                    );

            // The base initialization runs only on this branch; the empty-character branch below
            // never calls it.
            Init(argv);
        }
        // キャラクターが空の時
        else
        {
            // With no enemy id, the gimmick keeps the BattleStatus defaults (100 for max HP,
            // attack, defense, speed and critical). It also gets a new buff holder of its own
            // carrying only THROUGH; the buff argument is not used here.
            m_Status = new BattleStatus();
            m_Buff = new BattleBuff(this, null);
            m_Buff.AttachBuffFromID(BattleDefine.BUFF_ID.THROUGH, 1f, -1f);
        }

        // These assignments run on both branches.
        IsLeft = isLeft;
        ShadowHideHeight = m_ShadowHideHeight;
        m_TerritorySuffix = territorySuffix;

        // Attack linking is skipped for link id 0 or for a gimmick without an attack collider. The
        // scan takes the first map gimmick whose collider carries the same LinkId; if none
        // matches, LinkHitList receives null together with the id.
        if (attackLinkId != 0 && AttackCollider != null)
        {
            BattleAttackCollider otherAttackCollider = null;
            // 攻撃ギミックリンクIDをもつ攻撃ギミックコライダーを取得
            for (int i = 0; i < SQ_BattleCtrl.Instance.Map.Gimmicks.Count; ++i)
            {
                BattleGimmick otherGimmick = SQ_BattleCtrl.Instance.Map.Gimmicks[i];
                if (otherGimmick.AttackCollider != null && otherGimmick.AttackCollider.LinkId == attackLinkId)
                {
                    otherAttackCollider = otherGimmick.AttackCollider;
                    break;
                }
            }
            AttackCollider.LinkHitList(otherAttackCollider, attackLinkId);
        }

        // Goes through the ModeChange override below, so the starting motion already decides
        // whether the model is shown.
        this.ModeChange(motionId);
    }
    /// <summary>更新</summary>
    public override void Update()
    {
        // Re-applied every frame: hit stop freezes the Animator at speed 0, otherwise it follows
        // GameTimeScale. This replaces the GameTimeScaleSelf value set by OnChangeTimeScale.
        if (m_Animator != null)
        {
            if (IsHitStop)
            {
                m_Animator.speed = 0.0f;
            }
            else
            {
                m_Animator.speed = GameTimeScale;
            }
        }
        base.Update();
    }

    //アニメーション変更
    public override void ModeChange(BattleDefine.CHARA_MODE mode)
    {
        //モーション変更
        base.ModeChange(mode);

        // Reads m_BattleMotionData after base.ModeChange has run, and an AnimeId of "continue"
        // leaves the model untouched. Without an Animator, the model is visible only for the
        // AnimeId "model". With an Animator, an id that IsNullOrNullStringOrEmpty accepts hides
        // the model, and any other id shows it and fires the Animator trigger of that name.
        if (m_BattleMotionData != null && m_BattleMotionData.AnimeId != "continue" && m_Model != null)
        {
            //アニメーションコンポーネントが無い場合
            if (m_Animator == null)
            {
                m_Model.gameObject.SetActive(m_BattleMotionData.AnimeId == "model");
            }
            else if (StringExtension.IsNullOrNullStringOrEmpty(m_BattleMotionData.AnimeId) == true)
            {
                m_Model.gameObject.SetActive(false);
            }
            else
            {
                m_Model.gameObject.SetActive(true);
                m_Animator.SetTrigger(m_BattleMotionData.AnimeId);
            }
        }
    }
    /// <summary>ダメージモード変更</summary>
    public override bool DamageModeChange(BattleCharacterBase.DamageArg arg, out bool isUpperBlocked)
    {
        // Set first because the early return bypasses the base call. Gimmicks with
        // m_NotUseDamageMotion skip damage motions, go straight to DEAD_FLY and report true.
        isUpperBlocked = false;

        // ダメージモーション未使用の場合吹き飛びにする.
        if (m_NotUseDamageMotion)
        {
            this.ModeChange(BattleDefine.CHARA_MODE.DEAD_FLY);
            return true;
        }

        return base.DamageModeChange(arg, out isUpperBlocked);
    }
    /// <summary>アニメーションセット</summary>
    protected override bool SetAnim(SkeletonAnimation anim, string name, BattleEventObjectColor eventObj)
    {
        // "model" is the AnimeId ModeChange uses to show a gimmick without an Animator. It returns
        // true here without passing that name to the base.
        if (name == "model")
        {
            return true;
        }
        return base.SetAnim(anim, name, eventObj);
    }
    // 経過時間について
    public override void OnChangeTimeScale(bool enableNoTimeScaleFlag = true)
    {
        base.OnChangeTimeScale(enableNoTimeScaleFlag);
        if (m_Animator != null)
        {
            // Uses GameTimeScaleSelf, whereas Update sets GameTimeScale on every frame.
            m_Animator.speed = GameTimeScaleSelf;
        }
    }

    /// <summary>ギミックバフリセット</summary>
    public virtual void ResetGimmickBuff()
    {
    }

    // 表示切り替え時.
    public void SetDisp(bool disp)
    {
        // The layer-0 state hash is read before SetActive(false), while the Animator is still
        // active, and is replayed when the object is shown again. Reshowing therefore switches
        // back to that state.
        if (m_Animator != null && !disp)
        {
            AnimatorStateInfo info = m_Animator.GetCurrentAnimatorStateInfo(0);
            // 再生済みのステートハッシュ値を記憶.
            m_LastAnimatorHash = info.fullPathHash;
        }

        gameObject.SetActive(disp);

        // アニメーター有り＆再表示の時.
        if (m_Animator != null && disp)
        {
            // 強制的に初回再生ステートに. 停止.
            m_Animator.Play(m_LastAnimatorHash);
        }
    }


    //----------------------------------------------------------------------------------//
    // 設定済 データ.
    //----------------------------------------------------------------------------------//
    [SerializeField]
    public float m_BodySize;
    /// <summary>
    /// m_BodySize and this weight become SetGimmick's bodySize and bodyWeight; an m_BodySize of
    /// zero or less leaves bodyEnable off.
    /// </summary>
    [SerializeField]
    public float m_BodySizeWeight;
    /// <summary>
    /// This size and m_DamageBodyHeight are passed on as the damage hit size and height.
    /// </summary>
    [SerializeField]
    public float m_DamageBodySize;
    [SerializeField]
    public float m_DamageBodyHeight;
    [SerializeField]
    public float m_ShadowSize = 0.5f;
    /// <summary>
    /// Copied into ShadowHideHeight by Init on both branches.
    /// </summary>
    [SerializeField]
    private float m_ShadowHideHeight = 2f;
    [SerializeField]
    public float m_Height = 0.5f;
    /// <summary>
    /// Returned by the MiniHpHeight override.
    /// </summary>
    [SerializeField]
    public float m_MiniHpHeight = 1.1f;
    /// <summary>
    /// Optional; when it is null, ModeChange leaves visibility alone.
    /// </summary>
    [SerializeField]
    protected GameObject m_Model;
    /// <summary>
    /// Optional. When null, Update, OnChangeTimeScale and SetDisp skip speed and state handling,
    /// and ModeChange shows the model only for "model".
    /// </summary>
    [SerializeField]
    protected Animator m_Animator;
    /// <summary>
    /// When set, Init gives the gimmick a BattleInputDummy; otherwise its input is null.
    /// </summary>
    [SerializeField]
    protected bool m_IsUseInput;
    /// <summary>
    /// Makes DamageModeChange send every hit straight to DEAD_FLY.
    /// </summary>
    [SerializeField]
    protected bool m_NotUseDamageMotion;
    /// <summary>
    /// Exposed read-only through IsFieldDisp, and nothing in this class changes it.
    /// </summary>
    [SerializeField]
    private bool m_IsFieldDisp;

    //----------------------------------------------------------------------------------//
    // 内部 データ.
    //----------------------------------------------------------------------------------//
    private int m_LastAnimatorHash;
    // 所有地判別用文字列.
    private string m_TerritorySuffix;

    /// <summary>親</summary>
    private BattleCharacterBase m_RootParent;
}
