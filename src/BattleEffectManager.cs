/*
 * Loads battle effect prefabs into a cache and creates instances from it under one parent. LoadOne
 * checks the cache, then the resident resources, then loads asynchronously, and reports through a
 * callback. The coroutine loaders walk a character's effect master, its bullets' masters and its
 * buff effects one id at a time, waiting on that callback each time. GetInstance needs the prefab
 * to be cached already, and it remembers the latest instance per id for GetLastPool. Buff icon
 * sprites are loaded on first request and then cached.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトルのエフェクトのプレハブの読み込みと生成。常駐リソースにあればそれを使う。
/// </summary>
public class BattleEffectManager
{
	private BattleCacheManager m_Prefabs;
	private Transform m_Parent;
	/// <summary>
	/// Latest instance per effect id. Each GetInstance overwrites the entry and entries are never
	/// removed, so a destroyed object stays until it is replaced.
	/// </summary>
	private Dictionary<string, BattleEffectBase> m_LastInstances = new Dictionary<string, BattleEffectBase>();
	/// <summary>
	/// Icon cache that also keeps null results for ids with no resource, so a missing icon is
	/// looked up only once.
	/// </summary>
	private Dictionary<string, Sprite> m_BuffIcons = new Dictionary<string, Sprite>();

	public void Init(Transform parent)
	{
		m_Parent = parent;
		m_Prefabs = new BattleCacheManager();
		m_Prefabs.Init();
	}

	/// <summary>読み込んだエフェクトに画面キャプチャのものがあるか</summary>
	public bool IsExistScreenCaptureEffect { get; private set; }

	/// <summary>1つ読み込む（読み込み済みならすぐ onLoaded）</summary>
	public void LoadOne(string effectId, Action<BattleEffectBase> onLoaded, BattleDefine.CACHE_FLAG flag = BattleDefine.CACHE_FLAG.STAGE)
	{
		// Fetched before the checks so the fast path can hand back the cached component. It is
		// null for an empty id or for a bullet-only prefab.
		BattleEffectBase loaded = GetPrefab(effectId);
		// If the prefab is already cached or there is no id, the callback runs at once, before
		// LoadOne returns.
		if (GetPrefabObject(effectId) != null || StringExtension.IsNullOrNullStringOrEmpty(effectId))
		{
			// A repeat load with a smaller flag value lowers the cached entry's flag; a larger
			// value leaves the flag unchanged.
			if (GetPrefabObject(effectId) != null && m_Prefabs.GetCacheFlag(effectId) > flag)
			{
				m_Prefabs.SetFlag(effectId, flag);
			}
			onLoaded(loaded);
			return;
		}
		// Resident resources are tried before the asynchronous loader.
		GameObject resident = SA.m_ResidentResourceManager != null ? SA.m_ResidentResourceManager.FindBattleEffect(effectId) : null;
		if (resident != null)
		{
			onLoaded(AddPrefab(effectId, flag, resident));
			return;
		}
		ResourceUtil.LoadBattleEffectPrefab(effectId, (string id, GameObject prefab) => {
			// A failed load still calls back, with null, so waiting coroutines do not hang.
			onLoaded(prefab != null ? AddPrefab(effectId, flag, prefab) : null);
		});
	}

	private BattleEffectBase AddPrefab(string effectId, BattleDefine.CACHE_FLAG flag, GameObject prefab)
	{
		BattleEffectBase effect = prefab.GetComponent<BattleEffectBase>();
		// Prefabs that have a BattleBullet but no BattleEffectBase are still cached, and this
		// method returns null for them. Prefabs with neither component are rejected and not
		// cached.
		if (effect == null && prefab.GetComponent<BattleBullet>() == null)
		{
			new BaseDebug().LogError("エフェクトの読み込みに失敗しました:" + effectId);
			return null;
		}
		m_Prefabs.Add(effectId, flag, prefab);
		// Once any loaded prefab contains a screen capture effect, the flag stays true.
		IsExistScreenCaptureEffect |= prefab.GetComponentInChildren<BattleUIScreenCaptureEffect>(true) != null;
		return effect;
	}

	private IEnumerator LoadOneWait(string effectId, BattleDefine.CACHE_FLAG flag)
	{
		bool isEnd = false;
		// The loop ends when the callback sets the flag. For a cached id that happens inside
		// LoadOne, so the coroutine finishes without waiting a frame.
		LoadOne(effectId, (effect) => { isEnd = true; }, flag);
		while (!isEnd)
		{
			yield return null;
		}
	}

	/// <summary>キャラ（スキル）のマスターで使うエフェクトと、弾のマスターのエフェクトを読み込む</summary>
	public IEnumerator Load(MonoBehaviour coroutineRoot, BattleMasterData master, string charaId, BattleBuff buff, BattleDefine.CACHE_FLAG flag)
	{
		List<BattleEffectData> all = master.m_BattleEffect.GetAll();
		for (int i = 0; i < all.Count; ++i)
		{
			BattleEffectData data = all[i];
			// Skips entries without an id and the listed special kinds.
			if (data.EffectId == null || data.IsCamera || data.IsGimmick || data.IsShadowAvater || data.IsTrap || data.IsFakeClone || data.IsBreakableBox)
			{
				continue;
			}
			// Loads run one after another, each finishing before the next starts.
			yield return coroutineRoot.StartCoroutine(LoadOneWait(data.EffectId, flag));
			if (data.IsBullet)
			{
				BattleMasterData bulletMaster = BattleMasterData.Load(BattleBullet.GetMotionIdArray(data.EffectId), null, null);
				// A bullet whose motion master is the same object as the current master is not
				// recursed into, which prevents a direct self loop.
				if (bulletMaster != master)
				{
					// Bullet effects are loaded recursively with the same cache flag.
					yield return coroutineRoot.StartCoroutine(Load(coroutineRoot, bulletMaster, data.EffectId, null, flag));
				}
			}
		}
		if (buff != null)
		{
			yield return coroutineRoot.StartCoroutine(LoadBuff(coroutineRoot, buff, flag));
		}
	}

	public IEnumerator LoadPlayer(MonoBehaviour coroutineRoot, BattlePlayer player, BattleDefine.CACHE_FLAG flag)
	{
		BattleMasterData[] masters = player.AllMaster;
		for (int i = 0; i < masters.Length; ++i)
		{
			// Null masters are skipped. The player's buff effects load after all masters are done.
			if (masters[i] != null)
			{
				yield return coroutineRoot.StartCoroutine(Load(coroutineRoot, masters[i], player.Id, null, flag));
			}
		}
		yield return coroutineRoot.StartCoroutine(LoadBuff(coroutineRoot, player.Buff, flag));
	}

	/// <summary>付いているバフの開始・継続エフェクト</summary>
	public IEnumerator LoadBuff(MonoBehaviour coroutineRoot, BattleBuff buff, BattleDefine.CACHE_FLAG flag)
	{
		if (buff == null)
		{
			yield break;
		}
		foreach (BattleBuffData data in buff.BuffList)
		{
			if (data.BuffVo == null)
			{
				continue;
			}
			// Both the start effect and the ongoing effect of each buff are loaded. An empty id
			// returns through the fast path in LoadOne.
			yield return coroutineRoot.StartCoroutine(LoadOneWait(data.BuffVo.start_effect_id, flag));
			yield return coroutineRoot.StartCoroutine(LoadOneWait(data.BuffVo.effect_id, flag));
		}
	}

	private GameObject GetPrefabObject(string effectId)
	{
		if (m_Prefabs == null || StringExtension.IsNullOrNullStringOrEmpty(effectId))
		{
			return null;
		}
		// The cache stores untyped objects, so anything that is not a GameObject counts as
		// missing.
		return m_Prefabs.Get(effectId) as GameObject;
	}

	public BattleEffectBase GetPrefab(string effectId)
	{
		GameObject prefab = GetPrefabObject(effectId);
		return prefab != null ? prefab.GetComponent<BattleEffectBase>() : null;
	}

	public BattleBullet GetBulletPrefab(string effectId)
	{
		GameObject prefab = GetPrefabObject(effectId);
		return prefab != null ? prefab.GetComponent<BattleBullet>() : null;
	}

	/// <summary>エフェクトを生成する（エフェクトの親の下）</summary>
	public BattleEffectBase GetInstance(string effectId)
	{
		BattleEffectBase prefab = GetPrefab(effectId);
		if (prefab == null)
		{
			new BaseDebug().LogError("エフェクトがロードされていません:" + effectId);
			return null;
		}
		// Passing false keeps the prefab's local transform relative to m_Parent.
		BattleEffectBase effect = UnityEngine.Object.Instantiate(prefab, m_Parent, false);
		m_LastInstances[effectId] = effect;
		return effect;
	}

	/// <summary>最後に生成した、まだ残っているエフェクト</summary>
	public BattleEffectBase GetLastPool(string effectId)
	{
		BattleEffectBase effect;
		// The effect != null test uses Unity's destroyed-object check, so a destroyed instance
		// reads as null.
		return m_LastInstances.TryGetValue(effectId, out effect) && effect != null ? effect : null;
	}

	public Sprite GetBuffIcon(string iconId)
	{
		Sprite icon;
		if (StringExtension.IsNullOrNullStringOrEmpty(iconId))
		{
			return null;
		}
		if (!m_BuffIcons.TryGetValue(iconId, out icon))
		{
			icon = Resources.Load<Sprite>(iconId);
			m_BuffIcons[iconId] = icon;
		}
		return icon;
	}
}
