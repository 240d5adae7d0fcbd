/*
 * Keeps string-keyed pool entries in a DictionaryBase, where Add accepts values of only one type
 * and only up to a set count. The first Add fixes that type from its generic argument. Later adds
 * fail, with a logged message, for a key that is already present, a different type or a full pool.
 * Add reports success as a bool.
 */
using System;
using System.Collections;

public class PoolDictionaryBase : System.Collections.DictionaryBase
{
    private Type m_ParameterType;
    private DictionaryEntry m_DictionaryEntry;
    /// <summary>
    /// Stays 0 until MaxCount is called, and the first Add ignores it: with a limit of 0, one entry
    /// fits and every later add fails.
    /// </summary>
    private int m_MaxCouunt;

    private BaseDebug m_BaseDebug = new BaseDebug();

    public void MaxCount(int max)
    {
        m_MaxCouunt = max;
    }
    
    public PoolItem this[string key]
    {
        // A missing key returns null, and the setter skips the type, duplicate and capacity checks
        // that Add makes.
        get { return (PoolItem)Dictionary[key]; }
        set { Dictionary[key] = value; }
    }

    public ICollection Keys { get { return Dictionary.Keys; } }
    public ICollection Values { get { return Dictionary.Values; } }

    public bool Add<T>(string key, T value) where T : class
    {
        lock (Dictionary)
        {
            if (m_ParameterType == null)
            {
                m_ParameterType = typeof(T);
                Dictionary.Add(key, value);
                return true;
            }

            if (Contains(key))
            {
                m_BaseDebug.LogWarning("key has been registered  " + key);
                return false;
            }

            if (m_ParameterType == typeof(T))
            {
                // With a maximum of 5, adds succeed while Count is 0 to 4, and a sixth distinct
                // key is rejected.
                if (Dictionary.Count < m_MaxCouunt)
                {
                    Dictionary.Add(key, value);
                    return true;
                }
                else
                    m_BaseDebug.Log("dictionary full count  " + m_MaxCouunt + " -> " + key);
                return false;
            }
            else
            {
                m_BaseDebug.LogWarning("value must be of " + m_ParameterType + " -> " + value);
            }

            return false;
        }
    }

    public bool Contains(string key)
    {
        var enumerator = this.Dictionary.GetEnumerator();

        while (enumerator.MoveNext())
        {
            if (enumerator.Current != null)
            {
                m_DictionaryEntry = (DictionaryEntry)enumerator.Current;
                string enumKey = m_DictionaryEntry.Key as string;
                if (enumKey == key)
                {
                    return true;
                }
            }
        }
        return false;
    }


    public int Count()
    {
        return Dictionary.Count;
    }

    public void Remove(string key)
    {
        Dictionary.Remove(key);
    }

    public void Clear()
    {
        Dictionary.Clear();
    }
}
