/*
 * A count of 0 or below hides the badge; the text is still set either way.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 件数つきのバッジ。Set(0) で隠れる
/// </summary>
public class NewCtrl : MonoBehaviour
{
	[SerializeField]
	private Text m_CountText;

	public void Set(int a_Count)
	{
		gameObject.SetActive(a_Count > 0);
		if (m_CountText != null)
		{
			m_CountText.text = a_Count.ToString();
		}
	}
}
