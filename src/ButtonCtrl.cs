/*
 * Tap button that runs one stored callback and tints its image for the pressed, released and
 * disabled states. Every pointer handler checks m_Interactive first, so a disabled button neither
 * fires nor changes color. SetInteractive also swaps the tint, while the color-free variants leave
 * the current tint alone. The image falls back to the object's own Image in Awake, and each visual
 * setter skips a missing reference.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// タップで登録したコールバックを呼ぶボタン。押している間は画像を押下色にし、
/// 無効（SetInteractive(false)）の間はタップを受け付けず灰色で表示する
/// </summary>
public class ButtonCtrl : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	/// <summary>
	/// ボタンの画像（未設定なら同じオブジェクトの Image）
	/// </summary>
	[SerializeField]
	protected Image m_Image = null;

	/// <summary>
	/// ボタンの文字
	/// </summary>
	[SerializeField]
	protected Text m_Title = null;

	/// <summary>
	/// ボタンの文字の縁取り
	/// </summary>
	[SerializeField]
	protected UiOutline2D m_TitleOutline = null;

	/// <summary>
	/// 通常の色
	/// </summary>
	[SerializeField]
	protected Color m_OrgColor = Color.white;

	/// <summary>
	/// 押している間の色
	/// </summary>
	[SerializeField]
	protected Color m_DownColor = new Color(0.7f, 0.7f, 0.7f, 1f);

	/// <summary>
	/// 無効の間の色
	/// </summary>
	[SerializeField]
	protected Color m_DisableColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	private Action m_OnPointerClickCallback;
	private bool m_Interactive = true;

	/// <summary>
	/// タップを受け付けるか
	/// </summary>
	public bool Interactive
	{
		get { return m_Interactive; }
	}

	protected virtual void Awake()
	{
		if (m_Image == null)
		{
			// This fallback is made in Awake; a subclass that overrides Awake without calling base
			// gets no fallback.
			m_Image = GetComponent<Image>();
		}
	}

	/// <summary>
	/// タップ時のコールバックを設定する。文字列を渡すとボタンの文字にもする
	/// </summary>
	public void SetOnPointerClickCallback(Action a_OnPointerClickCallback, object a_Title = null)
	{
		m_OnPointerClickCallback = a_OnPointerClickCallback;
		// Only a string title is applied; null or any other object type leaves the current text as
		// it is.
		string title = a_Title as string;
		if (title != null)
		{
			SetTitle(title);
		}
	}

	/// <summary>
	/// ボタンの文字
	/// </summary>
	public void SetTitle(string a_Title)
	{
		if (m_Title != null)
		{
			m_Title.text = a_Title;
		}
	}

	public void SetTextColor(Color a_Color)
	{
		if (m_Title != null)
		{
			m_Title.color = a_Color;
		}
	}

	public void SetTextOutlineColor(Color a_Color)
	{
		if (m_TitleOutline != null)
		{
			m_TitleOutline.Color = a_Color;
		}
	}

	/// <summary>
	/// ボタンの画像を差し替える
	/// </summary>
	public void SetImageSprite(Sprite a_Sprite)
	{
		if (m_Image != null)
		{
			m_Image.sprite = a_Sprite;
		}
	}

	/// <summary>
	/// 有効無効を切り替え、色も通常色と無効色で切り替える
	/// </summary>
	public void SetInteractive(bool a_Interactive)
	{
		m_Interactive = a_Interactive;
		// Turning the button back on always restores m_OrgColor, whatever tint it had before.
		SetImageColor(a_Interactive ? m_OrgColor : m_DisableColor);
	}

	/// <summary>
	/// 有効無効だけを切り替え、色は今のまま
	/// </summary>
	public void SetInteractiveExceptColor(bool a_Interactive)
	{
		// Lets the enabled state change without overwriting a tint that was set elsewhere.
		m_Interactive = a_Interactive;
	}

	/// <summary>
	/// 有効無効だけを切り替え、色は今のまま
	/// </summary>
	public void SetInteractiveNoChangeColor(bool a_Interactive)
	{
		// Behaves exactly like SetInteractiveExceptColor.
		SetInteractiveExceptColor(a_Interactive);
	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		if (!m_Interactive)
		{
			return;
		}
		if (m_OnPointerClickCallback != null)
		{
			// SetOnPointerClickCallback replaces the stored callback, so only the latest one runs.
			m_OnPointerClickCallback();
		}
	}

	public virtual void OnPointerDown(PointerEventData eventData)
	{
		// While the button is disabled, the press tint is skipped and the disabled gray stays.
		if (m_Interactive)
		{
			SetImageColor(m_DownColor);
		}
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		if (m_Interactive)
		{
			// Release and exit both restore the normal color, so dragging off a held button also
			// clears the pressed tint.
			SetImageColor(m_OrgColor);
		}
	}

	public virtual void OnPointerExit(PointerEventData eventData)
	{
		if (m_Interactive)
		{
			SetImageColor(m_OrgColor);
		}
	}

	private void SetImageColor(Color a_Color)
	{
		if (m_Image != null)
		{
			m_Image.color = a_Color;
		}
	}
}
