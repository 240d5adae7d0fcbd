/*
 * Standard dialog presenting one obtained reward. Init borrows one pooled item icon under the icon
 * parent. CreateRewardItem fills that icon and the name text from the reward type and master data,
 * hides the tap guide and shows it again 2.5 seconds later. AllDestroyGameObjectAndCtrl returns
 * the icon to the pool. A flash image spins every frame, and IsLoaded reports whether the icon's
 * initialize callback has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class NewItemDialogCtrl : StandardDialogCtrl
{
    #region  SerializeField
    [SerializeField]
    protected Transform m_FlashImage = null;
    [SerializeField]
    private Text m_ItemName = null;

    [SerializeField]
    private GameObject m_TapGuideImage = null;

    [SerializeField]
    private Transform m_ParentItemIconController = null;
    #endregion // SerializeField

    #region Variable
    /// <summary>
    /// Set true by the callback that CreateRewardItem passes to the icon's Initialize.
    /// </summary>
    private bool m_IsLoadComplete = false;

    private cItemIconController m_ItemIconController = null;
    #endregion // Variable

    public override void AllDestroyGameObjectAndCtrl()
    {
        base.AllDestroyGameObjectAndCtrl();

        if (m_ItemIconController != null)
        {
            SA.m_ItemIconPoolCtrl.Return(m_ItemIconController);
        }
    }

    public override void Init(Action a_DecisionCallBack = null, Action a_CancellCallBack = null, bool a_OpenByStart = true)
    {
        base.Init(a_DecisionCallBack, a_CancellCallBack, a_OpenByStart);

        // Only one icon is requested, so a repeated Init reuses it.
        if (m_ItemIconController == null)
        {
            m_ItemIconController = SA.m_ItemIconPoolCtrl.Request(m_ParentItemIconController);
        }
    }

    /// <summary>
    /// Needs Init first, because the pooled icon controller is only requested there. Type codes
    /// are: chara 0; accessory 1 for "skl" and otherwise 2; item 3, or 4 for "gft" and 7 for "gch";
    /// coins 8; soul 7. Unlisted reward types keep 0 and leave the name text unchanged.
    /// </summary>
    public virtual void CreateRewardItem(RewardBase a_Reward)
    {
        int type = 0;
        Element element = Element.NON;
        RarityType rarity = RarityType.NON;

        CharacterType characterTag = CharacterType.UNDEFINED;

        switch (a_Reward.reward_type)
        {
            case "chara":
                chara_mast_VO chara_vo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(a_Reward.m_RewardId);
                if (chara_vo != null)
                {
                    // A character's rarity stays NON; only its element comes from the master.
                    element = (Element)(int)chara_vo.element_type;
                    m_ItemName.text = chara_vo.chara_name;
                }
                type = 0;
                break;

            case "accessory":
                accessory_mast_VO accessory_vo = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(a_Reward.m_RewardId);
                // The accessory's rarity is read from the reward object, not from the master data.
                AccessoryRewardVO aL_AccessoryReward = a_Reward as AccessoryRewardVO;
                if (accessory_vo != null)
                {
                    rarity = aL_AccessoryReward.m_Rarity;
                    element = (Element)(int)accessory_vo.element_type;
                }
                if(aL_AccessoryReward != null && accessory_vo != null)
                {
                    m_ItemName.text = accessory_vo.accessory_name;              //アクセサリネーム
                }
                if (accessory_vo != null && accessory_vo.accessory_type == "skl")      //アクセサリータイプ設定
                {
                    type = 1;
                }
                else
                {
                    // Type 2 is also used when the accessory master entry is not found.
                    type = 2;
                }
                break;

            case "item":
                type = 3;
                item_mast_VO item_vo = item_mast_Proxy.GetItemMasterFromID(a_Reward.m_RewardId);
                if (item_vo != null)
                {
                    rarity = (RarityType)(int)item_vo.rarity;
                    element = (Element)(int)item_vo.element_type;

                    m_ItemName.text = item_vo.name;

                    if (item_vo.item_type == "gft")
                    {
                        type = 4;
                    }
                    else if(item_vo.item_type == "gch")
                    {
                        type = 7;
                    }
                }

                break;

            case "gold_coin":
            case "silver_coin":
            case "copper_coin":
                type = 8;
                // Coins and souls have no master lookup, so their name comes from the reward
                // title.
                m_ItemName.text = a_Reward.m_RewardTitle;
                break;
            
            case "soul":
                type = 7;
                m_ItemName.text = a_Reward.m_RewardTitle;
                break;
        }

        m_ItemIconController.Initialize(type, a_Reward.m_RewardId, () => { m_IsLoadComplete = true; }, rarity, element, characterTag, CharacterStatusType.None, string.Empty, "normal");

        if (m_TapGuideImage != null)
        {
            m_TapGuideImage.SetActive(false);
        }

        // EnableTap is invoked by name. The tap guide therefore appears 2.5 seconds after the
        // reward is set, regardless of whether the icon has loaded.
        Invoke("EnableTap", 2.5f);
    }

    public bool IsLoaded()
    {
        return m_IsLoadComplete;
    }

    protected override void Update()
    {
        // Turns 1 degree about the z axis per frame, so the spin speed follows the frame rate.
        m_FlashImage.Rotate(Vector3.forward, 1.0f);

        base.Update();
    }

    private void EnableTap()
    {
        if (m_TapGuideImage == null) { return; }

        m_TapGuideImage.SetActive(true);
    }
}
