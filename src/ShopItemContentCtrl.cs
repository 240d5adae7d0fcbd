/*
 * Shows one regular shop item row, with a pooled item icon, name, description, prices in three
 * currencies, stock and time limits. Init stores the item first because UpdateStock,
 * UpdateCurrencyList and UpdateLeftTime all read m_ShopItemVO. The icon is requested from the pool
 * on the first Init, reused on later ones and returned on destroy. A click passes this row and its
 * item to the callback. UpdateStock can be called again to refresh the stock display and button
 * state.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopItemContentCtrl : MonoBehaviour
{
	[SerializeField]
	private SlideContentCtrl					m_SlideContentCtrl;

	[SerializeField]
	private ButtonCtrl							m_ButtonCtrl;

	[SerializeField]
	private Transform							m_ParentItemIconCtrl;
	[SerializeField]
	private Text								m_TextItemName;
	[SerializeField]
	private Text								m_TextItemDescription;
	[SerializeField]
	private Text								m_TextOwnItemParam;
	[SerializeField]
	private Text								m_TextOwnItemValue;
	[SerializeField]
	private Text								m_TextPriceSilverParam;
	[SerializeField]
	private Text								m_TextPriceSilverValue;
	[SerializeField]
	private Text								m_TextPriceGoldParam;
	[SerializeField]
	private Text								m_TextPriceGoldValue;
	[SerializeField]
	private Text								m_TextPriceCopperParam;
	[SerializeField]
	private Text								m_TextPriceCopperValue;
	[SerializeField]
	private Text								m_TextValidationValue;
	[SerializeField]
	private Image								m_ImageValidationMark;

	[SerializeField]
	private GameObject							m_ObjectDisable;

	[SerializeField]
	private GameObject							m_ObjectGoldPrice;
	[SerializeField]
	private GameObject							m_ObjectSilverPrice;
	[SerializeField]
	private GameObject							m_ObjectCopperPrice;

	//-----
	cItemIconController							m_ItemIcon = null;

	private System.Action<ShopItemContentCtrl, ShopItemListVO.ShopItemVO>	m_CallbackIntent;

	private ShopItemListVO.ShopItemVO			m_ShopItemVO;

	private void OnDestroy()
	{
		// 生成したアイコンがあったらすぐプールに返す
		if( m_ItemIcon != null )
		{
			SA.m_ItemIconPoolCtrl.Return( m_ItemIcon );
		}
	}

	void CreateIcon( string itemId )
	{
		// Item masters whose icon_type matches none of the cases below keep this default.
		int icon_type = 3;

		item_mast_VO itemMaster = item_mast_Proxy.GetItemMasterFromID(itemId);
		uint rarityType = itemMaster.rarity;

		// ★ shop_itemList.txt icon_type
		switch( itemMaster.icon_type )
		{
		case "gft":
			icon_type = 4;		// ギフト
			break;
		case "oth":
			icon_type = 3;		// その他
			break;
		case "bg":
			icon_type = 6;		// 背景
			break;
		case "cos":
			icon_type = 5;		// コスチューム
			break;
		case "con":
			icon_type = 7;		// コネクト
			break;
		}

		if (item_mast_Proxy.IsEquipExtensionItem(itemId) ||
			item_mast_Proxy.IsSkillExtensionItem(itemId)) {
			// Equip and skill extension items use rarity value 40 in place of the master's rarity.
			rarityType = 40;
		}

		m_ItemIcon.Initialize( icon_type,
								itemId,
								null,
								( RarityType )rarityType,
								Element.NON,
								CharacterType.UNDEFINED,
								CharacterStatusType.None,
								string.Empty,
								"normal",
								false
								);
		// The rarity display is turned off after initialising, whatever rarity was passed in.
		m_ItemIcon.SetActiveRarity(false);
	}

	public void Init(ShopItemListVO.ShopItemVO itemVO, System.Action<ShopItemContentCtrl, ShopItemListVO.ShopItemVO> callbackIntent)
	{

		m_ShopItemVO = itemVO;

		// The icon is requested only once per row, so reusing the row does not take more icons
		// from the pool.
		if( m_ItemIcon == null )
		{
			m_ItemIcon = SA.m_ItemIconPoolCtrl.Request(m_ParentItemIconCtrl);
		}
		CreateIcon( itemVO.item_id );

		shop_mast_VO shopMaster = shop_mast_Proxy.GetItemMasterFromGoodsId(itemVO.goods_id);

		m_TextItemName.text = shopMaster.name;
		m_TextItemDescription.text = shopMaster.desc.ToCorrectLine();
		// The discount flag picks one format key, and that key is applied to all three currency
		// prices.
		if (itemVO.is_discount)
		{
			m_TextPriceSilverValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_DISCOUNT_CURRENCY_FORMAT"), itemVO.silver_price);
			m_TextPriceGoldValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_DISCOUNT_CURRENCY_FORMAT"), itemVO.gold_price);
			m_TextPriceCopperValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_DISCOUNT_CURRENCY_FORMAT"), itemVO.copper_price);
		}
		else
		{
			m_TextPriceSilverValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_NOT_DISCOUNT_CURRENCY_FORMAT"), itemVO.silver_price);
			m_TextPriceGoldValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_NOT_DISCOUNT_CURRENCY_FORMAT"), itemVO.gold_price);
			m_TextPriceCopperValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_NOT_DISCOUNT_CURRENCY_FORMAT"), itemVO.copper_price);
		}
		m_ImageValidationMark.gameObject.SetActive(itemVO.is_validation);

		m_TextOwnItemParam.text = text_mast_Proxy.Get_string("SHOP_ITEM_OWN_LABEL");
		m_TextPriceGoldParam.text = text_mast_Proxy.Get_string("SHOP_COST_TEXT");
		m_TextPriceSilverParam.text = text_mast_Proxy.Get_string("SHOP_COST_TEXT");
		m_TextPriceCopperParam.text = text_mast_Proxy.Get_string("SHOP_COST_TEXT");
		// These calls read m_ShopItemVO, which was set at the start of this method.
		UpdateStock();
		UpdateCurrencyList();
		UpdateLeftTime();
		m_CallbackIntent = callbackIntent;

		m_ButtonCtrl.SetOnPointerClickCallback(OnClickContent);
	}

	private void UpdateLeftTime()
	{
		// Builds one string from up to two parts: a discount end with its rate, then a
		// quality-guarantee end. When neither flag is set, the text is empty.
		string text = string.Empty;

		if (m_ShopItemVO.is_discount)
		{
			//期間限定割引の終了日
			System.DateTime discountTime = TimeUtil.UnixTimeToDateTime(m_ShopItemVO.discount_to).ToLocalTime();
			text += string.Format(text_mast_Proxy.Get_string("SHOP_DISCOUNT_EVENT_LIMIT_FORMAT"), m_ShopItemVO.discount_rate, discountTime.Month, discountTime.Day);
		}

		if (m_ShopItemVO.is_validation)
		{
			//品質保証の終了日
			System.DateTime validationTime = TimeUtil.UnixTimeToDateTime(m_ShopItemVO.validation_to_time).ToLocalTime();
			text += string.Format(text_mast_Proxy.Get_string("SHOP_VALIDATION_LIMIT_FORMAT"), validationTime.Month, validationTime.Day);
		}

		m_TextValidationValue.text = text;
	}

	public void UpdateStock()
	{
		// The color is reset first so a reused row does not stay red from a sold-out item.
		m_TextOwnItemValue.color = Color.white;
		// A max_stock_num of -1 means unlimited stock, and the button always stays usable.
		// Otherwise the row shows "stock/max"; a stock of 0 (for example 0 of 5) disables the
		// button, shows the overlay and turns the text red.
		if (m_ShopItemVO.max_stock_num == -1)
		{
			m_TextOwnItemValue.text = text_mast_Proxy.Get_string("SHOP_ITEM_OWN_INFINITE_VALUE");
			m_ButtonCtrl.SetInteractiveExceptColor(true);
			m_ObjectDisable.SetActive(false);
		}
		else
		{
			m_TextOwnItemValue.text = string.Format(text_mast_Proxy.Get_string("SHOP_ITEM_OWN_VALUE_FORMAT"), m_ShopItemVO.stock_num, m_ShopItemVO.max_stock_num);
			bool isEnable = m_ShopItemVO.stock_num != 0;
			m_ButtonCtrl.SetInteractiveExceptColor(isEnable);
			m_ObjectDisable.SetActive(!isEnable);

			if (!isEnable)
				m_TextOwnItemValue.color = Color.red;
		}
	}

	public void UpdateCurrencyList()
	{
		// Gold is shown unless both gold and silver are zero; silver is shown whenever it is
		// nonzero. For example, gold 0 and silver 0 shows only copper, and gold 100 and silver 0
		// shows only gold. Gold 0 and silver 50 shows both the gold and silver objects.
		bool copperOnly = (m_ShopItemVO.gold_price == 0 && m_ShopItemVO.silver_price == 0);
		bool silverOnly = (!copperOnly && m_ShopItemVO.silver_price != 0);

		m_ObjectGoldPrice.gameObject.SetActive(!copperOnly);
		m_ObjectSilverPrice.gameObject.SetActive(silverOnly);
		m_ObjectCopperPrice.gameObject.SetActive(copperOnly);
	}

	public SlideContentCtrl GetSlideContent()
	{
		return m_SlideContentCtrl;
	}

	public ShopItemListVO.ShopItemVO GetShopItemVO()
	{
		return m_ShopItemVO;
	}

	public void OnClickContent()
	{
		if (null == m_CallbackIntent)
			return;

		// The callback runs before the click sound plays.
		m_CallbackIntent(this, m_ShopItemVO);

		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}

}
