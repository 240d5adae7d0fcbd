/*
 * Sets up the exchange screen's category buttons and its show-all/exchangeable toggle. Each
 * category button reports its ExchangerType through the callback, and the chosen category's button
 * is made non-interactive. The toggle's sprite shows the current filter. Button i stands for
 * ExchangerType value i, so the array order has to follow the enum.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 交換所の上の報酬カテゴリボタンと絞込表示ボタン. 選んだカテゴリを押せない（選択中の）表示にする.
/// 特別カテゴリは特別チケットを持つ時だけ出す.
/// </summary>
public class Shop_ExchangeTopButtons : BaseUI
{
	/// <summary>報酬カテゴリのボタン（ExchangerType の並び）</summary>
	[SerializeField]
	private ButtonCtrl[] m_TypeButtons;

	[SerializeField]
	private ButtonCtrl m_DisplayTypeButton;

	[SerializeField]
	private Image m_DisplayTypeImage;

	/// <summary>[0] すべて表示中 / [1] 交換可能のみ表示中</summary>
	[SerializeField]
	private Sprite[] m_DisplayTypeSprites;

	/// <summary>開閉の動きが終わって止まっているか</summary>
	public bool isAnimationCompleted { get { return !IsAnimate(); } }

	public void Init(ExchangerType a_Type, bool a_HasSupriseTicket, Action<ExchangerType> a_OnTypeButton, Action a_OnDisplayTypeButton)
	{
		for (int i = 0; i < m_TypeButtons.Length; i++)
		{
			ExchangerType type = (ExchangerType)i;
			// type is a per-iteration local, so each button reports its own category.
			m_TypeButtons[i].SetOnPointerClickCallback(() => a_OnTypeButton(type));
			if (type == ExchangerType.Special) m_TypeButtons[i].gameObject.SetActive(a_HasSupriseTicket);
		}
		m_DisplayTypeButton.SetOnPointerClickCallback(a_OnDisplayTypeButton);
		ChangeDisplayExchangeType(a_Type);
		ChangeSpriteDisplayButton(true);
	}

	/// <summary>選んだカテゴリのボタンだけを選択中にする</summary>
	public void ChangeDisplayExchangeType(ExchangerType a_Type)
	{
		for (int i = 0; i < m_TypeButtons.Length; i++)
		{
			// Passing false only for the selected type makes it the one button that cannot be
			// pressed again.
			m_TypeButtons[i].SetInteractiveExceptColor((ExchangerType)i != a_Type);
		}
	}

	/// <summary>絞込表示ボタンの画像（a_IsAll: すべて表示中）</summary>
	public void ChangeSpriteDisplayButton(bool a_IsAll)
	{
		// Needs at least two sprites; otherwise the image is left as it is.
		if (m_DisplayTypeImage != null && m_DisplayTypeSprites != null && m_DisplayTypeSprites.Length > 1)
		{
			m_DisplayTypeImage.sprite = m_DisplayTypeSprites[a_IsAll ? 0 : 1];
		}
	}
}
