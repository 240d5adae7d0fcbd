/*
 * Shows one message in three sets of line controls: normal lines with ruby, big lines with ruby,
 * and small lines without. Only the lines turned on through the mf*Active methods are shown.
 * Callers fill lines with SetLine, which reapplies the stored send speed and any colours. They
 * then call TextSending once per frame, which reveals the active lines one at a time in array
 * order and reports when all are done. AllLines is the shared walk over every line for clearing,
 * changing speed, sending and counting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メッセージウィンドウ. 行ごとの TextAlphaSendCtrl に本文を流し込み、上の行から順に1文字ずつ表示する.
/// 通常/大/小の3種類の行を持ち、使う種類だけを表示する.
/// </summary>
public class AdventureMessageWindowCtrl : MonoBehaviour
{
	[SerializeField]
	public GameObject m_TalkNameBase;
	[SerializeField]
	public Text m_TalkName;
	[SerializeField]
	public TextAlphaSendCtrl[] m_Messages;
	[SerializeField]
	public Text[] m_Rubys;
	[SerializeField]
	public TextAlphaSendCtrl[] m_BigMessages;
	[SerializeField]
	public Text[] m_BigRubys;
	[SerializeField]
	public TextAlphaSendCtrl[] m_SmallMessages;

	/// <summary>
	/// Kept so that each line refilled later through SetLine gets the current speed, not only the
	/// lines that existed when SetTextSendSpead was called.
	/// </summary>
	private float m_TextSendSpeed = 0.5f;

	/// <summary>
	/// Yields normal, then big, then small lines, skipping any array or entry that is null. This
	/// order is also the order in which TextSending reveals lines.
	/// </summary>
	private IEnumerable<TextAlphaSendCtrl> AllLines()
	{
		foreach (TextAlphaSendCtrl[] lines in new[] { m_Messages, m_BigMessages, m_SmallMessages }) {
			if (lines == null) {
				continue;
			}
			foreach (TextAlphaSendCtrl line in lines) {
				if (line != null) {
					yield return line;
				}
			}
		}
	}

	/// <summary>
	/// 本文と名前を消す.
	/// </summary>
	public void mfReset()
	{
		mfClearMessageAll();
		mfSetTalkName(ScriptCommandConst.Talker.monologue, null);
	}

	/// <summary>
	/// 全ての行を空にして隠す.
	/// </summary>
	public void mfClearMessageAll()
	{
		// Each line is initialised, emptied and hidden, and then every ruby text is treated the
		// same way. The inspector arrays may contain null slots, which are skipped.
		foreach (TextAlphaSendCtrl line in AllLines()) {
			line.Initialize();
			line.SetText(string.Empty);
			line.gameObject.SetActive(false);
		}
		foreach (Text[] rubys in new[] { m_Rubys, m_BigRubys }) {
			if (rubys == null) {
				continue;
			}
			foreach (Text ruby in rubys) {
				if (ruby != null) {
					ruby.text = string.Empty;
					ruby.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// 話者名. 独り言は名前枠を出さない.
	/// </summary>
	public void mfSetTalkName(ScriptCommandConst.Talker talker, string name)
	{
		// The name frame appears only for a non-monologue speaker with a non-empty name. Otherwise
		// the frame is hidden and the old name text is cleared as well.
		bool show = talker != ScriptCommandConst.Talker.monologue && !string.IsNullOrEmpty(name);
		if (m_TalkNameBase != null) {
			m_TalkNameBase.SetActive(show);
		}
		if (m_TalkName != null) {
			m_TalkName.text = show ? name : string.Empty;
		}
	}

	public void SetTextSendSpead(float speed)
	{
		m_TextSendSpeed = speed;
		foreach (TextAlphaSendCtrl line in AllLines()) {
			line.SetAlphaPower(speed);
		}
	}

	public void mfSetMessageActive(int line, bool hasMessage, bool hasRuby)
	{
		SetLineActive(m_Messages, m_Rubys, line, hasMessage, hasRuby);
	}

	public void mfSetMessage(int line, string message, string ruby, List<TextAlphaSendCtrl.TextColorParameter> colors = null)
	{
		SetLine(m_Messages, m_Rubys, line, message, ruby, colors);
	}

	public void mfSetBigMessageActive(int line, bool hasMessage, bool hasRuby)
	{
		SetLineActive(m_BigMessages, m_BigRubys, line, hasMessage, hasRuby);
	}

	public void mfSetBigMessage(int line, string message, string ruby)
	{
		SetLine(m_BigMessages, m_BigRubys, line, message, ruby, null);
	}

	public void mfSetSmallMessageActive(int line, bool hasMessage)
	{
		SetLineActive(m_SmallMessages, null, line, hasMessage, false);
	}

	public void mfSetSmallMessage(int line, string message)
	{
		SetLine(m_SmallMessages, null, line, message, null, null);
	}

	private void SetLineActive(TextAlphaSendCtrl[] lines, Text[] rubys, int line, bool hasMessage, bool hasRuby)
	{
		// No bounds check: line must be a valid index into lines and, when rubys is given, into
		// rubys too. Small lines pass a null rubys array.
		lines[line].gameObject.SetActive(hasMessage);
		if (rubys != null) {
			rubys[line].gameObject.SetActive(hasRuby);
		}
	}

	private void SetLine(TextAlphaSendCtrl[] lines, Text[] rubys, int line, string message, string ruby, List<TextAlphaSendCtrl.TextColorParameter> colors)
	{
		// The line is initialised first, then the speed and every colour are applied, and the text
		// is set last. A null ruby becomes an empty string.
		lines[line].Initialize();
		lines[line].SetAlphaPower(m_TextSendSpeed);
		if (colors != null) {
			for (int i = 0; i < colors.Count; i++) {
				lines[line].SetColor(colors[i]);
			}
		}
		lines[line].SetText(message);
		if (rubys != null) {
			rubys[line].text = ruby ?? string.Empty;
		}
	}

	/// <summary>
	/// 文字送りを進める. 表示中の行を上から順に送り始め、全行が出終わったら true.
	/// isViewAll なら全文を一度に出して true.
	/// </summary>
	public bool TextSending(bool isViewAll)
	{
		foreach (TextAlphaSendCtrl line in AllLines()) {
			// Hidden lines are skipped. So are lines that are not set up and are still waiting to
			// open.
			if (!line.gameObject.activeSelf || !line.IsSetuped && line.AnimationState == TextAlphaSendCtrl.STATE_OPEN_WAIT) {
				continue;
			}
			// With isViewAll, every remaining active line is finished at once and the loop runs to
			// the end, so the method returns true in the same call.
			if (isViewAll) {
				line.EndSending();
				continue;
			}
			// Only the first waiting line is started before returning false. Later lines wait
			// until this one has left both the waiting and animating states.
			if (line.AnimationState == TextAlphaSendCtrl.STATE_OPEN_WAIT) {
				line.StartSending();
				return false;
			}
			if (line.AnimationState == TextAlphaSendCtrl.STATE_ANIMATE) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 表示済みの文字数(全行の合計).
	/// </summary>
	public int GetVisibleMessageCharCnt()
	{
		int count = 0;
		foreach (TextAlphaSendCtrl line in AllLines()) {
			if (line.gameObject.activeSelf && line.AnimationState != TextAlphaSendCtrl.STATE_OPEN_WAIT) {
				count += line.VisibleCharCnt;
			}
		}
		return count;
	}
}
