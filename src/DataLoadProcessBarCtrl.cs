/*
 * Shows load progress as a filled bar and a whole-number percent. Each stage maps its own 0–1
 * progress into a percent window chosen for that stage. SetRangePercentage or
 * SetContinueRangePercentage has to come before SetProgress, because SetProgress interpolates
 * between the stored range ends. ResetBar, SetRangePercentage and SetProgress all write through
 * SetPercentage, which keeps the last value for continuing a range and for IsFinished.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// データロード画面の進み具合のバー（0～100%）。段階ごとにバーの範囲を決め（SetRangePercentage、
/// 続きからなら SetContinueRangePercentage）、その範囲の中の進み具合を SetProgress で渡す
/// </summary>
public class DataLoadProcessBarCtrl : MonoBehaviour
{
	[SerializeField]
	private Image m_Bar;
	[SerializeField]
	private Text m_PercentText;
	[SerializeField]
	private Text m_StatusText;
	[SerializeField]
	private Text m_MessageText;

	private float m_RangeMin;
	private float m_RangeMax;
	private float m_Percentage;
	private bool m_IsFirst = true;
	private bool m_IsOpen;

	/// <summary>
	/// 0% に戻す。範囲を決めるまでは初回（IsFirst）
	/// </summary>
	public void ResetBar()
	{
		m_RangeMin = 0f;
		m_RangeMax = 0f;
		m_IsFirst = true;
		SetPercentage(0f);
	}

	/// <summary>
	/// まだ一度も範囲を決めていないか
	/// </summary>
	public bool IsFirst()
	{
		return m_IsFirst;
	}

	public void SetRangePercentage(float a_Min, float a_Max)
	{
		m_IsFirst = false;
		m_RangeMin = a_Min;
		m_RangeMax = a_Max;
		// Starting at a_Min makes the bar jump to the start of the new range, for example
		// SetRangePercentage(40, 80) shows 40%.
		SetPercentage(a_Min);
	}

	/// <summary>
	/// 今の値から a_Max までを次の範囲にする
	/// </summary>
	public void SetContinueRangePercentage(float a_Max)
	{
		SetRangePercentage(m_Percentage, a_Max);
	}

	/// <summary>
	/// 範囲の中の進み具合（0～1）
	/// </summary>
	public void SetProgress(float a_Rate)
	{
		// Worked example: with range 40–80 and a_Rate 0.25, the bar shows 40 + 40 × 0.25 = 50%.
		// Rates outside 0–1 are clamped, so the bar stays inside the range.
		SetPercentage(m_RangeMin + (m_RangeMax - m_RangeMin) * Mathf.Clamp01(a_Rate));
	}

	/// <summary>
	/// 範囲の中の進み具合（a_Max 個のうち a_Current 個。a_Max が 0 なら済み）
	/// </summary>
	public void SetProgress(int a_Current, int a_Max)
	{
		// The float cast avoids integer division, so 3 of 4 gives 0.75 rather than 0.
		SetProgress(a_Max <= 0 ? 1f : (float)a_Current / a_Max);
	}

	/// <summary>
	/// 100% になったか
	/// </summary>
	public bool IsFinished()
	{
		return m_Percentage >= 100f;
	}

	public void SetTextStatus(string a_Text)
	{
		if (m_StatusText != null)
		{
			m_StatusText.text = a_Text;
		}
	}

	public void SetMessage(string a_Text)
	{
		if (m_MessageText != null)
		{
			m_MessageText.text = a_Text;
		}
	}

	public void OpenRq()
	{
		gameObject.SetActive(true);
		m_IsOpen = true;
	}

	public bool IsOpen()
	{
		return m_IsOpen;
	}

	private void SetPercentage(float a_Percentage)
	{
		m_Percentage = a_Percentage;
		if (m_Bar != null)
		{
			m_Bar.fillAmount = a_Percentage / 100f;
		}
		if (m_PercentText != null)
		{
			// FloorToInt makes 99.9 show as 99%, so the text reads 100% only once the value itself
			// reaches 100.
			m_PercentText.text = Mathf.FloorToInt(a_Percentage) + "%";
		}
	}
}
