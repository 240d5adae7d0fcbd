/*
 * Shows a newly issued takeover ID and passphrase, lets the player copy each one, and opens a mail
 * draft that contains both. Init stores the two values in fields and writes them, with localized
 * labels, into the Text components. It then wires the copy and mail buttons to private handlers
 * that read those fields; the close button gets the caller's callback. Each handler plays the
 * common OK sound after acting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ユーザーID,パスフレーズ発行ダイアログ
/// </summary>
public class TakeoverGetPassphraseDialog : StandardDialogCtrl
{
    /// <summary>
    /// ダイアログタイトル
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextTitle;

    /// <summary>
    /// 引き継ぎID表記
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextIdTitle;

    /// <summary>
    /// 引き継ぎID
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextId;

    /// <summary>
    /// 引き継ぎパスフレーズ表記
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextPassphraseTitle;

    /// <summary>
    /// 引き継ぎパスフレーズ
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextPassphrase;

    /// <summary>
    /// 引き継ぎID,パスフレーズ注意事項
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextCaution;

    /// <summary>
    /// 引き継ぎID コピーボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_ButtonIdCopy;

    /// <summary>
    /// 引き継ぎパスフレーズ コピーボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_ButtonPassphraseCopy;

    /// <summary>
    /// メール送信ボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_ButtonSendMail;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_ButtonClose;

    /// <summary>
    /// 引き継ぎID
    /// </summary>
    private string m_Id;

    /// <summary>
    /// 引き継ぎパスフレーズ
    /// </summary>
    private string m_Passphrase;

    /// <summary>
    /// ダイアログ初期化
    /// </summary>
    /// <param name="id">引き継ぎID</param>
    /// <param name="passphrase">引き継ぎパスフレーズ</param>
    /// <param name="callbackClose">閉じるボタンコールバック</param>
    public void Init(string id, string passphrase, Action callbackClose)
    {
        // Kept in fields because the click handlers run later and read these values rather than
        // the displayed Text.
        this.m_Id = id;
        this.m_Passphrase = passphrase;

        this.m_TextTitle.text = internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_DIALOG_TITLE");
        this.m_TextIdTitle.text = internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_DIALOG_ID_TITLE");
        this.m_TextPassphraseTitle.text = internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_DIALOG_PASSPHRASE_TITLE");
        this.m_TextCaution.text = internal_text_mast_Proxy.Get_string("TAKEOVER_GENERATE_PASSPHRASE_DIALOG_CAUTION");

        this.m_TextId.text = id;
        this.m_TextPassphrase.text = passphrase;

        this.m_ButtonIdCopy.SetOnPointerClickCallback(this.OnClickButtonCopyId, internal_text_mast_Proxy.Get_string("TAKEOVER_BUTTON_COPY_ID"));
        this.m_ButtonPassphraseCopy.SetOnPointerClickCallback(this.OnClickButtonCopyPassphrase, internal_text_mast_Proxy.Get_string("TAKEOVER_BUTTON_COPY_PASSPHRASE"));
        this.m_ButtonSendMail.SetOnPointerClickCallback(this.OnClickButtonSendMail, internal_text_mast_Proxy.Get_string("TAKEOVER_BUTTON_SEND_MAIL"));

        this.m_ButtonClose.SetOnPointerClickCallback(callbackClose, null);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    /// <summary>
    /// 文字列をURLとして適切なエンコードをする
    /// </summary>
    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20"); // スペースを%20指定しないと`+`になりメールクライアントで表示される場合があるため
    }

    /// <summary>
    /// 引き継ぎIDのコピーボタンをタップしたとき
    /// </summary>
    private void OnClickButtonCopyId()
    {
        // Copies the stored ID, then plays the OK sound as tap feedback.
        UniClipboard.SetText(this.m_Id);
        SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
    }

    /// <summary>
    /// 引き継ぎパスフレーズのコピーボタンをタップしたとき
    /// </summary>
    private void OnClickButtonCopyPassphrase()
    {
        UniClipboard.SetText(this.m_Passphrase);
        SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
    }

    /// <summary>
    /// 引き継ぎID,パスフレーズを送信するボタンをタップしたとき
    /// </summary>
    private void OnClickButtonSendMail()
    {
        // With an empty recipient, the URL becomes mailto:?subject=…&body=…, leaving the recipient
        // to be filled in within the mail client.
        var address = string.Empty;
        var subject = this.MyEscapeURL(internal_text_mast_Proxy.Get_string("TAKEOVER_MAIL_SUBJECT"));
        // The ID fills {0} and the passphrase fills {1} in the localized format. The body is
        // escaped as a whole after formatting, so its spaces and line breaks survive inside the
        // URL.
        var body = this.MyEscapeURL(string.Format(internal_text_mast_Proxy.Get_string("TAKEOVER_MAIL_BODY_FORMAT"), this.m_Id, this.m_Passphrase));

        // Application.OpenURL hands the mailto URL to the platform. The sound plays right after
        // the request, whatever its outcome.
        Application.OpenURL("mailto:" + address + "?subject=" + subject + "&body=" + body);
        SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
    }
}
