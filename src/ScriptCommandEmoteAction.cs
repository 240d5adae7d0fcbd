/*
 * Parse reads the action name into _Type and each named argument from the command's key/value
 * dictionary into a read-only property, giving a fallback value for each key. IsWaitCommand then
 * tells whether _Type is one of the four wait kinds.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// エモート(立ち絵)処理.
/// </summary>
public class ScriptCommandEmoteAction : ScriptCommandAction
{
	private const string _STR_LAYER = "layer";		// レイヤー(1始まり).
	private const string _STR_CHARA = "chara";		// エモートファイル名 / キャラクターID.
	private const string _STR_POS = "pos";			// left / center / right.
	private const string _STR_DIR = "dir";			// normal / reverse.
	private const string _STR_LABEL = "label";		// タイムライン名.
	private const string _STR_FLAG = "flag";		// アニメーション番号.
	private const string _STR_FACE = "face";		// 表情.
	private const string _STR_BODY = "body";		// 体.
	private const string _STR_SWITCH = "switch";	// メッセージ中の切り替え番号(-1で即時).
	private const string _STR_TIME = "time";		// 揺れフレーム数.
	private const string _STR_CYCLE = "cycle";		// 揺れ周期.
	private const string _STR_SCALE = "scale";		// エフェクト倍率.
	private const string _STR_NO = "no";			// エフェクト番号.

	public ScriptCommandConst.EmoteType _Type { get; private set; }

	public string _sArg_Layer { get; private set; }
	public string _sArg_ChangeCharacter { get; private set; }
	public ScriptCommandConst.CharacterPosition _eArg_Position { get; private set; }
	public ScriptCommandConst.CharacterDirection _eArg_Direction { get; private set; }
	public string _sArg_EmoteLabel { get; private set; }
	public int _iArg_EmoteFlag { get; private set; }
	public int _iArg_Face { get; private set; }
	public int _iArg_Body { get; private set; }
	public int _iArg_EmoteSwitch { get; private set; }
	public int _iArg_ShakeTime { get; private set; }
	public int _iArg_ShakeCycle { get; private set; }
	public float _fArg_EffectScl { get; private set; }
	public int _iArg_EffectNo { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		// The type parse on the next line reads _sActionName, so this call must come first; a
		// dictionary without "actionName" throws KeyNotFoundException.
		SetActionName(dictionary["actionName"]);
		// Enum.Parse matches names case-sensitively and throws when the name is not an EmoteType
		// member, so an unknown action stops parsing here.
		_Type = (ScriptCommandConst.EmoteType)Enum.Parse(typeof(ScriptCommandConst.EmoteType), _sActionName);

		// Layer and chara are kept as strings, with null passed as the fallback when the key is
		// absent.
		_sArg_Layer = mfGetValueToString(dictionary, _STR_LAYER, null);
		_sArg_ChangeCharacter = mfGetValueToString(dictionary, _STR_CHARA, null);
		// Position and direction also go through Enum.Parse: without the key they take "center"
		// and "normal", and a value that names no member throws.
		_eArg_Position = (ScriptCommandConst.CharacterPosition)Enum.Parse(typeof(ScriptCommandConst.CharacterPosition), mfGetValueToString(dictionary, _STR_POS, "center"));
		_eArg_Direction = (ScriptCommandConst.CharacterDirection)Enum.Parse(typeof(ScriptCommandConst.CharacterDirection), mfGetValueToString(dictionary, _STR_DIR, "normal"));
		_sArg_EmoteLabel = mfGetValueToString(dictionary, _STR_LABEL, null);
		_iArg_EmoteFlag = mfGetValueToInt(dictionary, _STR_FLAG, 0);
		_iArg_Face = mfGetValueToInt(dictionary, _STR_FACE, 0);
		_iArg_Body = mfGetValueToInt(dictionary, _STR_BODY, 0);
		// The switch fallback is -1, while the other integer arguments fall back to 0.
		_iArg_EmoteSwitch = mfGetValueToInt(dictionary, _STR_SWITCH, -1);
		_iArg_ShakeTime = mfGetValueToInt(dictionary, _STR_TIME, 0);
		_iArg_ShakeCycle = mfGetValueToInt(dictionary, _STR_CYCLE, 0);
		// The effect scale falls back to 1 rather than 0.
		_fArg_EffectScl = mfGetValueToFloat(dictionary, _STR_SCALE, 1f);
		_iArg_EffectNo = mfGetValueToInt(dictionary, _STR_NO, 0);
	}

	/// <summary>
	/// 読み込み/表示/消去の完了を待つコマンドか(スキップ時は飛ばす).
	/// </summary>
	public bool IsWaitCommand()
	{
		// Only these four types count as waits, and every other EmoteType returns false.
		return _Type == ScriptCommandConst.EmoteType.EMOTE_LOAD_WAIT ||
			_Type == ScriptCommandConst.EmoteType.EMOTE_RELOAD_WAIT ||
			_Type == ScriptCommandConst.EmoteType.EMOTE_SHOW_WAIT ||
			_Type == ScriptCommandConst.EmoteType.EMOTE_CLEAR_WAIT;
	}
}
