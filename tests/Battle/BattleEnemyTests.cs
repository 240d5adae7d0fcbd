using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Delayed attacks and territories: the extra hits an attack queues land one by one after their delay; the spots the
/// map's gimmicks mark out are handed to enemies, reserved while they walk there and freed when they leave.
/// </summary>
public class BattleEnemyTests : IDisposable
{
	/// <summary>A target that records the hits it takes.</summary>
	class Target : BattleCharacterBase
	{
		public readonly List<DamageArg> Hits = new List<DamageArg>();

		public override BattleDamageUtili.DamageResult Damage(DamageArg arg)
		{
			Hits.Add(arg);
			return new BattleDamageUtili.DamageResult { m_Damage = 100f * arg.DamageRate };
		}
	}

	public BattleEnemyTests()
	{
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	[Fact]
	public void QueuedHitsLandOneByOneAfterTheirDelay()
	{
		// As the attack collider queues the extra hits of an attacker with three DAMAGE_HIT_NUM.
		var collider = new GameObject("Attack").AddComponent<BattleAttackCollider>();
		var target = new GameObject("Target").AddComponent<Target>();
		var entry = new BattleDelayAttackEntry();
		entry.Init(collider);
		entry.HitEntry(new BattleDelayAttackEntry.HitData
		{
			m_Target = target,
			m_DamageArg = new BattleCharacterBase.DamageArg(null, null, null, Vector3.zero, null, 1f, true),
			m_HitCount = 3,
			m_DelayTime = 2f / 15f,
		});

		entry.Update(0.1f);
		Assert.Empty(target.Hits);
		entry.Update(0.05f);
		Assert.Single(target.Hits);
		// A delayed hit is one share of the attack (the first, immediate hit had two) and never shakes the camera.
		Assert.Equal(1f / 5f, target.Hits[0].DamageRate);
		Assert.False(target.Hits[0].IsCameraVib);

		// A long frame deals every hit it passed, but never more than queued; then the entry is done.
		entry.Update(1f);
		Assert.Equal(3, target.Hits.Count);
		entry.Update(1f);
		Assert.Equal(3, target.Hits.Count);
		// The immediate hit's two shares and the three delayed ones make up the whole attack.
		Assert.Equal(1f, BattleDelayAttackEntry.GetDamageRate(3, 0) + 3 * BattleDelayAttackEntry.GetDamageRate(3, 1), 5);
	}

	[Fact]
	public void TerritoriesAreReservedTakenAndFreed()
	{
		// The battle with a map of four gimmicks, three of them marking territories.
		using var world = new BattleWorld();
		var map = new GameObject("Map").AddComponent<BattleMap>();
		QuestWorld.Set(world.Ctrl, "m_Map", map);
		foreach (var (x, suffix) in new[] { (0f, "_a"), (5f, ""), (10f, "_b"), (20f, "_c") })
		{
			var gimmick = new GameObject("Gimmick").AddComponent<BattleGimmick>();
			gimmick.transform.position = new Vector3(x, 0f, 0f);
			QuestWorld.Set(gimmick, "m_TerritorySuffix", suffix);
			map.Gimmicks.Add(gimmick);
		}
		var territories = new BattleTerritoryCtrl();
		territories.OnStartMap();

		// Enemy 1 spawned on the first spot takes it (height aside); a spawn where no territory lies takes none.
		Assert.Equal(0, territories.SetTerritoty(new Vector3(0.05f, 3f, 0.05f)));
		Assert.Equal(-1, territories.SetTerritoty(new Vector3(5f, 0f, 0f)));
		Assert.Equal("_c", territories.GetTerritoryAnimeSuffix(2));

		// Enemy 1 asks for a new spot: one of the two free ones, raised a little above its gimmick; enemy 2 then gets
		// the other, as the first is reserved while enemy 1 walks there.
		Vector3 first = territories.RequestNewTerritory(1, 0);
		Vector3 second = territories.RequestNewTerritory(2, -1);
		Assert.Equal(new[] { 10f, 20f }, new[] { first.x, second.x }.OrderBy(x => x));
		Assert.Equal(0.15f, first.y, 5);
		int firstId = territories.GetMoveToTerritoryId(1);
		Assert.Equal(first.x == 10f ? 1 : 2, firstId);

		// On enemy 1's arrival its old spot is freed: it is the one left for enemy 3.
		Assert.Equal(firstId, territories.OnFinishedMoveToTerritory(1));
		Assert.Equal(-1, territories.GetMoveToTerritoryId(1));
		Assert.Equal(new Vector3(0f, 0.15f, 0f), territories.RequestNewTerritory(3, -1));
	}
}
