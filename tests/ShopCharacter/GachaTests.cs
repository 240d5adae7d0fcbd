using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The gacha: the list with its step-up step, a spin through GachaSpin, the box gacha's check, the history.</summary>
public class GachaTests
{
	/// <summary>
	/// The 1000 gold covers step 2's gold 500 ten-draw. The spent group has term_times equal to its
	/// max_time of 3, so the list leaves it out. The b1 box has 4 items and 2 rarity draws left.
	/// </summary>
	const string Seed = @"{""new_user"":{""profile"":{""gold_coin"":1000,""silver_coin"":100,""copper_coin"":0}},""content"":{
		""GachaList"":{""gacha_control"":[
			{""gacha_control_id"":""g1"",""gacha_type"":""normal"",""max_time"":0,""term_times"":0,""current_step_no"":2,""publish_todt"":4102444800000,""gacha"":[
				{""step_no"":1,""step_type"":""Return"",""count_one"":1,""count_n"":10,""consume_item_info_1"":""S:30"",""consume_item_info_n"":""G:900"",""discount_type"":""normal""},
				{""step_no"":2,""step_type"":""Return"",""count_one"":0,""count_n"":10,""consume_item_info_n"":""G:500;S:300"",""discount_type"":""discount""}]},
			{""gacha_control_id"":""spent"",""gacha_type"":""normal"",""max_time"":3,""term_times"":3,""gacha"":[{""step_no"":1,""count_one"":1,""consume_item_info_1"":""S:1""}]},
			{""gacha_control_id"":""b1"",""gacha_type"":""box"",""gacha"":[{""step_no"":1,""count_one"":1,""count_n"":10,""consume_item_info_1"":""C:100""}]}]},
		""GachaSpin"":{""gacha"":[{""reward_type"":""copper_coin"",""copper_coin"":100,""present"":false}],""bonus"":[],""reward_order"":[""gacha""]},
		""GachaBoxCheck"":{""gacha_control_id"":""b1"",""item"":[{""reward_type"":""item"",""item_info"":""I:i_key:1"",""include_cnt"":10,""remain_cnt"":4}],
			""rarity"":[{""reward_type"":""accessory_rarity"",""accessory_rarity"":10,""include_cnt"":5,""remain_cnt"":2}]}}}";

	[Fact]
	public void TheStepUpStepIsDrawnAndTheBoxAndHistoryFollow()
	{
		using (var kit = new ShopCharacterKit(Seed))
		{
			GachaProxy.GachaList(new Dictionary<CurrencyType, int>());
			ShopCharacterKit.Wait(GachaProxy.m_GachaList);
			// A normal draw whose term count is used up is left out.
			Assert.Equal(new[] { "g1", "b1" }, SVO.m_GachaList.ConvertAll(g => g.gacha_control_id));

			// The group stands at step 2: its ten-draw costs gold 500 or silver 300 and is discounted.
			GachaGroupVO group = SVO.m_GachaList[0];
			// nowStepGacha follows current_step_no 2, so it picks step 2 rather than step 1.
			GachaVO step = group.nowStepGacha;
			Assert.Equal(2, step.step_no);
			Assert.True(step.isDiscountGacha);
			Assert.Equal(new List<GachaButtonType> { GachaButtonType.GOLD_COIN_BUTTON, GachaButtonType.SILVER_COIN_BUTTON }, step.m_GachaButtonTypeList(group));
			// The price comes from step 2's consume_item_info_n "G:500;S:300", so the gold button
			// reads 500, and count_n 10 makes it a ten-draw.
			var button = new GachaButtonStruct { gachaVO = step, buttonType = GachaButtonType.GOLD_COIN_BUTTON };
			Assert.Equal(500, button.cost);
			Assert.Equal(10, button.spinCount);
			Assert.True(button.IsPaidGacha());

			GachaResultResponseVO result = null;
			// The spin sends the group id, the step number as a string, 10 draws and currency "G"
			// to match the gold button; the result echoes "G" back.
			var spin = new GachaSpinStruct(group.gacha_control_id, step.step_no.ToString(), 10, "G", string.Empty, false, step.isDiscountGacha, step.isFixedGacha);
			GachaProxy.GachaSpin(spin, r => result = r);
			ShopCharacterKit.Wait(GachaProxy.m_GachaSpin);
			Assert.True(EngineHost.RunUntil(() => result != null, 100));
			Assert.Single(result.gacha);
			Assert.Equal("G", result.currency);

			// The box holds 4 + 2 draws; its buttons draw at most what is left.
			GachaBoxResponseVO box = null;
			GachaProxy.GachaBoxCheck("b1", r => box = r);
			ShopCharacterKit.Wait(GachaProxy.m_GachaBoxCheck);
			// remain_cnt adds the item and rarity remains: 4 + 2 = 6.
			Assert.Equal(6, box.remain_cnt);
			Assert.Equal("i_key", box.item[0].m_RewardId);
			// The TEN box button is capped at the 6 draws left, and its cost scales with them: 6
			// draws at C:100 each is 600.
			var boxButton = new GachaButtonStruct { gachaVO = SVO.m_GachaList[1].nowStepGacha, buttonType = GachaButtonType.COPPER_COIN_ONCE_BUTTON,
				isBoxGacha = true, boxRemainCount = box.remain_cnt, boxSpinType = GachaButtonStruct.BoxSpinButtonType.TEN };
			Assert.Equal(6, boxButton.spinCount);
			Assert.Equal(600, boxButton.cost);

			int total = -1;
			List<GachaHistoryVO> history = null;
			// This asks for page 1; the callback gets the total count and that page's list.
			GachaProxy.GachaHistory(1, (count, list) => { total = count; history = list; });
			ShopCharacterKit.Wait(GachaProxy.m_GachaHistory);
			Assert.Equal(1, total);
			Assert.Equal("g1", history[0].gacha_control_id);
		}
	}
}
