/*
 * Drives a controllable battle character on top of BattleCharacterBase. The Init coroutine loads
 * its sprites, cut-in data, status, buffs and skill slots, calls the base Init, and finally sets
 * m_IsInit, which Update waits for. Each frame, Update may write automatic input into m_Input (for
 * auto mode, NPCs or BERSERK), lets the lead character switch to a benched one, ticks skill
 * cooldowns and plays charge effects for a held attack button, then hands over to base.Update. A
 * skill chosen through OnConditionChangeFunc sets m_CurrentSkillIndex, which makes the motion,
 * attack and move lookups read that skill's tables until a motion lookup misses. Two gauges are
 * shared state: the super-skill gauge, filled by hits taken and dealt and spent by super skills,
 * and the switch gauge, refilled by UpdateBackGround while benched and zeroed on switch-out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// BattlePlayer
/// </summary>
public class BattlePlayer : BattleCharacterBase
{
    /// <summary>
    /// Init済みか
    /// </summary>
    private bool m_IsInit;

    /// <summary>
    /// PlayerAttakLayer
    /// </summary>
    private int m_AttackTargetLayer;

    /// <summary>
    /// Switch gauge value. Init and ParamResetForRetry start it at 10, SwitchBackGround zeroes it
    /// on switch-out, UpdateBackGround raises it while benched up to a cap of 10 or 20, and
    /// ChargeMax sets it to 20. SwitchCoolTimeRate is already 1 at 10, and IsSwitchOver needs the
    /// full 20, so the range from 10 to 20 allows a switch without the over state.
    /// </summary>
    private float m_SwitchCoolTime;

    /// <summary>
    /// 攻撃力超必殺ゲージ
    /// </summary>
    private float m_SuperSkillGaugeMax;

    /// <summary>
    /// 攻撃力超必殺ゲージ
    /// </summary>
    private float m_SuperSkillGauge;

    /// <summary>
    /// アクセサリ
    /// </summary>
    private BattleSkill[] m_Skills;

    /// <summary>
    /// チャージエフェクトの開始時間
    /// </summary>
    private float m_ChargeEffectStartPressTime;

    /// <summary>
    /// チャージエフェクトの終了時間
    /// </summary>
    private float m_ChargeEffectLastTime;

    /// <summary>
    /// This and the next field hold the charge effect entries last played for the current hold of
    /// the attack button. Update compares each new lookup against them so that an entry plays once
    /// instead of every frame, and both fields are cleared when the press time drops to zero.
    /// ModeChange also forgets the main entry when the new motion has a different ChargeEffectId.
    /// </summary>
    protected BattleEffectData m_BattleChargeEffectData;
    protected BattleEffectData m_BattleChargeLoopEffectData;

    /// <summary>
    /// Sound entries for the main and loop charge timelines. They work like the effect fields
    /// above: a BattleSeData equal to the stored one is not played again on the next frame.
    /// </summary>
    protected BattleSeData m_BattleChargeSeData;
    protected BattleSeData m_BattleChargeLoopSeData;

    /// <summary>
    /// 次のチャージ攻撃開始に必要なコイン数
    /// </summary>
    private int m_NextChargeNeedCount;

    /// <summary>
    /// Holds the m_DamageData for which the attack-press effect in Update was last played. Pressing
    /// attack during one hit therefore plays that effect once. The field is cleared as soon as
    /// IsDamage ends, so the next hit can trigger it again.
    /// </summary>
    private BattleAttackData m_ReversalAttackData;

    /// <summary>
    /// 防いだときの攻撃者を返す。
    /// </summary>
    private BattleCharacterBase m_DodgeAttacker;

    /// <summary>
    /// True from switch-out until switch-in. While it is set, ModeChange turns any wait mode into
    /// SWITCH_OUT, and ConditionChangeBuff forwards buff changes to the background UI.
    /// </summary>
    private bool m_IsSwitchOutFlag;

    /// <summary>
    /// Counts the times this character became the active one: through SetStartPlayer, each
    /// switch-in, and the lead branch of ParamResetForRetry, which first resets it to 0.
    /// </summary>
    private int m_ActiveCount;

    private CharaVO m_CharacterVo;
    private Sprite m_SuperSkillCutInSprite;

    /// <summary>
    /// Created in Init for every type. Update, UpdateAfterPos, ModeChange, the IsLeft setter and
    /// switch-in forward their events to it, and the end of KORYU_SHADOW or a retry calls End.
    /// </summary>
    private BattleShadowAvater m_ShadowAvater;

    /// <summary>
    /// Rises by one per Update while InvalidTime is positive. StatusColor zeroes alpha on even
    /// counts, so the sprite blinks every other frame during invulnerability.
    /// </summary>
    private int m_InvalidFrameCount = 0;

    /// <summary>
    /// Built in Init only for PLAYER characters that pass CheckThrowable. A non-null value is
    /// exactly what CheckCondition requires for COMMON_THROW_ENABLE_HIT_ATTACK_AND_DAMAGE_MODE, and
    /// Update ticks it each frame.
    /// </summary>
    private BattleCommonThrow m_CommonThrow;

    /// <summary>
    /// Set in Init only when a non-empty user name is given; otherwise MiniHpName returns null.
    /// </summary>
    private string m_MiniHpName;

    /// <summary>
    /// スキルインデックス
    /// </summary>
    private int m_CurrentSkillIndex = -1;

    public bool IsSwitchOutFlag
    {
        get { return m_IsSwitchOutFlag; }
    }

    /// <summary>
    /// For NPCs, Update puts the character back at this position after IsFallEnd, sets WAIT, and
    /// warps the nav mesh agent there too.
    /// </summary>
    public Vector3 InitialStagePos
    {
        get;
        set;
    }

    /// <summary>
    /// The setter ignores writes unless the character type is PHOTON_PLAYER or SHADOW_AVATER. Other
    /// types change the skill index only through OnConditionChangeFunc and the miss fallback in
    /// GetMotionAndAnyData.
    /// </summary>
    public int CurrentSkillindex
    {
        get { return m_CurrentSkillIndex; }
        set
        {
            if (CharacterType == CHARACTER_TYPE.PHOTON_PLAYER || CharacterType == CHARACTER_TYPE.SHADOW_AVATER)
            {
                m_CurrentSkillIndex = value;
            }
        }
    }

    public int NextChargeNeedCount
    {
        get { return m_NextChargeNeedCount; }
    }

    /// <summary>
    /// 防いだ時の攻撃者を返す。
    /// </summary>
    public BattleCharacterBase DodgeAttacker { get { return m_DodgeAttacker; } }

    public CharaVO CharacterVo { get { return m_CharacterVo; } }

    /// <summary>
    /// 奥義カットイン
    /// </summary>
    private Sprite SuperSkillCutInSprite
    {
        get { return m_SuperSkillCutInSprite; }
    }

    /// <summary>
    /// BREAK用カットインキャラクター
    /// </summary>
    private SkeletonAnimation BreakCutInFacePrefab
    {
        get { return CutInParam.m_BreakCutIn; }
    }

    public BattleShadowAvater ShadowAvater
    {
        get { return m_ShadowAvater; }
    }

    /// <summary>
    /// 無敵状態か
    /// </summary>
    public override bool IsNoArmor { get { return BattleDefine.CHARA_MODE_Extension.IsThrown(m_Mode); } }

    /// <summary>
    /// Puts the character's own master first, then the master of each non-null skill slot in slot
    /// order. The array is sized from EnableSkillNum, so it has no gaps: slots [own, null] give two
    /// entries, and [own, accessory] give three.
    /// </summary>
    public override BattleMasterData[] AllMaster
    {
        get
        {
            BattleMasterData[] list = new BattleMasterData[1 + EnableSkillNum];

            list[0] = m_BattleMaster;

            int offset = 1;
            for (int i = 0; i < m_Skills.Length; i++)
            {
                if (m_Skills[i] == null)
                {
                    continue;
                }

                list[offset++] = m_Skills[i].m_BattleMaster;
            }

            return list;
        }
    }

    /// <summary>
    /// オールヒット対象
    /// </summary>
    public override int AttackTargetLayer
    {
        get { return this.m_AttackTargetLayer; }
    }

    public override Color StatusColor
    {
        get
        {
            Color color;

            if (this.IsPinch && !IsDead && !Buff.IsBuff(BattleDefine.BUFF_ID.BODY_BLACK))
            {
                // The pinch blink has a 0.4 game-second period. frame is the 0.4 bucket of the
                // previous frame's time, and lerp is how far the current time has moved past that
                // bucket start, clamped to 0..1. Example: GameTime 1.0 and delta 0.02 give frame
                // floor(0.98/0.4)=2 and frameTime 2.5, so lerp is 0.5 and the even frame blends
                // half red, half white. Odd buckets run the blend the other way, so the colour
                // swings red to white and back.
                int frame = (int)((SQ_BattleCtrl.Instance.GameTime - SQ_BattleCtrl.Instance.GameDeltTime) / 0.4F);
                float frameTime = SQ_BattleCtrl.Instance.GameTime / 0.4F;
                float lerp = frameTime - frame;
                lerp = Mathf.Min(lerp, 1);
                lerp = Mathf.Max(lerp, 0);
                if (frame % 2 == 0)
                {
                    color = (Color.red * lerp) + (Color.white * (1 - lerp));
                }
                else
                {
                    color = (Color.white * lerp) + (Color.red * (1 - lerp));
                }
                color.r = Mathf.Min(color.r, 1F);
                color.a = Mathf.Min(color.a, 1F);
            }
            else
            {
                color = base.StatusColor;
            }

            // Invulnerability overrides both the pinch colour and the base colour: alpha is zeroed
            // on even frame counts only, which produces a blink rather than hiding the sprite.
            if (InvalidTime > 0 && m_InvalidFrameCount % 2 == 0)
            {
                color.a = 0;
            }

            return color;
        }
    }

    public override float MiniHpHeight
    {
        get { return ImageParam.m_MiniHpHeight; }
    }

    /// <summary>
    /// Only the setter is overridden. After the base updates facing, the shadow avatar is told
    /// through OnReturn.
    /// </summary>
    public override bool IsLeft
    {
        set
        {
            base.IsLeft = value;
            if (m_ShadowAvater != null) { m_ShadowAvater.OnReturn(); }
        }
    }

    public override BattleDefine.REGION TargetRegion { get { return BattleDefine.REGION.ENEMY | BattleDefine.REGION.ENEMY_GIMMICK; } }

    /// <summary>
    /// Any remaining InvalidTime makes the character fully invalid. During a dash with
    /// DashInvalidTime left, the result is raised to ALL unless the base already reports DODGE, so
    /// that OnDodge can still detect a dodge.
    /// </summary>
    public override BattleDefine.INVALID_TYPE Invalid
    {
        get
        {
            if (InvalidTime > 0)
            {
                return BattleDefine.INVALID_TYPE.ALL;
            }

            BattleDefine.INVALID_TYPE baseType = base.Invalid;
            if (baseType != BattleDefine.INVALID_TYPE.DODGE && BattleDefine.CHARA_MODE_Extension.IsDash(m_Mode) && DashInvalidTime > 0)
            {
                return BattleDefine.INVALID_TYPE.ALL;
            }

            return baseType;
        }
    }

    /// <summary>
    /// チャージエフェクトの再生が終了したか
    /// </summary>
    public override bool IsChargeEnd
    {
        get
        {
            // True once the main charge timeline has produced an entry with a non-empty EffectId
            // during the current hold. Update clears the field on release, and ModeChange clears
            // it on a motion whose ChargeEffectId differs.
            return 
                this.m_BattleChargeEffectData != null && 
                !string.IsNullOrEmpty(this.m_BattleChargeEffectData.EffectId);
        }
    }

    /// <summary>
    /// 攻撃力超必殺ゲージの割合
    /// </summary>
    public float SuperSkillGaugeRate
    {
        get
        {
            // The rate is compared with 1 in IsSuperSkillEnable. ChargeSuperSkillGauge caps the
            // gauge at the maximum, so charging alone never lifts the rate past 1.
            return m_SuperSkillGauge / m_SuperSkillGaugeMax;
        }
    }


    /// <summary>
    /// 攻撃力超必殺ゲージ
    /// </summary>
    public float SuperSkillGauge
    {
        get
        {
            return m_SuperSkillGauge;
        }
    }


    /// <summary>
    /// 超必殺ゲージの最大値
    /// </summary>
    public float SuperSkillGaugeMax
    {
        get
        {
            return m_SuperSkillGaugeMax;
        }
    }

    /// <summary>
    /// While true, ChargeSuperSkillGauge returns without changing anything. The direct assignments
    /// in ChargeMax, ParamResetForRetry, SuperSkillSuccess and the COUNTER_OUGI branch still apply.
    /// </summary>
    public bool IsPauseSuperSKillGauge
    {
        get;
        set;
    }

    /// <summary>
    /// スワップゲージの割合
    /// </summary>
    public float SwitchCoolTimeRate
    {
        get
        {
            // Normalises the switch gauge against 10 and caps the result at 1. For example, 5
            // gives 0.5, while 10 and 15 both give 1. A background slot must reach 1 before Update
            // lets the lead switch to it.
            return Mathf.Min(m_SwitchCoolTime / 10F, 1F);
        }
    }


    public float SwitchCoolTime
    {
        get
        {
            return m_SwitchCoolTime;
        }
    }

    public bool IsSwitchOver
    {
        get
        {
            // 20 can be reached only through ChargeMax or through UpdateBackGround when its cap is
            // 20. On switch-in, this state selects SWITCH_IN2 instead of APPEAR_END.
            return m_SwitchCoolTime >= 20;
        }
    }

    public bool IsTutorialSwitch
    {
        get;
        set;
    }

    /// <summary>
    /// Never true while dead or while game time is stopped (delta at or below zero). Otherwise it
    /// is true only when the current chain lists ON_SUPER_SKILL or ON_SUPER_SKILL_IN_AIR_DAMAGE
    /// among its next conditions. A dead lead uses IsDeadEnd in Update instead.
    /// </summary>
    public bool CanSwitch
    {
        get
        {
            if (this.IsDead || SQ_BattleCtrl.Instance.GameDeltTime <= 0F)
            {
                return false;
            }

            if (m_BattleChainData != null)
            {
                for (int i = 0; i < m_BattleChainData.NextConditionTypes.Length; i++)
                {
                    BattleDefine.CONDITION condition = m_BattleChainData.NextConditionTypes[i];
                    if (condition == BattleDefine.CONDITION.ON_SUPER_SKILL || condition == BattleDefine.CONDITION.ON_SUPER_SKILL_IN_AIR_DAMAGE)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    public int ActiveCount { get { return m_ActiveCount; } }

    public BattleCharacterImageParam ImageParam { get; private set; }

    /// <summary>
    /// カットインパラメータ
    /// </summary>
    public BattleCharacterCutInParam CutInParam { get; private set; }

    /// <summary>
    /// フォームチェンジパラメータ
    /// </summary>
    public BattleCharacterCutInParam_FormChange CutInParamFormChange { get; private set; }

    /// <summary>
    /// Counts the non-null skill slots. After Init the array has two slots and slot 0 is always
    /// filled, so the result is 1 or 2.
    /// </summary>
    public int EnableSkillNum
    {
        get
        {
            int ret = 0;
            for (int i = 0; i < m_Skills.Length; i++)
            {
                BattleSkill skill = m_Skills[i];
                if (skill != null)
                {
                    ret++;
                }
            }

            return ret;
        }
    }

    public BattleSkill[] Skills
    {
        get { return m_Skills; }
    }

    /// <summary>
    /// Slot 0 is the character's own skill, built from accessory_default. The next getter returns
    /// slot 1, which exists only when the first equipment slot holds an accessory, and null
    /// otherwise.
    /// </summary>
    public BattleSkill CharacterSkill
    {
        get { return m_Skills[0]; }
    }

    /// <summary>
    /// アクセサリスキル
    /// </summary>
    public BattleSkill Skill
    {
        get { return m_Skills.Length > 1 ? m_Skills[1] : null; }
    }

    public BattleSkill CurrentSkill
    {
        // An index of -1 means no skill is overriding the motion lookups, and this getter returns
        // null.
        get { return CurrentSkillindex >= 0 ? m_Skills[CurrentSkillindex] : null; }
    }

    public bool IsBreak { get; private set; }

    /// <summary>
    /// ピンチ状態か
    /// </summary>
    public bool IsPinch
    {
        get
        {
            // Drives the red blink in StatusColor and the one-time pinch voice in
            // DamageModeChange.
            return this.HpBarRate <= SQ_BattleCtrl.Instance.GameConstPinchHpRate;
        }
    }

    public bool IsPinchVoice { get; private set; }

    private float InvalidTime { get; set; }

    private float DashInvalidTime { get; set; }

    /// <summary>
    /// True when the current chain allows ATTACK1 as a next motion, which means a fresh attack
    /// string can start. False without chain data.
    /// </summary>
    public bool CanFirstAttack
    {
        get
        {
            BattleChainData chainData = m_BattleChainData;

            if (chainData == null)
            {
                return false;
            }

            BattleDefine.CHARA_MODE[] motions = chainData.NextMotionIds;
            for (int i = 0; i < motions.Length; i++)
            {
                if (motions[i] == BattleDefine.CHARA_MODE.ATTACK1)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public BattleCommonThrow CommonThrow { get { return m_CommonThrow; } }

    public bool IsNpc
    {
        get
        {
            return this.CharacterType == CHARACTER_TYPE.NPC || this.CharacterType == CHARACTER_TYPE.PHOTON_NPC;
        }
    }

    /// <summary>
    /// 名前表示
    /// </summary>
    public override string MiniHpName { get { return m_MiniHpName; } }

    /// <summary>
    /// The enemy the auto routine in Update is steering toward. It is rechosen under several
    /// conditions there, and ResetAutoTarget and OnDestroy clear it.
    /// </summary>
    private BattleCharacterBase AutoTarget { get; set; }
    /// <summary>
    /// AutoCoolTime holds the drawn NPC pause length and AutoCoolTimeCount counts it down. An
    /// issued auto attack press sets AutoCoolTime to 0, and damage sets it to 1 with a count of 0.
    /// </summary>
    private float AutoCoolTime { get; set; }

    private float AutoCoolTimeCount { get; set; }
    /// <summary>
    /// A positive AutoCoolTime blocks a new pause from starting. The 1 set on damage therefore
    /// keeps the pause off until the next auto attack press sets it back to 0.
    /// </summary>
    private bool IsCoolTimeAndAttackEnd
    {
        get
        {
            return AutoCoolTime <= 0;
        }
    }

    /// <summary>
    /// 攻撃が当たるか移動限界時間になるとターゲットを変更する
    /// </summary>
    private float AutoMoveTimeCount { get; set; }

    /// <summary>
    /// Game time of the last frame in which the lead was more than one unit ahead of this NPC in
    /// the scroll direction. It decides how long an NPC keeps advancing after the waves end.
    /// </summary>
    private float AutoNextMapMoveStartTime { get; set; }

    /// <summary>
    /// Reach area for the first auto attack, built by InitAutoData. Update aims the stick at its
    /// nearest point to the target.
    /// </summary>
    private BattleShape AutoAttackStartShape { get; set; }

    private BattleAttackData FirstAttackData { get; set; }
    private BattleMoveData FirstMoveData { get; set; }

    /// <summary>
    /// Combines character type, the battle's AutoMode, the coop master-client check and the debug
    /// switch. Because || binds loosest, an active BERSERK buff makes this true on its own.
    /// </summary>
    private bool IsAuto
    {
        get
        {
            return ((CharacterType == CHARACTER_TYPE.PLAYER && SQ_BattleCtrl.Instance.AutoMode != SQ_BattleCtrl.AUTO_MODE.OFF) ||
                (CharacterType == CHARACTER_TYPE.NPC || CharacterType == CHARACTER_TYPE.PHOTON_NPC && 
                    (SVO.battle_coop_party == null || SVO.battle_coop_party.IsMasterClient))) && IsDebugAutoEnable || IsBerserk;
        }
    }

    private bool IsBerserk
    {
        get { return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.BERSERK); }
    }

    private bool IsDebugAutoEnable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Rolled together with each NPC pause. When set, the next attack is pressed without the homing
    /// range check.
    /// </summary>
    private bool IsAutoGorillaAttack { get; set; }

    /// <summary>
    /// IsDamage from the previous Update. Its falling edge, when a hit state ends, forces the auto
    /// routine to pick a new target.
    /// </summary>
    private bool OldIsDamage { get; set; }

    /// <summary>
    /// クエストリザルトで使うダメージ表示用
    /// </summary>
    public float TotalDamage { get; private set; }

    /// <summary>
    /// 使用した超必の数
    /// </summary>
    public int SuperSkillCount { get; private set; }

    public override bool IsResetOnChangeAnim { get { return false; } }

    /// <summary>
    /// Runs in a fixed order, each load waiting by yielding frames: attack layer and name, status
    /// and buff creation, buff effect loading, an optional ExGuard load, the mini character prefab,
    /// cut-in data for PLAYER, skill PreInit, the base Init, gauge setup, tagging of super-skill
    /// attacks, skill Init coroutines, then the shadow avatar, the throw helper and the condition
    /// hook. m_IsInit is set last, so Update stays idle until everything here has finished.
    /// </summary>
    public IEnumerator Init(
        MonoBehaviour coroutineRoot,
        CHARACTER_TYPE charType,
        ushort unitId,
        CharaVO characterVo,
        CharaVO leaderVo,
        CharaVO friendVo,
        string userName,
        IBattleInput input,
        int backGroundIndex,
        string chapter_id,
        string quest_id,
        Action<BattleCharacterBase> OnDeadEndEvent)
    {
        // 判定レイヤー
        this.m_AttackTargetLayer = LayerMask.NameToLayer("BattleAttackToEnemy");

        if (!string.IsNullOrEmpty(userName))
        {
            this.m_MiniHpName = userName;
        }

        m_CharacterVo = characterVo;
        chara_special_skill_level_mast_VO specialSkillVo = characterVo.m_chara_special_skill_level_mast_VO;
        string characterId = characterVo.chara_id;
        // Builds the key "chara_type" followed by the master's chara_type. It is one of the motion
        // id sources passed to the base Init.
        string chara_type = "chara_type" + (characterVo != null ? characterVo.m_chara_mast_VO.chara_type : string.Empty);

        string superSkillMotionId = (characterVo != null ? specialSkillVo.motion_id : string.Empty);

        BattleStatus status = new BattleStatus();
        // The status combines this character with the leader and friend VOs and returns the buff
        // set. The buff effects are cached under the PLAYER flag before anything else loads.
        BattleBuff buff = status.Create(characterVo, leaderVo, friendVo, this);

        yield return StartCoroutine(SQ_BattleCtrl.Instance.EffectManager.LoadBuff(this, buff, BattleDefine.CACHE_FLAG.PLAYER));

        if (buff != null && buff.IsBuff(BattleDefine.BUFF_ID.GURENGAN_SLAYER))
        {
            bool isLoadFinished = false;
            // The callback argument is ignored. The flag only tells the polling loop that the load
            // has completed.
            SQ_BattleCtrl.Instance.EffectManager.LoadOne("ExGuard", (BattleEffectBase BattleEffectBase) =>
            {
                isLoadFinished = true;
            });
            while (!isLoadFinished)
            {
                yield return null;
            }
        }

        // キャラクターイメージのロード、リーダースキルによるイメージチェンジをそれぞれ読み込む
        SkeletonAnimation animPrefab = null;

        // The displayed character can differ from the party character. The quest's chara set
        // mapping for this chapter and quest picks the id used for the mini character, the cut-in
        // and the cut-in image.
        string view_chara_id = battle_quest_chara_set_mast_Proxy.GetChangeCharaId(chapter_id, quest_id, this.m_CharacterVo.chara_id);

        ResourceUtil.LoadMiniChara(view_chara_id, (GameObject obj) =>
        {
            animPrefab = obj.GetComponent<SkeletonAnimation>();
        });
        // Polls one frame at a time until the load callback has assigned the prefab's
        // SkeletonAnimation.
        while (animPrefab == null)
        {
            yield return null;
        }

        if (animPrefab == null)
        {
            m_BaseDebug.LogError(view_chara_id + " の読み込みに失敗しました");
        }

        this.ImageParam = animPrefab.GetComponent<BattleCharacterImageParam>();

        if (this.ImageParam == null)
        {
            m_BaseDebug.LogError(view_chara_id + " の読み込みに失敗しました。　BattleCharacterImageParamがない");
        }

        //// 煙とか
        BattleBoneTrace[] cacheDust = animPrefab.GetComponentsInChildren<BattleBoneTrace>();
        // Every BattleBoneTrace child object in the loaded prefab is destroyed before the prefab
        // is handed to the base Init.
        for (int i = 0; i < cacheDust.Length; i++)
        {
            UnityEngine.Object.Destroy(cacheDust[i].gameObject);
        }

        // Unity's Object.Destroy takes effect at the end of the frame, so yielding once lets the
        // destroyed children disappear before the prefab is used.
        yield return null;

        // プレイヤーはCutInParamを読み込む
        if (charType == CHARACTER_TYPE.PLAYER)
        {
            // Only the PLAYER type loads cut-in data. CutInParam provides BreakCutInFacePrefab,
            // and the form-change parameters come from the same object. The wait loop runs until
            // CutInParam is non-null.
            ResourceUtil.LoadCharaCutin(view_chara_id, (GameObject obj) =>
            {
                this.CutInParam = obj.GetComponent<BattleCharacterCutInParam>();
                if (this.CutInParam == null)
                {
                    m_BaseDebug.LogError(view_chara_id + " のカットインの読み込みに失敗しました");
                }

                this.CutInParamFormChange = obj.GetComponent<BattleCharacterCutInParam_FormChange>();
            });
            while (this.CutInParam == null)
            {
                yield return null;
            }

            // The flag is set before the null check, so the wait ends even when no texture
            // arrives. In that case m_SuperSkillCutInSprite stays null.
            bool isCutinImageLoaded = false;
            ResourceUtil.LoadCutinCharaImage(view_chara_id, (Texture2D tex) =>
            {
                isCutinImageLoaded = true;
                if (tex == null)
                {
                    m_BaseDebug.LogError(view_chara_id + " の奥義カットインの読み込みに失敗しました");
                    return;
                }

                // The sprite is made only when a texture was loaded.
                this.m_SuperSkillCutInSprite = Sprite.Create(tex, new Rect(0F, 0F, tex.width, tex.height), Vector2.zero);
                if (this.m_SuperSkillCutInSprite == null)
                {
                    m_BaseDebug.LogError(view_chara_id + " の奥義カットインの読み込みに失敗しました");
                }
            });
            while (!isCutinImageLoaded)
            {
                yield return null;
            }
        }

        //// アクセサリバフ
        this.m_Skills = new BattleSkill[2];

        // Slot 0 is always created from the character's default accessory. Slot 1 is created only
        // when the first equipment slot has a non-empty accessory_id; otherwise it stays null, and
        // every slot loop in this class skips it.
        this.m_Skills[0] = new BattleSkill();
        this.m_Skills[0].PreInit(characterVo.accessory_default, this);

        if (characterVo.slot.Count > 0)
        {
            if (!string.IsNullOrEmpty(characterVo.slot[0].accessory_id))
            {
                this.m_Skills[1] = new BattleSkill();
                // For PLAYER, the entry found by unique id in SVO.accessory_list is preferred.
                // Other types, or a failed lookup, use the slot's own accessory_vo.
                AccessoryVO realAccessory = SVO.accessory_list.GetAccessoryVOByUqid(characterVo.slot[0].accessory_vo.accessory_uqid);
                if (charType != CHARACTER_TYPE.PLAYER || realAccessory == null)
                {
                    realAccessory = characterVo.slot[0].accessory_vo;
                }
                this.m_Skills[1].PreInit(realAccessory, this);
            }
        }

        if (characterVo.m_chara_mast_VO != null)
        {
            // The body capsule radius feeds several size arguments. For example, a radius of 0.5
            // passes 0.5, 0.5, true, 0.5 and 3, and a radius of 0 passes false for the flag.
            float capsuleRadius = (this.m_BodyCollider as CapsuleCollider).radius;

            var initArg = new CharacterBaseInitArg();

            // The string array orders the motion sources as character id, super-skill motion id,
            // chara type key, "player" and "null". The loaded prefab, stats, buffs, input and
            // death callback go along with it.
            initArg.SetAll(
                charType,
                BattleDefine.REGION.PLAYER,
                unitId,
                characterVo.m_chara_mast_VO.chara_name,
                characterVo.level,
                status,
                buff,
                input,
                animPrefab.gameObject, null,
                BattleDefine.SHADER_TYPE.NORMAL,
                new string[] { characterId, superSkillMotionId, chara_type, "player", "null" },
                this.m_CharacterVo.chara_id,
                capsuleRadius,
                capsuleRadius,
                (capsuleRadius > 0F),
                capsuleRadius,
                capsuleRadius * 6F,
                1F,
                this.m_Shadow.transform.localScale.x,
                characterVo.damage_move_weight,
                1F,
                OnDeadEndEvent
                );
            Init(initArg);
        }
        else
        {
            m_BaseDebug.LogError(characterId + " のマスター読み込みに失敗しました");
        }

        // Starting gauges: the switch gauge at 10 (its rate is already 1, but not the over state)
        // and the super-skill gauge at 0 of the character's max charge.
        m_SwitchCoolTime = 10f;
        m_SuperSkillGaugeMax = characterVo.current_super_skill_max_charge;
        m_SuperSkillGauge = 0F;

        // Every attack from the character's master with an id from 40100 to 40900 inclusive gets
        // one shared BattleSkill made by InitBySuperSkill. The tables read here are those the base
        // Init has just set up.
        List<BattleAttackData> attackDataList = m_BattleMaster.m_BattleAttack.GetAll();
        var skillData = new BattleSkill();
        skillData.InitBySuperSkill(this);
        for (int i = 0; i < attackDataList.Count; i++)
        {
            BattleAttackData attackData = attackDataList[i];
            if (40100 <= attackData.Id && attackData.Id <= 40900)
            {
                attackData.SkillData = skillData;
            }
        }
        // Skill Init coroutines run on coroutineRoot rather than on this object. Slot 1 repeats
        // the PreInit check, so it is initialised only when it was created.
        yield return coroutineRoot.StartCoroutine(this.m_Skills[0].Init(this, m_BattleMaster.m_BattleVoice, true));
        if (characterVo.slot.Count > 0)
        {
            if (!string.IsNullOrEmpty(characterVo.slot[0].accessory_id))
            {
                yield return coroutineRoot.StartCoroutine(this.m_Skills[1].Init(this, m_BattleMaster.m_BattleVoice, false));
            }
        }

        // A shadow avatar is created for every character type. Its hooks are called from many
        // places below, each guarded by a null check.
        this.m_ShadowAvater = new BattleShadowAvater();
        this.m_ShadowAvater.Init(this);

        // The common throw helper exists only for PLAYER characters that CheckThrowable accepts.
        // Without it, throw conditions in CheckCondition fail.
        if (charType == CHARACTER_TYPE.PLAYER && this.CheckThrowable())
        {
            this.m_CommonThrow = new BattleCommonThrow();
            this.m_CommonThrow.Init(this);
        }

        // From here on, chain condition changes reach OnConditionChangeFunc, which selects skills
        // and spends the super-skill gauge.
        this.OnConditionChange += OnConditionChangeFunc;

        ModeChange(BattleDefine.CHARA_MODE.WAIT);

        this.m_IsInit = true;
    }

    /// <summary>
    /// Reuses another player's loaded state instead of loading again. Name, VO, image parameters,
    /// skill array and gauges are copied to target, and then the base Init, PostInitAfterEffect and
    /// the init flag are run on target.
    /// </summary>
    public void CopyInit(CharacterBaseInitArg arg, BattlePlayer target)
    {
        target.m_AttackTargetLayer = m_AttackTargetLayer;
        target.m_MiniHpName = m_MiniHpName;
        target.m_CharacterVo = m_CharacterVo;
        target.ImageParam = ImageParam;
        // The array reference is shared, so target and source use the same BattleSkill objects,
        // cooldowns and counts.
        target.m_Skills = m_Skills;
        target.m_SwitchCoolTime = m_SwitchCoolTime;
        target.m_SuperSkillGaugeMax = m_SuperSkillGaugeMax;
        target.m_SuperSkillGauge = m_SuperSkillGauge;

        target.NoGameTimeScale = NoGameTimeScale;
        target.Init(arg);
        // PostInitAfterEffect runs the override below, which also builds target's auto attack
        // data, before target starts updating.
        target.PostInitAfterEffect();
        target.m_IsInit = true;
    }

    /// <summary>
    /// 通常技始動技を持つ？
    /// </summary>
    /// <returns></returns>
    private bool CheckThrowable()
    {
        // Throwable if the COMMON_THROW_POWER_UP revise value is positive or the DEFAULT_THORWABLE
        // buff is present.
        if (this.CharacterVo.GetReviseValue(CharaReviseType.COMMON_THROW_POWER_UP) > 0)
        {
            return true;
        }

        if (this.Buff != null && this.Buff.IsBuff(BattleDefine.BUFF_ID.DEFAULT_THORWABLE))
        {
            return true;
        }

        return false;
    }

    public override void PostInitAfterEffect()
    {
        base.PostInitAfterEffect();

        InitAutoData();
    }

    /// <summary>
    /// Sets FirstAttackData, FirstMoveData and AutoAttackStartShape, which the auto routine uses
    /// for range checks. The default id comes from the parameter, and the MODE_CHANGE buff passes a
    /// mode-change motion instead. If the character's own tables lack either entry, the effects for
    /// that id up to time 99 are scanned. For each bullet effect, the bullet's master is loaded and
    /// its motion 100 at time 0 supplies the attack and move, so the last bullet found decides.
    /// </summary>
    private void InitAutoData(int firstAttackId = 20015)
    {
        this.FirstAttackData = GetAttackData(firstAttackId);
        this.FirstMoveData = m_BattleMove.Get(firstAttackId, 0, 0, 0, 0, 0, 0, this);
        if (FirstAttackData != null && FirstMoveData != null)
        {
            // The circle's second argument is the move's X plus the attack shape's OffsetX. For
            // example, an X of 1.0 and an offset of 0.5 give 1.5. The attack's width and height
            // are passed through.
            this.AutoAttackStartShape = new BattleShape(BattleDefine.ATTACK_SHAPE.CIRCLE, FirstMoveData.X + FirstAttackData.Shape.OffsetX, FirstAttackData.Shape.Width, FirstAttackData.Shape.Height);
        }
        else
        {
            List<BattleEffectData> effectDataList = m_BattleEffect.GetDatas(firstAttackId, 99F);
            for (int j = 0; j < effectDataList.Count; j++)
            {
                if (!effectDataList[j].IsBullet)
                {
                    continue;
                }

                string[] motionIds = BattleBullet.GetMotionIdArray(effectDataList[j].EffectId);
                BattleMasterData bulletMaster = BattleMasterData.Load(motionIds, null, null);
                BattleMotionData bulletMotionData = bulletMaster.m_BattleMotion.Get(100, 0);

                FirstAttackData = bulletMaster.m_BattleAttack.GetEnableAttackData(bulletMotionData.AttackId);
                FirstMoveData = bulletMaster.m_BattleMove.Get(bulletMotionData.MoveId, 0, 0, 0, 0, 0, 0, this);
                this.AutoAttackStartShape = new BattleShape(BattleDefine.ATTACK_SHAPE.CIRCLE, FirstMoveData.X + FirstAttackData.Shape.OffsetX, FirstAttackData.Shape.Width, FirstAttackData.Shape.Height);
            }
        } 
    }

    /// <summary>
    /// PreFinalize runs before the base teardown. Afterwards the references held here are dropped.
    /// </summary>
    protected override void OnDestroy()
    {
        PreFinalize();

        base.OnDestroy();

        this.m_Skills = null;

        this.m_BattleChargeEffectData = null;
        this.m_BattleChargeLoopEffectData = null;
        this.m_BattleChargeSeData = null;
        this.m_BattleChargeLoopSeData = null;

        m_CharacterVo = null; 
        this.ImageParam = null;
        this.CutInParam = null;
        this.m_SuperSkillCutInSprite = null;
        this.AutoTarget = null;
    }

    /// <summary>
    /// Bullets fired by this character release their own throw children as well. Update calls this
    /// just before a lead switch.
    /// </summary>
    public override void ReleaseThrowChild()
    {
        base.ReleaseThrowChild();

        for (int i = 0; i < m_BulletList.Count; i++)
        {
            m_BulletList[i].ReleaseThrowChild();
        }
    }

    /// <summary>
    /// 正規のライフサイクル以外で消すのに必要なデータを破棄
    /// </summary>
    public void PreFinalize()
    {
        // Destroys the billboard component, puts the skin back to "normal" and resets each colour
        // controller, clearing its slot. OnDestroy calls this first, and it can also run on its
        // own for removals outside the normal lifecycle.
        BattleBillboard bil = AnimEventObject;
        if (bil != null)
        {
            UnityEngine.Object.Destroy(bil);
        }

        //アニメ置き換え初期化
        this.SetAnimSkin(m_Anim, "normal");

        for (int j = 0; j < m_AnimColor.Length; j++)
        {
            if (m_AnimColor[j] != null)
            {
                m_AnimColor[j].Reset();
                m_AnimColor[j] = null;
            }
        }
    }

    /// <summary>
    /// Full restore: HP, break, deadly and pinch voice flags, the switch gauge at 20 (over state),
    /// a full super-skill gauge and the buff charges. The buff repairs that follow depend on the
    /// current buff sums.
    /// </summary>
    public void ChargeMax()
    {
        Hp = MaxHp;
        IsBreak = false;
        IsDeadly = false;
        IsPinchVoice = false;
        OverWriteVoiceKey = null;
        m_SwitchCoolTime = 20;
        m_SuperSkillGauge = m_SuperSkillGaugeMax;

        this.Buff.ChargeMax();

        // Restores WOODEN_DUMMY up to the backed-up count by attaching only the difference. For
        // example, a backup of 3 with a current sum of 1 attaches 2.
        if (m_WoodenDummyTimesBackup > Buff.GetBuffParamSum(BattleDefine.BUFF_ID.WOODEN_DUMMY))
        {
            float num = m_WoodenDummyTimesBackup - Buff.GetBuffParamSum(BattleDefine.BUFF_ID.WOODEN_DUMMY);
            Buff.AttachBuffFromID(BattleDefine.BUFF_ID.WOODEN_DUMMY, num, -1);
        }

        // COUNT_BUFF is rebuilt to the COUNT_LIMIT_BUFF sum. The same refill runs again after
        // SHISHIOU_GUTS_PARGE is reattached from the master buff list.
        if (Buff.IsBuff(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF))
        {
            Buff.DetachBuff(BattleDefine.BUFF_ID.COUNT_BUFF);
            Buff.AttachBuffFromID(BattleDefine.BUFF_ID.COUNT_BUFF, Buff.GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF), -1);
        }

        Buff.AttachTargetBuffFromList(CharacterVo.m_chara_mast_VO.buff, BattleDefine.BUFF_ID.SHISHIOU_GUTS_PARGE);

        if (Buff.IsBuff(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF))
        {
            Buff.DetachBuff(BattleDefine.BUFF_ID.COUNT_BUFF);
            Buff.AttachBuffFromID(BattleDefine.BUFF_ID.COUNT_BUFF, Buff.GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF), -1);
        }

        // A character on the field gets its mini HP shown; a benched one only has its HP gauge
        // reset.
        bool isPlayer = false;
        for (int i = 0; i < SQ_BattleCtrl.Instance.FieldPlayers.Count; i++)
        {
            if (SQ_BattleCtrl.Instance.FieldPlayers[i] == this)
            {
                isPlayer = true;
                break;
            }
        }

        if (isPlayer)
        {
            BattleUiMiniHp.Show(Vector3.zero);
        }
        else
        {
            BattleUiMiniHp.m_HpGauge.Reset(this);
        }
    }

    /// <summary>
    /// Returns the character to its starting state for a retry. Gauges go back to their Init
    /// values, skills are recharged, child effects are removed, and buffs are rebuilt from the
    /// current party, leader and helper. The lead enters START_WAVE_IN and is activated, others
    /// wait hidden, and the shadow avatar is ended and hidden.
    /// </summary>
    public void ParamResetForRetry()
    {
        Hp = MaxHp;
        IsBreak = false;
        IsDeadly = false;
        IsPinchVoice = false;
        OverWriteVoiceKey = null;

        m_ActiveCount = 0;
        SuperSkillCount = 0;
        TotalDamage = 0F;
        AutoNextMapMoveStartTime = 0;
        m_SwitchCoolTime = 10;
        m_SuperSkillGauge = 0F;

        for (int i = 0; i < m_Skills.Length; i++)
        {
            if (m_Skills[i] != null)
            {
                m_Skills[i].ChargeMax();
            }
        }

        // 子エフェクト削除
        List<BattleEffectBase> copyList = new List<BattleEffectBase>(m_ChildEffects);
        // The loop walks a copy, so any change that OnChildEffectDelete makes to m_ChildEffects
        // does not affect it. The real list is cleared afterwards in any case.
        for (int i = 0; i < copyList.Count; i++)
        {
            if (copyList[i] != null)
            {
                OnChildEffectDelete(copyList[i]);
                copyList[i] = null;
            }
        }

        m_ChildEffects.Clear();

        // Death-end buff handling runs on the old buff set before it is emptied and replaced by a
        // fresh BattleBuff from status.Create.
        m_Buff.DetachBuffOnDeadEnd();

        if (this == SQ_BattleCtrl.Instance.Player)
        {
            ModeChange(BattleDefine.CHARA_MODE.START_WAVE_IN);
        }
        else
        {
            ModeChange(BattleDefine.CHARA_MODE.WAIT);
        }

        m_Buff.BuffList.Clear();

        // Stats are rebuilt from the party entry with this Id. The helper is null when there is no
        // battle helper.
        CharaVO chara = SVO.battle_party.GetByID(this.Id);
        CharaVO leader = SVO.battle_party.leader_chara;
        CharaVO helper = null;

        if (SVO.battle_helper != null)
        {
            helper = SVO.battle_helper.m_HelperChara;
        }

        BattleStatus status = new BattleStatus();
        BattleBuff buff = status.Create(chara, leader, helper, this);

        m_Buff = buff;
        m_Status = status;

        this.Buff.ChargeMax();
        BattleUiMiniHp.m_HpGauge.Reset(this);
        BattleUiMiniHp.m_Buff.ResetBuff();

        // Only the current lead stays active and counts an activation. Everyone else is
        // deactivated and has the mini HP closed.
        bool isLead = this == SQ_BattleCtrl.Instance.Player;
        this.gameObject.SetActive(isLead);
        if (!isLead)
        {
            BattleUiMiniHp.Close();
        }
        else
        {
            m_ActiveCount++;
        }

        // Stops any running shadow avatar and hides its player object, so a retry starts without
        // it.
        if (m_ShadowAvater != null)
        {
            m_ShadowAvater.End();
            if (m_ShadowAvater.ShadowPlayer != null)
            {
                m_ShadowAvater.ShadowPlayer.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Order matters here. Automatic input is written into m_Input before the switch check and
    /// before base.Update consumes it. A lead switch can return early, which skips everything after
    /// it. Charge effects read the press time before the release reset near the end, and the shadow
    /// avatar's pre and post hooks wrap the whole update.
    /// </summary>
    public override void Update()
    {
        if (!m_IsInit)
        {
            return;
        }

        if (m_ShadowAvater != null)
        {
            m_ShadowAvater.OnPreUpdate();
        }

        // NPCs and berserk characters never keep external input. The press is cleared, the last
        // press time is pushed to 999 as if it were long ago, and the stick is zeroed, so only the
        // auto routine below can supply input.
        if (CharacterType == CHARACTER_TYPE.PHOTON_NPC || CharacterType == CHARACTER_TYPE.NPC || this.IsBerserk)
        {
            m_Input.IsAttackButtonPressNow = false;
            m_Input.AttackButtonLastPressTime = 999;
            m_Input.StickInput = Vector2.zero;
        }

        // Auto control is skipped while switching in or out, during events, and while game time is
        // stopped.
        if (IsAuto && !IsSwitchOut && !IsSwitchIn && !SQ_BattleCtrl.Instance.IsEvent)
        {
            if (SQ_BattleCtrl.Instance.GameDeltTime > 0F)
            {
                bool hasAttackCondition = false;
                bool hasAttackFirstAttackCondition = false;
                bool hasMoveCondition = true;
                bool hasStickCondition = false;
                // Scans the chain's next conditions. An attack or hold-attack condition sets
                // hasAttackCondition, and one whose motion is ATTACK1 also sets
                // hasAttackFirstAttackCondition. A STICK condition sets hasStickCondition.
                // hasMoveCondition stays true.
                if (m_BattleChainData != null)
                {
                    for (int i = 0; i < m_BattleChainData.NextConditionTypes.Length; i++)
                    {
                        BattleDefine.CONDITION condition = m_BattleChainData.NextConditionTypes[i];
                        if (condition == BattleDefine.CONDITION.ON_ATTACK || condition == BattleDefine.CONDITION.HOLD_ATTACK)
                        {
                            hasAttackCondition = true;
                            if (m_BattleChainData.NextMotionIds[i] == BattleDefine.CHARA_MODE.ATTACK1)
                            {
                                hasAttackFirstAttackCondition = true;
                            }
                        }
                        if (condition == BattleDefine.CONDITION.STICK)
                        {
                            hasStickCondition = true;
                        }
                    }
                }
                // NPCs skip enemies whose HP ratio is under GameConstPlayerAutoNoTargetHpRate. The
                // 1.1 ceiling excludes nothing at HP ratios up to 1.
                float minTargetHp = CharacterType == CHARACTER_TYPE.NPC ? SQ_BattleCtrl.Instance.GameConstPlayerAutoNoTargetHpRate : 0F;
                float maxTargetHp = CharacterType == CHARACTER_TYPE.NPC ? 1.1F : 1.1F;
                float minBossTargetHp = 0F;
                // For NPCs, bosses under 10% HP are left alone while any living non-boss enemy
                // remains. For example, a boss at a ratio of 0.08 with one minion alive is
                // skipped.
                if (CharacterType == CHARACTER_TYPE.NPC)
                {
                    for (int i = 0; i < SQ_BattleCtrl.Instance.Map.Enemies.Count; i++)
                    {
                        if (!SQ_BattleCtrl.Instance.Map.Enemies[i].IsBossEnemy && !SQ_BattleCtrl.Instance.Map.Enemies[i].IsDead)
                        {
                            minBossTargetHp = 0.1F;
                            break;
                        }
                    }
                }

                // Keeps the last wall contact whose owner is valid and lies ahead, with the x
                // difference times MoveSign at or above zero. A blocking wall forces a retarget
                // and is exempt from the gimmick filter below.
                BattleCharacterBase hitWall = null;
                for (int i = 0; i < BodyCollider.HitWalls.Count; i++)
                {
                    if (BodyCollider.HitWalls[i].Parent == null || BodyCollider.HitWalls[i].Parent.IsAllInvalid)
                    {
                        continue;
                    }

                    if ((BodyCollider.HitWalls[i].Parent.transform.position.x - transform.position.x) * MoveSign < 0)
                    {
                        continue;
                    }

                    hitWall = BodyCollider.HitWalls[i].Parent;
                }

                // A new target is searched when: there is none; the homing target equals the last
                // hit target but is not the auto target; this character has just left the damage
                // state; the target is dead, down or untargetable; ATTACK1 is available and the
                // target is juggled in the air (an NPC with a ready skill keeps it); either HP
                // floor applies; moving has lasted past GameConstPlayerAutoMoveLimitTime; or a
                // wall blocks the way.
                if (this.AutoTarget == null ||
                    m_HomingTarget != null && m_HomingTarget == m_LastTarget && this.AutoTarget != m_HomingTarget ||
                    OldIsDamage && !IsDamage ||
                    AutoTarget.IsDead || AutoTarget.IsDown || !AutoTarget.IsTargetable() ||
                    hasAttackFirstAttackCondition && AutoTarget.IsDamage && AutoTarget.IsAir && (CharacterType != CHARACTER_TYPE.NPC || (!IsSkillEnable(0) && !IsSkillEnable(1))) ||
                    AutoTarget.Hp / AutoTarget.MaxHp < minTargetHp ||
                    AutoTarget.IsBossEnemy && (AutoTarget.Hp / AutoTarget.MaxHp) < minBossTargetHp ||
                    AutoMoveTimeCount > SQ_BattleCtrl.Instance.GameConstPlayerAutoMoveLimitTime ||
                    hitWall != null)
                {
                    // Searches the enemy and enemy gimmick regions around this position, accepting
                    // only candidates that the filter below lets through.
                    this.AutoTarget = BattleUtili.FindTarget(
                        this.transform.position,
                        99F, 0F, 180F, BattleDefine.REGION.ENEMY | BattleDefine.REGION.ENEMY_GIMMICK, false,
                        (BattleCharacterBase enemy) =>
                        {
                            if (enemy.IsAllInvalid)
                            {
                                return false;
                            }

                            if (enemy.IsAir && enemy.IsDamage)
                            {
                                return false;
                            }

                            if (enemy.IsDown)
                            {
                                return false;
                            }

                            // Plain gimmicks are skipped unless they are fake clones, the wall in
                            // the way, or battle-condition gimmicks.
                            if (!enemy.IsFakeClone && hitWall != enemy && !enemy.IsBattleConditionGimmick && enemy.CharacterType == BattleCharacterBase.CHARACTER_TYPE.GIMMICK)
                            {
                                return false;
                            }

                            if (!enemy.IsTargetable())
                            {
                                return false;
                            }

                            if (enemy.Buff != null && enemy.Buff.IsBuff(BattleDefine.BUFF_ID.HYPER_ARMER))
                            {
                                return false;
                            }

                            if (enemy.Hp / enemy.MaxHp < minTargetHp)
                            {
                                return false;
                            }

                            if (enemy.IsBossEnemy && (enemy.Hp / enemy.MaxHp) < minBossTargetHp)
                            {
                                return false;
                            }

                            // With the 1.1 ceiling, this excludes only candidates whose HP ratio
                            // is at 1.1 or above.
                            if (enemy.Hp / enemy.MaxHp >= maxTargetHp)
                            {
                                return false;
                            }

                            // A BattleGimmick outside the map's move area cannot be chosen.
                            if (enemy is BattleGimmick && !SQ_BattleCtrl.Instance.Map.IsInMoveArea(enemy.transform.position))
                            {
                                return false;
                            }


                            return true;
                        });

                    // A fresh target restarts the movement timer that limits how long the auto
                    // routine chases one enemy.
                    AutoMoveTimeCount = 0;
                }

                OldIsDamage = IsDamage;

                // An NPC whose pause has ended starts a new pause whenever the chain again allows
                // ATTACK1.
                bool isCoolTimeCheckMode = false;
                if (IsCoolTimeAndAttackEnd && CharacterType == CHARACTER_TYPE.NPC && m_BattleChainData != null)
                {
                    for (int i = 0; i < m_BattleChainData.NextMotionIds.Length; i++)
                    {
                        if (m_BattleChainData.NextMotionIds[i] == BattleDefine.CHARA_MODE.ATTACK1)
                        {
                            isCoolTimeCheckMode = true;
                            break;
                        }
                    }
                }

                // Draws a pause of 1 to 2 seconds and rolls the attack-without-range-check flag
                // against GameConstPlayerAutoGorillaProba. No input is given this frame. For
                // example, a 1.5 second pause at a delta of 0.5 leaves three frames of waiting.
                if (isCoolTimeCheckMode)
                {
                    AutoCoolTimeCount = AutoCoolTime = UnityEngine.Random.Range(1F, 2F);
                    IsAutoGorillaAttack = UnityEngine.Random.Range(0, 1F) < SQ_BattleCtrl.Instance.GameConstPlayerAutoGorillaProba;
                }
                else if (AutoCoolTimeCount > 0 && CharacterType == CHARACTER_TYPE.NPC && !SQ_BattleCtrl.Instance.Map.IsAllWaveEnd)
                {
                    // Counts the pause down while waves remain. Taking damage cuts the pause to 0
                    // and holds AutoCoolTime at 1, so the next frame goes straight to attacking.
                    AutoCoolTimeCount -= SQ_BattleCtrl.Instance.GameDeltTime;
                    if (IsDamage)
                    {
                        AutoCoolTime = 1;
                        AutoCoolTimeCount = 0;
                    }
                }
                else if (AutoTarget != null && m_BattleChainData != null)
                {
                    // The target is approached through the nearest point of the first-attack shape
                    // to the target, not through the target's centre.
                    BattleShape attackShape = AutoAttackStartShape;
                    Vector3 pos = BattleCollisionUtil.GetNearPos(this.transform.position, attackShape, AutoTarget.transform.position);
                    Vector2 inputVec = new Vector2(pos.x - transform.position.x, pos.z - transform.position.z);
                    // Auto input is generated only when nothing else has already set input this
                    // frame.
                    if (!m_Input.IsAnyInput)
                    {
                        bool isAutoAttackStartTargetRightMove = (AutoTarget.transform.position.x - transform.position.x) * MoveSign >= 0;
                        bool isAttackInput = false;
                        if (!IsSkill)
                        {
                            // Attacks when the gorilla flag is set, or when the first attack data
                            // exists and CheckHomingRange accepts the target. Because
                            // hasMoveCondition is always true, facing does not matter for that
                            // check.
                            if (IsAutoGorillaAttack || (hasMoveCondition || isAutoAttackStartTargetRightMove) && FirstMoveData != null && CheckHomingRange(this.AutoTarget, FirstMoveData, FirstAttackData))
                            {
                                if (hasAttackCondition)
                                {
                                    m_Input.IsAttackButtonPressNow = true;
                                    m_Input.AttackButtonLastPressTime = 0;
                                    AutoCoolTime = 0;
                                    AutoMoveTimeCount = 0;
                                }
                                else
                                {
                                    // When the chain has no attack condition but offers
                                    // ON_SKILL_ANY, an NPC presses the first slot that has charges
                                    // left. index advances with j, null slots included, so it
                                    // equals the slot number.
                                    for (int i = 0; i < m_BattleChainData.NextConditionTypes.Length; i++)
                                    {
                                        BattleDefine.CONDITION conditionType = m_BattleChainData.NextConditionTypes[i];

                                        if (CharacterType == CHARACTER_TYPE.NPC && conditionType == BattleDefine.CONDITION.ON_SKILL_ANY)
                                        {
                                            int index = 0;
                                            for (int j = 0; j < m_Skills.Length; j++)
                                            {
                                                BattleSkill skill = m_Skills[j];
                                                if (skill != null && skill.SkillCount > 0)
                                                {
                                                    m_Input.SetSkillButton(index);
                                                    break;
                                                }
                                                index++;
                                            }
                                        }
                                    }
                                }

                                // When attacking, the stick points straight at the target's
                                // centre.
                                inputVec = new Vector2(AutoTarget.transform.position.x - transform.position.x, AutoTarget.transform.position.z - transform.position.z);
                                m_Input.StickInput = inputVec.normalized;
                                isAttackInput = true;
                            }
                        }

                        // Within 0.8 units of the approach point (squared length under 0.64), the
                        // stick is aimed at the target itself. Otherwise, outside skills and super
                        // skills, it walks toward the approach point. The nav mesh provides the
                        // direction when there is one.
                        if (!isAttackInput && inputVec.sqrMagnitude < 0.64F)
                        {
                            inputVec = new Vector2(AutoTarget.transform.position.x - transform.position.x, AutoTarget.transform.position.z - transform.position.z);
                            m_Input.StickInput = inputVec.normalized;
                        }
                        else if (!isAttackInput && !IsSkill && !IsSuperSkill)
                        {
                            // During a common attack, movement continues only if the chain accepts
                            // stick input. Movement time counts toward the retarget limit.
                            if (!IsCommonAttack || hasStickCondition)
                            {
                                AutoMoveTimeCount += SQ_BattleCtrl.Instance.GameDeltTime;

                                if (m_NavMesh != null)
                                {
                                    m_Input.StickInput = m_NavMesh.UpdateAndGetAngle(pos);
                                }
                                else
                                {
                                    m_Input.StickInput = inputVec.normalized;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without a target or chain data, the character advances along the stage. When
                    // this flag is true, the block below sets a stick direction. It starts true
                    // only with no stick input after all waves have ended.
                    bool charaMoveStop = m_Input.StickInput == Vector2.zero && SQ_BattleCtrl.Instance.Map.IsAllWaveEnd;
                    bool isReverseScroll = SQ_BattleCtrl.Instance.Map.BattleStageParam.m_ReverseScroll;
                    float moveSign = (!isReverseScroll ? 1F : -1F);

                    // For an NPC, the start time is refreshed while the lead is more than one unit
                    // ahead in the scroll direction. The NPC therefore keeps advancing until 0.5
                    // seconds after the lead stops being that far ahead.
                    if (IsNpc && charaMoveStop)
                    {
                        if ((SQ_BattleCtrl.Instance.Player.transform.position.x - transform.position.x) * moveSign > 1F)
                        {
                            AutoNextMapMoveStartTime = SQ_BattleCtrl.Instance.GameTime;
                        }

                        float timePast = SQ_BattleCtrl.Instance.GameTime - AutoNextMapMoveStartTime;

                        charaMoveStop = timePast < 0.5F;
                    }

                    if (charaMoveStop)
                    {
                        // Probes one unit ahead in the scroll direction, with -1 on reverse-scroll
                        // stages.
                        Vector3 checkPos = transform.position + new Vector3(moveSign, 0F, 0F);
                        bool moveIsSearched = false;

                        // If the side wall or an unbreakable wall blocks the way ahead, the code
                        // looks for a free lane in one-unit z steps inside the move area, first
                        // upward and then downward. For example, from z 2 with yMax 5 it checks 3
                        // and 4 before trying downward. The stick then moves only along z.
                        if ((!isReverseScroll ? IsRightWall : IsLeftWall) ||
                            SQ_BattleCtrl.Instance.Map.SearchUnbreakableWall(checkPos, BodyCollider.BodySize) != null)
                        {
                            Rect moveArea = SQ_BattleCtrl.Instance.Map.MoveArea;
                            // 上方向にマップがあるなら上に
                            for (float zOffset = transform.position.z + 1; zOffset < moveArea.yMax; zOffset += 1F)
                            {
                                checkPos.z = zOffset;
                                if (SQ_BattleCtrl.Instance.Map.SearchUnbreakableWall(checkPos, BodyCollider.BodySize) == null)
                                {
                                    m_Input.StickInput = new Vector2(0F, (zOffset < transform.position.z ? -1 : 1));
                                    moveIsSearched = true;
                                    break;
                                }
                            }

                            // 下方向にマップがあるなら下に
                            for (float zOffset = transform.position.z - 1; zOffset > moveArea.yMin && !moveIsSearched; zOffset -= 1F)
                            {
                                checkPos.z = zOffset;
                                if (SQ_BattleCtrl.Instance.Map.SearchUnbreakableWall(checkPos, BodyCollider.BodySize) == null)
                                {
                                    m_Input.StickInput = new Vector2(0F, (zOffset < transform.position.z ? -1 : 1));
                                    moveIsSearched = true;
                                    break;
                                }
                            }
                        }

                        // With no blocking found, or no free lane, the stick pushes straight along
                        // the scroll direction.
                        if (!moveIsSearched)
                        {
                            float stickX = (!isReverseScroll ? 1F : -1F);
                            m_Input.StickInput = new Vector2(stickX, 0F);
                        }
                    }
                }
            }
        }

        // Only the lead handles switching. On forced-lose maps, or when changes are disabled, a
        // dead lead stays in place and the rest of this Update is skipped.
        if (this == SQ_BattleCtrl.Instance.Player)
        {
            if (IsDeadEnd && SQ_BattleCtrl.Instance.Map.CurrentMapParam != null && SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ForceLoseBattle)
            {
                return;
            }

            if (IsDeadEnd && SQ_BattleCtrl.Instance.IsDisableChange)
            {
                return;
            }

            // A living lead may switch only where CanSwitch allows it; a dead lead always attempts
            // a switch.
            if (CanSwitch || IsDeadEnd)
            {
                int switchIndex = -1;
                for (int i = 0; i < 2; i++)
                {
                    // A switch press within the pre-input window picks the first background slot
                    // whose gauge rate has reached 1. The use is counted and the press cleared. A
                    // fresh press on a slot that is not ready plays "se028" instead.
                    if (m_Input.CharacterSwitchLastPressTime(i) < SQ_BattleCtrl.Instance.ScaledPreInputTime)
                    {
                        if (SQ_BattleCtrl.Instance.BackGroundPlayers[i].SwitchCoolTimeRate >= 1F)
                        {
                            switchIndex = i;

                            SVO.m_QuestRegisterBattleVO.m_UseSwitchButtonCount++;
                            m_Input.ResetCharacterSwitchButtonLastPress(i);
                            break;
                        }
                        else
                        {
                            if(m_Input.IsCharacterSwitchButtonPressNow(i))
                            {
                                SQ_BattleCtrl.Instance.SoundManager.PlaySe2D("se028");
                            }
                        }
                    }
                }

                // A dead lead switches with index -1. If SwitchPlayer returns a negative value,
                // the rest of this Update is skipped.
                if (switchIndex >= 0 || IsDeadEnd)
                {
                    this.ReleaseThrowChild();

                    if (SQ_BattleCtrl.Instance.SwitchPlayer(switchIndex) < 0)
                    {
                        return;
                    }
                }
            }
        }

        // Skill cooldowns advance only for the lead and for NPCs, and not while dead or during
        // events.
        if (this == SQ_BattleCtrl.Instance.Player || this.CharacterType == CHARACTER_TYPE.NPC || this.CharacterType == CHARACTER_TYPE.PHOTON_NPC)
        {
            if (!IsDead && m_Skills != null && !SQ_BattleCtrl.Instance.IsEvent)
            {
                for (int i = 0; i < m_Skills.Length; i++)
                {
                    BattleSkill skillData = m_Skills[i];
                    if (skillData != null)
                    {
                        // The SKILL_RECOVERY_SPEED_UP mode multiplies recovery by the READ_BOOK
                        // buff, and slot 0 also gets CHARACTER_SKILL_GAUGE_RATEUP. For example, a
                        // delta of 0.02 with READ_BOOK 2 and rate-up 1.5 gives slot 0 0.06 and
                        // slot 1 0.04.
                        float add = 1F;
                        if (this.Mode == BattleDefine.CHARA_MODE.SKILL_RECOVERY_SPEED_UP)
                        {
                            add = m_Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.READ_BOOK, 1F);
                        }

                        if (skillData == CharacterSkill)
                        {
                            float addCharacterSkill = m_Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.CHARACTER_SKILL_GAUGE_RATEUP, 1F);
                            skillData.UpdateLocal(SQ_BattleCtrl.Instance.GameDeltTime * addCharacterSkill * add);
                        }
                        else
                        {
                            skillData.UpdateLocal(SQ_BattleCtrl.Instance.GameDeltTime * add);
                        }
                    }
                }
            }
        }

        // An NPC that has fallen off the stage returns to InitialStagePos in WAIT.
        if (this.CharacterType == CHARACTER_TYPE.NPC)
        {
            if (IsFallEnd)
            {
                ModeChange(BattleDefine.CHARA_MODE.WAIT);

                this.transform.position = this.InitialStagePos;

                if (m_NavMesh != null)
                {
                    m_NavMesh.Warp(InitialStagePos, false);
                }
            }
        }

        // On release, m_ChargeEffectLastTime goes back to this value, so a charge timeline starts
        // only once the button has been held past 0.2 seconds.
        const float PLAYER_CHARGE_EFFECT_TIME = 0.2F;

        // A revise value at or below zero is the locked case. Without UNLOCK_CHARGE_ATTACK,
        // motions whose ChargeEffectId is 20012 or 20033 have the hold wiped every frame and no
        // charge effect. Without UNLOCK_CHARGE_ATTACK2, id 20036 loses only the effect.
        bool isCharaSuperSkillCheck = m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_CHARGE_ATTACK) <= 0F;
        bool isCharaSuperSkill2Check = m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_CHARGE_ATTACK2) <= 0F;

        bool isCharaSkillCheck = true;

        // Under a coin limit, a missing COUNT_BUFF or too few coins for the next charge suppresses
        // the main charge effect.
        if (!CheckExceptionsForCharge())
        {
            isCharaSkillCheck = false;
        }

        if (isCharaSuperSkillCheck && m_BattleMotionData != null && (m_BattleMotionData.ChargeEffectId == 20012 || m_BattleMotionData.ChargeEffectId == 20033))
        {
            m_Input.AttackButtonPressTime = 0;
            m_Input.AttackButtonLastPressTime = 999;
            m_Input.IsAttackButtonPress = false;
            isCharaSkillCheck = false;
        }

        if (isCharaSuperSkill2Check && m_BattleMotionData != null && m_BattleMotionData.ChargeEffectId == 20036)
        {
            isCharaSkillCheck = false;
        }

        // The loop timeline's time runs from m_ChargeEffectLastTime. For example, an anchor of 0.2
        // and a press time of 1.0 give 0.8. Only entries that differ from the stored one are
        // played.
        if (m_Input.AttackButtonPressTime > m_ChargeEffectLastTime && m_BattleMotionData.ChargeLoopEffectId > 0)
        {
            float time = m_Input.AttackButtonPressTime - m_ChargeEffectLastTime;
            List<BattleEffectData> effectDataList = m_BattleEffect.GetDatas(m_BattleMotionData.ChargeLoopEffectId, time, m_BattleChargeLoopEffectData);
            for (int j = 0; j < effectDataList.Count; j++)
            {
                BattleEffectData effectData = effectDataList[j];
                if (m_BattleChargeLoopEffectData != effectData)
                {
                    PlayEffect(effectData, time);
                    m_BattleChargeLoopEffectData = effectData;
                }
            }

            List<BattleSeData> seDataList = m_BattleSe.GetDatas(m_BattleMotionData.ChargeLoopEffectId, time, m_BattleChargeLoopSeData);
            for (int j = 0; j < seDataList.Count; j++)
            {
                BattleSeData seData = seDataList[j];
                if (m_BattleChargeLoopSeData != seData)
                {
                    this.m_BattleChargeLoopSeData = seData;
                    PlaySe(seData);
                }
            }

            // When the loop timeline has no entry at this time, the anchor moves to the current
            // press time and the stored entries are cleared, so the loop starts again from zero.
            if (effectDataList.Count <= 0)
            {
                m_ChargeEffectLastTime = m_Input.AttackButtonPressTime;
                this.m_BattleChargeLoopEffectData = null;
                this.m_BattleChargeLoopSeData = null;
            }
        }

        // The main charge timeline's time runs from the press time captured in ModeChange when the
        // charge motion began, and it is gated by the unlock and coin checks above.
        if (m_Input.AttackButtonPressTime > m_ChargeEffectLastTime && m_BattleMotionData.ChargeEffectId > 0 && isCharaSkillCheck)
        {
            float time = m_Input.AttackButtonPressTime - m_ChargeEffectStartPressTime;
            List<BattleEffectData> effectDataList = m_BattleEffect.GetDatas(m_BattleMotionData.ChargeEffectId, time, m_BattleChargeEffectData);
            for (int j = 0; j < effectDataList.Count; j++)
            {
                BattleEffectData effectData = effectDataList[j];
                if (this.m_BattleChargeEffectData != effectData)
                {
                    PlayEffect(effectData, time);
                    this.m_BattleChargeEffectData = effectData;
                }
            }

            List<BattleSeData> seDataList = m_BattleSe.GetDatas(m_BattleMotionData.ChargeEffectId, time, m_BattleChargeSeData);
            for (int j = 0; j < seDataList.Count; j++)
            {
                BattleSeData seData = seDataList[j];
                if (this.m_BattleChargeSeData != seData)
                {
                    PlaySe(seData);
                    this.m_BattleChargeSeData = seData;
                }
            }
        }

        if (this.m_CommonThrow != null)
        {
            this.m_CommonThrow.Update();
        }

        // While damaged, pressing attack plays the effects for id 20300 once per received hit. The
        // last press time is then pushed to 999.
        if (IsDamage)
        {
            if (m_Input.IsAttackButtonPressNow && m_ReversalAttackData != m_DamageData)
            {
                this.m_ReversalAttackData = this.m_DamageData;

                List<BattleEffectData> effectDataList = m_BattleEffect.GetDatas(20300, 0F);
                for (int i = 0; i < effectDataList.Count; i++)
                {
                    BattleEffectData effectData = effectDataList[i];
                    PlayEffect(effectData);
                }

                m_Input.AttackButtonLastPressTime = 999;
            }
        }
        else
        {
            m_ReversalAttackData = null;
        }

        // InvalidTime counts down in this character's game delta, and each frame of it advances
        // the blink counter.
        if (InvalidTime > 0)
        {
            InvalidTime -= GameDeltaTime;
            m_InvalidFrameCount++;
        }

        // Dash invulnerability is dropped as soon as the mode is no longer a dash. Inside a dash,
        // it counts down only while the motion's Invalid marks the dash-invalid end.
        if (DashInvalidTime > 0)
        {
            if (!BattleDefine.CHARA_MODE_Extension.IsDash(m_Mode))
            {
                DashInvalidTime = 0F;
            }
            else
            {
                if (BattleDefine.INVALID_TYPE_Extension.IsDashInvalidEnd(m_BattleMotionData.Invalid))
                {
                    DashInvalidTime -= GameDeltaTime;
                }
            }
        }

        base.Update();

        // While BODY_FRYING lasts during common modes, the sprite is shifted every 0.5 seconds of
        // the buff's remaining time. The old time adds back this frame's delta because EffectTime
        // counts down.
        if (this.Buff != null && this.Buff.IsBuff(BattleDefine.BUFF_ID.BODY_FRYING) && this.IsCommon)
        {
            BattleBuffData buffdata = this.Buff.GetBuffDataTimeMin(BattleDefine.BUFF_ID.BODY_FRYING);

            float timeOld = buffdata.EffectTime + SQ_BattleCtrl.Instance.GameDeltTime;
            float timeNew = buffdata.EffectTime;

            // A crossing into an even bucket shifts by 0.1 and an odd one by 0.2. For example,
            // 2.51 falls to 2.49: bucket 5 becomes 4, which is even, so the shift is 0.1.
            int frameOld = (int)(timeOld / 0.5F);
            int frameNew = (int)(timeNew / 0.5F);

            if (frameOld != frameNew && this.m_AnimShift != null)
            {
                if (frameNew % 2 == 0)
                {
                    this.m_AnimShiftInv.ShiftToUpdate(new Vector3(0, 0.1F, 0), 0.5F, 0.95F);
                }
                else
                {
                    this.m_AnimShiftInv.ShiftToUpdate(new Vector3(0, 0.2F, 0), 0.5F, 0.95F);
                }
            }
        }

        // Releasing the button resets the loop anchor and forgets the played effect entries, so
        // the next hold starts both timelines fresh.
        if(m_Input.AttackButtonPressTime <= 0.0F)
        {
            m_ChargeEffectLastTime = PLAYER_CHARGE_EFFECT_TIME;
            this.m_BattleChargeLoopEffectData = null;
            this.m_BattleChargeEffectData = null;
        }

        // The shadow avatar's post hook runs after base.Update, so it sees this frame's final mode
        // and position.
        if (m_ShadowAvater != null)
        {
            m_ShadowAvater.OnPostUpdate();
        }
    }

    /// <summary>
    /// The shadow avatar is updated after the base has settled this frame's position.
    /// </summary>
    public override void UpdateAfterPos()
    {
        base.UpdateAfterPos();

        if (m_ShadowAvater != null)
        {
            m_ShadowAvater.OnUpdateAfterPos();
        }
    }

    /// <summary>
    /// モード変更処理
    /// </summary>
    public override void ModeChange(BattleDefine.CHARA_MODE mode)
    {
        // If the current motion is a down motion when any mode change happens, one second of
        // InvalidTime follows, which means full invulnerability and blinking.
        if (this.IsDownMotion)
        {
            this.InvalidTime = 1F;
        }

        // Entering a dash loads its invulnerability from the DASH_INVALID_TIME buff sum. Update
        // counts it down.
        if (BattleDefine.CHARA_MODE_Extension.IsDash(mode))
        {
            DashInvalidTime = Buff.GetBuffParamSum(BattleDefine.BUFF_ID.DASH_INVALID_TIME);
        }

        // Leaving the common modes under BODY_FRYING resets the body shift at once.
        if (this.Buff != null && this.Buff.IsBuff(BattleDefine.BUFF_ID.BODY_FRYING) && this.IsCommon && !BattleDefine.CHARA_MODE_Extension.IsCommon(mode))
        {
            this.m_AnimShiftInv.ShiftToUpdate(Vector3.zero, 0.000F, 1F);
        }

        // A benched character that would wait is sent to SWITCH_OUT instead.
        if (BattleDefine.CHARA_MODE_Extension.IsWait(mode) && this.IsSwitchOutFlag)
        {
            mode = BattleDefine.CHARA_MODE.SWITCH_OUT;
        }

        // The old motion is kept so that the charge and dodge transitions below can compare the
        // old motion with the new one.
        BattleMotionData oldData = this.m_BattleMotionData;

        base.ModeChange(mode);

        // もしかしたらエフェクトが消えているかもしれない
        if (m_BattleMotionData == null || (m_BattleChargeEffectData != null && m_BattleMotionData.ChargeEffectId != m_BattleChargeEffectData.Id))
        {
            // If the new motion has no data or a different ChargeEffectId, the stored entry is
            // forgotten, so its effect can play again.
            this.m_BattleChargeEffectData = null;
        }

        // The charge start anchor is taken only when a charge motion follows a motion without one.
        // Chained charge motions keep the first anchor; for example, entering at press time 0.6
        // makes the effect time count from 0.6.
        if (m_BattleMotionData != null && m_BattleMotionData.ChargeEffectId > 0)
        {
            if (oldData == null || oldData.ChargeEffectId <= 0)
            {
                m_ChargeEffectStartPressTime = m_Input.AttackButtonPressTime;
            }
        }

        // Leaving a DODGE motion while an attacker is recorded restores the time scale and closes
        // the ring. Entering a DODGE motion clears the attacker so that the next dodge can be
        // recorded.
        if (this.m_DodgeAttacker != null && oldData != null && oldData.Invalid == BattleDefine.INVALID_TYPE.DODGE)
        {
            EndDodge();
        }

        if (m_BattleMotionData != null && m_BattleMotionData.Invalid == BattleDefine.INVALID_TYPE.DODGE)
        {
            StartDodge();
        }

        if (m_ShadowAvater != null)
        {
            m_ShadowAvater.OnModeChange();
        }
    }

    /// <summary>
    /// Fills every out parameter from the selected skill's tables when that skill has a motion for
    /// this id and time, including the damage-time arguments for the move. When the lookup misses,
    /// the skill selection is cleared and the base tables are used.
    /// </summary>
    protected override void GetMotionAndAnyData(int id, float time,
        ref BattleMotionData motionData,
        ref BattleChainData chainData,
        ref BattleMoveData moveData,
        BattleAttackData attackData,
        ref List<BattleAttackData> attackDatas,
        BattleEffectData effectData,
        ref List<BattleEffectData> effectDatas,
        ref BattleColorData colorData,
        ref BattleRotData rotData,
        ref BattleSeData seData, ref BattleSkill skill)
    {
        // m_Skills is indexed directly, so the stored index must point at a created slot.
        if (this.m_CurrentSkillIndex >= 0)
        {
            BattleMotionData skillMotionData = this.m_Skills[this.m_CurrentSkillIndex].m_BattleMotion.Get(id, time);
            if (skillMotionData != null)
            {
                motionData = skillMotionData;
                skill = this.m_Skills[this.m_CurrentSkillIndex];
                chainData = skill.m_BattleChain.Get(motionData.ChainId, time, chainData);
                moveData = skill.m_BattleMove.Get(motionData.MoveId, time, this.m_DamageTime, this.m_DamageTimeRevGround, this.m_DamageTimeRevAir, this.m_DamageTime * this.DamageMoveWeight, this.m_MoveStartTime, this);
                attackDatas = skill.m_BattleAttack.GetDatas(motionData.AttackId, time, attackData);
                effectDatas = skill.m_BattleEffect.GetDatas(motionData.EffectId, time, effectData);
                colorData = skill.m_BattleColor.Get(motionData.EffectId, time);
                rotData = skill.m_BattleRot.Get(motionData.EffectId, time, rotData);
                seData = skill.m_BattleSe.Get(motionData.SeId, time);
                return;
            }
            else
            {
                this.m_CurrentSkillIndex = -1;
            }
        }

        base.GetMotionAndAnyData(id, time, ref motionData, ref chainData, ref moveData, attackData, ref attackDatas,
            effectData, ref effectDatas, ref colorData, ref rotData, ref seData, ref skill);
    }

    /// <summary>
    /// Like GetMotionAndAnyData, this reads the selected skill's attack table at time 0 when the
    /// skill has the motion. Unlike it, a miss falls back to the base without clearing the
    /// selection.
    /// </summary>
    public override BattleAttackData GetAttackData(int id)
    {
        if (this.m_CurrentSkillIndex >= 0)
        {
            BattleMotionData skillMotionData = this.m_Skills[this.m_CurrentSkillIndex].m_BattleMotion.Get(id, 0F);
            if (skillMotionData != null)
            {
                BattleMotionData motionData = skillMotionData;
                BattleSkill skill = m_Skills[this.m_CurrentSkillIndex];

                return skill.m_BattleAttack.GetEnableAttackData(motionData.AttackId);
            }
        }

        return base.GetAttackData(id);
    }

    public override BattleMoveData GetMoveData(int id)
    {
        if (this.m_CurrentSkillIndex >= 0)
        {
            BattleMotionData skillMotionData = this.m_Skills[this.m_CurrentSkillIndex].m_BattleMotion.Get(id, 0F);
            if (skillMotionData != null)
            {
                BattleSkill skill = this.m_Skills[this.m_CurrentSkillIndex];

                return skill.m_BattleMove.Get(skillMotionData.MoveId, 0, 0, 0, 0, 0, 0, this);
            }
        }

        return base.GetMoveData(id);
    }

    /// <summary>
    /// Whenever a skill is selected, the next move comes from its move table, with no motion check.
    /// </summary>
    protected override BattleMoveData GetNextMove(BattleMoveData moveData)
    {
        if (this.m_CurrentSkillIndex >= 0)
        {
            BattleSkill skill = this.m_Skills[this.m_CurrentSkillIndex];

            return skill.m_BattleMove.GetNext(moveData);
        }

        return base.GetNextMove(moveData);
    }

    /// <summary>
    /// attackDataIndex is a position in the GetAll list: of skill slot skillIndex when that is
    /// non-negative, otherwise of the character's own attack table.
    /// </summary>
    public BattleAttackData GetAttackDataByIndex(int attackDataIndex, int skillIndex)
    {
        if (skillIndex >= 0)
        {
            return this.m_Skills[skillIndex].m_BattleAttack.GetAll()[attackDataIndex];
        }

        return this.m_BattleAttack.GetAll()[attackDataIndex];
    }
    /// <summary>
    /// At least one charge is needed. A missing slot counts as 0.
    /// </summary>
    public override bool IsSkillEnable(int index)
    {
        return GetSkillCount(index) >= 1;
    }

    /// <summary>
    /// Ready when the gauge reaches its maximum, a rate of 1.
    /// </summary>
    public override bool IsSuperSkillEnable()
    {
        return SuperSkillGaugeRate >= 1F;
    }

    /// <summary>
    /// The base check must pass first. Certain condition types are then gated by revise values and
    /// buffs, and everything else returns the base result.
    /// </summary>
    public override bool CheckCondition(BattleChainData chainData, int index)
    {
        if (!base.CheckCondition(chainData, index))
        {
            return false;
        }

        // 派生解放
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.ON_JUST_ATTACK)
        {
            // Each isOk block below returns true only when its unlock is present. For example, a
            // branch to JUST_ATTACK7 needs UNLOCK_JUST_ATTACK2 above 0, while other just attacks
            // need UNLOCK_JUST_ATTACK1.
            bool isOk = true;

            if (chainData.NextMotionIds[index] == BattleDefine.CHARA_MODE.JUST_ATTACK7)
            {
                if (m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_JUST_ATTACK2) > 0F)
                {
                    isOk = false;
                }
            }
            else
            {
                if (m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_JUST_ATTACK1) > 0F)
                {
                    isOk = false;
                }
            }

            return !isOk;
        }

        // 派生解放
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.DUSH_ATTACK_ON_ATTACK)
        {
            // Dash attacks need a positive UNLOCK_DASH_ATTACK value.
            bool isOk = true;

            if (m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_DASH_ATTACK) > 0F)
            {
                isOk = false;
            }

            return !isOk;
        }

        // チェンジ攻撃
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_ON_ATTACK
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_2
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_4
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_6
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_8
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_BUFF_END_ANIME
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_BUFF_AUTO
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_FLICK
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.MODE_CHANGE_STICK
            )
        {
            // Every mode-change condition needs the MODE_CHANGE buff.
            return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.MODE_CHANGE);
        }

        // 溜め攻撃
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.ON_JUST_HOLD_ATTACK)
        {
            // A just-timed charge attack follows the same coin rule as the charge effect.
            return CheckExceptionsForCharge();
        }

        // EX攻撃
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.EX_ATTACK_FLICK_2
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.EX_ATTACK_FLICK_4
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.EX_ATTACK_FLICK
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.EX_ATTACK_FLICK_6
            || chainData.NextConditionTypes[index] == BattleDefine.CONDITION.EX_ATTACK_FLICK_8
            )
        {
            // EX flick attacks need UNLOCK_JUST_ATTACK1 and are blocked while MODE_CHANGE is
            // active.
            bool isOk = true;
            if (m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_JUST_ATTACK1) > 0F)
            {
                isOk = false;
            }

            if (Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.MODE_CHANGE))
            {
                isOk = false;
            }

            return !isOk;
        }

        // EXダッシュ攻撃
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.EX_DASH_FLICK)
        {
            // An EX dash needs a positive UNLOCK_DASH value or the DASH_CANCEL buff.
            bool isOk = true;
            if (m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_DASH) > 0 || Buff.IsBuff(BattleDefine.BUFF_ID.DASH_CANCEL))
            {
                isOk = false;
            }

            return !isOk;
        }

        // スキルダッシュ攻撃
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.SKILL_DASH_FLICK)
        {
            // A skill dash needs the SKILL_DASH_CANCEL buff.
            bool isOk = true;
            if (Buff.IsBuff(BattleDefine.BUFF_ID.SKILL_DASH_CANCEL))
            {
                isOk = false;
            }
            return !isOk;
        }

        // 起き上がり攻撃
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.RECOVER_BUFF_HOLD_ATTACK)
        {
            // A recovery attack needs either down-recover buff.
            return Buff.IsBuff(BattleDefine.BUFF_ID.DOWN_RECOVER) || Buff.IsBuff(BattleDefine.BUFF_ID.DOWN_RECOVER_COUNT);
        }

        // 通常技始動
        if (chainData.NextConditionTypes[index] == BattleDefine.CONDITION.COMMON_THROW_ENABLE_HIT_ATTACK_AND_DAMAGE_MODE)
        {
            // Available only to characters that have the common throw helper.
            return m_CommonThrow != null;
        }

        // Any other condition type gets the base result.
        return base.CheckCondition(chainData, index);
    }

    /// <summary>
    /// Limits only apply under COUNT_LIMIT_BUFF. In that case a COUNT_BUFF must be present and
    /// cover m_NextChargeNeedCount, which SetNextChargeLimit stores. For example, 3 coins with a
    /// need of 2 pass, and a need of 4 fails.
    /// </summary>
    private bool CheckExceptionsForCharge()
    {
        if (Buff.IsBuff(BattleDefine.BUFF_ID.COUNT_LIMIT_BUFF))
        {
            if (!Buff.IsBuff(BattleDefine.BUFF_ID.COUNT_BUFF))
            {
                return false;
            }

            if (!IsCoinEnough(m_NextChargeNeedCount))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 攻撃を受けた
    /// </summary>
    /// <returns>ダメージ</returns>
    public override BattleDamageUtili.DamageResult Damage(DamageArg arg)
    {
        // Recording the previous damage state means the red flash below starts only on a fresh
        // hit, not on every hit during a combo.
        bool wasDamage = IsDamage;
        BattleDamageUtili.DamageResult result = base.Damage(arg);

        // A PLAYER gains gauge for each non-heal hit, including misses. The damage counter counts
        // only real hits.
        if (this.CharacterType == CHARACTER_TYPE.PLAYER && result != null)
        {
            if (result.m_Damage > 0 || result.m_IsMiss)
            {
                if (!arg.AttackData.IsHeal)
                {
                    ChargeSuperSkillGauge(SQ_BattleCtrl.Instance.GameConstSuperSkillAddGaugeDamage, true);
                    if (!result.m_IsMiss)
                    {
                        SVO.m_QuestRegisterBattleVO.m_TotalDamageCount++;
                    }
                }
            }
        }

        // Only hits that land and carry a damage mode qualify for the flash.
        bool canChangeDamageColor = false;
        if (arg.AttackData != null && result != null && !result.m_IsMiss)
        {
            if (arg.AttackData.DamageMode != BattleDefine.CHARA_MODE.NONE)
            {
                canChangeDamageColor = true;
            }
        }

        // The character turns red and fades back to white over 0.4 while alive.
        if (canChangeDamageColor && !wasDamage && m_AnimColor[0] != null && !IsDead)
        {
            m_AnimColor[0].Set(Color.red);
            m_AnimColor[0].ColorToUpdate(Color.white, 0.4F, 1F);
        }
        return result;
    }

    /// <summary>
    /// Chooses special reactions before the base damage handling, in priority order: the guts buff,
    /// break, then death. The pinch voice is queued once per life.
    /// </summary>
    public override bool DamageModeChange(DamageArg arg, out bool isUpperBlocked)
    {
        if (!IsPinchVoice && IsPinch)
        {
            IsPinchVoice = true;
            OverWriteVoiceKey = "Pinch";
        }

        isUpperBlocked = false;

        // If the HP percentage falls under the SHISHIOU_GUTS_PARGE sum, the buff is consumed and
        // the character flies out in SHORT_DEAD_FLY. For example, HpRate 0.15 gives 15, which is
        // under a sum of 20.
        if (!arg.AttackData.IsNoKill && !IsDead)
        {
            if (HpRate * 100F < m_Buff.GetBuffParamSum(BattleDefine.BUFF_ID.SHISHIOU_GUTS_PARGE))
            {
                m_Buff.DetachBuff(BattleDefine.BUFF_ID.SHISHIOU_GUTS_PARGE);
                IsPinchVoice = true;
                OverWriteVoiceKey = null;
                ModeChange(BattleDefine.CHARA_MODE.SHORT_DEAD_FLY);

                if (this.CharacterType == CHARACTER_TYPE.PLAYER)
                {
                    SQ_BattleCtrl.Instance.OnBreakPlayer(this);
                }
                return true;
            }
        }

        // IsBreak latches the first time the HP ratio reaches zero or below. A remaining positive
        // Hp uses BREAK_FLY; otherwise the effects for 19030 play and the death handling below
        // follows.
        if (!IsBreak)
        {
            if (Hp / MaxHp <= 0)
            {
                IsBreak = true;

                if (Hp > 0)
                {
                    ModeChange(BattleDefine.CHARA_MODE.BREAK_FLY);

                    return true;
                }
                else
                {
                    List<BattleEffectData> effectDataList = m_BattleEffect.GetDatas(19030, 0F);
                    for (int i = 0; i < effectDataList.Count; i++)
                    {
                        BattleEffectData effectData = effectDataList[i];
                        PlayEffect(effectData);
                    }
                }
            }
        }

        // With a replacement available, a dead character that is not an NPC, outside coop and
        // forced-lose maps, takes DEAD_FLY so that the lead switch in Update can take over.
        // Otherwise it takes DEAD_FLY_LAST.
        if (this.IsDead)
        {
            if (!SQ_BattleCtrl.Instance.IsCoop && !SQ_BattleCtrl.Instance.IsDisableChange && this.CharacterType != CHARACTER_TYPE.NPC)
            {
                if (SQ_BattleCtrl.Instance.Map.CurrentMapParam == null || !SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ForceLoseBattle)
                {
                    // A replacement is any other living player that is not an NPC.
                    BattlePlayer live = SQ_BattleCtrl.Instance.AllPlayer.Find(x => !x.IsDead && x != this && x.CharacterType != CHARACTER_TYPE.NPC);
                    if (live != null)
                    {
                        // ダメージ側でチェンジする場合はDEAD_FLYの方に持っていく
                        ModeChange(BattleDefine.CHARA_MODE.DEAD_FLY);
                        return true;
                    }
                }
            }

            ModeChange(BattleDefine.CHARA_MODE.DEAD_FLY_LAST);
            return true;
        }

        return base.DamageModeChange(arg, out isUpperBlocked);
    }

    /// <summary>
    /// Reacts to buff changes after the base. Ending KORYU_SHADOW stops the shadow avatar,
    /// MODE_CHANGE retargets the auto attack data, and BODY_FRYING starts or clears the body shift.
    /// PLAYER UI locks follow through ConditionChangeOrSwitchBuff.
    /// </summary>
    public override void ConditionChangeBuff(BattleBuffData buffData, bool enable)
    {
        base.ConditionChangeBuff(buffData, enable);

        switch (buffData.BuffId)
        {
            case BattleDefine.BUFF_ID.KORYU_SHADOW:
                if (!enable)
                {
                    if (this.m_ShadowAvater != null)
                    {
                        this.m_ShadowAvater.End();
                    }
                }
                break;
            case BattleDefine.BUFF_ID.MODE_CHANGE:
                if (enable)
                {
                    // 攻撃ボタンで反応するチェンジ攻撃はどれだろうか
                    BattleChainData chainData = m_BattleChain.Get(100, 0);

                    // In the chain at motion 100, the motion reached by attack under
                    // MODE_CHANGE_ON_ATTACK is found; auto mode then uses the motion that follows
                    // it in the enum.
                    BattleDefine.CHARA_MODE mode = chainData.GetContainsMotionId(BattleDefine.CONDITION.MODE_CHANGE_ON_ATTACK);
                    BattleDefine.CHARA_MODE autoModeId = BattleDefine.CHARA_MODE.ATTACK1_2_MODE_CHANGE;
                    if (mode != BattleDefine.CHARA_MODE.NONE)
                    {
                        autoModeId = mode + 1;
                    }
                    else
                    {
                        // Without an attack-button mode change, the stick one is used, provided it
                        // has attack data. Otherwise the default ATTACK1_2_MODE_CHANGE is kept.
                        mode = chainData.GetContainsMotionId(BattleDefine.CONDITION.MODE_CHANGE_STICK);
                        if (this.GetAttackData((int)mode) != null)
                        {
                            autoModeId = mode;
                        }
                    }

                    InitAutoData((int)autoModeId);
                }
                else
                {
                    // When MODE_CHANGE ends, the default first-attack data is restored.
                    InitAutoData();
                }
                break;
            // Starting BODY_FRYING applies the first 0.1 shift right away, and ending it eases
            // back to zero.
            case BattleDefine.BUFF_ID.BODY_FRYING:
                if (enable)
                {
                    this.m_AnimShiftInv.ShiftToUpdate(new Vector3(0, 0.1F, 0), 0.5F, 0.95F);
                }
                else
                {
                    this.m_AnimShiftInv.ShiftToUpdate(Vector3.zero, 0.5F, 0.95F);
                }
                break;
        }
        // A benched character also refreshes its background UI entry.
        this.ConditionChangeOrSwitchBuff(buffData, enable);

        if (this.m_IsSwitchOutFlag)
        {
            BattleUI.Instance.BackGroundConditionChange(this);
        }
    }

    /// <summary>
    /// Only PLAYER UI is changed. BERSERK greys and disables skill and change buttons, greys the
    /// attack button and turns off the stick. DISABLE_ANY_ATTACK greys and disables skill,
    /// super-skill and attack buttons. SwitchBackGround replays this for every buff, with enable
    /// taken from isIn.
    /// </summary>
    private void ConditionChangeOrSwitchBuff(BattleBuffData buffData, bool enable)
    {
        if (this.CharacterType != CHARACTER_TYPE.PLAYER)
        {
            return;
        }

        switch (buffData.BuffId)
        {
            case BattleDefine.BUFF_ID.BERSERK:
                for (int i = 0; i < BattleUI.Instance.SkillButtons.Length; i++)
                {
                    BattleUI.Instance.SkillButtons[i].SetGrayout(enable);
                }
                BattleUI.Instance.IsEnableSkillButton = !enable;
                BattleUI.Instance.SetAttackButtonGrayout(enable);
                BattleUI.Instance.IsEnableChangeButton = !enable;
                BattleUI.Instance.StickController.SetEnable(!enable);
                break;
            case BattleDefine.BUFF_ID.DISABLE_ANY_ATTACK:
                for (int i = 0; i < BattleUI.Instance.SkillButtons.Length; i++)
                {
                    BattleUI.Instance.SkillButtons[i].SetGrayout(enable);
                }
                BattleUI.Instance.IsEnableSkillButton = !enable;
                BattleUI.Instance.SuperSkilllButton.SetGrayout(enable);
                BattleUI.Instance.IsEnableSuperSkillButton = !enable;
                BattleUI.Instance.SetAttackButtonGrayout(enable);
                BattleUI.Instance.IsEnableAttackButton = !enable;
                break;
        }
    }

    /// <summary>
    /// 攻撃が当たった
    /// </summary>
    protected override void OnAttackHit(BattleCharacterBase target, BattleDamageUtili.DamageResult damageRes)
    {
        if (damageRes == null)
        {
            return;
        }

        // Gauge and damage totals count only damaging hits whose result is not marked dead.
        // Super-skill hits add damage but no gauge.
        if (damageRes.m_Damage > 0 && !damageRes.m_IsDead)
        {
            if (!damageRes.m_IsSuperSkill)
            {
                ChargeSuperSkillGauge(SQ_BattleCtrl.Instance.GameConstSuperSkillAddGaugeAttackHit, true);
            }

            this.TotalDamage += damageRes.m_Damage;
        }

        // A kill by an attack that is not a super skill adds the kill gauge bonus.
        if (damageRes.m_IsKilled && !damageRes.m_IsSuperSkill)
        {
            ChargeSuperSkillGauge(SQ_BattleCtrl.Instance.GameConstSuperSkillAddGaugeKill, true);
        }

        // m_LastTarget keeps the nearest target hit. It is replaced when it is missing or dead, or
        // when the new target is closer, and the auto routine compares it with the homing target.
        if (m_LastTarget == null || m_LastTarget.IsDead || 
            (m_LastTarget.transform.position - this.transform.position).sqrMagnitude > (target.transform.position - this.transform.position).sqrMagnitude)
        {
            m_LastTarget = target;
        }
    }

    /// <summary>
    /// Moves this character between bench and field. Both directions clear the auto target and
    /// reapply each buff's UI lock. On the way in, the character is placed, activated and enters a
    /// mode; on the way out, the switch gauge is zeroed and voice is stopped.
    /// </summary>
    public void SwitchBackGround(bool isIn, int index, Vector3 pos)
    {
        ResetAutoTarget();
        if (isIn)
        {
            m_IsSwitchOutFlag = false;

            // During a tutorial switch the character stays where it is.
            if (!IsTutorialSwitch)
            {
                this.transform.position = pos;
            }

            gameObject.SetActive(true);
            if (m_ShadowAvater != null)
            {
                m_ShadowAvater.OnSwitch();
            }

            m_ActiveCount++;

            // Child effects are told about the switch-in, and the nav agent is warped to the new
            // position with its destination reset.
            for (int i = 0; i < m_ChildEffects.Count; i++)
            {
                m_ChildEffects[i].OnSwitchIn();
            }

            if (m_NavMesh != null)
            {
                m_NavMesh.Warp(this.transform.position, true);
                m_NavMesh.ResetDestination(this.transform.position);
            }

            // The tutorial takes priority, then a full switch gauge (SWITCH_IN2), then the normal
            // APPEAR_END.
            if (IsTutorialSwitch)
            {
                ModeChange(BattleDefine.CHARA_MODE.SWITCH_IN_TUTO);
            }
            else if (IsSwitchOver)
            {
                // スワップ超必状態にする
                ModeChange(BattleDefine.CHARA_MODE.SWITCH_IN2);
            }
            else
            {
                ModeChange(BattleDefine.CHARA_MODE.APPEAR_END);
            }

            BattleUiMiniHp.Open();

            // With BG_COLOR, the field colour default is set from this character and 0.2 is passed
            // to SetDefault.
            if (this.Buff != null && this.Buff.IsBuff(BattleDefine.BUFF_ID.BG_COLOR))
            {
                SQ_BattleCtrl.Instance.Map.FieldParam.SetDefault(this, GetBgColor, this.GetBgColor(), 0.2F);
            }
        }
        else
        {
            // The flag makes ModeChange turn later wait modes into SWITCH_OUT.
            m_IsSwitchOutFlag = true;
            this.m_SwitchCoolTime = 0;

            // A dead character ends with SWITCH_OUT_END. If the chain allows an air-damage super
            // skill, only a thrown character is forced to THROWN_END, and any other keeps its
            // mode.
            if (this.IsDead)
            {
                ModeChange(BattleDefine.CHARA_MODE.SWITCH_OUT_END);
            }
            else if (this.BattleChainData.Contains(BattleDefine.CONDITION.ON_SUPER_SKILL_IN_AIR_DAMAGE))
            {
                if (IsThrown)
                {
                    ModeChange(BattleDefine.CHARA_MODE.THROWN_END);
                }
            }
            else
            {
                ModeChange(BattleDefine.CHARA_MODE.SWITCH_OUT);
            }

            if (this.Buff != null && this.Buff.IsBuff(BattleDefine.BUFF_ID.BG_COLOR))
            {
                SQ_BattleCtrl.Instance.Map.FieldParam.ResetDefault(this, 0.2F);
            }
            StopVoice();
        }

        // Switching in applies each buff's UI lock and switching out lifts it, because isIn is
        // passed as the enable flag.
        for (int i = 0; i < this.Buff.BuffList.Count; i++)
        {
            this.ConditionChangeOrSwitchBuff(this.Buff.BuffList[i], isIn);
        }

        IsTutorialSwitch = false;
    }

    /// <summary>
    /// Runs each frame while benched and alive. It refills the switch gauge, plays the "SwitchOk"
    /// voice once the rate reaches 1, and updates buffs.
    /// </summary>
    public void UpdateBackGround()
    {
        if (this.IsDead)
        {
            return;
        }

        // The cap is 10 by default. It is 20 only when UNLOCK_SWITCH_ATTACK is positive and
        // DISABLE_ANY_ATTACK is absent.
        bool isUnlockSwitchAttack = m_CharacterVo.GetReviseValue(CharaReviseType.UNLOCK_SWITCH_ATTACK) <= 0F;

        if (this.Buff.IsBuff(BattleDefine.BUFF_ID.DISABLE_ANY_ATTACK))
        {
            isUnlockSwitchAttack = true;
        }

        bool isAlreadyFull = this.SwitchCoolTimeRate >= 1F;

        float maxValue = isUnlockSwitchAttack ? 10.0F : 20.0F;
        // No refill while the lead has DISABLE_SWITCH. Otherwise delta times the
        // SWITCH_COOL_DOWN_RATE_UP multiplier is added and clamped to the cap: for example, 9.99
        // plus 0.02 becomes 10 under a cap of 10.
        if (!SQ_BattleCtrl.Instance.Player.Buff.IsBuff(BattleDefine.BUFF_ID.DISABLE_SWITCH))
        {
            float add = SQ_BattleCtrl.Instance.GameDeltTime * this.Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.SWITCH_COOL_DOWN_RATE_UP, 1F);
            if ((m_SwitchCoolTime + add) < maxValue)
            {
                m_SwitchCoolTime += add;
            }
            else
            {
                m_SwitchCoolTime = maxValue;
            }
        }

        // The voice plays only on the frame the rate first reaches 1.
        if (!isAlreadyFull && SwitchCoolTimeRate >= 1F)
        {
            string voiceKey = this.GetVoiceKey("SwitchOk");
            if (!string.IsNullOrEmpty(voiceKey))
            {
                SQ_BattleCtrl.Instance.SoundManager.PlayVoice2D(voiceKey);
            }
        }

        this.Buff.Update(true);
    }

    /// <summary>
    /// This getter and the three below return 0 for an index past the array or an empty slot.
    /// </summary>
    public float GetSkillGaugeRate(int index)
    {
        if (m_Skills.Length <= index || m_Skills[index] == null)
        {
            return 0;
        }

        return m_Skills[index].CoolTimeRate;
    }

    public float GetSkillGaugeCountRate(int index)
    {
        if (m_Skills.Length <= index || m_Skills[index] == null)
        {
            return 0;
        }

        return m_Skills[index].CountCoolTimeRate;
    }

    public int GetSkillCount(int index)
    {
        if (m_Skills.Length <= index || m_Skills[index] == null)
        {
            return 0;
        }

        return m_Skills[index].SkillCount;
    }

    public int GetSkillMaxCount(int index)
    {
        if (m_Skills.Length <= index || m_Skills[index] == null)
        {
            return 0;
        }

        return m_Skills[index].SkillMaxCount;
    }

    /// <summary>
    /// Subscribed in Init. Skill conditions select and spend a slot, super-skill conditions spend
    /// the gauge, and motion 40900 ends the super-skill time freeze.
    /// </summary>
    public void OnConditionChangeFunc(BattleDefine.CONDITION cond, int motionId)
    {
        // Skill conditions map in order to slots starting at ON_SKILL1 and use one charge each.
        if (BattleDefine.CONDITION.ON_SKILL1 <= cond && cond <= BattleDefine.CONDITION.ON_SKILL8)
        {
            // For example, ON_SKILL1 selects slot 0.
            m_CurrentSkillIndex = (int)cond - (int)BattleDefine.CONDITION.ON_SKILL1;
            m_Skills[m_CurrentSkillIndex].UseCount(1);
        }
        else if (cond == BattleDefine.CONDITION.ON_SUPER_SKILL || cond == BattleDefine.CONDITION.ON_SUPER_SKILL_IN_AIR_DAMAGE)
        {
            // Under COUNTER_OUGI, the gauge becomes (multiplier − 1) times the max instead of 0,
            // with no time freeze: a multiplier of 1.3 with a max of 100 leaves 30. Otherwise
            // SuperSkillSuccess freezes time and empties the gauge.
            this.SuperSkillCount++;

            if (m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.COUNTER_OUGI))
            {
                float multi = m_Buff.GetBuffParamMul(BattleDefine.BUFF_ID.COUNTER_OUGI) - 1F;

                float mySuperSkillGaugeMax = m_SuperSkillGaugeMax;

                float mySuperSkillGauge = multi * mySuperSkillGaugeMax;

                m_SuperSkillGauge = mySuperSkillGauge;
            }
            else
            {
                SuperSkillSuccess();
            }

            // Any recorded dodge attacker is dropped when a super skill starts.
            m_DodgeAttacker = null;

            // 空中から
            if (cond == BattleDefine.CONDITION.ON_SUPER_SKILL_IN_AIR_DAMAGE)
            {
                // A super skill from air damage starts on the ground, with y set to 0.
                Vector3 vec = transform.position;
                vec.y = 0;
                this.SetPos(vec, vec - this.transform.position);
            }
        }
        else if (motionId == 40900)
        {
            // Restores this character's time scaling. The SPECIAL_SKILL layer and the fade are
            // restored unless all stages have ended without a game over.
            this.NoGameTimeScale = false;

            if (!SQ_BattleCtrl.Instance.IsAllStageEnd || SQ_BattleCtrl.Instance.IsGameOver)
            {
                SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SPECIAL_SKILL, 1F, -1F);

                SQ_BattleCtrl.Instance.ResetNoTimeScale = false;
                BattleUI.Instance.Fade(true, 0.5F, false);
            }
        }
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    /// <summary>
    /// Freezes game time through the SPECIAL_SKILL layer while this character ignores the scale.
    /// The screen fades, and the gauge is emptied. Motion 40900 in OnConditionChangeFunc undoes the
    /// freeze.
    /// </summary>
    protected override void SuperSkillSuccess()
    {
        this.NoGameTimeScale = true;
        SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SPECIAL_SKILL, 0F, -1F);

        BattleUI.Instance.Fade(false, 0.5F, false);
        m_SuperSkillGauge = 0;
    }

    /// <summary>
    /// Stores the coins needed for the next charge, which CheckExceptionsForCharge reads.
    /// </summary>
    protected override void SetNextChargeLimit(int a_coins)
    {
        m_NextChargeNeedCount = a_coins;
    }

    /// <summary>
    /// The COUNT_BUFF sum is truncated to whole coins. With none, the result is false even for a
    /// need of 0. For example, 2.7 becomes 2, which covers a need of 2.
    /// </summary>
    protected override bool IsCoinEnough(int a_NextChargeNeedCoins = 0)
    {
        int num = 0;

        if (Buff!= null)
        {
            num = (int)Buff.GetBuffParamSum(BattleDefine.BUFF_ID.COUNT_BUFF);
        }

        if (num < 1)
        {
            return false;
        }
        else
        {
            return (a_NextChargeNeedCoins <= num);
        }
    }

    /// <summary>
    /// 超必の現在値
    /// </summary>
    public void ChargeSuperSkillNum(float num)
    {
        // num is a fraction of the max, applied without the rate-up buff: 0.5 with a max of 100
        // adds 50.
        ChargeSuperSkillGauge(m_SuperSkillGaugeMax * num, false);
    }

    /// <summary>
    /// Adds gauge scaled by SUPER_SKILL_GAUGE_RATEUP when enableBuff is set. A multiplier at or
    /// below zero blocks the gain, and the result is capped at the max: 90 plus 20 × 1.2 gives 114,
    /// which is clamped to 100.
    /// </summary>
    public void ChargeSuperSkillGauge(float gauge, bool enableBuff = true)
    {
        if (IsPauseSuperSKillGauge)
        {
            return;
        }

        float numerator = enableBuff ? m_Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.SUPER_SKILL_GAUGE_RATEUP, 1F) : 1F;

        if (numerator <= 0F)
        {
            return;
        }

        m_SuperSkillGauge += gauge * numerator;

        if (m_SuperSkillGauge > m_SuperSkillGaugeMax)
        {
            m_SuperSkillGauge = m_SuperSkillGaugeMax;
        }
    }

    /// <summary>
    /// Ordinary cut-ins go to the base. A break cut-in 2 uses the break face with a stop time of
    /// 0.5, plus the form-change layer under FORM_CHANGE. A super cut-in uses the loaded sprite,
    /// positioned from the image position master. The break sounds play afterwards.
    /// </summary>
    protected override void PlayEffectCutin(BattleEffectCutIn cutIn, BattleEffectData effectData)
    {
        if (!effectData.IsBreakCutIn && !effectData.IsSuperCutIn)
        {
            base.PlayEffectCutin(cutIn, effectData);
            return;
        }

        SkeletonAnimation skeltonAnimPrefab = null;
        Sprite superCutInSprite = null;
        Vector2 superCutInPos = Vector2.zero;
        float cutInStopInbalidTime = 0F;
        string formChangeCutInName = null;

        if (effectData.IsBreakCutIn2)
        {
            skeltonAnimPrefab = BreakCutInFacePrefab;
            cutInStopInbalidTime = 0.5F;

            if (Buff.IsBuff(BattleDefine.BUFF_ID.FORM_CHANGE))
            {
                formChangeCutInName = "02_Character";
            }
        }
        else if (effectData.IsSuperCutIn)
        {
            superCutInSprite = SuperSkillCutInSprite;
            chara_image_position_mast_VO res = chara_image_position_mast_Proxy.Get_chara_image_position_mast_VO_From_chara_id(battle_quest_chara_set_mast_Proxy.GetChangeCharaId(SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, this.Id));

            if (res != null)
            {
                // The offset is converted to a fraction of the sprite size around 0.5. For
                // example, an offset of (100, −50) on a 1000×500 sprite gives (0.6, 0.4).
                superCutInPos = new Vector2(0.5F + res.battle_cutin_position[0] / superCutInSprite.rect.width, 0.5F + res.battle_cutin_position[1] / superCutInSprite.rect.height);
            }
            else
            {
                m_BaseDebug.LogError("chara_image_position_mastが定義されていません:" + Id);
            }
        }

        BattleUtili.ShowCutInEffect(cutIn, skeltonAnimPrefab, superCutInSprite, superCutInPos,
            formChangeCutInName, cutInStopInbalidTime, true, false, false, OnCutInComplete);

        // Break cut-in 1 plays the sound timeline 19038, and break cut-in 2 plays 19039.
        if (effectData.IsBreakCutIn1)
        {
            StartCoroutine(CoroutinePlayBreakSound(19038));
        }
        else if (effectData.IsBreakCutIn2)
        {
            StartCoroutine(CoroutinePlayBreakSound(19039));
        }
    }

    /// <summary>
    /// Steps a sound timeline frame by frame, playing each new entry once. The loop continues while
    /// the last played entry has a non-negative EndTime. If nothing plays at time 0, it ends after
    /// one frame.
    /// </summary>
    private IEnumerator CoroutinePlayBreakSound(int id)
    {
        float time = 0F;
        BattleSeData oldData = null;

        do
        {
            List<BattleSeData> seDatas = m_BattleSe.GetDatas(id, time, oldData);
            for (int i = 0; i < seDatas.Count; i++)
            {
                BattleSeData seData = seDatas[i];
                if (seData != oldData)
                {
                    PlaySe(seData);
                    oldData = seData;
                }
            }

            // 演出中なのでEventを考慮した時間を進める
            yield return null;
            // Time advances by the unscaled delta, so the sound continues while game time is
            // frozen.
            time += SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
        }while (oldData != null && oldData.EndTime >= 0);
    }

    /// <summary>
    /// AUTO用のターゲットをリセット
    /// </summary>
    public void ResetAutoTarget()
    {
        // The next auto Update then has no target and searches for one.
        AutoTarget = null;
    }

    /// <summary>
    /// Counts the starting lead's first activation.
    /// </summary>
    public void SetStartPlayer()
    {
        m_ActiveCount++;
    }

    /// <summary>
    /// Clears the attacker so that OnDodge records the first attacker of this dodge.
    /// </summary>
    private void StartDodge()
    {
        m_DodgeAttacker = null;
    }

    /// <summary>
    /// ダメージアニメーションが始まる前に呼ばれる。
    /// </summary>
    public override void OnDodge(BattleCharacterBase attacker)
    {
        // Acts only for PLAYER, only in a DODGE-invalid state, and only for the first attacker per
        // dodge. It slows time through the DODGE layer using the motion's two parameters (default
        // 0.2 each) and shows the combo ring. InvalidTime is raised to at least their product:
        // with the defaults, 0.04.
        if (Invalid == BattleDefine.INVALID_TYPE.DODGE)
        {
            if (CharacterType == CHARACTER_TYPE.PLAYER && this.m_DodgeAttacker == null)
            {
                m_DodgeAttacker = attacker;

                float dodgeTime = this.BattleMotionData.TryGetFloatInvalidParam(0, 0.2F);
                float dodgeDecayTime = this.BattleMotionData.TryGetFloatInvalidParam(1, 0.2F);

                SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.DODGE, dodgeTime, dodgeDecayTime);

                m_EffectComboRing = BattleUI.Instance.ComboRing;
                m_EffectComboRing.Show(this, false, false, false, false, false, () =>
                {
                    m_EffectComboRing = null;
                });

                InvalidTime = Mathf.Max(dodgeDecayTime * dodgeTime, InvalidTime);
            }
        }
    }

    /// <summary>
    /// Restores the DODGE time scale layer to 1 and closes the combo ring if it is still open.
    /// </summary>
    private void EndDodge()
    {
        SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.DODGE, 1F, -1F);
        if (m_EffectComboRing != null)
        {
            m_EffectComboRing.Close();
        }
    }

    /// <summary>
    /// Under FORM_CHANGE outside skills, the name is mapped through motion_anim_mast for this
    /// character. The "02_" variant is used when the skeleton has it, otherwise the mapped name:
    /// for example, "wait" becomes "02_wait" if that animation exists.
    /// </summary>
    protected override bool SetAnim(SkeletonAnimation anim, string name, BattleEventObjectColor eventObj)
    {
        if (m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.FORM_CHANGE) && !IsSkill)
        {
            if (!string.IsNullOrEmpty(name))
            {
                name = motion_anim_mast_Proxy.Get_anim(Id, name);
            }

            string formChangeName = "02_" + name;
            Spine.Animation anima = anim.state.Data.skeletonData.FindAnimation(formChangeName);

            if (anima != null)
            {
                name = formChangeName;
            }
        }

        return base.SetAnim(anim, name, eventObj);
    }
}
