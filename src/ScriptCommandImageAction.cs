/*
 * Reads an image command's entries for background, character, layer, opacity, position, shake and
 * screen effect into typed fields, with the ImageType taken from the action name. Every argument
 * is read whatever the type, so fields a given command does not use simply hold their fallbacks.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 画像処理.
/// </summary>
public class ScriptCommandImageAction : ScriptCommandAction
{
	private const string _STR_BG = "bg";			// 背景ファイル名.
	private const string _STR_CHARA = "chara";		// キャラクターファイル名.
	private const string _STR_FACE = "face";		// 表情.
	private const string _STR_BODY = "body";		// 体.
	private const string _STR_LAYER = "layer";		// レイヤー(1始まり).
	private const string _STR_ALPHA = "alpha";		// 0～255.
	private const string _STR_POS = "pos";			// left / center / right.
	private const string _STR_SHAKE = "shake";		// 揺れ幅.
	private const string _STR_CYCLE = "cycle";		// 揺れ周期.
	private const string _STR_EFFECT = "effect";	// 画面エフェクト番号.
	private const string _STR_COLOR = "color";		// 画面エフェクト色(-1で変更なし).

	public ScriptCommandConst.ImageType _Type { get; private set; }

	public string _sArg_BackGround { get; private set; }
	public string _sArg_ChangeCharacter { get; private set; }
	public int _iArg_Face { get; private set; }
	public int _iArg_Body { get; private set; }
	public string _sArg_Layer { get; private set; }
	public int _iArg_Alpga { get; private set; }
	public ScriptCommandConst.CharacterPosition _eArg_Position { get; private set; }
	public int _iArg_Shake { get; private set; }
	public int _iArg_ShakeCycle { get; private set; }
	public int _iArg_EffectId { get; private set; }
	public int _iArg_Color { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		SetActionName(dictionary["actionName"]);
		// Case-sensitive parse; an action name that is not an ImageType member throws.
		_Type = (ScriptCommandConst.ImageType)Enum.Parse(typeof(ScriptCommandConst.ImageType), _sActionName);

		_sArg_BackGround = mfGetValueToString(dictionary, _STR_BG, null);
		_sArg_ChangeCharacter = mfGetValueToString(dictionary, _STR_CHARA, null);
		_iArg_Face = mfGetValueToInt(dictionary, _STR_FACE, 0);
		_iArg_Body = mfGetValueToInt(dictionary, _STR_BODY, 0);
		// The layer stays a string, 1-based per its key comment, and is null when absent.
		_sArg_Layer = mfGetValueToString(dictionary, _STR_LAYER, null);
		// 255 is the top of the 0–255 range, so an image without an alpha entry is fully opaque.
		_iArg_Alpga = mfGetValueToInt(dictionary, _STR_ALPHA, 255);
		// The pos text must name a CharacterPosition member exactly or Enum.Parse throws; without
		// a pos entry it parses "center".
		_eArg_Position = (ScriptCommandConst.CharacterPosition)Enum.Parse(typeof(ScriptCommandConst.CharacterPosition), mfGetValueToString(dictionary, _STR_POS, "center"));
		_iArg_Shake = mfGetValueToInt(dictionary, _STR_SHAKE, 0);
		_iArg_ShakeCycle = mfGetValueToInt(dictionary, _STR_CYCLE, 0);
		_iArg_EffectId = mfGetValueToInt(dictionary, _STR_EFFECT, 0);
		// -1 is the no-change marker for the effect colour, so it is also the fallback.
		_iArg_Color = mfGetValueToInt(dictionary, _STR_COLOR, -1);
	}
}
