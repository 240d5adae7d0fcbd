/*
 * Fills one in-app purchase row from an IapItemVO with a title, a gold amount, a price, a
 * remaining-purchase counter and an optional bonus image. A click on the row reports the stored
 * item id through a callback. The list controllers call Init each time the scroll view reuses the
 * row, so every field is reassigned there. OnClickButton does nothing until Init has stored a
 * callback. Sprites loaded into the two images are released in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;


public class ShopIapContentCtrl : MonoBehaviour
{
	[SerializeField]
	private SlideContentCtrl	m_SlideContentCtrl;

	[SerializeField]
	private ButtonCtrl			m_ButtonCtrl;

	[SerializeField]
	private Image				m_ImageGold;

	[SerializeField]
	private Text				m_TextTitle;

	[SerializeField]
	private Text				m_TextGetCount;

	[SerializeField]
	private Text				m_TextCost;

	[SerializeField]
	private GameObject			m_ObjBuyLimit;

	[SerializeField]
	private Text				m_TextBuyLimit;

	[SerializeField]
	private GameObject			m_ObjOmakeMess;

	[SerializeField]
	private Image				m_ImageOmakeMess;


	private int					m_IapItemId;

	private System.Action<int>	m_CallbackContent;


	private void OnDestroy()
	{
		MemUtil.SafeReleaseSprite(m_ImageGold);
		MemUtil.SafeReleaseSprite(m_ImageOmakeMess);
	}

	public void Init(ShopIapListVO.IapItemVO iapItemVO, System.Action<int> callbackContent)
	{
		m_IapItemId = iapItemVO.id;
		m_TextTitle.text = text_mast_Proxy.Get_string("SHOP_IAP_CONTENT_TITLE");
		m_TextGetCount.text = string.Format(text_mast_Proxy.Get_string("SHOP_IAP_CONTENT_GOLD_LABEL"), iapItemVO.label);
		m_TextCost.text = string.Format(text_mast_Proxy.Get_string("SHOP_IAP_CONTENT_COST_LABEL"), iapItemVO.price);
		// This replaces the formatted cost label from the line above with a fixed prefix plus the
		// raw price. A display string from the SDK, checked next, overrides both when the product
		// id is known.
		m_TextCost.text = string.Format("NT${0}", iapItemVO.price);

		if(JalbeBex.MelvofenSdk.Me.DictProductsDisplay.ContainsKey(iapItemVO.product_id))
		{
			JalbeBex.AllaLin.LF("显示从SDK获得的充值项价格: {0}",JalbeBex.MelvofenSdk.Me.DictProductsDisplay[iapItemVO.product_id]);
			m_TextCost.text = JalbeBex.MelvofenSdk.Me.DictProductsDisplay[iapItemVO.product_id];
		}
		m_CallbackContent = callbackContent;

		m_ButtonCtrl.SetOnPointerClickCallback(OnClickButton);

		if (null != m_ObjBuyLimit)
		{
			// A buy_limit of zero or less hides the counter. Otherwise the row shows how many
			// purchases remain; for example, a limit of 3 with 1 bought shows 2.
			if (0 < iapItemVO.buy_limit)
			{
				m_ObjBuyLimit.SetActive(true);
				int buyLimit = iapItemVO.buy_limit - iapItemVO.bought_quantity;
				m_TextBuyLimit.text = string.Format(text_mast_Proxy.Get_string("SHOP_BUY_LIMIT_BASE"), buyLimit);
			}
			else
				m_ObjBuyLimit.SetActive(false);
		}

		if (null != m_ObjOmakeMess)
		{
			// The bonus object is hidden first so a reused row does not keep the previous item's
			// bonus. It is shown again only after the sprite arrives.
			m_ObjOmakeMess.SetActive(false);

			if (iapItemVO.group_key >= game_const_mast_Proxy.Get_int("SUP_TICKET_GROUP_KEY"))
			{
				ResourceUtil.LoadItemOmakeSprite(iapItemVO.group_key, (obj) =>
				{
					// The load completes later, so the image may already be gone when the callback
					// runs.
					if (null != m_ImageOmakeMess)
					{
						m_ImageOmakeMess.sprite = obj;
						m_ObjOmakeMess.SetActive(true);
					}
				}, true);
			}
		}

		ResourceUtil.LoadItemIconSprite(OutGameConst.gold_coin, (obj) =>
		{
			m_ImageGold.sprite = obj;
		}, string.Empty, true);
	}

	public SlideContentCtrl GetSlideContent()
	{
		return m_SlideContentCtrl;
	}

	private void OnClickButton()
	{
		if (null == m_CallbackContent)
			return;

		// The callback runs before the click sound plays.
		m_CallbackContent(m_IapItemId);

		SA.m_SoundManagerCtrl.PlayCommonSE(0);
	}

}
