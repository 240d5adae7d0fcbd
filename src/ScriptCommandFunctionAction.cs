/*
 * Reads a function command's entries: the action name gives the FunctionType, and the return value
 * and copy destination stay null when their entries are absent.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 関数処理.
/// </summary>
public class ScriptCommandFunctionAction : ScriptCommandAction
{
	private const string _STR_VALUE = "value";	// SET_RETURN_VALUE の値.
	private const string _STR_TO = "to";		// RESULT_COPY のコピー先.

	public ScriptCommandConst.FunctionType _Type { get; private set; }

	public string _sArg_ReturnValue { get; private set; }
	public string _sArg_CopyTo { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		SetActionName(dictionary["actionName"]);
		// Throws unless the action name exactly matches a FunctionType member, since the parse is
		// case-sensitive.
		_Type = (ScriptCommandConst.FunctionType)Enum.Parse(typeof(ScriptCommandConst.FunctionType), _sActionName);

		_sArg_ReturnValue = mfGetValueToString(dictionary, _STR_VALUE, null);
		_sArg_CopyTo = mfGetValueToString(dictionary, _STR_TO, null);
	}
}
