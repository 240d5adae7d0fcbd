/*
 * Builds a scrollable list of characters from chara_mast data, optionally followed by one extra
 * row per costume id, and reports the chosen id through a callback. Init computes the row count
 * and sets up the scroll. Update refreshes the list once, after CharaProxy's list flags its task
 * as finished. OnUpdateItem fills each recycled row with the id, name, level and rank, using "--"
 * when SVO.chara_list has no matching character.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SakashoAPI;
using UnityEngine;
using UnityEngine.UI;


public class DebugCharaListCtrl : MonoBehaviour, IInfiniteScrollSetup
{
    [SerializeField] private InfiniteScroll m_InfiniteScroll;
    [SerializeField] private ScrollRect m_ScrollRect;

    private Action<string> m_CallbackContent;

    private BaseDebug m_BaseDebug;

    /// <summary>
    /// Public; set true after Update's one refresh, and setting it from outside skips that refresh.
    /// </summary>
    public bool m_LoadFlg;
    bool m_PlusCostume;
    int m_ContentCnt;

    private StringBuilder m_StringBuilder = new StringBuilder();
    private List<string> m_CostumeIdList = new List<string>();
    public void Init(Action<string> callbackContent, bool plusCostume = false)
    {
        m_BaseDebug = new BaseDebug();
        // Only logs the error; execution still continues to the count below.
        if (chara_mast_Proxy.m_chara_mast_VOs == null)
        {
            m_BaseDebug.LogError("chara_mast_VOsの読み込みに失敗しました。");
        }

        m_CallbackContent = callbackContent;

        m_PlusCostume = plusCostume;

        // Cleared so that a repeated Init does not append the costume ids twice.
        m_CostumeIdList.Clear();
        m_ContentCnt = chara_mast_Proxy.m_chara_mast_VOs.elements.Count;


        if (!m_PlusCostume)
        {
            m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_ContentCnt);
            return;
        }

        string costume_id;

        for (int i = 0; i < chara_mast_Proxy.m_chara_mast_VOs.elements.Count; i++)
        {
            costume_id = chara_mast_Proxy.m_chara_mast_VOs.elements[i].costume_id;
            // Entries whose costume_id fails this check add no costume rows.
            if (costume_id.IsNullOrNullStringOrEmpty())
            {
                continue;
            }

            // A comma-separated costume_id adds one row per part; for example, "a,b" adds two
            // rows, appended in character order.
            m_CostumeIdList.AddRange(
                costume_id.Split(',')
            );
        }

        // Total rows are the characters plus the costume ids; for example, 50 characters with 12
        // costume ids give 62 rows.
        m_ContentCnt += m_CostumeIdList.Count;

        m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_ContentCnt);
    }

    public void UpdateList()
    {
        if (chara_mast_Proxy.m_chara_mast_VOs == null)
        {
            m_BaseDebug.LogError("chara_mast_VOsの読み込みに失敗しました。");
        }

        m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_ContentCnt, isScrollTop: true);
    }

    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
    }

    private void Update()
    {
        if (m_LoadFlg)
        {
            return;
        }

        // Refreshes once when the flag turns true; m_LoadFlg stops further refreshes.
        if (CharaProxy.m_List.m_callback_task_finish)
        {
            m_LoadFlg = true;
            m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_ContentCnt, isScrollTop: true);
        }
    }

    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        if (itemIndex < 0 || itemIndex >= m_ContentCnt)
        {
            obj.SetActive(false);
            return;
        }

        string chara_id;
        chara_mast_VO chara_mast;

        // Rows past the character count are costume rows, and the index minus that count picks the
        // costume id; with 50 characters, row 53 uses costume id 3. The costume id becomes the
        // shown and reported id.
        if (itemIndex >= chara_mast_Proxy.m_chara_mast_VOs.elements.Count)
        {
            int plus_cost_index = itemIndex - chara_mast_Proxy.m_chara_mast_VOs.elements.Count;
            chara_mast = chara_mast_Proxy.Get_chara_mast_VOd_From_cos_id(m_CostumeIdList[plus_cost_index]);
            chara_id = m_CostumeIdList[plus_cost_index];
        }
        else
        {
            chara_mast = chara_mast_Proxy.m_chara_mast_VOs.elements[itemIndex];
            chara_id = chara_mast.chara_id;
        }

        // Looks up by chara_mast.chara_id, so costume rows show the base character's level and
        // rank; null leaves "--".
        CharaVO chara = SVO.chara_list.GetCharaVOByCharaId(chara_mast.chara_id);

        string level = "--", rank = "--";

        // Reuses one StringBuilder across rows; setting Length = 0 clears it.
        m_StringBuilder.Length = 0;
        if (chara != null)
        {
            level = chara.level.ToString();
            rank = chara.chara_rank.ToString();
        }

        m_StringBuilder.Append(chara_id);
        m_StringBuilder.Append("\n");
        m_StringBuilder.Append(chara_mast.chara_name);
        m_StringBuilder.Append(": LV");
        m_StringBuilder.Append(level);
        m_StringBuilder.Append("/ Rank ");
        m_StringBuilder.Append(rank);

        obj.SetActive(true);
        obj.name = chara_id;
        obj.GetComponentInChildren<Text>().text = m_StringBuilder.ToString();

        Button btn = obj.GetComponentInChildren<Button>();
        // Recycled rows drop their old listener, and the lambda captures this row's chara_id for
        // the callback.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            m_CallbackContent(chara_id);
        });
    }
}
