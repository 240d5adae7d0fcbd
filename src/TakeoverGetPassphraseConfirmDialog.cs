/*
 * Fills the confirmation dialog for issuing a takeover ID and passphrase with localized text, and
 * wires its two buttons to the caller's callbacks. Init sets everything up; SetActive only toggles
 * the object.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// ユーザーID,パスフレーズ発行確認ダイアログ
/// </summary>
public class TakeoverGetPassphraseConfirmDialog : StandardDialogCtrl
{
    /// <summary>
    /// ダイアログタイトル
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextTitle;

    /// <summary>
    /// ダイアログメッセージ
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextMessage;

    /// <summary>
    /// ダイアログサブメッセージ
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextSubMessage;

    /// <summary>
    /// 発行ボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_ButtonGenerate;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_ButtonClose;

    public void Init(Action callbackGenerate, Action callbackClose)
    {
        // The close callback goes to the base dialog as well as to the close button below, while
        // the generate callback is wired only to its own button.
        base.Init(null, callbackClose, false);

        this.m_TextTitle.text = internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_CONFIRM_DIALOG_TITLE");
        this.m_TextMessage.text = internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_CONFIRM_DIALOG_MESSAGE");
        this.m_TextSubMessage.text = internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_CONFIRM_DIALOG_SUB_MESSAGE");

        this.m_ButtonGenerate.SetOnPointerClickCallback(callbackGenerate, internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_CONFIRM_DIALOG_BUTTON"));

        this.m_ButtonClose.SetOnPointerClickCallback(callbackClose, null);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }
}
