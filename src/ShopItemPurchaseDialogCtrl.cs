/*
 * Drives a modal shop purchase dialog that sells either a shop item or one step of skill or
 * equipment accessory capacity, paid in gold, silver or copper coins. Init must run first: it sets
 * the fixed labels, takes an item icon from the pool and binds every button. One of the three
 * OpenRq methods then fills m_ShopItemVO, redraws the visible panels from it and from the player's
 * coin balances, and starts the open animation. The plus and minus handlers change m_SelectedCount
 * and redraw. A purchase handler records the chosen currency and fires the purchase callback once,
 * and the close handler fires the close callback once. The caller then reads the result through
 * the getters, calls UpdateAfterBuy and CloseRq, and checks IsOpen or IsClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemPurchaseDialogCtrl : BaseDialogCtrl
{
	/// <summary>
	/// Set by whichever OpenRq method is used, and NONE only before the first open. UpdateParent
	/// shows the item panel for ITEM and the extension panel for both extension types.
	/// UpdateExtensionCount reads the skill counters for SKILL_EXTENSION and the equipment counters
	/// for any other value.
	/// </summary>
	public enum DIALOG_TYPE
	{
		NONE,
		ITEM,
		SKILL_EXTENSION,
		EQUIP_EXTENSION,
	}

	/// <summary>
	/// A purchase handler records this just before its callback fires, and GetPurchaseCurrency
	/// turns it into "G", "S" or "C".
	/// </summary>
	public enum PURCHASE_TYPE
	{
		SILVER,
		GOLD,
		COPPER
	}

	[SerializeField] Animator m_Animator;
	[SerializeField] Text m_TextTitle;
	[SerializeField] Text m_TextMessage;

	/// <summary>
	/// Label and value pairs for the player's balances. UpdateOwnCoinList shows either
	/// m_ObjectOwnOnlyCopper or m_ObjectOwnOthers, never both.
	/// </summary>
	[SerializeField] Text m_TextOwnSilverCoinParam;
	[SerializeField] Text m_TextOwnSilverCoinValue;
	[SerializeField] Text m_TextOwnGoldCoinParam;
	[SerializeField] Text m_TextOwnGoldCoinValue;
	[SerializeField] Text m_TextOwnCopperCoinParam;
	[SerializeField] Text m_TextOwnCopperCoinValue;
	[SerializeField] GameObject m_ObjectOwnOnlyCopper;
	[SerializeField] GameObject m_ObjectOwnOthers;

	[SerializeField] Transform m_ParentItemIconCtrl;
	[SerializeField] GameObject m_ItemIconCtrlPrefab;
	[SerializeField] Text m_TextItemName;
	[SerializeField] Text m_TextItemDescription;
	[SerializeField] Text m_TextItemOwnCountParam;
	[SerializeField] Text m_TextItemOwnCountValue;

	/// <summary>
	/// Unit price labels. UpdateItemPriceList toggles m_ObjectItemPriceOnlyCopper and
	/// m_ObjectItemPriceOthers opposite each other.
	/// </summary>
	[SerializeField] Text m_TextItemPriceSilverParam;
	[SerializeField] Text m_TextItemPriceSilverValue;
	[SerializeField] Text m_TextItemPriceGoldParam;
	[SerializeField] Text m_TextItemPriceGoldValue;
	[SerializeField] Text m_TextItemPriceCopperParam;
	[SerializeField] Text m_TextItemPriceCopperValue;
	[SerializeField] GameObject m_ObjectItemPriceOnlyCopper;
	[SerializeField] GameObject m_ObjectItemPriceOthers;

	[SerializeField] Text m_TextExtensionMessage;
	[SerializeField] Text m_TextExtensionParam;
	[SerializeField] Text m_TextExtensionCurrentValue;
	[SerializeField] Text m_TextExtensionNextValue;
	[SerializeField] Text m_TextExtensionMaxParam;

	[SerializeField] Text m_TextSelectedCount;

	/// <summary>
	/// Totals for the selected count, written by UpdateEstimateCost.
	/// </summary>
	[SerializeField] Image m_ImagePurchaseSilver;
	[SerializeField] Text m_TextPurchaseSilverParam;
	[SerializeField] Text m_TextPurchaseSilverValue;
	[SerializeField] Text m_TextPurchaseGoldParam;
	[SerializeField] Text m_TextPurchaseGoldValue;
	[SerializeField] Image m_ImagePurchaseCopper;
	[SerializeField] Text m_TextPurchaseCopperParam;
	[SerializeField] Text m_TextPurchaseCopperValue;
	[SerializeField] Text m_TextIteminfoParam;

	/// <summary>
	/// Init binds every button. The On and Off variants of silver and copper call the same handler,
	/// and that handler repeats the balance check, so tapping an Off button ends without a
	/// purchase.
	/// </summary>
	[SerializeField] ButtonCtrl m_ButtonMinusOne;
	[SerializeField] ButtonCtrl m_ButtonMinusTen;
	[SerializeField] ButtonCtrl m_ButtonPlusOne;
	[SerializeField] ButtonCtrl m_ButtonPlusTen;
	[SerializeField] ButtonCtrl m_ButtonClose;
	[SerializeField] ButtonCtrl m_ButtonCloseWithCopper;
	[SerializeField] ButtonCtrl m_ButtonPurchaseGold;
	[SerializeField] ButtonCtrl m_ButtonPurchaseSilverOn;
	[SerializeField] ButtonCtrl m_ButtonPurchaseSilverOff;
	[SerializeField] ButtonCtrl m_ButtonPurchaseCopperOn;
	[SerializeField] ButtonCtrl m_ButtonPurchaseCopperOff;
	[SerializeField] ButtonCtrl m_ButtonIteminfo;
	[SerializeField] Text m_TextButtonPurchaseGold;
	[SerializeField] GameObject m_ObjectPurchaseOnlyCopper;
	[SerializeField] GameObject m_ObjectPurchaseOthers;
	[SerializeField] GameObject m_ObjectPurchaseOthers_Silver;
	[SerializeField] GameObject m_ObjectPurchaseOthers_ItemInfo;

	[SerializeField] Text m_TextSaleValue;

	[SerializeField] GameObject m_ObjectItemDescriptionParent;
	[SerializeField] GameObject m_ObjectExtensionDescriptionParent;

	/// <summary>
	/// Quantity being bought. It is reset to 1 on every open and after each purchase. The plus and
	/// minus handlers clamp it between 1 and the remaining stock or OutGameConst.purchaseMaxCount,
	/// and set it to 0 when stock_num is 0.
	/// </summary>
	private int m_SelectedCount;

	/// <summary>
	/// Each callback fires at most once per open. Its handler nulls it right after the call, so
	/// further taps do nothing until an OpenRq method stores a new one.
	/// </summary>
	private System.Action<bool> m_CallbackPurchase;
	private System.Action m_CallbackClose;

	private DIALOG_TYPE m_DialogType = DIALOG_TYPE.NONE;
	/// <summary>
	/// Holds SILVER, the first enum value, until a purchase handler sets it. GetConfirmMessage and
	/// GetPurchaseCurrency therefore report silver if they are read before any purchase.
	/// </summary>
	private PURCHASE_TYPE m_PurchaseType;

	/// <summary>
	/// Pooled icon requested once in Init and reused across opens. OnDestroy hands it back to the
	/// pool.
	/// </summary>
	private cItemIconController m_ItemIcon = null;

	/// <summary>
	/// Source of every price, stock and time-limit value the dialog shows. Extension dialogs
	/// replace it with a new object that carries only gold and silver prices and a copper price of
	/// 0.
	/// </summary>
	private ShopItemListVO.ShopItemVO m_ShopItemVO;

	//---------------------------------------------
	//Event MonoBehaviour
	//---------------------------------------------
	void OnDestroy()
	{
		// If Init never ran, no icon was requested, so there is nothing to return.
		if( m_ItemIcon != null )
		{
			SA.m_ItemIconPoolCtrl.Return( m_ItemIcon );
		}
	}

	//---------------------------------------------
	private void CreateIcon( string itemId )
	{
		// Fallbacks for an icon_type that matches no case. The category stays 3, the same value
		// the oth case sets, and the next lines overwrite the rarity from the master record
		// anyway.
		int category = 3;
		uint rarity = 10;

		item_mast_VO item_mast_vo = item_mast_Proxy.GetItemMasterFromID(itemId);

		rarity = item_mast_vo.rarity;
		switch (item_mast_vo.icon_type)
		{
			case "gft":
				category = 4;
				break;
			case "oth":
				category = 3;
				break;
			case "bg":
				category = 6;
				break;
			case "cos":
				category = 5;
				break;
			case "con":
				category = 7;
				break;
		}

		// Extension items replace the master rarity with a fixed value.
		if (item_mast_Proxy.IsEquipExtensionItem(itemId) 
			|| item_mast_Proxy.IsSkillExtensionItem(itemId))
		{
			rarity = 40; //40はレア度「スペシャル」
		}

		// Needs the icon that Init put in m_ItemIcon. The rarity frame is hidden right after
		// initialization.
		m_ItemIcon.Initialize(category, itemId, null, (RarityType)rarity);

		m_ItemIcon.SetActiveRarity(false);
	}

	//-------------------------------------------------------
	/// <summary>
	/// ダイアログの初期化を行います.
	/// </summary>
	public void Init()
	{
		// The count is set to 1 and displayed here, so the counter has text before any open.
		m_SelectedCount = 1;
		m_TextMessage.text = text_mast_Proxy.Get_string("SHOP_PURCHASE_ITEM_DIALOG_MESSAGE");
		m_TextOwnSilverCoinParam.text = text_mast_Proxy.Get_string("SHOP_OWN_SILVER_CURRENCY_LABEL");
		m_TextOwnGoldCoinParam.text = text_mast_Proxy.Get_string("SHOP_OWN_GOLD_CURRENCY_LABEL");
		m_TextOwnCopperCoinParam.text = text_mast_Proxy.Get_string("SHOP_OWN_COPPER_CURRENCY_LABEL");
		m_TextItemOwnCountParam.text = text_mast_Proxy.Get_string("SHOP_ITEM_OWN_LABEL");
		m_TextItemPriceSilverParam.text = text_mast_Proxy.Get_string("SHOP_COST_TEXT");
		m_TextItemPriceGoldParam.text = text_mast_Proxy.Get_string("SHOP_COST_TEXT");
		m_TextItemPriceCopperParam.text = text_mast_Proxy.Get_string("SHOP_COST_TEXT");

		UpdateSelectedCount(m_SelectedCount);

		m_TextPurchaseSilverParam.text = text_mast_Proxy.Get_string("SHOP_CONSUMPTION_TEXT");
		m_TextPurchaseGoldParam.text = text_mast_Proxy.Get_string("SHOP_CONSUMPTION_TEXT");
		m_TextPurchaseCopperParam.text = text_mast_Proxy.Get_string("SHOP_CONSUMPTION_TEXT");

		m_TextIteminfoParam.text = text_mast_Proxy.Get_string("SHOP_JUMP_ITEMINFO");

		// Only the first Init takes an icon from the pool, so calling Init again reuses the same
		// icon.
		if (m_ItemIcon == null )
		{
			m_ItemIcon = SA.m_ItemIconPoolCtrl.Request(m_ParentItemIconCtrl);
		}

		//ボタン
		m_ButtonMinusOne.SetOnPointerClickCallback( OnClickMinusOne );
		m_ButtonMinusTen.SetOnPointerClickCallback( OnClickMinusTen );
		m_ButtonPlusOne.SetOnPointerClickCallback( OnClickPlusOne );
		m_ButtonPlusTen.SetOnPointerClickCallback( OnClickPlusTen );
		m_ButtonClose.SetOnPointerClickCallback( OnClickClose );
		m_ButtonCloseWithCopper.SetOnPointerClickCallback( OnClickClose );
		m_ButtonPurchaseGold.SetOnPointerClickCallback( OnClickPurchaseWithGoldCoin );
		m_ButtonPurchaseSilverOn.SetOnPointerClickCallback( OnClickPurchaseWithSilverCoin );
		m_ButtonPurchaseSilverOff.SetOnPointerClickCallback( OnClickPurchaseWithSilverCoin );
		m_ButtonPurchaseCopperOn.SetOnPointerClickCallback( OnClickPurchaseWithCopperCoin );
		m_ButtonPurchaseCopperOff.SetOnPointerClickCallback( OnClickPurchaseWithCopperCoin );
		m_ButtonIteminfo.SetOnPointerClickCallback( OnClickPurchaseWithIteminfo );

		// Runs last, after every label above has been assigned.
		JalbeBex.ScenarioTranslator.Me.TranslateGameObject( gameObject );
	}

	//-------------------------------------------------------
	/// <summary>
	/// Open処理をリクエストします.
	/// </summary>
	private void OpenRq(System.Action<bool> callbackPurchase, System.Action callbackClose, bool isPlaySe = true)
	{
		// OpenRq stores the callbacks and pushes OnClickClose onto the back-key stack, and CloseRq
		// pops it. Each open must be paired with exactly one CloseRq to keep that stack balanced.
		m_Animator.SetTrigger("Open");

		m_CallbackPurchase = callbackPurchase;
		m_CallbackClose = callbackClose;

		if (isPlaySe)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.OPEN);
		}
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnClickClose);
	}

	//-------------------------------------------------------
	/// <summary>
	/// アイテムを開くリクエストをします.
	/// </summary>
	public void OpenRqWithItem(
		ShopItemListVO.ShopItemVO shopItemVO,
		System.Action<bool> callbackPurchase,
		System.Action callbackClose,
		bool isPlaySe = true)
	{
		// The order matters here. m_SelectedCount and m_ShopItemVO must be set before the refresh
		// calls below, because the cost, count, stock and button updates all read them. CreateIcon
		// needs the pooled icon from Init.
		m_SelectedCount = 1;

		m_ShopItemVO = shopItemVO;

		m_DialogType = DIALOG_TYPE.ITEM;

		m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_PURCHASE_ITEM_DIALOG_TITLE");
		// The shop master lookup by goods_id supplies the name and description, while the icon is
		// built from item_id.
		shop_mast_VO ShopMasterVO = shop_mast_Proxy.GetItemMasterFromGoodsId(shopItemVO.goods_id);

		m_TextItemName.text = ShopMasterVO.name;
		m_TextItemDescription.text = ShopMasterVO.desc.ToCorrectLine();

		//アイテムアイコンの作成
		CreateIcon(shopItemVO.item_id);
		UpdateStock();
		UpdateOwnCoinList();
		UpdatePurchaseButtonList();
		UpdateItemPriceList();
		UpdateLeftTime();
		UpdateSelectedCount(m_SelectedCount);
		UpdateEstimateCost();
		UpdateCurrency();
		UpdateParent();

		OpenRq(callbackPurchase, callbackClose, isPlaySe);
	}

	//-------------------------------------------------------
	/// <summary>
	/// スキル拡張を開くリクエストをします.
	/// </summary>
	public void OpenRqWithSkillExtension(
		System.Action<bool> callbackPurchase,
		System.Action callbackClose,
		bool isPlaySe = true)
	{
		// Extension dialogs skip CreateIcon, UpdateStock, UpdateItemPriceList and UpdateLeftTime,
		// so those views keep whatever they last showed.
		m_SelectedCount = 1;

		m_DialogType = DIALOG_TYPE.SKILL_EXTENSION;
		m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_SKILL_EXTENSION_DIALOG_TITLE");

		// The number inserted here is the same increment that UpdateExtensionCount adds to the
		// current capacity.
		m_TextExtensionMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_SKILL_EXTENSION_DIALOG_MESSAGE"), SVO.gold_shop.GetSkillExtensionCount());
		m_TextExtensionParam.text = text_mast_Proxy.Get_string("SHOP_SKILL_EXTENSION_DIALOG_LABEL");

		//スキル拡張に関しては個別で所持チェックしない
		//なので、ここでシミュレーションしたものを保持する
		m_ShopItemVO = new ShopItemListVO.ShopItemVO();
		m_ShopItemVO.gold_price = SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.ADD_SKILL_ACCESSORY_BOX);
		m_ShopItemVO.silver_price = SVO.gold_shop.GetCostSilver(GoldShopListVO.CATEGORY.ADD_SKILL_ACCESSORY_BOX);
		// The copper price is fixed at 0, so the copper total always reads 0 in extension dialogs.
		m_ShopItemVO.copper_price = 0;

		UpdateOwnCoinList();
		UpdatePurchaseButtonList();
		UpdateEstimateCost();
		UpdateCurrency();
		UpdateParent();
		UpdateExtensionCount();

		OpenRq(callbackPurchase, callbackClose, isPlaySe);
	}

	//-------------------------------------------------------
	/// <summary>
	/// 装備拡張を開くリクエストをします.
	/// </summary>
	public void OpenRqWithEquipExtension(
		System.Action<bool> callbackPurchase,
		System.Action callbackClose,
		bool isPlaySe = true)
	{
		// Same flow as OpenRqWithSkillExtension, using the equipment increment, labels and prices
		// instead.
		m_SelectedCount = 1;

		m_DialogType = DIALOG_TYPE.EQUIP_EXTENSION;
		m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_EQUIP_EXTENSION_DIALOG_TITLE");

		m_TextExtensionMessage.text = string.Format(text_mast_Proxy.Get_string("SHOP_EQUIP_EXTENSION_DIALOG_MESSAGE"), SVO.gold_shop.GetEquipExtensionCount());
		m_TextExtensionParam.text = text_mast_Proxy.Get_string("SHOP_EQUIP_EXTENSION_DIALOG_LABEL");

		//装備拡張に関しては個別で所持チェックしない
		//なので、ここでシミュレーションしたものを保持する
		m_ShopItemVO = new ShopItemListVO.ShopItemVO();
		m_ShopItemVO.gold_price = SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.ADD_EQUIP_ACCESSORY_BOX);
		m_ShopItemVO.silver_price = SVO.gold_shop.GetCostSilver(GoldShopListVO.CATEGORY.ADD_EQUIP_ACCESSORY_BOX);
		m_ShopItemVO.copper_price = 0;

		UpdateOwnCoinList();
		UpdatePurchaseButtonList();
		UpdateEstimateCost();
		UpdateCurrency();
		UpdateParent();
		UpdateExtensionCount();

		OpenRq(callbackPurchase, callbackClose, isPlaySe);
	}

	//-------------------------------------------------------
	/// <summary>
	/// 購入後の処理
	/// </summary>
	public void UpdateAfterBuy()
	{
		// The bought quantity is subtracted from the displayed stock, then the count resets to 1
		// and the views redraw. For example, stock 5 with 3 bought leaves stock 2 and count 1. The
		// callbacks are not restored, so the purchase buttons stay inert until the next OpenRq.
		m_ShopItemVO.stock_num -= m_SelectedCount;
		m_SelectedCount = 1;

		UpdateStock();
		UpdateCurrency();
		UpdateEstimateCost();
		UpdateSelectedCount( m_SelectedCount );
		UpdatePurchaseButtonList();
	}

	//---------------------------------------------------
	/// <summary>
	/// 購入可能数が満たしているか判定します.
	/// </summary>
	public bool IsFull()
	{
		//購入上限数なしの場合
		if( m_ShopItemVO.max_stock_num == -1 )
		{
			return false;
		}

		// Only an item with a stock limit whose stock_num is exactly 0 counts as full.
		return (m_ShopItemVO.stock_num == 0);
	}

	//---------------------------------------------------
	/// <summary>
	/// スキル拡張の情報を更新します.
	/// </summary>
	public void UpdateExtensionCount()
	{
		int currentExtensionCount = 0;
		int nextExtensionCount = 0;
		int extensionCountMax = 0;

		if( m_DialogType == DIALOG_TYPE.SKILL_EXTENSION )
		{
			currentExtensionCount = SVO.user_data.max_skl_accessory_cnt;
			// The next value is the current capacity plus the per-purchase increment. For example,
			// current 20 with increment 5 gives 25.
			nextExtensionCount = SVO.user_data.max_skl_accessory_cnt + SVO.gold_shop.GetSkillExtensionCount();
			extensionCountMax = SVO.user_data.max_skl_accessory_cnt_limit;
		}
		else
		{
			currentExtensionCount = SVO.user_data.max_equ_accessory_cnt;
			nextExtensionCount = SVO.user_data.max_equ_accessory_cnt + SVO.gold_shop.GetEquipExtensionCount();
			extensionCountMax = SVO.user_data.max_equ_accessory_cnt_limit;
		}

		m_TextExtensionCurrentValue.text = string.Format( text_mast_Proxy.Get_string("SHOP_EXTENSION_DIALOG_COUNT_FORMAT"), currentExtensionCount );
		m_TextExtensionNextValue.text = string.Format( text_mast_Proxy.Get_string("SHOP_EXTENSION_DIALOG_COUNT_YELLOW_FORMAT"), nextExtensionCount );
		m_TextExtensionMaxParam.text = text_mast_Proxy.Get_string("SHOP_EXTENSION_MAX_TEXT");
		// The max label appears when the next value reaches or passes the limit. With a limit of
		// 25, the example above shows it.
		m_TextExtensionMaxParam.SetActive( nextExtensionCount >= extensionCountMax );
	}

	//---------------------------------------------------
	/// <summary>
	/// コインの所持数の情報を更新します.
	/// </summary>
	public void UpdateCurrency()
	{
		// Silver and gold are formatted with 6 digits, copper with
		// OutGameConst.CopperStringLength.
		m_TextOwnSilverCoinValue.text = SVO.user_data.silver_coin.ToStringNumberDigit(6);
		m_TextOwnGoldCoinValue.text = SVO.user_data.gold_coin.ToStringNumberDigit(6);
		m_TextOwnCopperCoinValue.text = SVO.user_data.copper_coin.ToStringNumberDigit(OutGameConst.CopperStringLength);
	}

	//---------------------------------------------------
	/// <summary>
	/// 合計費用の表示を更新します.
	/// </summary>
	public void UpdateEstimateCost()
	{
		//合計費用
		m_TextPurchaseSilverValue.text = ((m_ShopItemVO.silver_price * m_SelectedCount)).ToString();
		// Each total is the unit price times m_SelectedCount. For example, gold_price 30 with
		// count 4 shows 120. A count of 0 shows 0 in every currency.
		m_TextPurchaseGoldValue.text = ((m_ShopItemVO.gold_price * m_SelectedCount)).ToString();
		m_TextPurchaseCopperValue.text = ((m_ShopItemVO.copper_price * m_SelectedCount)).ToString();
	}

	//---------------------------------------------------
	/// <summary>
	/// どのリストを表示するか.
	/// </summary>
	private void UpdateParent()
	{
		//アイテムの表示、スキル拡張・装備拡張の表示
		m_ObjectItemDescriptionParent.SetActive((m_DialogType == DIALOG_TYPE.ITEM));
		// Both extension types share one panel, and NONE hides both panels.
		m_ObjectExtensionDescriptionParent.SetActive((
			m_DialogType == DIALOG_TYPE.EQUIP_EXTENSION || m_DialogType == DIALOG_TYPE.SKILL_EXTENSION));
	}

	//---------------------------------------------
	/// <summary>
	/// 所持数リストの更新をします.
	/// </summary>
	private void UpdateOwnCoinList()
	{
		//金銀の表示、銅のみの表示
		bool isActiveGoldAndSilver = !IsActiveGoldAndSilver();
		// The local is true only when the gold and silver prices are both 0. In that case the
		// copper-only balance row is shown and the gold and silver row is hidden.
		m_ObjectOwnOnlyCopper.SetActive( isActiveGoldAndSilver );
		m_ObjectOwnOthers.SetActive( !isActiveGoldAndSilver );
	}

	//---------------------------------------------
	/// <summary>
	/// 所持数の更新をします.
	/// </summary>
	private void UpdateStock()
	{
		// A limit of -1 shows the infinite label. Otherwise stock_num and max_stock_num fill {0}
		// and {1} of the format.
		if( m_ShopItemVO.max_stock_num == -1 )
		{
			m_TextItemOwnCountValue.text = text_mast_Proxy.Get_string("SHOP_ITEM_OWN_INFINITE_VALUE");
		}
		else
		{
			m_TextItemOwnCountValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_ITEM_OWN_VALUE_FORMAT"), m_ShopItemVO.stock_num, m_ShopItemVO.max_stock_num);
		}
	}

	//---------------------------------------------
	/// <summary>
	/// 費用リストの更新をします.
	/// </summary>
	private void UpdateItemPriceList()
	{
		//何が表示されるかどうかを判定
		bool isActiveGoldAndSilver = !IsActiveGoldAndSilver();
		// Uses the same layout rule as UpdateOwnCoinList, applied to the unit price rows.
		m_ObjectItemPriceOnlyCopper.SetActive( isActiveGoldAndSilver );
		m_ObjectItemPriceOthers.SetActive( !isActiveGoldAndSilver );

		// The discount flag picks which format the gold and silver unit prices use.
		if(m_ShopItemVO.is_discount)
		{
			//割引する場合、"SHOP_DISCOUNT_CURRENCY_FORMAT"
			//割引しない場合、"SHOP_NOT_DISCOUNT_CURRENCY_FORMAT"
			m_TextItemPriceSilverValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_DISCOUNT_CURRENCY_FORMAT"), m_ShopItemVO.silver_price);

			m_TextItemPriceGoldValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_DISCOUNT_CURRENCY_FORMAT"), m_ShopItemVO.gold_price);

			m_TextItemPriceCopperValue.text = string.Format(
				text_mast_Proxy.Get_string("SHOP_DISCOUNT_CURRENCY_FORMAT"),  m_ShopItemVO.copper_price);
		}
		else
		{
			m_TextItemPriceSilverValue.text = string.Format(
				text_mast_Proxy.Get_string("SHOP_NOT_DISCOUNT_CURRENCY_FORMAT"), m_ShopItemVO.silver_price);

			m_TextItemPriceGoldValue.text = string.Format(
				text_mast_Proxy.Get_string("SHOP_NOT_DISCOUNT_CURRENCY_FORMAT"), m_ShopItemVO.gold_price);

			m_TextItemPriceCopperValue.text = string.Format(
				text_mast_Proxy.Get_string("SHOP_DISCOUNT_CURRENCY_FORMAT"), m_ShopItemVO.copper_price);
		}
	}

	//---------------------------------------------
	/// <summary>
	/// 購入ボタンリストの更新をします.
	/// </summary>
	private void UpdatePurchaseButtonList()
	{
		bool isActiveGoldAndSilver = !IsActiveGoldAndSilver();
		// Only one of the copper-only and mixed purchase groups is active at a time.
		m_ObjectPurchaseOnlyCopper.gameObject.SetActive( isActiveGoldAndSilver );
		m_ObjectPurchaseOthers.gameObject.SetActive( !isActiveGoldAndSilver );

		//銀貨とIteminfoパネルの制御
		if( !isActiveGoldAndSilver )
		{
			// The silver and item-info subpanels are updated only in the mixed layout. In the
			// copper-only layout they keep their last state.
			m_ObjectPurchaseOthers_Silver.SetActive( IsActiveSilver() );
			m_ObjectPurchaseOthers_ItemInfo.SetActive( IsActiveIteminfo() );
		}

		//銀で購入できる場合
		if( IsEnoughSilver() )
		{
			// Silver and copper each swap an enabled button and a disabled button according to
			// affordability. The gold button always stays, and only its label changes.
			m_ButtonPurchaseSilverOn.gameObject.SetActive( true );
			m_ButtonPurchaseSilverOff.gameObject.SetActive( false );
		}
		//できない場合
		else
		{
			m_ButtonPurchaseSilverOn.gameObject.SetActive( false );
			m_ButtonPurchaseSilverOff.gameObject.SetActive( true );
		}

		//銅貨で購入できる場合
		if( IsEnoughCopper() )
		{
			m_ButtonPurchaseCopperOn.gameObject.SetActive( true );
			m_ButtonPurchaseCopperOff.gameObject.SetActive( false );
		}
		//できない場合
		else
		{
			m_ButtonPurchaseCopperOn.gameObject.SetActive( false );
			m_ButtonPurchaseCopperOff.gameObject.SetActive( true );
		}

		//金貨で購入できる場合
		if( IsEnoughGold() )
		{
			m_TextButtonPurchaseGold.text = text_mast_Proxy.Get_string("SHOP_PURCHASE_GOLD_BUTTON_LABEL");
		}
		//できない場合
		else
		{
			m_TextButtonPurchaseGold.text = text_mast_Proxy.Get_string("SHOP_PURCHASE_NOT_ENOUGH_GOLD_BUTTON_LABEL");
		}
	}

	//--------------------------------------------
	/// <summary>
	/// 残り日を更新します.
	/// </summary>
	private void UpdateLeftTime()
	{
		//割引中の場合は残り日数
		string leftTimeTotalStr = string.Empty;

		if(m_ShopItemVO.is_discount)
		{
			// Both limits are Unix times converted to local time, and only the month and day are
			// shown. The discount text comes first and the validity text is appended after it.
			// With neither flag set, the label is cleared to an empty string.
			System.DateTime discountTime = TimeUtil.UnixTimeToDateTime(m_ShopItemVO.discount_to).ToLocalTime();
			leftTimeTotalStr += string.Format(text_mast_Proxy.Get_string("SHOP_DISCOUNT_EVENT_LIMIT_FORMAT"), m_ShopItemVO.discount_rate, discountTime.Month, discountTime.Day);
		}

		//有効期間がある場合
		if(m_ShopItemVO.is_validation)
		{
			System.DateTime timeLimit = TimeUtil.UnixTimeToDateTime(m_ShopItemVO.validation_to_time).ToLocalTime();
			leftTimeTotalStr += string.Format(text_mast_Proxy.Get_string("SHOP_VALIDATION_LIMIT_FORMAT"), timeLimit.Month, timeLimit.Day);
		}

		m_TextSaleValue.text = leftTimeTotalStr;
	}

	//---------------------------------------------
	/// <summary>
	/// 金貨が足りるか判定.
	/// </summary>
	private bool IsEnoughGold()
	{
		// A zero balance fails even when the total is 0, for example a count of 0 on empty stock.
		// Otherwise the balance is compared with price times count. For example, 100 gold against
		// price 30 and count 4 (a total of 120) fails.
		if( SVO.user_data.gold_coin == 0 )
		{
			return false;
		}

		if( SVO.user_data.gold_coin < ((int)m_ShopItemVO.gold_price * m_SelectedCount) )
		{
			return false;
		}

		return true;
	}

	//---------------------------------------------
	/// <summary>
	/// 銀貨が足りるか判定.
	/// </summary>
	private bool IsEnoughSilver()
	{
		// Same rule as IsEnoughGold, applied to silver.
		if( SVO.user_data.silver_coin == 0 )
		{
			return false;
		}

		if( SVO.user_data.silver_coin < ((int)m_ShopItemVO.silver_price * m_SelectedCount) )
		{
			return false;
		}

		return true;
	}

	//---------------------------------------------
	/// <summary>
	/// 銅貨が足りるか判定.
	/// </summary>
	private bool IsEnoughCopper()
	{
		// Same rule for copper. Because a copper price of 0 makes the total 0, any nonzero copper
		// balance passes.
		if( SVO.user_data.copper_coin == 0 )
		{
			return false;
		}

		if( SVO.user_data.copper_coin < (m_ShopItemVO.copper_price * m_SelectedCount) )
		{
			return false;
		}

		return true;
	}

	//---------------------------------------------
	/// <summary>
	/// 金銀どちらもActiveにするか.
	/// ActiveでないときはOffにする.
	/// </summary>
	private bool IsActiveGoldAndSilver()
	{
		// True when gold or silver has any price. The callers negate it to decide when to use the
		// copper-only layout.
		return (m_ShopItemVO.gold_price != 0 || m_ShopItemVO.silver_price != 0);
	}

	//---------------------------------------------
	/// <summary>
	/// 銀貨をActiveにするか.
	/// ActiveでないときはOffにする.
	/// </summary>
	private bool IsActiveSilver()
	{
		return !(m_ShopItemVO.silver_price == 0);
	}

	//---------------------------------------------
	/// <summary>
	/// IteminfoボタンをActiveにするかどうか.
	/// </summary>
	private bool IsActiveIteminfo()
	{
		//銀以外を購入しようとしてて、かつ、ハピボのアイテムの場合はIteminfo購入ボタンも表示
		if( !IsActiveSilver() && OutGameUtility.isHappyboxByItemId( m_ShopItemVO.goods_id ) )
		{
			return true;
		}

		return false;
	}

	//---------------------------------------------
	/// <summary>
	/// ダイアログが開いているかどうか.
	/// </summary>
	public bool IsOpen()
	{
		// An animator in transition counts as not open. Only the settled OpenLoop state on layer 0
		// returns true.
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

	//---------------------------------------------------
	/// <summary>
	/// クローズ処理をリクエストします.
	/// </summary>
	public void CloseRq(bool isPlaySe = true)
	{
		// Pops the back-key callback that OpenRq pushed, whether or not the close came from the
		// back key.
		m_Animator.SetTrigger("Close");
		if (isPlaySe)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.CLOSE);
		}

		SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
	}

	//---------------------------------------------------
	/// <summary>
	/// クローズ処理の完了確認
	/// </summary>
	public bool IsClose()
	{
		// Same rule as IsOpen, but for the settled CloseLoop state.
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

	//---------------------------------------------
	/// <summary>
	/// GameObjectのアクティブ状態を設定します.
	/// </summary>
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	//---------------------------------------------
	/// <summary>
	/// 購入したものは金貨か判定
	/// </summary>
	public bool IsPurchasedGold()
	{
		return m_PurchaseType == PURCHASE_TYPE.GOLD;
	}

	//---------------------------------------------
	/// <summary>
	/// 購入の際に使用した通貨のタイプを取得
	/// </summary>
	public string GetPurchaseCurrency()
	{
		if (m_PurchaseType == PURCHASE_TYPE.GOLD)
		{
			return "G";
		}
		else if (m_PurchaseType == PURCHASE_TYPE.SILVER)
		{
			return "S";
		}

		return "C";
	}

	//---------------------------------------------
	/// <summary>
	/// 選択したアイテムの名前を取得
	/// </summary>
	public string GetSelectItemName()
	{
		shop_mast_VO ShopMasterVO = shop_mast_Proxy.GetItemMasterFromGoodsId(m_ShopItemVO.goods_id);
		return ShopMasterVO.name;
	}

	//---------------------------------------------
	/// <summary>
	/// 購入アイテム数を取得.
	/// </summary>
	public int GetSelectedCount()
	{
		return m_SelectedCount;
	}

	//----------------------------------
	/// <summary>
	/// 選択数を表示します.
	/// </summary>
	private void UpdateSelectedCount(int count)
	{
		// Reuses the extension count format to display the quantity.
		m_TextSelectedCount.text = string.Format(text_mast_Proxy.Get_string("SHOP_EXTENSION_DIALOG_COUNT_FORMAT"), count);
	}

	//---------------------------------------------
	/// <summary>
	/// -1ボタンイベント
	/// </summary>
	private void OnClickMinusOne() 
	{
		// No bound is applied here. UpdateMinusButton clamps the count afterwards.
		m_SelectedCount -= 1;
		UpdateMinusButton();
	}

	//---------------------------------------------
	/// <summary>
	/// -10ボタンイベント
	/// </summary>
	private void OnClickMinusTen() 
	{
		m_SelectedCount -= 10;
		UpdateMinusButton();
	}

	//---------------------------------------------
	/// <summary>
	/// +1ボタンイベント
	/// </summary>
	private void OnClickPlusOne() 
	{
		m_SelectedCount += 1;
		UpdatePlusButton();
	}

	//---------------------------------------------
	/// <summary>
	/// +10ボタンイベント
	/// </summary>
	private void OnClickPlusTen() 
	{
		m_SelectedCount += 10;
		UpdatePlusButton();
	}

	//---------------------------------------------
	/// <summary>
	/// +ボタン用の更新処理.
	/// </summary>
	private void UpdatePlusButton()
	{
		//数の最大値を超えない選別をしております.
		//注意）在庫数がなくなる場合も考慮しております.
		if( m_ShopItemVO.max_stock_num != -1 )
		{
			// With a stock limit, the count is capped at the remaining stock. For example, stock 5
			// and count 1 plus ten gives 11, which is capped to 5. Without a limit, the cap is
			// OutGameConst.purchaseMaxCount.
			if( m_SelectedCount >= m_ShopItemVO.stock_num )
			{
				m_SelectedCount = m_ShopItemVO.stock_num;
			}
		}
		else if( m_SelectedCount >= OutGameConst.purchaseMaxCount )
		{
			m_SelectedCount = OutGameConst.purchaseMaxCount;
		}

		//更新処理を走らせます.
		UpdateEstimateCost();
		UpdateSelectedCount(m_SelectedCount);
		UpdatePurchaseButtonList();

		SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.ENTER_1);
	}

	//---------------------------------------------
	/// <summary>
	/// -ボタン用の更新処理.
	/// </summary>
	private void UpdateMinusButton()
	{
		//最小値を超えない選別をしております.
		if( m_SelectedCount < 1 )
		{

			//注意）在庫数がなくなる場合も考慮しております.
			m_SelectedCount = 1;

			// Empty stock forces the count to 0, so the totals and affordability reflect nothing
			// to buy. For example, count 3 minus ten gives -7, which becomes 1, or 0 when
			// stock_num is 0.
			if( m_ShopItemVO.stock_num == 0 )
			{
				m_SelectedCount = 0;
			}
		}

		//更新処理を走らせます.
		UpdateEstimateCost();
		UpdateSelectedCount(m_SelectedCount);
		UpdatePurchaseButtonList();

		SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.ENTER_1);
	}

	//---------------------------------------------
	/// <summary>
	/// 購入確認メッセージを取得.
	/// </summary>
	public string GetConfirmMessage()
	{
		string property = string.Empty;
		string currencyMessage = string.Empty;
		int copper = 0;

		if (m_PurchaseType == PURCHASE_TYPE.GOLD)
		{
			currencyMessage = text_mast_Proxy.Get_string("SHOP_GOLD_CURRENCY");
			// The local named copper holds the total in whichever currency was chosen, not only
			// copper.
			copper = m_ShopItemVO.gold_price * m_SelectedCount;
			property = text_mast_Proxy.Get_string("SHOP_ITEM_PURCHASE_CONFIRM_MESSAGE_GOLD");
		}
		if ( m_PurchaseType == PURCHASE_TYPE.SILVER)
		{
			currencyMessage = text_mast_Proxy.Get_string("SHOP_SILVER_CURRENCY");
			copper = m_ShopItemVO.silver_price * m_SelectedCount;
			property = text_mast_Proxy.Get_string("SHOP_ITEM_PURCHASE_CONFIRM_MESSAGE_SILVER");
		}
		if (m_PurchaseType == PURCHASE_TYPE.COPPER)
		{
			currencyMessage = text_mast_Proxy.Get_string("SHOP_COPPER_CURRENCY");
			copper = m_ShopItemVO.copper_price * m_SelectedCount;
			property = text_mast_Proxy.Get_string("SHOP_ITEM_PURCHASE_CONFIRM_MESSAGE_COPPER");
		}

		// The format arguments are {0} the currency name, {1} the total, {2} the item name
		// currently shown on screen and {3} the count.
		string result = string.Format(property, currencyMessage, copper, m_TextItemName.text, m_SelectedCount);

		return result;
	}

	//---------------------------------------------
	/// <summary>
	/// 閉じる時のイベント登録先.
	/// </summary>
	private void OnClickClose()
	{
		// After the first close of an open, this returns early, so another tap or back-key press
		// does nothing and plays no sound.
		if (m_CallbackClose == null)
		{
			return;
		}

		m_CallbackClose();
		m_CallbackClose = null;

		SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.CANCEL);
	}

	//---------------------------------------------
	/// <summary>
	/// 銀貨で購入ボタンを押下時の処理.
	/// </summary>
	private void OnClickPurchaseWithSilverCoin()
	{
		if (m_CallbackPurchase == null)
		{
			return;
		}

		// When silver is short, the handler returns silently and keeps the callback, so the player
		// can lower the count and try again.
		if ( !IsEnoughSilver() )
		{
			return;
		}

		//購入に使用したものを保持
		m_PurchaseType = PURCHASE_TYPE.SILVER;
		m_CallbackPurchase(true);
		m_CallbackPurchase = null;

		SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.ENTER_1);
	}

	//---------------------------------------------
	/// <summary>
	/// 金貨で購入ボタンを押下時の処理.
	/// </summary>
	private void OnClickPurchaseWithGoldCoin()
	{
		if (m_CallbackPurchase == null)
		{
			return;
		}

		//βの場合、所持チェックを通過しない場合、保持処理をしない.
		if ( SVO.common_defines.is_obt_progress && !IsEnoughGold())
		{
			// In that mode, an unaffordable gold purchase opens an error dialog and keeps the
			// callback.
			SA.m_CommonDialogCtrl.OpenShopOBTError(null);
			return;
		}

		//購入に使用したものを保持
		m_PurchaseType = PURCHASE_TYPE.GOLD;
		//betaの場合は所持チェックを渡す必要はないのですが、ここから処理スタートの場合も考慮して
		//isEnoughGoldを使用する方法をとりました.
		m_CallbackPurchase(IsEnoughGold());
		// Unlike silver and copper, gold fires the callback even when the balance is short,
		// passing false. The callback is consumed either way, so the caller must handle the
		// shortfall.
		m_CallbackPurchase = null;
		SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.ENTER_1);
	}

	//---------------------------------------------
	/// <summary>
	/// 銅貨で購入ボタンを押下時の処理イベント.
	/// </summary>
	private void OnClickPurchaseWithCopperCoin()
	{
		//コールバック関数の参照がない場合
		if (m_CallbackPurchase == null)
		{
			return;
		}

		//所持している銅貨が足りない場合
		if (!IsEnoughCopper())
		{
			return;
		}

		//購入に使用したものを保持
		m_PurchaseType = PURCHASE_TYPE.COPPER;
		// Runs only after both checks pass, so the callback always receives true here.
		m_CallbackPurchase(true);
		m_CallbackPurchase = null;

		SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.ENTER_1);
	}

	//---------------------------------------------
	/// <summary>
	/// Iteminfoで購入ボタンを押下時の処理.
	/// </summary>
	private void OnClickPurchaseWithIteminfo()
	{
		// Neither uses nor clears the purchase callback. It only opens a web view keyed by
		// goods_id, and the dialog stays open.
		SA.m_SoundManagerCtrl.PlayCommonSE(Constants.TableConstant.COMMON_SE.ENTER_1);
		//Ｗｅｂビューを起動する
		SA.m_CommonMenuCtrl.LoadOrginalWebView( OutGameUtility.getHappyboxWebSKey(m_ShopItemVO.goods_id) );
	}
}
