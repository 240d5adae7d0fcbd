/*
 * Reads a sound command's entries: the SoundType from the action name, plus a cue name and a voice
 * character ID, each null when absent.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// サウンド処理.
/// </summary>
public class ScriptCommandSoundAction : ScriptCommandAction
{
	private const string _STR_ID = "id";			// キュー名.
	private const string _STR_CHARA = "chara";		// ボイスのキャラクターID.

	public ScriptCommandConst.SoundType _Type { get; private set; }

	public string _s_Arg_ID { get; private set; }
	public string _s_Arg_CharaID { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		SetActionName(dictionary["actionName"]);
		// Case-sensitive; throws unless the action name exactly matches a SoundType member.
		_Type = (ScriptCommandConst.SoundType)Enum.Parse(typeof(ScriptCommandConst.SoundType), _sActionName);

		_s_Arg_ID = mfGetValueToString(dictionary, _STR_ID, null);
		_s_Arg_CharaID = mfGetValueToString(dictionary, _STR_CHARA, null);
	}
}
