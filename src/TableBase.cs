/*
 * Holds a serialized list of key/value entries and builds a dictionary from it on the first
 * GetTable call. That dictionary is cached, so later edits to the list are not reflected in it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable()]
public class TableBase<TKey, TValue, Type> where Type : KeyAndValue<TKey, TValue> {

    [SerializeField]
    private List<Type> m_List;

    private Dictionary<TKey, TValue> m_table;

    public Dictionary<TKey, TValue> GetTable() {
        if (m_table == null) {
            m_table = ConvertListToDictionary(m_List);
        }

        return m_table;
    }

    public List<Type> GetList() {
        return m_List;
    }

    private static Dictionary<TKey, TValue> ConvertListToDictionary(List<Type> list) {
        Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();
        foreach (KeyAndValue<TKey, TValue> pair in list) {
            // Add throws ArgumentException when a key appears twice.
            dict.Add(pair.Key, pair.Value);
        }
        return dict;
    }
}
