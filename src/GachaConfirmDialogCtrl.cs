/*
 * Fills a gacha confirmation dialog. It shows the currency balance before and after the spin, both
 * with the given icon, and the spin count written into localized text. Clicking the commercial law
 * button opens a common web view by key.
 */
using UnityEngine;
using UnityEngine.UI;

public class GachaConfirmDialogCtrl : StandardDialogCtrl
{
	[SerializeField]
	MoneyDisplayCtrl m_BeforeMoneyDisplay;
	[SerializeField]
	MoneyDisplayCtrl m_AfterMoneyDisplay;
	[SerializeField]
	Text GachaCountText;
	[SerializeField]
	ButtonCtrl m_ButtonCommercialLaw;

	public void SetDisplay(GachaButtonType a_GachaButtonType, string a_BeforeMoneyText, string a_AfterMoneyText, int a_GachaCount, Sprite currencyIcon = null)
	{
		m_BeforeMoneyDisplay.Init(a_GachaButtonType, a_BeforeMoneyText, currencyIcon);
		m_AfterMoneyDisplay.Init(a_GachaButtonType, a_AfterMoneyText, currencyIcon);

		// a_GachaCount fills the {0} placeholder of the localized check text.
		GachaCountText.text = string.Format(text_mast_Proxy.Get_string("GACHA_SPIN_CHECK"), a_GachaCount) ;
		m_ButtonCommercialLaw.gameObject.SetActive ( a_GachaButtonType == GachaButtonType.GOLD_COIN_BUTTON ) ;
		// The click handler is registered every time SetDisplay runs.
		m_ButtonCommercialLaw.SetOnPointerClickCallback(() =>
			{
				SA.m_CommonMenuCtrl.LoadCommonWebView( "tokusho_ho_android" );
			}
			, null );

        m_ButtonCommercialLaw.gameObject.SetActive(false);
	}
}
