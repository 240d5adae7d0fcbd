using System.Collections.Generic;
using UnityEngine;
using Xunit;
using BUFF_ID = BattleDefine.BUFF_ID;

/// <summary>
/// BattleDamageUtili's rules: the element compatibility of the attack against the target's races, the enemy's resists,
/// the critical hit (defense ignored, rate added), the attacker's and target's buffs, guard and armor.
/// </summary>
public class BattleDamageTests : System.IDisposable
{
	readonly BattleWorld m_World = new BattleWorld();

	public BattleDamageTests()
	{
		m_World.NeutralDamage();
		m_World.Master("compatibility_mast_VOs", @"{ ""elements"": [
			{ ""attack_element"": ""fire"", ""target_race"": ""beast"", ""bonus"": 0.5 },
			{ ""attack_element"": ""fire"", ""target_race"": ""dragon"", ""bonus"": -0.5 } ] }");
		compatibility_mast_Proxy.mfLoadAsync();
		m_World.Master("game_const_mast_VOs", @"{ ""elements"": [ { ""id"": ""ADDITIVE_SPEED_CAP"", ""param"": ""100"" } ] }");
		game_const_mast_Proxy.mfLoadAsync();
	}

	public void Dispose() => m_World.Dispose();

	static BattleAttackData Attack(string elements = null, string characteristic = null)
	{
		return new BattleAttackData(new attack_VO { id = 20001, power = 1f, buff = "null", characteristic = characteristic, attack_elements = elements }, 0, null);
	}

	[Fact]
	public void AnAttackHitsTheEnemiesInItsShapeOnce()
	{
		m_World.Master("text_mast_VOs", @"{ ""elements"": [] }");
		text_mast_Proxy.mfLoadAsync();
		var map = new GameObject("Map").AddComponent<BattleMap>();
		BattleWorld.Field(typeof(SQ_BattleCtrl), "m_Map").SetValue(m_World.Ctrl, map);
		var numbers = (List<BattleUIDamageNumber>)BattleWorld.Field(typeof(BattleUI), "m_DamageNumbers").GetValue(m_World.DamageUi());

		BattleEnemy attacker = BattleWorld.Fighter(100, 0);
		BattleEnemy near = BattleWorld.Fighter(0, 0), far = BattleWorld.Fighter(0, 0);
		near.transform.position = new Vector3(1f, 0f, 0f);
		far.transform.position = new Vector3(6f, 0f, 0f);
		map.Enemies.Add(near);
		map.Enemies.Add(far);

		// A circle of radius 2 around the attacker, on the enemy region, at most one hit per target.
		var attack = new BattleAttackData(new attack_VO { id = 20001, power = 1f, buff = "null", region = (int)BattleDefine.REGION.ENEMY,
			shape_type = (int)BattleDefine.ATTACK_SHAPE.CIRCLE, size_x = 2f, size_y = 2f, size_z = 2f, max_hit_num = 5, end_time = -1f }, 0, null);
		var hits = new List<(BattleCharacterBase target, BattleDamageUtili.DamageResult res)>();
		var collider = new GameObject("Attack").AddComponent<BattleAttackCollider>();
		collider.Reset(attacker, attacker, attack, null, 0, (target, res) => hits.Add((target, res)));

		Assert.Single(hits);
		Assert.Same(near, hits[0].target);
		Assert.Equal(100f, hits[0].res.m_Damage);
		Assert.Equal(near.MaxHp - 100f, near.Hp);
		Assert.Equal(far.MaxHp, far.Hp);
		// The number shows the damage.
		Assert.Equal(100, (int)BattleWorld.Field(typeof(BattleUIDamageNumber), "m_Damage").GetValue(numbers[0]));
		Assert.True(numbers[0].gameObject.activeSelf);

		// The next frames of the same attack do not hit the same target again.
		collider.UpdateManual();
		Assert.Single(hits);
		Assert.Equal(near.MaxHp - 100f, near.Hp);
	}

	[Fact]
	public void CompatibilityResistCriticalAndBuffsShapeTheDamage()
	{
		BattleEnemy attacker = BattleWorld.Fighter(100, 0);

		// Atk 100 at power 1 on no defense: 100.
		Assert.Equal(100f, BattleDamageUtili.Damage(attacker, Attack(), null, BattleWorld.Fighter(0, 0), 1f).m_Damage);

		// Fire on a beast is a weakness (+0.5), on a dragon a resist (-0.5); on a beast-dragon they cancel.
		var weak = BattleDamageUtili.Damage(attacker, Attack("fire"), null, BattleWorld.Fighter(0, 0, races: "beast"), 1f);
		Assert.Equal(150f, weak.m_Damage);
		Assert.True(weak.m_IsWeakness);
		var resisted = BattleDamageUtili.Damage(attacker, Attack("fire"), null, BattleWorld.Fighter(0, 0, races: "dragon"), 1f);
		Assert.Equal(50f, resisted.m_Damage);
		Assert.True(resisted.m_IsResist);
		Assert.Equal(100f, BattleDamageUtili.Damage(attacker, Attack("fire"), null, BattleWorld.Fighter(0, 0, races: "beast,dragon"), 1f).m_Damage);

		// Resists of the attack's kinds average: bow 20 and high attack 40 take 30% off.
		var resist = new enemy_resist_mast_VO { bow_attack_resist = 20, high_attack_resist = 40 };
		BattleEnemy high = BattleWorld.Fighter(0, 0, resist: resist);
		Assert.Equal(80f, BattleDamageUtili.Damage(attacker, Attack(characteristic: "BOW_ATTACK"), null, high, 1f).m_Damage);
		high.transform.position = new Vector3(0f, 100f, 0f);
		Assert.Equal(70f, BattleDamageUtili.Damage(attacker, Attack(characteristic: "BOW_ATTACK"), null, high, 1f).m_Damage);

		// An enemy's defense is taken off; a critical hit (forced by the buff, rate 50%) ignores it and adds its rate.
		BattleEnemy armored = BattleWorld.Fighter(0, 20);
		Assert.Equal(80f, BattleDamageUtili.Damage(attacker, Attack(), null, armored, 1f).m_Damage);
		attacker.Buff.AttachBuffFromID(BUFF_ID.CRITICAL, 50f);
		var critical = BattleDamageUtili.Damage(attacker, Attack(), null, armored, 1f);
		Assert.True(critical.m_IsCritical);
		Assert.Equal(150f, critical.m_Damage);
		// A critical resist of 50 keeps half the defense and cuts the critical rate by half.
		Assert.Equal(115f, BattleDamageUtili.Damage(attacker, Attack(), null, BattleWorld.Fighter(0, 20, resist: new enemy_resist_mast_VO { critical_resist = 50 }), 1f).m_Damage);
		attacker.Buff.DetachBuff(BUFF_ID.CRITICAL);

		// Armor above a plain hit's damage flattens it to 1.
		var flattened = BattleDamageUtili.Damage(attacker, Attack(), null, BattleWorld.Fighter(0, 0, armor: 500), 1f);
		Assert.True(flattened.m_IsArmor);
		Assert.Equal(1f, flattened.m_Damage);

		// The attacker's damage rate buff (percent) and the target's taken-rate buff multiply.
		attacker.Buff.AttachBuffFromID(BUFF_ID.DAMAGE_RATE, 300f);
		BattleEnemy target = BattleWorld.Fighter(0, 0);
		target.Buff.AttachBuffFromID(BUFF_ID.DAMAGE_TAKEN_RATE, 50f);
		Assert.Equal(150f, BattleDamageUtili.Damage(attacker, Attack(), null, target, 1f).m_Damage);

		// A guard buff turns the hit away.
		target.Buff.AttachBuffFromID(BUFF_ID.GUARD, 1f);
		var guarded = BattleDamageUtili.Damage(attacker, Attack(), null, target, 1f);
		Assert.True(guarded.m_IsGuard);
		Assert.Equal(0f, guarded.m_Damage);
	}

	[Fact]
	public void AnEnemysTechIsItsCriticalAndEachFlatBuffCountsInItsOwnPart()
	{
		// An enemy of attack 100 and tech 40, with a character flat attack buff of 10 and an accessory one of 5.
		var vo = new enemy_mast_VO { attack_default = 100, tech_default = 40 };
		vo.hp_growth_id = vo.attack_growth_id = vo.defense_growth_id = vo.armor_growth_id = vo.super_armor_growth_id = vo.tech_growth_id = vo.speed_growth_id = "-";
		var buff = new BattleBuff();
		buff.AttachBuffFromID(BUFF_ID.CHARACTER_ATK_ADDUP, 10f);
		buff.AttachBuffFromID(BUFF_ID.ACCESSORY_ATK_ADDUP, 5f);
		var status = new BattleStatus();
		status.Init(vo, 1, buff);
		Assert.Equal(40f, status.Critical);
		Assert.Equal(115f, status.Atk);
	}
}
