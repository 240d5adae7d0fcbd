/*
 * A serializable key/value pair that Unity can store in lists, used to build dictionaries from
 * Inspector data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable()]
public class KeyAndValue<TKey, TValue> {

    public TKey Key;
    public TValue Value;

    public KeyAndValue(TKey key, TValue value) {
        this.Key = key;
        this.Value = value;
    }

    public KeyAndValue(KeyValuePair<TKey, TValue> pair) {
        this.Key = pair.Key;
        this.Value = pair.Value;
    }
}
