/*
 * Defines the parsed form of scenario-script commands: an abstract base plus battle, branch and
 * control kinds. The parser builds a key/value dictionary from one tag line and passes it to
 * Parse. Parse stores the action name and converts it with Enum.Parse into the subclass's enum,
 * which throws on a name that is not a member. It then reads typed arguments through helpers that
 * fall back to a default when a key is missing. Actions form a singly linked chain through the
 * next-action property, which the parser sets after each Parse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalbeBex;

// シナリオスクリプトアクション処理の管理基底クラス.
public abstract class ScriptCommandAction
{
    // アクション名.
    public string _sActionName { get; private set; }
    // ラベル.
    protected string _sLabelName { get; private set; }
    // 次のアクション.
    public ScriptCommandAction _cNextAction { get; private set; }

	public void SetActionName(string actionName)
	{
		this._sActionName = actionName;
	}

	public void SetLabel(string labelName)
	{
		this._sLabelName = labelName;
	}

	/// <summary>
	/// The parser calls this on the previous action when it appends a new one, so the last action
	/// in a list keeps a null successor.
	/// </summary>
	public void SetNextAction(ScriptCommandAction action)
	{
		this._cNextAction = action;
	}

	/// <summary>
	/// int型に変換して値を取ってきます.
	/// </summary>
	protected int mfGetValueToInt(Dictionary<string, string> dCmdPair, string sKey, int iDefValue)
	{
		// A missing key returns the default without logging. For example, "abc" with a default of
		// 0 logs an error and returns 0. Only FormatException is caught, so a number outside the
		// int range raises OverflowException to the caller.
		int iRetValue = iDefValue;

		string sVal;
		if (dCmdPair.TryGetValue (sKey, out sVal)) {
			try {
				iRetValue = int.Parse (sVal);
			}
			catch(System.FormatException e) {
				// The logged number is still the default, because the failed parse never assigned
				// iRetValue.
				UnityEngine.Debug.LogError("エラー["+sKey+":"+iRetValue+"] : "+e);
			}
		}

		return iRetValue;
	}

	/// <summary>
	/// float型に変換して値を取ってきます.
	/// </summary>
	protected float mfGetValueToFloat(Dictionary<string, string> dCmdPair, string sKey, float fDefValue)
	{
		float fRetValue = fDefValue;

		string sVal;
		if (dCmdPair.TryGetValue (sKey, out sVal)) {
			try {
				// float.Parse uses the current culture, so which decimal separator is accepted
				// depends on the device locale.
				fRetValue = float.Parse (sVal);
			}
			catch(System.FormatException e) {
				UnityEngine.Debug.LogError("エラー["+sKey+":"+fRetValue+"] : "+e);
			}
		}

		return fRetValue;
	}

	/// <summary>
	/// string型で値を取ってきます.
	/// </summary>
	public string mfGetValueToString(Dictionary<string, string> dCmdPair, string sKey, string sDefValue)
	{
		// A missing key yields the default, so a null default with no key returns null.
		string sRetValue = sDefValue;

		string sVal;
		if (dCmdPair.TryGetValue (sKey, out sVal)) {
			sRetValue = sVal;
		}
		// Null or empty values return here, before translation and tag stripping.
		if(string.IsNullOrEmpty(sRetValue)) {
			return sRetValue;
		}
		// 翻訳が必要な場合はここで
		if(sKey == "text" || sKey == "name") {
            string _t = sRetValue;
            // Only "text" and "name" values are translated. When the lookup fails, the
            // untranslated string is kept and the source text is logged.
            if(ScenarioTranslator.Me.Translate(sRetValue, out _t)) {
                sRetValue = _t;
            }
            else {
                AllaLin.LEF("没找到剧情翻译, {0}", sRetValue);
            }
		}
		// Both patterns ignore case, so closing and opening RUBY tags are removed together with
		// any attributes. For example, "<ruby=x>A</RUBY>" becomes "A". The text between the tags
		// stays.
		sRetValue = System.Text.RegularExpressions.Regex.Replace(sRetValue, "</RUBY>", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		sRetValue = System.Text.RegularExpressions.Regex.Replace(sRetValue, "<RUBY[^>]*>", string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);

		return sRetValue;
	}

	/// <summary>
	/// Each override reads "actionName" directly, so a dictionary without that key throws
	/// KeyNotFoundException.
	/// </summary>
	public abstract void Parse(Dictionary<string, string> dictionary);
}

/// <summary>
/// バトルキャラクター制御.
/// </summary>
public class ScriptCommandBattleAction : ScriptCommandAction
{
	private const string _STR_ID = "id";		// キャラクターID.
	private const string _STR_MODE = "mode";	// キャラクターモード.

	public ScriptCommandConst.BattleType _Type { get; private set; }											// コマンド種類.

	public int _iArg_ID { get; private set; }																	// キャラクターID.
	public BattleDefine.CHARA_MODE _eArg_Mode { get; private set; }												// キャラクターのモード.

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		// アクション名
		SetActionName(dictionary["actionName"]);
		// The name arrives upper-cased from ConvertLine, so it must equal BCHAR, BCHAR_PLAY or
		// BCHAR_WAIT exactly, or Enum.Parse throws ArgumentException.
		_Type = (ScriptCommandConst.BattleType)Enum.Parse(typeof(ScriptCommandConst.BattleType), _sActionName);

		// 引数.
		_iArg_ID = mfGetValueToInt(dictionary, _STR_ID, 0);
		// The mode value is not upper-cased by ConvertLine, so its case must match the strings
		// below.
		_eArg_Mode = mfGetValueToBattleCharMode(dictionary, _STR_MODE);
	}

	/// <summary>
	/// string型→CHARA_MODEに変換して値を取ってきます.
	/// </summary>
	private BattleDefine.CHARA_MODE mfGetValueToBattleCharMode(Dictionary<string, string> dCmdPair, string sKey)
	{
		// A missing key or any unlisted string yields NONE, and matching is exact and
		// case-sensitive. Several script names map to members with different names: "APPEAR_RUN"
		// gives APPEAR_START and "SWITCH_IN" gives APPEAR_END. Both "DAMAGE_START" and "DAMAGE"
		// give DAMAGE_START.
		BattleDefine.CHARA_MODE eRetMode = BattleDefine.CHARA_MODE.NONE;

		string sVal;
		if (dCmdPair.TryGetValue (sKey, out sVal)) {
			if(sVal == "WAIT") {
				eRetMode = BattleDefine.CHARA_MODE.WAIT;
			}
			else if(sVal == "RUN") {
				eRetMode = BattleDefine.CHARA_MODE.RUN;
			}
			else if(sVal == "APPEAR_RUN") {
				eRetMode = BattleDefine.CHARA_MODE.APPEAR_START;
			}
			else if(sVal == "APPEAR_RUN_2_1") {
				eRetMode = BattleDefine.CHARA_MODE.APPEAR_RUN_2_1;
			}
			else if(sVal == "APPEAR_RUN_3_1") {
				eRetMode = BattleDefine.CHARA_MODE.APPEAR_RUN_3_1;
			}
			else if(sVal == "APPEAR_AIR") {
				eRetMode = BattleDefine.CHARA_MODE.APPEAR_AIR;
			}
			else if(sVal == "BOSS_APPEAR") {
				eRetMode = BattleDefine.CHARA_MODE.BOSS_APPEAR;
			}
			else if(sVal == "BOSS_APPEAR_START") {
				eRetMode = BattleDefine.CHARA_MODE.BOSS_APPEAR_START;
			}
			else if(sVal == "BOSS_APPEAR_END") {
				eRetMode = BattleDefine.CHARA_MODE.BOSS_APPEAR_END;
			}
			else if(sVal == "BOSS_APPEAR_STOP") {
				eRetMode = BattleDefine.CHARA_MODE.BOSS_APPEAR_BACK;
			}
			else if(sVal == "SWITCH_IN") {
				eRetMode = BattleDefine.CHARA_MODE.APPEAR_END;
			}
			else if(sVal == "SWITCH_OUT") {
				eRetMode = BattleDefine.CHARA_MODE.SWITCH_OUT;
			}
			else if(sVal == "SWITCH_OUT_END") {
				eRetMode = BattleDefine.CHARA_MODE.SWITCH_OUT_END;
			}
			else if(sVal == "SWITCH_IN2") {
				eRetMode = BattleDefine.CHARA_MODE.SWITCH_IN2;
			}
			else if(sVal == "START") {
				eRetMode = BattleDefine.CHARA_MODE.START;
			}
			else if(sVal == "START_WAVE_IN") {
				eRetMode = BattleDefine.CHARA_MODE.START_WAVE_IN;
			}
			else if(sVal == "START_CALL") {
				eRetMode = BattleDefine.CHARA_MODE.START_CALL;
			}
			else if(sVal == "WAVE_OUT") {
				eRetMode = BattleDefine.CHARA_MODE.WAVE_OUT;
			}
			else if(sVal == "CLEAR") {
				eRetMode = BattleDefine.CHARA_MODE.CLEAR;
			}
			else if(sVal == "DAMAGE_START") {
				eRetMode = BattleDefine.CHARA_MODE.DAMAGE_START;
			}
			else if(sVal == "DAMAGE") {
				eRetMode = BattleDefine.CHARA_MODE.DAMAGE_START;
			}
			else if(sVal == "APPER_DAMAGE") {
				eRetMode = BattleDefine.CHARA_MODE.SIDE_BLOW_END;
			}
			else if(sVal == "AIR_DAMAGE") {
				eRetMode = BattleDefine.CHARA_MODE.AIR_DAMAGE;
			}
			else if(sVal == "SIDE_BLOW") {
				eRetMode = BattleDefine.CHARA_MODE.SIDE_BLOW;
			}
			else if(sVal == "DOWN_DAMAGE") {
				eRetMode = BattleDefine.CHARA_MODE.DOWN_DAMAGE;
			}
			else if(sVal == "DEAD_FLY") {
				eRetMode = BattleDefine.CHARA_MODE.DEAD_FLY;
			}
			else if(sVal == "DEAD_BOUND") {
				eRetMode = BattleDefine.CHARA_MODE.DEAD_BOUND;
			}
			else if(sVal == "DEAD_END") {
				eRetMode = BattleDefine.CHARA_MODE.DEAD_END;
			}
			else if(sVal == "BREAK_FLY") {
				eRetMode = BattleDefine.CHARA_MODE.BREAK_FLY;
			}
			else if(sVal == "DAMAGE_END") {
				eRetMode = BattleDefine.CHARA_MODE.DAMAGE_END;
			}
			else if(sVal == "ATTACK1") {
				eRetMode = BattleDefine.CHARA_MODE.ATTACK1;
			}
			else if(sVal == "ATTACK1_CHARGE") {
				eRetMode = BattleDefine.CHARA_MODE.ATTACK1_CHARGE;
			}
			else if(sVal == "ATTACK1_CHARGE_LOOP") {
				eRetMode = BattleDefine.CHARA_MODE.ATTACK1_CHARGE_LOOP;
			}
			else if(sVal == "ATTACK2") {
				eRetMode = BattleDefine.CHARA_MODE.ATTACK2;
			}
			else if(sVal == "ATTACK3") {
				eRetMode = BattleDefine.CHARA_MODE.ATTACK3;
			}
			else if(sVal == "ATTACK4") {
				eRetMode = BattleDefine.CHARA_MODE.ATTACK4;
			}
			else if(sVal == "ATTACK5") {
				eRetMode = BattleDefine.CHARA_MODE.ATTACK5;
			}
			else if(sVal == "SKILL") {
				eRetMode = BattleDefine.CHARA_MODE.COMMON_ATTACK_END;
			}
			else if(sVal == "SUPER_KILL") {
				eRetMode = BattleDefine.CHARA_MODE.SUPER_SKILL;
			}
			else if(sVal == "SUPER_KILL_END") {
				eRetMode = BattleDefine.CHARA_MODE.SUPER_SKILL_END;
			}
			else if(sVal == "FINISH") {
				eRetMode = BattleDefine.CHARA_MODE.FINISH;
			}
		}

		return eRetMode;
	}
}

/// <summary>
/// 分岐条件処理.
/// </summary>
public class ScriptCommandBranchAction : ScriptCommandAction
{
	private const string _STR_COMPARE	= "compare";
	private const string _STR_VAL_L		= "val_L";
	private const string _STR_VAL_R		= "val_R";

	/// <summary>
	/// The parser fills the true and false lists before Parse runs. Either list stays null when its
	/// block is absent.
	/// </summary>
	public ScriptCommandConst.BranchType _Type { get; private set; }					// コマンド種類.
	public string _sValueLeftType { get; private set; }
	public string _sValueLeftTag { get; private set; }
	public string _sValueRightType { get; private set; }
	public string _sValueRightTag { get; private set; }
	public string _sRule { get; private set; }
	public List<ScriptCommandAction> _lLabelTrue { get; private set; }
	public List<ScriptCommandAction> _lLabelFalse { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		// アクション名
		SetActionName(dictionary["actionName"]);
		// Any IF-prefixed name reaches here, so it must be a BranchType member.
		_Type = (ScriptCommandConst.BranchType)Enum.Parse(typeof(ScriptCommandConst.BranchType), _sActionName);

		// 引数.
		char[] splitChar = new[] { '{', '}' };
		// Braces separate a type from a tag, and empty pieces are dropped. For example,
		// "{flag}{A01}" gives type "flag" and tag "A01", while "5" gives type "5" and leaves the
		// tag null. A value made only of braces gives an empty array, and indexing [0] throws.
		string[] splitValL = dictionary[_STR_VAL_L].Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);
		_sValueLeftType = splitValL[0];
		if(1 < splitValL.Length) {
			_sValueLeftTag = splitValL[1];
		}
		string[] splitValR = dictionary[_STR_VAL_R].Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);
		_sValueRightType = splitValR[0];
		if(1 < splitValR.Length) {
			_sValueRightTag = splitValR[1];
		}
		// The compare rule is stored as written and is not checked here. A missing val_L, val_R or
		// compare key throws KeyNotFoundException.
		_sRule = dictionary[_STR_COMPARE];
	}

	/// <summary>
	/// Receives the action list parsed from the THEN block.
	/// </summary>
	public void SetLabelTrue(List<ScriptCommandAction> actionList)
	{
		_lLabelTrue = actionList;
	}

	public void SetLabelFalse(List<ScriptCommandAction> actionList)
	{
		_lLabelFalse = actionList;
	}
}

/// <summary>
/// 制御系処理.
/// </summary>
public class ScriptCommandControlAction : ScriptCommandAction
{
	private const string _STR_LABEL	= "label";

	public ScriptCommandConst.ControllType _Type { get; private set; }

    public string _sArg_Label { get; private set; }

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		// アクション名
		SetActionName(dictionary["actionName"]);
		// The name must equal JUMP, GOSUB or ENDSUB, matching the exact names the parser checks.
		_Type = (ScriptCommandConst.ControllType)Enum.Parse(typeof(ScriptCommandConst.ControllType), _sActionName);

        // 引数.
        _sArg_Label = mfGetValueToString(dictionary, _STR_LABEL, null);
        // When the label is absent, such as on ENDSUB, the value stays null. Otherwise it is
        // upper-cased so it matches the label keys, which ConvertLine also upper-cases.
        if(_sArg_Label != null) {
            _sArg_Label = _sArg_Label.ToUpper();
		}
	}
}
