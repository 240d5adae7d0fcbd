using UnityEngine;

/// <summary>
/// ガチャ演出　リザルトのアイコン表示を生成するためのデータをまとめた構造体
/// </summary>
public class GachaRenditionResultIconStruct
{
    /// <summary>
    /// 報酬データ
    /// </summary>
    public RewardBase rewardBase;

    /// <summary>
    /// 報酬種別
    /// </summary>
    public RewardType rewardType;

    /// <summary>
    /// 取得種類
    /// </summary>
    public GetType getType;

    /// <summary>
    /// キャラアイコン用の簡易システムコントローラ
    /// </summary>
    public GachaRenditionResultCharaIconCtrl charaIcon;

    /// <summary>
    /// The reward type is copied from the reward at construction, so a_rewardBase must not be null.
    /// Later changes to m_RewardType on that reward are not seen through rewardType.
    /// </summary>
    public GachaRenditionResultIconStruct(RewardBase a_rewardBase, GetType a_getType, GachaRenditionResultCharaIconCtrl a_charaIcon = null)
    {
        rewardBase = a_rewardBase;
        rewardType = a_rewardBase.m_RewardType;
        // charaIcon defaults to null, so only callers that show a character icon need to pass one.
        getType = a_getType;
        charaIcon = a_charaIcon;
    }

    /// <summary>
    /// リザルトアイコン用取得種類
    /// </summary>
    public enum GetType
    {
        /// <summary>
        /// 処理なし
        /// </summary>
        NONE,

        /// <summary>
        /// 新規
        /// </summary>
        NEW,

        /// <summary>
        /// ランクアップ
        /// </summary>
        RANKUP,

        /// <summary>
        /// 限界突破
        /// </summary>
        SOUL
    }
}
