/*
 * One quest row of the archive list. Set stores the index, looks up the quest master by chapter
 * and quest id for the title, applies the given text and outline colours, and makes the button
 * clickable only for a cleared quest. A click on a cleared quest passes the stored index to the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// アーカイブ クエスト 1話クラス
/// </summary>
public class ArchiveQuestContentCtrl : MonoBehaviour
{
    // クエスト部分
    [SerializeField]
    private SlideContentCtrl m_SlideCtrl;
    [SerializeField]
    private ButtonCtrl m_ButtonCtrl;
    [SerializeField]
    private Text m_QuestTitleText;
    [SerializeField]
    private UiOutline2D m_Outline;

    public int index { get; private set; }
    public void Set(int indexNo, Color textColor, Color32 outlineColor, ArchiveQuestVO questVO, Action<int> callback)
    {
        index = indexNo;

        battle_quest_mast_VO questMast = battle_quest_mast_Proxy.Get_battle_quest_VO_From_id(questVO.chapter_id, questVO.quest_id);

        m_QuestTitleText.text = questMast.quest_name;
        m_QuestTitleText.color = textColor;
        m_Outline.Color = outlineColor;

        m_ButtonCtrl.SetInteractive(questVO.is_clear);

        if (questVO.is_clear)
        {
            m_ButtonCtrl.SetOnPointerClickCallback(() =>
            {
                // Reads index when the click happens, not when the handler is wired, so it reports
                // the value from the latest Set.
                callback(index);
            });
        }
    }

    public SlideContentCtrl GetSlideContent()
    {
        return m_SlideCtrl;
    }
}
