/*
 * Drives one row of a quest debug list. Init stores a quest's chapter and quest ids, shows its id
 * and name, loads its difficulty entries and displays the first one. The difficulty button cycles
 * through those entries. The two action buttons pass the ids and the current difficulty to the
 * stored callback, with true for the battle button and false for the API button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleQuestContentDebugCtrl : MonoBehaviour
{
    [SerializeField] private Text m_Text;
    [SerializeField] private Text m_TextDificality;

    private Action<bool, string, string, int> m_CallbackContent;

    private string m_ChapterId;
    private string m_QuestId;

    private List<battle_quest_dificality_mast_VO> m_DificalityList;
    private int m_DificalityIndex;

    public void Init(battle_quest_mast_VO mast, Action<bool, string, string, int> callbackContent)
    {
        m_ChapterId = mast.chapter_id;
        m_QuestId = mast.quest_id;

        m_CallbackContent = callbackContent;

        m_Text.text = mast.quest_id + "\n" + mast.quest_name;


        m_DificalityIndex = 0;
        m_DificalityList = battle_quest_dificality_mast_Proxy.Get_battle_quest_dificality_VOs(mast.chapter_id, mast.quest_id);
        UpdateDificality(m_DificalityIndex);
    }

    /// <summary>
    /// The label is read from m_DificalityIndex rather than the index argument, and at least one
    /// difficulty entry is required because indexing an empty list throws. Values 1 to 5 map to
    /// fixed labels, and any other value prints the raw number; for example, 7 shows 難易度 followed
    /// by 7.
    /// </summary>
    public void UpdateDificality(int index)
    {
        int dif = m_DificalityList[m_DificalityIndex].dificality;

        switch (dif)
        {
            case 1: m_TextDificality.text = "初級"; break;
            case 2: m_TextDificality.text = "中級"; break;
            case 3: m_TextDificality.text = "上級"; break;
            case 4: m_TextDificality.text = "超級"; break;
            case 5: m_TextDificality.text = "獄級"; break;
            default: m_TextDificality.text = string.Format("難易度\n{0}", dif); break;
        }
    }

    public void OnClickApiButton()
    {
        if (m_CallbackContent == null)
        {
            return;
        }

        m_CallbackContent.Invoke(false, m_ChapterId, m_QuestId, m_DificalityList[m_DificalityIndex].dificality);
    }

    public void OnClickBattleButton()
    {
        if (m_CallbackContent == null)
        {
            return;
        }

        m_CallbackContent.Invoke(true, m_ChapterId, m_QuestId, m_DificalityList[m_DificalityIndex].dificality);
    }

    public void OnClickDificalityButton()
    {
        // Wraps to 0 after the last entry; with 3 entries the index runs 0, 1, 2, 0.
        m_DificalityIndex++;
        if (m_DificalityIndex >= m_DificalityList.Count)
        {
            m_DificalityIndex = 0;
        }
        UpdateDificality(m_DificalityIndex);
    }
}
