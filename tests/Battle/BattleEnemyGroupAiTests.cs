using UnityEngine;
using Xunit;
using ENEMY_AI = BattleDefine.ENEMY_AI;

/// <summary>
/// The group AI: when its cool time runs out it picks, of its members ready to attack, the one nearest its target.
/// </summary>
public class BattleEnemyGroupAiTests : System.IDisposable
{
	readonly BattleWorld m_World = new BattleWorld();

	public void Dispose() => m_World.Dispose();

	static BattleEnemy Member(BattleEnemyGroupAi group, BattleCharacterBase target, float x)
	{
		var enemy = new GameObject("e").AddComponent<BattleEnemy>();
		enemy.transform.position = new Vector3(x, 0f, 0f);
		typeof(BattleEnemy).GetProperty("GroupAi").SetValue(enemy, group);
		typeof(BattleEnemy).GetProperty("TargetCharacter").SetValue(enemy, target);
		// Its AI waits for the group's signal (ATTACK_OK) and comes at its target from the side it stands on.
		var wait = new BattleEnemyAiData(new enemy_ai_VO { ai = (int)ENEMY_AI.WAIT_START, cond_1 = (int)BattleDefine.ENEMY_AI_CONDITION.ATTACK_OK, next_ai_1 = (int)ENEMY_AI.RUN_TO_ATTACK, weight_1 = 1 });
		BattleWorld.Field(typeof(BattleEnemy), "m_BattleEnemyAiData").SetValue(enemy, wait);
		BattleWorld.Field(typeof(BattleEnemy), "m_BattleEnemyAiAttackData").SetValue(enemy, new BattleEnemyAiData(new enemy_ai_VO { ai = (int)ENEMY_AI.RUN_TO_ATTACK, shape_center = (int)BattleDefine.SHAPE_TARGET.TARGET }));
		return enemy;
	}

	[Fact]
	public void TheNearestReadyMemberIsPickedWhenTheCoolTimeRunsOut()
	{
		var map = new GameObject("Map").AddComponent<BattleMap>();
		BattleWorld.Field(typeof(SQ_BattleCtrl), "m_Map").SetValue(m_World.Ctrl, map);
		var group = new BattleEnemyGroupAi();
		group.Init(new enemy_group_ai_VO { attack_cool_time = 0.5f, attacker_num = 1, wait_cool_time = 100f });
		var target = new GameObject("Target").AddComponent<BattleEnemy>();
		BattleEnemy far = Member(group, target, 8f), near = Member(group, target, 3f);
		map.Enemies.Add(far);
		map.Enemies.Add(near);

		EngineHost.RunFrame();
		group.Update();
		Assert.Null(group.AttackEnemies[0]);

		Assert.True(EngineHost.RunUntil(() => { group.Update(); return group.AttackEnemies[0] != null; }, 600));
		Assert.Same(near, group.AttackEnemies[0]);
		Assert.Equal(0.5f, group.TimeCount);
	}
}
