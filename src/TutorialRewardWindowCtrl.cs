/*
 * Shows one tutorial reward. Init hides the window, writes a caption from a master-text format
 * with the reward's name and count, and sets up an icon taken from the shared pool. OpenRq shows
 * the window, fires Open and plays a sound; IsOpen and IsClose poll animator layer 0 so callers
 * can wait. The pooled icon is reused across Init calls and given back on destruction.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialRewardWindowCtrl : MonoBehaviour
{
  [SerializeField]
  private Animator m_Animator;
  [SerializeField]
  private CustomAlphaText m_CustomText;
  [SerializeField]
  private Text m_DescriptionText;
  [SerializeField]
  private Transform m_PoolIconParentTransform;
  private cItemIconController m_PoolIconCtrl;

  private void OnDestroy()
  {
    if (!(this.m_PoolIconCtrl != null))
      return;
    // Returning the icon lets the pool reuse it, and the field is then cleared.
    SA.m_ItemIconPoolCtrl.Return(this.m_PoolIconCtrl);
    this.m_PoolIconCtrl = null;
  }

  public void Init(RewardBase reward)
  {
    this.SetActive(false);
    string rewardId = reward.m_RewardId;
    string rewardType = reward.reward_type;
    string itemName = this.GetItemName(rewardId, rewardType);
    // The count defaults to 1 when absent, and a stored 0 also shows as 1.
    int count = 1;
    if (reward.m_RewardCount.HasValue)
      count = reward.m_RewardCount.Value;
    if (count == 0)
      count = 1;
    this.SetText(itemName, count);
    this.SetIcon(rewardId, rewardType);
  }

  public void SetActive(bool active)
  {
    this.gameObject.SetActive(active);
  }

  public void OpenRq()
  {
    // Init leaves the window inactive, so OpenRq is what makes it visible again.
    this.SetActive(true);
    this.m_Animator.SetTrigger("Open");
    SA.m_SoundManagerCtrl.PlayCommonSE(5);
  }

  public bool IsOpen()
  {
    // True only after the transition ends with OpenLoop current; IsClose works the same way with
    // CloseLoop.
    if (this.m_Animator.IsInTransition(0))
      return false;
    if (this.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
      return true;
    return false;
  }

  public void CloseRq()
  {
    this.m_Animator.SetTrigger("Close");
  }

  public bool IsClose()
  {
    if (this.m_Animator.IsInTransition(0))
      return false;
    if (this.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
      return true;
    return false;
  }

  private void SetText(string itemName, int count)
  {
    // The item name is format argument 0 and the count is argument 1.
    this.m_CustomText.SetText(string.Format(text_mast_Proxy.Get_string("TUTORIAL_REWARD_ITEM_FORMAT"), itemName, count));
    this.m_DescriptionText.text = text_mast_Proxy.Get_string("TUTORIAL_REWARD_MESSAGE");
  }

  private void SetIcon(string rewardid, string rewardtype)
  {
    // Fallback icon type passed to Initialize when no branch below overrides it, as for an unknown
    // reward type.
    int type = 3;
    if (rewardtype == OutGameConst.gold_coin || rewardtype == OutGameConst.silver_coin || rewardtype == OutGameConst.copper_coin)
    {
      // Coins use their reward type as the icon id, so the coin kind picks the icon rather than
      // rewardId.
      rewardid = rewardtype;
      type = 8;
    }
    // These defaults stay for coins and unknown types. The chara, accessory and item rows
    // overwrite rarity; only chara and accessory set element.
    uint rarity = 10;
    uint element = 0;
    CharacterType characterType = CharacterType.UNDEFINED;
    if (rewardtype == OutGameConst.rewardtype_chara)
    {
      chara_mast_VO charaMastVo = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(rewardid);
      rarity = charaMastVo.rarity;
      element = charaMastVo.element_type;
      characterType = chara_sort_mast_Proxy.GetMainTypeFromCharaType(charaMastVo.chara_type);
      type = 0;
    }
    else if (rewardtype == OutGameConst.rewardtype_accessory)
    {
      accessory_mast_VO accessoryMastVo = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(rewardid);
      rarity = accessoryMastVo.rarity;
      element = accessoryMastVo.element_type;
      // Accessory type "skl" gives icon type 1; every other accessory gives 2.
      if (accessoryMastVo.accessory_type == "skl")
        type = 1;
      else
        type = 2;
    }
    else if (rewardtype == OutGameConst.rewardtype_item)
    {
      item_mast_VO itemMasterFromId = item_mast_Proxy.GetItemMasterFromID(rewardid);
      rarity = itemMasterFromId.rarity;
      // An icon_type that matches none of the four constants keeps the fallback type.
      if (itemMasterFromId.icon_type == OutGameConst.item_icon_costume)
        type = 5;
      else if (itemMasterFromId.icon_type == OutGameConst.item_icon_bg)
        type = 6;
      else if (itemMasterFromId.icon_type == OutGameConst.item_icon_gift)
        type = 4;
      else if (itemMasterFromId.icon_type == OutGameConst.item_icon_consume)
        type = 7;
    }
    // The first Init requests an icon from the pool, and later calls reinitialize that icon. If
    // the pool gives null, no icon is set up.
    if (this.m_PoolIconCtrl == null)
    {
      this.m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(this.m_PoolIconParentTransform);
      if (this.m_PoolIconCtrl != null)
      {
        this.m_PoolIconCtrl.Initialize(type, rewardid, () => this.SwitchItemIconActive(true), (RarityType) rarity, (Element) element, characterType, CharacterStatusType.None, string.Empty, "normal", false);
      }
    }
    else
    {
      this.m_PoolIconCtrl.Initialize(type, rewardid, () => this.SwitchItemIconActive(true), (RarityType) rarity, (Element) element, characterType, CharacterStatusType.None, string.Empty, "normal", false);
    }
  }

  private string GetItemName(string rewardid, string rewardtype)
  {
    if (rewardtype == OutGameConst.gold_coin)
      return text_mast_Proxy.Get_string("CURRENCY_GOLD_NAME");
    if (rewardtype == OutGameConst.silver_coin)
      return text_mast_Proxy.Get_string("CURRENCY_SILVER_NAME");
    if (rewardtype == OutGameConst.copper_coin)
      return text_mast_Proxy.Get_string("CURRENCY_COPPER_NAME");
    if (rewardtype == OutGameConst.rewardtype_chara)
    {
      chara_mast_VO charaMastVoFromCharaId = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(rewardid);
      return charaMastVoFromCharaId.chara_name;
    }
    if (rewardtype == OutGameConst.rewardtype_accessory)
    {
      accessory_mast_VO fromAccessoryId = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(rewardid);
      return fromAccessoryId.accessory_name;
    }
    // Any reward type not matched above gets an empty name.
    if (!(rewardtype == OutGameConst.rewardtype_item))
      return string.Empty;
    item_mast_VO itemMasterFromId = item_mast_Proxy.GetItemMasterFromID(rewardid);
    return itemMasterFromId.name;
  }

  private void SwitchItemIconActive(bool active)
  {
    // If no icon is held, one is requested first; a null from the pool would then throw on the
    // next line.
    if (this.m_PoolIconCtrl == null)
      this.m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(this.m_PoolIconParentTransform);
    this.m_PoolIconCtrl.SwitchItemIconActive(active);
  }
}
