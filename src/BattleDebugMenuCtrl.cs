/*
 * Holds the settings for an in-battle debug panel and exposes them as properties that other battle
 * code can read and write. Awake registers the component in the static SA holder, sets neutral
 * defaults and hides the panel. After that, OpenRq, CloseRq and OnClickX switch the object's
 * active state, while OnClickOpenClose slides the panel sideways. The flag enums let several gizmo
 * and view options share one value, and a block of Last* properties stores values written from
 * outside. A 61-slot float window is kept aligned to game time by UpdateDPSTime.
 */
using SakashoAPI;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BattleDebugMenuCtrl : MonoBehaviour
{
    /// <summary>
    /// Each member is a distinct bit, so several views can be on at once; for example, GAUGE |
    /// SCORE is 0x09, and NON (0) means none are set.
    /// </summary>
    [Flags]
    public enum UI_DEBUG_VIEW
    {
        NON = 0,                                                            /// なし
        GAUGE = 0x00000001,                                                 /// ゲージ
        DPS = 0x00000002,                                                   /// DPS
        GROUP_AI = 0x00000004,                                              /// 友好敵AI
        SCORE = 0x00000008,                                                 /// スコア
        DAMAGE = 0x00000010,                                                /// ダメージ
    }

    /// <summary>
    /// No zero member is declared, so the default value 0 has no name and means no flag is set.
    /// PLAYER and ENEMY sit at 0x1000 and 0x2000, apart from the low view bits, so they can be OR'd
    /// with them; for example, BUFF | ENEMY is 0x2004.
    /// </summary>
    [Flags]
    public enum CHARA_DEBUG_VIEW
    {
        MODE = 0x00000001,                                                  /// モード
        AI = 0x00000002,                                                    /// AI
        BUFF = 0x00000004,                                                  /// バフ
        STATUS = 0x00000008,                                                /// ステータス
        RACES = 0x00000010,                                                 /// 属性
        BUFF_RESIST = 0x00000020,                                           /// 状態異常
        DAMAGE_TIME = 0x00000040,
        PLAYER = 0x00001000,                                                /// プレイヤー
        ENEMY = 0x00002000,                                                 /// 敵
    }

    public enum Homing
    {
        NON = 0,                                                            /// なし
        FORCE_FRONT_AND_BACK = 1,                                           /// 強制全滅優先
        FORCE_FRONT = 2,                                                    /// 強制前衛優先
    }

    /// <summary>
    /// A plain enum, not flags, so only one value applies at a time; both DebugEnemyAi and
    /// DebugFriendAi use it.
    /// </summary>
    public enum DEBUG_ENEMY_AI
    {
        NON = 0,                                                            /// なし
        STOP = 1,                                                           /// 動かない
        NO_ATTACK = 2,                                                      /// 攻撃しない
        SKILL1 = 3,                                                         /// SKILL1固定
        SKILL2 = 4,                                                         /// SKILL2固定
    }

    /// <summary>
    /// Gizmo bits combine in DebugGizmo; for example, ATTACK | AI_TARGET is 0x14. No zero member
    /// exists, so 0 means no gizmo is selected.
    /// </summary>
    [Flags]
    public enum GIZMO_TYPE
    {
        DAMAGE_BODY = 0x01,
        COLLISION_BODY = 0x02,
        ATTACK = 0x04,
        AI = 0x08,
        AI_TARGET = 0x10,
    }

    public enum COMBO_DEBUG
    {
        NON = 0,                                                            /// なし
        VIEW = 1,                                                           /// コンボ数表示のみ
        UNLIMITED = 2,                                                      /// 最大コンボ数無視
    }

    /// <summary>
    /// RATE_0 and RATE_100 take the implicit values 1 and 2, following NON = 0.
    /// </summary>
    public enum CRITICAL_DEBUG
    {
        NON = 0,                                                            /// なし
        RATE_0,                                                             /// 通常ダメージのみ
        RATE_100,                                                           /// クリティカルダメージのみ
    }

    /// <summary>
    /// Backing field for DebugGizmoMaterial; it stays null until the getter first runs.
    /// </summary>
    private Material m_DebugGizmoMaterial;                                  /// ギズモ描画用

    private GUIStyle m_GUIStyle;
    private GUIStyleState m_GUIStyleState;

    public bool DebugEnable { get; set; }                                   /// デバッグ表示

    public bool DebugSuperMode { get; set; }                                /// 無敵
    public bool DebugSlashNoStop { get; set; }                              /// スラッシュノーストップ
    public DEBUG_ENEMY_AI DebugEnemyAi { get; set; }                        /// 敵AI
    public DEBUG_ENEMY_AI DebugFriendAi { get; set; }                       /// 友好敵AI
    public BattleDefine.REGION DebugInvalid { get; set; }                   /// 属性無効
    public bool DebugGaugeMax { get; set; }                                 /// ゲージ最大

    /// <summary>
    /// Nullable so that null, which Awake sets, can be told apart from every level value, including
    /// 0.
    /// </summary>
    public int? DebugChargeLevel { get; set; }
    public int? DebugJustLevel { get; set; }

    /// <summary>
    /// Three states: null (set in Awake), true and false.
    /// </summary>
    public bool? DebugDALock { get; set; }                                  /// DAロック
    public bool? DebugSwitchAttackLock { get; set; }                        /// 交代攻撃ロック
    public bool DebugNoHoming { get; set; }                                 /// ホーミングなし
    public bool DebugNoReturn { get; set; }                                 /// リターンなし
    public float DebugCameraVib { get; set; }                               /// カメラ振動
    public float DebugCharaVib { get; set; }                                /// キャラ振動
    public float DebugCharaAnimSpeed { get; set; }                          /// キャラアニメスピード
    public bool DebugCameraZoomOut { get; set; }                            /// カメラズームアウト

    public GIZMO_TYPE DebugGizmo { get; set; }                              /// Gizmo描画
    public Material DebugGizmoMaterial
    {
        get
        {
            // The material is built on first access and then reused. Unity's == null is also true
            // for a destroyed Material, so a destroyed instance is rebuilt on the next get.
            if (m_DebugGizmoMaterial == null)
            {
                m_DebugGizmoMaterial = new Material(Shader.Find("Unlit/Color"));
            }

            return m_DebugGizmoMaterial;
        }
    }

    public CHARA_DEBUG_VIEW CharDebugGUI { get; set; }                      /// キャラデバッグ
    /// <summary>
    /// These setters are private, so only this class can change these values; Awake assigns
    /// CriticalDebug as NON.
    /// </summary>
    public COMBO_DEBUG Combo { get; private set; }                          /// コンボ
    public UI_DEBUG_VIEW UIDebugGUI { get; private set; }                   /// UIデバッグ
    public int DebugScore { get; private set; }                             /// スコア
    public CRITICAL_DEBUG CriticalDebug { get; private set; }               /// クリデバッグ

    /// ダメージ表示
    public float LastMissRate { get; set; }
    public float LastCriticalRate { get; set; }
    public string LastElements { get; set; }
    public float LastAtk { get; set; }
    public float LastSkillPower { get; set; }
    public float LastSkillRevision { get; set; }
    public float LastPowerAddUp { get; set; }
    public float LastPowerMulUp { get; set; }
    public float LastMotionPower { get; set; }
    public float LastBasePower { get; set; }
    public float LastDamageRate { get; set; }
    public float LastAttackRate { get; set; }
    public float LastResistRate { get; set; }
    public float LastSubDef { get; set; }
    public float LastRateDef { get; set; }
    public float LastRandomRate { get; set; }
    public float LastConst { get; set; }
    public float LastFinalDamageRate { get; set; }
    public float LastDamageCut { get; set; }
    public int LastDamageLimitStart { get; set; }
    public int LastDamageLimitMax { get; set; }
    public int LastDamage { get; set; }
    /// <summary>
    /// Private setters; Awake starts these at REGION.ENEMY with a matching display name.
    /// </summary>
    public BattleDefine.REGION DamageRegion { get; private set; }
    public string DamageRegionName { get; private set; }

    /// <summary>
    /// The game time that m_DPS is aligned to; it starts at 0 and only moves forward in
    /// UpdateDPSTime.
    /// </summary>
    private int m_CurrentGameTime;
    /// <summary>
    /// 61 slots (60 + 1). UpdateDPSTime moves the values toward index 0 as time advances and zeroes
    /// the freed slots at the end.
    /// </summary>
    private float[] m_DPS = new float[60 + 1];

    void Awake()
    {
        // Publishes this instance through the static SA field so that other code can reach it.
        SA.m_BattleDebugMenuCtrl = this;

        // The vibration and animation-speed multipliers start at 1, whereas float properties would
        // otherwise default to 0.
        DebugCharaVib = 1f;
        DebugCameraVib = 1f;
        DebugCharaAnimSpeed = 1;
        DebugChargeLevel = null;
        DebugJustLevel = null;
        DebugDALock = null;
        DebugSwitchAttackLock = null;
        DamageRegion = BattleDefine.REGION.ENEMY;
        DamageRegionName = "敵";
        CriticalDebug = CRITICAL_DEBUG.NON;
        // Hides the panel at startup; OpenRq shows it again.
        this.CloseRq();
    }

    public void OnClickOpenClose()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        // A non-negative x means the panel is expanded, so it is shifted left by its width less
        // 100. For example, a width of 600 gives x = -500, and the next click, seeing a negative
        // x, puts it back at 0.
        if (rectTransform.anchoredPosition.x >= 0.0f)
        {
            rectTransform.anchoredPosition = new Vector3(-(rectTransform.sizeDelta.x - 100), 0, 0);
        }
        else
        {
            rectTransform.anchoredPosition = new Vector3(0, 0, 0);
        }
    }

    public void OpenRq()
    {
        this.gameObject.SetActive(true);
    }

    public void CloseRq()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickX()
    {
        this.CloseRq();
    }

    public void OnClickBattleDebug()
    {
    }


    public void OnClickBattleDebugSuperMode(Image button)
    {
    }

    public void OnClickBattleDebugSlashNoStop(Image button)
    {
    }

    public void OnClickBattleDebugEnemyAi(Text text)
    {
    }

    public void OnClickBattleDebugFriendAi(Text text)
    {
    }

    public void OnClickBattleDebugInvalid(Text text)
    {
    }

    public void OnClickBattleDebugGaugeMax(Image button)
    {
    }

    public void OnClickBattleDebugChargeLock(Image button)
    {
    }

    public void OnClickBattleDebugJustLock(Image button)
    {
    }

    public void OnClickBattleDebugDALock(Image button)
    {
    }

    public void OnClickBattleDebugNoHoming(Image button)
    {
    }

    public void OnClickBattleDebugNoReturn(Image button)
    {
    }

    public void OnClickBattleDebugHoming(Image button)
    {
    }

    public void OnClickBattleDebugResetPlayerHpOne(Image button)
    {
    }

    public void OnClickBattleDebugResetPlayerHp(Image button)
    {
    }

    public void OnClickBattleDebugCameraVib(Text text)
    {
    }

    public void OnClickBattleDebugCharaVib(Text text)
    {
    }

    public void OnClickBattleDebugAnimeSpeed(Text text)
    {
    }

    public void OnClickBattleDebugCameraZoomOut(Image button)
    {
    }

    public void OnClickBattleDebugAddEnemy(Image button)
    {
    }

    public void OnClickBattleDebugAddEnemy2(Image button)
    {
    }

    public void OnClickBattleDebugAddFriend(Image button)
    {
    }

    public void OnClickBattleDebugEnableMap(Image button)
    {
    }

    public void OnClickBattleDebugField(Text text)
    {
    }

    public void OnClickBattleDebugGizmo_Attack(Image button)
    {
        // Each gizmo button forwards to the shared handler with its own GIZMO_TYPE bit.
        OnClickBattleDebugGizmo(button, GIZMO_TYPE.ATTACK);
    }

    public void OnClickBattleDebugGizmo_DamageBody(Image button)
    {
        OnClickBattleDebugGizmo(button, GIZMO_TYPE.DAMAGE_BODY);
    }

    public void OnClickBattleDebugGizmo_CollisionBody(Image button)
    {
        OnClickBattleDebugGizmo(button, GIZMO_TYPE.COLLISION_BODY);
    }

    public void OnClickBattleDebugGizmo_Ai(Image button)
    {
        OnClickBattleDebugGizmo(button, GIZMO_TYPE.AI);
    }

    public void OnClickBattleDebugGizmo_Target(Image button)
    {
        OnClickBattleDebugGizmo(button, GIZMO_TYPE.AI_TARGET);
    }

    private void OnClickBattleDebugGizmo(Image button, GIZMO_TYPE type)
    {
    }

    public void OnClickTimeFast(Text text)
    {
    }

    public void OnClickTimeRevert(Text text)
    {
    }

    public void OnClickTimeSlow(Text text)
    {
    }

    public void OnClickBattleDebugCriticalRate(Image button)
    {
    }


    public void OnAttackHit(BattleCharacterBase target, BattleDamageUtili.DamageResult damageRes)
    {
    }

    /// <summary>
    /// Advances the window to newTime by shifting out the oldest diff slots and clearing the same
    /// number at the end, then records newTime as the current time.
    /// </summary>
    private void UpdateDPSTime(int newTime)
    {
        int diff = newTime - m_CurrentGameTime;
        // When time is unchanged or goes backwards, nothing shifts and m_CurrentGameTime keeps its
        // larger value.
        if (diff <= 0)
        {
            return;
        }

        // Copies each value diff slots toward index 0; for example, diff = 3 copies slot 3 to 0 up
        // through slot 60 to 57. Ascending order reads each source before it is overwritten, and
        // when diff is 61 or more this loop does nothing.
        for (int i = diff; i < m_DPS.Length; i++)
        {
            m_DPS[i - diff] = m_DPS[i];
        }

        // Zeroes the diff slots freed at the end, which are 58 to 60 for diff = 3. Mathf.Max
        // clamps the start at 0, so a jump of 61 or more clears the whole window.
        for (int i = Mathf.Max(m_DPS.Length - diff, 0); i < m_DPS.Length; i++)
        {
            m_DPS[i] = 0;
        }

        m_CurrentGameTime = newTime;
    }
}
