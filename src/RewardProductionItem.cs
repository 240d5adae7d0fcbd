/*
 * Displays one reward as a pooled item icon plus a stack of text lines. SetIcon borrows an icon
 * from the shared pool on first use and reuses it afterwards. CreateIcon picks the atlas, rarity,
 * element and character type from the reward type and master data. OnDestroy hands the icon back.
 * Text lines are filled in call order through SetText, and SetInactiveMessage blanks them and
 * rewinds to the first slot.
 */
using UnityEngine.UI;
using UnityEngine;

public class RewardProductionItem:BaseUI
{
    [SerializeField]
    private Text[] m_Messages;
    [SerializeField]
    private Transform m_Parent;

    private cItemIconController m_Icon;
    /// <summary>
    /// Index of the next text slot that SetText writes to. Only SetInactiveMessage resets it.
    /// </summary>
    private int m_SetCount = 0;

    private void OnDestroy()
    {
        // The pool may already be gone during teardown, so the icon is returned only when both
        // exist.
        if( m_Icon != null && SA.m_ItemIconPoolCtrl != null )
        {
            SA.m_ItemIconPoolCtrl.Return( m_Icon );
            m_Icon = null;
        }
    }

    public void SetInactiveMessage()
    {
        for( int i = 0; i < m_Messages.Length; i++ )
        {
            m_Messages[i].text = string.Empty;
        }

        m_SetCount = 0;
    }

    public void SetDisplay( bool isIcon )
    {
        m_Parent.gameObject.SetActive( isIcon );
    }

    public void SetIcon(RewardBase reward )
    {
        if( m_Icon == null )
        {
            m_Icon = SA.m_ItemIconPoolCtrl.Request( m_Parent );
        }

        int count = 0;

        // A reward without a count passes 0 here, and CreateIcon later shows that as 1.
        if ( reward.m_RewardCount.HasValue )
        {
            count = reward.m_RewardCount.Value;
        }

        CreateIcon( reward.reward_type, reward.m_RewardId, count );
    }

    /// <summary>
    /// テキストを設定
    /// </summary>
    /// <param name="message">設定するテキスト(nullの場合は空文字を設定)</param>
    public void SetText(string message )
    {
        // Each call fills one slot and advances the cursor even for blank text, so the Nth call
        // always writes the Nth line.
        if ( message.IsNullOrNullStringOrEmpty() )
        {
            m_Messages[m_SetCount].text = string.Empty;
        }
        else
        {
            m_Messages[m_SetCount].text = message;
        }
        m_SetCount++;
    }

    /// <summary>
    /// Chooses the icon parameters by reward type. When the type matches none of the branches, the
    /// defaults are used unchanged: rarity 10, element 0, atlas 3 and an undefined character type.
    /// </summary>
    private void CreateIcon( string iRewardType,  string iRewardID, int count )
    {
        // アイコン化
        uint rarity = 10;
        uint element = 0;
        int atlas = 3;
        CharacterType charaOrder = CharacterType.UNDEFINED;

        if( iRewardType == OutGameConst.gold_coin || iRewardType == OutGameConst.silver_coin || iRewardType == OutGameConst.copper_coin )
        {
            // For coins, the reward type itself replaces the reward ID.
            iRewardID = iRewardType;

            // 通貨決定
            atlas = 8;
        }
        else
        {
            switch( iRewardType )
            {
                // キャラクターアイコンをセットする
                case "chara":
                    //キャラ
                    chara_mast_VO lCharacterVO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id( iRewardID );
                    rarity = lCharacterVO.rarity;
                    element = lCharacterVO.element_type;
                    atlas = 0;
                    charaOrder = chara_sort_mast_Proxy.GetMainTypeFromCharaType( lCharacterVO.chara_type );
                    break;
                case "accessory":
                    //アクセサリ
                    accessory_mast_VO lAccessryVO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id( iRewardID );
                    rarity = lAccessryVO.rarity;
                    element = lAccessryVO.element_type;

                    // Accessories of type skl use atlas 1, and every other accessory type uses
                    // atlas 2.
                    if( lAccessryVO.accessory_type == "skl" )
                    {
                        atlas = 1;
                    }
                    else
                    {
                        atlas = 2;
                    }
                    break;
                case "item":
                    //プレゼントアイテム
                    item_mast_VO lItemVO = item_mast_Proxy.GetItemMasterFromID( iRewardID );

                    rarity = lItemVO.rarity;
                    element = lItemVO.element_type;

                    // An icon_type outside these five keeps the default atlas 3.
                    switch( lItemVO.icon_type )
                    {
                        case "gft":
                            atlas = 4;
                            break;
                        case "oth":
                            atlas = 3;
                            break;
                        case "bg":
                            atlas = 6;
                            break;
                        case "cos":
                            atlas = 5;
                            break;
                        case "con":
                            atlas = 7;
                            break;
                    }
                    break;
            }
        }

        // The uint rarity and element are cast straight to their enums.
        m_Icon.Initialize( atlas, iRewardID, rarity: (RarityType)rarity, element: (Element)element, charaType: charaOrder );

        // Zero is raised to 1, so a reward with no count displays a quantity of 1.
        if ( count == 0 ) count = 1;
        m_Icon.SetItemCount( count );
    }
}
