using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class of shop register birth day dialog control.
/// </summary>
public class ShopRegisterBirthDayDialogCtrl : BaseDialogCtrl
{
    /// <summary>
    /// The year minimum.
    /// </summary>
    private const int YEAR_MIN  = 1900;
    /// <summary>
    /// The year max.
    /// </summary>
    private const int YEAR_MAX  = 2020;
    /// <summary>
    /// The month minimum.
    /// </summary>
    private const int MONTH_MIN = 1;
    /// <summary>
    /// The month max.
    /// </summary>
    private const int MONTH_MAX = 12;

    /// <summary>
    /// The animator reference
    /// </summary>
	[SerializeField]
    private Animator                m_Animator;

    /// <summary>
    /// The text title.
    /// </summary>
    [SerializeField]
    private Text                    m_TextTitle;
    /// <summary>
    /// The text message.
    /// </summary>
    [SerializeField]
    private Text                    m_TextMessage;
    /// <summary>
    /// The text warning message.
    /// </summary>
    [SerializeField]
    private Text                    m_TextWarningMessage;
    /// <summary>
    /// The text condition message.
    /// </summary>
    [SerializeField]
    private Text                    m_TextConditionMessage;
    /// <summary>
    /// The text year param.
    /// </summary>
    [SerializeField]
    private Text                    m_TextYearParam;
    /// <summary>
    /// The text month param.
    /// </summary>
    [SerializeField]
    private Text                    m_TextMonthParam;

    /// <summary>
    /// The input field year.
    /// </summary>
    [SerializeField]
    private InputField              m_InputFieldYear;
    /// <summary>
    /// The input field month.
    /// </summary>
    [SerializeField]
    private InputField              m_InputFieldMonth;

    /// <summary>
    /// The button close.
    /// </summary>
    [SerializeField]
    private ButtonCtrl              m_ButtonClose;
    /// <summary>
    /// The button register.
    /// </summary>
    [SerializeField]
    private ButtonCtrl              m_ButtonRegister;

    /// <summary>
    /// The text close button.
    /// </summary>
    [SerializeField]
    private Text                    m_TextCloseButton;
    /// <summary>
    /// The text button register.
    /// </summary>
    [SerializeField]
    private Text                    m_TextButtonRegister;

    /// <summary>
    /// Delegate of register birth day.
    /// </summary>
	private Action<bool>			m_CallbackRegister;
	/// <summary>
	/// Delegate of close dialog.
	/// </summary>
	private Action					m_CallbackClose;
    /// <summary>
    /// Delegate of close when input error.
    /// </summary>
    private Action                  m_CallbackErrorClose;

    /// <summary>
    /// The inputted year.
    /// </summary>
    private int                     m_InputtedYear;
    /// <summary>
    /// The inputted month.
    /// </summary>
    private int                     m_InputtedMonth;
    /// <summary>
    /// The is play se.
    /// </summary>
    private bool m_IsPlaySe;

    /// <summary>
    /// Init this instance.
    /// </summary>
	public void Init()
	{
        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_DIALOG_TITLE");
        m_TextMessage.text = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_DIALOG_MESSAGE");
        m_TextWarningMessage.text = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_DIALOG_WARNING_MESSAGE");
        m_TextConditionMessage.text = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_DIALOG_CONDITION_MESSAGE");
        m_TextYearParam.text = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_YEAR_TEXT");
        m_TextMonthParam.text = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_MONTH_TEXT");
        m_TextCloseButton.text = text_mast_Proxy.Get_string("TEXT_CLOSE");
        m_TextButtonRegister.text = text_mast_Proxy.Get_string("SHOP_BIRTYDAY_REGISTER_BUTTON_TEXT");

        m_ButtonClose.SetOnPointerClickCallback(OnClickClose);
        m_ButtonRegister.SetOnPointerClickCallback(OnClickRegister);

        // The sound flag defaults to on at each Init; SetPlaySe after Init controls both the open
        // and close sounds.
        this.m_IsPlaySe = true;
    }   //Init()

    /// <summary>
    /// Open dialog via point.
    /// </summary>
    /// <param name="callbackRegister">Callback register.</param>
    /// <param name="callbackErrorClose">Callback error close.</param>
    /// <param name="callbackClose">Callback close.</param>
    private void OpenRq(Action<bool> callbackRegister, Action callbackErrorClose, Action callbackClose)
    {
        // Callbacks are replaced on every open, so the confirm mode clears the error-close
        // callback set by the register mode.
        m_Animator.SetTrigger("Open");
        m_CallbackRegister = callbackRegister;
        m_CallbackErrorClose = callbackErrorClose;
        m_CallbackClose = callbackClose;

        if(m_IsPlaySe == true) {
            SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE_OPEN );
        }   //if

        SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnClickClose);
    }   //OpenRq()

    /// <summary>
    /// Determines whether this instance is open.
    /// </summary>
    /// <returns><c>true</c> if this instance is open; otherwise, <c>false</c>.</returns>
	public bool IsOpen()
	{
		if(m_Animator.IsInTransition(0)) {
			return false;
		}	//if

		if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")) {
			return true;
        }	//if

        return false;
	}	//IsOpen()

    /// <summary>
    /// Sets the play se.
    /// </summary>
    /// <param name="isPlaySe">Flag for play se.</param>
    public void SetPlaySe(bool isPlaySe)
    {
        this.m_IsPlaySe = isPlaySe;
    }   //SetPlaySe()

    /// <summary>
    /// Opens the rq with register.
    /// </summary>
	public void OpenRqWithRegister(Action<bool> callbackRegister, Action callbackErrorClose, Action callbackClose)
	{
        m_InputFieldYear.gameObject.SetActive(true);
        m_InputFieldMonth.gameObject.SetActive(true);

        m_TextMessage.text = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_DIALOG_MESSAGE");
        m_TextButtonRegister.text = text_mast_Proxy.Get_string("SHOP_BIRTYDAY_REGISTER_BUTTON_TEXT");

		OpenRq(callbackRegister, callbackErrorClose, callbackClose);
    }   //OpenRqWithRegister()

    /// <summary>
    /// Opens the rq with confirm.
    /// </summary>
    public void OpenRqWithConfirm(Action<bool> callbackRegister, Action callbackClose)
    {
        // Hiding the year field also tells OnClickRegister that this is the confirm step, which
        // picks the confirm sound.
        m_InputFieldYear.gameObject.SetActive(false);
        m_InputFieldMonth.gameObject.SetActive(false);

        // The confirm text uses the stored values, which were clamped when each field finished
        // editing.
        m_TextMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_BIRTHDAY_CONFIRM_MESSAGE"), m_InputtedYear, m_InputtedMonth);
        m_TextButtonRegister.text = text_mast_Proxy.Get_string("SHOP_BIRTYDAY_REGISTER_CONFIRM_BUTTON_TEXT");

        OpenRq(callbackRegister, null, callbackClose);
    }   //OpenRqWithConfirm()

    /// <summary>
    /// Closes the rq.
    /// </summary>
	public void CloseRq()
	{
		m_Animator.SetTrigger("Close");
        
        if(m_IsPlaySe == true) {
            SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE_CLOSE );
        }   //if

        SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
	}	//CloseRq()

    /// <summary>
    /// Determines whether this instance is close.
    /// </summary>
    /// <returns><c>true</c> if this instance is close; otherwise, <c>false</c>.</returns>
	public bool IsClose()
	{
		if(m_Animator.IsInTransition(0)) {
			return false;
		}	//if

		if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop")) {
			return true;
        }	//if

        return false;
	}   //IsClose()

    /// <summary>
    /// Sets the active.
    /// </summary>
    /// <param name="active">Flag for active.</param>
	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}	//SetActive()

    /// <summary>
    /// Gets the inputted year.
    /// </summary>
    /// <returns>The inputted year.</returns>
    public int GetInputtedYear()
    {
        return m_InputtedYear;
    }   //GetInputtedYear()

    /// <summary>
    /// Gets the inputted month.
    /// </summary>
    /// <returns>The inputted month.</returns>
    public int GetInputtedMonth()
    {
        return m_InputtedMonth;
    }   //GetInputtedMonth()

    /// <summary>
    /// Shows the input year error message.
    /// </summary>
    private void ShowInputYearErrorMessage()
    {
        string messageBody = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_YEAR_INPUT_ERROR_MESSAGE");
        SA.m_CommonDialogCtrl.OpenRq(
            1, text_mast_Proxy.Get_string("TEXT_ERROR"), messageBody, false, string.Empty ,null, true,
            text_mast_Proxy.Get_string("TEXT_CLOSE"), () => {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.CLOSE );
                if( m_CallbackErrorClose != null ) {
                    m_CallbackErrorClose();
                }   //if
            }, false);
    }   //ShowInputYearErrorMessage()

    /// <summary>
    /// Shows the input month error message.
    /// </summary>
    private void ShowInputMonthErrorMessage()
    {
        string messageBody = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_MONTH_INPUT_ERROR_MESSAGE");
        SA.m_CommonDialogCtrl.OpenRq(
            1, text_mast_Proxy.Get_string("TEXT_ERROR"), messageBody, false, string.Empty, null, true,
            text_mast_Proxy.Get_string("TEXT_CLOSE"), () => {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.CLOSE );
                if( m_CallbackErrorClose != null ) {
                    m_CallbackErrorClose();
                }   //if
            }, false);
    }   //ShowInputMonthErrorMessage()

    /// <summary>
    /// Shows the input future error message.
    /// </summary>
    private void ShowInputFutureErrorMessage()
    {
        string messageBody = text_mast_Proxy.Get_string("SHOP_BIRTHDAY_NOW_ERROR_MESSAGE");
        SA.m_CommonDialogCtrl.OpenRq(
            1, text_mast_Proxy.Get_string("TEXT_ERROR"), messageBody, false, string.Empty, null, true,
            text_mast_Proxy.Get_string("TEXT_CLOSE"), () => {
                SA.m_CommonDialogCtrl.CloseRq();
                SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.CLOSE );
                if( m_CallbackErrorClose != null ) {
                    m_CallbackErrorClose();
                }   //if
            }, false);
    }   //ShowInputFutureErrorMessage()

    /// <summary>
    /// Raises the click register event.
    /// </summary>
    private void OnClickRegister()
    {
        if(m_InputFieldYear.gameObject.activeSelf) {
            SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE );
        } else {
            SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE_CONFIRM );
        }   //if

        // With no register callback, the click only plays a sound and runs no checks.
        if(m_CallbackRegister == null){
            return;
        }   //if

        // These text checks still run in confirm mode; they pass there only because the hidden
        // fields keep their earlier text.
        if(string.IsNullOrEmpty(m_InputFieldYear.text)) {
            this.ShowInputYearErrorMessage();
			// true reports an input error to the caller; false means the input passed every check.
			m_CallbackRegister(true);
            return;
        }   //if

        if(string.IsNullOrEmpty(m_InputFieldMonth.text)) {
            this.ShowInputMonthErrorMessage();
            m_CallbackRegister(true);
            return;
        }   //if

        DateTime nowDateTime = TimeUtil.GetNowDateTimeForSv();
        // The current month also counts as future, so a birth month must be strictly before the
        // server's current year and month. In March 2024, March 2024 is rejected and February 2024
        // passes.
        if(m_InputtedYear > nowDateTime.Year ||
            (m_InputtedYear == nowDateTime.Year && m_InputtedMonth >= nowDateTime.Month)) {
            this.ShowInputFutureErrorMessage();
            m_CallbackRegister(true);
            return;
        }   //if

		m_CallbackRegister(false);
    }   //OnClickRegister()

    /// <summary>
    /// Raises the click close event.
    /// </summary>
	private void OnClickClose()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.CLOSE );
		if(m_CallbackClose == null) {
			return;
        }	//if

        m_CallbackClose();
    }	//OnClickClose()

    /// <summary>
    /// Raises the input finish year event.
    /// </summary>
    public void OnInputFinishYear()
    {
        SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE_CLOSE );

        // A year that does not parse empties the field so the register check reports it as
        // missing; a parsed year is clamped to 1900..2020 and written back.
        if(int.TryParse(m_InputFieldYear.text, out m_InputtedYear) == true) {
            if(m_InputtedYear < YEAR_MIN) {
                m_InputtedYear = YEAR_MIN;
            } else if(m_InputtedYear > YEAR_MAX) {
                m_InputtedYear = YEAR_MAX;
            }   //if

            m_InputFieldYear.text = m_InputtedYear.ToString();
        } else {
            m_InputFieldYear.text = string.Empty;
        }   //if
    }   //OnInputFinishYear()

    /// <summary>
    /// Raises the input finish month event.
    /// </summary>
    public void OnInputFinishMonth()
    {
        SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE_CLOSE );

        // A month that does not parse empties the field; a parsed month is clamped to 1..12, so 0
        // becomes 1 and 13 becomes 12.
        if(int.TryParse(m_InputFieldMonth.text, out m_InputtedMonth) == true) {
            if(m_InputtedMonth < MONTH_MIN) {
                m_InputtedMonth = MONTH_MIN;
            } else if(m_InputtedMonth > MONTH_MAX) {
                m_InputtedMonth = MONTH_MAX;
            }   //if

            m_InputFieldMonth.text = m_InputtedMonth.ToString();
        } else {
            m_InputFieldMonth.text = string.Empty;
        }   //if
    }   //OnInputFinishMonth()
};	//ShopRegisterBirthDayDialogCtrl
