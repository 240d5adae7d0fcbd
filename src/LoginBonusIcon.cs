/*
 * Shows one login bonus day. MakeItem fills the reward icon and count, EnabledTookItem sets the
 * taken mark and day number, and PlayMarkAnimation turns the mark on and plays it. isAnimating
 * stays true for loginBonusBGAnimationSpan seconds after PlayMarkAnimation, so callers can wait on
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ログインボーナスの1日分のアイコン。報酬のアイコンと日付、受け取り済みの印を出す。
/// PlayMarkAnimation で当日の印を押すアニメーションを再生する
/// </summary>
public class LoginBonusIcon : MonoBehaviour
{
	[SerializeField]
	private Transform m_IconParent;
	[SerializeField]
	private Text m_DayText;
	[SerializeField]
	private Text m_CountText;
	[SerializeField]
	private GameObject m_TookMark;
	[SerializeField]
	private Animator m_MarkAnimator;

	private cItemIconController m_Icon;
	/// <summary>
	/// One WaitForSeconds is built per icon and reused for every mark animation.
	/// </summary>
	private WaitForSeconds m_WaitTime = new WaitForSeconds(OutGameConst.loginBonusBGAnimationSpan);

	public bool isAnimating { get; private set; }

	/// <summary>
	/// 報酬のアイコンを作る（a_IconType はアイコンの種類）
	/// </summary>
	public void MakeItem(string a_Id, int a_Count, int a_IconType)
	{
		// The pooled item icon is requested only once; later MakeItem calls re-initialise the same
		// icon.
		if (m_Icon == null)
		{
			m_Icon = SA.m_ItemIconPoolCtrl.Request(m_IconParent);
		}
		m_Icon.Initialize(a_IconType, a_Id, null);
		if (m_CountText != null)
		{
			m_CountText.text = a_Count.ToString();
		}
	}

	/// <summary>
	/// 受け取り済みの印と日付
	/// </summary>
	public void EnabledTookItem(bool a_IsTook, int a_Day)
	{
		m_TookMark.SetActive(a_IsTook);
		if (m_DayText != null)
		{
			m_DayText.text = a_Day.ToString();
		}
	}

	public void PlayMarkAnimation()
	{
		m_TookMark.SetActive(true);
		isAnimating = true;
		if (m_MarkAnimator != null)
		{
			m_MarkAnimator.Play("Mark");
		}
		StartCoroutine(CoWait());
	}

	private System.Collections.IEnumerator CoWait()
	{
		yield return m_WaitTime;
		isAnimating = false;
	}
}
