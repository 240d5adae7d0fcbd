/*
 * Pops up a damage or heal number over a hit point. It draws a flat-colored back copy of the
 * digits, a gradient on the front digits, a size based on the target and digit count, and an
 * optional result label such as critical or guard. Init runs once to prepare the digit displays
 * and cache the parent RectTransform. Reset is then called per hit to reuse the same instance,
 * handing the base class a callback that only deactivates the object. Update holds the number
 * through the open animation and hit stop via WaitHitStopAnime, then ends it.
 * LateUpdateAfterCamera moves it to the hit's canvas position.
 */
using UnityEngine;

using UnityEngine.UI;

public class BattleUIDamageNumber : BattleEffectBase {
    // ダメージの色
    private static readonly Color32 DEFAULT_BACK_COLOR = new Color32(68, 68, 68, 255);

    private static readonly Color32 HEAL_BACK_COLOR = new Color32(0, 64, 6, 255);
    private static readonly Color32 HEAL_TOP_COLOR = new Color32(255, 245, 138, 255);
    private static readonly Color32 HEAL_BOTTOM_COLOR = new Color32(153, 177, 17, 255);

    private static readonly Color32 HEAL_SPE_BACK_COLOR = new Color32(100, 9, 26, 255);
    private static readonly Color32 HEAL_SPE_TOP_COLOR = new Color32(255, 245, 138, 255);
    private static readonly Color32 HEAL_SPE_BOTTOM_COLOR = new Color32(246, 94, 94, 255);

    private static readonly Color32 HEAL_SKILL_BACK_COLOR = new Color32(0, 51, 98, 255);
    private static readonly Color32 HEAL_SKILL_TOP_COLOR = new Color32(255, 245, 138, 255);
    private static readonly Color32 HEAL_SKILL_BOTTOM_COLOR = new Color32(75, 190, 201, 255);

    private static readonly Color32 CRITICAL_BACK_COLOR = new Color32(47, 23, 14, 255);
    private static readonly Color32 CRITICAL_TOP_COLOR = new Color32(204, 179, 78, 255);
    private static readonly Color32 CRITICAL_BOTTOM_COLOR = new Color32(255, 255, 255, 255);

    private static readonly Color32 WEAKNESS_BACK_COLOR = new Color32(37, 31, 31, 255);
    private static readonly Color32 WEAKNESS_TOP_COLOR = new Color32(255, 174, 78, 255);
    private static readonly Color32 WEAKNESS_BOTTOM_COLOR = new Color32(255, 255, 255, 255);

    private static readonly Color32 RESIST_BACK_COLOR = new Color32(37, 31, 31, 255);
    private static readonly Color32 RESIST_TOP_COLOR = new Color32(138, 215, 255, 255);
    private static readonly Color32 RESIST_BOTTOM_COLOR = new Color32(255, 255, 255, 255);

    private static readonly Color32 GUARD_BACK_COLOR = new Color32(37, 31, 31, 255);
    private static readonly Color32 GUARD_TOP_COLOR = new Color32(213, 178, 239, 255);
    private static readonly Color32 GUARD_BOTTOM_COLOR = new Color32(175, 175, 175, 255);

    // 表示リザルトの種類.
    private enum Results {
        /// <summary>
        /// Values are indices into m_ResultSprites, so that array must hold its sprites in this
        /// order, at least up to the highest index used.
        /// </summary>
        Critical = 0,
        Guard,
        Fumble,
        Weakness,
        Resist,
        Armored,
        Miss,
    }
    
    // 桁数毎の拡大率.
    private static readonly float[] DIG_NUM_POW = new float[]{ 1.0f, 1.6f, 2.2f };
    private const float PLAYER_DAMAGE_SCALE = 1.5f;
    private const float CRITICAL_DAMAGE_SCALE = 1.5f;

    [SerializeField] private Transform          m_HitPos            = null;

    /// <summary>
    /// Drawn behind m_Number with the same value; it takes the flat back color while m_Number takes
    /// the gradient.
    /// </summary>
    [SerializeField] private SpriteNumber       m_NumberBack        = null;
    [SerializeField] private SpriteNumber       m_Number            = null;
    [SerializeField] private Image              m_ResultDisp        = null;
    [SerializeField] private Sprite[]           m_ResultSprites     = null;
    [SerializeField] private Animator           m_Anim              = null;

    private int             m_Damage            = 0;
    private Vector3         m_BattlePos         = Vector3.zero;

    /// <summary>
    /// Seconds to hold after the open animation before Close fires. Once the countdown passes 0 it
    /// goes negative, which switches WaitHitStopAnime to waiting for CloseLoop.
    /// </summary>
    private float           m_HitStopTime       = 0f;
    private RectTransform   m_ParentRectTransform = null;

    //****************************
    // パブリック関数.
    //****************************
    // バトル空間上の座標を取得(数字位置に補正値を掛けずに).
    public Vector3 BattlePos {
        get {
            return m_BattlePos;
        }
    }

    // パブリック変数.
    public float DelayTime
    {
        private get;
        set;
    }

    //-----------------------------------
    // 初期化.
    //-----------------------------------
    public void Init() {
        m_Number.Init();
        m_NumberBack.Init();
        // Cached for LateUpdateAfterCamera, so Init has to run before the number is positioned.
        m_ParentRectTransform = this.transform.parent.GetComponent<RectTransform>();
	}

    //***********************************
    // プライベート関数.
    //***********************************
    //-----------------------------------
    // リセット.
    //-----------------------------------
    public void Reset(BattleAttackData attackData, BattleDamageUtili.DamageResult result, Vector3 battlePos, BattleCharacterBase target, float delayTime) {
        // Cast to int for the displayed digits; the size thresholds below compare result.m_Damage
        // itself.
        m_Damage = (int)result.m_Damage;
        m_Number.Value = m_Damage;
        m_NumberBack.Value = m_Damage;
        m_BattlePos = battlePos;
        this.DelayTime = delayTime;

        // Floored at 0.1 seconds, so even an attack with no hit stop keeps the number up briefly
        // after the open animation.
        m_HitStopTime = Mathf.Max(attackData.HitStopTime, 0.1f);

        // Restarted at 0 for each reuse of this instance.
        m_CurrentDestroyTime = 0f;

        Color32 topColor = Color.white;
        Color32 bottomColor = Color.white;
        Color32 backColor = DEFAULT_BACK_COLOR;
        // Color priority, first match wins: HEAL_HP, HEAL_SPE, HEAL_SKILL, any guard, a non-miss
        // hit on a target friendly to the player region, critical, guard/armor/miss, weakness,
        // resist, then plain white. The red and white cases keep DEFAULT_BACK_COLOR for the back
        // digits.
        if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_HP) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_HP) {
            topColor = HEAL_TOP_COLOR;
            bottomColor = HEAL_BOTTOM_COLOR;
            backColor = HEAL_BACK_COLOR;
        }
        else if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SPE) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SPE) {
            topColor = HEAL_SPE_TOP_COLOR;
            bottomColor = HEAL_SPE_BOTTOM_COLOR;
            backColor = HEAL_SPE_BACK_COLOR;
        }
        else if ((attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SKILL) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SKILL) {
            topColor = HEAL_SKILL_TOP_COLOR;
            bottomColor = HEAL_SKILL_BOTTOM_COLOR;
            backColor = HEAL_SKILL_BACK_COLOR;
        }
        else if (result.IsAnyGuard) {
            topColor = GUARD_TOP_COLOR;
            bottomColor = GUARD_BOTTOM_COLOR;
            backColor = GUARD_BACK_COLOR;
        }
        else if (BattleDefine.REGION_Extension.IsFriend(target.Region, BattleDefine.REGION.PLAYER) && !result.m_IsMiss) {
            topColor = bottomColor = Color.red;
        }
        else if (result.m_IsCritical) {
            topColor = CRITICAL_TOP_COLOR;
            bottomColor = CRITICAL_BOTTOM_COLOR;
            backColor = CRITICAL_BACK_COLOR;
        }
        else if (result.m_IsGuard || result.m_IsArmor || result.m_IsMiss) {
            topColor = GUARD_TOP_COLOR;
            bottomColor = GUARD_BOTTOM_COLOR;
            backColor = GUARD_BACK_COLOR;
        }
        else if (result.m_IsWeakness) {
            topColor = WEAKNESS_TOP_COLOR;
            bottomColor = WEAKNESS_BOTTOM_COLOR;
            backColor = WEAKNESS_BACK_COLOR;
        }
        else if (result.m_IsResist) {
            topColor = RESIST_TOP_COLOR;
            bottomColor = RESIST_BOTTOM_COLOR;
            backColor = RESIST_BACK_COLOR;
        }
        else {
            topColor = bottomColor = Color.white;
        }

        //ダメージ色設定
        for (int i = 0; i < m_Number.NumberGrads.Length; i++) {
            // The top color goes to each digit's left gradient slot and the bottom color to its
            // right slot.
            UiGradation2D grad = m_Number.NumberGrads[i];
            grad.ColorLeft = topColor;
            grad.ColorRight = bottomColor;
        }

        //背景ダメージ
        for (int i = 0; i < m_NumberBack.Numbers.Length; i++) {
            Image imgBack = m_NumberBack.Numbers[i];
            imgBack.color = backColor;
        }

        //表示サイズ
        float scale = 1f;
        if (result.m_IsMiss) {
            scale = 1f;
        }
        else if (target.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER) {
            scale = PLAYER_DAMAGE_SCALE;
        }
        else if (result.m_IsCritical) {
            scale = CRITICAL_DAMAGE_SCALE;
        }
        if (!attackData.IsHeal) {
            if (result.m_Damage >= 1000) {
                scale *= DIG_NUM_POW[2];
            }
            else if (result.m_Damage >= 100) {
                scale *= DIG_NUM_POW[1];
            }
            else if (result.m_Damage >= 10) {
                scale *= DIG_NUM_POW[0];
            }
        }
        m_Number.transform.localScale = Vector3.one * scale;
        m_NumberBack.transform.localScale = Vector3.one * scale;

        //リザルト表示
        if (result.m_IsCritical) {
            m_ResultDisp.sprite = m_ResultSprites[(int)Results.Critical];
            m_ResultDisp.SetNativeSize();
            m_ResultDisp.enabled = true;
        }
        else if (result.IsAnyGuard) {
            m_ResultDisp.sprite = m_ResultSprites[(int)Results.Guard];
            m_ResultDisp.SetNativeSize();
            m_ResultDisp.enabled = true;
        }
        else if (result.m_IsArmor) {
            m_ResultDisp.sprite = m_ResultSprites[(int)Results.Fumble];
            m_ResultDisp.SetNativeSize();
            m_ResultDisp.enabled = true;
        }
        else if (result.m_IsWeakness) {
            m_ResultDisp.sprite = m_ResultSprites[(int)Results.Weakness];
            m_ResultDisp.SetNativeSize();
            m_ResultDisp.enabled = true;
        }
        else if (result.m_IsResist) {
            m_ResultDisp.sprite = m_ResultSprites[(int)Results.Resist];
            m_ResultDisp.SetNativeSize();
            m_ResultDisp.enabled = true;
        }
        else if (result.m_IsSuperArmor) {
            // Super armor is labeled only when the target is a BattlePlayer or the attack carries
            // ARMORED_ENABLE; otherwise the label stays hidden.
            if (target is BattlePlayer || (attackData.Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.ARMORED_ENABLE) == BattleDefine.ATTACK_CHARACTERISTIC.ARMORED_ENABLE) {
                m_ResultDisp.sprite = m_ResultSprites[(int)Results.Armored];
                m_ResultDisp.SetNativeSize();
                m_ResultDisp.enabled = true;
            }
            else {
                m_ResultDisp.enabled = false;
            }
        }
        else if (result.m_IsMiss) {
            m_ResultDisp.sprite = m_ResultSprites[(int)Results.Miss];
            m_ResultDisp.SetNativeSize();
            m_ResultDisp.enabled = true;
        }
        else {
            m_ResultDisp.enabled = false;
        }

        //--------------------
        // 表示.
        // 初期化.
        Init(
			(me) => {
				gameObject.SetActive(false);
			}
		);

        // open.
        if (attackData.IsHeal) {
            m_Anim.SetTrigger(AnimTrigger.Heal.ToString());
        }
        else if (result.IsAnyGuard || result.m_IsArmor) {
            m_Anim.SetTrigger(AnimTrigger.Guard.ToString());
        }
        else {
            m_Anim.SetTrigger(AnimTrigger.Open.ToString());
        }

        // Runs one Update right away, so the base update and the hit-stop wait start in this same
        // frame.
        Update();
    }

    //-------------------------------------------
    // 破棄.
    //-------------------------------------------
    public void OnDestroy () {
        m_ResultSprites = null;
    }

    //*************************************
    // Update.
    //*************************************
    protected override void Update() {
        base.Update();
        // Once the base class reports the effect as ended, nothing further runs.
        if (this.IsEnd) {
            return;
        }
        // SetEnd is reached only after the close animation has settled in CloseLoop.
        if (WaitHitStopAnime(m_Anim, ref m_HitStopTime)) {
            SetEnd();
        }
	}

    //***********************************/
    // カメラ更新後の最後のLateUpdate.
    //***********************************/
    public void LateUpdateAfterCamera() {
        if (SQ_BattleCtrl.Instance.BattleCamera) {
            // Uses m_BattlePos as is, with no offset, and moves m_HitPos rather than this
            // transform. Calling this after the camera has updated keeps the number on the hit
            // point while the camera moves.
            Vector2 localpos = CameraUtil.WorldPosToCanvasLocalPosForBattle(SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, SQ_BattleCtrl.Instance.CanvasScaler, m_BattlePos, m_ParentRectTransform);
            m_HitPos.localPosition = localpos;
        }
    }

    //-----------------------------
    // ヒットストップアニメ待ち.
    //-----------------------------
    public static bool WaitHitStopAnime(Animator anim, ref float hitStopTime) {
        // Phase one, while hitStopTime is 0 or more: wait until layer 0 is out of transition and
        // its current state has played through once (normalizedTime at least 1). Then count
        // hitStopTime down by GameDeltTimeNoScale on each call and fire Close once it reaches 0.
        // For example, 0.5 with a delta of 0.25 fires Close on the second counted call.
        if (hitStopTime >= 0f) {
            if (anim.IsInTransition(0)) {
                return false;
            }
            if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) {
                return false;
            }

            hitStopTime -= SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
            if (hitStopTime <= 0f) {
                anim.SetTrigger(AnimTrigger.Close.ToString());
            }
        }
        else {
            if (anim.IsInTransition(0)) {
                return false;
            }
            if (anim.GetCurrentAnimatorStateInfo(0).IsName(AnimState.CloseLoop.ToString())) {
                return true;
            }
        }

        return false;
    }
}
