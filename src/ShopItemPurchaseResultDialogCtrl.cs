using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class of shop item purchase result dialog control.
/// </summary>
public class ShopItemPurchaseResultDialogCtrl : BaseDialogCtrl
{
    /// <summary>
    /// Enumeration of dialog type.
    /// </summary>
    public enum DIALOG_TYPE {
        /// <summary>
        /// NONE means no section has been picked yet, so UpdateParent would hide every content
        /// parent.
        /// </summary>
        NONE = 0,
        ITEM,
        IAP,
        /// <summary>
        /// Each value picks exactly one content parent in UpdateParent, except SKILL_EXTENSION and
        /// EQUIP_EXTENSION, which share the extension description parent.
        /// </summary>
        IAP_MONTYLY_ERROR,
        SKILL_EXTENSION,
        EQUIP_EXTENSION,
        ERROR_EXTENSION,
        IAP_ITEM_GET,
    }   //DIALOG_TYPE

    /// <summary>
    /// The animator reference
    /// </summary>
	[SerializeField]
    private Animator                    m_Animator;
    /// <summary>
    /// The button close control.
    /// </summary>
    [SerializeField]
    private ButtonCtrl                  m_ButtonCloseCtrl;

    /// <summary>
    /// The text title.
    /// </summary>
    [SerializeField]
    private Text                        m_TextTitle;
    /// <summary>
    /// The text item message.
    /// </summary>
    [SerializeField]
    private Text                        m_TextItemMessage;

    /// <summary>
    /// The text extension message.
    /// </summary>
    [SerializeField]
    private Text                        m_TextExtensionMessage;
    /// <summary>
    /// The text extension param.
    /// </summary>
    [SerializeField]
    private Text                        m_TextExtensionParam;
    /// <summary>
    /// The text extension current value.
    /// </summary>
    [SerializeField]
    private Text                        m_TextExtensionCurrentValue;
    /// <summary>
    /// The text extension next value.
    /// </summary>
    [SerializeField]
    private Text                        m_TextExtensionNextValue;
    /// <summary>
    /// The text extension max param.
    /// </summary>
    [SerializeField]
    private Text                        m_TextExtensionMaxParam;

    /// <summary>
    /// The text extension error message.
    /// </summary>
    [SerializeField]
    private Text                        m_TextExtensionErrorMessage;

    /// <summary>
    /// The text iap message.
    /// </summary>
    [SerializeField]
    private Text                        m_TextIapMessage;
    /// <summary>
    /// The text iap param.
    /// </summary>
    [SerializeField]
    private Text                        m_TextIapParam;
    /// <summary>
    /// The text iap value.
    /// </summary>
    [SerializeField]
    private Text                        m_TextIapValue;

    /// <summary>
    /// The text iap error message.
    /// </summary>
    [SerializeField]
    private Text                        m_TextIapErrorMessage;

    /// <summary>
    /// The text iap error sub message.
    /// </summary>
    [SerializeField]
    private Text                        m_TextIapErrorSubMessage;

    /// <summary>
    /// The text iap item get message.
    /// </summary>
    [SerializeField]
    private Text                        m_TextIapItemGetMessage;
    /// <summary>
    /// The iap item get icon parent.
    /// </summary>
    [SerializeField]
    private Transform                   m_IapItemGetIconParent;
    /// <summary>
    /// The iap item get icon.
    /// </summary>
    private cItemIconController         m_IapItemGetIcon;
    /// <summary>
    /// The object item description parent.
    /// </summary>
    [SerializeField]
    private GameObject                  m_ObjectItemDescriptionParent;

    /// <summary>
    /// The object iap description parent.
    /// </summary>
    [SerializeField]
    private GameObject                  m_ObjectIapDescriptionParent;
    /// <summary>
    /// The object iap error parent.
    /// </summary>
    [SerializeField]
    private GameObject                  m_ObjectIapErrorParent;

    /// <summary>
    /// The object extension parent.
    /// </summary>
    [SerializeField]
    private GameObject                  m_ObjectExtensionDescriptionParent;
    /// <summary>
    /// The object extension error parent.
    /// </summary>
    [SerializeField]
    private GameObject                  m_ObjectExtensionErrorParent;
    /// <summary>
    /// The m_ object iap item get parent.
    /// </summary>
    [SerializeField]
    private GameObject                  m_ObjectIapItemGetParent;

    /// <summary>
    /// The type.
    /// </summary>
    private DIALOG_TYPE                 m_Type;

	/// <summary>
	/// Delegate of close dialog.
	/// </summary>
	private Action						m_CallbackClose;

    /// <summary>
    /// Init this instance.
    /// </summary>
	public void Init()
	{
        // Resetting to NONE means a stale type from an earlier open never carries over before an
        // OpenRqWith method sets a new one.
        m_Type = DIALOG_TYPE.NONE;
        m_ButtonCloseCtrl.SetOnPointerClickCallback(OnClickClose);
	}	//Init()

	/// <summary>
	/// Open dialog via point.
	/// </summary>
	/// <param name="callbackClose">Callback close.</param>
    private void OpenRq(Action callbackClose, bool isPlaySe = true)
	{
        // The callback is stored before the back key callback is pushed, so a back press right
        // after opening already reaches the new callback.
        m_CallbackClose = callbackClose;
		m_Animator.SetTrigger("Open");

        if(isPlaySe == true) {
            SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE_OPEN );
        }   //if

		// Each open pushes one back key callback and CloseRq pops one, so every OpenRq needs
		// exactly one matching CloseRq or the back key stack drifts.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnClickClose);
    }   //OpenRq()

	/// <summary>
	/// Determines whether this instance is open.
	/// </summary>
	/// <returns><c>true</c> if this instance is open; otherwise, <c>false</c>.</returns>
	public bool IsOpen()
	{
		// While layer 0 is still blending, the dialog counts as not open even if the target state
		// is OpenLoop.
		if(m_Animator.IsInTransition(0)) {
			return false;
        }	//if

		if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop")) {
			return true;
        }	//if

        return false;
	}	//IsOpen()

    /// <summary>
    /// Opens with item full.
    /// </summary>
	public void OpenRqWithItemFull(Action callbackClose)
	{
		// The full-inventory message reuses the ITEM section and only swaps the title and message
		// strings.
		m_Type = DIALOG_TYPE.ITEM;
        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_CANNOT_PURCHASE_FULL_TITLE");
        m_TextItemMessage.text = text_mast_Proxy.Get_string("SHOP_CANNOT_PURCHASE_FULL_MESSAGE");

        UpdateParent();
		OpenRq(callbackClose);
	}	//OpenRqWithItemFull()

    /// <summary>
    /// Opens with item.
    /// </summary>
    public void OpenRqWithItem(Action callbackClose, string itemName, int itemCount)
    {
        m_Type = DIALOG_TYPE.ITEM;
        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_PURCHASE_ITEM_RESULT_TITLE");
        m_TextItemMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_PURCHASE_ITEM_RESULT_MESSAGE"), itemName, itemCount.ToString());

        UpdateParent();
        // The item result opens without the purchase open sound, unlike every other variant.
        OpenRq(callbackClose, false);
    }   //OpenRqWithItem()

    /// <summary>
    /// Opens with skill extension.
    /// </summary>
    public void OpenRqWithSkillExtension(Action callbackClose)
    {
        m_Type = DIALOG_TYPE.SKILL_EXTENSION;
        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_EXTENSION_RESULT_TITLE");
        m_TextExtensionMessage.text = text_mast_Proxy.Get_string("SHOP_EXTENSION_RESULT_MESSAGE");
        m_TextExtensionParam.text = text_mast_Proxy.Get_string("SHOP_SKILL_EXTENSION_RESULT_LABEL");
        m_TextExtensionCurrentValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_EXTENSION_DIALOG_COUNT_FORMAT"), SVO.skill_extension_response.max_skl_accessory_cnt_before);
        m_TextExtensionNextValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_EXTENSION_DIALOG_COUNT_YELLOW_FORMAT"), SVO.skill_extension_response.max_skl_accessory_cnt_after);
        m_TextExtensionMaxParam.text = text_mast_Proxy.Get_string("SHOP_EXTENSION_MAX_TEXT");

        // The max label shows once the current count has reached the limit, so a count equal to
        // the limit already counts as maxed.
        UITextExtension.SetActive(m_TextExtensionMaxParam, (SVO.user_data.max_skl_accessory_cnt >= SVO.user_data.max_skl_accessory_cnt_limit));

        UpdateParent();
        OpenRq(callbackClose);
    }   //OpenRqWithSkillExtension()

    /// <summary>
    /// Opens with equip extension.
    /// </summary>
    public void OpenRqWithEquipExtension(Action callbackClose)
    {
        m_Type = DIALOG_TYPE.EQUIP_EXTENSION;
        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_EXTENSION_RESULT_TITLE");
        m_TextExtensionMessage.text = text_mast_Proxy.Get_string("SHOP_EXTENSION_RESULT_MESSAGE");
        m_TextExtensionParam.text = text_mast_Proxy.Get_string("SHOP_EQUIP_EXTENSION_RESULT_LABEL");
        m_TextExtensionCurrentValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_EXTENSION_DIALOG_COUNT_FORMAT"), SVO.equip_extension_response.max_equ_accessory_cnt_before);
        m_TextExtensionNextValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_EXTENSION_DIALOG_COUNT_YELLOW_FORMAT"), SVO.equip_extension_response.max_equ_accessory_cnt_after);
        m_TextExtensionMaxParam.text = text_mast_Proxy.Get_string("SHOP_EXTENSION_MAX_TEXT");

        UITextExtension.SetActive(m_TextExtensionMaxParam, (SVO.user_data.max_equ_accessory_cnt >= SVO.user_data.max_equ_accessory_cnt_limit));

        UpdateParent();
        OpenRq(callbackClose);
    }   //OpenRqWithEquipExtension()

    /// <summary>
    /// Opens with iap.
    /// </summary>
    public void OpenRqWithIap(Action callbackClose)
    {
        m_Type = DIALOG_TYPE.IAP;
        // The gained amount is the server's after value minus its before value, for example 1500 -
        // 1200 = 300, and it is separate from the total shown below.
        int addValue = SVO.purchase_sync_response.gold_coin_after - SVO.purchase_sync_response.gold_coin_before;
        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_PURCHASE_IAP_RESULT_TITLE");
        m_TextIapMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_PURCHASE_IAP_RESULT_MESSAGE"), addValue);
        m_TextIapParam.text = text_mast_Proxy.Get_string("SHOP_PURCHASE_IAP_RESULT_LABEL");
        // The displayed total comes from user_data rather than the sync response, so that value is
        // expected to be updated before this is called.
        m_TextIapValue.text = SVO.user_data.gold_coin.ToStringNumberDigit(6);

        UpdateParent();
        OpenRq(callbackClose);
    }   //OpenRqWithIap()

    /// <summary>
    /// Shows the extension error section; maxCount fills the message's format placeholder.
    /// </summary>
    public void OpenRqWithDisableExtension(int maxCount, Action callbackClose)
    {
        m_Type = DIALOG_TYPE.ERROR_EXTENSION;
        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_CANNOT_EXTENSION_TITLE");
        string str = text_mast_Proxy.Get_string("SHOP_CANNOT_EXTENSION_MESSAGE");
        m_TextExtensionErrorMessage.text = string.Format(str, maxCount);

        UpdateParent();
        OpenRq(callbackClose);
    }   //OpenRqWithDisableExtension()

    /// <summary>
    /// Opens the rq with iap monthly error.
    /// </summary>
    public void OpenRqWithIapMonthlyError(int age, int limitAmount, Action callbackClose)
    {
        m_Type = DIALOG_TYPE.IAP_MONTYLY_ERROR;

        int minAge = game_const_mast_Proxy.Get_int("PURCHASE_MIN_AGE");
        int maxAge = game_const_mast_Proxy.Get_int("PURCHASE_MAX_AGE");
        // Every age above PURCHASE_MIN_AGE shows maxAge - 1, and only ages at or below the minimum
        // show the minimum itself. With a minimum of 15 and a maximum of 20, age 12 shows 15 and
        // age 17 shows 19.
        int displayAge = maxAge - 1;
        if (age <= minAge) {
            displayAge = minAge;
        }

        m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_MONTHLY_ERROR_TITLE");
        m_TextIapErrorMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_MONTHLY_ERROR_MESSAGE"), displayAge);
        m_TextIapErrorSubMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_MONTHLY_ERROR_SUB_MESSAGE"), limitAmount);

        UpdateParent();
        OpenRq(callbackClose);
    }   //OpenRqWithIapMonthlyError()

    /// <summary>
    /// Opens the rq with iap item get.
    /// </summary>
    public void OpenRqWithIapItemGet(
        string itemId, string itemName, string itemType, string iconType, RarityType rarityType,
        int getAmount, Action callbackClose
    )
    {
        m_Type = DIALOG_TYPE.IAP_ITEM_GET;

        // The pooled icon is requested once and then reused by later opens; it goes back to the
        // pool only through ReleaseIcon.
        if(m_IapItemGetIcon == null) {
            m_IapItemGetIcon = SA.m_ItemIconPoolCtrl.Request(m_IapItemGetIconParent);
        }   //if

        //適切なアイコンタイプを設定する.
        int iconId = 3;
        // The checks run in order and the first match wins; an unmatched icon type keeps the
        // default of 3.
        if(iconType == OutGameConst.item_icon_costume) {
            //コスチューム.
            iconId = 5;
        }else if(iconType == OutGameConst.item_icon_bg) {
            //背景.
            iconId = 6;
        }else if(iconType == OutGameConst.item_icon_gift) {
            //ギフト.
            iconId = 4;
        }else if(iconType == OutGameConst.item_icon_consume) {
            //消費.
            iconId = 7;
        }   //if

        // The integer is cast straight to ItemType, so these numbers must match that enum's
        // values.
        m_IapItemGetIcon.Initialize(
            (ItemType)iconId,
            itemId,
            null,
            rarityType,
            Element.NON,
            CharacterType.UNDEFINED,
            CharacterStatusType.None,
            string.Empty,
            "normal",
            false
        );
        m_TextIapItemGetMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_IAP_ITEM_GET_TEXT"), itemName, getAmount);

        UpdateParent();
        OpenRq(callbackClose);
    }   //OpenRqWithIapItemGet()

    /// <summary>
    /// Updates the parent.
    /// </summary>
    private void UpdateParent()
    {
        // Every parent is set on each call, so switching types hides the section left from the
        // previous type.
        m_ObjectItemDescriptionParent.SetActive(m_Type == DIALOG_TYPE.ITEM);

        m_ObjectIapDescriptionParent.SetActive(m_Type == DIALOG_TYPE.IAP);
        m_ObjectExtensionDescriptionParent.SetActive(m_Type == DIALOG_TYPE.SKILL_EXTENSION || m_Type == DIALOG_TYPE.EQUIP_EXTENSION);
        m_ObjectExtensionErrorParent.SetActive(m_Type == DIALOG_TYPE.ERROR_EXTENSION);

        m_ObjectIapErrorParent.SetActive(m_Type == DIALOG_TYPE.IAP_MONTYLY_ERROR);
        this.m_ObjectIapItemGetParent.SetActive(m_Type == DIALOG_TYPE.IAP_ITEM_GET);
    }   //UpdateParent()

    /// <summary>
    /// Closes the rq.
    /// </summary>
	public void CloseRq()
	{
		// The close sound plays here on every close, while OnClickClose plays a separate close
		// sound only when a callback is set.
		m_Animator.SetTrigger("Close");
        SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.PURCHASE_CLOSE );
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
	/// Raises the click close event.
	/// </summary>
	private void OnClickClose()
	{
		// Once a callback is set, clicks do nothing until then, so a click before opening does
		// nothing and plays no sound.
		if(m_CallbackClose == null) {
			return;
        }	//if

        m_CallbackClose();
        SA.m_SoundManagerCtrl.PlayCommonSE( SoundType.IdCard.SoundCommonSE.CLOSE );
    }	//OnClickClose()
    /// <summary>
    /// 登録していたアイコンを破棄します.
    /// </summary>
	public void ReleaseIcon()
	{
		if(m_IapItemGetIcon != null) {
			// The scale is reset before the icon goes back to the pool, so the next user does not
			// inherit this dialog's scale.
			m_IapItemGetIcon.transform.SetLocalScale(1.0f, 1.0f, 1.0f);
			// The pool may already be gone during teardown; in that case the icon is only dropped,
			// not returned.
			if(SA.m_ItemIconPoolCtrl != null) {
				SA.m_ItemIconPoolCtrl.Return(m_IapItemGetIcon);
			}
		}
		// The field is cleared even when the icon could not be returned, so a later open requests
		// a fresh icon.
		m_IapItemGetIcon = null;
    }   //ReleaseIcon()

    /// <summary>
    /// 削除されたときに呼ばれる関数.
    /// </summary>
	private void OnDestroy()
	{
		// Destroying the dialog returns the pooled icon so it does not stay parented under a
		// destroyed object.
		this.ReleaseIcon();
    }   //OnDestroy()
};  //ShopItemPurchaseResultDialogCtrl
