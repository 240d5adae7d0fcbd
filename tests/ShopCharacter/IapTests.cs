using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// In-app purchase: the product list and prices the platform SDK's configuration gives, the birthday asked before buying,
/// and the sync that, with nothing paid, grants nothing.
/// </summary>
public class IapTests
{
	const string Seed = @"{""new_user"":{""profile"":{""gold_coin"":7}}}";
	const string Products = @"{""products"":[{""id"":1,""product_id"":""p.gold.100"",""name"":""100 gold"",""description"":"""",""price"":120,""label"":100,""buy_limit"":0,""bought_quantity"":0,""group_key"":1}],""player_birthday"":""""}";

	[Fact]
	public void ProductsAreListedTheBirthdayIsCheckedAndAnUnpaidPaymentGrantsNothing()
	{
		using (var kit = new ShopCharacterKit(Seed, ("iap.json", Products)))
		{
			// The SDK configuration is read once per process: a fresh one reads this test's list.
			typeof(JalbeBex.TorvoLia).GetField("me", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
			// As the shop screen makes its list.
			SVO.shop_iap_list = new ShopIapListVO(JalbeBex.TorvoLia.Me().GetInAppProducts());
			var product = Assert.Single(SVO.shop_iap_list.List);
			Assert.Equal("p.gold.100", product.product_id);
			Assert.Equal(120, product.price);
			Assert.Equal(100, product.label);
			// No birthday yet: the dialog asks for it first.
			Assert.False(SVO.shop_iap_list.IsRegisterBirthDay);

			var dialog = ShopCharacterKit.Blank<ShopRegisterBirthDayDialogCtrl>();
			dialog.Init();
			bool? error = null;
			dialog.OpenRqWithRegister(isError => error = isError, null, null);
			InputField year = dialog.transform.Find("m_InputFieldYear").GetComponent<InputField>();
			InputField month = dialog.transform.Find("m_InputFieldMonth").GetComponent<InputField>();
			ButtonCtrl register = dialog.transform.Find("m_ButtonRegister").GetComponent<ButtonCtrl>();
			// A year before the first allowed is raised to it; a birthday in the future is refused.
			year.text = "1800";
			dialog.OnInputFinishYear();
			Assert.Equal(1900, dialog.GetInputtedYear());
			year.text = "2019";
			month.text = "13";
			dialog.OnInputFinishYear();
			dialog.OnInputFinishMonth();
			Assert.Equal(12, dialog.GetInputtedMonth());
			register.OnPointerClick(null);
			Assert.False(error.Value);

			ShopCharacterKit.Wait(PurchaseProxy.Sync(product.id.ToString()));
			Assert.Equal(SVO.purchase_sync_response.gold_coin_before, SVO.purchase_sync_response.gold_coin_after);
		}
	}
}
