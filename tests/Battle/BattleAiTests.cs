using System.Reflection;
using UnityEngine;
using Xunit;
using ENEMY_AI = BattleDefine.ENEMY_AI;
using COND = BattleDefine.ENEMY_AI_CONDITION;

/// <summary>
/// An enemy's AI (its enemy_ai rows, loaded when the map adds it): each frame the rows of its current AI are checked,
/// and a met condition switches it to the row's next AI.
/// </summary>
public class BattleAiTests : System.IDisposable
{
	readonly BattleWorld m_World = new BattleWorld();

	public void Dispose() => m_World.Dispose();

	static string Ai(ENEMY_AI ai, float endTime, COND cond, ENEMY_AI next) =>
		$@"{{ ""enemy_id"": ""e001"", ""ai"": {(int)ai}, ""end_time"": {endTime.ToString(System.Globalization.CultureInfo.InvariantCulture)}, ""cond_1"": {(int)cond}, ""next_ai_1"": {(int)next}, ""weight_1"": 1 }}";

	[Fact]
	public void AMetConditionSwitchesTheAi()
	{
		BattleMap map = m_World.EnemyMap("e001", "g001", Ai(ENEMY_AI.APPEAR_WAIT, 0.1f, COND.TIME_END, ENEMY_AI.WAIT_START),
			Ai(ENEMY_AI.WAIT_START, -1f, COND.HP_LESS_THAN_50, ENEMY_AI.RUN_TO_ATTACK),
			Ai(ENEMY_AI.RUN_TO_ATTACK, -1f, COND.NON, ENEMY_AI.NON));
		var param = new GameObject("e001").AddComponent<BattleMapEnemyParam>();
		param.m_EnemyId = "e001";
		BattleEnemy enemy = map.AddEnemy(param);
		FieldInfo ai = BattleWorld.Field(typeof(BattleEnemy), "m_Ai");
		Assert.Equal(ENEMY_AI.APPEAR_WAIT, ai.GetValue(enemy));

		// Its appear time runs out: it waits.
		Assert.True(EngineHost.RunUntil(() => (ENEMY_AI)ai.GetValue(enemy) != ENEMY_AI.APPEAR_WAIT, 60));
		Assert.Equal(ENEMY_AI.WAIT_START, ai.GetValue(enemy));
		EngineHost.RunFrames(30);
		Assert.Equal(ENEMY_AI.WAIT_START, ai.GetValue(enemy));

		// At 60% of its HP it still waits; down to half, it runs to attack.
		enemy.Hp = enemy.MaxHp * 0.6f;
		EngineHost.RunFrame();
		Assert.Equal(ENEMY_AI.WAIT_START, ai.GetValue(enemy));
		enemy.Hp = enemy.MaxHp / 2;
		EngineHost.RunFrame();
		Assert.Equal(ENEMY_AI.RUN_TO_ATTACK, ai.GetValue(enemy));
	}

	[Fact]
	public void AtTheMapStartTheGroupsEnemiesTakeTheGimmicksTerritories()
	{
		BattleMap map = m_World.EnemyMap("e001", "g001", Ai(ENEMY_AI.APPEAR_WAIT, -1f, COND.NON, ENEMY_AI.NON));
		// A map of one wave coming in at once: an enemy of group AI 1 first, then two gimmicks marking territories.
		var mapParam = new GameObject("Map01").AddComponent<BattleMapParam>();
		var wave = new GameObject("Wave01").AddComponent<BattleWave>();
		wave.transform.SetParent(mapParam.transform, false);
		BattleMapEnemyParam Put(string id, BattleMapEnemyParam.TYPE type, float x, string suffix)
		{
			var param = new GameObject(id).AddComponent<BattleMapEnemyParam>();
			param.transform.SetParent(wave.transform, false);
			param.transform.position = new Vector3(x, 0f, 0f);
			param.m_EnemyId = id;
			param.m_Type = type;
			param.m_GroupAiId = type == BattleMapEnemyParam.TYPE.ENEMY ? 1 : 0;
			param.m_TerritorySuffix = suffix;
			return param;
		}
		Put("e001", BattleMapEnemyParam.TYPE.ENEMY, 0f, null);
		Put("g001", BattleMapEnemyParam.TYPE.GIMMICK, 0f, "_a");
		Put("g001", BattleMapEnemyParam.TYPE.GIMMICK, 10f, "_b");
		mapParam.Init(null);

		map.StartMap(mapParam);
		BattleEnemy enemy = Assert.Single(map.Enemies);
		Assert.Equal(2, map.Gimmicks.Count);
		// The enemy came before the gimmicks: it takes the territory it stands on when the map starts.
		int territory = (int)BattleWorld.Field(typeof(BattleEnemy), "CurrentTerritoryId").GetValue(enemy);
		Assert.Equal("_a", enemy.GroupAi.TerritoryCtrl.GetTerritoryAnimeSuffix(territory));
		// The other one is free for it to move to.
		Assert.Equal(new Vector3(10f, 0.15f, 0f), enemy.GroupAi.TerritoryCtrl.RequestNewTerritory(enemy.UnitId, territory));
	}

	[Fact]
	public void TheHighRangeTargetIsTheFarthestTheLowHpTargetTheWeakest()
	{
		BattleMap map = m_World.EnemyMap("e001", "g001", Ai(ENEMY_AI.APPEAR_WAIT, -1f, COND.NON, ENEMY_AI.NON));
		BattleEnemy enemy = BattleWorld.Fighter(1), near = BattleWorld.Fighter(1), far = BattleWorld.Fighter(1);
		near.transform.position = new Vector3(2f, 0f, 0f);
		far.transform.position = new Vector3(8f, 0f, 0f);
		near.Hp = near.MaxHp / 2;
		map.Enemies.Add(near);
		map.Enemies.Add(far);
		MethodInfo change = typeof(BattleEnemy).GetMethod("ChangeTarget", BindingFlags.Instance | BindingFlags.NonPublic);

		change.Invoke(enemy, new object[] { BattleDefine.ENEMY_AI_TARGET.HIGH_RANGE, BattleDefine.REGION.ENEMY });
		Assert.Same(far, enemy.TargetCharacter);
		change.Invoke(enemy, new object[] { BattleDefine.ENEMY_AI_TARGET.LOW_HP, BattleDefine.REGION.ENEMY });
		Assert.Same(near, enemy.TargetCharacter);
	}
}
