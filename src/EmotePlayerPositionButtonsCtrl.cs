/*
 * Shifts an EmotePlayer's coord by GetDeplacementValue on each call; unlike the GameObject
 * version, up decreases coord y and down increases it.
 */
using UnityEngine;

/// <summary>
/// 移動ボタンコントローラー
/// EmotePlayer専用
/// </summary>
public class EmotePlayerPositionButtonsCtrl : EmotePositionButtonsCtrl
{
	[SerializeField]
    private EmotePlayer m_Emote;

    public override void EmoteMoveLeft()
    {
        m_Emote.coord += new Vector2(-GetDeplacementValue(), 0);
    }

    public override void EmoteMoveRight()
    {
		m_Emote.coord += new Vector2(GetDeplacementValue(), 0);
    }

    public override void EmoteMoveUp()
    {
		m_Emote.coord += new Vector2(0, -GetDeplacementValue());
    }

    public override void EmoteMoveDown()
    {
		m_Emote.coord += new Vector2(0, GetDeplacementValue());
    }
}
