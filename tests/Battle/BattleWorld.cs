using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// A battle in progress for the battle area's tests: an engine root holding the app's Resources plus the master tables a
/// test writes, and the battle scene's controller (with its background canvas) taken over as the battle in BATTLE_LOOP,
/// its damage constants as the START step reads them from game_const_mast.
/// </summary>
sealed class BattleWorld : IDisposable
{
	public readonly SQ_BattleCtrl Ctrl;
	readonly string m_Root;

	public BattleWorld([CallerFilePath] string source = "")
	{
		EngineHost.Reset();
		string appRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", ".."));
		m_Root = Path.Combine(Path.GetTempPath(), "battle-" + Path.GetRandomFileName());
		foreach (string file in Directory.GetFiles(Path.Combine(appRoot, "Assets", "Resources"), "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(m_Root, "Assets", "Resources", Path.GetRelativePath(Path.Combine(appRoot, "Assets", "Resources"), file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target);
		}
		Directory.CreateDirectory(Path.Combine(m_Root, "Assets", "Resources", "master"));
		EngineHost.Root = m_Root;
		SVO.battle_coop_party = null;
		SVO.battle_quest = null;

		var go = new GameObject("SQ_Battle");
		go.SetActive(false);
		Ctrl = go.AddComponent<SQ_BattleCtrl>();
		var bg = new GameObject("BgCanvas");
		bg.AddComponent<Canvas>();
		Field(typeof(SQ_BattleCtrl), "m_BgCanvas").SetValue(Ctrl, bg);
		Ctrl.Run();
		Ctrl.GameTimeScaleCtrl.Init();
		Ctrl.ModeChange(SQ_BattleCtrl.MODE.BATTLE_LOOP);
	}

	/// <summary>Writes a master table (its JSON) where the game reads masters from.</summary>
	public void Master(string name, string json)
	{
		File.WriteAllText(Path.Combine(m_Root, "Assets", "Resources", "master", name + ".json"), json);
	}

	/// <summary>Sets the damage constants (name without "GameConst", value) as the START step does from game_const_mast.</summary>
	public void Const(string name, object value)
	{
		typeof(SQ_BattleCtrl).GetProperty("GameConst" + name).SetValue(Ctrl, value);
	}

	/// <summary>The damage constants at their neutral values: the random spread closed, one critical roll.</summary>
	public void NeutralDamage()
	{
		foreach (string rate in new[] { "PowerRate", "AtkRate", "PlayerDefRate", "EnemyDefRate", "DamageRate", "RevisionRate", "RandDamageRateMin", "RandDamageRateMax" })
			Const(rate, 1f);
		Const("CtrRate", 0.01f);
		Const("CriticalDamageBaseRate", 0.5f);
		Const("CriticalRoolNum", 1);
		Const("MinDamage", 1);
		Const("MaxLimitStartDamage", 100000);
		Const("MaxDamage", 200000);
		Const("HighAttack", 100);
	}

	/// <summary>A fighter with the master's stats (level 1, no growth table), as BattleEnemy.Init sets one up.</summary>
	public static BattleEnemy Fighter(int atk, int def = 0, int armor = 0, string races = null, enemy_resist_mast_VO resist = null,
		BattleCharacterBase.CHARACTER_TYPE type = BattleCharacterBase.CHARACTER_TYPE.ENEMY)
	{
		var vo = new enemy_mast_VO { enemy_id = "e001", races = races, hp_default = 10000, attack_default = atk, defense_default = def, armor_default = armor };
		vo.hp_growth_id = vo.attack_growth_id = vo.defense_growth_id = vo.armor_growth_id = vo.super_armor_growth_id = vo.tech_growth_id = vo.speed_growth_id = "-";
		var enemy = new GameObject("e001").AddComponent<BattleEnemy>();
		var buff = new BattleBuff();
		var status = new BattleStatus();
		status.Init(vo, 1, buff);
		Field(typeof(BattleEnemy), "m_Status").SetValue(enemy, status);
		Field(typeof(BattleEnemy), "m_Buff").SetValue(enemy, buff);
		Field(typeof(BattleEnemy), "m_EnemyMastVo").SetValue(enemy, vo);
		Field(typeof(BattleEnemy), "m_EnemyResistMastVo").SetValue(enemy, resist ?? new enemy_resist_mast_VO());
		Field(typeof(BattleEnemy), "m_ExResist").SetValue(enemy, new System.Collections.Generic.Dictionary<string, int>());
		Field(typeof(BattleEnemy), "m_Races").SetValue(enemy, races?.Split(','));
		enemy.CharacterType = type;
		enemy.Hp = enemy.MaxHp;
		return enemy;
	}

	/// <summary>
	/// The map (set as the battle's, with its field and the scene's shader manager) and the masters the Init of an enemy
	/// and a gimmick reads: both in enemy_mast (level 1, no growth), the enemy's AI rows (JSON objects), group AI 1, the
	/// motion tables a test wrote (else empty); the enemy's image and the gimmick's prefab in the enemy manager as its
	/// LoadOne/LoadOneGimmick leave them.
	/// </summary>
	public BattleMap EnemyMap(string enemyId, string gimmickId, params string[] aiRows)
	{
		const string row = @"{{ ""enemy_id"": ""{0}"", ""hp_default"": 1000, ""attack_default"": 100, ""hp_growth_id"": ""-"", ""attack_growth_id"": ""-"",
			""defense_growth_id"": ""-"", ""armor_growth_id"": ""-"", ""super_armor_growth_id"": ""-"", ""tech_growth_id"": ""-"", ""speed_growth_id"": ""-"" }}";
		Master("enemy_mast_VOs", "{ \"elements\": [ " + string.Format(row, enemyId) + ", " + string.Format(row, gimmickId) + " ] }");
		Master("enemy_ai_VOs", "{ \"elements\": [ " + string.Join(", ", aiRows) + " ] }");
		Master("enemy_resist_mast_VOs", @"{ ""elements"": [ { ""enemy_id"": ""common"" } ] }");
		Master("enemy_group_ai_VOs", @"{ ""elements"": [ { ""id"": 1, ""attack_cool_time"": 1, ""attacker_num"": 1 } ] }");
		Master("game_const_mast_VOs", @"{ ""elements"": [ { ""id"": ""ADDITIVE_SPEED_CAP"", ""param"": ""100"" } ] }");
		foreach (string name in new[] { "enemy_mast", "enemy_ai", "enemy_resist_mast", "enemy_group_ai", "game_const_mast", "motion", "chain", "move", "attack", "effect", "color", "rot", "se", "voice_group", "battle_buff_mast", "text_mast" })
		{
			if (!File.Exists(Path.Combine(m_Root, "Assets", "Resources", "master", name + "_VOs.json")))
				Master(name + "_VOs", @"{ ""elements"": [] }");
			typeof(SQ_BattleCtrl).Assembly.GetType(name + "_Proxy").GetMethod("mfLoadAsync").Invoke(null, null);
		}
		var manager = new BattleEnemyManager();
		manager.Init();
		manager.StartPreLoad();
		var image = new GameObject(enemyId).AddComponent<BattleEnemyImageParam>();
		((System.Collections.Generic.Dictionary<string, BattleEnemyImageParam>)Field(typeof(BattleEnemyManager), "m_EnemyPrefabMap").GetValue(manager)).Add(enemyId, image);
		((BattleCacheManager)Field(typeof(BattleEnemyManager), "m_GimmickPrefabMap").GetValue(manager)).Add(gimmickId, BattleDefine.CACHE_FLAG.STAGE, new GameObject(gimmickId).AddComponent<BattleGimmick>());
		Field(typeof(SQ_BattleCtrl), "m_EnemyManager").SetValue(Ctrl, manager);
		Field(typeof(SQ_BattleCtrl), "m_ShaderManager").SetValue(Ctrl, new GameObject("Shaders").AddComponent<BattleShaderManager>());
		var map = new GameObject("Map").AddComponent<BattleMap>();
		typeof(BattleMap).GetProperty("FieldParam").SetValue(map, new GameObject("Field").AddComponent<BattleFieldParam>());
		Field(typeof(SQ_BattleCtrl), "m_Map").SetValue(Ctrl, map);
		return map;
	}

	/// <summary>The battle UI (blank, set as the battle's) with the damage numbers its Init makes.</summary>
	public BattleUI DamageUi()
	{
		var ui = (BattleUI)ScenePlaceholders.Blank(new GameObject("BattleUI"), typeof(BattleUI), 3);
		Field(typeof(SQ_BattleCtrl), "m_BattleUI").SetValue(Ctrl, ui);
		var numbers = new System.Collections.Generic.List<BattleUIDamageNumber>();
		for (int i = 0; i < 4; i++)
		{
			var number = (BattleUIDamageNumber)ScenePlaceholders.Blank(new GameObject("DamageNumber"), typeof(BattleUIDamageNumber), 3);
			number.transform.SetParent(ui.transform, false);
			number.Init();
			number.gameObject.SetActive(false);
			numbers.Add(number);
		}
		Field(typeof(BattleUI), "m_DamageNumbers").SetValue(ui, numbers);
		return ui;
	}

	public static FieldInfo Field(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null) return f;
		}
		return null;
	}

	public void Dispose()
	{
		EngineHost.Reset();
		EngineHost.Root = null;
		SVO.battle_coop_party = null;
		// The master tables loaded here are dropped, so a later test loads its own.
		foreach (Type t in typeof(SQ_BattleCtrl).Assembly.GetTypes())
		{
			FieldInfo table = t.Name.EndsWith("_Proxy", StringComparison.Ordinal) ? t.GetField("singletonInstance", BindingFlags.Static | BindingFlags.NonPublic) : null;
			if (table != null && !table.IsInitOnly) table.SetValue(null, null);
		}
		try { Directory.Delete(m_Root, true); } catch (IOException) { }
	}
}
