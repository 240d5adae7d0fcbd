/*
 * Reads a system command's entries: the SystemType from the action name, and a wait time in frames
 * that falls back to 0.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// システム系処理.
/// </summary>
public class ScriptCommandSystemAction : ScriptCommandAction
{
	private const string _STR_TIME = "time";	// 待機フレーム数.

	public ScriptCommandConst.SystemType _Type { get; private set; }

	public int _iArg_WaitTime { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		SetActionName(dictionary["actionName"]);
		// Throws unless the action name is exactly a SystemType member.
		_Type = (ScriptCommandConst.SystemType)Enum.Parse(typeof(ScriptCommandConst.SystemType), _sActionName);

		_iArg_WaitTime = mfGetValueToInt(dictionary, _STR_TIME, 0);
	}
}
