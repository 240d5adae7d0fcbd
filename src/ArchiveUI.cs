
/*
 * Holds scene references for the archive screen: background and header layers, five list
 * controllers and an object that blocks clicks while active. IsWebImageLoadCompleted is true only
 * when both the part list and the event list report that loading has finished.
 * SetAllListCtrlActive shows or hides all five lists together.
 */
using UnityEngine;

/*!
  \class	ArchiveUI
  \brief	アーカイブ画面用クラス
*/
public class ArchiveUI : MonoBehaviour
{
	[Space(3)]
	[Header("各レイヤー")]
	/// <summary>
	///  背景ような画像等を表示
	/// </summary>
	public Transform m_BGLayer;

	/// <summary>
	///  ヘッダー
	/// </summary>
	public Transform m_HeaderLayer;

	[Space(3)]
	[Header("リストオブジェクト群")]
	public ArchiveMainListCtrl m_ArchiveMainListCtrl;
	public ArchivePartListCtrl m_ArchivePartListCtrl;
	public ArchiveEventListCtrl m_ArchiveEventListCtrl;
	public ArchiveChapterListCtrl m_ArchiveChapterListCtrl;
	public ArchiveQuestListCtrl m_ArchiveQuestListCtrl;

	/// <summary>
	///  クリックさせない用のオブジェクト(有効でClickイベント無効にする)
	/// </summary>
	[Space(3)]
	[Header("その他")]
	public GameObject m_ClickLockObject;

	public bool IsWebImageLoadCompleted()
	{
		// Only the part and event lists take part in this check. The main, chapter and quest lists
		// are not consulted.
		return (m_ArchivePartListCtrl.IsLoadCompleted && m_ArchiveEventListCtrl.IsLoadCompleted);
	}

	public void SetAllListCtrlActive(bool enable)
	{
		m_ArchiveMainListCtrl.gameObject.SetActive(enable);
		m_ArchivePartListCtrl.gameObject.SetActive(enable);
		m_ArchiveEventListCtrl.gameObject.SetActive(enable);
		m_ArchiveChapterListCtrl.gameObject.SetActive(enable);
		m_ArchiveQuestListCtrl.gameObject.SetActive(enable);
	}
};
