/*
 * Loads enemy image prefabs into a dictionary and gimmick prefabs into a BattleCacheManager tagged
 * with a CACHE_FLAG, then loads each one's effects and sounds. StartPreLoad sets the current enemy
 * map aside as a cache and starts an empty one, LoadOne copies reusable entries back, and
 * EndPreLoad drops the cache. Init must run before the gimmick methods. The enemy map is created
 * only in StartPreLoad, so StartPreLoad must run before LoadOne and GetPrefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BattleDefine;

public class BattleEnemyManager
{
    Dictionary<string, BattleEnemyImageParam> m_EnemyPrefabMap;
    BattleCacheManager m_GimmickPrefabMap;

    Dictionary<string, BattleEnemyImageParam> m_CacheEnemyMap = null;

    protected BaseDebug m_BaseDebug = new BaseDebug();

    private Dictionary<string, BattleEnemyImageParam> PrefabMap { get { return this.m_EnemyPrefabMap; } }

    public void Init()
    {
        m_GimmickPrefabMap = new BattleCacheManager();
        m_GimmickPrefabMap.Init();
    }

    public bool PreLoad(string enemyId)
    {
        // Returns true when nothing needs loading: a null or empty id, or one already in the
        // current map. Otherwise it returns false, including before StartPreLoad while the map is
        // null.
        if (enemyId == null || enemyId.Length <= 0) return true;

        //すでに読み込み済みなら
        if (this.m_EnemyPrefabMap != null && this.m_EnemyPrefabMap.ContainsKey(enemyId)) return true;

        return false;
    }

    public IEnumerator LoadOne(MonoBehaviour coroutineRoot, string enemyId, BattleBuff buff)
    {
        enemy_mast_VO tEnemyMast = enemy_mast_Proxy.Get_enemy_mast_VO_From_enemy_id(enemyId);
        // Without master data the coroutine ends at once, and no prefab, effect or sound is loaded
        // for the id.
        if(tEnemyMast == null)
        {
            this.m_BaseDebug.LogError(enemyId + " のマスター読み込みに失敗しました");
            yield break;
        }

        if(null != this.m_CacheEnemyMap && this.m_CacheEnemyMap.ContainsKey(enemyId))
        {
            // Dictionary.Add throws on a duplicate key, so an id must not be loaded twice in one
            // pass; PreLoad can be checked first.
            this.m_EnemyPrefabMap.Add(enemyId, this.m_CacheEnemyMap[enemyId]);
        }
        else
        {
            // The callback sets isEnd on success and on each failure, and the loop yields one
            // frame at a time until it is set. If the callback runs at once, the loop is skipped.
            bool isEnd = false;
            ResourceUtil.LoadBattleEnemyImagePrefab(tEnemyMast.anime_id, (prefab_) =>
            {
                if(prefab_ == null)
                {
                    // On failure nothing is added, yet effects and sound below still load;
                    // GetPrefab then logs and returns null for this id.
                    this.m_BaseDebug.LogError(tEnemyMast.anime_id + " の読み込み読み込みに失敗しました");
                    isEnd = true;
                    return;
                }

                BattleEnemyImageParam tEnemyImageParam = prefab_.GetComponent<BattleEnemyImageParam>();
                if (tEnemyImageParam == null)
                {
                    this.m_BaseDebug.LogError(tEnemyMast.anime_id + " の読み込み読み込みに失敗しました");
                    isEnd = true;
                    return;
                }

                this.m_EnemyPrefabMap.Add(enemyId, tEnemyImageParam);

                isEnd = true;
            });

            while (!isEnd)
            {
                yield return null;
            }
        }

        //Effica読み込み
        string[] character_ids = BattleEnemy.GetMotionIdArray(enemyId, tEnemyMast.motion_id, buff);
        // Effects are awaited through coroutineRoot before sound loading starts.
        BattleMasterData master = BattleMasterData.Load( character_ids, null, null );
        yield return coroutineRoot.StartCoroutine( SQ_BattleCtrl.Instance.EffectManager.Load( coroutineRoot, master, enemyId, buff, CACHE_FLAG.STAGE ) );

        //サウンド読み込み
        SQ_BattleCtrl.Instance.SoundManager.Load( master, enemyId );
    }

    public bool PreLoadGimmick(string gimmickId, CACHE_FLAG flag)
    {
        if (gimmickId == null || gimmickId.Length <= 0) return true;

        //すでに読み込み済みなら
        if (m_GimmickPrefabMap != null )
        {
            // Compares the stored flag with the requested one by enum order; before Init the
            // answer is false.
            return ( this.m_GimmickPrefabMap.GetCacheFlag(gimmickId) <= flag );
        }

        return false;
    }

    public IEnumerator LoadOneGimmick(MonoBehaviour coroutineRoot, string gimmickId, CACHE_FLAG flag = CACHE_FLAG.STAGE )
    {
        enemy_mast_VO tEnemyMast = enemy_mast_Proxy.Get_enemy_mast_VO_From_enemy_id(gimmickId);
        if (tEnemyMast == null)
        {
            m_BaseDebug.LogError(gimmickId + " のマスター読み込みに失敗しました");
            yield break;
        }

        // A gimmick already cached is not reloaded; only its flag is set to the requested one, and
        // effects and sound below load either way.
        if( this.m_GimmickPrefabMap.GetCacheFlag(gimmickId) == CACHE_FLAG.NON ) {
            bool isEnd = false;
            ResourceUtil.LoadBattleGimmickPrefab(tEnemyMast.anime_id, (prefab_) =>
            {
                if (prefab_ == null)
                {
                    m_BaseDebug.LogError(tEnemyMast.anime_id + " の読み込み読み込みに失敗しました");
                    isEnd = true;
                    return;
                }

                BattleGimmick tGimmick = prefab_.GetComponent<BattleGimmick>();
                if (tGimmick == null)
                {
                    m_BaseDebug.LogError(tEnemyMast.anime_id + " の読み込み読み込みに失敗しました");
                    isEnd = true;
                    return;
                }

                tGimmick.PreInit();

                m_GimmickPrefabMap.Add( gimmickId, flag, tGimmick );

                isEnd = true;
            });

            while (!isEnd)
            {
                yield return null;
            }
        } else {
            this.m_GimmickPrefabMap.SetFlag( gimmickId, flag );
        }

        //Effica読み込み
        string[] character_ids = BattleGimmick.GetMotionIdArray(gimmickId, tEnemyMast.motion_id);
        BattleMasterData master = BattleMasterData.Load( character_ids, null, null );
        yield return coroutineRoot.StartCoroutine( SQ_BattleCtrl.Instance.EffectManager.Load( coroutineRoot, master, gimmickId, null, flag ) );

        //サウンド読み込み
        SQ_BattleCtrl.Instance.SoundManager.Load( master, gimmickId );
    }

    public BattleEnemyImageParam GetPrefab(string key)
    {
        if (!PrefabMap.ContainsKey(key))
        {
            m_BaseDebug.LogError("エネミーがロードされていません:" + key);
            return null;
        }

        return PrefabMap[key];
    }

    public BattleGimmick GetGimmickPrefab(string key)
    {
        // The as cast gives null instead of throwing when the cached object is not a
        // BattleGimmick.
        return m_GimmickPrefabMap.Get( key ) as BattleGimmick;
    }

    public void StartPreLoad()
    {
        // The old map becomes the cache; entries not copied back by LoadOne before EndPreLoad are
        // no longer referenced by this manager.
        this.m_CacheEnemyMap = this.m_EnemyPrefabMap;
        this.m_EnemyPrefabMap = new Dictionary<string, BattleEnemyImageParam>();
        this.m_GimmickPrefabMap.StartPreLoad();
    }

    public void EndPreLoad()
    {
        this.m_CacheEnemyMap = null;
        this.m_GimmickPrefabMap.EndPreLoad();
    }
}
