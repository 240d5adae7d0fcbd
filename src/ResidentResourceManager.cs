/*
 * Loads the prefabs listed in the resident resource master and sorts them by type into
 * dictionaries for battle effects, battle UI and adventure UI. LoadAll is a coroutine. It resets
 * state, issues one asynchronous load per accepted entry while counting requests, then yields each
 * frame until the callbacks raise the loaded count to the request count. The Find methods read
 * those dictionaries afterwards and return null for unknown keys.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ResidentResourceManager : MonoBehaviour
{
    private enum Type
    {
        Invalid,
        BattleEffect,
        BattleUI,
        AdventureUI,
    }

    private int m_RequestCount;
    private int m_LoadedCount;

    private Dictionary<string, GameObject> m_BattleEffectsByKey = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> m_BattleUIsByKey = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> m_AdventureUIsByKey = new Dictionary<string, GameObject>();

    private BaseDebug m_BaseDebug = new BaseDebug();
   [SerializeField]
    private List<string> m_DebugResidentInfo = new List<string>();

    [SerializeField]
    private int m_CurrentResidentLevel = -1;


    private void Awake()
    {
        // Set in Awake, so the reference exists before any Start method runs.
        SA.m_ResidentResourceManager = this;
    }

    /// <summary>
    /// 常駐されるべきアセットを全部ロードする
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadAll(int residentLevel = 0)
    {
        // Resets both counters and empties the dictionaries, so a second LoadAll replaces the
        // previous set instead of adding to it.
        Clear();

        var vos = resident_resource_mast_Proxy.Get_resident_resource_VOs();

        for (int i = 0; i < vos.elements.Count; i++)
        {
            var vo = vos.elements[i];

            // A residentLevel of 0 or below loads every entry. With residentLevel 2, an entry of
            // level 3 is skipped, while entries of level 1 and 2 load.
            if (residentLevel >= 1 && residentLevel < vo.level)
            {
                continue;
            }

            // Types other than 1, 2 and 3 are ignored and never counted, so they cannot hold up
            // the wait below.
            switch (vo.type)
            {
                case 1:
                    {
                        // The counter rises before the call, so a callback that runs at once still
                        // leaves the counts balanced.
                        m_RequestCount++;
                        ResourceUtil.LoadBattleEffectPrefab(vo.key,
                            (string effectId, GameObject prefab) =>
                            {
                                // Indexer assignment lets a repeated key replace the earlier
                                // prefab, while the loaded count still rises once per callback.
                                m_BattleEffectsByKey[effectId] = prefab;
                                m_LoadedCount++;
                                return;
                            }, true
                            );
                    }
                    break;

                case 2:
                    {
                        m_RequestCount++;
                        ResourceUtil.LoadBattlePrefab(vo.key,
                            (string name, GameObject prefab) =>
                            {
                                m_BattleUIsByKey[name] = prefab;
                                m_LoadedCount++;
                                return;
                            }, true
                            );
                    }
                    break;

                case 3:
                    {
                        m_RequestCount++;
                        ResourceUtil.LoadAdventurePrefab(vo.key,
                            (string name, GameObject prefab) =>
                            {
                                m_AdventureUIsByKey[name] = prefab;
                                m_LoadedCount++;
                                return;
                            }, true
                            );
                    }
                    break;
            }
        }


        // If any load never calls back, this loop keeps yielding and LoadAll does not end.
        while (m_LoadedCount < m_RequestCount)
        {
            yield return null;
        }
    }

    private void Clear()
    {
        m_RequestCount = 0;
        m_LoadedCount = 0;
        m_BattleEffectsByKey.Clear();
        m_BattleUIsByKey.Clear();
        m_AdventureUIsByKey.Clear();
    }



    /// <summary>
    /// Read alongside GetRequestCount during LoadAll, this gives progress, for example 3 of 4
    /// loaded.
    /// </summary>
    public int GetLoadedCount()
    {
        return m_LoadedCount;
    }

    public int GetRequestCount()
    {
        return m_RequestCount;
    }



    public GameObject FindBattleEffect(string effectId)
    {
        GameObject  gameObject;

        // TryGetValue returns false for a missing key instead of throwing, as the indexer would.
        if (m_BattleEffectsByKey.TryGetValue(effectId, out gameObject)) {
			return	gameObject;
        }

        return null;
    }

    public GameObject FindBattleUI(string name)
    {
        GameObject gameObject;

        if (m_BattleUIsByKey.TryGetValue(name, out gameObject)) {
			return	gameObject;
        }

        return null;
    }

    public GameObject FindAdventureUI(string name)
    {
        GameObject gameObject;

        if (m_AdventureUIsByKey.TryGetValue(name, out gameObject)) {
			return	gameObject;
        }

        return null;
    }
}
