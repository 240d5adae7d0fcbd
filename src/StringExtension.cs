using System;

/// <summary>
/// 文字列と数値表示の拡張
/// </summary>
public static class StringExtension
{
	/// <summary>
	/// null、空文字、またはマスタやサーバーが空の代わりに入れる文字列 "null" なら true
	/// </summary>
	public static bool IsNullOrNullStringOrEmpty(this string a_Str)
	{
		return string.IsNullOrEmpty(a_Str) || a_Str == "null";
	}

	/// <summary>
	/// テキスト中の "\n" の2文字を改行にする（null はそのまま返す）
	/// </summary>
	public static string ToCorrectLine(this string a_Str)
	{
		if (a_Str == null)
		{
			return null;
		}
		return a_Str.Replace("\\n", "\n");
	}

	/// <summary>
	/// 桁数に収まる値で表示する（桁あふれは 9 を並べた最大値）
	/// </summary>
	public static string ToStringNumberDigit(this int a_Value, int a_Digit)
	{
		return ((long)a_Value).ToStringNumberDigit(a_Digit);
	}

	/// <summary>
	/// 桁数に収まる値で表示する（桁あふれは 9 を並べた最大値）
	/// </summary>
	public static string ToStringNumberDigit(this long a_Value, int a_Digit)
	{
		long max = 1;
		for (int i = 0; i < a_Digit; i++)
		{
			max *= 10;
		}
		return Math.Min(a_Value, max - 1).ToString();
	}

	/// <summary>
	/// パラメータ表示
	/// </summary>
	/// <param name="a_IsZeroHyphen">0 以下を "-" で表示する</param>
	/// <param name="a_IsComma">3桁ごとにカンマを入れる</param>
	public static string ToStringParam(this int a_Value, bool a_IsZeroHyphen = false, bool a_IsComma = false)
	{
		if (a_IsZeroHyphen && a_Value <= 0)
		{
			return "-";
		}
		return a_IsComma ? a_Value.ToString("N0") : a_Value.ToString();
	}

	/// <summary>
	/// キャラの技巧表示
	/// </summary>
	public static string ToStringCharTech(this int a_Value, bool a_IsZeroHyphen = false, bool a_IsComma = false)
	{
		return a_Value.ToStringParam(a_IsZeroHyphen, a_IsComma);
	}

	/// <summary>
	/// アクセサリの技巧表示
	/// </summary>
	public static string ToStringAcceTech(this int a_Value, bool a_IsZeroHyphen = false, bool a_IsComma = false)
	{
		return a_Value.ToStringParam(a_IsZeroHyphen, a_IsComma);
	}

	/// <summary>
	/// 幸運表示
	/// </summary>
	public static string ToStringLuck(this int a_Value, bool a_IsZeroHyphen = false, bool a_IsComma = false)
	{
		return a_Value.ToStringParam(a_IsZeroHyphen, a_IsComma);
	}
}
