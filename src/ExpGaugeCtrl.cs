/*
 * Extends BaseGaugeCtrl to show experience gained on a level gauge. It writes text for the EXP
 * gained and for progress within the current level, and drives optional level-up and bonus
 * animators. SetExp stores the before and after totals and the level threshold table; the overload
 * that takes a response also sums the bonus sources. UpdateUITextBefore and UpdateUITextAfter
 * write fixed texts, while Update refreshes the progress text on each frame the base gauge is
 * moving. A missing table, or one with one or no entries, counts as max level: both texts are
 * cleared and the gauge is filled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpGaugeCtrl : BaseGaugeCtrl
{
	#region SerializeField
    [SerializeField]
    private Text m_GotenExp = null;

    [SerializeField]
    private Text m_CurrentExp = null;

    [SerializeField]
    private Animator m_LevelUp = null;

    [SerializeField]
    private Animator m_AnimatorBonus = null;

    [SerializeField]
    private bool m_IsExpFraction = true;
    #endregion // SerializeField

    #region Variable
    private long m_ExpAfter;
    private long m_ExpBefore;

    /// <summary>
    /// m_ExpBase is the gain before bonuses and m_ExpBonus is the summed bonus. The plain SetExp
    /// leaves both at zero.
    /// </summary>
    private long m_ExpBase;
    private long m_ExpBonus;

    /// <summary>
    /// Cumulative EXP thresholds. UpdateUITextBefore reads entries 0 and 1 as the starting level
    /// range, and UpdateUITextAfter reads the last two entries as the final range.
    /// </summary>
    private List<long> m_ExpTable;

    private string m_ExpTextTmp;
    #endregion // Variable

    #region Method
    void Awake()
    {
        // One-argument format string that UpdateUIText and UpdateUITextBefore/After fill with the
        // EXP remaining to the next threshold whenever m_IsExpFraction is off.
        m_ExpTextTmp = text_mast_Proxy.Get_string("CHARACTER_INFO_BOARD_NEXT_LEVEL_LABEL");
    }
    /// <summary>
    /// ゲージの満タン状態でのセットアップ
    /// </summary>
    public void SetFull()
    {
        m_GaugeImage.fillAmount = 1.0f;
        // Also sets the base gauge's isGaugeStop flag.
        isGaugeStop = true;
    }

    /// <summary>
    /// レベルアップ時の演出オブジェクトを開く
    /// </summary>
    public void LevelUp()
    {
        // アニメーション
        m_LevelUp.SetTrigger("Open");
    }
    
    public void OpenBonus()
    {
        if (m_AnimatorBonus == null){ return; }

        m_AnimatorBonus.gameObject.SetActive(true);

        m_AnimatorBonus.SetTrigger("Open");
    }

    public void CloseBonus()
    {
        if (m_AnimatorBonus == null){ return; }

        m_AnimatorBonus.gameObject.SetActive(true);

        m_AnimatorBonus.SetTrigger("Close");
    }

    /// <summary>
    /// Counts the shown gain from m_ExpBase toward m_ExpBase plus m_ExpBonus as ratio moves, using
    /// LerpUtil.Lerp. Once ratio reaches 1 the text turns yellow; SetExp resets it to white.
    /// Without a bonus animator or a gain text, the method does nothing.
    /// </summary>
    public void AddBonus(float ratio)
    {
        if (m_AnimatorBonus == null){ return; }

        if (m_GotenExp == null){ return; }

        long prevExp = m_ExpBase;
        long nextExp = m_ExpBase + m_ExpBonus;
        long newExp = LerpUtil.Lerp(ratio, prevExp, nextExp);

        m_GotenExp.text = string.Format("+{0}", newExp);

        if (ratio >= 1.0f)
        {
            m_GotenExp.color = Color.yellow;
        }
    }

    public bool IsHasBonus()
    {
        return m_ExpBonus != 0;
    }

    /// <summary>
    /// EXP用Init
    /// </summary>
    /// <param name="iBefore">増加前</param>
    /// <param name="iAfter">増加後</param>
    /// <param name="iTable">テーブル</param>
    public void SetExp(long iBefore, long iAfter, List<long> iTable)
    {
        if (m_GotenExp != null)
        {
            m_GotenExp.color = Color.white;
        }
        
        m_ExpBefore = iBefore;
        m_ExpAfter = iAfter;

        // Clears the bonus, so IsHasBonus is false unless the response overload adds one.
        m_ExpBase = 0;
        m_ExpBonus = 0;

        m_ExpTable = iTable;

        if (m_AnimatorBonus != null)
        {
            m_AnimatorBonus.gameObject.SetActive(false);
        }
    }

    public void SetExp(CharaGrowthPatternResponseVO responseVo)
    {
        SetExp(responseVo.exp_before, responseVo.exp_after, responseVo.exp_table);

        m_ExpBase = responseVo.exp;
        m_ExpBonus = 0;

        // The total bonus is the sum of three response fields. AddBonus later counts the gain text
        // up by this amount.
        m_ExpBonus += responseVo.exp_boost_effect;
        m_ExpBonus += responseVo.exp_buff_boost_effect;
        m_ExpBonus += responseVo.exp_buff;
    }

    /// <summary>
    /// UIテキスト更新(前)
    /// </summary>
    public void UpdateUITextBefore()
    {
        if (IsLevelMax)
        {
            if(m_GotenExp != null)
            {
                m_GotenExp.text = string.Empty;
            }
            m_CurrentExp.text = string.Empty;

            SetFull();

            return;
        }

        if (m_GotenExp != null)
        {
            // Without a bonus, the gain is after minus before. With a bonus, only the base is
            // shown first, so AddBonus can add the rest.
            long point_diff = m_ExpAfter - m_ExpBefore;
            
            if (IsHasBonus())
            {
                point_diff = m_ExpBase;
            }

            m_GotenExp.text = string.Format("+{0}", point_diff); 
        }

        // Example: table [100, 250] and before 130 give range1 150 and range2 30, shown as
        // "30/150" or as 120 remaining.
        long level_range1 = m_ExpTable[1] - m_ExpTable[0];
        long level_range2 = m_ExpBefore - m_ExpTable[0];
        
        if (m_IsExpFraction)
        {
            m_CurrentExp.text = string.Format("{0}/{1}", level_range2, level_range1);
        }
        else
        {
            m_CurrentExp.text = string.Format(m_ExpTextTmp, level_range1 - level_range2);
        }
    }

    /// <summary>
    /// UIテキスト更新(後)
    /// </summary>
    public void UpdateUITextAfter(bool isInit = true)
    {
        if (IsLevelMax)
        {
            if(m_GotenExp != null)
            {
                m_GotenExp.text = string.Empty;
            }
            m_CurrentExp.text = string.Empty;

            SetFull();

            return;
        }

        // Uses the last table entry as the final target threshold. Example: table [0, 100, 250]
        // and after 180 give range1 80 and range2 150, shown as 80/150.
        int tL_NextLevel = m_ExpTable.Count - 1;

        long level_range1 = m_ExpAfter - m_ExpTable[tL_NextLevel - 1];
        long level_range2 = m_ExpTable[tL_NextLevel] - m_ExpTable[tL_NextLevel - 1];

        // Only the fractional part of the base gauge's m_ToValue is used. isInit selects between
        // re-initializing the gauge and animating toward that value with SetNextValue.
        if (isInit)
        {
            Init(m_ToValue % 1, null);
        }
        else
        {
            SetNextValue (m_ToValue % 1);
        }
        

        if (m_IsExpFraction)
        {
            m_CurrentExp.text = string.Format("<color=yellow>{0}</color>/{1}", level_range1, level_range2);
        }
        else
        {
            m_CurrentExp.text = string.Format(m_ExpTextTmp, level_range2 - level_range1);
        }
    }
    #endregion // Method
    #region Update

    protected override void Update()
    {
        base.Update();
        if (m_IsMoving)
        {
            UpdateUIText();
        }
    }
    private void UpdateUIText()
    {
        // draw is true while a threshold exists above m_ThresholdCount. Example: with 3 entries,
        // count 1 gives t[2]-t[1], and count 2 falls to the else branch, which also gives
        // t[2]-t[1]. The progress shown is that range times m_CurrentValue, truncated to long.
        bool draw = ( m_ThresholdCount + 1) < m_ExpTable.Count;
        // Update Range
        long level_range2;
        if (draw)
        {
            level_range2 = m_ExpTable[Mathf.Min(m_ThresholdCount + 1, m_ExpTable.Count - 1)] - m_ExpTable[Mathf.Min(m_ThresholdCount, m_ExpTable.Count - 1)];
        }
        else
        {
            level_range2 = m_ExpTable[Mathf.Max(m_ThresholdCount, 0)] - m_ExpTable[Mathf.Max(m_ThresholdCount - 1, 0)];
        }


        long diff = (long)( level_range2 * m_CurrentValue);

        if (m_IsExpFraction)
        {
            m_CurrentExp.text = string.Format("<color=yellow>{0}</color>/{1}", diff, level_range2);
        }
        else
        {
            m_CurrentExp.text = string.Format(m_ExpTextTmp, level_range2 - diff);
        }
    }

    /// <summary>
    /// レベルMAXか判定
    /// </summary>
    private bool IsLevelMax
    {
        get
        {
            if(m_ExpTable != null)
            {
                // A table with one or no entries has no next threshold, so the level counts as
                // maxed.
                return m_ExpTable.Count <= 1;
            }

            //m_ExpTableがなかったら初期化していないので、MAXランクと判定していい
            return true;
        }
    }
    #endregion // Update
}
