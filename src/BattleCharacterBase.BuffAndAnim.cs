/*
 * Applies and removes buffs on a battle character, along with their side effects: buff visuals,
 * shaders, time scales, background colour, animation speed and HP display. It also builds and
 * drives the character's two Spine skeletons, the main one and the effect one, and handles their
 * completion and key events. It plays effect data as well. Attaching goes AttachBuff, then the
 * buff container, which calls back into AttachBuffEffect, then ConditionChangeBuff(true).
 * Detaching ends the stored effects and runs ConditionChangeBuff(false), so ConditionChangeBuff
 * must work in both directions. AnimeSpeed is reapplied whenever an animation starts or a speed
 * buff changes, and IsEndAnime is set either by Spine completion or by the countdown in
 * UpdateAnim.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

public partial class BattleCharacterBase : MonoBehaviour
{
    public virtual void ReleaseThrowChild()
    {
        // With no thrown child this is a no-op; otherwise the child is switched to its THROWN_END
        // mode.
        if (m_ThrowChild == null)
        {
            return;
        }
        m_ThrowChild.ModeChange(BattleDefine.CHARA_MODE.THROWN_END);
    }

    // 木人
    protected void WoodenDummyProcess()
    {
        m_BattleUiMiniHp.Close();
        // Puts HP back to the value held in m_PreHp and spends one unit of the WOODEN_DUMMY buff
        // parameter.
        Hp = m_PreHp;
        Buff.SubBuffParam(BattleDefine.BUFF_ID.WOODEN_DUMMY, 1f);
    }

    /// <summary>
    /// Returns null when the buff is blocked. isShowNoEffect stays true unless INVALID_BUFF blocked
    /// it.
    /// </summary>
    protected BattleBuffData AttachBuff(BattleCharacterBase attacker, battle_buff_mast_VO buffVo, float param, float time, out bool isShowNoEffect)
    {
        isShowNoEffect = true;

        bool isAttachInvalidated = false;
        bool isAttachResisted = false;
        // Both blocking checks run only for an attacker from another Region, so buffs with a null
        // attacker or from allies skip them. INVALID_BUFF is checked first, so a RESIST_BUFF
        // charge is not spent while INVALID_BUFF is present.
        if (attacker != null && attacker.Region != Region)
        {
            if (Buff.IsBuff(BattleDefine.BUFF_ID.INVALID_BUFF))
            {
                isAttachInvalidated = true;
                isShowNoEffect = false;
            }
            else if (Buff.IsBuff(BattleDefine.BUFF_ID.RESIST_BUFF))
            {
                // バフ解除耐性が発動した場合
                isAttachResisted = true;
                Buff.SubBuffParam(BattleDefine.BUFF_ID.RESIST_BUFF, 1f);
            }
        }

        // A resisted attach still consumed one RESIST_BUFF unit above, even though nothing is
        // attached.
        if (isAttachResisted || isAttachInvalidated || !BattleBuff.CheckBuffAttachCondition(this, buffVo))
        {
            return null;
        }

        // 本来のbuff
        BattleBuffData buffData = m_Buff.AttachBuffFromVo(buffVo, param, time, AttachBuffEffect, true);
        // Runs after the buff container has added the buff, so the refresh in ConditionChangeBuff
        // sees the new buff.
        ConditionChangeBuff(buffData, true);

        return buffData;
    }

    /// <summary>
    /// Callback passed to AttachBuffFromVo. Either effect may end up null when the master row has
    /// no effect id for it.
    /// </summary>
    private void AttachBuffEffect(BattleBuffData buffData)
    {
        battle_buff_mast_VO buffVo = buffData.BuffVo;
        buffData.StartEffect = AttachBuffEffect(buffVo.start_effect_id, new Vector3(buffVo.start_x, buffVo.start_y, buffVo.start_z), (BattleDefine.BUFF_CENTER_POS)buffVo.start_center_center);
        buffData.LoopEffect = AttachBuffEffect(buffVo.effect_id, new Vector3(buffVo.x, buffVo.y, buffVo.z), (BattleDefine.BUFF_CENTER_POS)buffVo.center_center);
    }

    /// <summary>
    /// Returns null without side effects when the id is empty as judged by
    /// StringExtension.IsNullOrNullStringOrEmpty.
    /// </summary>
    private BattleEffectBase AttachBuffEffect(string effect_id, Vector3 offset, BattleDefine.BUFF_CENTER_POS centerType)
    {
        BattleEffectBase battleBuffEffect = null;
        if (!StringExtension.IsNullOrNullStringOrEmpty(effect_id))
        {
            battleBuffEffect = SQ_BattleCtrl.Instance.EffectManager.GetInstance(effect_id);
            // Parented with worldPositionStays false, so the offset and scale passed to Init are
            // relative to this character.
            battleBuffEffect.transform.SetParent(transform, false);
            Vector3 localScale = Vector3.one * 0.6f;
            if (centerType == BattleDefine.BUFF_CENTER_POS.BODY_SIZE)
            {
                // The base scale of 0.6 grows with body size: DamageBodySize 1.5 gives 0.6 * 3 =
                // 1.8. BODY_SIZE also lifts the effect by DamageBodyHeight, while BODY_SIZE_FOOT
                // keeps the given offset.
                localScale *= DamageBodySize * 2f;
                offset.y += DamageBodyHeight;
            }
            else if (centerType == BattleDefine.BUFF_CENTER_POS.BODY_SIZE_FOOT)
            {
                localScale *= DamageBodySize * 2f;
            }
            if (battleBuffEffect is BattleEffectAfterImage)
            {
                ((BattleEffectAfterImage)battleBuffEffect).Init(this, OnChildEffectDelete);
            } else if (battleBuffEffect is BattleEffectBuff)
            {
                ((BattleEffectBuff)battleBuffEffect).Init(this, null, 1f, 0, offset, Vector3.zero, 1, BattleDefine.EFFECT_TURN_TYPE.NON, localScale, Color.white, this, false, OnChildEffectDelete);
            } else
            {
                battleBuffEffect.Init(null, 1f, 0, offset, Vector3.zero, 1, BattleDefine.EFFECT_TURN_TYPE.NON, localScale, Color.white, OnChildEffectDelete);
            }
            // Kept in both lists: m_Effects is what SetShaderWithChildren walks, and
            // OnChildEffectDelete is handed to Init as the delete callback.
            m_ChildEffects.Add(battleBuffEffect);
            m_Effects.Add(battleBuffEffect);
        }
        return battleBuffEffect;
    }

    public void DetachBuff(BattleBuffData buffData, bool isSelf = false)
    {
        // References are cleared after SetEnd, so a second detach of the same data does not end
        // the effect twice.
        if (buffData.StartEffect != null)
        {
            buffData.StartEffect.SetEnd();
            buffData.StartEffect = null;
        }
        if (buffData.LoopEffect != null)
        {
            buffData.LoopEffect.SetEnd();
            buffData.LoopEffect = null;
        }
        ConditionChangeBuff(buffData, false);
    }

    /// <summary>
    /// Called with enable true on attach and false on detach. Each branch recomputes from the
    /// current buff container instead of from the single buff, except the gray/normal shader
    /// choice, which follows enable.
    /// </summary>
    public virtual void ConditionChangeBuff(BattleBuffData buffData, bool enable)
    {
        if (m_BattleUiMiniHp != null)
        {
            m_BattleUiMiniHp.m_Buff.ResetBuff();
        }

        // Shadow avatars do not update m_Status.
        if (m_Status != null && CharacterType != BattleCharacterBase.CHARACTER_TYPE.SHADOW_AVATER)
        {
            m_Status.UpdateBuff(Buff, buffData, (this is BattlePlayer));
        }
        
        // The body colour is rebuilt from the container on every change, so it also reverts when a
        // buff goes away.
        m_StatusColor = Buff != null ? Buff.BodyColor : Color.white;
        // 外見
        if (buffData.BuffId == BattleDefine.BUFF_ID.KAMEWARI_VOMIT)
        {
            if (m_Buff != null && m_Buff.IsBuff(BattleDefine.BUFF_ID.KAMEWARI_VOMIT))
            {
                // Only switches to the "buff" skin while KAMEWARI_VOMIT is present. SetAnimSkin
                // ignores skins the skeleton lacks.
                SetAnimSkin(m_Anim, "buff");
                SetAnimSkin(m_EffectAnim, "buff");
            }
        }
        if (buffData.BuffId == BattleDefine.BUFF_ID.SQ_GAME_TIME_SCALE)
        {
            // Sets the DEFAULT layer of the game time scale to the value Buff.GetBuffParamSumMul
            // gives for this id, recomputed on attach and on detach.
            SQ_BattleCtrl.Instance.GameTimeScaleCtrl.Set(
                BattleTimeScaleCtrl.TIME_SCALE_LAYER.DEFAULT, Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.SQ_GAME_TIME_SCALE), -1f);
        }
        if (buffData.BuffId == BattleDefine.BUFF_ID.WORLD_MONOCHROME_AND_TIME_SCALE)
        {
            var type = enable ? BattleDefine.SHADER_TYPE.GRAY : BattleDefine.SHADER_TYPE.NORMAL;
            SQ_BattleCtrl.Instance.ShaderManager.WorldShaderType = type;
            SQ_BattleCtrl.Instance.Map.FieldParam.SetShader(type);
            float timeScale = Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.WORLD_MONOCHROME_AND_TIME_SCALE);
            SQ_BattleCtrl.Instance.Map.FieldParam.SetTimeScale(timeScale);
            List<BattleGimmick> gimmicks = SQ_BattleCtrl.Instance.Map.Gimmicks;
            for (int i = 0; i < gimmicks.Count; i++)
            {
                // Only roots are handled: objects that are their own RootParent, or whose root is
                // IsDeadEnd. Children follow through SetShaderWithChildren.
                if (gimmicks[i].RootParent == gimmicks[i] || gimmicks[i].RootParent.IsDeadEnd)
                {
                    // Gimmicks carrying NO_TIME_SCALE keep both their shader and their time scale.
                    // Bullets have no such exemption.
                    if (gimmicks[i].Buff != null && gimmicks[i].Buff.IsBuff(BattleDefine.BUFF_ID.NO_TIME_SCALE))
                    {
                        continue;
                    }
                    gimmicks[i].SetShaderWithChildren(type);
                    gimmicks[i].SetTimeScaleSelf(timeScale);
                }
            }
            List<BattleBullet> bullets = SQ_BattleCtrl.Instance.Bullets;
            for (int i = 0; i < bullets.Count; i++)
            {
                if (bullets[i].RootParent == bullets[i] || bullets[i].RootParent.IsDeadEnd)
                {
                    bullets[i].SetShaderWithChildren(type);
                    bullets[i].SetTimeScaleSelf(timeScale);
                }
            }
        }
        if (buffData.BuffId == BattleDefine.BUFF_ID.TIME_SCALE)
        {
            SetTimeScaleSelf(Buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.TIME_SCALE));
        }
        if (buffData.BuffId == BattleDefine.BUFF_ID.BODY_MONOCHROME)
        {
            var type = enable ? BattleDefine.SHADER_TYPE.GRAY : BattleDefine.SHADER_TYPE.NORMAL;
            SetShaderWithChildren(type);
        }
        if (buffData.BuffId == BattleDefine.BUFF_ID.BG_COLOR)
        {
            // On detach, a BG_COLOR buff that is still present keeps the background set, with
            // colours re-read through GetBgColor. Only when none is left is the default restored,
            // with 0.2f passed either way.
            if (enable || Buff.IsBuff(BattleDefine.BUFF_ID.BG_COLOR))
            {
                SQ_BattleCtrl.Instance.Map.FieldParam.SetDefault(this, GetBgColor, GetBgColor(), 0.2f);
            } else
            {
                SQ_BattleCtrl.Instance.Map.FieldParam.ResetDefault(this, 0.2f);
            }
        }
        // アニメ再生速度
        if (BattleDefine.BUFF_ID_Extension.IsSpdBuff(buffData.BuffId) && m_BattleMotionData != null && (m_BattleMotionData.IsAnimeSpeedStatus))
        {
            // Skeletons whose timeScale is 0 are left paused; only running ones pick up the new
            // AnimeSpeed.
            if (m_Anim != null && m_Anim.timeScale > 0f)
            {
                m_Anim.timeScale = AnimeSpeed;
            }
            if (m_EffectAnim != null && m_EffectAnim.timeScale > 0f)
            {
                m_EffectAnim.timeScale = AnimeSpeed;
            }
        }
        if( buffData.BuffId == BattleDefine.BUFF_ID.VIRTUAL_HP && m_BattleUiMiniHp != null)
        {
            // Like the refresh above, this checks m_BattleUiMiniHp for null, and
            // runs on both attach and detach.
            m_BattleUiMiniHp.Show(Vector3.zero);
        }
    }

    // バフ時間の更新時に呼ぶ
    public void ChangeBuffParam(BattleBuffData buffData) {
        // Forwards the changed buff to the mini HP display only when one exists.
        if( m_BattleUiMiniHp != null )
        {
            m_BattleUiMiniHp.m_Buff.ChangeBuffParam(buffData);
        }
    }

    public virtual BattleCollisionUtil.CheckInRangeResult CheckDamageCollision(BattleCharacterBase attacker, BattleShape shape, Vector3 centerPos, int shapeSign)
    {
        // A DODGE character can be hit at either its current position or m_MoveStartPos. The
        // current position is tried first and wins if both hit. attacker must be non-null because
        // attacker.LastAttackCenterPos is read.
        if (Invalid == BattleDefine.INVALID_TYPE.DODGE)
        {
            BattleCollisionUtil.CheckInRangeResult resPos = BattleCollisionUtil.CheckInRangeWithPoint(attacker, transform.position, DamageBodySize, DamageBodyHeight, shape, centerPos, attacker.LastAttackCenterPos, shapeSign);
            if (resPos.IsHit)
            {
                return resPos;
            }
            return BattleCollisionUtil.CheckInRangeWithPoint(attacker, m_MoveStartPos, DamageBodySize, DamageBodyHeight, shape, centerPos, attacker.LastAttackCenterPos, shapeSign);
        }
        return BattleCollisionUtil.CheckInRangeWithPoint(attacker, transform.position, DamageBodySize, DamageBodyHeight, shape, centerPos, attacker.LastAttackCenterPos, shapeSign);
    }

    protected virtual bool HasHomingTargetPos()
    {
        return false;
    }

    public virtual Vector3 GetHomingTargetPos(Vector3 attackerPos, int sign = 0)
    {
        return transform.position;
    }

    /// <summary>
    /// Base behaviour only records the target. LastTarget then hides it once it is dead.
    /// </summary>
    protected virtual void OnAttackHit(BattleCharacterBase target, BattleDamageUtili.DamageResult damageRes)
    {
        m_LastTarget = target;
    }

    private BattleCharacterBase LastTarget { get { return m_LastTarget != null && !m_LastTarget.IsDead ? m_LastTarget : null; } }

    public virtual bool IsTargetable()
    {
        return true;
    }

    public void Suicide()
    {
        // Dead characters are left untouched, so repeated calls do not restart DEAD_FLY.
        if (IsDead)
        {
            return;
        }
        Hp = 0;
        ModeChange(BattleDefine.CHARA_MODE.DEAD_FLY);
    }

    public virtual void OnDodge(BattleCharacterBase attacker)
    {
    }

    /// <summary>
    /// Scans BuffList from its end, so the BG_COLOR buff latest in the list wins and any earlier
    /// ones are ignored. Missing parameters default to 0.5, so params (1, 0) give Color(1, 0, 0.5).
    /// With no buffs the result is white.
    /// </summary>
    public Color GetBgColor()
    {
        // 今は最上位のみ.
        var ret = Color.white;
        if (Buff == null)
        {
            return ret;
        }
        int count = Buff.BuffList.Count;
        for (int i=count -1; i >= 0; i--)
        {
            var b = Buff.BuffList[i];
            if (b.BuffId != BattleDefine.BUFF_ID.BG_COLOR)
            {
                continue;
            }
            ret = new Color(b.TryGetFloatParam(0, 0.5f), b.TryGetFloatParam(1, 0.5f), b.TryGetFloatParam(2,0.5f));
            break;
        }
        return ret;
    }

    /// <summary>
    /// Exact string match against every entry. A null Races means no race at all.
    /// </summary>
    public bool IsRace(string race)
    {
        if (Races == null)
        {
            return false;
        }
        foreach (string myRace in Races)
        {
            if (myRace == race)
            {
                return true;
            }
        }
        return false;
    }

    protected virtual void SuperSkillSuccess()
    {
    }

    protected virtual void SetNextChargeLimit(int a_coins)
    {
    }
    protected virtual bool IsCoinEnough(int a_NextChargeNeedCoins = 0)
    {
        return false;
    }

    /***
     * スピード計算
     */
    public float AnimeSpeed
    {
        // Precedence is no motion data, then IsAnimeSpeedStatus, then IsAnimeSpeedStatus3, then a
        // fixed duration, then the master speed. With GameTimeScale 1 and Spd 150, the status case
        // gives 1.5 and the Status3 case gives 4.5.
        get
        {
            if (m_BattleMotionData == null)
            {
                return GameTimeScale;
            }
            if (m_BattleMotionData.IsAnimeSpeedStatus)
            {
                return GameTimeScale * Spd / 100;
            }
            if (m_BattleMotionData.IsAnimeSpeedStatus3)
            {
                return GameTimeScale * Spd / 100 * 3;
            }
            if (ConstAnimeSpeedTime > 0f)
            {
                // For anime_speed -15 the time is 5, so a clip with endTime 2.5 plays at 0.5 and
                // lasts 5 seconds. Without a current track 0 entry the result is a flat 1, not
                // scaled by GameTimeScale.
                float time = ConstAnimeSpeedTime;
                if (m_Anim != null && m_Anim.state != null)
                {
                    TrackEntry entry = m_Anim.state.GetCurrent(0);
                    if (entry != null)
                    {
                        return GameTimeScale * entry.endTime / time;
                    }
                }
                return 1;
            }
            return GameTimeScale * m_BattleMotionData.AnimeSpeed;
        }
    }
    // anime_speedの数値が-20から-10の時に、秒数指定として扱う。
    private float ConstAnimeSpeedTime
    {
        get
        {
            // -20 maps to 10 seconds and -10.5 to 0.5; -10 itself falls outside. The getter reads
            // m_BattleMotionData without a null check, which AnimeSpeed does first.
            if (-20f <= m_BattleMotionData.AnimeSpeed && m_BattleMotionData.AnimeSpeed < -10f)
            {
                return -m_BattleMotionData.AnimeSpeed - 10f;
            }
            return 0f;
        }
    }

    /// <summary>
    /// Subclasses returning false make SetAnim swap animations without calling Reset or
    /// re-registering handlers.
    /// </summary>
    public virtual bool IsResetOnChangeAnim { get { return true; } }
    public void PreInitAnim(GameObject animPrefab, string skin_name)
    {
        // Passes "null" as the animation name, which is non-empty and so is written to
        // AnimationName. Setting the flag afterwards makes every later InitAnim call return at
        // once.
        InitAnim(animPrefab, skin_name, BattleDefine.SHADER_TYPE.NORMAL, "null");
        m_IsPreInitAnim = true;
    }

    // アニメーションオブジェクトとシェーダーを生成
    private void InitAnim(GameObject animPrefab, string skin_name, BattleDefine.SHADER_TYPE shaderType, string anim_name = null)
    {
        if (m_IsPreInitAnim)
        {
            return;
        }
        if (m_AnimParent == null)
        {
            m_AnimParent = transform;
        }
        m_StatusColor = Color.white;
        // 既定のアニメーション、スキンを作成
        if (animPrefab != null)
        {
            // A player uses the prefab object itself for its main skeleton, while other characters
            // get a copy. The effect skeleton below is always a new instance.
            var anim = this is BattlePlayer ? animPrefab : Instantiate(animPrefab);
            anim.transform.SetParent(m_AnimParent.transform, false);
            m_Anim = anim.GetComponent<SkeletonAnimation>();
            // Falls back to the skeleton referenced by BattleEnemyImageParam when the object has
            // no SkeletonAnimation of its own.
            if (m_Anim == null && anim.GetComponent<BattleEnemyImageParam>() != null)
            {
                m_Anim = anim.GetComponent<BattleEnemyImageParam>().m_Anim;
            }
            anim = Instantiate(animPrefab);
            anim.transform.SetParent(m_AnimParent.transform, false);
            m_EffectAnim = anim.GetComponent<SkeletonAnimation>();
            if (m_EffectAnim == null && anim.GetComponent<BattleEnemyImageParam>() != null)
            {
                m_EffectAnim = anim.GetComponent<BattleEnemyImageParam>().m_Anim;
            }
            if (!string.IsNullOrEmpty(anim_name))
            {
                m_Anim.AnimationName = anim_name;
                m_EffectAnim.AnimationName = anim_name;
            }
            // The string "null" is treated like an empty skin name and leaves initialSkinName
            // unchanged.
            if (!string.IsNullOrEmpty(skin_name) && skin_name != "null")
            {
                m_Anim.initialSkinName = skin_name;
                m_EffectAnim.initialSkinName = skin_name;
            }
            if (m_Anim != null && m_Anim.state != null)
            {
                m_Anim.Reset();  // Update上書き防止
            }
        }
        // 終了時
        if (m_Anim != null && m_Anim.state != null)
        {
            // Completion and key events are only wired for the main skeleton; the effect skeleton
            // raises none of these handlers.
            m_Anim.state.Complete += AnimationCompleted;
            m_Anim.state.Event += AnimationEvent;
        }

        // 反応する色情報を作成
        m_AnimColor = new BattleEventObjectColor[2];
        if (m_Anim != null)
        {
            // A billboard is added only if the object has none, so repeated setup does not stack
            // components.
            if (m_IsBillBoard && m_Anim.gameObject.GetComponent<BattleBillboard>() == null)
            {
                m_AnimEventObject = m_Anim.gameObject.AddComponent<BattleBillboard>();
                m_AnimEventObject.AutoUpdateFlag = BattleBillboard.AUTO_UPDATE.AUTO_UPDATE_ROT_X;
            }
            m_AnimColor[0] = new BattleEventObjectColor();
            m_AnimColor[0].Init(m_Anim.gameObject);
        }
        if (m_EffectAnim != null)
        {
            if (m_IsEffectBillBoard && m_EffectAnim.gameObject.GetComponent<BattleBillboard>() == null)
            {
                m_EffectAnimEventObject = m_EffectAnim.gameObject.AddComponent<BattleBillboard>();
                m_EffectAnimEventObject.AutoUpdateFlag = BattleBillboard.AUTO_UPDATE.AUTO_UPDATE_ROT_X;
            }
            m_AnimColor[1] = new BattleEventObjectColor();
            m_AnimColor[1].Init(m_EffectAnim.gameObject);
        }

        // シェーダーを作成
        if (shaderType != BattleDefine.SHADER_TYPE.NORMAL)
        {
            InitAnimShader();
            // A character set up with a non-NORMAL shader type adopts the current world shader
            // type at once, for example gray during WORLD_MONOCHROME_AND_TIME_SCALE.
            AnimShader.SetShader(SQ_BattleCtrl.Instance.ShaderManager.WorldShaderType);
        }

        // デフォルトは "normal"
        if (m_Anim != null)
        {
            SetAnimSkin(m_Anim, "normal");
        }
        if (m_EffectAnim != null)
        {
            SetAnimSkin(m_EffectAnim, "normal");
        }

        if (m_EffectParticles == null)
        {
            // Particles are collected once, from everything under m_AnimParent at the time of the
            // first setup.
            m_EffectParticles = m_AnimParent.GetComponentsInChildren<ParticleSystem>();
        }
    }

    private void UpdateAnim()
    {
        // m_IsEndAnimCount counts down in game time. When less than one frame remains, for example
        // 0.01 left against a 0.016 delta, the animation is marked ended and the counter zeroed.
        if (m_IsEndAnimCount > 0)
        {
            float deltaTime = GameDeltaTime;
            if (m_IsEndAnimCount < deltaTime)
            {
                IsEndAnime = true;
                m_IsEndAnimCount = 0;
            }
            else
            {
                m_IsEndAnimCount -= deltaTime;
            }
        }
    }

    protected virtual bool SetAnim(int index, string name, BattleEventObjectColor eventObj)
    {
        // Index 0 selects the main skeleton; any other index selects the effect skeleton.
        return SetAnim(index == 0 ? m_Anim : m_EffectAnim, name, eventObj);
    }

    protected virtual bool SetAnim(SkeletonAnimation anim, string name, BattleEventObjectColor eventObj)
    {
        // For a player a null name becomes "null" and still goes through the animation lookup,
        // while for other characters a null or empty name hides the skeleton object.
        if (this is BattlePlayer && name == null)
        {
            name = "null";
        }

        bool isEndMotion = true;
        if (anim != null)
        {
            if (!string.IsNullOrEmpty(name))
            {
                // The motion name is mapped through the master table for this character's Id. The
                // mapped value "continue" keeps the current animation and only refreshes its
                // speed.
                name = motion_anim_mast_Proxy.Get_anim(Id, name);
                if (name == "continue")
                {
                    anim.timeScale = AnimeSpeed;
                } else
                {
                    anim.gameObject.SetActive(true);
                    // When the skeleton lacks the mapped animation, the object is still activated
                    // but nothing else changes, and the method returns true.
                    if (anim.state.Data.skeletonData.FindAnimation(name) != null)
                    {
                        if (m_BattleMotionData != null)
                        {
                            // LOOP loops both skeletons; ANIME2_ONLY loops only the effect
                            // skeleton. Without motion data the loop flag keeps its previous
                            // value.
                            if (m_BattleMotionData.Loop == BattleDefine.LOOP_TYPE.LOOP
                                || m_BattleMotionData.Loop == BattleDefine.LOOP_TYPE.ANIME2_ONLY && m_EffectAnim == anim)
                            {
                                anim.loop = true;
                            }
                            else
                            {
                                anim.loop = false;
                            }
                        }
                        anim.AnimationName = name;
                        if (IsResetOnChangeAnim)
                        {
                            anim.Reset();  // Update上書き防止
                            if (m_Anim == anim && m_Anim != null && m_Anim.state != null)
                            {
                                // Handlers are attached again after Reset so that the state in use
                                // afterwards still raises AnimationCompleted and AnimationEvent.
                                m_Anim.state.Complete += AnimationCompleted;
                                m_Anim.state.Event += AnimationEvent;
                            }
                        }
                        anim.timeScale = AnimeSpeed;  // 早さ
                        if (eventObj != null)
                        {
                            anim.skeleton.SetColor(eventObj.Current);
                        }
                        if (anim.state != null)
                        {
                            TrackEntry ent = anim.state.GetCurrent(0);
                            // Returns false only when track 0 has an entry with a positive
                            // endTime. "continue", a hidden skeleton and a missing animation all
                            // report true.
                            if (ent != null && ent.endTime > 0f)
                            {
                                isEndMotion = false;
                            }
                        }
                    }
                }
            } else
            {
                anim.gameObject.SetActive(false);
            }
        }

        return isEndMotion;
    }

    // アニメーションのスキンを変えつつ、場合によって書き換え
    protected void SetAnimSkin(SkeletonAnimation anim, string skinName)
    {
        // Unknown skin names are ignored. initialSkinName is updated as well, so a later Reset
        // starts with this skin.
        if (anim != null && anim.state != null && anim.state.Data.skeletonData.FindSkin(skinName) != null)
        {
            if (anim.initialSkinName != skinName)
            {
                anim.initialSkinName = skinName;
                anim.skeleton.SetSkin(skinName);
            }
        }
    }

    public void InitAnimShader()
    {
        m_AnimShader = new BattleEventObjectShader();
        // A player's shader covers only its two skeletons; other characters hand their whole
        // GameObject to Init.
        if (this is BattlePlayer)
        {
            m_AnimShader.Init(m_Anim, m_EffectAnim);
        }
        else
        {
            m_AnimShader.Init(gameObject);
        }
    }

    public void SetShaderWithChildren(BattleDefine.SHADER_TYPE shaderType)
    {
        // Created on first use, so callers need not call InitAnimShader first.
        if (AnimShader == null)
        {
            InitAnimShader();
        }
        AnimShader.SetShader(shaderType);

        // Propagates to owned bullets, gimmicks and effects, skipping null entries. Effects
        // without a shader get one created first.
        List<BattleBullet> bullets = m_BulletList;
        for (int i = 0; i < bullets.Count; i++)
        {
            if (bullets[i] == null)
            {
                continue;
            }
            bullets[i].SetShaderWithChildren(shaderType);
        }
        for (int i = 0; i < m_Gimmicks.Count; i++)
        {
            if (m_Gimmicks[i] == null)
            {
                continue;
            }
            m_Gimmicks[i].SetShaderWithChildren(shaderType);
        }
        List<BattleEffectBase> effects = m_Effects;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] == null)
            {
                continue;
            }
            if (effects[i].AnimShader == null)
            {
                effects[i].InitAnimShader();
            }
            if (effects[i].AnimShader != null)
            {
                effects[i].AnimShader.SetShader(shaderType);
            }
        }
    }


    // 終了時呼び出し
    public void AnimationCompleted(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        // While an UpdateAnim countdown is pending, Spine completion does not end the animation;
        // the countdown decides instead.
        if (m_IsEndAnimCount <= 0f)
        {
            IsEndAnime = true;
        }
    }

    public void AnimationEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name == "anime_effect")
        {
            // The event string names an animation in this character's own skeleton data, which is
            // spawned as a separate BattleAnimeEffect under the shared effect parent.
            if (m_Anim.state.Data.skeletonData.FindAnimation(e.String) != null)
            {
                BattleAnimeEffect effect = Instantiate(SQ_BattleCtrl.Instance.AnimeEffectPrefab);
                effect.transform.SetParent(SQ_BattleCtrl.Instance.EffectParent, false);
                Vector3 pos = transform.localPosition;
                Vector3 rot = transform.localEulerAngles;
                Vector3 scale = transform.localScale;
                // Position always comes from this character. Int 2 takes rotation and scale from
                // RootParent, and every other value keeps this character's own.
                switch (e.Int)
                {
                    case 0:
                        break;
                    case 2:
                        rot = RootParent.transform.localEulerAngles;
                        scale = RootParent.transform.localScale;
                        break;
                }
                effect.Init(this, m_Anim, e.String, pos, rot, scale, MoveSign, OnEffectDelete);
                m_Effects.Add(effect);
            }
            else 
                {
                m_BaseDebug.LogError("Error NotFound anime_effect Anime=" + e.String);
            }
        } else if (e.Data.Name == "play_effect")
        {
            // Plays the current effect data only for Spine-driven effects, forcing the callback.
            if (m_BattleEffectData != null && m_BattleEffectData.IsSpineEffect)
            {
                PlayEffect(m_BattleEffectData, 0f, true);
            }
        }
        else if (e.Data.Name == "se")
        {
            // While the "swamp" buff is active it replaces the motion's sound with se055 at
            // default volume and pitch.
            if (Buff != null && Buff.IsBuff(battle_buff_mast_Proxy.Get_buff_mast_VO_From_id("swamp", false)))
            {
                SQ_BattleCtrl.Instance.SoundManager.PlaySe("se055", transform.localPosition);
            } else if (m_BattleSeData != null)
            {
                SQ_BattleCtrl.Instance.SoundManager.PlaySe(m_BattleSeData.SeId, transform.localPosition, m_BattleSeData.Volume, m_BattleSeData.Pitch);
            }
        }
    }

    // 弾・エフェクト
    public List<BattleBullet> BulletList { get { return m_BulletList; } }
    /// <summary>
    /// Returns the most recently added bullet, or null when the list is empty.
    /// </summary>
    BattleBullet LastBullet { get { return m_BulletList.Count > 0 ? m_BulletList[m_BulletList.Count - 1] : null; } }

    private void PostInitEffectAfterEffect()
    {
        // Builds a new bullet pool from the battle master with this character as owner.
        m_BattleBulletPool = new BattleBulletPool();
        m_BattleBulletPool.Init(m_BattleMaster, this);
    }

    // 変化後のデータを受け取って、更新を行う
    private void UpdateEffectData(BattleEffectData oldEffectData, List<BattleEffectData> effectDatas)
    {
        // Each entry becomes the current effect in turn and is played from m_ModeTime when it
        // differs from the old one, so after the loop the last entry is current. An empty list
        // changes nothing, while a null list clears the current effect.
        if (effectDatas != null)
        {
            for (int i = 0; i < effectDatas.Count; i++)
            {
                BattleEffectData newEffectData = effectDatas[i];
                m_BattleEffectData = newEffectData;
                if (oldEffectData != m_BattleEffectData && m_BattleEffectData != null)
                {
                    // 次のを再生する
                    PlayEffect(m_BattleEffectData, m_ModeTime);
                }
            }
        } else
        {
            m_BattleEffectData = null;
        }
    }


    private void EndEffectData(BattleEffectData oldEffectData, bool isTimeOut)
    {
        // Clears the current effect whether or not it timed out.
        m_BattleEffectData = null;
    }

    public void PlayEffect(BattleEffectData effectData, float currentTime = 0f, bool isCallBackForce = false)
    {
        // A bullet effect aimed at the attack target's children is played once per hit of
        // m_AttackCollider, with indexes 0, 1 and 2 for a HitNum of 3; a HitNum of 0 plays
        // nothing. Other effects play once with index 0.
        int animeCount = 1;
        if (effectData.IsBullet && effectData.IsAttackTargetChild)
        {
            animeCount = m_AttackCollider.HitNum;
        }
        for (int i = 0; i < animeCount; i++)
        {
            PlayEffectInternal(effectData, currentTime, isCallBackForce, i);
        }
    }
} // class
