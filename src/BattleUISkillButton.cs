/*
 * Shows one skill slot of the battle HUD: rarity frame, icon, recovery gauge, lamps for stored
 * uses and a charge effect. Init seeds the lamp lists from the m_CountOrigine template, and Reset
 * clones that template until there are as many lamps as the slot's max count minus one. Each frame
 * Update polls the player's gauge rate for m_Index, smooths the fill through
 * BattleUtili.UpdateGauge, and refreshes lamps, gauge sprite and colours only when the displayed
 * count changes. ScaleButton2D supplies press handling, and ButtonEnable is recomputed every frame
 * from the gauge and grayout.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleUISkillButton : ScaleButton2D
{
    /// <summary>
    /// Selects this button's skill slot in every player query; the button at index 0 also serves as
    /// the light-animation timing reference for the others.
    /// </summary>
    [SerializeField] public int m_Index = 0;

    [SerializeField] public Image m_ImageFrame;
    [SerializeField] public Sprite[] m_ImageFrameRarity;
    [SerializeField] public Image m_ImageBase;
    [SerializeField] public Color[] m_ImageBaseElements;
    [SerializeField] public Image m_ImageIcon;
    [SerializeField] public Image m_Flame;
    [SerializeField] public Image m_Gauge;
    [SerializeField] public Sprite[] m_GaugeSprites;
    [SerializeField] public Image[] m_Lights;
    [SerializeField] public Animator m_LightAnimator;
    [SerializeField] public float m_MaxGaugeSpeed = 0.1f;
    [SerializeField] public GameObject m_CountOrigine;
    [SerializeField] public SkeletonAnimation m_Charge;

    /// <summary>
    /// Parallel to m_CountFrames: entry i here is the first child of frame i.
    /// </summary>
    private List<GameObject> m_CountLamps;
    private List<GameObject> m_CountFrames;

    /// <summary>
    /// -1 means nothing has been shown yet; it forces the next Update past the unchanged-count
    /// check and keeps the charge effect from playing on that first update.
    /// </summary>
    private int m_OldCount;
    private float m_DelayTime;
    private bool m_IsInit;

    // 初期化
    public void Init(BattleSkill skill)
    {
        m_CountFrames = new List<GameObject>();
        m_CountLamps = new List<GameObject>();

        // The template object itself is slot 0, so it is shown or hidden like any clone.
        m_CountFrames.Add(m_CountOrigine);
        m_CountLamps.Add(m_CountOrigine.transform.GetChild(0).gameObject);
        // With a null skill only the lists are prepared, yet m_IsInit is still set, so Update
        // starts running.
        if (skill != null) Reset(skill);

        m_IsInit = true;
    }

    // リセット
    public void Reset(BattleSkill skill)
    {
        m_ImageIcon.enabled = true;
        m_ImageIcon.sprite = skill.ButtonIcon;
        m_IsInit = true;

        if (m_Charge == null || m_Charge.skeleton == null) { }
        else
        {
            m_Charge.gameObject.SetActive(false);
        }

        // ある分だけ見えるようにしてあとを見えないようにする
        int count = Mathf.Max(0, SQ_BattleCtrl.Instance.Player.GetSkillMaxCount(m_Index) - 1);
        // Lamps cover every stored use except the first: a max count of 3 gives two lamps, and a
        // max of 1 or 0 gives none.
        for (int i = 0; i < count; ++i)
        {
            if (i < m_CountFrames.Count)
            {
                // あれば表示
                m_CountFrames[i].SetActive(true);
                m_CountLamps[i].SetActive(true);
            }
            else
            {
                // 無ければ生成
                var newObj = GameObject.Instantiate(m_CountOrigine);
                // Clones share the template's parent; false keeps their local layout instead of
                // preserving world position.
                newObj.transform.SetParent(m_CountOrigine.transform.parent, false);
                m_CountFrames.Add(newObj);
                m_CountLamps.Add(newObj.transform.GetChild(0).gameObject);
            }
        }
        // Surplus lamps from an earlier, larger max count are hidden but kept for reuse.
        for (int i = count; i < m_CountFrames.Count; ++i)
        {
            // 無い分は非表示に
            m_CountFrames[i].SetActive(false);
            m_CountLamps[i].SetActive(false);
        }

        // アクセサリの種類に応じてフレームを変える
        int rarityIndex = 0;
        // Rarities other than N, R, SR and UR fall back to index 0, and the sprite is assigned
        // only when the array has an entry for the index.
        switch ((RarityType)skill.AccessoryMast.rarity)
        {
            case RarityType.N:
                rarityIndex = 0;
                break;

            case RarityType.R:
                rarityIndex = 1;
                break;

            case RarityType.SR:
                rarityIndex = 2;
                break;

            case RarityType.UR:
                rarityIndex = 3;
                break;

            default:
                break;
        }
        // テクスチャ変更
        if (rarityIndex < m_ImageFrameRarity.Length)
            m_ImageFrame.sprite = m_ImageFrameRarity[rarityIndex];

        // 先頭以外はタイムを合わせる
        if (m_Index > 0)
        {
            // Copies the first button's light animation time so that all buttons pulse in step;
            // this relies on SkillButtons[0] already being set up.
            var time = BattleUI.Instance.SkillButtons[0].m_LightAnimator.GetTime();
            m_LightAnimator.SetTime(time);
        }
        // Clearing the shown count and fill restarts the gauge animation from empty, and the
        // direct Update call applies the new state at once.
        m_OldCount = -1;
        m_Gauge.fillAmount = 0f;
        m_DelayTime = 0f;
        Update();
    }

    public void ResetBaseColor()
    {
        // A count of 0 means no use is available: element 0 of m_ImageBaseElements is the
        // unavailable base colour and element 1 is the normal one.
        var count = SQ_BattleCtrl.Instance.Player.GetSkillCount(m_Index);
        // 使用不可
        if (count == 0)
        {
            // 灰色に
            m_ImageBase.color = m_ImageBaseElements[0];

            // アイコン半透明
            m_ImageIcon.color = new Color(1f, 1f, 1f, 0.5f);
        }
        else
        {
            // 通常の色に
            m_ImageBase.color = m_ImageBaseElements[1];

            // アイコン不透明
            m_ImageIcon.color = Color.white;
        }
    }

    // Destroy
    void OnDestroy()
    {
        // Clears sprite and material on the referenced Images themselves, not only this
        // component's fields.
        m_ImageFrame.sprite = null;
        m_ImageFrame.material = null;
        m_ImageFrame = null;

        for(int i = 0; i < m_ImageFrameRarity.Length; ++i)
        {
            m_ImageFrameRarity[i] = null;
        }
        m_ImageFrameRarity = null;

        m_ImageBase.sprite = null;
        m_ImageBase.material = null;
        m_ImageBase = null;

        m_ImageIcon.sprite = null;
        m_ImageIcon.material = null;
        m_ImageIcon = null;

        m_Flame.sprite = null;
        m_Flame.material = null;
        m_Flame = null;

        m_Gauge.sprite = null;
        m_Gauge.material = null;
        m_Gauge = null;

        for (int i = 0; i < m_GaugeSprites.Length; ++i)
        {
            m_GaugeSprites[i] = null;
        }
        m_GaugeSprites = null;

        for(int i = 0; i < m_Lights.Length; ++i)
        {
            m_Lights[i].sprite = null;
            m_Lights[i].material = null;
            m_Lights[i] = null;
        }
        m_Lights = null;

        m_CountOrigine = null;
    }

    // 更新
    protected override void Update()
    {
        // Until Init or Reset has run and the battle controller and player exist, nothing runs,
        // including base press handling.
        if (!m_IsInit || SQ_BattleCtrl.Instance == null || SQ_BattleCtrl.Instance.Player == null)
        {
            return;
        }
        base.Update();

        // ゲージ回復率を取得
        float rate = SQ_BattleCtrl.Instance.Player.GetSkillGaugeCountRate(m_Index);

        // ボタンの操作可能状態を更新
        m_ImageFrame.raycastTarget = (rate >= 1f && (!IsGray));
        // The frame's hit-test flag doubles as the enable state: pressable only when the rate
        // reaches 1 and the button is not grayed out. It is set before the delay check, so it
        // stays current while a delay runs.
        ButtonEnable = m_ImageFrame.raycastTarget;

        // 開始遅延しているなら終了
        if (m_DelayTime > 0f)
        {
            // The delay counts down in unscaled game time; the gauge fill and lamps stay frozen
            // until it reaches zero.
            m_DelayTime -= SQ_BattleCtrl.Instance.GameDeltTimeNoScale;
            return;
        }

        // 演出上回復ゲージ更新する
        var num = BattleUtili.UpdateGauge(rate, m_OldCount, m_Gauge.fillAmount, SQ_BattleCtrl.Instance.Player.GetSkillMaxCount(m_Index));
        // The current fill is passed back into UpdateGauge on the next frame, which lets the
        // displayed value move gradually toward the real rate.
        m_Gauge.fillAmount = num.rate;

        // 更新がないなら終了
        if (num.count == m_OldCount)
        {
            return;
        }

        // ゲージ回復量が変わったとき
        var MAX_COUNT = SQ_BattleCtrl.Instance.Player.GetSkillMaxCount(m_Index);
        if (m_CountLamps != null)
        {
            // Lamp i lights when i < count - 1: with count 3 and max 3, lamps 0 and 1 light; with
            // count 1 none do.
            for (int i = 0; i < MAX_COUNT - 1; ++i)
            {
                m_CountLamps[i].gameObject.SetActive(i < num.count - 1);
            }
        }
        // The charge effect and sound play only for a real count change after the first display,
        // while the UI is visible and no event is running.
        if (m_OldCount >= 0 && num.isCountChange && m_Charge != null && BattleUI.Instance.UICanvasGroup.alpha > 0.0f && SQ_BattleCtrl.Instance.IsEvent == false)
        {
            // 溜まったときに光るエフェクト演出
            m_Charge.gameObject.SetActive(true);
            m_Charge.Reset();

            SQ_BattleCtrl.Instance.SoundManager.PlaySe2D("s015");
        }

        // 表示を更新する
        m_Gauge.sprite = m_GaugeSprites[num.count < MAX_COUNT ? 0 : 1];
        this.ResetBaseColor();

        // 表示上のゲージ回復回数を格納
        m_OldCount = num.count;

        // ゲージ部分のライトの光らせる数を更新
        for (int i = 0; i < m_Lights.Length; ++i)
        {
            Image light = m_Lights[i];
            // All lights share one state: on whenever at least one use is stored.
            light.enabled = num.count >= 1;
        }
    }

    // 開始遅延を設定
    public void SetDelay(float delay)
    {
        // Postpones gauge animation for delay seconds; the enable state keeps updating in the
        // meantime.
        m_DelayTime = delay;
    }
}
