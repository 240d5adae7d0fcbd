/*
 * Drives one gacha spin button. Init stores the button data, hooks the click, and computes the
 * shown cost and count and whether the player can pay. That flag is cached in canGachaSpin and is
 * only refreshed by UpdateButtonDisplay, so it must be called again after the player's coins
 * change. A click passes the stored data and the cached flag to the callback set by
 * SetGachaButtonCallback; with no callback set, a click does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャを回すボタン. 値段と回数を出し、所持数で回せるかを決める. 押すと（回せるか, ボタン）をコールバックへ渡す.
/// </summary>
public class GachaButtonCtrl : MonoBehaviour
{
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;

	[SerializeField]
	private Text m_CostText;

	[SerializeField]
	private Text m_CountText;

	[SerializeField]
	private Image m_CurrencyImage;

	/// <summary>三つ並びの時の大きさ</summary>
	[SerializeField]
	private Vector3 m_ThreeButtonsScale = new Vector3(0.8f, 0.8f, 1f);

	private GachaButtonStruct m_ButtonStruct;
	private Action<GachaButtonStruct, bool> m_Callback;

	/// <summary>所持数が足りて回せるか</summary>
	public bool canGachaSpin { get; private set; }

	public GachaButtonStruct buttonStruct { get { return m_ButtonStruct; } }

	public void Init(GachaGroupVO a_GachaGroupVO, GachaButtonStruct a_ButtonStruct)
	{
		m_ButtonStruct = a_ButtonStruct;
		m_ButtonCtrl.SetOnPointerClickCallback(OnClick);
		UpdateButtonDisplay();
	}

	public void SetGachaButtonCallback(Action<GachaButtonStruct, bool> a_Callback)
	{
		m_Callback = a_Callback;
	}

	/// <summary>値段・回数と回せるかを所持数から出し直す</summary>
	public void UpdateButtonDisplay()
	{
		int cost = m_ButtonStruct.cost;
		// Spinning needs both enough coins and at least one spin: a box with 0 left gives
		// spinCount 0 and blocks spinning even at cost 0. Tickets always count as 0 owned here, so
		// a ticket button can only spin when its cost is 0.
		canGachaSpin = GetOwnCount(m_ButtonStruct.currencyType) >= cost && m_ButtonStruct.spinCount > 0;
		if (m_CostText != null) m_CostText.text = cost.ToString();
		if (m_CountText != null) m_CountText.text = m_ButtonStruct.spinCount.ToString();
	}

	public void SetGachaButtonCurrencyIcon(Sprite a_Sprite)
	{
		if (m_CurrencyImage != null) m_CurrencyImage.sprite = a_Sprite;
	}

	public void SetActiveGachaButton(bool a_Enable)
	{
		m_ButtonCtrl.SetInteractive(a_Enable);
	}

	/// <summary>ボックスの三つ並び用に縮める</summary>
	public void SetBoxGachaButtonToThreeButtons()
	{
		transform.localScale = m_ThreeButtonsScale;
	}

	public void AllSpriteRelease()
	{
		if (m_CurrencyImage != null) MemUtil.SafeReleaseSprite(m_CurrencyImage);
	}

	private void OnClick()
	{
		if (m_Callback != null) m_Callback(m_ButtonStruct, canGachaSpin);
	}

	/// <summary>通貨の所持数（チケットは数を持たないので 0）</summary>
	public static long GetOwnCount(CurrencyType a_CurrencyType)
	{
		switch (a_CurrencyType)
		{
			case CurrencyType.GOLD_COIN: return SVO.user_data.gold_coin;
			case CurrencyType.SILVER_COIN: return SVO.user_data.silver_coin;
			case CurrencyType.COPPER_COIN: return SVO.user_data.copper_coin;
			default: return 0;
		}
	}
}
