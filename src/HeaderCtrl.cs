/*
 * Drives the resident header. Awake registers it in SA and binds each assigned button to a lambda
 * that reads a callback field at click time. A screen calls Init on entry to reset those fields
 * and the button visibility, then overrides the callbacks with the Set methods. UpdateParameter
 * reads the currency texts from SVO.user_data, and SetDepthUI switches the canvas between its own
 * sort order and its parent's.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面上部のヘッダー（常駐）。画面名、戻るボタン、メニューボタン、所持通貨を表示する。
/// 画面ごとに SetParent でその画面のレイヤーへ移し、画面を切り替えるときに ResetParent で戻す
/// </summary>
public class HeaderCtrl : BaseUI
{
	[SerializeField]
	private Text m_TitleText = null;				// 画面名
	[SerializeField]
	private ButtonCtrl m_ReturnButton = null;		// 戻るボタン
	[SerializeField]
	private ButtonCtrl m_MenuButton = null;			// メニューボタン
	[SerializeField]
	private ButtonCtrl m_AddGoldCoinButton = null;	// ゴールド購入ボタン
	[SerializeField]
	private Text m_GoldCoinText = null;				// 所持ゴールド
	[SerializeField]
	private Text m_SilverCoinText = null;			// 所持シルバー
	[SerializeField]
	private Text m_CopperCoinText = null;			// 所持カッパー
	[SerializeField]
	private GameObject m_BgObject = null;			// 背景
	[SerializeField]
	private GameObject m_CommonObject = null;		// 所持通貨など共通の表示
	[SerializeField]
	private GameObject m_UiObject = null;			// 画面名とボタン
	[SerializeField]
	private Canvas m_Canvas = null;					// 表示順を変えるキャンバス

	private Action m_ReturnCallback;
	private Action m_MenuCallback;
	private Action m_AddGoldCoinCallback;

	protected override void Awake()
	{
		base.Awake();
		SA.m_HeaderCtrl = this;
		if (m_ReturnButton != null)
		{
			// The lambda reads m_ReturnCallback when clicked, not when bound, so a later
			// SetCallbackReturnButton call takes effect without rebinding.
			m_ReturnButton.SetOnPointerClickCallback(() => Call(m_ReturnCallback));
		}
		if (m_MenuButton != null)
		{
			m_MenuButton.SetOnPointerClickCallback(() => Call(m_MenuCallback));
		}
		if (m_AddGoldCoinButton != null)
		{
			// A screen that sets no callback of its own gets the standard one (to the shop).
			m_AddGoldCoinButton.SetOnPointerClickCallback(() => Call(m_AddGoldCoinCallback ?? OnAddGoldCoinButtonCallback));
		}
	}

	/// <summary>
	/// 画面に入るときの設定。コールバックを消し、戻るボタンとメニューボタンを出すかを決め、表示順を戻す
	/// </summary>
	public void Init(bool a_IsReturnButton, bool a_IsMenuButton = true)
	{
		// Clearing the per-screen callbacks here keeps a previous screen's actions from firing on
		// the new one; call the Set methods after Init, since Init overwrites them.
		m_ReturnCallback = null;
		// The menu button's standard action, for a screen that sets none of its own: the common menu opens.
		m_MenuCallback = () => SA.m_CommonMenuCtrl.OpenRq();
		m_AddGoldCoinCallback = null;
		if (m_ReturnButton != null)
		{
			m_ReturnButton.gameObject.SetActive(a_IsReturnButton);
		}
		if (m_MenuButton != null)
		{
			m_MenuButton.gameObject.SetActive(a_IsMenuButton);
		}
		// Re-enables the buttons and restores their colour in case a previous screen left them
		// disabled.
		SetInteractiveHeaderButtonsWithColorChange(true);
		// Depth 0 turns off the override, so the header sorts with its parent canvas again.
		SetDepthUI(0);
		UpdateParameter();
	}

	/// <summary>
	/// 画面名
	/// </summary>
	public void SetTitleName(string a_Title, bool a_IsActive = true)
	{
		if (m_TitleText == null)
		{
			return;
		}
		m_TitleText.text = a_Title;
		m_TitleText.gameObject.SetActive(a_IsActive);
	}

	public void SetCallbackReturnButton(Action a_Callback)
	{
		m_ReturnCallback = a_Callback;
	}

	public void SetCallbackMenuButton(Action a_Callback)
	{
		m_MenuCallback = a_Callback;
	}

	public void SetCallbackAddGoidCoinButton(Action a_Callback)
	{
		m_AddGoldCoinCallback = a_Callback;
	}

	public void SetActiveBgObject(bool a_Active)
	{
		SetActive(m_BgObject, a_Active);
	}

	public void SetActiveCommonObject(bool a_Active)
	{
		SetActive(m_CommonObject, a_Active);
	}

	public void SetActiveUiObject(bool a_Active)
	{
		SetActive(m_UiObject, a_Active);
	}

	/// <summary>
	/// 画面のレイヤーの下へ移す
	/// </summary>
	public void SetParent(Transform a_Parent)
	{
		// Passing false keeps the header's local position, rotation and scale, so its layout under
		// the new parent stays as authored.
		transform.SetParent(a_Parent, false);
	}

	/// <summary>
	/// 共通キャンバスのヘッダー置き場へ戻す
	/// </summary>
	public void ResetParent()
	{
		// Moves the header back under the common canvas when the screen changes, undoing
		// SetParent.
		transform.SetParent(SA.m_CommonCanvasCtrl.GetHeaderParent(), false);
	}

	/// <summary>
	/// 表示順（0 で通常）
	/// </summary>
	public void SetDepthUI(int a_Depth)
	{
		if (m_Canvas == null)
		{
			return;
		}
		// For example, depth 10 sets overrideSorting and sortingOrder 10, so the header draws
		// above canvases with a lower order; depth 0 leaves sortingOrder at 0, but it is not used.
		m_Canvas.overrideSorting = a_Depth != 0;
		m_Canvas.sortingOrder = a_Depth;
	}

	/// <summary>
	/// ボタンの有効無効（色は変えない）
	/// </summary>
	public void SetInteractiveHeaderButtons(bool a_Interactive)
	{
		ForEachButton(x => x.SetInteractiveExceptColor(a_Interactive));
	}

	/// <summary>
	/// ボタンの有効無効（無効の間は灰色）
	/// </summary>
	public void SetInteractiveHeaderButtonsWithColorChange(bool a_Interactive)
	{
		ForEachButton(x => x.SetInteractive(a_Interactive));
	}

	/// <summary>
	/// 所持ゴールドの表示を更新
	/// </summary>
	public void UpdateGoldCoin()
	{
		if (m_GoldCoinText != null)
		{
			m_GoldCoinText.text = SVO.user_data.gold_coin.ToStringNumberDigit(6);
		}
	}

	/// <summary>
	/// 所持通貨の表示をすべて更新
	/// </summary>
	public void UpdateParameter()
	{
		UpdateGoldCoin();
		if (m_SilverCoinText != null)
		{
			m_SilverCoinText.text = SVO.user_data.silver_coin.ToStringNumberDigit(6);
		}
		if (m_CopperCoinText != null)
		{
			m_CopperCoinText.text = SVO.user_data.copper_coin.ToStringNumberDigit(OutGameConst.CopperStringLength);
		}
	}

	/// <summary>
	/// ゴールド購入ボタンの標準の動き：ショップ画面へ移る
	/// </summary>
	public void OnAddGoldCoinButtonCallback()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
		// Reset here so a true value left from an earlier transition does not reach this shop
		// load.
		SVO.m_TransformShopToExchange = false;
		// The scene load runs as the loading screen's callback, so the shop loads only when OpenRq
		// invokes it.
		SA.m_ChangeViewLoadingCtrl.OpenRq(() =>
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.SHOP);
		});
	}

	public GameObject GetObjectWithMenuButton()
	{
		return m_MenuButton.gameObject;
	}

	public Vector3 GetMenuButtonPosition()
	{
		return m_MenuButton.transform.position;
	}

	/// <summary>
	/// Unassigned buttons are skipped, so the interactivity calls also work on headers that lack
	/// some of the buttons.
	/// </summary>
	private void ForEachButton(Action<ButtonCtrl> a_Action)
	{
		if (m_ReturnButton != null) a_Action(m_ReturnButton);
		if (m_MenuButton != null) a_Action(m_MenuButton);
		if (m_AddGoldCoinButton != null) a_Action(m_AddGoldCoinButton);
	}

	/// <summary>
	/// A null callback, such as a return button with none set, makes the click a no-op.
	/// </summary>
	private static void Call(Action a_Callback)
	{
		if (a_Callback != null)
		{
			a_Callback();
		}
	}

	private static void SetActive(GameObject a_Object, bool a_Active)
	{
		if (a_Object != null)
		{
			a_Object.SetActive(a_Active);
		}
	}
}
