/*
 * Fills a reward dialog for a daily mission. It picks one of three localized messages from the
 * 'present' flags of the reward list, then sets up one pooled item icon for the given reward.
 * Awake loads the messages into a lookup keyed by RewardTextType and shows the item message by
 * default. SetMissionRewardItem chooses the key and takes the icon type, rarity, element and
 * character type from master data. It takes the icon from the shared pool on the first call and
 * reinitializes that same icon on later calls.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class cDailyMissionRewardDialogCtrl : StandardDialogCtrl
{
    /// <summary>
    /// Keys for the message lookup: ITEM when every reward's 'present' flag is true, COIN when
    /// every flag is false, MIX when the flags differ.
    /// </summary>
    public enum RewardTextType
    {
        ITEM = 0,
        COIN,
        MIX
    };

    // アイコンの親オブジェクト
    [SerializeField]
    private Transform m_PoolIconParentTransform;

    // アイテムアイコンコントローラー
    private cItemIconController m_PoolIconCtrl;


    // ダイアログメッセージ
    [SerializeField]
    private Text m_DialogMessage;

    // グレー背景
    [SerializeField]
    private RectTransform m_ModalBGRectTransform;

    // タイプに沿った文言情報
    private Dictionary<RewardTextType, string> m_RewardTextList = new Dictionary<RewardTextType, string>();


    protected override void Awake()
    {
        base.Awake();

        // Messages are fetched only here. SetMissionRewardItem just indexes this dictionary, so
        // Awake must have run before it is called.
        m_RewardTextList.Add(RewardTextType.ITEM, text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_ITEM_DIALOG_MESSAGE"));
        m_RewardTextList.Add(RewardTextType.COIN, text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_COIN_DIALOG_MESSAGE"));
        m_RewardTextList.Add(RewardTextType.MIX, text_mast_Proxy.Get_string("DAILY_MISSION_REWARD_MIX_DIALOG_MESSAGE"));

        m_DialogMessage.text = m_RewardTextList[RewardTextType.ITEM];
    }

    // 報酬商品をセットするメソッド
    public void SetMissionRewardItem(RewardBase _dailyMissionRewardBase, List<Dictionary<string, object>> _rewardList)
    {
        // _rewardList must hold at least one entry, because the first 'present' flag is read
        // without checking the count.
        string argId = _dailyMissionRewardBase.m_RewardId;

        // Icon type index passed to the icon controller: 0 character, 1 skill-slot accessory, 2
        // other accessory, 3 general item, 4 gift, 5 costume, 6 background, 7 consumable, 8 coin.
        // 3 is the default and also remains when the reward type matches no branch.
        int itemIconTypeIndex = 3;
        RewardTextType rewardTextType = RewardTextType.ITEM;

        // 先頭のpresent情報を取得
        bool isPresent = DictionaryUtil.GetBool(_rewardList[0], "present");


        // 報酬リストの個数が2個以上なら
        if (_rewardList.Count > 1)
        {
            // 先頭の1個目を飛ばして比較をかける
            for (int i = 1; i < _rewardList.Count; i++)
            {
                // Each flag is compared with the one before it, and any change means both kinds
                // are present. Example: flags true, true, false break at i = 2 with MIX.
                bool temp = isPresent;
                isPresent = DictionaryUtil.GetBool(_rewardList[i], "present");

                // present情報に違いがあったら
                if (isPresent != temp)
                {
                    rewardTextType = RewardTextType.MIX;
                    break;
                }
            }
        }

        // Without a mix, isPresent holds the flag that every entry shares. Flags true, true select
        // ITEM; false, false select COIN; a single entry uses its own flag.
        if(rewardTextType != RewardTextType.MIX)
        {
            // 混在していない場合の処理
            if (isPresent)
            {
                rewardTextType = RewardTextType.ITEM;
            }
            else
            {
                rewardTextType = RewardTextType.COIN;
            }
        }

        // メッセージの更新
        m_DialogMessage.text = m_RewardTextList[rewardTextType];

        // Coin rewards and unrecognized reward types keep these defaults: rarity 10, element 0 and
        // an undefined character type.
        uint rarity = 10;
        uint elementType = 0;
        CharacterType charaType = CharacterType.UNDEFINED;

        // キャラ
        if (_dailyMissionRewardBase.m_RewardType == RewardType.CHARA)
        {
            chara_mast_VO charaVO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(argId);
            rarity = charaVO.rarity;
            elementType = charaVO.element_type;
            charaType = chara_sort_mast_Proxy.GetMainTypeFromCharaType(charaVO.chara_type);

            itemIconTypeIndex = 0;
        }
        // ユニオンアイテム
        else if (_dailyMissionRewardBase.m_RewardType == RewardType.ACCESSORY)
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
                // Only accessories that are not skill slots pass a character type group to the
                // icon.
                charaType = (CharacterType)accessoryVO.chara_type_group;
            }
        }
        // その他のアイテム全般
        else if (_dailyMissionRewardBase.m_RewardType == RewardType.ITEM)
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
            else if(itemVO.icon_type == OutGameConst.item_icon_gift)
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
        }
        // コイン
        else if (_dailyMissionRewardBase.m_RewardType == RewardType.GOLD_COIN
            || _dailyMissionRewardBase.m_RewardType == RewardType.SILVER_COIN
            || _dailyMissionRewardBase.m_RewardType == RewardType.COPPER_COIN)
        {
            //機能そのままつかう
            argId = _dailyMissionRewardBase.reward_type;
            // All three coin kinds share index 8, and the id passed to the icon becomes the
            // reward's reward_type value.
            itemIconTypeIndex = 8;
        }

        if (m_PoolIconCtrl == null)
        {
            // The icon is taken from the shared pool under m_PoolIconParentTransform only while
            // none is held. If the pool returns null, nothing is shown and the next call tries
            // again.
            m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);


            if (m_PoolIconCtrl != null)
            {
                m_PoolIconCtrl.Initialize(itemIconTypeIndex, argId, null, (RarityType)rarity, (Element)elementType, charaType, CharacterStatusType.None,string.Empty, "normal", false);
                // The count badge is hidden for a count of 0, shown with the value for any other
                // count, and left as it was when the count is null.
                if(_dailyMissionRewardBase.m_RewardCount != null)
                {
                    if(_dailyMissionRewardBase.m_RewardCount == 0 || _dailyMissionRewardBase.m_RewardCount == null)
                    {
                        m_PoolIconCtrl.SetActiveItemCountObject(false);
                    }
                    else
                    {
                        m_PoolIconCtrl.SetItemCount(_dailyMissionRewardBase.m_RewardCount.Value, false);
                    }
                }
            }
        }
        else
        {
            // Same setup as the first-call branch, applied to the icon already held.
            m_PoolIconCtrl.Initialize(itemIconTypeIndex, argId, null, (RarityType)rarity, (Element)elementType, charaType, CharacterStatusType.None,string.Empty, "normal", false);

            if (_dailyMissionRewardBase.m_RewardCount != null)
            {
                if (_dailyMissionRewardBase.m_RewardCount == 0 || _dailyMissionRewardBase.m_RewardCount == null)
                {
                    m_PoolIconCtrl.SetActiveItemCountObject(false);
                }
                else
                {
                    m_PoolIconCtrl.SetItemCount(_dailyMissionRewardBase.m_RewardCount.Value, false);
                }
            }
        }
    }



    // ダイアログ開く
    public override void Open()
    {
        base.Open();
    }

    // ダイアログ閉じる
    public override void Close()
    {
        base.Close();
    }
}
