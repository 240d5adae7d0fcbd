using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tips 付きの読み込み画面（常駐）。開くときにローディングTipsの表から1つ選んで表示する。
/// チュートリアルでは SetTipsIdForTutorial で決めた Tips を OpenRqExceptSetTips で出す
/// </summary>
public class TipLoadingCtrl : BaseUI
{
	[SerializeField]
	private Text m_TipsText = null;

	protected override void Awake()
	{
		base.Awake();
		SA.m_TipLoadingCtrl = this;
	}

	/// <summary>
	/// 開く。a_IsSetTips なら Tips を選び直す
	/// </summary>
	public void OpenRq(bool a_IsSetTips, Action a_CalleBackAfterOpening = null)
	{
		if (a_IsSetTips)
		{
			List<text_mast_VO> tips = internal_loading_tips_Proxy.GetList();
			SetTips(tips.Count > 0 ? tips[UnityEngine.Random.Range(0, tips.Count)] : null);
		}
		OpenRq(a_CalleBackAfterOpening);
	}

	/// <summary>
	/// Tips を選び直さずに開く
	/// </summary>
	public void OpenRqExceptSetTips()
	{
		OpenRq(false);
	}

	/// <summary>
	/// チュートリアル用の Tips を決める
	/// </summary>
	public void SetTipsIdForTutorial(uint a_TipsId)
	{
		SetTips(internal_loading_tips_Proxy.GetList().Find(x => x.id == a_TipsId.ToString()));
	}

	private void SetTips(text_mast_VO a_Tips)
	{
		if (m_TipsText != null)
		{
			m_TipsText.text = a_Tips != null ? a_Tips.text_ja : string.Empty;
		}
	}
}
