/*
 * Shows chapters in a recycled infinite scroll list. Init stores the chapter list, switches
 * between the empty message and the scroll view, sets up the scroll once and refreshes its item
 * count. The scroll calls OnUpdateItem for each row object. That method hides rows outside the
 * list, and for the rest it picks the enabled or disabled color set and fills the row through
 * ArchiveChapterContentCtrl. A click comes back as a row index, which is mapped to its chapter and
 * passed to the callback from SetClickCallback, so that callback must be set before any row is
 * clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArchiveChapterListCtrl : QuestBaseListCtrl, IInfiniteScrollSetup
{
	// 章データ
	private List<ArchiveChapterVO> m_ChapterList;
	// リストが準備できているか
	private bool m_IsSetUpInfiniteScroll = false;

	private Action<ArchiveChapterVO> m_ContentCallback;

	// debugHelper
	private BaseDebug m_BaseDebug = new BaseDebug();
	
	// 色
	// 章数
	private readonly Color32 ENABLE_CHAPTER_NUMBER_OUTLINE_COLOR = new Color32(76, 24, 12, 255);
	private readonly Color ENABLE_CHAPTER_NUMBER_GRADIENT_TOP_COLOR = new Color(1.0f, 0.937254905f, 0.6549019f, 1.0f);
	private readonly Color ENABLE_CHAPTER_NUMBER_GRADIENT_BOTTOM_COLOR = new Color(0.870588243f, 0.756862760f, 0.458823532f, 1.0f);
	private readonly Color32 UNENABLE_CHAPTER_NUMBER_OUTLINE_COLOR = new Color32(38, 12, 6, 255);
	private readonly Color UNENABLE_CHAPTER_NUMBER_GRADIENT_TOP_COLOR = new Color(0.501960814f, 0.470588237f, 0.329411775f, 1.0f);
	private readonly Color UNENABLE_CHAPTER_NUMBER_GRADIENT_BOTTOM_COLOR = new Color(0.435294122f, 0.380392164f, 0.231372550f, 1.0f);
	// タイトル
	private readonly Color32 ENABLE_CHAPTER_TITLE_OUTLINE_COLOR = new Color32(76, 24, 12, 255);
	private readonly Color ENABLE_CHAPTER_TITLE_GRADIENT_TOP_COLOR = Color.white;
	private readonly Color ENABLE_CHAPTER_TITLE_GRADIENT_BOTTOM_COLOR = new Color(0.788235307f, 0.788235307f, 0.788235307f, 1.0f);
	private readonly Color32 UNENABLE_CHAPTER_TITLE_OUTLINE_COLOR = new Color32(38, 12, 6, 255);
	private readonly Color UNENABLE_CHAPTER_TITLE_GRADIENT_TOP_COLOR = Color.gray;
	private readonly Color UNENABLE_CHAPTER_TITLE_GRADIENT_BOTTOM_COLOR = new Color(0.396078438f, 0.396078438f, 0.396078438f, 1.0f);
	// 説明
	private readonly Color32 ENABLE_CHAPTER_DESC_OUTLINE_COLOR = new Color32(23, 105, 120, 255);
	private readonly Color ENABLE_CHAPTER_DESC_TEXT_COLOR = Color.white;
	private readonly Color32 UNENABLE_CHAPTER_DESC_OUTLINE_COLOR = new Color32(12, 53, 60, 255);
	private readonly Color UNENABLE_CHAPTER_DESC_TEXT_COLOR = Color.gray;

	public void SetClickCallback(Action<ArchiveChapterVO> callback)
	{
		m_ContentCallback = callback;
	}

	public void Init(List<ArchiveChapterVO> chapterList)
	{
		m_ChapterList = chapterList;
		// A null or empty list hides the scroll view and shows the empty message, and the scroll
		// is not updated.
		if (m_ChapterList == null || m_ChapterList.Count <= 0)
		{
			m_NotExistListText.SetActive(true);
			m_ScrollRect.gameObject.SetActive(false);
			return;
		}
		m_NotExistListText.SetActive(false);
		m_ScrollRect.gameObject.SetActive(true);
		m_BaseDebug.LogFormat("章数 : {0}", m_ChapterList.Count);
		// リストの初期設定は１回のみ
		if (!m_IsSetUpInfiniteScroll)
		{
			m_InfiniteScroll.InitForLimited(this, m_ScrollRect, 0);
			m_IsSetUpInfiniteScroll = true;
		}
		m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_ChapterList.Count, true);
	}

	public void OnPostSetupItems()
	{
		m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
	}

	public void OnUpdateItem(int itemIndex, GameObject obj)
	{
		if (m_ChapterList == null || m_ChapterList.Count <= 0)
		{
			return;
		}
		
		ArchiveChapterContentCtrl control = obj.GetComponent<ArchiveChapterContentCtrl>();
		

		// インデックスが規定外のオブジェクトは消す
		if (itemIndex < 0 || itemIndex >= m_ChapterList.Count)
		{
			control.GetSlideContent().SetForceFinish();
			obj.SetActive(false);
			return;
		}
		
		obj.SetActive(true);

		// 全て未クリアの場合色が変わる
		if (m_ChapterList[itemIndex].IsQuestsAllNotCleared())
		{
			// 色
			control.SetNumberColor(UNENABLE_CHAPTER_NUMBER_OUTLINE_COLOR, UNENABLE_CHAPTER_NUMBER_GRADIENT_TOP_COLOR, UNENABLE_CHAPTER_NUMBER_GRADIENT_BOTTOM_COLOR);
			control.SetTitleColor(UNENABLE_CHAPTER_TITLE_OUTLINE_COLOR, UNENABLE_CHAPTER_TITLE_GRADIENT_TOP_COLOR, UNENABLE_CHAPTER_TITLE_GRADIENT_BOTTOM_COLOR);
			control.SetDescColor(UNENABLE_CHAPTER_DESC_OUTLINE_COLOR, UNENABLE_CHAPTER_DESC_TEXT_COLOR);
			// セット
			control.Set(itemIndex, m_ChapterList[itemIndex].chapter_id, false, (int index) =>
			{
				m_ContentCallback(m_ChapterList[index]);
			});
		}
		else
		{
			// 色
			control.SetNumberColor(ENABLE_CHAPTER_NUMBER_OUTLINE_COLOR, ENABLE_CHAPTER_NUMBER_GRADIENT_TOP_COLOR, ENABLE_CHAPTER_NUMBER_GRADIENT_BOTTOM_COLOR);
			control.SetTitleColor(ENABLE_CHAPTER_TITLE_OUTLINE_COLOR, ENABLE_CHAPTER_TITLE_GRADIENT_TOP_COLOR, ENABLE_CHAPTER_TITLE_GRADIENT_BOTTOM_COLOR);
			control.SetDescColor(ENABLE_CHAPTER_DESC_OUTLINE_COLOR, ENABLE_CHAPTER_DESC_TEXT_COLOR);
			// セット
			control.Set(itemIndex, m_ChapterList[itemIndex].chapter_id, true, (int index) =>
			{
				m_ContentCallback(m_ChapterList[index]);
			});
		}
		
	}
}
