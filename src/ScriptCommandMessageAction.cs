/*
 * Parses a message command's speaker, talk and timing entries, then splits the body into display
 * lines. The raw body stays in m_Message so SetInsertMessage can replace <insert> and split again.
 * Each Divide call rebuilds _TextLineList and _animSwitchInfo from scratch. It cuts lines at <br>,
 * then cuts each line at colour and switch tags, counting visible characters to place the switch
 * points.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// メッセージ処理.
/// 本文の書式: "&lt;br&gt;" で改行、"&lt;color:#文字色,#縁色,#グラデ色&gt;…&lt;/color&gt;" で色付け(後ろ2つは省略可)、
/// "&lt;insert&gt;" は SetInsertMessage の文字列に置換、"&lt;switch&gt;" はその文字位置で表情切り替え(EMOTE_PLAYMASTER switch).
/// </summary>
public class ScriptCommandMessageAction : ScriptCommandAction
{
	private const string _STR_NAME = "name";		// 話者名.
	private const string _STR_TALKER = "talker";	// chara / player / monologue.
	private const string _STR_TEXT = "text";		// 本文.
	private const string _STR_LAYER = "layer";		// 口を動かすレイヤー(1始まり, ALLで全て).
	private const string _STR_TALK = "talk";		// 0で口を動かさない.
	private const string _STR_SIZE = "size";		// フォントサイズ(FontSize).
	private const string _STR_DELAY = "delay";		// 文字送り速度(0で設定値に戻す).
	private const string _STR_TIME = "time";		// 揺れ/待機フレーム数.

	private const string _TAG_BR = "<br>";
	private const string _TAG_INSERT = "<insert>";
	/// <summary>
	/// The capturing group makes Regex.Split keep each matched tag as its own token between the
	/// text pieces; these tags match case-insensitively, unlike the ordinal &lt;br&gt; split.
	/// </summary>
	private static readonly Regex _TagRegex = new Regex("(<color:[^>]*>|</color>|<switch>)", RegexOptions.IgnoreCase);

	/// <summary>
	/// 本文の一部分(同じ色の文字列).
	/// </summary>
	public class SubText
	{
		public string Text;
		public TextAlphaSendCtrl.TextColorParameter TextColor;
	}

	/// <summary>
	/// 本文の1行. _RubyList は _BaseList と同じ並びで、ルビのない部分は null.
	/// </summary>
	public class SubTextLine
	{
		public List<SubText> _BaseList = new List<SubText>();
		public List<SubText> _RubyList = new List<SubText>();
		public bool _tIsRuby;
	}

	/// <summary>
	/// 表情切り替え位置(本文先頭からの文字数).
	/// </summary>
	public class AnimSwitchInfo
	{
		/// <summary>
		/// Counts only visible characters: tags and &lt;br&gt; add nothing to it.
		/// </summary>
		public int offset;
	}

	public ScriptCommandConst.MessageType _Type { get; private set; }

	public string _sArg_TalkName { get; private set; }
	public ScriptCommandConst.Talker _eArg_Talker { get; private set; }
	public string _sArg_Layer { get; private set; }
	public int _iArg_IsTalk { get; private set; }
	public int _iArg_FontSize { get; private set; }
	public int _iArg_DelayTime { get; private set; }
	public int _iArg_ShakeTime { get; private set; }

	public bool _HasInsert { get; private set; }
	public List<SubTextLine> _TextLineList { get; private set; }
	public List<AnimSwitchInfo> _animSwitchInfo { get; private set; }

	private string m_Message = string.Empty;

	public ScriptCommandMessageAction()
	{
		_TextLineList = new List<SubTextLine>();
		_animSwitchInfo = new List<AnimSwitchInfo>();
	}

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		SetActionName(dictionary["actionName"]);
		_Type = (ScriptCommandConst.MessageType)Enum.Parse(typeof(ScriptCommandConst.MessageType), _sActionName);

		_sArg_TalkName = mfGetValueToString(dictionary, _STR_NAME, null);
		// Talker comes from the name: no name means monologue, the player label means player, and
		// any other name means chara. An explicit talker entry still overrides this and must name
		// a Talker member.
		ScriptCommandConst.Talker talker = ScriptCommandConst.Talker.chara;
		if (_sArg_TalkName == null) {
			talker = ScriptCommandConst.Talker.monologue;
		}
		else if (_sArg_TalkName == ScriptCommandConst.LabelTackPlayer) {
			talker = ScriptCommandConst.Talker.player;
		}
		_eArg_Talker = (ScriptCommandConst.Talker)Enum.Parse(typeof(ScriptCommandConst.Talker), mfGetValueToString(dictionary, _STR_TALKER, talker.ToString()));
		_sArg_Layer = mfGetValueToString(dictionary, _STR_LAYER, null);
		_iArg_IsTalk = mfGetValueToInt(dictionary, _STR_TALK, 1);
		_iArg_FontSize = mfGetValueToInt(dictionary, _STR_SIZE, 0);
		_iArg_DelayTime = mfGetValueToInt(dictionary, _STR_DELAY, 0);
		_iArg_ShakeTime = mfGetValueToInt(dictionary, _STR_TIME, 0);

		SetMessage(mfGetValueToString(dictionary, _STR_TEXT, string.Empty));
	}

	/// <summary>
	/// 本文を設定して行と部分に分ける.
	/// </summary>
	public void SetMessage(string message)
	{
		m_Message = message ?? string.Empty;
		// Checked on the raw body, so it stays true after SetInsertMessage has replaced the tag;
		// the match is case-sensitive.
		_HasInsert = m_Message.Contains(_TAG_INSERT);
		Divide(m_Message);
	}

	/// <summary>
	/// "&lt;insert&gt;" を差し替えて分け直す.
	/// </summary>
	public void SetInsertMessage(string insert)
	{
		// Replaces the tag in the stored original each time, so a later call starts from the
		// untouched tag. Inserted text is split like the rest, so its length shifts later switch
		// offsets and any tags in it take effect.
		Divide(m_Message.Replace(_TAG_INSERT, insert ?? string.Empty));
	}

	private void Divide(string message)
	{
		_TextLineList.Clear();
		_animSwitchInfo.Clear();

		int total = 0;
		// Splitting "" still yields one empty piece, so an empty body gives one SubTextLine with
		// no runs; consecutive <br> likewise give empty lines.
		foreach (string line in message.Split(new[] { _TAG_BR }, StringSplitOptions.None)) {
			SubTextLine subLine = new SubTextLine();
			string[] colorCodes = null;
			// count restarts on each line and holds the visible length so far; colorCodes is also
			// per line, so an unclosed colour tag ends at the <br>.
			int count = 0;
			foreach (string token in _TagRegex.Split(line)) {
				// Regex.Split yields empty strings where tags touch each other or a line edge.
				if (token.Length == 0) {
					continue;
				}
				if (token.StartsWith("<color:", StringComparison.OrdinalIgnoreCase)) {
					// Strips the 7-character "<color:" prefix and the closing ">", so
					// "<color:#FF0000,#000000>" gives the codes #FF0000 and #000000.
					colorCodes = token.Substring(7, token.Length - 8).Split(',');
				}
				else if (string.Equals(token, "</color>", StringComparison.OrdinalIgnoreCase)) {
					colorCodes = null;
				}
				else if (string.Equals(token, "<switch>", StringComparison.OrdinalIgnoreCase)) {
					// Offset is from the body start. For "ab<br>c<switch>d", line one adds 2 to
					// total, then count is 1 on line two, so the switch sits at 3.
					_animSwitchInfo.Add(new AnimSwitchInfo { offset = total + count });
				}
				else {
					SubText sub = new SubText();
					sub.Text = token;
					// For "ab<color:#F00>cd" the run "cd" gets the range 3 to 4; missing edge or
					// gradient codes are passed as null.
					if (colorCodes != null) {
						// 色の範囲は行頭からの1始まりの文字番号(両端含む).
						sub.TextColor = new TextAlphaSendCtrl.TextColorParameter(count + 1, count + token.Length,
							colorCodes[0], 1 < colorCodes.Length ? colorCodes[1] : null, 2 < colorCodes.Length ? colorCodes[2] : null);
					}
					subLine._BaseList.Add(sub);
					subLine._RubyList.Add(null);
					count += token.Length;
				}
			}
			total += count;
			_TextLineList.Add(subLine);
		}
	}
}
