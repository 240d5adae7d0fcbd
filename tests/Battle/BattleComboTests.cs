using System.Collections.Generic;
using UnityEngine;
using Xunit;
using CHARACTER_TYPE = BattleCharacterBase.CHARACTER_TYPE;

/// <summary>
/// The combo count: each hit a player's side lands counts one (shown by BattleUIComboCount, kept as the quest's best),
/// and a hit the player takes breaks it.
/// </summary>
public class BattleComboTests : System.IDisposable
{
	readonly BattleWorld m_World = new BattleWorld();

	readonly QuestRegisterBattleVO m_Register = SVO.m_QuestRegisterBattleVO;

	public void Dispose()
	{
		m_World.Dispose();
		SVO.m_QuestRegisterBattleVO = m_Register;
	}

	static void Hit(BattleCharacterBase attacker)
	{
		var attack = new BattleAttackData(new attack_VO { id = 20001, power = 1f, buff = "null", region = (int)BattleDefine.REGION.ENEMY,
			shape_type = (int)BattleDefine.ATTACK_SHAPE.CIRCLE, size_x = 2f, size_y = 2f, size_z = 2f, max_hit_num = 5, end_time = -1f }, 0, null);
		new GameObject("Attack").AddComponent<BattleAttackCollider>().Reset(attacker, attacker, attack, null, 0, (t, r) => { });
	}

	/// <summary>The damage constants, masters and the battle UI's combo counter a hit goes through.</summary>
	BattleUIComboCount Setup(out BattleMap map)
	{
		m_World.NeutralDamage();
		m_World.Const("ComboTime", 3f);
		m_World.Master("compatibility_mast_VOs", @"{ ""elements"": [] }");
		compatibility_mast_Proxy.mfLoadAsync();
		m_World.Master("game_const_mast_VOs", @"{ ""elements"": [ { ""id"": ""ADDITIVE_SPEED_CAP"", ""param"": ""100"" } ] }");
		game_const_mast_Proxy.mfLoadAsync();
		m_World.Master("text_mast_VOs", @"{ ""elements"": [] }");
		text_mast_Proxy.mfLoadAsync();
		m_World.Master("chara_mast_VOs", @"{ ""elements"": [] }");
		chara_mast_Proxy.mfLoadAsync();
		SVO.m_QuestRegisterBattleVO = new QuestRegisterBattleVO(null, null, null, 0, null, null, 0, 0, 0, 0f, 0f, 0, false, 0, null, null, null, new List<DropVO>());

		map = new GameObject("Map").AddComponent<BattleMap>();
		BattleWorld.Field(typeof(SQ_BattleCtrl), "m_Map").SetValue(m_World.Ctrl, map);
		BattleUIComboCount combo = m_World.DamageUi().Combo;
		// The counter's two number slots (old count, new count) as the prefab holds them.
		combo.m_ComboNums = new[] { new GameObject("Old").AddComponent<SpriteNumber>(), new GameObject("New").AddComponent<SpriteNumber>() };
		combo.m_ScaleStepCombo = 2;

		return combo;
	}

	[Fact]
	public void HitsGrowTheComboAndATakenHitBreaksIt()
	{
		BattleUIComboCount combo = Setup(out BattleMap map);
		BattleEnemy player = BattleWorld.Fighter(100, type: CHARACTER_TYPE.PLAYER);
		BattleEnemy enemy = BattleWorld.Fighter(100);
		enemy.transform.position = new Vector3(1f, 0f, 0f);
		map.Enemies.Add(enemy);

		Hit(player);
		Hit(player);
		Hit(player);
		Assert.Equal(3, m_World.Ctrl.ComboNum);
		Assert.Equal(1f, m_World.Ctrl.ComboTimeRate);
		Assert.Equal(2, combo.m_ComboNums[0].Value);
		Assert.Equal(3, combo.m_ComboNums[1].Value);
		// One size step per two hits.
		Assert.Equal(1.1f, combo.m_ComboScale.localScale.x, 3);
		Assert.Equal(3, SVO.m_QuestRegisterBattleVO.m_MaxCombo);

		// The enemy strikes back at the player: the combo breaks, the best stays.
		map.Enemies.Remove(enemy);
		map.Enemies.Add(player);
		Hit(enemy);
		Assert.Equal(0, m_World.Ctrl.ComboNum);
		Assert.Equal(0f, m_World.Ctrl.ComboTimeRate);
		Assert.Equal(3, SVO.m_QuestRegisterBattleVO.m_MaxCombo);
	}
}
