/*
 * Lets JsonUtility, which only handles an object at the top level, read and write lists by
 * wrapping them in an object with one Items field, so the JSON looks like {"Items":[...]}.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UnityJsonHelper
{
    public static List<T> FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(List<T> array)
    {
        Wrapper<T> wrapper = new Wrapper<T> { Items = array };
        return JsonUtility.ToJson(wrapper);
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public List<T> Items;
    }
}
