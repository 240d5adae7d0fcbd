/*
 * Holds the event menu buttons: an info button that is either a web-view or a help button, a
 * delivery-page button whose title depends on the delivery type, and a mission-page button, each
 * wired to a callback the caller supplies. Init loads the button titles from the text master and
 * must run before the open/close requests, which Update applies once the Animator rests in the
 * opposite loop state.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestEventCommonMenuCtrl : MonoBehaviour
{
    /// <summary>
    /// Values accepted by SetToDeliveryPageButtonCallback to pick the gacha or exchange title.
    /// </summary>
    public const int TO_DERIVERY_TYPE_GACHA = 0;
    public const int TO_DERIVERY_TYPE_EXCHANGE = 1;

    [SerializeField]
    private ButtonCtrl m_InfoWebViewButton;
    [SerializeField]
    private ButtonCtrl m_HelpButton;
    [SerializeField]
    private ButtonCtrl m_ToDeliveryPageButton;
    [SerializeField]
    private ButtonCtrl m_ToMissionPageButton;

    private Animator m_Animator;
    private bool m_OpenRq = false;
    private bool m_CloseRq = false;

    // 「ショップへ」ボタンのタイトルを切り替えるために保持
    private string m_ToGachaPageString;
    private string m_ToExchangePageString;

    /// <summary>
    /// Shows the web-view info button by default; the delivery button's title is set later,
    /// together with its callback.
    /// </summary>
    public void Init()
    {
        m_Animator = GetComponent<Animator>();

        m_ToGachaPageString = text_mast_Proxy.Get_string("QUEST_EVENT_TO_GACHA_BUTTON");
        m_ToExchangePageString = text_mast_Proxy.Get_string("QUEST_EVENT_TO_EXCHANGE_BUTTON");

        m_ToMissionPageButton.SetTitle(text_mast_Proxy.Get_string("QUEST_EVENT_TO_MISSION_BUTTON"));

        SwitchActiveInfoButton(true);
    }

    /// <summary>
    /// Exactly one of the two info buttons is visible: true shows the web-view button, false the
    /// help button.
    /// </summary>
    public void SwitchActiveInfoButton(bool activeWebViewButton = true)
    {
        m_InfoWebViewButton.gameObject.SetActive(activeWebViewButton);
        m_HelpButton.gameObject.SetActive(!activeWebViewButton);
    }

    public void SetInfoWebViewButtonCallback(System.Action callback)
    {
        m_InfoWebViewButton.SetOnPointerClickCallback(callback, null);
    }

    public void SetHelpButtonCallback(System.Action callback)
    {
        m_HelpButton.SetOnPointerClickCallback(callback, null);
    }

    /// <summary>
    /// Any type other than the two constants gets an empty title; the callback is registered in
    /// every case.
    /// </summary>
    public void SetToDeliveryPageButtonCallback(System.Action callback, int toDeriveryType)
    {
        if (toDeriveryType == TO_DERIVERY_TYPE_GACHA)
        {
            m_ToDeliveryPageButton.SetTitle(m_ToGachaPageString);
        }
        else if (toDeriveryType == TO_DERIVERY_TYPE_EXCHANGE)
        {
            m_ToDeliveryPageButton.SetTitle(m_ToExchangePageString);
        }
        else
        {
            m_ToDeliveryPageButton.SetTitle(string.Empty);
        }

        m_ToDeliveryPageButton.SetOnPointerClickCallback(callback, null);
    }

    public void SetToMissionPageButtonCallback(System.Action callback)
    {
        m_ToMissionPageButton.SetOnPointerClickCallback(callback, null);
    }

    /// <summary>
    /// A pending open waits for CloseLoop and a pending close for OpenLoop, each outside a
    /// transition, before its trigger fires.
    /// </summary>
    void Update()
    {
        if (m_OpenRq && IsClose())
        {
            Open();
            m_OpenRq = false;
        }

        if (m_CloseRq && IsOpen())
        {
            Close();
            m_CloseRq = false;
        }
    }

    //-0---------------------------------------------------------------------------------0-
    //! @brief  開閉
    //-0---------------------------------------------------------------------------------0-
    public void OpenRq()
    {
        // The latest request wins: opening cancels a pending close.
        m_OpenRq = true;
        m_CloseRq = false;
    }

    /// <summary>
    /// False during any transition on layer 0.
    /// </summary>
    public bool IsOpen()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
        {
            return true;
        }
        return false;
    }

    public void Open()
    {
        m_Animator.SetTrigger("Open");
    }

    /// <summary>
    /// Cancels a pending open.
    /// </summary>
    public void CloseRq()
    {
        m_OpenRq = false;
        m_CloseRq = true;
    }

    public bool IsClose()
    {
        if (m_Animator.IsInTransition(0))
        {
            return false;
        }

        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
        {
            return true;
        }
        return false;
    }

    public void Close()
    {
        m_Animator.SetTrigger("Close");
    }
}
