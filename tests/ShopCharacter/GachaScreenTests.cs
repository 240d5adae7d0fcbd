using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The gacha screen (SQ_GachaCtrl) and its rendition (SQ_GachaRenditionCtrl) as the program opens them: the list shown, a spin
/// confirmed and sent, the result shown and back to the gacha; a box gacha's reset.
/// </summary>
public class GachaScreenTests
{
	const string Seed = @"{""new_user"":{""profile"":{""gold_coin"":0,""silver_coin"":100,""copper_coin"":500}},""content"":{
		""GachaList"":{""gacha_control"":[
			{""gacha_control_id"":""g1"",""gacha_type"":""normal"",""max_time"":0,""gacha"":[{""step_no"":1,""count_one"":1,""consume_item_info_1"":""S:30""}]},
			{""gacha_control_id"":""b1"",""gacha_type"":""box"",""can_reset_box"":true,""gacha"":[{""step_no"":1,""count_one"":1,""consume_item_info_1"":""C:100""}]}]},
		""GachaSpin"":{""gacha"":[{""reward_type"":""item"",""item_id"":""i_gem"",""item_type"":""mat"",""cnt"":2,""present"":false}],
			""bonus"":[{""reward_type"":""copper_coin"",""copper_coin"":100,""present"":false}],""reward_order"":[""gacha""]},
		""GachaBoxCheck"":{""gacha_control_id"":""b1"",""item"":[{""reward_type"":""item"",""item_info"":""I:i_gem:1"",""include_cnt"":5,""remain_cnt"":3}],""rarity"":[]}}}";

	/// <summary>Runs frames while real time passes (server calls answer in between) until cond holds.</summary>
	static void RunUntil(Func<bool> cond, Func<object> state)
	{
		Assert.True(QuestWorld.Until(cond), state()?.ToString());
	}

	/// <summary>A template object holding the components, their references given blank objects.</summary>
	static GameObject Template(string name, params Type[] types)
	{
		var go = new GameObject(name, typeof(RectTransform));
		foreach (Type type in types) ScenePlaceholders.Blank(go, type, 2);
		return go;
	}

	/// <summary>What the screens' scenes lay out beyond blank placeholders: the button grids and the prefabs they instantiate.</summary>
	static void Lay(MonoBehaviour ctrl)
	{
		QuestWorld.Deepen(ctrl.gameObject, 1);
		if (ctrl is SQ_GachaCtrl)
		{
			GachaContent content = QuestWorld.Get<GachaContent>(ctrl, "m_GachaContent");
			var grids = QuestWorld.Get<Transform[]>(content, "m_GachaButtonGrids");
			for (int i = 0; i < grids.Length; i++) (grids[i] = new GameObject("Grid" + i, typeof(RectTransform)).transform).SetParent(content.transform, false);
			grids[7].gameObject.AddComponent<GachaTicketThreeButtonParent>();
			GameObject button = Template("GachaButton", typeof(GachaButtonCtrl));
			button.SetActive(false);
			QuestWorld.Set(content, "m_GachaButtonPrefab", button);
			// The banner row.
			InfiniteScroll scroll = QuestWorld.Get<InfiniteScroll>(QuestWorld.Get<GachaBannerHorizontalScroller>(ctrl, "m_GachaBannerScroller"), "m_InfiniteScroll");
			QuestWorld.Set(scroll, "m_ItemBase", (RectTransform)Template("Banner", typeof(GachaScrollImage)).transform);
		}
		else if (ctrl is SQ_GachaRenditionCtrl)
		{
			QuestWorld.Set(ctrl, "m_ResultItemIconPrefab", Template("ItemIcon", typeof(GachaRenditionResultIconViewCtrl), typeof(GachaRenditionResultItemIconCtrl)));
			QuestWorld.Set(ctrl, "m_ResultCharaIconPrefab", Template("CharaIcon", typeof(GachaRenditionResultIconViewCtrl), typeof(GachaRenditionResultCharaIconCtrl)));
		}
	}

	static SQ_GachaCtrl Open(ShopCharacterKit kit, out UnityAction<Scene, LoadSceneMode> open)
	{
		kit.Master("item_mast_VOs", @"[{""item_id"":""i_gem"",""name"":""Gem"",""icon_type"":""mat"",""rarity"":1}]");
		// (the kit's empty item table is loaded: drop it from the load cache)
		Resources.UnloadUnusedAssets();
		item_mast_Proxy.mfLoadAsync();
		foreach (string name in new[] { "game_const_mast_VOs", "gacha_control_mast_VOs" }) kit.Master(name, "[]");
		game_const_mast_Proxy.mfLoadAsync();
		gacha_control_mast_Proxy.mfLoadAsync();
		// Gacha images from the server stand-in, which has none (404): the screens show their blank image.
		SVO.m_SakashoAssetBaseUrl = kit.Server.Url + "/";
		// The player's holdings, as the data load leaves them.
		MemberProxy.GetUserData();
		ShopCharacterKit.Wait(MemberProxy.m_GetUserData);
		open = (scene, mode) =>
		{
			MonoBehaviour ctrl = ScenePlaceholders.Open(scene);
			if (ctrl != null) Lay(ctrl);
		};
		SceneManager.sceneLoaded += open;
		SA.m_SQManager.LoadAsync(SQManager.SQ.GACHA);
		SQ_GachaCtrl gacha = null;
		RunUntil(() => (gacha = UnityEngine.Object.FindObjectOfType<SQ_GachaCtrl>()) != null && gacha.m_Mode == SQ_GachaCtrl.MODE.INPUT_WAIT_LOOP,
			() => gacha?.m_Mode);
		return gacha;
	}

	[Fact]
	public void ASpinIsConfirmedSentShownAndTheScreenReturnsToTheGacha()
	{
		UnityAction<Scene, LoadSceneMode> open = null;
		using (var kit = new ShopCharacterKit(Seed))
		{
			try
			{
				SQ_GachaCtrl gacha = Open(kit, out open);
				Assert.Equal(new[] { "g1", "b1" }, SVO.m_GachaList.ConvertAll(g => g.gacha_control_id));
				// The first gacha's silver single draw: 30 of the 100 held.
				GachaContent content = QuestWorld.Get<GachaContent>(gacha, "m_GachaContent");
				Assert.Equal("g1", content.GachaGroupVO.gacha_control_id);
				// The content window opens with the list.
				RunUntil(content.IsOpen, () => gacha.m_Mode);
				GachaButtonCtrl button = Assert.Single(content.GetComponentsInChildren<GachaButtonCtrl>());
				Assert.True(button.canGachaSpin);
				QuestWorld.Get<ButtonCtrl>(button, "m_ButtonCtrl").OnPointerClick(null);

				Assert.Equal(SQ_GachaCtrl.MODE.CONFIRM_LOOP, gacha.m_Mode);
				GachaConfirmDialogCtrl confirm = QuestWorld.Get<GachaConfirmDialogCtrl>(gacha, "m_GachaConfirmDialogCtrl");
				Assert.Equal("100", QuestWorld.Get<UnityEngine.UI.Text>(QuestWorld.Get<MoneyDisplayCtrl>(confirm, "m_BeforeMoneyDisplay"), "m_MoneyText").text);
				Assert.Equal("70", QuestWorld.Get<UnityEngine.UI.Text>(QuestWorld.Get<MoneyDisplayCtrl>(confirm, "m_AfterMoneyDisplay"), "m_MoneyText").text);
				QuestWorld.Get<ButtonCtrl>(confirm, "m_DecisionButton").OnPointerClick(null);

				// The server's prizes on the rendition screen: the item drawn, then the copper coin bonus.
				SQ_GachaRenditionCtrl rendition = null;
				RunUntil(() => (rendition = UnityEngine.Object.FindObjectOfType<SQ_GachaRenditionCtrl>()) != null
					&& rendition.m_Mode == SQ_GachaRenditionCtrl.MODE.INPUT_WAIT_LOOP, () => rendition?.m_Mode ?? (object)gacha?.m_Mode);
				Assert.Equal(new[] { "i_gem", "copper_coin" }, rendition.resultIconStructs.ConvertAll(s => s.rewardBase.m_RewardId));
				// The draw's price was paid.
				Assert.Equal(70, SVO.user_data.silver_coin);
				Assert.Equal(2, rendition.GetComponentsInChildren<GachaRenditionResultItemIconCtrl>().Length);
				Assert.All(rendition.GetComponentsInChildren<GachaRenditionResultIconViewCtrl>(), v => Assert.True(v.IsFadeIn()));

				QuestWorld.Get<ButtonCtrl>(rendition, "m_ReturnButton").OnPointerClick(null);
				RunUntil(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.GACHA && UnityEngine.Object.FindObjectOfType<SQ_GachaCtrl>()?.m_Mode == SQ_GachaCtrl.MODE.INPUT_WAIT_LOOP,
					() => SA.m_SQManager.GetCurrentSQ());
			}
			finally { SceneManager.sceneLoaded -= open; SVO.m_SakashoAssetBaseUrl = string.Empty; }
		}
	}

	[Fact]
	public void ABoxGachaChosenFromMyPageIsResetAndCheckedAgain()
	{
		UnityAction<Scene, LoadSceneMode> open = null;
		using (var kit = new ShopCharacterKit(Seed))
		{
			try
			{
				// My Page's banner of the box gacha.
				SVO.m_JumpInfoToScene = new System.Collections.Generic.Dictionary<string, object> { { "gacha_control_id", "b1" } };
				SQ_GachaCtrl gacha = Open(kit, out open);
				GachaContent content = QuestWorld.Get<GachaContent>(gacha, "m_GachaContent");
				Assert.Equal("b1", content.GachaGroupVO.gacha_control_id);
				Assert.Equal(3, Assert.Single(content.GetComponentsInChildren<GachaButtonCtrl>()).buttonStruct.boxRemainCount);
				ButtonCtrl reset = QuestWorld.Get<ButtonCtrl>(gacha, "m_BoxResetButton");
				Assert.True(reset.gameObject.activeSelf);

				// After the reset the server's box is full again.
				kit.Server.Seed["content"]["GachaBoxCheck"]["item"][0]["remain_cnt"] = 5;
				reset.OnPointerClick(null);
				Assert.Equal(SQ_GachaCtrl.MODE.BOX_RESET_API_INIT, gacha.m_Mode);
				RunUntil(() => gacha.m_Mode == SQ_GachaCtrl.MODE.INPUT_WAIT_LOOP, () => gacha.m_Mode);
				Assert.Equal(BaseProxy.STATUS_SUCCESS, GachaProxy.m_GachaBoxReset.GetStatusCode());
				Assert.Equal("b1", content.GachaGroupVO.gacha_control_id);
				Assert.Equal(5, Assert.Single(content.GetComponentsInChildren<GachaButtonCtrl>()).buttonStruct.boxRemainCount);
			}
			finally { SceneManager.sceneLoaded -= open; SVO.m_SakashoAssetBaseUrl = string.Empty; }
		}
	}
}
