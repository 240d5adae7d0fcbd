/*
 * Shared dialog that registers itself in SA on Awake and is reconfigured by each OpenRq. The main
 * OpenRq sizes the window by type index and restores the text style recorded at Awake before
 * setting title and text. It then rebinds all three buttons, hides the commercial-law button and
 * sets the animator update mode before the base open; every other overload funnels into it. Open
 * plays the SE according to the flag stored last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 常駐の共通ダイアログ。タイトル・本文と左・中央・右の3つのボタンを OpenRq で設定して開く。
/// 本文の見た目（リッチテキスト、縁取り、文字サイズ、寄せ）やボタン画像の差し替えは OpenRq のあとに呼び、
/// 次の OpenRq で元に戻る。開くSEは開くアニメーションを始めるときに鳴らす
/// </summary>
public class CommonDialogCtrl : BaseDialogCtrl
{
	#region 種類
	// 窓の形（OpenRq の最初の引数。値で m_WindowSizes を選ぶ）
	public enum DialogType
	{
		/// <summary>
		/// The numeric value is the m_WindowSizes index: Limitted selects entry 1, Large entry 2.
		/// </summary>
		Limitted = 1,	// 通常
		Large,			// 大きい
	}

	/// <summary>
	/// Can be passed to the Enum overload of OpenRq, where only its numeric value counts.
	/// </summary>
	public enum DIALOG_SIZE
	{
		TWO_BUTTON = 1,	// 通常
		LARGE,			// 大きい
	}

	public enum DISP_TYPE
	{
		ONLY_CLOSE = 1,	// 通常
	}

	public enum DIALOG_MODE
	{
		ERROR_NO_LINK_YES_BUTTON = 1,	// 通常
	}

	public enum OPEN_TYPE
	{
		BUTTON1 = 1,	// 通常
		BUTTON2,		// 大きい
	}

	// ボタン画像（m_ButtonSprites の番号）
	public enum DialogButtonImageType
	{
		/// <summary>
		/// Values index m_ButtonSprites through SetButtonImage; each OpenRq sets every button back
		/// to 0.
		/// </summary>
		ONE_BUTTON = 0,	// 通常
		TWO_BUTTON,		// 否定側
	}

	public enum BUTTON_PICTURE_ID
	{
		/// <summary>
		/// Has the same value as TWO_BUTTON, so both pick sprite 1 through an Enum image setter.
		/// </summary>
		NEGATIVE = 1,	// 否定側
	}
	#endregion

	#region SerializeField
	[SerializeField]
	private RectTransform m_Window = null;			// 窓
	[SerializeField]
	private Vector2[] m_WindowSizes = null;			// 種類ごとの窓の大きさ
	[SerializeField]
	private Text m_Title = null;					// タイトル
	[SerializeField]
	private Text m_Message = null;					// 本文
	[SerializeField]
	private Outline m_MessageOutline = null;		// 本文の縁取り
	[SerializeField]
	private ButtonCtrl m_LeftButton = null;			// 左ボタン
	[SerializeField]
	private ButtonCtrl m_CenterButton = null;		// 中央ボタン
	[SerializeField]
	private ButtonCtrl m_RightButton = null;		// 右ボタン
	[SerializeField]
	private ButtonCtrl m_CommercialLawButton = null;	// 特定商取引法の表記ボタン
	[SerializeField]
	private Sprite[] m_ButtonSprites = null;		// ボタン画像
	[SerializeField]
	private Transform m_DialogObjectParent = null;	// 追加オブジェクトの置き場
	#endregion

	private bool m_NeedsPlayOpenSE = true;
	/// <summary>
	/// Text style captured in Awake and restored at each OpenRq, undoing the per-open style
	/// setters.
	/// </summary>
	private int m_DefaultFontSize;
	private TextAnchor m_DefaultAlignment;
	private bool m_DefaultRichText;

	protected override void Awake()
	{
		base.Awake();
		// Assigning the shared reference means a later instance's Awake replaces this one.
		SA.m_CommonDialogCtrl = this;

		// Read once before any setter runs, so the prefab's own text settings become the baseline.
		if (m_Message != null)
		{
			m_DefaultFontSize = m_Message.fontSize;
			m_DefaultAlignment = m_Message.alignment;
			m_DefaultRichText = m_Message.supportRichText;
		}
		if (m_CommercialLawButton != null)
		{
			m_CommercialLawButton.SetOnPointerClickCallback(() =>
			{
				// Wired once here; the button shows only if SetActiveCommercialLawButton(true) is
				// called after OpenRq.
				SA.m_CommonMenuCtrl.LoadCommonWebView("tokusho_ho_android");
			});
		}
	}

	#region 開く
	/// <summary>
	/// ダイアログを設定して開く
	/// </summary>
	/// <param name="a_Type">窓の種類</param>
	/// <param name="a_Title">タイトル（null や空なら非表示）</param>
	/// <param name="a_Message">本文</param>
	/// <param name="isLeftButtonEnable">左ボタンを出すか</param>
	/// <param name="minButtonMessage">左ボタンの文字</param>
	/// <param name="minButtonCallback">左ボタンのコールバック</param>
	/// <param name="isCenterButtonEnable">中央ボタンを出すか</param>
	/// <param name="centerButtonMessage">中央ボタンの文字</param>
	/// <param name="centerButtonCallback">中央ボタンのコールバック</param>
	/// <param name="isRightButtonEnable">右ボタンを出すか</param>
	/// <param name="maxButtonMessage">右ボタンの文字</param>
	/// <param name="maxButtonCallback">右ボタンのコールバック</param>
	/// <param name="isShortText">短い本文なので中央に寄せる</param>
	/// <param name="needsPlayOpenSE">開くSEを鳴らすか</param>
	/// <param name="animatorUpdateMode">開閉アニメーションの時間（UnscaledTime ならポーズ中も動く）</param>
	/// <param name="addObject">本文の下に置くオブジェクト</param>
	public void OpenRq(int a_Type, string a_Title, string a_Message,
		bool isLeftButtonEnable = false, string minButtonMessage = "", Action minButtonCallback = null,
		bool isCenterButtonEnable = false, string centerButtonMessage = "", Action centerButtonCallback = null,
		bool isRightButtonEnable = false, string maxButtonMessage = "", Action maxButtonCallback = null,
		bool isShortText = false, bool needsPlayOpenSE = true,
		AnimatorUpdateMode animatorUpdateMode = AnimatorUpdateMode.Normal, GameObject addObject = null)
	{
		// An out-of-range type keeps the previous window size. Example: with three sizes, type 2
		// uses entry 2 and type 3 changes nothing.
		if (m_Window != null && m_WindowSizes != null && a_Type >= 0 && a_Type < m_WindowSizes.Length)
		{
			m_Window.sizeDelta = m_WindowSizes[a_Type];
		}

		if (m_Title != null)
		{
			m_Title.text = a_Title ?? string.Empty;
			// A null or empty title hides the title object instead of showing a blank line.
			m_Title.gameObject.SetActive(!string.IsNullOrEmpty(a_Title));
		}
		// Reset comes first, so isShortText's centring lands on top of the defaults and is not
		// undone.
		ResetMessageStyle();
		if (m_Message != null)
		{
			m_Message.text = a_Message ?? string.Empty;
			if (isShortText)
			{
				m_Message.alignment = TextAnchor.MiddleCenter;
			}
		}

		// All three buttons are rebound on every open, so a hidden button also takes the passed
		// text and callback, empty and null by default.
		SetButton(m_LeftButton, isLeftButtonEnable, minButtonMessage, minButtonCallback);
		SetButton(m_CenterButton, isCenterButtonEnable, centerButtonMessage, centerButtonCallback);
		SetButton(m_RightButton, isRightButtonEnable, maxButtonMessage, maxButtonCallback);
		// Hidden on every open; a caller that needs it enables it after OpenRq.
		SetActiveCommercialLawButton(false);

		if (addObject != null)
		{
			AddDialogObject(addObject.transform);
		}

		// Stored before the base OpenRq so Open can read it when the animation starts.
		m_NeedsPlayOpenSE = needsPlayOpenSE;
		if (m_Animator != null)
		{
			// UnscaledTime lets the dialog animate while Time.timeScale is 0; every OpenRq sets
			// this again, to Normal by default.
			m_Animator.updateMode = animatorUpdateMode;
		}
		OpenRq();
	}

	/// <summary>
	/// 種類を列挙で渡す OpenRq
	/// </summary>
	public void OpenRq(Enum a_Type, string a_Title, string a_Message,
		bool isLeftButtonEnable = false, string minButtonMessage = "", Action minButtonCallback = null,
		bool isCenterButtonEnable = false, string centerButtonMessage = "", Action centerButtonCallback = null,
		bool isRightButtonEnable = false, string maxButtonMessage = "", Action maxButtonCallback = null,
		bool isShortText = false, bool needsPlayOpenSE = true,
		AnimatorUpdateMode animatorUpdateMode = AnimatorUpdateMode.Normal, GameObject addObject = null)
	{
		// Convert.ToInt32 takes the enum's underlying value, so DialogType.Large becomes 2.
		OpenRq(Convert.ToInt32(a_Type), a_Title, a_Message,
			isLeftButtonEnable, minButtonMessage, minButtonCallback,
			isCenterButtonEnable, centerButtonMessage, centerButtonCallback,
			isRightButtonEnable, maxButtonMessage, maxButtonCallback,
			isShortText, needsPlayOpenSE, animatorUpdateMode, addObject);
	}

	/// <summary>
	/// 左右2つのボタンの通常の窓で開く
	/// </summary>
	public void OpenRq(string title, string text, bool short_text, string leftTxt, Action leftAct, bool playSE,
		string rightTxt, Action rightAct, AnimatorUpdateMode animatorUpdateMode = AnimatorUpdateMode.Normal)
	{
		// Only the left and right buttons show; the centre one is hidden with a null callback.
		OpenRq((int)CommonDialogType.Ok, title, text,
			true, leftTxt, leftAct,
			false, string.Empty, null,
			true, rightTxt, rightAct,
			short_text, playSE, animatorUpdateMode, null);
	}

	/// <summary>
	/// OBT（オープンベータ）中はショップが使えないことを知らせる。閉じたあとコールバックを呼ぶ
	/// </summary>
	public void OpenShopOBTError(Action a_Callback = null)
	{
		OpenRq((int)CommonDialogType.Ok, text_mast_Proxy.Get_string("TEXT_ERROR"), text_mast_Proxy.Get_string("SHOP_OBT_ERROR_MESSAGE"),
			false, string.Empty, null,
			true, text_mast_Proxy.Get_string("TEXT_CLOSE"), () =>
			{
				// Plays the cancel SE first, then closes with a_Callback passed to CloseRq.
				SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
				CloseRq(a_Callback);
			});
	}

	public override void Open()
	{
		// The flag is read only here, at the start of the open animation.
		if (m_NeedsPlayOpenSE)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_COMMON_DIALOG);
		}
		base.Open();
	}

	/// <summary>
	/// 開くSEを鳴らすか（開くアニメーションを始める前なら、開いたばかりのダイアログにも効く）
	/// </summary>
	public void SetNeedsPlayOpenSE(bool a_NeedsPlayOpenSE)
	{
		m_NeedsPlayOpenSE = a_NeedsPlayOpenSE;
	}
	#endregion

	#region 見た目
	/// <summary>
	/// 本文の下にオブジェクトを置く（取り除くのは置いた側）
	/// </summary>
	public void AddDialogObject(Transform a_Object)
	{
		// worldPositionStays false keeps the object's local layout relative to its new parent.
		a_Object.SetParent(m_DialogObjectParent != null ? m_DialogObjectParent : transform, false);
	}

	public void EnableMessageRichText(bool a_Enable = true)
	{
		if (m_Message != null)
		{
			m_Message.supportRichText = a_Enable;
		}
	}

	/// <summary>
	/// 本文の縁取り
	/// </summary>
	public void EnableOutLine(bool a_Enable, Color a_Color, float a_Distance)
	{
		if (m_MessageOutline == null)
		{
			return;
		}
		m_MessageOutline.enabled = a_Enable;
		m_MessageOutline.effectColor = a_Color;
		// The offset goes right and down by the same amount: a distance of 2 gives (2, -2).
		m_MessageOutline.effectDistance = new Vector2(a_Distance, -a_Distance);
	}

	public void SetMessageFontSize(int a_Size)
	{
		if (m_Message != null)
		{
			m_Message.fontSize = a_Size;
		}
	}

	public void SetMessageAlignment(TextAnchor a_Alignment)
	{
		if (m_Message != null)
		{
			m_Message.alignment = a_Alignment;
		}
	}

	public void SetActiveCommercialLawButton(bool a_Active)
	{
		if (m_CommercialLawButton != null)
		{
			m_CommercialLawButton.gameObject.SetActive(a_Active);
		}
	}

	public void SetLeftButtonImage(int a_ImageId)
	{
		SetButtonImage(m_LeftButton, a_ImageId);
	}

	public void SetLeftButtonImage(Enum a_ImageId)
	{
		// The enum becomes its underlying value, so DialogButtonImageType.TWO_BUTTON selects
		// sprite 1.
		SetLeftButtonImage(Convert.ToInt32(a_ImageId));
	}

	public void SetCenterButtonImage(int a_ImageId)
	{
		SetButtonImage(m_CenterButton, a_ImageId);
	}

	public void SetCenterButtonImage(Enum a_ImageId)
	{
		SetCenterButtonImage(Convert.ToInt32(a_ImageId));
	}

	public void SetRightButtonImage(int a_ImageId)
	{
		SetButtonImage(m_RightButton, a_ImageId);
	}
	#endregion

	private void SetButton(ButtonCtrl a_Button, bool a_Enable, string a_Text, Action a_Callback)
	{
		if (a_Button == null)
		{
			return;
		}
		a_Button.gameObject.SetActive(a_Enable);
		// Null text becomes empty, so the label never keeps the previous open's text.
		a_Button.SetTitle(a_Text ?? string.Empty);
		a_Button.SetOnPointerClickCallback(a_Callback);
		// Sprite 0 is restored on every setup, so a swapped image lasts only until the next
		// OpenRq.
		SetButtonImage(a_Button, 0);
	}

	private void SetButtonImage(ButtonCtrl a_Button, int a_ImageId)
	{
		// An invalid id is ignored and the current sprite stays.
		if (a_Button == null || m_ButtonSprites == null || a_ImageId < 0 || a_ImageId >= m_ButtonSprites.Length)
		{
			return;
		}
		a_Button.SetImageSprite(m_ButtonSprites[a_ImageId]);
	}

	private void ResetMessageStyle()
	{
		if (m_Message != null)
		{
			m_Message.fontSize = m_DefaultFontSize;
			m_Message.alignment = m_DefaultAlignment;
			m_Message.supportRichText = m_DefaultRichText;
		}
		if (m_MessageOutline != null)
		{
			// Only disabled; the color and distance from EnableOutLine stay until it is called
			// again.
			m_MessageOutline.enabled = false;
		}
	}
}
