/*
 * Turns scenario text into a linked list of command actions and a table of labelled sub-scripts.
 * ParseScript reads non-empty, non-comment lines from a shared reader. A "[" line becomes an
 * action chosen by name prefix or exact name. A "*" line opens a label section whose body is
 * collected as text and parsed recursively. IF and SELECT blocks consume their own following lines
 * from the same reader. Each new action becomes the previous one's successor. After two
 * consecutive EMOTE_LOAD_CALL actions, the next consecutive pair of EMOTE_LOAD_WAIT actions makes
 * SwapPreviewAction reorder and relink the last four actions.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// スクリプト解析クラス.
public class ScriptParser
{
    /// <summary>
    /// 外部スクリプトデータを解析します.
    /// </summary>
    public static clsParsedScript ParseScript(string scriptText)
    {
        UnityEngine.Debug.Log("Loaded ScriptText \n" + scriptText);

		// Null text is read as empty. A label with no body, whose text stays null, therefore
		// parses to empty lists.
		StringReader reader = new StringReader(scriptText ?? "");
        clsParsedScript parsedScript = new clsParsedScript();
        List<ScriptCommandAction> actionList = new List<ScriptCommandAction>();
        // Keys are upper-cased label names. Dictionary.Add throws if the same label name appears
        // twice.
        Dictionary<string, List<ScriptCommandAction>> labelActions = new Dictionary<string, List<ScriptCommandAction>>();

		// Holds the "layer" value of each EMOTE action in order, for SwapPreviewAction. It is
		// cleared only after a swap.
		List<string> layerList = new List<string>();
        bool currentSituationEmoteLoadConsecutively = false;

        // スクリプトを1行読み込む.
		for(;;) {
            // 1行読み込む.
			string line = GetNextLine(reader);
            if (line == null) {
                break;
            }

			// タグ始まり？
			if(line[0] == ScriptCommandConst.TagStart) {
                // タグ解析.
                Dictionary<string, string> lineDictionary = ConvertLine(line);

				// アクション追加.
				string actionName = lineDictionary["actionName"];
				ScriptCommandAction action = null;

				// These are prefix tests checked in order. IF also catches IF_AND and IF_OR, and
				// SELECT also catches SELECTCASE.
				if(actionName.StartsWith(ScriptCommandConst.MessageType.MES.ToString())) {
					action = new ScriptCommandMessageAction();
				}
				else if(actionName.StartsWith(ScriptCommandConst.SystemType.SYS.ToString())) {
					action = new ScriptCommandSystemAction();
				}
				else if(actionName.StartsWith(ScriptCommandConst.ImageType.IMG.ToString())) {
					action = new ScriptCommandImageAction();
				}
				else if(actionName.StartsWith(ScriptCommandConst.EmoteType.EMOTE.ToString())) {
					action = new ScriptCommandEmoteAction();

					// Every EMOTE-prefixed line must carry a layer key, or this throws
					// KeyNotFoundException.
					layerList.Add(lineDictionary["layer"]);
				}
				else if(actionName.StartsWith(ScriptCommandConst.FadeType.FADE.ToString())) {
					action = new ScriptCommandFadeAction();
				}
				else if(actionName.StartsWith(ScriptCommandConst.BattleType.BCHAR.ToString())) {
					action = new ScriptCommandBattleAction();
				}
				else if(actionName.StartsWith(ScriptCommandConst.BranchType.IF.ToString())) {
					// ConvertBranch reads the THEN, ELSE and closing lines from the same reader,
					// so the main loop never sees them.
					action = ConvertBranch(lineDictionary, reader);
				}
				else if(actionName.StartsWith(ScriptCommandConst.SELECTType.SELECT.ToString())) {
					action = convertSELECT(lineDictionary, reader);
				}
				else if(
					actionName == ScriptCommandConst.ControllType.JUMP.ToString() ||
					actionName == ScriptCommandConst.ControllType.GOSUB.ToString() ||
					actionName == ScriptCommandConst.ControllType.ENDSUB.ToString()
				) {
					action = new ScriptCommandControlAction();
				}
				else if(
					actionName == ScriptCommandConst.SoundType.SE_PLAY.ToString() ||
					actionName == ScriptCommandConst.SoundType.SE_STOP.ToString() ||
					actionName == ScriptCommandConst.SoundType.BGM_PLAY.ToString() ||
					actionName == ScriptCommandConst.SoundType.BGM_STOP.ToString() ||
					actionName == ScriptCommandConst.SoundType.VOICE.ToString() ||
					actionName == ScriptCommandConst.SoundType.ADV_VOICE.ToString()
				) {
					action = new ScriptCommandSoundAction();
				}
				else if(
					actionName == ScriptCommandConst.FunctionType.GET_TRUST_LV.ToString() ||
					actionName == ScriptCommandConst.FunctionType.GET_EVENT_STAT.ToString() ||
					actionName == ScriptCommandConst.FunctionType.GET_PROPOSAL_REQUEST_NAME.ToString() ||
					actionName == ScriptCommandConst.FunctionType.SET_RETURN_VALUE.ToString() ||
					actionName == ScriptCommandConst.FunctionType.RESULT_COPY.ToString()
				) {
					// A name matching no test leaves action null, and the line is skipped without
					// error.
					action = new ScriptCommandFunctionAction();
				}

				if(action != null) {
					action.Parse(lineDictionary);
					if(0 < actionList.Count) {
						actionList[actionList.Count-1].SetNextAction(action);
					}

					actionList.Add(action);

                    if (!currentSituationEmoteLoadConsecutively)
                    {
                        if (IsEmoteLoadActionConsecutively(actionList, ScriptCommandConst.EmoteType.EMOTE_LOAD_CALL.ToString()))
                        {
                            currentSituationEmoteLoadConsecutively = true;
                            // The newest action is a load call, so the wait-pair test below cannot
                            // match yet.
                            continue;
                        }
                    }

                    if (currentSituationEmoteLoadConsecutively)
                    {
                        // For example, CALL, CALL, WAIT, WAIT triggers the reorder on the second
                        // WAIT. A single WAIT keeps the flag set.
                        if (IsEmoteLoadActionConsecutively(actionList, ScriptCommandConst.EmoteType.EMOTE_LOAD_WAIT.ToString()))
                        {
                            SwapPreviewAction(actionList, layerList);
                            currentSituationEmoteLoadConsecutively = false;
                            layerList.Clear();
                        }
                    }
				}
			}
			// ラベル？
			else if(line[0] == ScriptCommandConst.LabelStart) {
                // 解析.
                Dictionary<string, string> labelDictionary = ConvertLine(line);

				// アクション追加.
                string labelName = labelDictionary["actionName"];
                string label = null;
				clsParsedScript parsedLabel = null;

				string nextLine;
				for(;;) {
					// 次の行を読み込む.
					nextLine = GetNextLine(reader);
					// The match is case-sensitive on the raw line, and the endsub line is consumed
					// without becoming an action.
					if(nextLine == null || nextLine.StartsWith("[endsub")) {
						break;
					}

					// 次のラベルに入ってしまった場合は処理を抜ける.
					if(nextLine.StartsWith("*")) {
						// A new "*" line closes the current section. Its accumulated text is
						// parsed on its own, and only the action list is kept.
						parsedLabel = ParseScript(label);
						labelActions.Add(labelName, parsedLabel.ScriptCommandActions);

						// 次のラベルがあるならば、解析を続ける.
						labelDictionary = ConvertLine(nextLine);
						labelName = labelDictionary["actionName"];
						// The line after the new label header is read at once, so the header
						// itself never enters the body text.
						label = null;

						// 次の行を読み込んでおく(ラベルを含んでしまうため).
						nextLine = GetNextLine(reader);
					}

					// アクション追加.
					label += nextLine + "\n";
				}

				// Stores the last open section when the input ends or an endsub line is reached.
				parsedLabel = ParseScript(label);
				labelActions.Add(labelName, parsedLabel.ScriptCommandActions);
			}
		}

		parsedScript.ScriptCommandActions = actionList;
		parsedScript.LabelActions = labelActions;

		return parsedScript;
	}

	/// <summary>
	/// テキストから1行を読み込みます.
	/// </summary>
	private static string GetNextLine(StringReader scriptReader)
	{
		// Empty lines and lines starting with ';' are skipped recursively. Null means the input is
		// exhausted. Leading spaces are not trimmed.
		string line = scriptReader.ReadLine();
		if(line != null && line.Length == 0) {
			line = GetNextLine(scriptReader);
		}

		if (line != null && line.Length > 0 && line [0] == ScriptCommandConst.CommentStart) {
			line = GetNextLine (scriptReader);
		}

		return line;
	}

	/// <summary>
	/// 行データをディクショナリに変換.
	/// </summary>
	private static Dictionary<string, string> ConvertLine(string line)
	{
		// For example, [MES text="Hi" name="A"] splits into MES, text, Hi, name, A. It gives
		// actionName "MES", text "Hi" and name "A". A value containing a space or '=' splits into
		// extra tokens and shifts the pairing. An odd token count throws, and so does a repeated
		// key.
		var dictionary = new Dictionary<string, string>();

		// 空白と[]でスプリットする.
		char[] splitChar = new[] { '[', ']', ' ', '=', '\"', '*' };
		string[] splits = line.Split(splitChar, System.StringSplitOptions.RemoveEmptyEntries);
		dictionary.Add("actionName", splits[0].ToUpper());	// アクション名は強制的に大文字にする
		for(int si = 1; si < splits.Length; si += 2) {
			dictionary.Add(splits[si+0], splits[si+1]);
		}

		return dictionary;
	}

	/// <summary>
	/// 選択肢パース.
	/// </summary>
	private static ScriptCommandSELECTAction convertSELECT(Dictionary<string, string> lineDictionary, StringReader scriptReader)
	{
		// Lines are compared raw, so the markers must be upper-case. Lines other than SELECTCASE
		// are dropped. If the input ends before the closing tag, the null line throws
		// NullReferenceException.
		var action = new ScriptCommandSELECTAction();

		// 分岐情報を解析する.
		for(;;) {
			string line = GetNextLine(scriptReader);
			// 選択肢終了.
			if(line.StartsWith("[/" + ScriptCommandConst.SELECTType.SELECT.ToString())) {
				break;
			}

			// 選択肢の追加.
			if(line.StartsWith("[" + ScriptCommandConst.SELECTType.SELECTCASE.ToString())) {
				Dictionary<string, string> lineSelectCase = ConvertLine(line);
				action.AddSelect(lineSelectCase);
			}
		}

		return action;
	}

	/// <summary>
	/// 分岐パース.
	/// </summary>
	private static ScriptCommandBranchAction ConvertBranch(Dictionary<string, string> lineDictionary, StringReader scriptReader)
	{
		var action = new ScriptCommandBranchAction();

		// 分岐情報を解析する.
		string line;
		// Only a plain IF reads a block. IF_AND and IF_OR return an empty branch that has no
		// lists.
		if(lineDictionary["actionName"] == ScriptCommandConst.BranchType.IF.ToString()) {
			line = GetNextLine(scriptReader).ToUpper();

			// THEN区間の解析.
			if(line.StartsWith("[THEN")) {
				string thenLabelText = null;
				for(;;) {
					// Body lines keep their original case and are joined for a recursive
					// ParseScript. The close tag is compared case-sensitively.
					line = GetNextLine(scriptReader);
					if(line.StartsWith("[/THEN")) {
						break;
					}

					thenLabelText += line + "\n";
				}

				clsParsedScript thenLabelParsedScript = ParseScript(thenLabelText);
				action.SetLabelTrue(thenLabelParsedScript.ScriptCommandActions);
			}

			// This moves past the THEN closing line so that an ELSE block directly after it is
			// seen.
			if(line.StartsWith("[/THEN")) line = GetNextLine(scriptReader).ToUpper();
			if(line.StartsWith("[ELSE")) {
				string elseLabelText = null;
				for(;;) {
					line = GetNextLine(scriptReader);
					if(line.StartsWith("[/ELSE")) {
						break;
					}

					elseLabelText += line + "\n";
				}

				clsParsedScript elseLabelParsedScript = ParseScript(elseLabelText);
				action.SetLabelFalse(elseLabelParsedScript.ScriptCommandActions);
			}

			// Lines are discarded until the IF closing tag. After an ELSE block, the current line
			// is its closing tag, so the next line read is normally the IF close.
			for(;;) {
				if(line.StartsWith("[/IF")) {
					break;
				}
				line = GetNextLine(scriptReader).ToUpper();
			}
		}

		return action;
	}

    /// <summary>
    /// True only when the last two actions both have the given name, such as two consecutive
    /// EMOTE_LOAD_CALL actions.
    /// </summary>
    private static bool IsEmoteLoadActionConsecutively(List<ScriptCommandAction> actionList, string actionName)
	{
		if(actionList == null || actionList.Count < 2) {
            return false;
		}

        return actionList[actionList.Count - 1]._sActionName == actionName && actionList[actionList.Count - 2]._sActionName == actionName;
	}

    /// <summary>
    /// This expects the last four entries of both lists to be the same emote actions, ordered CALL
    /// a, CALL b, WAIT a, WAIT b. Links among those four are cleared first. The action before them
    /// still points to the first one, whose position never changes.
    /// </summary>
    private static void SwapPreviewAction(List<ScriptCommandAction> actionList, List<string> layerList)
	{
		if(actionList == null || actionList.Count < 4 || layerList.Count < 4) {
            return;
		}

		int sizeActionList = actionList.Count;
		int sizeLayerList = layerList.Count;

		for(int n = 4; n > 0; n--) {
            actionList[sizeActionList - n].SetNextAction(null);
		}
		// 一つ前と二つ前を交換する
		actionList.Swap(sizeActionList-2, sizeActionList-3);
        layerList.Swap(sizeLayerList - 2, sizeLayerList - 3);

		// When the first call and first wait use different layers, the order becomes CALL a, WAIT
		// b, CALL b, WAIT a.
		if(layerList[sizeLayerList-4] != layerList[sizeLayerList-3]) {
			// 二つ前と直前を交換するのは、同じレイヤーをreloadする場合は挿入しないため
			actionList.Swap(sizeActionList - 3, sizeActionList - 1);
			layerList.Swap(sizeLayerList - 3, sizeLayerList - 1);
		}

		// This relinks the four in their new order, and the last one's successor stays null.
		for(int n = 4; n > 1; n--) {
			actionList[actionList.Count - n].SetNextAction(actionList[actionList.Count-(n-1)]);
		}
	}
}
