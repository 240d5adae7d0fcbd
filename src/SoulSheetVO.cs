/*
 * Describes one soul sheet of a character: its id, the rank, level and soul points needed to open
 * it, whether it is open, its completion reward, and its per-entry releases as nested SoulRelease
 * objects. The data is set from outside, and soul_release stays null until it is assigned.
 * GetClientMaster then loads the matching sheet master record.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoulSheetVO {

    public SoulSheetVO() { }

    public class SoulRelease{
        public SoulRelease() { }
        /**レシートID*/
        public string soul_id { get; set; }
        /**レシートタイプ (string型 スキルまたはステータス)*/
        public string soul_type { get; set; }
        /**開放ランク*/
        public int release_rank { get; set; }
        /**開放レベル*/
        public int release_level { get; set; }
        /**アイテム情報*/
        public string item_info { get; set; }
        /**該当ソウルガチャ情報*/
        public bool release { get; set; }
    }
    
    /**レシートID*/
    public int sheet_id { get; set; }
    /**開放ランク*/
    public int release_sheet_rank { get; set; }
    /**開放ランク必要ソウルポイント*/
    public int release_sheet_rank_soul_point { get; set; }
    /**開放レベル*/
    public int release_sheet_level { get; set; }
    /**開放レベル必要ソウルポイント*/
    public int release_sheet_level_soul_point { get; set; }
    /**該当ソウルシート開放状態*/
    public bool open { get; set; }
    /**コンプ報酬アイテムID*/	
    public string comp_item_id { get; set; }
    /**コンプ報酬タイプ*/	
    public int comp_item_type { get; set; }
    /**コンプ報酬数量*/	
    public int comp_item_count { get; set; }
    /**コンプ報酬アイテム名*/
    public string comp_item_name { get; set; }
    /**該当ソウルガチャ情報*/
    public List<SoulRelease> soul_release;

    /**マスタ情報*/
    public chara_soul_sheet_mast_VO m_chara_soul_sheet_mast_VO;

    /// <summary>
    /// Get the client master.
    /// </summary>
    public void GetClientMaster(string a_chara_id)
    {
        // Looks up the master by the given character id and this object's sheet_id, so sheet_id
        // must be set before the call; each call replaces m_chara_soul_sheet_mast_VO.
        m_chara_soul_sheet_mast_VO = chara_soul_sheet_mast_Proxy.Get_chara_soul_sheet_mast_VO(a_chara_id, sheet_id);
    }
}
