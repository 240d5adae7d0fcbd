/*
 * Builds and runs the dialog that lists the currencies usable for boost recovery. Init reads the
 * first gold shop entry whose category is "expboost" to get the silver cost, the gold cost and the
 * applied amount. It creates one BoostCurrencyItem for each nonzero cost and hands the count to
 * InfiniteScroll, which calls back OnUpdateItem to fill each row. A row tap stores the chosen item
 * and then fires the parameterless content callback, so the caller reads the choice through
 * GetSelectedItem or IsSelectedGold. OpenRq and CloseRq drive the animator and push and pop the
 * back-key handler as a pair, while IsOpen and IsClose are polled for completion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

/// <summary>
/// Plain data for one row. OwnCount is the user's balance, UseCount is the price, and Amount comes
/// from the shop entry's apply_num. UseCount and Amount both feed the description format.
/// </summary>
public class BoostCurrencyItem
{
    public int OwnCount;
    public int UseCount;
    public int Amount;
    public string Type;
    public string ItemName;
    public string ItemDescription;
};

public class QuestBoostRecoverDialogCtrl : MonoBehaviour, IInfiniteScrollSetup
{
    [SerializeField]
    private InfiniteScroll m_InfiniteScroll;
    [SerializeField]
    private ScrollRect m_ScrollRect;
    [SerializeField]
    private Animator m_Animator;

    [SerializeField]
    private ButtonCtrl m_ButtonClose;

    [SerializeField]
    private Text m_TextTitle;
    [SerializeField]
    private Text m_TextMessage;

    private Action m_CallbackContent;
    private Action m_CallbackPurchaseIap;
    private Action m_CallbackClose;

    private List<BoostCurrencyItem> m_BoostCurrencyItems;
    private BoostCurrencyItem m_SelectedBoostCurrencyItem;
    private bool m_IsCreateList;
    /// <summary>
    /// Stays false until the first Init, so the open and close sounds are silent before then. Later
    /// Init calls don't reset it, so a SetPlaySe(false) made after the first Init persists.
    /// </summary>
    private bool m_IsPlaySe = false;

    /// <summary>
    /// イベントコールバック登録など
    /// </summary>
    public void Init(Action callbackContent, Action callbackPurchaseIap, Action callbackClose)
    {
        m_ScrollRect.StopMovement();
        this.m_CallbackContent = callbackContent;
        this.m_CallbackPurchaseIap = callbackPurchaseIap;
        this.m_CallbackClose = callbackClose;
        m_TextTitle.text = text_mast_Proxy.Get_string("QUEST_BOOST_RECOVER_LIST_TITLE");
        m_TextMessage.text = text_mast_Proxy.Get_string("QUEST_BOOST_RECOVER_LIST_MESSAGE");

        // The list is rebuilt on every Init, so the balances reflect the current user data.
        m_BoostCurrencyItems = new List<BoostCurrencyItem>();
        int goldUseCount = 0;
        int silverUseCount = 0;
        int amount = 0;
        // Only the first "expboost" entry counts. Without such an entry every cost stays zero and
        // no rows are added.
        for (int i = 0; i < SVO.gold_shop.gold_shop_list.Count; ++i)
        {
            if (SVO.gold_shop.gold_shop_list[i].category == "expboost")
            {
                goldUseCount = SVO.gold_shop.gold_shop_list[i].gold_coin;
                silverUseCount = SVO.gold_shop.gold_shop_list[i].silver_coin;
                amount = SVO.gold_shop.gold_shop_list[i].apply_num;
                break;
            }
        }
        // Silver is added before gold, so when both costs are nonzero silver is row 0 and gold is
        // row 1.
        if (silverUseCount != 0)
        {
            BoostCurrencyItem silverItem = new BoostCurrencyItem();
            silverItem.Type = "S";
            silverItem.OwnCount = SVO.user_data.silver_coin;
            silverItem.UseCount = silverUseCount;
            silverItem.Amount = amount;
            silverItem.ItemName = text_mast_Proxy.Get_string("CURRENCY_SILVER_NAME");
            silverItem.ItemDescription = string.Format(text_mast_Proxy.Get_string("QUEST_BOOST_RECOVER_ITEM_DESCRIPTION_FORMAT"), silverItem.UseCount, silverItem.Amount);
            m_BoostCurrencyItems.Add(silverItem);
        }
        if (goldUseCount != 0)
        {
            BoostCurrencyItem goldItem = new BoostCurrencyItem();
            goldItem.Type = "G";
            goldItem.OwnCount = SVO.user_data.gold_coin;
            goldItem.UseCount = goldUseCount;
            goldItem.Amount = amount;
            goldItem.ItemName = text_mast_Proxy.Get_string("CURRENCY_GOLD_NAME");
            goldItem.ItemDescription = string.Format(text_mast_Proxy.Get_string("QUEST_BOOST_RECOVER_ITEM_DESCRIPTION_GOLD_COIN_FORMAT"), goldItem.UseCount, goldItem.Amount);
            m_BoostCurrencyItems.Add(goldItem);
        }
        // The close handler and the InfiniteScroll setup happen on the first call only. Later
        // calls refresh the existing rows with the new count.
        if (!m_IsCreateList)
        {
            m_IsPlaySe = true;
            m_ButtonClose.SetOnPointerClickCallback(this.OnClickCloseButton);
            m_InfiniteScroll.InitForLimited(this, m_ScrollRect, m_BoostCurrencyItems.Count);
            m_IsCreateList = true;
        }
        else
        {
            m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, m_BoostCurrencyItems.Count, true);
        }
    }

    public void SetPlaySe(bool isPlaySe)
    {
        m_IsPlaySe = isPlaySe;
    }

    public BoostCurrencyItem GetSelectedItem()
    {
        return m_SelectedBoostCurrencyItem;
    }

    public bool IsSelectedGold()
    {
        // Requires a prior row tap. Before one, m_SelectedBoostCurrencyItem is null and this line
        // throws.
        return m_SelectedBoostCurrencyItem.Type == "G";
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    private void Update()
    {
        // While the dialog is opening, closing or closed, scrolling is halted and the content is
        // pinned to y 0, so each opening starts at the top of the list.
        if (IsOpen() == false)
        {
            m_ScrollRect.StopMovement();
            Vector2 nowPos = m_ScrollRect.content.anchoredPosition;
            nowPos.y = 0;
            m_ScrollRect.content.anchoredPosition = nowPos;
        }
    }

    #region IInfiniteScrollSetup

    /// <summary>
    /// Registers the row filler once InfiniteScroll has finished setting up its items.
    /// </summary>
    public void OnPostSetupItems()
    {
        m_InfiniteScroll.onUpdateItem.AddListener(this.OnUpdateItem);
    }

    public void OnUpdateItem(int itemIndex, GameObject obj)
    {
        // Recycled objects past the end of the list are hidden instead of filled, for example
        // index 1 when only the silver row exists.
        if (itemIndex < 0 ||
            itemIndex >= m_BoostCurrencyItems.Count)
        {
            obj.SetActive(false);
            return;
        }
        obj.SetActive(true);
        QuestBoostRecoverContentCtrl contentCtrl = obj.GetComponent<QuestBoostRecoverContentCtrl>();
        // Wraps the row callback so the selection is stored before the parameterless dialog
        // callback runs. The purchase callback is passed through unchanged.
        contentCtrl.Init(m_BoostCurrencyItems[itemIndex],
        (QuestBoostRecoverContentCtrl content, BoostCurrencyItem boostCurrencyItem) =>
        {
            m_SelectedBoostCurrencyItem = boostCurrencyItem;
            m_CallbackContent();
        }, this.m_CallbackPurchaseIap);
    }

    #endregion IInfiniteScrollSetup

#region OpenClose

    /// <summary>
    /// 開く：リクエストの開始
    /// </summary>
    public void OpenRq()
    {
        m_Animator.SetTrigger("Open");
        if (m_IsPlaySe) SA.m_SoundManagerCtrl.PlayCommonSE((int)OutGameSEId.OPEN_COMMON_DIALOG);
        // Each OpenRq pushes a back-key handler that CloseRq pops, so opens and closes must stay
        // paired.
        SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(this.OnClickCloseButton);
    }

    /// <summary>
    /// 開いているか判定（終わっていたら true）
    /// </summary>
    /// <returns><c>true</c>, if open was ised, <c>false</c> otherwise.</returns>
    public bool IsOpen()
    {
        // 遷移中(アニメーション中)
        if (m_Animator.IsInTransition(0)) return false;
        // 状態
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")) return true;
        return false;
    }
#endregion

#region Close

    /// <summary>
    /// 閉じる：リクエストの開始
    /// </summary>
    public void CloseRq()
    {
        m_Animator.SetTrigger("Close");
        if (m_IsPlaySe) SA.m_SoundManagerCtrl.PlayCommonSE((int)OutGameSEId.OPEN_CLOSE_COMMON_DIALOG);
        SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
    }

    /// <summary>
    /// 閉じているか判定（終わっていたら true）
    /// </summary>
    /// <returns><c>true</c>, if close was ised, <c>false</c> otherwise.</returns>
    public bool IsClose()
    {
        // 遷移中(アニメーション中)
        if (m_Animator.IsInTransition(0)) return false;
        // 状態
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop")) return true;
        return false;
    }
#endregion
    private void OnClickCloseButton()
    {
        // With no close callback, neither the callback nor the sound runs. When there is one, the
        // OK sound plays regardless of m_IsPlaySe.
        if (m_CallbackClose == null) return;
        m_CallbackClose();
        SA.m_SoundManagerCtrl.PlayCommonSE((int)OutGameSEId.OK);
    }
}
