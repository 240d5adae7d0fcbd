/*
 * Reads a fade command's entries into typed fields: the action name gives the FadeType, then the
 * colour and duration follow with fallbacks of black and 100.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// フェード処理.
/// </summary>
public class ScriptCommandFadeAction : ScriptCommandAction
{
	private const string _STR_COLOR = "color";	// RRGGBB.
	private const string _STR_TIME = "time";	// 1/100秒.

	public ScriptCommandConst.FadeType _Type { get; private set; }

	public string _sArg_Color { get; private set; }
	public int _iArg_Time { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		SetActionName(dictionary["actionName"]);
		// Enum.Parse is case-sensitive here and throws unless the action name exactly matches a
		// FadeType member.
		_Type = (ScriptCommandConst.FadeType)Enum.Parse(typeof(ScriptCommandConst.FadeType), _sActionName);

		_sArg_Color = mfGetValueToString(dictionary, _STR_COLOR, "000000");
		// Time is in hundredths of a second, so the fallback 100 lasts one second.
		_iArg_Time = mfGetValueToInt(dictionary, _STR_TIME, 100);
	}
}
