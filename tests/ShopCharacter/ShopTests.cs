/*
 * One test seeds a user holding 1000 copper and 50 gold, plus a shop list and a gold shop list. It
 * registers a master row for the key goods, then loads the shop list and buys with copper. Last,
 * it loads the gold shop list and reads prices and extension counts per category.
 */
using Xunit;

/// <summary>The shop: the goods of ShopList, a purchase with in-game currency through ShopBuy, the gold shop's prices.</summary>
public class ShopTests
{
	/// <summary>
	/// The key goods cost 300 copper or 2 gold. The gold shop lists only the continue and skill box
	/// categories.
	/// </summary>
	const string Seed = @"{""new_user"":{""profile"":{""gold_coin"":50,""silver_coin"":0,""copper_coin"":1000}},""content"":{
		""ShopList"":{""shop"":[{""goods_id"":""g_key"",""reward_order"":[""item""],""item"":[{""reward_type"":""item"",""item_id"":""i_key"",""item_type"":""mat"",""cnt"":1}],
			""price"":{""C"":300,""G"":2},""original_price"":{""C"":300,""G"":2},""stock_num"":-1,""max_stock_num"":-1}]},
		""GoldShopList"":{""goldshop"":[{""category"":""continuegame"",""gold_coin"":5,""silver_coin"":50,""apply_num"":1},
			{""category"":""addsklaccessorybox"",""gold_coin"":10,""silver_coin"":0,""apply_num"":5}]}}}";

	[Fact]
	public void GoodsAreListedBoughtWithCopperAndTheGoldShopGivesItsPrices()
	{
		using (var kit = new ShopCharacterKit(Seed))
		{
			kit.Master("shop_mast_VOs", @"[{""goods_id"":""g_key"",""item_info"":""I:i_key:1"",""goods_num"":1,""name"":""Key"",""desc"":"""",""stock_num"":-1}]");
			shop_mast_Proxy.mfLoadAsync();

			ShopCharacterKit.Wait(ShopProxy.List());
			var goods = Assert.Single(SVO.shop_item_list.List);
			Assert.Equal("i_key", goods.item_id);
			// The copper price is taken from the "C" entry of the goods' price.
			Assert.Equal(300, goods.copper_price);

			// Two keys for copper: 600 of the 1000 are paid.
			ShopCharacterKit.Wait(ShopProxy.Buy("g_key", "C", 2));
			Assert.Equal(400, SVO.user_data.copper_coin);

			ShopCharacterKit.Wait(GoldShopProxy.List());
			// The continuegame entry gives CONTINUE_GAME, read as gold_coin 5 by GetCost and
			// silver_coin 50 by GetCostSilver.
			Assert.Equal(5, SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.CONTINUE_GAME));
			Assert.Equal(50, SVO.gold_shop.GetCostSilver(GoldShopListVO.CATEGORY.CONTINUE_GAME));
			Assert.Equal(10, SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.ADD_SKILL_ACCESSORY_BOX));
			// The count is the skill box entry's apply_num, 5.
			Assert.Equal(5, SVO.gold_shop.GetSkillExtensionCount());
			// Goods the list lacks cost nothing and extend nothing.
			Assert.Equal(0, SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.EXP_BOOST));
			Assert.Equal(0, SVO.gold_shop.GetEquipExtensionCount());
		}
	}
}
