/*
 * Shows one reward row in the reward info dialog: a name, a localized count and a pooled item icon
 * at half scale. A row is filled either from a RewardBase plus a count string, or from a
 * colon-separated reward string whose first field is a type letter and whose last field is the
 * count. Both paths read rarity, element and character type from master data, pick an icon type
 * index, and reuse one icon taken from the shared pool on first use. OnDestroy restores the icon's
 * scale and hands it back to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class cDailyMissionRewardInfoContentCtrl : MonoBehaviour
{
    // アイコン画像サイズ
    private const float ICON_SCALE = 0.5f;

    [SerializeField]
    [Header("アイコンの親オブジェクト")]
    private Transform m_PoolIconParentTransform;

    [SerializeField]
    [Header("アイテム名")]
    private Text m_NameText;

    [SerializeField]
    [Header("個数")]
    private Text m_CountText;

    // アイテム画像
    private cItemIconController m_PoolIconCtrl;

    /// <summary>
    /// Logs malformed reward strings passed to the string-based Set.
    /// </summary>
    BaseDebug m_BaseDebug = new BaseDebug();

    /// <summary>
    /// アイテムのセット
    /// </summary>
    public void Set(RewardBase rewardBase, string count)
    {
        // count is not parsed. It is placed as text into the count format for the reward type.
        string argId = rewardBase.m_RewardId;

        uint rarity = 10;
        uint elementType = 0;
        CharacterType charaType = CharacterType.UNDEFINED;

        // Index 3 and rarity 10 remain when the reward type matches no branch. In that case the
        // name and count texts keep their previous values.
        int itemIconTypeIndex = 3;

        // キャラ
        if (rewardBase.m_RewardType == RewardType.CHARA)
        {
            chara_mast_VO charaVO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(argId);
            rarity = charaVO.rarity;
            elementType = charaVO.element_type;
            charaType = chara_sort_mast_Proxy.GetMainTypeFromCharaType(charaVO.chara_type);

            itemIconTypeIndex = 0;

            m_NameText.text = charaVO.chara_name;
            // Character rewards use the character count format; accessories and items use the item
            // count format.
            m_CountText.text = string.Format(text_mast_Proxy.Get_string("CHARA_TITLE_COUNT"), count);
        }
        // ユニオンアイテム
        else if (rewardBase.m_RewardType == RewardType.ACCESSORY)
        {
            accessory_mast_VO accessoryVO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(argId);
            rarity = accessoryVO.rarity;
            elementType = accessoryVO.element_type;
            // スキルスロットならスキルスロットに設定
            if (accessoryVO.accessory_type == "skl")
            {
                itemIconTypeIndex = 1;
            }
            else
            {
                itemIconTypeIndex = 2;
                charaType = (CharacterType)accessoryVO.chara_type_group;
            }
            m_NameText.text = accessoryVO.accessory_name;
            m_CountText.text = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), count);
        }
        // その他のアイテム全般
        else if (rewardBase.m_RewardType == RewardType.ITEM)
        {
            item_mast_VO itemVO = item_mast_Proxy.GetItemMasterFromID(argId);
            rarity = itemVO.rarity;
            elementType = itemVO.element_type;

            if (itemVO.icon_type == OutGameConst.item_icon_costume)
            {
                itemIconTypeIndex = 5;
            }
            else if (itemVO.icon_type == OutGameConst.item_icon_bg)
            {
                itemIconTypeIndex = 6;
            }
            else if (itemVO.icon_type == OutGameConst.item_icon_gift)
            {
                itemIconTypeIndex = 4;
            }
            else if (itemVO.icon_type == OutGameConst.item_icon_consume)
            {
                itemIconTypeIndex = 7;
            }
            else
            {
                itemIconTypeIndex = 3;
            }

            m_NameText.text = itemVO.name;
            m_CountText.text = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), count);
        }
        // コイン
        else if (rewardBase.m_RewardType == RewardType.GOLD_COIN
              || rewardBase.m_RewardType == RewardType.SILVER_COIN
              || rewardBase.m_RewardType == RewardType.COPPER_COIN)
        {
            //機能そのままつかう
            argId = rewardBase.reward_type;
            // Coins pass reward_type as the id with shared index 8 and take their name from the
            // currency name key. Copper and gold counts use an inline format, while silver uses
            // the localized item count format.
            itemIconTypeIndex = 8;

            switch (rewardBase.m_RewardType)
            {
                case RewardType.COPPER_COIN:
                    m_NameText.text = text_mast_Proxy.Get_string("CURRENCY_COPPER_NAME");
                    m_CountText.text = string.Format("{0}枚", count);
                    break;
                case RewardType.SILVER_COIN:
                    m_NameText.text = text_mast_Proxy.Get_string("CURRENCY_SILVER_NAME");
                    m_CountText.text = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), count);
                    break;
                case RewardType.GOLD_COIN:
                    m_NameText.text = text_mast_Proxy.Get_string("CURRENCY_GOLD_NAME");
                    m_CountText.text = string.Format("{0}枚", count);
                    break;
            }
        }

        // The icon is requested once and then reused. Initialize and the half scale are reapplied
        // on every call, so a row can be refilled without returning its icon.
        if (m_PoolIconCtrl == null)
        {
            m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);
        }

        m_PoolIconCtrl.Initialize(itemIconTypeIndex, argId, null, (RarityType)rarity, (Element)elementType, charaType, CharacterStatusType.None, string.Empty, "normal", false);
        m_PoolIconCtrl.transform.SetLocalScale(ICON_SCALE, ICON_SCALE, ICON_SCALE);
    }

    /// <summary>
    /// セットメソッド
    /// </summary>
    public void Set(string itemInfo)
    {
        // Expected layouts are 'type:count' for coins and 'type:id:count' for other rewards. For
        // example, 'I:1001:3' gives type I, id 1001 and count 3, and 'G:500' gives a gold coin row
        // with count 500. A string without a colon is logged and the row is left unchanged.
        string[] split = itemInfo.Split(':');
        if (split == null || split.Length <= 1)
        {
            m_BaseDebug.LogErrorFormat("itemInfoが異常値です {0}", itemInfo);
            return;
        }

        string iconType = split[0];
        // The count is always the last field. For coins, split[1] is therefore the count itself,
        // and no id field is read.
        string itemCount = split[split.Length - 1];
        int iconTypeIndex = 0;
        string itemID = string.Empty;

        uint rarity = 10;
        uint elementType = 0;
        CharacterType charaType = CharacterType.UNDEFINED;

        // An unrecognized type letter matches no case. It leaves index 0, an empty id and the
        // previous name and count texts.
        switch(iconType)
        {
            // Coin ids come from OutGameConst. Gold and copper counts use the coin unit format;
            // silver uses the item count format.
            case "G":
                iconTypeIndex = 8;
                itemID = OutGameConst.gold_coin;
                m_NameText.text = text_mast_Proxy.Get_string("CURRENCY_GOLD_NAME");
                m_CountText.text = string.Format(text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_INFO_DIALOG_COIN_UNIT"), itemCount);
                break;
            case "S":
                iconTypeIndex = 8;
                itemID = OutGameConst.silver_coin;
                m_NameText.text = text_mast_Proxy.Get_string("CURRENCY_SILVER_NAME");
                m_CountText.text = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), itemCount);
                break;
            case "C":
                iconTypeIndex = 8;
                itemID = OutGameConst.copper_coin;
                m_NameText.text = text_mast_Proxy.Get_string("CURRENCY_COPPER_NAME");
                m_CountText.text = string.Format(text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_INFO_DIALOG_COIN_UNIT"), itemCount);
                break;
            case "H":
                itemID = split[1];
                chara_mast_VO charaVO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(itemID);
                rarity = charaVO.rarity;
                elementType = charaVO.element_type;
                charaType = chara_sort_mast_Proxy.GetMainTypeFromCharaType(charaVO.chara_type);
                iconTypeIndex = 0;

                m_NameText.text = charaVO.chara_name;
                m_CountText.text = string.Format(text_mast_Proxy.Get_string("CHARA_TITLE_COUNT"), itemCount);
                break;
            case "A":
                itemID = split[1];
                accessory_mast_VO accessoryVO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(itemID);
                rarity = accessoryVO.rarity;
                elementType = accessoryVO.element_type;
                // スキルスロットならスキルスロットに設定
                if (accessoryVO.accessory_type == "skl")
                {
                    iconTypeIndex = 1;
                }
                else
                {
                    iconTypeIndex = 2;
                    charaType = (CharacterType)accessoryVO.chara_type_group;
                }
                m_NameText.text = accessoryVO.accessory_name;
                m_CountText.text = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), itemCount);
                break;
            case "I":
                itemID = split[1];
                item_mast_VO itemVO = item_mast_Proxy.GetItemMasterFromID(itemID);
                rarity = itemVO.rarity;
                elementType = itemVO.element_type;

                if (itemVO.icon_type == OutGameConst.item_icon_costume)
                {
                    iconTypeIndex = 5;
                }
                else if (itemVO.icon_type == OutGameConst.item_icon_bg)
                {
                    iconTypeIndex = 6;
                }
                else if (itemVO.icon_type == OutGameConst.item_icon_gift)
                {
                    iconTypeIndex = 4;
                }
                else if (itemVO.icon_type == OutGameConst.item_icon_consume)
                {
                    iconTypeIndex = 7;
                }
                else
                {
                    iconTypeIndex = 3;
                }

                m_NameText.text = itemVO.name;
                m_CountText.text = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), itemCount);
                break;
        }

        if (m_PoolIconCtrl == null)
        {
            m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);
        }

        m_PoolIconCtrl.Initialize(iconTypeIndex, itemID, null, (RarityType)rarity, (Element)elementType, charaType, CharacterStatusType.None, string.Empty, "normal", false);
        m_PoolIconCtrl.transform.SetLocalScale(ICON_SCALE, ICON_SCALE, ICON_SCALE);
    }

    /// <summary>
    /// Scale is reset to 1 before the icon goes back, so the next pool user starts unscaled. If the
    /// pool no longer exists, the icon reference is kept and nothing is returned.
    /// </summary>
    private void OnDestroy()
    {
        // プールに入れる
        if (m_PoolIconCtrl != null)
        {
            m_PoolIconCtrl.transform.SetLocalScale(1f, 1f, 1f);

            if (SA.m_ItemIconPoolCtrl != null)
            {
                SA.m_ItemIconPoolCtrl.Return(m_PoolIconCtrl);
                m_PoolIconCtrl = null;
            }
        }
    }
}
