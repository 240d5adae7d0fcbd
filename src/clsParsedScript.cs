/*
 * Both members are public and left unset here, so they stay null until ScriptParser fills them.
 */
using System.Collections.Generic;

/// <summary>
/// ScriptParser の解析結果: 先頭から順に繋がったコマンドと、ラベル名(大文字)ごとのコマンド列.
/// </summary>
public class clsParsedScript
{
	public List<ScriptCommandAction> ScriptCommandActions;
	public Dictionary<string, List<ScriptCommandAction>> LabelActions;
}
