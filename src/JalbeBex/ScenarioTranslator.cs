using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace JalbeBex
{
	/// <summary>
	/// 剧情/UI 文本翻译: the table of the device language (Resources/ScenarioTranslator/&lt;language&gt;, a JSON object of
	/// original text to translated text) is read on first use.
	/// </summary>
	public class ScenarioTranslator
	{
		private static ScenarioTranslator me = null;
		private string locale;
		private Dictionary<string, string> table = new Dictionary<string, string>();

		public static ScenarioTranslator Me {
			get {
				if (me == null) {
					me = new ScenarioTranslator();
				}
				return me;
			}
		}

		/// <summary>
		/// Empty text only checks the locale (reloading the table when the language changed) and gives the locale.
		/// </summary>
		public bool Translate(string src, out string dst)
		{
			string nowLocale = Application.systemLanguage.ToString();
			if (locale != nowLocale) {
				locale = nowLocale;
				table.Clear();
				TextAsset asset = Resources.Load<TextAsset>("ScenarioTranslator/" + locale);
				if (asset != null) {
					JsonData data = JsonMapper.ToObject(asset.text);
					foreach (string key in data.Keys) {
						table[key] = (string)data[key];
					}
				}
				AllaLin.LF("剧情翻译: {0} ({1})", locale, table.Count);
			}
			if (string.IsNullOrEmpty(src)) {
				dst = locale;
				return false;
			}
			if (table.TryGetValue(src, out dst)) {
				return true;
			}
			dst = src;
			return false;
		}

		public void TranslateGameObject(GameObject go)
		{
			foreach (Text text in go.GetComponentsInChildren<Text>(true)) {
				string dst;
				if (Translate(text.text, out dst)) {
					text.text = dst;
				}
			}
		}
	}
}
