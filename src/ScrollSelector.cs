/*
 * Moves a horizontal ScrollRect page by page, setting its content's anchored x to minus the page
 * index times the page width. Init or InitWithInfiniteScroll sets the page count, step, arrow
 * buttons and spacing and places the content. After that, a drag release, an arrow call or the
 * optional timer picks a target page and hands it to StartMove. Update then eases the content
 * there over m_MoveTime. m_CurrentHorizontalIndex switches to the target as the move starts, and
 * the start and end callbacks bracket each move.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 横スクロールをページ単位で止める。指を離したら近いページへ寄せ、矢印ボタンで前後のページへ動かす。
/// 無限スクロール（InitWithInfiniteScroll）ではページ番号は負にも上限の先にも進む
/// </summary>
public class ScrollSelector : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	[SerializeField]
	private ScrollRect m_ScrollRect = null;

	/// <summary>
	/// 1ページの幅（0 ならスクロールの表示幅）
	/// </summary>
	[SerializeField]
	private float m_PageWidth = 0f;

	/// <summary>
	/// ページへ寄せる時間（秒）
	/// </summary>
	[SerializeField]
	private float m_MoveTime = 0.25f;

	/// <summary>
	/// 自動で次へ送る間隔（秒）
	/// </summary>
	[SerializeField]
	private float m_TimerScrollInterval = 5f;

	/// <summary>
	/// 今のページ
	/// </summary>
	[NonSerialized]
	public int m_CurrentHorizontalIndex;

	/// <summary>
	/// 一定時間ごとに次のページへ送るか
	/// </summary>
	[NonSerialized]
	public bool m_IsUseTimerScroll;

	private int m_MaxCount;
	/// <summary>
	/// Setup keeps this at 1 or more, so arrow and timer moves always request a step.
	/// </summary>
	private int m_MoveCount = 1;
	private float m_Spacing;
	private bool m_IsInfinite;
	private ButtonCtrl m_LeftButton;
	private ButtonCtrl m_RightButton;
	private Action m_CallbackStartMove;
	private Action m_CallbackEndMove;
	private float m_FromX;
	private float m_ToX;
	private float m_MoveElapsedTime;
	/// <summary>
	/// Time since the last move started or since Setup; the timer scroll fires once this reaches
	/// m_TimerScrollInterval.
	/// </summary>
	private float m_TimerElapsedTime;

	/// <summary>
	/// 指でドラッグしている間 true
	/// </summary>
	public bool IsDragging { get; private set; }

	/// <summary>
	/// ページへ寄せている間 true
	/// </summary>
	public bool moving { get; private set; }

	/// <summary>
	/// Page pitch: the set width, or the viewport's width when that is zero or less, plus spacing.
	/// A 720 viewport with spacing 20 gives 740, so page 2 sits at x = -1480.
	/// </summary>
	private float PageWidth
	{
		get
		{
			float width = m_PageWidth;
			if (width <= 0f && m_ScrollRect != null)
			{
				RectTransform view = m_ScrollRect.viewport != null ? m_ScrollRect.viewport : (RectTransform)m_ScrollRect.transform;
				width = view.rect.width;
			}
			return width + m_Spacing;
		}
	}

	/// <summary>
	/// ページ数の決まったスクロールとして初期化する
	/// </summary>
	/// <param name="a_MaxCount">ページ数</param>
	/// <param name="a_MoveCount">1回で動くページ数</param>
	/// <param name="a_LeftButton">前へのボタン（端では隠す）</param>
	/// <param name="a_RightButton">次へのボタン（端では隠す）</param>
	/// <param name="a_StartIndex">最初のページ</param>
	/// <param name="a_Spacing">ページの間隔</param>
	public void Init(int a_MaxCount, int a_MoveCount, ButtonCtrl a_LeftButton, ButtonCtrl a_RightButton, int a_StartIndex = 0, int a_Spacing = 0)
	{
		Setup(false, a_MaxCount, a_MoveCount, a_LeftButton, a_RightButton, a_StartIndex, a_Spacing);
	}

	/// <summary>
	/// 端のない（ぐるぐる回る）スクロールとして初期化する
	/// </summary>
	public void InitWithInfiniteScroll(int a_MaxCount, int a_MoveCount, ButtonCtrl a_LeftButton, ButtonCtrl a_RightButton, int a_StartIndex = 0, int a_Spacing = 0)
	{
		Setup(true, a_MaxCount, a_MoveCount, a_LeftButton, a_RightButton, a_StartIndex, a_Spacing);
	}

	public void SetCallbackStartMove(Action a_Callback)
	{
		m_CallbackStartMove = a_Callback;
	}

	public void SetCallbackEndMove(Action a_Callback)
	{
		m_CallbackEndMove = a_Callback;
	}

	/// <summary>
	/// 次のページへ
	/// </summary>
	public void OnHorizontalNext(bool a_IsPlaySE = true)
	{
		MoveBy(m_MoveCount, a_IsPlaySE);
	}

	/// <summary>
	/// 前のページへ
	/// </summary>
	public void OnHorizontalPrev(bool a_IsPlaySE = true)
	{
		MoveBy(-m_MoveCount, a_IsPlaySE);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!enabled)
		{
			return;
		}
		IsDragging = true;
		// Cancels any ease in progress so Update stops writing x while the finger moves the
		// content; that interrupted move raises no end callback.
		moving = false;
		if (m_CallbackStartMove != null)
		{
			m_CallbackStartMove();
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!enabled || !IsDragging)
		{
			return;
		}
		IsDragging = false;
		float width = PageWidth;
		// Rounds to the nearest page: x = -1000 with a pitch of 740 gives 1.35, which is page 1. A
		// zero pitch keeps the current page instead of dividing by zero.
		int index = width > 0f ? Mathf.RoundToInt(-GetContentX() / width) : m_CurrentHorizontalIndex;
		StartMove(ClampIndex(index));
	}

	private void Setup(bool a_IsInfinite, int a_MaxCount, int a_MoveCount, ButtonCtrl a_LeftButton, ButtonCtrl a_RightButton, int a_StartIndex, int a_Spacing)
	{
		m_IsInfinite = a_IsInfinite;
		m_MaxCount = a_MaxCount;
		m_MoveCount = Mathf.Max(1, a_MoveCount);
		m_LeftButton = a_LeftButton;
		m_RightButton = a_RightButton;
		m_Spacing = a_Spacing;
		IsDragging = false;
		moving = false;
		m_TimerElapsedTime = 0f;
		// ClampIndex reads m_IsInfinite and m_MaxCount, and PageWidth reads m_Spacing, so all
		// three are assigned above; the content jumps to the start page with no ease.
		m_CurrentHorizontalIndex = ClampIndex(a_StartIndex);
		SetContentX(-m_CurrentHorizontalIndex * PageWidth);
		UpdateArrowButtons();
	}

	private void MoveBy(int a_Count, bool a_IsPlaySE)
	{
		if (moving || IsDragging)
		{
			return;
		}
		// With 5 pages, step 2 and current page 4, the clamp returns 4 and the call ends with no
		// sound; from page 3 it moves to 4.
		int index = ClampIndex(m_CurrentHorizontalIndex + a_Count);
		if (index == m_CurrentHorizontalIndex)
		{
			return;
		}
		if (a_IsPlaySE)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_PAGE_CHANGE);
		}
		if (m_CallbackStartMove != null)
		{
			m_CallbackStartMove();
		}
		StartMove(index);
	}

	private void StartMove(int a_Index)
	{
		if (m_ScrollRect != null)
		{
			// Stops ScrollRect inertia so it does not keep pushing the content while Update eases
			// it.
			m_ScrollRect.StopMovement();
		}
		m_CurrentHorizontalIndex = a_Index;
		// Starts from where the content actually is, such as where a drag left it, not from the
		// old page position.
		m_FromX = GetContentX();
		m_ToX = -a_Index * PageWidth;
		m_MoveElapsedTime = 0f;
		// Resetting here delays the next timer advance by a full interval after any move.
		m_TimerElapsedTime = 0f;
		moving = true;
		UpdateArrowButtons();
	}

	private void Update()
	{
		if (moving)
		{
			m_MoveElapsedTime += Time.deltaTime;
			// With m_MoveTime 0.25, rate is 0.4 after 0.1 s; a zero or negative time jumps
			// straight to the target.
			float rate = m_MoveTime > 0f ? Mathf.Clamp01(m_MoveElapsedTime / m_MoveTime) : 1f;
			SetContentX(Mathf.Lerp(m_FromX, m_ToX, rate));
			if (rate >= 1f)
			{
				moving = false;
				if (m_CallbackEndMove != null)
				{
					m_CallbackEndMove();
				}
			}
			return;
		}

		if (m_IsUseTimerScroll && !IsDragging && m_MaxCount > 1)
		{
			m_TimerElapsedTime += Time.deltaTime;
			if (m_TimerElapsedTime >= m_TimerScrollInterval)
			{
				// Advances silently. On the last page of a fixed-count list the clamp leaves the
				// page unchanged, so nothing moves and the timer is not reset.
				OnHorizontalNext(false);
			}
		}
	}

	private int ClampIndex(int a_Index)
	{
		if (m_IsInfinite)
		{
			return a_Index;
		}
		return Mathf.Clamp(a_Index, 0, Mathf.Max(0, m_MaxCount - 1));
	}

	private void UpdateArrowButtons()
	{
		if (m_LeftButton != null)
		{
			// Finite lists hide the left arrow on page 0 and the right arrow on the last page;
			// infinite lists show both whenever there is more than one page.
			m_LeftButton.gameObject.SetActive(m_IsInfinite ? m_MaxCount > 1 : m_CurrentHorizontalIndex > 0);
		}
		if (m_RightButton != null)
		{
			m_RightButton.gameObject.SetActive(m_IsInfinite ? m_MaxCount > 1 : m_CurrentHorizontalIndex < m_MaxCount - 1);
		}
	}

	private float GetContentX()
	{
		return m_ScrollRect != null && m_ScrollRect.content != null ? m_ScrollRect.content.anchoredPosition.x : 0f;
	}

	private void SetContentX(float a_X)
	{
		if (m_ScrollRect == null || m_ScrollRect.content == null)
		{
			return;
		}
		Vector2 position = m_ScrollRect.content.anchoredPosition;
		position.x = a_X;
		m_ScrollRect.content.anchoredPosition = position;
	}
}
