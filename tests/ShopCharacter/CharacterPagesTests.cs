using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The character info screen's pages past the top page, run from SQ_CharacterInfoCtrl as its scene joins them, and the
/// character's rank-up and soul dialogs the shop's exchange opens.
/// </summary>
public class CharacterPagesTests
{
	const string Seed = @"{""new_user"":{""chara"":[{""chara_id"":""c01"",""chara_group_id"":""cg01"",""level"":12,""trust_level"":3,""max_trust_level"":5,
		""chara_story"":{""main"":[{""scenario_id"":""cs01"",""open"":true,""read"":false},{""scenario_id"":""cs02"",""open"":true,""read"":true},
			{""scenario_id"":""cs03"",""open"":false,""read"":false}],""sub"":[],""cos"":[]}}]}}";
	const string MessageMini = "CharacterViewMessageMiniPrefab\n  +CharacterViewMessageCtrl\n";

	static CharacterInfo_Common Common(SQ_CharacterInfoCtrl ctrl)
	{
		return (CharacterInfo_Common)typeof(SQ_CharacterInfoCtrl).GetField("m_CharacterInfo_Common", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctrl);
	}

	/// <summary>Runs frames while real time passes (server calls answer in between) until cond holds.</summary>
	static void RunUntil(Func<bool> cond, Func<object> state = null)
	{
		Assert.True(QuestWorld.Until(cond), state?.Invoke()?.ToString());
	}

	/// <summary>The screen opened for the character (Normal entry) and run to its input wait on the top page.</summary>
	static SQ_CharacterInfoCtrl OpenScreen(ShopCharacterKit kit)
	{
		kit.CharaMasters("c01", "cg01", "Chara One");
		kit.Master("chara_anime_mast_VOs", "[]");
		chara_anime_mast_Proxy.mfLoadAsync();
		// The character's expressions by trust (none), as the master row holds them.
		chara_mast_Proxy.Get_chara_mast_VO_From_chara_id("c01").expression = new System.Collections.Generic.List<int>();
		SVO.m_CharacterInfoType = CharacterInfoType.Normal;
		// The list another test loaded is not this player's.
		SVO.m_CallCharaProxyList = false;
		SVO.on_view_chara = new CharaVO { chara_id = "c01" };
		var ctrl = ShopCharacterKit.Blank<SQ_CharacterInfoCtrl>();
		BootHelper.EmoteScene(ctrl, BootHelper.Placeholder<EmoteRenderImageCtrl>(ctrl, "m_EmoteRenderImageCtrl"));
		RunUntil(() => ctrl.mode == CharacterInfo_Common.MODE.INPUT_WAIT_LOOP, () => ctrl.mode);
		return ctrl;
	}

	[Fact]
	public void TheStoryListOpensAfterTheGiftAndAStoryReadThereIsMarkedRead()
	{
		UnityAction<Scene, LoadSceneMode> open = (scene, mode) => ScenePlaceholders.Open(scene);
		using (var kit = new ShopCharacterKit(Seed, ("ui/CommonUI/CharacterViewMessageMiniPrefab.prefab", MessageMini)))
		{
			kit.Master("chara_story_condition_mast_VOs", @"[{""chara_id"":""c01"",""scenario_id"":""cs01"",""scenario_type"":""main"",""scenario_num"":1},
				{""chara_id"":""c01"",""scenario_id"":""cs02"",""scenario_type"":""main"",""scenario_num"":2},{""chara_id"":""c01"",""scenario_id"":""cs03"",""scenario_type"":""main"",""scenario_num"":3}]");
			chara_story_condition_mast_Proxy.mfLoadAsync();
			AdventureTestAssets.WriteStory(EngineHost.Root, "cs01", "[MES text=\"hello\"]\n");
			SceneManager.sceneLoaded += open;
			try
			{
				SQ_CharacterInfoCtrl ctrl = OpenScreen(kit);
				CharacterInfo_Common common = Common(ctrl);
				var page = ctrl.GetComponentInChildren<SQ_CharacterInfo_Story>();

				// The gift page's "read it now" after a new story opened: its board closes, then the story list opens.
				common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_STORY;
				ctrl.ModeChange(CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_INIT);
				RunUntil(() => ctrl.mode == CharacterInfo_Common.MODE.INPUT_WAIT_LOOP);
				Assert.Equal("2", page.transform.Find("m_OpenedCountText").GetComponent<Text>().text);
				Assert.Equal("1", page.transform.Find("m_UnreadCountText").GetComponent<Text>().text);

				// The unread story (first in the list) is played; at its end the read is sent (CsRead) and the list comes back with it read.
				page.OnClickStory(0);
				RunUntil(() => SQ_AdventureCtrl.Instance != null && SQ_AdventureCtrl.Instance.m_Mode == SQ_AdventureCtrl.MODE.SCRIPT_LOOP);
				AdventureUI ui = UnityEngine.Object.FindObjectOfType<AdventureUI>();
				Assert.True(EngineHost.RunUntil(() => ui.mfGetMessWindowCtrlP().m_Messages[0].AnimationState == TextAlphaSendCtrl.STATE_END_LOOP, 600));
				EngineHost.RunFrames(1);
				ui.m_MessWindowTouch.OnPointerClick(null);
				RunUntil(() => ctrl.mode == CharacterInfo_Common.MODE.INPUT_WAIT_LOOP);
				Assert.Null(SQ_AdventureCtrl.Instance);
				Assert.True(SVO.on_view_chara.chara_story.main[0].read);
				Assert.Equal("0", page.transform.Find("m_UnreadCountText").GetComponent<Text>().text);

				// Back closes the list and returns to the top page.
				typeof(SQ_CharacterInfoCtrl).GetMethod("OnReturnButtonCallback", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, null);
				RunUntil(() => ctrl.mode == CharacterInfo_Common.MODE.INPUT_WAIT_LOOP);
				Assert.Equal(CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO, common.sceneMovemode);
			}
			finally { SceneManager.sceneLoaded -= open; }
		}
	}

	[Fact]
	public void LeavingTheScreenWhileItStillLoadsUnloadsTheCharactersVoice()
	{
		using (var kit = new ShopCharacterKit(Seed))
		{
			kit.CharaMasters("c01", "cg01", "Chara One");
			kit.Master("chara_story_condition_mast_VOs", "[]");
			chara_story_condition_mast_Proxy.mfLoadAsync();
			string bank = System.IO.Path.Combine(Adx2Const.GetLocalInstallPath(), string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, "c01"));
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(bank));
			System.IO.File.WriteAllText(bank, "");
			SVO.m_CharacterInfoType = CharacterInfoType.Normal;
			SVO.m_CallCharaProxyList = false;
			SVO.on_view_chara = new CharaVO { chara_id = "c01" };
			var ctrl = ShopCharacterKit.Blank<SQ_CharacterInfoCtrl>();
			BootHelper.EmoteScene(ctrl, BootHelper.Placeholder<EmoteRenderImageCtrl>(ctrl, "m_EmoteRenderImageCtrl"));

			// The voice is loaded while the visit is sent; the screen is left before the character is shown (as an error's return does).
			RunUntil(() => SA.m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.VOICE, CharacterInfo_Common.VOICE_LOAD_KEY), () => ctrl.mode);
			Assert.Equal(CharacterInfo_Common.MODE.VISIT_API_LOOP, ctrl.mode);
			UnityEngine.Object.Destroy(ctrl.gameObject);
			EngineHost.RunFrame();
			Assert.False(SA.m_Adx2Manager.IsLoadSoundData(Adx2Const.CATEGORY.VOICE, CharacterInfo_Common.VOICE_LOAD_KEY));
		}
	}

	const string ExchangeSeed = @"{""new_user"":{""item"":[{""item_id"":""i_mat"",""item_type"":""mat"",""param"":0,""cnt"":10}],
		""chara"":[{""chara_id"":""c01"",""chara_group_id"":""cg01"",""level"":12}]},""content"":{
		""ExchangerList"":{""goods"":[{""exchange_id"":""e1"",""consume_item_info"":""I:i_mat:3"",""goods_info"":""C:c01:1"",""goods_type"":""cha"",""term_times"":0,""stock_num_per_term"":5}]},
		""ExchangerExecute"":{""item"":[{""item_id"":""i_mat"",""cnt_before"":10,""cnt_after"":4}],""reward_order"":[""reward""],""reward"":[
			{""reward_type"":""chara"",""chara_id"":""c01"",""got_method"":""rankup"",""chara_rank_before"":1,""chara_rank_after"":2},
			{""reward_type"":""chara"",""chara_id"":""c01"",""got_method"":""soul"",""soul"":5,""chara_rank_before"":2,""chara_rank_after"":2}]}}}";
	const string RankUpDialog = "CharaRankUpDialogPrefab\n  +RectTransform\n  +Animator\n    runtimeAnimatorController = @Animators/Window\n" +
		"  +CharaRankUpDialogCtrl\n    m_ButtonCtrl = @Button\n    m_CharaNameText = @Name\n" +
		"  Button\n    +RectTransform\n    +UnityEngine.UI.Image\n    +ButtonCtrl\n  Name\n    +RectTransform\n    +UnityEngine.UI.Text\n";

	[Fact]
	public void AnExchangedCharacterShowsItsRankUpThenItsSoulDialog()
	{
		using (var kit = new ShopCharacterKit(ExchangeSeed, ("ui/CommonUI/CharaRankUpDialogPrefab.prefab", RankUpDialog),
			("ui/CommonUI/CharaSoulDialogPrefab.prefab", RankUpDialog.Replace("CharaRankUpDialog", "CharaSoulDialog").Replace("m_CharaNameText", "m_RewardNameText"))))
		{
			kit.CharaMasters("c01", "cg01", "Chara One");
			ItemBoxProxy.List();
			ShopCharacterKit.Wait(ItemBoxProxy.m_List);
			ExchangerProxy.List();
			ShopCharacterKit.Wait(ExchangerProxy.m_ExchangerList);
			var shop = ShopCharacterKit.Blank<SQ_ShopCtrl>();
			EngineHost.RunFrame();
			// The character chosen in the exchange list and exchanged.
			var list = (Shop_ExchangeItemListCtrl)typeof(SQ_ShopCtrl).GetField("m_ExchangeItemListCtrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
			list.m_SelectedExchangerVO = SVO.m_ExchangerList[0];
			shop.ModeChange(SQ_ShopCtrl.MODE.EXCHANGE_API_INIT);

			// The first reward went over the rank limit: its dialog opens and names the character.
			RunUntil(() => shop.m_Mode == SQ_ShopCtrl.MODE.CHARA_RANK_UP_DIALOG_LOOP);
			var rankUp = UnityEngine.Object.FindObjectOfType<CharaRankUpDialogCtrl>();
			Assert.Equal("Chara One", rankUp.transform.Find("Name").GetComponent<Text>().text);
			rankUp.transform.Find("Button").GetComponent<ButtonCtrl>().OnPointerClick(null);

			// The second came as soul: once the rank-up dialog is closed, the soul dialog opens with it.
			RunUntil(() => shop.m_Mode == SQ_ShopCtrl.MODE.CHARA_SOUL_DIALOG_LOOP);
			Assert.True(rankUp.IsClose());
			var soul = UnityEngine.Object.FindObjectOfType<CharaSoulDialogCtrl>();
			Assert.True(soul.IsUpdateItem());
			Assert.Equal("Chara One", soul.transform.Find("Name").GetComponent<Text>().text);
			soul.transform.Find("Button").GetComponent<ButtonCtrl>().OnPointerClick(null);

			// No reward is left: the shop goes on to the receipt message.
			RunUntil(() => shop.m_Mode == SQ_ShopCtrl.MODE.EXCHANGE_RECEIVE_DIALOG_OPNE_LOOP);
		}
	}
}
