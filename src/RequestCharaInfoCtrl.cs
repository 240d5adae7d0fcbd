/*
 * Drives a level text and a fill gauge from a cumulative trust experience table. Without growth
 * data, it shows the current value and marks the gauge complete. With growth data, the before
 * value stays until PlayExpAnimation starts the per-frame fill in Update, which ends through
 * StopExpAnimation.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラの親愛度ゲージ. Init で今の値を出し、成長結果があれば PlayExpAnimation で前の値から後の値まで伸ばす.
/// StopExpAnimation で途中でも最後の値にする.
/// </summary>
public class RequestCharaInfoCtrl : MonoBehaviour
{
	[SerializeField]
	private Image m_GaugeImage;

	[SerializeField]
	private Text m_LevelText;

	/// <summary>ゲージを伸ばす時間（秒）</summary>
	[SerializeField]
	private float m_AnimationTime = 1f;

	private CharaGrowthPatternResponseVO m_GrowthVO;
	private System.Collections.Generic.List<long> m_ExpTable;
	private float m_Time;
	private bool m_IsPlaying;

	public bool m_IsGaugeAnimComplete { get; private set; }

	public void Init(CharaVO a_CharaVO, CharaGrowthPatternResponseVO a_GrowthVO = null)
	{
		m_GrowthVO = a_GrowthVO;
		// The growth data's table is used whenever growth data is given.
		m_ExpTable = a_GrowthVO == null ? a_CharaVO.trust_exp_table : a_GrowthVO.trust_exp_table;
		m_IsPlaying = false;
		m_IsGaugeAnimComplete = a_GrowthVO == null;
		if (a_GrowthVO == null)
		{
			SetGauge(a_CharaVO.trust_level, GetRate(a_CharaVO.trust_level, a_CharaVO.trust_exp));
			return;
		}
		SetGauge(a_GrowthVO.trust_level_before, GetRate(a_GrowthVO.trust_level_before, a_GrowthVO.trust_exp_before));
	}

	public void PlayExpAnimation()
	{
		if (m_GrowthVO == null) return;
		m_Time = 0f;
		m_IsPlaying = true;
		m_IsGaugeAnimComplete = false;
	}

	/// <summary>止めて最後の値にする</summary>
	public void StopExpAnimation()
	{
		m_IsPlaying = false;
		m_IsGaugeAnimComplete = true;
		if (m_GrowthVO != null) SetGauge(m_GrowthVO.trust_level_after, GetRate(m_GrowthVO.trust_level_after, m_GrowthVO.trust_exp_after));
	}

	private void Update()
	{
		if (!m_IsPlaying) return;
		m_Time += Time.deltaTime;
		if (m_Time >= m_AnimationTime)
		{
			StopExpAnimation();
			return;
		}
		// 経験値を時間で前から後へ進め、その時のレベルと割合を出す
		long exp = m_GrowthVO.trust_exp_before + (long)((m_GrowthVO.trust_exp_after - m_GrowthVO.trust_exp_before) * (m_Time / m_AnimationTime));
		int level = m_GrowthVO.trust_level_before;
		var table = m_ExpTable;
		while (table != null && level < m_GrowthVO.trust_level_after && level < table.Count && exp >= table[level]) level++;
		SetGauge(level, GetRate(level, exp));
	}

	/// <summary>レベル内の経験値の割合（表が無ければ 0）. 表は各レベルに上がる累計経験値</summary>
	private float GetRate(int a_Level, long a_Exp)
	{
		var table = m_ExpTable;
		// Level 3 at 250 with that table gives (250 - 200) / (400 - 200) = 0.25. Level 0 or a
		// level at or past the table's end gives 0, and a flat step gives 1.
		if (table == null || a_Level <= 0 || a_Level >= table.Count) return 0f;
		long from = table[a_Level - 1];
		long to = table[a_Level];
		if (to <= from) return 1f;
		return Mathf.Clamp01((float)(a_Exp - from) / (to - from));
	}

	private void SetGauge(int a_Level, float a_Rate)
	{
		if (m_LevelText != null) m_LevelText.text = a_Level.ToString();
		if (m_GaugeImage != null) m_GaugeImage.fillAmount = a_Rate;
	}
}
