/*
 * Every frame shows an EmotePlayer's coord, rounded to one decimal, in two input fields, skipping
 * a field while it has focus so typing is not overwritten; EditEnd writes both fields back into
 * coord.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エモーションアセット位置入力ボックスコントローラー
/// </summary>
public class EmotePlayerPositionDisplayPosCtrl : MonoBehaviour
{
	[SerializeField]
	private InputField[] m_PosValues;

    [SerializeField]
    private EmotePlayer m_Emote;

    private void Update()
    {
		UpdateEmotePos();
    }

    /// <summary>
    /// 表示テキストボックスへ表示する
    /// </summary>
    private void UpdateEmotePos()
    {
        if (!m_PosValues[0].isFocused) { m_PosValues[0].text = System.Math.Round(m_Emote.coord.x, 1).ToString(); }
        if (!m_PosValues[1].isFocused) { m_PosValues[1].text = System.Math.Round(m_Emote.coord.y, 1).ToString(); }
    }

	/// <summary>
    /// 入力終了テキストボックスの値を反映する
    /// </summary>
	public void EditEnd()
	{
		// float.Parse throws on text that is not a number, and coord then keeps its old value.
		m_Emote.coord = new Vector2(float.Parse(m_PosValues[0].text), float.Parse(m_PosValues[1].text));
	}
}
