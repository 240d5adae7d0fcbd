/*
 * Shows the super-skill button, whose gauge holds a single use. Update reads the player's
 * super-skill gauge rate, clamped to 1, and normally smooths the fill through
 * BattleUtili.UpdateGauge with a max count of 1, tinting gauge and icon by whether the shown fill
 * is full. While the SUPER_SKILL_BUTTON_TIME_COUNT buff is active, the gauge instead shows that
 * buff's time rate in the full colour with the lights off. Base press handling runs at the end of
 * Update, so it is skipped whenever Update returns early.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUISuperSkillButton : ScaleButton2D
{
    [SerializeField] public Image m_Image;
    [SerializeField] public Image m_ImageIcon;
    [SerializeField] public Image m_Gauge;
    /// <summary>
    /// Gauge tint while the gauge is still filling.
    /// </summary>
    static readonly Color GAUGE_COLOR_NOT_FULL = new Color32((byte)80, (byte)175, (byte)169, (byte)255);
    /// <summary>
    /// Gauge tint when full and during the buff display.
    /// </summary>
    static readonly Color GAUGE_COLOR_FULL = new Color32((byte)222, (byte)51, (byte)88, (byte)255);
    [SerializeField] public Image[] m_Lights;
    [SerializeField] public float m_MaxGaugeSpeed = 0.1f;
    [SerializeField] public SkeletonAnimation m_Charge;
    
    /// <summary>
    /// -1 means nothing has been shown yet; this keeps the charge effect from playing on the first
    /// update.
    /// </summary>
    private int m_OldCount;
    private float m_DelayTime;

    // 初期化
    public void Init(BattlePlayer player)
    {
        Reset(player);
    }

    // リセット
    public void Reset(BattlePlayer player)
    {
        m_OldCount = -1;
        m_DelayTime = 0f;
        Update();
    }

    // 更新
    protected override void Update()
    {
        if (SQ_BattleCtrl.Instance == null || SQ_BattleCtrl.Instance.Player == null)
        {
            return;
        }

        // ゲージ回復率を取得
        float rate = Mathf.Min(SQ_BattleCtrl.Instance.Player.SuperSkillGaugeRate, 1f);

        // ボタンの操作可能状態を更新
        m_Image.raycastTarget = (rate >= 1f && (!IsGray));
        // Computed before the buff branch, so showing the buff's timer does not change whether the
        // button can be pressed.
        ButtonEnable = m_Image.raycastTarget;
        
		// 無敵演出中なら、ゲージ固定
        bool moteki_flag = SQ_BattleCtrl.Instance.Player.Buff.IsBuff(BattleDefine.BUFF_ID.SUPER_SKILL_BUTTON_TIME_COUNT);
        if (moteki_flag)
        {
            // During the buff, the fill follows the buff's time rate rather than the skill gauge.
            var rateNow = SQ_BattleCtrl.Instance.Player.Buff.GetBuffTimeRateMin(BattleDefine.BUFF_ID.SUPER_SKILL_BUTTON_TIME_COUNT);
            m_Gauge.fillAmount = rateNow;
            m_Gauge.color = GAUGE_COLOR_FULL;

            // ゲージ部分のライトの光らせる数を更新
            for (int i = 0; i < m_Lights.Length; ++i)
            {
                Image light = m_Lights[i];
                light.enabled = false;
            }
        }
        else
        {
            // 開始遅延しているなら終了
            if (m_DelayTime > 0f)
            {
                m_DelayTime -= SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
                return;
            }

            // 演出上回復ゲージ更新する
            var num = BattleUtili.UpdateGauge(rate, m_OldCount, m_Gauge.fillAmount, 1);
            m_Gauge.fillAmount = num.rate;
            if (num.rate < 1f)
            {
                m_Gauge.color = GAUGE_COLOR_NOT_FULL;
            }
            else
            {
                m_Gauge.color = GAUGE_COLOR_FULL;
            }

            // Charge effect and sound play only for a real change after the first display, while
            // the UI is visible and no event is running.
            if (m_OldCount >= 0 && num.isCountChange && m_Charge != null && BattleUI.Instance.UICanvasGroup.alpha > 0.0f && SQ_BattleCtrl.Instance.IsEvent == false)
            {
                // 溜まったときに光るエフェクト演出
                m_Charge.gameObject.SetActive(true);
                m_Charge.Reset();

                SQ_BattleCtrl.Instance.SoundManager.PlaySe2D("se074");
            }
            if (num.rate < 1f)
            {
                // The icon stays half transparent until the shown fill reaches 1.
                m_ImageIcon.color = new Color(1f, 1f, 1f, 0.5f);
            }
            else
            {
                m_ImageIcon.color = Color.white;
            }

            // 表示上のゲージ回復回数を格納
            m_OldCount = num.count;

            // ゲージ部分のライトの光らせる数を更新
            for (int i = 0; i < m_Lights.Length; ++i)
            {
                Image light = m_Lights[i];
                light.enabled = num.count >= 1;
            }
        }

        // Runs last; the delay path returns before it, so press and key tracking also pause while
        // a delay counts down.
        base.Update();
    }

    // 開始遅延を設定
    public void SetDelay(float delay)
    {
        m_DelayTime = delay;
    }
}
