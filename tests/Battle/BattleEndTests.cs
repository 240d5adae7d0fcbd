using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The ends of a battle that is not won: the time limit runs out (count down, time up, the continue offer), a continue
/// paid in gold coins the player lacks goes to the shop, whose billing answers unpaid, and back to the offer; a retire
/// skips the offer and fails the mission.
/// </summary>
public class BattleEndTests
{
	const string Seed = @"{ ""content"": { ""GoldShopList"": { ""goldshop"": [
		{ ""category"": ""continuegame"", ""gold_coin"": 5, ""silver_coin"": 300, ""apply_num"": 1 } ] } } }";

	sealed class Battle : IDisposable
	{
		public readonly QuestWorld World = new QuestWorld(Seed);
		public readonly SQ_BattleCtrl Ctrl;
		public readonly BattleMap Map;
		public readonly BattleMapParam MapParam;

		public Battle()
		{
			SVO.battle_quest = new QuestVO { continue_cnt = 3 };
			typeof(QuestVO).GetProperty("m_battle_quest_rarity_VO").SetValue(SVO.battle_quest, new battle_quest_rarity_mast_VO { map_num = 1 });
			SVO.battle_coop_party = null;
			SVO.shop_iap_list = null;
			SVO.user_data.gold_coin = 0;
			SVO.user_data.silver_coin = 0;

			// The battle scene's controller as the loading leaves it: its canvases, fade, sound, map and UI, the player.
			var go = new GameObject("SQ_Battle");
			go.SetActive(false);
			Ctrl = go.AddComponent<SQ_BattleCtrl>();
			var bg = new GameObject("BgCanvas");
			bg.AddComponent<Canvas>();
			Set("m_BgCanvas", bg);
			Set("m_BgFade", ScenePlaceholders.Blank(new GameObject("BgFade", typeof(RectTransform)), typeof(BattleUIScreenFade), 3));
			Set("m_SoundManager", new GameObject("Sound").AddComponent<BattleSoundManager>());
			Map = new GameObject("Map").AddComponent<BattleMap>();
			Set("m_Map", Map);
			Set("m_UIParent", new GameObject("UI", typeof(RectTransform)).transform);
			Ctrl.Run();
			var ui = (BattleUI)ScenePlaceholders.Blank(new GameObject("BattleUI", typeof(RectTransform)), typeof(BattleUI), 3);
			Set("m_BattleUI", ui);
			// Its gauges and buttons are set up with the party at loading, out of these tests' scope: they stay still.
			foreach (Behaviour part in ui.GetComponentsInChildren<BattleUICharacterHp>(true)) part.enabled = false;
			foreach (Behaviour part in ui.GetComponentsInChildren<BattleUISuperSkillButton>(true)) part.enabled = false;
			var player = new GameObject("Player").AddComponent<BattlePlayer>();
			BattleWorld.Field(typeof(BattlePlayer), "m_BattleMaster").SetValue(player, new BattleMasterData { m_BattleVoice = new BattleVoice() });
			Set("m_Player", player);
			foreach (string list in new[] { "m_AllPlayers", "m_FieldPlayers", "m_BackGroundPlayers" })
				Set(list, new List<BattlePlayer>());
			Set("m_Bullets", new List<BattleBullet>());
			Ctrl.GameTimeScaleCtrl.Init();
			// The current map: one wave, its enemies not all beaten yet.
			MapParam = new GameObject("MapParam").AddComponent<BattleMapParam>();
			var waveObject = new GameObject("Wave");
			waveObject.SetActive(false);
			var wave = waveObject.AddComponent<BattleWave>();
			wave.m_ActiveType = BattleWave.ACTIVE_TYPE.ALL_KILL;
			BattleWorld.Field(typeof(BattleWave), "m_PrevWaves").SetValue(wave, new List<BattleWave>());
			typeof(BattleMapParam).GetProperty("WaveParams").SetValue(MapParam, new[] { wave });
			Map.StartMap(MapParam);
			go.SetActive(true);
		}

		public void Set(string field, object value)
		{
			BattleWorld.Field(typeof(SQ_BattleCtrl), field).SetValue(Ctrl, value);
		}

		public T Get<T>(string field)
		{
			return (T)BattleWorld.Field(typeof(SQ_BattleCtrl), field).GetValue(Ctrl);
		}

		public bool Until(SQ_BattleCtrl.MODE mode)
		{
			return EngineHost.RunUntil(() => Ctrl.m_Mode == mode, 600);
		}

		/// <summary>Taps the common dialog's right (yes) button once it is open.</summary>
		public static void Yes()
		{
			Assert.True(EngineHost.RunUntil(() => SA.m_CommonDialogCtrl.IsOpen(), 100));
			SA.m_CommonDialogCtrl.transform.Find("m_RightButton").GetComponent<ButtonCtrl>().OnPointerClick(null);
		}

		public void Dispose()
		{
			SVO.battle_quest = null;
			World.Dispose();
		}
	}

	[Fact]
	public void TimeRunsOutCountsDownAndOffersAContinue()
	{
		using (var battle = new Battle())
		{
			// The map is lost when its 4 seconds are up; the time-up display counts down.
			battle.MapParam.m_FailedCondition = BattleDefine.FAILED_CONDITION.TIME_LIMIT;
			battle.MapParam.m_LimitTime = 4f;
			var timeUpObject = new GameObject("TimeUp");
			timeUpObject.AddComponent<Animator>().runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/TimeUp");
			var timeUp = timeUpObject.AddComponent<BattleUITimeUp>();
			timeUp.m_Anim = timeUpObject.GetComponent<Animator>();
			timeUp.m_TimeUpAnim = new GameObject("TimeUpFailed").AddComponent<SkeletonAnimation>();
			battle.Set("m_TimeUp", timeUp);
			battle.Ctrl.ModeChange(SQ_BattleCtrl.MODE.BATTLE_LOOP);

			// The last three seconds are counted down.
			Assert.True(EngineHost.RunUntil(() => timeUp.m_Mode == BattleUITimeUp.SHOW_MODE.COUNT_3, 600));
			Assert.True(EngineHost.RunUntil(() => timeUp.m_Mode == BattleUITimeUp.SHOW_MODE.COUNT_1, 600));
			Assert.Equal(SQ_BattleCtrl.MODE.BATTLE_LOOP, battle.Ctrl.m_Mode);
			// Time up: the game stops, and after the price list is read the continue offer opens.
			Assert.True(EngineHost.RunUntil(() => timeUp.m_Mode == BattleUITimeUp.SHOW_MODE.TIME_UP_FAILED, 600));
			Assert.True(battle.Until(SQ_BattleCtrl.MODE.GAME_OVER_LOOP));
			Assert.Equal(0f, battle.Ctrl.GameTimeScale);
			Assert.Equal(5, SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.CONTINUE_GAME));
			var gameOver = battle.Get<BattleUIGameOver>("m_GameOver");
			Assert.True(gameOver.gameObject.activeSelf);
			// 300 silver coins are more than the player has: the silver continue is greyed out.
			Assert.False(gameOver.m_GameOverContinueSilver.gameObject.activeSelf);
		}
	}

	[Fact]
	public void AGoldContinueWithoutGoldGoesToTheShopAndBackToTheOffer()
	{
		using (var battle = new Battle())
		{
			// The coin shop's scene, as it loads: its list window opens and closes through the plain window controller.
			battle.World.OnScreen = screen =>
			{
				var shop = screen.GetComponentInChildren<ShopIapListDialogCtrl>(true);
				if (shop != null)
					((Animator)BattleWorld.Field(typeof(ShopIapListDialogCtrl), "m_Animator").GetValue(shop)).runtimeAnimatorController =
						Resources.Load<RuntimeAnimatorController>("Animators/Window");
			};
			// The party is beaten: the price list is read and the continue offer opens.
			battle.Ctrl.ModeChange(SQ_BattleCtrl.MODE.GOLD_SHOP_LIST_API_INIT);
			Assert.True(battle.Until(SQ_BattleCtrl.MODE.GAME_OVER_LOOP));
			var gameOver = battle.Get<BattleUIGameOver>("m_GameOver");

			// Five gold coins are asked, the player has none: the offer closes and the shop is suggested; yes opens the
			// coin shop, where nothing is bought (billing answers unpaid), and leaving it brings the offer back.
			QuestWorld.Tap(gameOver.m_GameOverContinueGold);
			Assert.True(battle.Until(SQ_BattleCtrl.MODE.SHOP_DIALOG_LOOP));
			Battle.Yes();
			Assert.True(EngineHost.RunUntil(() => SQ_ShopDialogCtrl.Instance != null && SQ_ShopDialogCtrl.Instance.isActiveAndEnabled, 100));
			Assert.Equal(SQ_BattleCtrl.MODE.SHOP_IAP_DIALOG_LOOP, battle.Ctrl.m_Mode);
			var list = (ShopIapListDialogCtrl)BattleWorld.Field(typeof(SQ_ShopDialogCtrl), "m_ShopIapListDialogCtrl").GetValue(SQ_ShopDialogCtrl.Instance);
			Assert.True(EngineHost.RunUntil(() => list.IsOpen(), 100));
			QuestWorld.Tap((ButtonCtrl)BattleWorld.Field(typeof(ShopIapListDialogCtrl), "m_ButtonClose").GetValue(list));
			Assert.True(battle.Until(SQ_BattleCtrl.MODE.GAME_OVER_LOOP));
			Assert.Equal(0, SVO.user_data.gold_coin);
			Assert.Equal(0, SVO.m_QuestRegisterBattleVO.m_QuestContinue);
		}
	}

	[Fact]
	public void RetireSkipsTheOfferAndFailsTheMission()
	{
		using (var battle = new Battle())
		{
			// The party's leader, at 600 of 1000 HP, for the result.
			QuestWorld.Master("game_const_mast_VOs", @"{ ""elements"": [ { ""id"": ""ADDITIVE_SPEED_CAP"", ""param"": ""100"" } ] }");
			game_const_mast_Proxy.mfLoadAsync();
			var vo = new enemy_mast_VO { hp_default = 1000 };
			vo.hp_growth_id = vo.attack_growth_id = vo.defense_growth_id = vo.armor_growth_id = vo.super_armor_growth_id = vo.tech_growth_id = vo.speed_growth_id = "-";
			var buff = new BattleBuff();
			var status = new BattleStatus();
			status.Init(vo, 1, buff);
			BattlePlayer player = battle.Get<BattlePlayer>("m_Player");
			BattleWorld.Field(typeof(BattlePlayer), "m_Status").SetValue(player, status);
			BattleWorld.Field(typeof(BattlePlayer), "m_Buff").SetValue(player, buff);
			typeof(BattleCharacterBase).GetProperty("Id").SetValue(player, "c001");
			player.CharacterType = BattleCharacterBase.CHARACTER_TYPE.PLAYER;
			player.Hp = 600f;
			battle.Get<List<BattlePlayer>>("m_AllPlayers").Add(player);
			QuestWorld.Prefab("battle/BattleUIRetire", "BattleUIRetire\n  +RectTransform\n  +BattleUIRetire\n    m_NormalMessage = @M\n    m_GoldBoxNum = @G\n    m_BronzeBoxNum = @B\n  M\n    +UnityEngine.UI.Text\n  G\n    +UnityEngine.UI.Text\n  B\n    +UnityEngine.UI.Text\n");
			typeof(SQ_BattleCtrl).GetProperty("CloseWipeType").SetValue(battle.Ctrl, BattleUI.WipeType.CloseRight);
			// The battle came in with its wipe opened.
			var wipe = (Animator)BattleWorld.Field(typeof(BattleUI), "m_WipeAnimator").GetValue(battle.Get<BattleUI>("m_BattleUI"));
			wipe.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Animators/Wipe");
			battle.Get<BattleUI>("m_BattleUI").PlayWipeAnimation(BattleUI.WipeType.OpenLeftToRight, true);
			Assert.True(EngineHost.RunUntil(() => wipe.GetCurrentAnimatorStateInfo(0).IsName("Opened"), 100));

			// From the pause menu (closing), the player asks to retire and confirms.
			battle.Ctrl.PauseModeChange(SQ_BattleCtrl.PAUSE_MODE.RETIRE_INIT);
			Battle.Yes();
			// No continue is offered: the mission fails at once, scored as abandoned.
			Assert.True(battle.Until(SQ_BattleCtrl.MODE.GAME_OVER_FAILED_INPUT_WAIT));
			Assert.Equal("abort", SVO.m_QuestRegisterBattleVO.m_QuestResult);
			Assert.Equal(600, SVO.m_QuestRegisterBattleVO.m_PartyRestHP["c001"]);
			Assert.Equal(1000, SVO.m_QuestRegisterBattleVO.m_PartyMaxHP["c001"]);
			var gameOver = battle.Get<BattleUIGameOver>("m_GameOver");
			QuestWorld.Tap(gameOver.m_GameOverFailedClose);
			Assert.True(battle.Until(SQ_BattleCtrl.MODE.FINALIZE));
		}
	}
}
