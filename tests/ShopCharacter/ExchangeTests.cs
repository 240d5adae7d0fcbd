using Xunit;

/// <summary>The exchange: its list, whether the materials held are enough, an exchange carried out.</summary>
public class ExchangeTests
{
	const string Seed = @"{""new_user"":{""item"":[{""item_id"":""i_mat"",""item_type"":""mat"",""param"":0,""cnt"":10}]},""content"":{
		""ExchangerList"":{""goods"":[
			{""exchange_id"":""e1"",""consume_item_info"":""I:i_mat:3"",""goods_info"":""I:i_key:1"",""goods_type"":""oth"",""term_times"":0,""stock_num_per_term"":5},
			{""exchange_id"":""e2"",""consume_item_info"":""I:i_mat:30"",""goods_info"":""I:i_key:1"",""goods_type"":""oth"",""term_times"":0,""stock_num_per_term"":5},
			{""exchange_id"":""e3"",""consume_item_info"":""I:i_mat:1"",""goods_info"":""I:i_key:1"",""goods_type"":""oth"",""term_times"":5,""stock_num_per_term"":5}]},
		""ExchangerExecute"":{""item"":[{""item_id"":""i_mat"",""cnt_before"":10,""cnt_after"":4}]}}}";

	[Fact]
	public void TheListCountsTheMaterialsAndAnExchangeSpendsThem()
	{
		using (var kit = new ShopCharacterKit(Seed))
		{
			ItemBoxProxy.List();
			ShopCharacterKit.Wait(ItemBoxProxy.m_List);
			ExchangerProxy.List();
			ShopCharacterKit.Wait(ExchangerProxy.m_ExchangerList);
			Assert.Equal(3, SVO.m_ExchangerList.Count);

			// 10 materials: enough for e1 (3), not for e2 (30); e3 has no stock left this term.
			Assert.True(Shop_ExchangeItemListCtrl.IsExchangable(SVO.m_ExchangerList[0]));
			Assert.False(Shop_ExchangeItemListCtrl.IsExchangable(SVO.m_ExchangerList[1]));
			Assert.False(Shop_ExchangeItemListCtrl.IsExchangable(SVO.m_ExchangerList[2]));

			// Two exchanges of e1 leave 4 materials, and e1 is then still possible once.
			ExchangerProxy.Execute("e1", 2);
			ShopCharacterKit.Wait(ExchangerProxy.m_ExchangerExecute);
			Assert.Equal(4, SVO.item_list.GetItemVoFromId("i_mat").cnt);
			Assert.True(Shop_ExchangeItemListCtrl.IsExchangable(SVO.m_ExchangerList[0]));
		}
	}
}
