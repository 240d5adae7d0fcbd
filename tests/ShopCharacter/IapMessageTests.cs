using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// In-app purchase on the shop screen: the billing stand-in answers unpaid, and the screen shows the cancel message (the built-in
/// text for errors.payment.cancel) and goes back to its product list.
/// </summary>
public class IapMessageTests
{
	const string Seed = @"{""new_user"":{""profile"":{""gold_coin"":7}}}";
	const string Products = @"{""products"":[{""id"":1,""product_id"":""p.gold.100"",""name"":""100 gold"",""description"":"""",""price"":120,""label"":100,""buy_limit"":0,""bought_quantity"":0,""group_key"":1}],""player_birthday"":""""}";

	[Fact]
	public void AnUnpaidPurchaseShowsTheCancelMessageAndReturnsToTheList()
	{
		using (var kit = new ShopCharacterKit(Seed, ("iap.json", Products)))
		{
			kit.Master("game_const_mast_VOs", @"[{""id"":""BUY_GOLD_COIN_MAX_AMOUNT"",""param"":""10000""}]");
			game_const_mast_Proxy.mfLoadAsync();
			typeof(JalbeBex.TorvoLia).GetField("me", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			SVO.shop_iap_list = new ShopIapListVO(JalbeBex.TorvoLia.Me().GetInAppProducts());

			var shop = ShopCharacterKit.Blank<SQ_ShopCtrl>();
			EngineHost.RunFrame();
			// The product chosen in the list, then the purchase.
			var list = (ShopIapListCtrl)typeof(SQ_ShopCtrl).GetField("m_ShopIapListCtrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
			typeof(ShopIapListCtrl).GetField("m_PurchaseIapId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(list, 1);
			shop.ModeChange(SQ_ShopCtrl.MODE.IAP_PURCHASE_INIT);

			Assert.True(EngineHost.RunUntil(() => SA.m_CommonDialogCtrl.IsOpen(), 200));
			Assert.Equal(SQ_ShopCtrl.MODE.ERROR_DIALOG, shop.m_Mode);
			// The text table lacks the cancel code: the built-in text for it is shown.
			Assert.Equal(JalbeBex.DorneRix.STR_ERROR_USER_CANCEL_PAYMENT, SA.m_CommonDialogCtrl.transform.Find("m_Message").GetComponent<Text>().text);
			// Nothing was paid: no sync is owed.
			Assert.Equal(0, PlayerPrefsEx.GetInt("IAP_SYNC_FLAG_KEY", 0));

			// OK closes the message and the screen goes back to the product list (not to the title).
			SA.m_CommonDialogCtrl.transform.Find("m_CenterButton").GetComponent<ButtonCtrl>().OnPointerClick(null);
			Assert.True(EngineHost.RunUntil(() => shop.m_Mode != SQ_ShopCtrl.MODE.ERROR_DIALOG, 200));
			Assert.Equal(SQ_ShopCtrl.MODE.IAP_LIST_LOOP, shop.m_Mode);
		}
	}
}
