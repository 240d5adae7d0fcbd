/*
 * Shifts a GameObject's local position by the base class's GetDeplacementValue on each call: left
 * and down subtract from x and y, right and up add.
 */
using UnityEngine;

/// <summary>
/// 移動ボタンコントローラー
/// Emote Image専用
/// </summary>
public class EmoteImagePositionButtonsCtrl : EmotePositionButtonsCtrl
{
	[SerializeField]
    private GameObject m_Emote;

    public override void EmoteMoveLeft()
    {
		m_Emote.transform.localPosition += new Vector3(-GetDeplacementValue(), 0);
    }

    public override void EmoteMoveRight()
    {
		m_Emote.transform.localPosition += new Vector3(GetDeplacementValue(), 0);
    }

    public override void EmoteMoveUp()
    {
		m_Emote.transform.localPosition += new Vector3(0, GetDeplacementValue());
    }

    public override void EmoteMoveDown()
    {
		m_Emote.transform.localPosition += new Vector3(0, -GetDeplacementValue());
    }
}
