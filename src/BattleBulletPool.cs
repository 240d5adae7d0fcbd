/*
 * Pre-creates a fixed set of inactive bullet instances for each bullet effect in a character's
 * battle master data, then lends them out by effect id. Init must run before GetBullet, which
 * reads the dictionary Init creates. The GameObject active flag is the only in-use marker:
 * GetBullet activates the first inactive instance, so an instance can be handed out again only
 * after something deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleBulletPool
{
	/// <summary>
	/// Keyed by effect id; each list holds PoolNum instances made once in Init and never grown, so
	/// GetBullet returns null once all of them are active.
	/// </summary>
	private Dictionary<string, List<BattleBullet>> m_BulletPool;

	public BattleBulletPool()
	{
	}

	public void Init(BattleMasterData master, BattleCharacterBase parent)
	{
		this.m_BulletPool = new Dictionary<string, List<BattleBullet>>();
		List<BattleEffectData> all = master.m_BattleEffect.GetAll();
		for (int i = 0; i < all.Count; i++)
		{
			// Non-bullet effects and ids already pooled are skipped, so an id listed twice in the
			// master data still gets one pool.
			if (!all[i].IsBullet || this.m_BulletPool.ContainsKey(all[i].EffectId))
			{
				continue;
			}
			BattleBullet bulletPrefab = SQ_BattleCtrl.Instance.EffectManager.GetBulletPrefab(all[i].EffectId);
			// A prefab whose PoolNum is zero or less gets no entry, so GetBullet returns null for
			// that id.
			if (bulletPrefab.PoolNum <= 0)
			{
				continue;
			}
			List<BattleBullet> battleBullets = new List<BattleBullet>();
			for (int j = 0; j < bulletPrefab.PoolNum; j++)
			{
				BattleBullet battleBullet = UnityEngine.Object.Instantiate<BattleBullet>(bulletPrefab);
				// Effects flagged to copy the parent's animation get the parent's animator object,
				// and for a player, a copy of the bow particle is attached to the bullet as well.
				if (all[i].IsCopyParentAnim)
				{
					battleBullet.PreInitAnim(parent.Anim.gameObject, null);
					BattlePlayer battlePlayer = parent as BattlePlayer;
					if (battlePlayer != null && battlePlayer.ImageParam.m_BowParticle != null)
					{
						GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(battlePlayer.ImageParam.m_BowParticle);
						gameObject.transform.SetParent(battleBullet.transform, false);
					}
				}
				// Parented under the character with local values kept, then deactivated so that
				// GetBullet sees it as free.
				battleBullet.transform.SetParent(parent.transform, false);
				battleBullet.gameObject.SetActive(false);
				battleBullets.Add(battleBullet);
			}
			this.m_BulletPool.Add(all[i].EffectId, battleBullets);
		}
	}

	public BattleBullet GetBullet(string id)
	{
		if (!this.m_BulletPool.ContainsKey(id))
		{
			return null;
		}
		List<BattleBullet> item = this.m_BulletPool[id];
		for (int i = 0; i < item.Count; i++)
		{
			if (!item[i].gameObject.activeSelf)
			{
				item[i].gameObject.SetActive(true);
				return item[i];
			}
		}
		for (int j = 0; j < item.Count; j++)
		{
			if (!item[j].gameObject.activeSelf)
			{
				item[j].gameObject.SetActive(true);
				return item[j];
			}
		}
		return null;
	}
}
