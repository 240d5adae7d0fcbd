/*
 * Renders one event-point reward row: a pooled item icon, a title, an explanation showing the
 * required event points, and a received state. On its first call only, Init captures each listed
 * Image and Text color with a darkened copy and loads the format strings; every call then stores
 * the reward and runs SetInfo. SetInfo reads the first reward entry and takes the icon type, id,
 * rarity, element and title from master data by reward type. It requests or reuses the pooled
 * icon, then applies the received marker, the icon's disabled color and the darkened or original
 * colors. The pooled icon is kept across calls and returned to the pool in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// イベント報酬
/// </summary>
public class QuestEventRewardCtrl : MonoBehaviour
{
    [SerializeField] Transform m_PoolIconParentTransform;   //! アイコン表示親
    /// <summary>
    /// Requested from the shared pool on the first SetInfo that needs it and reinitialized on later
    /// calls; OnDestroy returns it.
    /// </summary>
    private cItemIconController m_PoolIconCtrl;             //! 親は自身じゃなくて固有のものまで
    [SerializeField] Text m_RewardTitleText;
    [SerializeField] Text m_RewardExplainText;

    [SerializeField] Image m_ReceivedRewardImage;           //! 受け取り済み表示

    bool m_Initialized;
    string m_TitleFormatString;
    string m_ExplainFormatString;

    /// <summary>
    /// Multiplies RGB for received rewards while leaving alpha untouched.
    /// </summary>
    [SerializeField] float m_ReceivedColorRate = 0.5f;      // 受け取り済み時のカラー係数
    [SerializeField] List<Image> m_ImageList = new List<Image>();  // カラー調整対象のイメージ
    [SerializeField] List<Text> m_TextList = new List<Text>();      // カラー調整対象のテキスト
    /// <summary>
    /// Index-matched to m_ImageList and filled once by InitColor; the three lists below follow the
    /// same pattern for their sources.
    /// </summary>
    List<Color> m_OriginalImageColors = new List<Color>();  // もともとのイメージカラー
    List<Color> m_ReceivedImageColors = new List<Color>();  // 受け取り済み時のイメージカラー
    List<Color> m_OriginalTextColors = new List<Color>();   // もともとのテキストカラー
    List<Color> m_ReceivedTextColors = new List<Color>();   // 受け取り済み時のテキストカラー

    private ScenarioEventPointRewardVO m_RewardVO = new ScenarioEventPointRewardVO();

    private void OnDestroy()
    {
        if(null != m_PoolIconCtrl && null != SA.m_ItemIconPoolCtrl)
        {
            SA.m_ItemIconPoolCtrl.Return(m_PoolIconCtrl);
            m_PoolIconCtrl = null;
        }
    }
    //! 初期化
    public void Init(ScenarioEventPointRewardVO vo )
    {
        // The guard captures colors before any darkening is applied; a later capture would record
        // already-darkened colors as the originals.
        if ( m_Initialized == false )
        {
            InitColor();
            m_TitleFormatString = text_mast_Proxy.Get_string( "QUEST_EVENT_REWARD_TITLE_FORMAT" );
            m_ExplainFormatString = text_mast_Proxy.Get_string( "QUEST_EVENT_REWARD_EXPLAIN_FORMAT" );
            m_Initialized = true;
        }

        // ここにいる時点で何かしら応答はもらってるので、nullパターンは考えない
        m_RewardVO = vo;
        // A null or empty reward list returns before SetInfo, leaving whatever the row showed
        // before.
        if ( m_RewardVO.reward == null || m_RewardVO.reward.Count == 0 ) { return; }

        SetInfo();
    }

    // 色初期設定
    void InitColor()
    {
        for ( int i = 0; i < m_ImageList.Count; i++ )
        {
            m_OriginalImageColors.Add( m_ImageList[i].color );
            m_ReceivedImageColors.Add( GetReceivedColor( m_ImageList[i].color ) );
        }
        for ( int i = 0; i < m_TextList.Count; i++ )
        {
            m_OriginalTextColors.Add( m_TextList[i].color );
            m_ReceivedTextColors.Add( GetReceivedColor( m_TextList[i].color ) );
        }
    }
    // 色取得
    Color GetReceivedColor( Color color )
    {
        // With a rate of 0.5, for example, (1, 0.8, 0.4, 1) becomes (0.5, 0.4, 0.2, 1).
        return new Color(
        color.r * m_ReceivedColorRate,
        color.g * m_ReceivedColorRate,
        color.b * m_ReceivedColorRate,
        color.a );
    }

    //! 情報設定
    void SetInfo()
    {
        // Only the first entry drives the icon and title; the other entries are counted only in
        // the accessory case.
        var reward = m_RewardVO.reward[0];

        int iconType = 0;
        var rewardId = string.Empty;
        // Coin rewards keep these default rarity and element values because their branches do not
        // set them.
        uint rarity = 10;
        uint elementType = 0;
        var explainStr = string.Empty;

        // A reward type not listed here leaves icon type 0 and an empty id.
        switch ( reward.m_RewardType )
        {
            case RewardType.GOLD_COIN:
                iconType = 8;
                rewardId = OutGameConst.gold_coin;
                explainStr = string.Format( m_TitleFormatString, text_mast_Proxy.Get_string( "CURRENCY_GOLD_NAME" ), reward.m_RewardCount );
                break;
            case RewardType.SILVER_COIN:
                iconType = 8;
                rewardId = OutGameConst.silver_coin;
                explainStr = string.Format(m_TitleFormatString, text_mast_Proxy.Get_string("CURRENCY_SILVER_NAME"), reward.m_RewardCount);
                break;
            case RewardType.COPPER_COIN:
                iconType = 8;
                rewardId = OutGameConst.copper_coin;
                explainStr = string.Format(m_TitleFormatString, text_mast_Proxy.Get_string("CURRENCY_COPPER_NAME"), reward.m_RewardCount);
                break;
            case RewardType.CHARA:
                rewardId = reward.m_RewardId;
                var chara = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(rewardId);
                rarity = chara.rarity;
                elementType = chara.element_type;
                iconType = 0;
                // Character rewards always show a count of 1.
                explainStr = string.Format(m_TitleFormatString, chara.chara_name, 1 );
                break;
            case RewardType.ACCESSORY:
                rewardId = reward.m_RewardId;
                var accessory = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(rewardId);
                rarity = accessory.rarity;
                elementType = accessory.element_type;
                // The accessory count is the number of entries in the reward list, not
                // m_RewardCount.
                explainStr = string.Format(m_TitleFormatString, accessory.accessory_name, m_RewardVO.reward.Count );
                // An accessory type of "skl" selects icon type 1; any other type selects 2.
                if (accessory.accessory_type == "skl")
                    iconType = 1;
                else
                    iconType = 2;
                
                break;
            case RewardType.ITEM:
                rewardId = reward.m_RewardId;
                var rewardItem = item_mast_Proxy.GetItemMasterFromID(rewardId);
                rarity = rewardItem.rarity;
                elementType = rewardItem.element_type;
                explainStr = string.Format(m_TitleFormatString, rewardItem.name, reward.m_RewardCount );
                // The item icon type is mapped by the icon_type categories; an unmatched category
                // falls back to 3.
                if(rewardItem.icon_type == OutGameConst.item_icon_costume)
                {
                    iconType = 5;
                }
                else if(rewardItem.icon_type == OutGameConst.item_icon_bg)
                {
                    iconType = 6;
                }
                else if(rewardItem.icon_type == OutGameConst.item_icon_gift)
                {
                    iconType = 4;
                }
                else if(rewardItem.icon_type == OutGameConst.item_icon_consume)
                {
                    iconType = 7;
                }
                else
                {
                    iconType = 3;
                }
                        break;
        }

        // プールから取得
        if(null == m_PoolIconCtrl)
        {
            m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);
            if(null != m_PoolIconCtrl)
            {
                m_PoolIconCtrl.Initialize(
                iconType, rewardId, null,
                (RarityType)rarity, (Element)elementType,
                CharacterType.UNDEFINED, CharacterStatusType.None, string.Empty, "normal", false );
                m_PoolIconCtrl.SetActiveItemCountObject(false);
            }
        }
        else
        {
            m_PoolIconCtrl.Initialize(
                iconType, rewardId, null,
                (RarityType)rarity, (Element)elementType,
                CharacterType.UNDEFINED, CharacterStatusType.None, string.Empty, "normal", false );
            m_PoolIconCtrl.SetActiveItemCountObject(false);
        }
        
        // テキスト設定
        m_RewardTitleText.text = explainStr;

        // The explanation is filled with the event points needed for this reward.
        m_RewardExplainText.text = string.Format( m_ExplainFormatString, m_RewardVO.event_point );

        // 受け取り済み表示
        m_ReceivedRewardImage.gameObject.SetActive( m_RewardVO.received );

        if(null != m_PoolIconCtrl) m_PoolIconCtrl.SetDisabledColor(m_RewardVO.received);

        // カラー調整
        for ( int i = 0; i < m_ImageList.Count; i++ )
        {
            // Reused rows are switched both ways, so a row that was received returns to its
            // original colors.
            m_ImageList[i].color = m_RewardVO.received ? m_ReceivedImageColors[i] : m_OriginalImageColors[i];
        }
        for ( int i = 0; i < m_TextList.Count; i++ )
        {
            m_TextList[i].color = m_RewardVO.received ? m_ReceivedTextColors[i] : m_OriginalTextColors[i];
        }
    }
}
