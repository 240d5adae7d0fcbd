/*
 * Every frame writes the target's local x, y and z, rounded to two decimals, into the first three
 * Text elements; the array needs at least three entries.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// エモーションアセット位置入力ボックスコントローラー
/// </summary>
public class EmoteImagePositionDisplayPosCtrl : MonoBehaviour
{
	[SerializeField]
	private Text[] m_PosValues;

    [SerializeField]
    private GameObject m_Emote;

    private void Update()
    {
		UpdateEmotePos();
    }

    /// <summary>
    /// 表示テキストボックスへ表示する
    /// </summary>
    private void UpdateEmotePos()
    {
        m_PosValues[0].text = "X: " + System.Math.Round(m_Emote.transform.localPosition.x, 2);
        m_PosValues[1].text = "Y: " + System.Math.Round(m_Emote.transform.localPosition.y, 2);
		m_PosValues[2].text = "Z: " + System.Math.Round(m_Emote.transform.localPosition.z, 2);	
    }
}
