/*
 * Drives an infinite-scroll list of archive quests. Init stores the list. If the list is null or
 * empty, Init shows the empty-list text, hides the scroll view and stops. Otherwise it prepares
 * the limited scroller once and asks it to rebuild for the item count. The scroller calls
 * OnPostSetupItems, which registers OnUpdateItem. OnUpdateItem binds each row object to the quest
 * at its index and hides rows outside the list. A row click maps its index back to a quest and
 * hands it to the callback stored by SetClickCallback, so that callback must be set before a
 * cleared row is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アーカイブ クエストリストクラス
/// </summary>
public class ArchiveQuestListCtrl : QuestBaseListCtrl, IInfiniteScrollSetup
{
    private BaseDebug m_BaseDebug = new BaseDebug();

    private readonly Color BUTTON_ENABLE_TEXT_COLOR = Color.white;
    private readonly Color32 BUTTON_ENABLE_OUTLINE_COLOR = new Color32(76, 24, 12, 255);
    private readonly Color BUTTON_UNENABLE_TEXT_COLOR = Color.gray;
    /// <summary>
    /// The disabled outline is each enabled channel halved: 76, 24, 12 becomes 38, 12, 6.
    /// </summary>
    private readonly Color32 BUTTON_UNENABLE_OUTLINE_COLOR = new Color32(38, 12, 6, 255);

    private List<ArchiveQuestVO> m_QuestList;
    private bool m_IsSetUpInfiniteScroll = false;

    private Action<ArchiveQuestVO> m_ContentCallback;

    /// <summary>
    /// コンテンツが押された際のコールバックを設定
    /// </summary>
    /// <param name="callback"></param>
    public void SetClickCallback(Action<ArchiveQuestVO> callback)
    {
        m_ContentCallback = callback;
    }

    public void Init(List<ArchiveQuestVO> questList)
    {
        m_QuestList = questList;

        if (m_QuestList == null || m_QuestList.Count <= 0)
        {
            m_NotExistListText.SetActive(true);
            m_ScrollRect.gameObject.SetActive(false);
            return;
        }
        else
        {
            m_NotExistListText.SetActive(false);
            m_ScrollRect.gameObject.SetActive(true);
        }

        m_BaseDebug.LogFormat("話数 : {0}", m_QuestList.Count);


        //InFiniteScrollの設定
        if (!m_IsSetUpInfiniteScroll)
        {
            m_InfiniteScroll.InitForLimited(this, m_ScrollRect);
            m_IsSetUpInfiniteScroll = true;
        }
        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_QuestList.Count, true);
    }

    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
    }

    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        if (m_QuestList == null || m_QuestList.Count <= 0)
        {
            return;
        }

        var content = obj.GetComponent<ArchiveQuestContentCtrl>();

        // An index outside the list forces the row's slide to finish and then hides it, so a stale
        // row never shows an old quest.
        if (itemIndex < 0 || itemIndex >= m_QuestList.Count)
        {
            content.GetSlideContent().SetForceFinish();
            content.gameObject.SetActive(false);
            return;
        }
        content.gameObject.SetActive(true);

        // Only the colours differ between the branches. Set wires a click only for cleared quests,
        // so the callback in the else branch is never attached.
        if (m_QuestList[itemIndex].is_clear)
        {
            content.Set(itemIndex, BUTTON_ENABLE_TEXT_COLOR, BUTTON_ENABLE_OUTLINE_COLOR,
                m_QuestList[itemIndex], (int index) =>
                {
                    m_ContentCallback(m_QuestList[index]);
                }
            );
        }
        else
        {
            content.Set(itemIndex, BUTTON_UNENABLE_TEXT_COLOR, BUTTON_UNENABLE_OUTLINE_COLOR,
                m_QuestList[itemIndex], (int index) =>
                {
                    m_ContentCallback(m_QuestList[index]);
                }
            );
        }
    }
}
