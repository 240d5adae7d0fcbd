using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Gifting: a gift given to the character through Gifting, the gift spent, the trust gauge raised to its new level.</summary>
public class GiftingTests
{
	const string Seed = @"{""new_user"":{
		""chara"":[{""chara_id"":""c01"",""chara_group_id"":""cg01"",""level"":10,""trust_level"":1,""max_trust_level"":5,""trust_exp"":0,""trust_exp_table"":[0,100,300,600,1000]}],
		""item"":[{""item_id"":""gift1"",""item_type"":""gft"",""param"":0,""cnt"":2}]}}";

	[Fact]
	public void AGiftIsSpentAndTheTrustGaugeRisesToTheNewLevel()
	{
		using (var kit = new ShopCharacterKit(Seed))
		{
			kit.CharaMasters("c01", "cg01", "Chara");
			SVO.m_CallCharaProxyList = false;
			CharaProxy.List();
			ShopCharacterKit.Wait(CharaProxy.m_List);
			ItemBoxProxy.List();
			ShopCharacterKit.Wait(ItemBoxProxy.m_List);
			SVO.on_view_chara = new CharaVO(SVO.chara_list.GetCharaVOByCharaId("c01"));

			CharaProxy.Gifting("cg01", "gift1");
			ShopCharacterKit.Wait(CharaProxy.m_Gifting);
			Assert.NotNull(SVO.m_GiftingResponseVo);
			Assert.Equal(1, SVO.item_list.GetItemVoFromId("gift1").cnt);

			// The gauge shown after the gift runs from the trust before (level 1, 50 exp) to after (level 2, 150 exp).
			var gauge = ShopCharacterKit.Blank<RequestCharaInfoCtrl>();
			var growth = new CharaGrowthPatternResponseVO(a_chara_id: "c01", a_trust_level_before: 1, a_trust_level_after: 2,
				a_trust_exp_before: 50, a_trust_exp_after: 150, a_trust_exp_table: SVO.on_view_chara.trust_exp_table);
			gauge.Init(SVO.on_view_chara, growth);
			Text level = gauge.transform.Find("m_LevelText").GetComponent<Text>();
			Image bar = gauge.transform.Find("m_GaugeImage").GetComponent<Image>();
			Assert.Equal("1", level.text);
			Assert.Equal(0.5f, bar.fillAmount, 3);

			gauge.PlayExpAnimation();
			Assert.False(gauge.m_IsGaugeAnimComplete);
			Assert.True(EngineHost.RunUntil(() => gauge.m_IsGaugeAnimComplete, 600));
			Assert.Equal("2", level.text);
			Assert.Equal(0.25f, bar.fillAmount, 3);
		}
	}
}
