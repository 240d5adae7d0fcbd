/*
 * Builds, after the growth table loads, a dictionary from growth_id to that id's rows sorted by
 * level; GetGrowthTable returns the list for an id. mfIsLoadFinish turns true only when Setup has
 * finished building.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class growth_mast_Proxy
{

    private static growth_mast_VOs m_growth_mast_VOs = null;
    private static bool m_tIsLoadFinish = false;

    private static Dictionary<string, List<growth_mast_VO>> GrowthTableByID = new Dictionary<string, List<growth_mast_VO>>();

    public static void mfLoadAsync()
    {
        // Cleared before the load starts so a reload does not append rows to the lists from the
        // last load.
        GrowthTableByID.Clear();
        ResourceUtil.LoadExcelMasterAny<growth_mast_VOs>("growth_mast_VOs", (aValue) =>
        {
            m_growth_mast_VOs = aValue;
            Setup();
        });
    }

    public static bool mfIsLoadFinish()
    {
        return m_tIsLoadFinish;
    }

    public static void Make()
    {
        if (m_growth_mast_VOs == null)
        {
        }
    }

    private static void Setup()
    {
        // テーブルを作る。一気にやります！
        for (int i = 0; i < m_growth_mast_VOs.elements.Count; i++)
        {
            var vo = m_growth_mast_VOs.elements[i];
            List<growth_mast_VO> l_GrowthTable = null;
            if (!GrowthTableByID.TryGetValue(vo.growth_id,out l_GrowthTable))
            {
                l_GrowthTable = new List<growth_mast_VO>();
                GrowthTableByID[vo.growth_id] = l_GrowthTable;
            }
            // Contains compares references here, so only the same row object is skipped; two rows
            // with equal values are both kept.
            if (!l_GrowthTable.Contains(vo))
            {
                l_GrowthTable.Add(vo);
            }
        }

        // ソートしておこう
        foreach(var l_GrowthTable in GrowthTableByID.Values)
        {
            // Ascending by level: rows with levels 3, 1, 2 end up as 1, 2, 3.
            l_GrowthTable.Sort((a, b) => a.level - b.level);
        }

        m_tIsLoadFinish = true;
    }

    /// <summary>
    /// 引数の成長IDを基に、テーブルを取得する。
    /// 取得できない場合はnull
    /// </summary>
    /// <param name="growthId"></param>
    public static List<growth_mast_VO> GetGrowthTable(string growthId)
    {
        List<growth_mast_VO> l_GrowthTable = null;
        if (GrowthTableByID.TryGetValue(growthId, out l_GrowthTable))
        {
            // The cached list itself is returned, not a copy, so a caller that changes it changes
            // later results.
            return l_GrowthTable;
        }
        Debug.LogErrorFormat("成長ID[{0}]のテーブルが見つかりません", growthId);
        return null;
    }
}
