/*
 * Caches sprite PoolItems in four pools chosen by texture width, capped at 5, 60, 50 and 5
 * entries, and keeps a map from each accepted id to its pool. Init has to run before the other
 * members. The one exception is CountDownPoolItems, which returns early while the pools are null.
 * Each non-battle CountDownPoolItems call lowers every item's lifespan and drops those that fall
 * below zero; a battle call empties all pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoolDictionaryCtrl
{
    private static readonly int[] SpritePoolMaxCountEachType = { 5, 60, 50, 5 };

    // 大きいサイズのNMPF画像使用量が増えたので、最大使用量から余裕を持たせる
    private enum SPRITE_POOL_TYPE
    {
        LESSTHAN_W128,
        LESSTHAN_W256,
        LESSTHAN_W512,
        OTHER_SIZE,

        MAX
    }

    public bool isPooling { get; private set; }

    /// <summary>
    /// An id is added here only after its pool has accepted the sprite, so ContainsSprite and
    /// GetSprite see only sprites that are actually stored.
    /// </summary>
    private Dictionary<string, int> m_IdToIndexDict;
    private PoolDictionaryBase[] m_IconSpritePools;                   // 召喚リストのUIなどで、使用するイメージ

    private BaseDebug m_BaseDebug = new BaseDebug();
    private List<string> m_RemoveIds = new List<string>();

    /// <summary>
    /// Start
    /// </summary>
    public void Init()
    {
        // 各マスター毎に管理をする
        m_IdToIndexDict = new Dictionary<string, int>();
        m_IconSpritePools = new PoolDictionaryBase[(int)SPRITE_POOL_TYPE.MAX];
        for (int i = 0; i < m_IconSpritePools.Length; i++)
        {
            m_IconSpritePools[i] = new PoolDictionaryBase();
            m_IconSpritePools[i].MaxCount(SpritePoolMaxCountEachType[i]);
        }

        // ローディング中にCountDownPoolItemsが実行された際の対策
        isPooling = false;
    }

    public void AddSprite(string id, PoolItem item)
    {
        // Textureのサイズによって、管理先を変える
        var sprite = item.poolItem as Sprite;
        // The item must hold a Sprite; for anything else the as cast gives null and reading
        // texture throws.
        var texture = sprite.texture;
        var resolution = texture.width;

        int thePoolIndex;
        // Only the width decides the pool, and the limits are inclusive: 128 goes to
        // LESSTHAN_W128, 200 to LESSTHAN_W256 and 513 to OTHER_SIZE.
        if (resolution <= 128)
        {
            thePoolIndex = (int)SPRITE_POOL_TYPE.LESSTHAN_W128;
        }
        else if (resolution <= 256)
        {
            thePoolIndex = (int)SPRITE_POOL_TYPE.LESSTHAN_W256;
        }
        else if (resolution <= 512)
        {
            thePoolIndex = (int)SPRITE_POOL_TYPE.LESSTHAN_W512;
        }
        else
        {
            thePoolIndex = (int)SPRITE_POOL_TYPE.OTHER_SIZE;
        }

        if (m_IconSpritePools[thePoolIndex].Add(id, item))
        {
            m_IdToIndexDict.Add(id, thePoolIndex);
        }
    }

    public bool ContainsSprite(string id)
    {
        return m_IdToIndexDict.ContainsKey(id);
    }

    public PoolItem GetSprite(string id)
    {
        // An unknown id throws KeyNotFoundException, so ContainsSprite should be checked first.
        var index = m_IdToIndexDict[id];
        return m_IconSpritePools[index][id];
    }

    private void RemoveSprite(string id)
    {
        var index = m_IdToIndexDict[id];
        m_IconSpritePools[index].Remove(id);
        m_IdToIndexDict.Remove(id);
    }

    private void ClearSprite()
    {
        for (var i = 0; i < m_IconSpritePools.Length; i++)
        {
            m_IconSpritePools[i].Clear();
        }

        m_IdToIndexDict.Clear();
    }

    /// <summary>
    /// ポーリングアイテムのカウントを減少させる
    /// </summary>
    public void CountDownPoolItems(bool isBattle = false)
    {
        m_BaseDebug.Log("CountDownPoolItems");

        if (m_IconSpritePools == null) return;

        // 戦闘中は全て破棄
        if (isBattle)
        {
            ClearSprite();
            return;
        }

        for (int j = 0; j < m_IconSpritePools.Length; j++)
        {
            var pool = m_IconSpritePools[j];
            if (pool == null) continue;

            // Ids are gathered during the foreach and removed afterwards, because changing the
            // underlying Hashtable while enumerating it breaks the enumerator.
            m_RemoveIds.Clear();
            foreach (DictionaryEntry p in pool)
            {
                var item = p.Value as PoolItem;
                item.DecrementLife();

                // An item that starts at lifespan 3 reaches 0 after three calls and is removed on
                // the fourth, at -1.
                if (item.lifespan < 0)
                {
                    m_RemoveIds.Add(p.Key as string);
                }
            }

            for (var i = 0; i < m_RemoveIds.Count; i++)
            {
                RemoveSprite(m_RemoveIds[i]);
            }

            m_BaseDebug.LogFormat("m_IconSpritePools[{0}].Count:{1}", j, pool.Count());
        }
    }

    public void Clear()
    {
        m_BaseDebug.Log("Pool Clear");
        ClearSprite();
    }
}
