using System;
using System.Reflection;
using Xunit;

/// <summary>
/// Gifting with after-care: once the after-care message is closed, the gift page sends the after-care update (Burnish)
/// and goes back to its gift list, run from SQ_CharacterInfoCtrl as its scene joins the gift page.
/// </summary>
public class GiftBurnishTests
{
	const string Seed = @"{""new_user"":{
		""chara"":[{""chara_id"":""c01"",""chara_group_id"":""cg01"",""level"":10,""trust_level"":2,""max_trust_level"":5,""trust_exp"":100,""trust_exp_table"":[0,100,300,600,1000]}],
		""item"":[{""item_id"":""gift1"",""item_type"":""gft"",""param"":0,""cnt"":2}]},""content"":{
		""Gifting"":{""chara_after_care"":{""chara"":{""chara_id"":""c01"",""trust_level_before"":2,""trust_level_after"":3,""trust_exp_before"":100,""trust_exp_after"":300,
			""trust_exp_table"":[0,100,300,600,1000],""status"":""normal""}}}}}";
	const string MessageMini = "CharacterViewMessageMiniPrefab\n  +CharacterViewMessageCtrl\n";
	const string GiftBoard = "CharacterGiftBoardPrefab\n  +RectTransform\n  +CharacterGiftBoardCtrl\n";

	static void RunUntil(Func<bool> cond, Func<object> state = null)
	{
		Assert.True(QuestWorld.Until(cond), state?.Invoke()?.ToString());
	}

	[Fact]
	public void AfterTheAfterCareMessageTheBurnishIsSentAndTheGiftListComesBack()
	{
		using (var kit = new ShopCharacterKit(Seed, ("ui/CommonUI/CharacterViewMessageMiniPrefab.prefab", MessageMini),
			("ui/CharacterInfo/CharacterGiftBoardPrefab.prefab", GiftBoard)))
		{
			kit.CharaMasters("c01", "cg01", "Chara One");
			kit.Master("chara_anime_mast_VOs", "[]");
			chara_anime_mast_Proxy.mfLoadAsync();
			chara_mast_Proxy.Get_chara_mast_VO_From_chara_id("c01").expression = new System.Collections.Generic.List<int>();
			SVO.m_CharacterInfoType = CharacterInfoType.Normal;
			SVO.m_CallCharaProxyList = false;
			SVO.IsEndBurnishMessageOpen = false;
			SVO.on_view_chara = new CharaVO { chara_id = "c01" };
			var ctrl = ShopCharacterKit.Blank<SQ_CharacterInfoCtrl>();
			BootHelper.EmoteScene(ctrl, BootHelper.Placeholder<EmoteRenderImageCtrl>(ctrl, "m_EmoteRenderImageCtrl"));
			RunUntil(() => ctrl.mode == CharacterInfo_Common.MODE.INPUT_WAIT_LOOP, () => ctrl.mode);

			// The gift was given (the page's Gifting call) and its answer brought after-care.
			CharaProxy.Gifting("cg01", "gift1");
			ShopCharacterKit.Wait(CharaProxy.m_Gifting);
			Assert.NotNull(SVO.m_GiftingResponseVo.chara_after_care);

			// The after-care message is tapped closed: no trust rise and no return gift are left, so the update is sent and the
			// gift list is shown again for another gift.
			var gift = ctrl.GetComponentInChildren<SQ_CharacterInfo_Gift>();
			typeof(SQ_CharacterInfo_Gift).GetMethod("OnBurnishClose", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(gift, null);
			RunUntil(() => ctrl.mode == CharacterInfo_Common.MODE.INPUT_WAIT_LOOP, () => ctrl.mode);
			var common = (CharacterInfo_Common)typeof(SQ_CharacterInfoCtrl).GetField("m_CharacterInfo_Common", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
			Assert.Equal(CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_GIFT, common.sceneMovemode);
			Assert.True(CharaProxy.m_Burnish.m_callback_task_finish);
			Assert.Equal("c01", SVO.m_GiftingResponseVo.chara_after_care.chara_id);
			Assert.False(SVO.IsEndBurnishMessageOpen);

			SVO.m_CallCharaProxyList = false;
			CharaProxy.List();
			ShopCharacterKit.Wait(CharaProxy.m_List);
			Assert.True(SVO.chara_list.GetCharaVOByCharaId("c01").burnish_flg);
		}
	}
}
