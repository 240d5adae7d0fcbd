/*
 * Splits a comma-separated parameter string into raw strings and matching float values, so callers
 * can read each slot by index with a fallback. Init must run before the getters, and a second call
 * replaces the old values instead of appending to them.
 */
using System.Collections.Generic;

/// <summary>
/// カンマ区切りのパラメータ文字列の読み取り
/// </summary>
public class BattleParamCtrl
{
	public List<string> ParamList { get; private set; }
	public List<float> ParamFloatList { get; private set; }

	public BattleParamCtrl()
	{
		ParamList = new List<string>();
		ParamFloatList = new List<float>();
	}

	public void Init(string param)
	{
		ParamList.Clear();
		ParamFloatList.Clear();
		if (StringExtension.IsNullOrNullStringOrEmpty(param))
		{
			return;
		}
		string[] split = param.Split(',');
		for (int i = 0; i < split.Length; ++i)
		{
			ParamList.Add(split[i]);
			float f;
			// An entry that is not a number becomes 0 here, so both lists keep the same length and
			// the same indexes; e.g. "1.5,abc" stores 1.5 and 0.
			ParamFloatList.Add(float.TryParse(split[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : 0f);
		}
	}

	public float TryGetFloatParam(int index, float defaultParam)
	{
		float f;
		// This parses the stored string again instead of reading ParamFloatList, so an entry that
		// is not a number returns defaultParam rather than the stored 0.
		if (index < 0 || index >= ParamList.Count || !float.TryParse(ParamList[index], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
		{
			return defaultParam;
		}
		return f;
	}

	public string TryGetStringParam(int index, string defaultParam)
	{
		if (index < 0 || index >= ParamList.Count)
		{
			return defaultParam;
		}
		return ParamList[index];
	}
}
