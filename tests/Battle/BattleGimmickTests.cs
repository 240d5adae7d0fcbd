using UnityEngine;
using Xunit;

/// <summary>
/// A gimmick the map puts down runs its motion rows like any fighter: the attack of its start motion fires through its
/// attack collider and hits the enemies in its shape.
/// </summary>
public class BattleGimmickTests : System.IDisposable
{
	readonly BattleWorld m_World = new BattleWorld();

	public void Dispose() => m_World.Dispose();

	[Fact]
	public void APlayersGimmickFiresAtTheEnemyBesideIt()
	{
		m_World.NeutralDamage();
		// The gimmick's waiting motion carries attack 1 from its 0.2 second on: a circle round it hitting one enemy.
		int wait = (int)BattleDefine.CHARA_MODE.WAIT;
		m_World.Master("motion_VOs", $@"{{ ""elements"": [ {{ ""chara_id"": ""g001"", ""id"": {wait}, ""end_time"": 0.2 }},
			{{ ""chara_id"": ""g001"", ""id"": {wait}, ""end_time"": -1, ""attack_id"": 1 }} ] }}");
		m_World.Master("attack_VOs", $@"{{ ""elements"": [ {{ ""chara_id"": ""g001"", ""id"": 1, ""end_time"": -1, ""power"": 1, ""buff"": ""null"",
			""region"": {(int)BattleDefine.REGION.ENEMY}, ""shape_type"": {(int)BattleDefine.ATTACK_SHAPE.CIRCLE}, ""size_x"": 2, ""size_y"": 2, ""size_z"": 2, ""max_hit_num"": 1 }} ] }}");
		m_World.Master("compatibility_mast_VOs", @"{ ""elements"": [] }");
		compatibility_mast_Proxy.mfLoadAsync();
		BattleMap map = m_World.EnemyMap("e001", "g001", $@"{{ ""enemy_id"": ""e001"", ""ai"": {(int)BattleDefine.ENEMY_AI.APPEAR_WAIT}, ""end_time"": -1 }}");
		// The gimmick prefab's attack collider, as the prefab holds it.
		BattleGimmick prefab = m_World.Ctrl.EnemyManager.GetGimmickPrefab("g001");
		var collider = new GameObject("Attack").AddComponent<BattleAttackCollider>();
		collider.transform.SetParent(prefab.transform, false);
		BattleWorld.Field(typeof(BattleCharacterBase), "m_AttackCollider").SetValue(prefab, collider);

		var enemyParam = new GameObject("e001").AddComponent<BattleMapEnemyParam>();
		enemyParam.m_EnemyId = "e001";
		enemyParam.transform.position = new Vector3(1f, 0f, 0f);
		BattleEnemy enemy = map.AddEnemy(enemyParam);
		var gimmickParam = new GameObject("g001").AddComponent<BattleMapEnemyParam>();
		gimmickParam.m_EnemyId = "g001";
		gimmickParam.m_Type = BattleMapEnemyParam.TYPE.GIMMICK;
		gimmickParam.m_Region = BattleDefine.REGION.PLAYER_GIMMICK;
		BattleGimmick gimmick = map.AddGimmick(gimmickParam);
		// The UI that shows the damage number (set after the fighters: their mini HP bars want the full UI).
		m_World.DamageUi();

		EngineHost.RunFrame();
		Assert.Equal(enemy.MaxHp, enemy.Hp);
		// At 0.2 s it fires: the gimmick's attack of 100 at power 1, once.
		Assert.True(EngineHost.RunUntil(() => enemy.Hp < enemy.MaxHp, 30));
		Assert.Same(enemy, gimmick.AttackCollider.HitList[0]);
		EngineHost.RunFrames(10);
		Assert.Equal(enemy.MaxHp - 100f, enemy.Hp);
	}
}
