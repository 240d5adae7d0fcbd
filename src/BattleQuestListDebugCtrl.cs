/*
 * Feeds the quest rows of one chapter into an InfiniteScroll. Init sets up the scroll only once,
 * guarded by m_IsCreatedList. UpdateList stores the chapter id and callback and sizes the list to
 * the chapter's quest count. OnPostSetupItems subscribes OnUpdateItem, which hides out-of-range
 * rows and initialises each row's BattleQuestContentDebugCtrl with the matching quest.
 */
using System;
using SakashoAPI;
using UnityEngine;
using UnityEngine.UI;

public class BattleQuestListDebugCtrl : MonoBehaviour ,IInfiniteScrollSetup
{
    [SerializeField] private InfiniteScroll m_InfiniteScroll;
    [SerializeField] private ScrollRect m_ScrollRect;

    private string m_ChapterId;

    private Action<bool, string, string ,int> m_CallbackContent;

    private bool m_IsCreatedList;
    public void Init()
    {
        if (!m_IsCreatedList)
        {
            m_InfiniteScroll.InitForLimited(this, m_ScrollRect, 0);
            m_IsCreatedList = true;
        }
    }

    public void UpdateList(string chapterId, Action<bool, string, string,int> callbackContent)
    {
        m_ChapterId = chapterId;
        m_CallbackContent = callbackContent;
        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content
            , battle_quest_mast_Proxy.Get_battle_quest_VO_list_From_id(m_ChapterId).Count
            , true);
    }

    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
    }

    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        // The quest list is fetched again here and below, so the bound follows the current data;
        // slots outside it are hidden rather than filled.
        if (itemIndex < 0 || itemIndex >= battle_quest_mast_Proxy.Get_battle_quest_VO_list_From_id(m_ChapterId).Count)
        {
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);

        BattleQuestContentDebugCtrl content = obj.GetComponent<BattleQuestContentDebugCtrl>();
        content.Init(battle_quest_mast_Proxy.Get_battle_quest_VO_list_From_id(m_ChapterId)[itemIndex], m_CallbackContent);
    }
}
