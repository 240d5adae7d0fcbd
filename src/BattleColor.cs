/*
 * Loads per-character color rows and returns the one that applies to a color id at a given time,
 * filtering and ranking character ids with the same scan the other battle tables use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// 個々の色指定箇所の振る舞い
/// </summary>
public class BattleColorData
{
    public Color Color;

    private color_VO color_VO;

    /// <summary>
    /// Keeps the row and builds Color once; Id, EndTime, FadeTime and TargetAnim are read from the
    /// row on every access.
    /// </summary>
    public BattleColorData(color_VO color_VO)
    {
        this.color_VO = color_VO;
        Color = new Color(color_VO.r, color_VO.g, color_VO.b, color_VO.a);
    }

    public int Id
    {
        get
        {
            return this.color_VO.id;
        }
    }

    public float EndTime
    {
        get
        {
            return this.color_VO.end_time;
        }
    }
    public float FadeTime
    {
        get
        {
            return this.color_VO.fade_time;
        }
    }

    public int TargetAnim
    {
        get
        {
            return this.color_VO.target_anim;
        }
    }
}
public class BattleColor
{
    private List<BattleColorData> Datas;

    public void Load(string[] character_ids)
    {
        color_VOs color_VOs = color_Proxy.Get_color_VOs();
        // Logs and leaves an empty list when the table is missing.
        if (color_VOs == null)
        {
            BaseDebug basedebug = new BaseDebug();
            basedebug.LogError("BattleColorの読み込みに失敗しました。");
            Datas = new List<BattleColorData>();
            return;
        }
        Datas = new List<BattleColorData>();
        int indexNo = -1;
        for (int i = 0; i < color_VOs.elements.Count; i++)
        {
            color_VO color_VO = color_VOs.elements[i];
            indexNo++;

            // 今回参照するモーションのデータか確認
            int attackIndex = System.Array.IndexOf(character_ids, color_VO.chara_id);
            if ( attackIndex < 0)
            {
                continue;
            }
            // 複数あったら優先度が高い方 
            bool Contain = false;
            // Only later rows are compared, so a row is dropped only when a later row with the
            // same id belongs to a character earlier in character_ids.
            for (int j = indexNo + 1; j < color_VOs.elements.Count; j++)
            {
                var containAttackData = color_VOs.elements[j];
                if (containAttackData.id != color_VO.id)
                {
                    continue;
                }
                int containAttackIndex = System.Array.IndexOf(character_ids, containAttackData.chara_id);
                if ( containAttackIndex < 0 )
                {
                    continue;
                }
                if ( containAttackIndex < attackIndex)
                {
                    Contain = true;
                    break;
                }
            }
            if (Contain)
            {
                continue;
            }
            BattleColorData newData = new BattleColorData(color_VO);
            Datas.Add(newData);
        }
    }
    /// <summary>
    /// Returns the first row of id in load order that is endless (EndTime -1) or has time &lt;=
    /// EndTime, so table order decides between overlapping rows; null if none.
    /// </summary>
    public BattleColorData Get(int id, float time)
    {
        for (int i = 0; i < Datas.Count; ++i)
        {
            BattleColorData data = Datas[i];
            if (data.Id == id)
            {
                if (data.EndTime == -1 || time <= data.EndTime)
                {
                    return data;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 全色データの取得
    /// </summary>
    /// <returns></returns>
    public List<BattleColorData> GetAll()
    {
        // Returns the internal list itself, not a copy; it is empty after a failed load and null
        // before Load.
        return Datas;
    }
}
