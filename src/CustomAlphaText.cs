/*
 * Shows a message through the required TextAlphaSendCtrl. SetText parses the string with
 * ScriptCommandMessageAction, joins the first line's sub-texts into plain text while collecting
 * their colors, applies those colors, then hands over the text and starts sending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;


/// <summary>
/// 文字列の一音ごとにAlphaを変更して再生
/// </summary>
[RequireComponent(typeof(Text))]
[RequireComponent(typeof(TextAlphaSendCtrl))]
public class CustomAlphaText : MonoBehaviour
{
    [SerializeField]
    private TextAlphaSendCtrl m_TextAlphaSendCtrl;

    private StringBuilder m_StringBuilder = new StringBuilder();
    private ScriptCommandMessageAction m_AdvScriptMessage = new ScriptCommandMessageAction();
    private List<TextAlphaSendCtrl.TextColorParameter> m_TextColors = new List<TextAlphaSendCtrl.TextColorParameter>();

    public void SetText(string text)
    {
        m_TextAlphaSendCtrl.Initialize();

        m_AdvScriptMessage.SetMessage(text);
        // Only the first entry of _TextLineList is read, so parsed lines after it are not shown.
        string str = GetTextLineByAdventureMessageFormat(m_AdvScriptMessage._TextLineList[0]._BaseList);

        // Colors are applied before SetText and StartSending; the list was refilled by the call
        // above.
        if (m_TextColors != null)
        {
            for (int i = 0; i < m_TextColors.Count; i++)
            {
                m_TextAlphaSendCtrl.SetColor(m_TextColors[i]);
            }
        }

        m_TextAlphaSendCtrl.SetText(str);
        m_TextAlphaSendCtrl.StartSending();
    }

    private String GetTextLineByAdventureMessageFormat(List<ScriptCommandMessageAction.SubText> subTexts)
    {
        m_TextColors.Clear();
        // The builder and color list are reused across calls, so both are reset before each build.
        m_StringBuilder.Length = 0;
        for (int i = 0; i < subTexts.Count; ++i)
        {
            ScriptCommandMessageAction.SubText subText = subTexts[i];
            // Null sub-texts add neither text nor color.
            if (subText == null)
            {
                continue;
            }

            m_StringBuilder.Append(subText.Text);

            if( subText.TextColor != null)
            {
                m_TextColors.Add(subText.TextColor);
            }
        }

        return m_StringBuilder.ToString();
    }
}
