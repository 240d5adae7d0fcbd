/*
 * Holds the game constant table as id and param strings and reads a param as int, long, float,
 * string or split string array. The load callback creates the singleton, stores the rows, runs
 * mfDebugParamSet and then Make, which caches ADDITIVE_SPEED_CAP. Each static getter forwards to
 * an instance method that takes the first row with the id; a missing id is logged and a default
 * returned. Every static member reads through singletonInstance, so all throw
 * NullReferenceException before load.
 */
using System;
using System.Globalization;
using UnityEngine;

public class game_const_mast_Proxy
{

    public game_const_mast_VOs m_game_const_mast_VOs_local;

	public static game_const_mast_VOs m_game_const_mast_VOs => singletonInstance.m_game_const_mast_VOs_local;
    private static game_const_mast_Proxy singletonInstance;
    /// <summary>
    /// Returns the value cached by Make, not a fresh lookup, so it reflects the table as it was
    /// when the load callback ran.
    /// </summary>
    public static float ADDITIVE_SPEED_CAP => singletonInstance.m_AdditiceSpeedCap;

    //アニメ速度最大
    private float m_AdditiceSpeedCap;

    public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<game_const_mast_VOs>("game_const_mast_VOs", (aValue) => {
            singletonInstance= new game_const_mast_Proxy();
			singletonInstance.m_game_const_mast_VOs_local=aValue;
            // デバッグパラメータを設定する
            singletonInstance.mfDebugParamSet();
			// Make runs last, after the table is stored, because Get_float reads the rows through
			// the singleton.
			Make();
		});
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

    /// <summary>
    /// デバッグ用、テスト値に変更を行う
    /// </summary>
    /// <returns></returns>
    private void mfDebugParamSet()
    {
    }


    public static void Make()
	{
		if (singletonInstance == null)
		{
		}
        // 応急処置
        
        singletonInstance.m_AdditiceSpeedCap = Get_float("ADDITIVE_SPEED_CAP");
    }
    public static game_const_mast_VO Get_game_const_VO_From_id(string a_id)
	{
		return singletonInstance.Get_game_const_VO_From_id_local( a_id);
	}
	public game_const_mast_VO Get_game_const_VO_From_id_local(string a_id)
	{
		for (int i = 0; i < m_game_const_mast_VOs_local.elements.Count; i++)
		{
			if (m_game_const_mast_VOs_local.elements[i].id == a_id)
			{
				return m_game_const_mast_VOs_local.elements[i];;
			}
		}
		return null;
	}

	public static int Get_int(string a_id)
	{
		return singletonInstance.Get_int_local(a_id);
	}
	public int Get_int_local(string a_id)
	{
		for (int i = 0; i < m_game_const_mast_VOs_local.elements.Count; i++)
		{
			if (m_game_const_mast_VOs_local.elements[i].id == a_id)
			{
                // TryParse leaves 0 on failure, so a param like "1.5" or "" logs a parse error and
                // returns 0, while "12" returns 12; a missing id also returns 0, so only the log
                // tells these apart from a real zero.
                int l_value = 0;
                if (!int.TryParse(m_game_const_mast_VOs_local.elements[i].param,out l_value))
                {
                    new BaseDebug().LogError("game_const パースエラー:" + a_id + ":" + m_game_const_mast_VOs_local.elements[i].param);
                }
                return l_value;
			}
		}
        new BaseDebug().LogError("game_const not found:" + a_id);
        return 0;
	}

	public static long Get_long(string a_id)
	{
		return singletonInstance.Get_long_local(a_id);
	}
	public long Get_long_local(string a_id)
	{
		for (int i = 0; i < m_game_const_mast_VOs_local.elements.Count; i++)
		{
			if (m_game_const_mast_VOs_local.elements[i].id == a_id)
			{
                // Same rules as Get_int_local with a 64-bit range, so a param such as "3000000000"
                // parses here.
                long l_value = 0L;
                if (!long.TryParse(m_game_const_mast_VOs_local.elements[i].param, out l_value))
                {
                    new BaseDebug().LogError("game_const パースエラー:" + a_id + ":" + m_game_const_mast_VOs_local.elements[i].param);
                }
                return l_value;
			}
		}
        new BaseDebug().LogError("game_const not found:" + a_id);
        return 0L;
	}

	public static float Get_float(string a_id)
	{
		return singletonInstance.Get_float_local(a_id);
	}
	public float Get_float_local(string a_id)
	{
		for (int i = 0; i < m_game_const_mast_VOs_local.elements.Count; i++)
		{
			if (m_game_const_mast_VOs_local.elements[i].id == a_id)
			{
                // With AllowThousands, "1,000.5" reads as 1000.5; a failed parse logs and returns
                // 0.
                float l_value = 0f;
                // Parsed with the invariant culture, so "1.5" reads the same on cultures that use
                // a comma as the decimal separator.
                if (!float.TryParse(m_game_const_mast_VOs_local.elements[i].param, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out l_value))
                {
                    new BaseDebug().LogError("game_const パースエラー:" + a_id + ":" + m_game_const_mast_VOs_local.elements[i].param);
                }
                return l_value;
			}
		}
        new BaseDebug().LogError("game_const not found:" + a_id);
        return 0f;
	}

	public static string Get_string(string a_id)
	{
		return singletonInstance.Get_string_local(a_id);
	}

	/// <summary>
	/// Splits the string form of the param and keeps empty entries: "a,b,,c" gives four items with
	/// an empty third one; for a missing id the id itself is split, since Get_string_local returns
	/// it.
	/// </summary>
	public static string[] Get_StringArray(string a_id, char a_separator = ',')
	{
		var l_value = singletonInstance.Get_string_local(a_id);
		var l_list = l_value.Split(new []{a_separator});
		return l_list;
	}

	public string Get_string_local(string a_id)
	{
		for (int i = 0; i < m_game_const_mast_VOs_local.elements.Count; i++)
		{
			if (m_game_const_mast_VOs_local.elements[i].id == a_id)
			{
				// Turns each two-character backslash-n sequence in the param into a real newline.
				return m_game_const_mast_VOs_local.elements[i].param.Replace("\\n", "\n");
			}
		}
        new BaseDebug().LogError("game_const not found:" + a_id);
        // A missing id is logged and the id itself is returned as the text.
        return a_id;
	}

}
