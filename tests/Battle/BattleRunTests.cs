using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// A battle runs from the quest page's sortie: SQ_Battle opens with SVO's quest and party, loads the quest's map, party and
/// enemies from the master tables and bundles, the waves come in, and it ends.
/// </summary>
public class BattleRunTests
{
	// The battle's constants.
	const string GameConst = @"{ ""elements"": [
		{ ""id"": ""BATTLE_DAMAGE_POWER_RATE"", ""param"": ""1"" }, { ""id"": ""BATTLE_DAMAGE_ATK_RATE"", ""param"": ""1"" },
		{ ""id"": ""BATTLE_DAMAGE_PLAYER_DEF_RATE"", ""param"": ""1"" }, { ""id"": ""BATTLE_DAMAGE_ENEMY_DEF_RATE"", ""param"": ""1"" },
		{ ""id"": ""PARAM_TECH_UNIT"", ""param"": ""100"" }, { ""id"": ""BATTLE_DAMAGE_DAMAGE_RATE"", ""param"": ""1"" },
		{ ""id"": ""BATTLE_DAMAGE_REVISION_RATE"", ""param"": ""1"" }, { ""id"": ""BATTLE_DAMAGE_CRITICAL_ROOL_NUM"", ""param"": ""1"" },
		{ ""id"": ""BATTLE_DAMAGE_MIN_DAMAGE"", ""param"": ""1"" }, { ""id"": ""BATTLE_DAMAGE_MAX_DAMAGE"", ""param"": ""200000"" },
		{ ""id"": ""BATTLE_DAMAGE_MAX_LIMIT_START_DAMAGE"", ""param"": ""100000"" }, { ""id"": ""BATTLE_DAMAGE_RAND_RATE_MIN"", ""param"": ""1"" },
		{ ""id"": ""BATTLE_DAMAGE_RAND_RATE_MAX"", ""param"": ""1"" }, { ""id"": ""ENEMY_MAX_NUM"", ""param"": ""10"" },
		{ ""id"": ""DAMAGE_NUMBER_MAX_NUM"", ""param"": ""4"" }, { ""id"": ""ADDITIVE_SPEED_CAP"", ""param"": ""100"" },
		{ ""id"": ""BATTLE_DAMAGE_CRITICAL_DAMAGE_BASE_RATE"", ""param"": ""1.5"" }, { ""id"": ""BATTLE_DAMAGE_CRITICAL_DAMAGE_STATUS_RATE"", ""param"": ""0"" },
		{ ""id"": ""DAMAGE_LIMITBREAK_DECLINELINE_c00500"", ""param"": ""100000"" }, { ""id"": ""DAMAGE_LIMITBREAK_MAXLINE_c00500"", ""param"": ""200000"" },
		{ ""id"": ""EXTINCTION_WHEN_DEAD_SIZE"", ""param"": ""1"" }, { ""id"": ""BATTLE_SUPER_ARMER_HIT_STOP"", ""param"": ""0"" },
		{ ""id"": ""BATTLE_PINCH_HP_RATE"", ""param"": ""0.3"" }, { ""id"": ""BATTLE_PRE_INPUT_TIME"", ""param"": ""0.2"" },
		{ ""id"": ""BATTLE_JUST_INPUT_TIME_START"", ""param"": ""0"" }, { ""id"": ""BATTLE_JUST_INPUT_TIME_END"", ""param"": ""0"" },
		{ ""id"": ""BATTLE_COMBO_TIME"", ""param"": ""2"" }, { ""id"": ""BATTLE_PLAYER_AUTO_GORILLA_PROBA"", ""param"": ""0"" },
		{ ""id"": ""BATTLE_PLAYER_AUTO_NO_TARGET_HP_RATE"", ""param"": ""0"" }, { ""id"": ""BATTLE_PLAYER_AUTO_MOVE_LIMIT_TIME"", ""param"": ""1"" },
		{ ""id"": ""ARMORED_MAX_NUM"", ""param"": ""4"" }, { ""id"": ""NO_EFFECT_MAX_NUM"", ""param"": ""4"" },
		{ ""id"": ""SUPER_SKILL_ADD_GAUGE_ATTACK_HIT"", ""param"": ""1"" }, { ""id"": ""SUPER_SKILL_ADD_GAUGE_KILL"", ""param"": ""1"" },
		{ ""id"": ""SUPER_SKILL_ADD_GAUGE_DAMAGE"", ""param"": ""1"" }, { ""id"": ""MAP_EFFECT_AREA_MAX_NUM"", ""param"": ""4"" },
		{ ""id"": ""GURENGAN_CANNON_AREA_MAX_NUM"", ""param"": ""4"" }, { ""id"": ""BATTLE_HIGH_ATTACK"", ""param"": ""0"" } ] }";

	// The quest's one stage: one map of one wave with one enemy, the player starting at the left.
	const string Stage = @"stage1_01
  +BattleStageParam
  +BattleFieldParam
    MoveArea = {""x"":-10,""y"":-3,""width"":20,""height"":6}
    StartPos = [{""x"":-2,""y"":0,""z"":0}]
  Map1
    +BattleMapParam
      m_MoveArea = {""x"":-10,""y"":-3,""width"":20,""height"":6}
    Wave1
      +BattleWave
      Enemy1
        +Transform
          localPosition = {""x"":-1,""y"":0,""z"":0}
        +BattleMapEnemyParam
          m_EnemyId = e001
";

	static string Resource(string path) => Path.Combine(EngineHost.Root, "Assets", "Resources", path);

	/// <summary>
	/// The quest's and its fighters' masters and bundles; every other table the battle reads is there, empty. An attacking
	/// Slime, after its appearance, presses its attack, which chains like Kiri's to a motion hitting what is round it.
	/// </summary>
	static void Content(bool slimeAttacks = false)
	{
		QuestWorld.CharaMasters();
		QuestStartTests.QuestMasters();
		QuestWorld.Master("game_const_mast_VOs", GameConst);
		QuestWorld.Master("battle_quest_rarity_mast_VOs", @"{ ""elements"": [ { ""chapter_id"": ""m001"", ""quest_id"": ""q001"", ""dificality"": 1, ""rarity"": 1,
			""map_file"": ""stage1"", ""map_num"": 1 } ] }");
		QuestWorld.Master("enemy_mast_VOs", @"{ ""elements"": [ { ""enemy_id"": ""e001"", ""enemy_name"": ""Slime"", ""motion_id"": ""e001"", ""anime_id"": ""e001"",
			""hp_default"": 1, ""hp_max"": 1, ""attack_default"": 1, ""attack_max"": 1, ""hp_gauge_num"": 1, ""hp_gauge_rate"": ""1"", ""hp_growth_id"": ""-"",
			""attack_growth_id"": ""-"", ""defense_growth_id"": ""-"", ""armor_growth_id"": ""-"", ""super_armor_growth_id"": ""-"", ""tech_growth_id"": ""-"",
			""speed_growth_id"": ""-"", ""luck_growth_id"": ""-"" } ] }");
		QuestWorld.Master("accessory_mast_VOs", @"{ ""elements"": [ { ""accessory_id"": ""a001"", ""accessory_name"": ""Blade"", ""battle_icon_id"": ""a001"" } ] }");
		// A fighter's motions, chains and attacks: waiting, the attack button chains to attack 20015, whose motion hits the
		// given side round it.
		string[] Moves(string id, BattleDefine.REGION region) => new[] {
			$@"{{ ""chara_id"": ""{id}"", ""id"": {(int)BattleDefine.CHARA_MODE.WAIT}, ""end_time"": -1, ""chain_id"": 1 }},
				{{ ""chara_id"": ""{id}"", ""id"": 20015, ""end_time"": -1, ""attack_id"": 1 }}",
			$@"{{ ""chara_id"": ""{id}"", ""id"": 1, ""end_time"": -1, ""next_condition_type_1"": {(int)BattleDefine.CONDITION.ON_ATTACK}, ""next_motion_id_1"": 20015 }}",
			$@"{{ ""chara_id"": ""{id}"", ""id"": 1, ""end_time"": -1, ""power"": 1, ""buff"": ""null"", ""region"": {(int)region},
				""shape_type"": {(int)BattleDefine.ATTACK_SHAPE.CIRCLE}, ""size_x"": 3, ""size_y"": 3, ""size_z"": 3, ""max_hit_num"": 1,
				""damage_motion"": {(int)BattleDefine.CHARA_MODE.DAMAGE_START} }}" };
		string[] rows = Moves("c001", BattleDefine.REGION.ENEMY), slime = Moves("e001", BattleDefine.REGION.PLAYER);
		// Kiri, beaten, flies and then lies still.
		rows[0] += $@", {{ ""chara_id"": ""c001"", ""id"": {(int)BattleDefine.CHARA_MODE.DEAD_FLY_LAST}, ""end_time"": -1, ""chain_id"": 2 }}";
		rows[1] += $@", {{ ""chara_id"": ""c001"", ""id"": 2, ""end_time"": -1, ""next_condition_type_1"": {(int)BattleDefine.CONDITION.AUTO},
			""next_motion_id_1"": {(int)BattleDefine.CHARA_MODE.DEAD_END_LAST} }}";
		string[] tables = { "motion_VOs", "chain_VOs", "attack_VOs" };
		for (int i = 0; i < tables.Length; i++)
			QuestWorld.Master(tables[i], @"{ ""elements"": [ " + rows[i] + (slimeAttacks ? ", " + slime[i] : "") + " ] }");
		QuestWorld.Master("enemy_ai_VOs", slimeAttacks
			? $@"{{ ""elements"": [ {{ ""enemy_id"": ""e001"", ""ai"": {(int)BattleDefine.ENEMY_AI.APPEAR_WAIT}, ""end_time"": 0.1,
				""cond_1"": {(int)BattleDefine.ENEMY_AI_CONDITION.TIME_END}, ""next_ai_1"": {(int)BattleDefine.ENEMY_AI.ATTACK_START}, ""weight_1"": 1 }},
				{{ ""enemy_id"": ""e001"", ""ai"": {(int)BattleDefine.ENEMY_AI.ATTACK_START}, ""end_time"": -1, ""move"": {(int)BattleDefine.ENEMY_MOVE.ATTACK} }} ] }}"
			: $@"{{ ""elements"": [ {{ ""enemy_id"": ""e001"", ""ai"": {(int)BattleDefine.ENEMY_AI.APPEAR_WAIT}, ""end_time"": -1 }} ] }}");
		QuestWorld.Master("enemy_resist_mast_VOs", @"{ ""elements"": [ { ""enemy_id"": ""e001"" } ] }");
		// The motion names' table starts with its key row.
		QuestWorld.Master("motion_anim_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""key"", ""move"": ""move"" } ] }");
		QuestWorld.Prefab("battle/stage1_01", Stage);
		QuestWorld.Prefab("battle_enemy/e001", "e001\n  +SkeletonAnimation\n  +BattleEnemyImageParam\n");
		QuestWorld.Prefab("mini_chara/c001", "c001\n  +SkeletonAnimation\n  +BattleCharacterImageParam\n");
		QuestWorld.Prefab("chara_cutin/c001", "c001\n  +BattleCharacterCutInParam\n");
		File.WriteAllBytes(Resource("chara_cutin/c001_image.png"), new byte[0]);
		// The battle's common effects (blank).
		foreach (string effect in new[] { "RoundCall", "Focus_line", "SpineGuard", "CriticalHit", "GrabGuide", "Drop" })
			QuestWorld.Prefab("battle_effect/" + effect, effect + "\n  +SkeletonAnimation\n  +BattleEffectBase\n");
		Resources.UnloadUnusedAssets();
		foreach (Type t in typeof(SQ_BattleCtrl).Assembly.GetTypes())
		{
			if (!t.Name.EndsWith("_VOs") || !typeof(ScriptableObject).IsAssignableFrom(t)) continue;
			if (!File.Exists(Resource("master/" + t.Name + ".json"))) QuestWorld.Master(t.Name, @"{ ""elements"": [] }");
			typeof(SQ_BattleCtrl).Assembly.GetType(t.Name.Substring(0, t.Name.Length - 4) + "_Proxy")?.GetMethod("mfLoadAsync", Type.EmptyTypes)?.Invoke(null, null);
		}
	}

	/// <summary>The quest page's sortie (the quest picked from QuestList's list, the default party) up to the battle's loop.</summary>
	static SQ_BattleCtrl Sortie()
	{
		MemberProxy.GetUserData();
		QuestWorld.Wait(MemberProxy.m_GetUserData);
		QuestProxy.List();
		QuestWorld.Wait(QuestProxy.m_List);
		CharaProxy.List();
		QuestWorld.Wait(CharaProxy.m_List);
		PartyProxy.List(null);
		QuestWorld.Wait(PartyProxy.m_List);
		SVO.battle_quest = SVO.main_quests[0].quests[0].quest[1][0];
		SVO.battle_party = SVO.party_list.default_party;
		SVO.battle_helper = null;
		SVO.battle_coop_party = null;
		SA.m_SQManager.LoadAsync(SQManager.SQ.BATTLE);
		SQ_BattleCtrl battle = null;
		Assert.True(QuestWorld.Until(() => (battle = UnityEngine.Object.FindObjectOfType<SQ_BattleCtrl>()) != null));
		Assert.True(QuestWorld.Until(() => battle.m_Mode == SQ_BattleCtrl.MODE.BATTLE_LOOP));
		return battle;
	}

	[Fact]
	public void TheQuestsMapPartyAndEnemyLoadTheWaveComesInAndBeatingItClearsTheBattle()
	{
		using (new QuestWorld(QuestStartTests.Seed))
		{
			Content();
			SQ_BattleCtrl battle = Sortie();

			// The stage of the quest's map file, Kiri from the party at its start, the wave's Slime at its place.
			Assert.Equal(1, battle.Map.AllMapNum);
			Assert.Equal(0, battle.Map.CurrentMapIndex);
			Assert.Equal("c001", battle.Player.CharacterVo.chara_id);
			Assert.Equal(new Vector3(-2f, 0f, 0f), battle.Player.transform.position);
			BattleEnemy slime = Assert.Single(battle.Map.Enemies);
			Assert.True(battle.Map.CurrentMapParam.WaveParams[0].IsActive);
			Assert.Equal(new Vector3(-1f, 0f, 0f), slime.transform.position);
			Assert.Equal(1f, slime.Hp);

			// The player taps the attack button: the attack's circle hits the Slime, the last enemy, and the battle is won.
			var attack = (ScaleButton2D)BattleWorld.Field(typeof(BattleUI), "m_AttackButton").GetValue(BattleUI.Instance);
			attack.OnPointerDown(null);
			EngineHost.RunFrame();
			attack.OnPointerUp(null);
			Assert.True(QuestWorld.Until(() => slime.IsDead));
			Assert.True(QuestWorld.Until(() => battle.m_Mode == SQ_BattleCtrl.MODE.CLEAR));
			// The clear screen, its wipe, and on to the quest's result, which is told of Kiri once.
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.QUEST_RESULT));
			Assert.Single(SVO.m_QuestRegisterBattleVO.m_Party);
		}
	}

	[Fact]
	public void TheSlimesAttackBeatsThePartyTheContinueIsRefusedAndTheBattleFails()
	{
		// The quest allows three continues.
		using (new QuestWorld(QuestStartTests.Seed.Replace("\"cost\": 5,", "\"cost\": 5, \"continue_cnt\": 3,")))
		{
			Content(slimeAttacks: true);
			SQ_BattleCtrl battle = Sortie();

			// The Slime, its appearance over, attacks: Kiri, the party's only one, falls; the continue prices are read and
			// the continue offer opens.
			Assert.True(QuestWorld.Until(() => battle.Player.IsDead));
			Assert.True(QuestWorld.Until(() => battle.m_Mode == SQ_BattleCtrl.MODE.GAME_OVER_LOOP));
			var gameOver = (BattleUIGameOver)BattleWorld.Field(typeof(SQ_BattleCtrl), "m_GameOver").GetValue(battle);
			Assert.True(gameOver.gameObject.activeSelf);

			// The player retires instead and confirms: the mission fails; its banner closed, the battle ends as failed.
			QuestWorld.Tap(gameOver.m_GameOverReturnButton);
			Assert.True(QuestWorld.Until(() => SA.m_CommonDialogCtrl.IsOpen()));
			// The confirmation's yes (its middle button; no and retry beside it).
			QuestWorld.Tap(SA.m_CommonDialogCtrl.transform.Find("m_CenterButton").GetComponent<ButtonCtrl>());
			Assert.True(QuestWorld.Until(() => battle.m_Mode == SQ_BattleCtrl.MODE.GAME_OVER_FAILED_INPUT_WAIT));
			Assert.Equal("failure", SVO.m_QuestRegisterBattleVO.m_QuestResult);
			QuestWorld.Tap(gameOver.m_GameOverFailedClose);
			Assert.True(QuestWorld.Until(() => SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.QUEST_RESULT));
		}
	}

	[Fact]
	public void WithoutItsCutInImageThePlayerStillLoadsAndTheBattleStarts()
	{
		using (new QuestWorld(QuestStartTests.Seed))
		{
			Content();
			// Kiri's super skill cut-in image is not in the content.
			File.Delete(Resource("chara_cutin/c001_image.png"));
			SQ_BattleCtrl battle = Sortie();
			Assert.Equal("c001", battle.Player.CharacterVo.chara_id);
		}
	}

	[Fact]
	public void ASecondMemberOfThePartyWaitsBehindTheSwitchButton()
	{
		// The party: Kiri leading, Sora behind her.
		using (new QuestWorld(QuestStartTests.Seed.Replace(@"""level"": 1 } ],", @"""level"": 1 }, { ""chara_id"": ""c002"", ""chara_group_id"": ""g002"", ""level"": 1 } ],")
			.Replace(@"""leader_chara_id"": ""c001""", @"""leader_chara_id"": ""c001"", ""sub1_chara_id"": ""c002""")))
		{
			Content();
			const string growth = @"""hp_growth_id"": ""-"", ""attack_growth_id"": ""-"", ""defense_growth_id"": ""-"", ""tech_growth_id"": ""-"", ""luck_growth_id"": ""-"", ""speed_growth_id"": ""-""";
			QuestWorld.Master("chara_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"", ""chara_name"": ""Kiri"", ""accessory_default_id"": ""a001"", " + growth + @" },
				{ ""chara_id"": ""c002"", ""chara_name"": ""Sora"", ""accessory_default_id"": ""a001"", " + growth + " } ] }");
			QuestWorld.Master("chara_special_skill_level_mast_VOs", @"{ ""elements"": [ { ""chara_id"": ""c001"" }, { ""chara_id"": ""c002"" } ] }");
			Resources.UnloadUnusedAssets();
			chara_mast_Proxy.mfLoadAsync();
			chara_special_skill_level_mast_Proxy.mfLoadAsync();
			QuestWorld.Prefab("mini_chara/c002", "c002\n  +SkeletonAnimation\n  +BattleCharacterImageParam\n");
			QuestWorld.Prefab("chara_cutin/c002", "c002\n  +BattleCharacterCutInParam\n");
			File.WriteAllBytes(Resource("chara_cutin/c002_image.png"), new byte[0]);

			// The battle starts with Kiri; Sora's switch button is set up (a local player, no co-op number or name).
			SQ_BattleCtrl battle = Sortie();
			Assert.Equal("c001", battle.Player.CharacterVo.chara_id);
			Assert.Equal("c002", BattleUI.Instance.CharacterSwitchButtons[0].Player.CharacterVo.chara_id);
		}
	}
}
