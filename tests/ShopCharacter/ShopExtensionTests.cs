using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop's box items: the equipment box extension is priced from the gold shop list, and its silver button only buys
/// when the player holds the silver it costs.
/// </summary>
public class ShopExtensionTests
{
	const string Seed = @"{""new_user"":{""profile"":{""gold_coin"":50,""silver_coin"":20,""copper_coin"":0}},""content"":{
		""GoldShopList"":{""goldshop"":[{""category"":""addequaccessorybox"",""gold_coin"":10,""silver_coin"":30,""apply_num"":5}]}}}";

	[Fact]
	public void TheEquipBoxExtensionBuysWithSilverOnlyWhenEnoughIsHeld()
	{
		using (var kit = new ShopCharacterKit(Seed))
		{
			ShopCharacterKit.Wait(GoldShopProxy.List());
			var dialog = ShopCharacterKit.Blank<ShopItemPurchaseDialogCtrl>();
			dialog.Init();
			GameObject silverOn = dialog.transform.Find("m_ButtonPurchaseSilverOn").gameObject;
			GameObject silverOff = dialog.transform.Find("m_ButtonPurchaseSilverOff").gameObject;
			bool? bought = null;

			// 20 silver held, 30 asked: the silver button is the greyed one and buys nothing.
			SVO.user_data.silver_coin = 20;
			SVO.user_data.gold_coin = 50;
			dialog.OpenRqWithEquipExtension(b => bought = b, null, false);
			Assert.True(dialog.transform.Find("m_ObjectPurchaseOthers_Silver").gameObject.activeSelf);
			Assert.False(silverOn.activeSelf);
			Assert.True(silverOff.activeSelf);
			silverOff.GetComponent<ButtonCtrl>().OnPointerClick(null);
			Assert.Null(bought);

			// With 30 silver it buys.
			SVO.user_data.silver_coin = 30;
			dialog.OpenRqWithEquipExtension(b => bought = b, null, false);
			Assert.True(silverOn.activeSelf);
			silverOn.GetComponent<ButtonCtrl>().OnPointerClick(null);
			Assert.True(bought);
		}
	}
}
