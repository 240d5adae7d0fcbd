/*
 * Holds a choice command. Parse reads the UI type and shuffle flag from the [SELECT] line. Each
 * following [SELECTCASE] line is appended through AddSelect as a label and display-text pair, in
 * call order.
 */
using System.Collections.Generic;

/// <summary>
/// 選択肢処理. [SELECT] から [/SELECT] までの [SELECTCASE] を選択肢として持つ.
/// </summary>
public class ScriptCommandSELECTAction : ScriptCommandAction
{
	private const string _STR_TYPE = "type";		// 選択肢UIの種類("request" で派遣依頼).
	private const string _STR_RANDOM = "random";	// 0以外で並びをランダムにする.
	private const string _STR_LABEL = "label";		// 選択時に飛ぶラベル.
	private const string _STR_TEXT = "text";		// 表示文言.

	public class SelectCase
	{
		public string _sSelectLabel;
		public string _sDisplayText;
	}

	public List<SelectCase> _lSelect { get; private set; }
	public string _uiType { get; private set; }
	public bool _randomize { get; private set; }

	public ScriptCommandSELECTAction()
	{
		_lSelect = new List<SelectCase>();
	}

	/// <summary>
	/// 解析処理.
	/// </summary>
	public override void Parse(Dictionary<string, string> dictionary)
	{
		SetActionName(dictionary["actionName"]);

		_uiType = mfGetValueToString(dictionary, _STR_TYPE, null);
		// Any non-zero random value, negatives included, turns shuffling on; without the entry the
		// value is 0, which means off.
		_randomize = mfGetValueToInt(dictionary, _STR_RANDOM, 0) != 0;
	}

	/// <summary>
	/// [SELECTCASE] 1行分の選択肢を追加. ラベル名は ConvertLine が大文字にするので合わせる.
	/// </summary>
	public void AddSelect(Dictionary<string, string> dictionary)
	{
		SelectCase select = new SelectCase();
		// A missing label becomes ""; ToUpper uses the current culture.
		select._sSelectLabel = mfGetValueToString(dictionary, _STR_LABEL, string.Empty).ToUpper();
		select._sDisplayText = mfGetValueToString(dictionary, _STR_TEXT, string.Empty);
		_lSelect.Add(select);
	}
}
