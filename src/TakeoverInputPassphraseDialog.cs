/*
 * Collects a takeover ID and passphrase from two input fields. Init writes the localized titles,
 * caution and placeholders, and gives the OK and close buttons the caller's callbacks. The OK
 * callback receives no arguments, so it must read the entered values back through
 * GetInputtedUserId and GetInputtedPassphrase. OpenRq plays the open sound unless SetPlaySe has
 * turned it off, and ResetInputPassphrase clears only the passphrase field.
 */
using System;
using UnityEngine.UI;

/// <summary>
/// 引き継ぎパスフレーズ入力ダイアログ
/// </summary>
public class TakeoverInputPassphraseDialog : StandardDialogCtrl
{
    /// <summary>
    /// ダイアログタイトル
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextTitle;

    /// <summary>
    /// 注意事項
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextCaution;

    /// <summary>
    /// 引き継ぎID表記
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextInputIdTitle;

    /// <summary>
    /// 引き継ぎパスフレーズ表記
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextInputPassphraseTitle;

    /// <summary>
    /// 引き継ぎIDプレースホルダ
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextInputIdHolder;

    /// <summary>
    /// 引き継ぎパスフレーズプレースホルダ
    /// </summary>
    [UnityEngine.SerializeField]
    private Text m_TextInputPassphraseHolder;

    /// <summary>
    /// 引き継ぎID入力欄
    /// </summary>
    [UnityEngine.SerializeField]
    private CustomInputField m_InputId;

    /// <summary>
    /// 引き継ぎパスフレーズ入力欄
    /// </summary>
    [UnityEngine.SerializeField]
    private CustomInputField m_InputPassphrase;

    /// <summary>
    /// OKボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_OkButton;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [UnityEngine.SerializeField]
    private ButtonCtrl m_CloseButton;

    /// <summary>
    /// オープン時にSEを鳴らすかのフラグ
    /// </summary>
    private bool m_IsPlaySe = true;

    /// <summary>
    /// ダイアログ初期化処理
    /// </summary>
    /// <param name="decisionCallback">決定送信コールバック</param>
    /// <param name="closeCallback">閉じるボタンコールバック</param>
    public void Init(Action decisionCallback, Action closeCallback)
    {
        // Only the close callback is also passed to the base dialog; the OK callback is wired
        // solely to its button below.
        base.Init(null, closeCallback, false);

        this.m_TextTitle.text = internal_text_mast_Proxy.Get_string("TAKEOVER_INPUT_DIALOG_TITLE");
        this.m_TextCaution.text = internal_text_mast_Proxy.Get_string("TAKEOVER_CAUTION_MESSAGE");
        this.m_TextInputIdTitle.text = internal_text_mast_Proxy.Get_string("TAKEOVER_INPUT_ID_TITLE");
        this.m_TextInputPassphraseTitle.text = internal_text_mast_Proxy.Get_string("TAKEOVER_INPUT_PASSPHRASE_TITLE");
        this.m_TextInputIdHolder.text = internal_text_mast_Proxy.Get_string("TAKEOVER_INPUT_ID_HOLDER");
        this.m_TextInputPassphraseHolder.text = internal_text_mast_Proxy.Get_string("TAKEOVER_INPUT_PASSPHRASE_HOLDER");

        // A null label is passed, so no caption text is given for this button here.
        this.m_OkButton.SetOnPointerClickCallback(decisionCallback, null);
        this.m_CloseButton.SetOnPointerClickCallback(closeCallback, null);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
    }

    public void SetPlaySe(bool isPlaySe)
    {
        // The setting persists across later openings until it is changed again, because nothing
        // else resets the flag.
        this.m_IsPlaySe = isPlaySe;
    }

    public override void OpenRq(Action a_CalleBackAfterOpening = null)
    {
        // The base open request runs first, and the open sound then plays within the same call.
        base.OpenRq(a_CalleBackAfterOpening);

        if (this.m_IsPlaySe)
        {
            SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OPEN);
        }
    }

    /// <summary>
    /// 入力されたIDを返す
    /// </summary>
    public string GetInputtedUserId()
    {
        // Returns the field's current text, which may be empty if nothing was entered.
        return this.m_InputId.text;
    }

    /// <summary>
    /// 入力された引き継ぎパスフレーズを返す
    /// </summary>
    public string GetInputtedPassphrase()
    {
        return this.m_InputPassphrase.text;
    }

    /// <summary>
    /// 引き継ぎパスフレーズ入力欄のリセット
    /// </summary>
    public void ResetInputPassphrase()
    {
        // The ID field keeps what was entered, so a retry keeps the ID and only the passphrase has
        // to be typed again.
        this.m_InputPassphrase.text = string.Empty;
    }
}
