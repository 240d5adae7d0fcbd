using UnityEngine;

/// <summary>
/// ガチャを引いた際に必要な情報をまとめたクラス
/// </summary>
public class GachaSpinStruct
{
    /// <summary>
    /// ガチャのグループ
    /// </summary>
    public string gacha_control_id;

    /// <summary>
    /// ステップ番号
    /// </summary>
    public string step_no;

    /// <summary>
    /// ガチャを引いた回数
    /// </summary>
    public uint times;

    /// <summary>
    /// 消費通貨
    /// </summary>
    public string currency;

    /// <summary>
    /// 使用するガチャ券
    /// </summary>
    public string item_id;

    /// <summary>
    /// 単発ガチャか
    /// </summary>
    public bool is_one_spin;

    /// <summary>
    /// ガチャの割引か
    /// </summary>
    public bool is_discount;

    /// <summary>
    /// 確定ガチャか
    /// </summary>
    public bool is_fixed;


    /// <summary>
    /// This class only holds the values passed in. The fields are public and stay writable after
    /// construction.
    /// </summary>
    public GachaSpinStruct(string a_gacha_control_id, string a_step_no, uint a_times, 
                           string a_currency, string a_item_id, bool a_is_one_spin, 
                           bool a_is_discount, bool a_is_fixed)
    {
        gacha_control_id = a_gacha_control_id;
        step_no = a_step_no;
        times = a_times;
        currency = a_currency;
        item_id = a_item_id;
        is_one_spin = a_is_one_spin;
        is_discount = a_is_discount;
        is_fixed = a_is_fixed;
    }
}
