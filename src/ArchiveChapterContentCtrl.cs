/*
 * Fills one chapter row of a scrolling list. Set looks up the chapter record by id, copies its
 * number, name and description into the texts, and sets the button's interactivity and click
 * handler. The three color setters restyle the outline and gradient of each text. The list
 * controller calls the color setters and Set each time it reuses the row for another index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UiEffect;

public class ArchiveChapterContentCtrl : MonoBehaviour {
	[SerializeField]
	private SlideContentCtrl m_SlideCtrl = null;
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl = null;

	[SerializeField]
	private Text m_ChapterNumberText = null;
	[SerializeField]
	private UiOutline2D m_NumberOutline = null;
	[SerializeField]
	private GradientColor m_NumberGradient = null;

	[SerializeField]
	private Text m_ChapterTitleText = null;
	[SerializeField]
	private UiOutline2D m_TitleOutline = null;
	[SerializeField]
	private GradientColor m_TitleGradient = null;

	[SerializeField]
	private Text m_ChapterDescText = null;
	[SerializeField]
	private UiOutline2D m_DescOutline = null;

	public int index { get; private set; }

	public void Set(int indexNo, string chapterId, bool enable, Action<int> callback)
	{
		index = indexNo;

		// コンテンツへの設定
		battle_chapter_mast_VO chapterVo = battle_chapter_mast_Proxy.Get_battle_chapter_VO_From_id(chapterId);
		m_ChapterNumberText.text = chapterVo.chapter_no;
		m_ChapterTitleText.text = chapterVo.chapter_name;
		m_ChapterDescText.text = chapterVo.chapter_desc;
		
		// ボタンの設定
		m_ButtonCtrl.SetInteractive(enable);
		// The click handler is registered only for enabled rows. It reads the index property at
		// click time, so a recycled row reports the index from its latest Set.
		if (enable)
		{
			m_ButtonCtrl.SetOnPointerClickCallback(() => 
			{
				callback.Invoke(index);
			}, null);
		}
	}

	/// <summary>
	/// 章数の色設定
	/// </summary>
	public void SetNumberColor(Color32 outline, Color top, Color bottom)
	{
		m_NumberOutline.Color = outline;
		m_NumberGradient.colorTop = top;
		m_NumberGradient.colorBottom = bottom;
	}
	
	/// <summary>
	/// タイトルの色設定
	/// </summary>
	public void SetTitleColor(Color32 outline, Color top, Color bottom)
	{
		m_TitleOutline.Color = outline;
		m_TitleGradient.colorTop = top;
		m_TitleGradient.colorBottom = bottom;
	}

	/// <summary>
	/// 説明の色設定
	/// </summary>
	public void SetDescColor(Color32 outline, Color text)
	{
		m_ChapterDescText.color = text;
		m_DescOutline.Color = outline;
	}
	
	public SlideContentCtrl GetSlideContent()
	{
		return m_SlideCtrl;
	}
}
