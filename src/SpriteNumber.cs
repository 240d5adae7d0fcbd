using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 数字の画像を並べて数を出す（下の桁から Numbers に並べる。上の桁の0は隠す）
/// </summary>
public class SpriteNumber : MonoBehaviour
{
	/// <summary>0～9の画像</summary>
	[SerializeField]
	private Sprite[] m_NumberSprites = new Sprite[0];
	/// <summary>桁の画像（下の桁から）</summary>
	[SerializeField]
	private Image[] m_Numbers = new Image[0];
	[SerializeField]
	private UiGradation2D[] m_NumberGrads = new UiGradation2D[0];

	private int m_Value;

	public Image[] Numbers { get { return m_Numbers; } }
	public UiGradation2D[] NumberGrads { get { return m_NumberGrads; } }

	public void Init()
	{
		Value = 0;
	}

	public int Value
	{
		get { return m_Value; }
		set
		{
			m_Value = value;
			int rest = Mathf.Abs(value);
			for (int i = 0; i < m_Numbers.Length; ++i)
			{
				if (m_Numbers[i] == null)
				{
					continue;
				}
				bool isShow = i == 0 || rest > 0;
				m_Numbers[i].gameObject.SetActive(isShow);
				if (isShow && rest % 10 < m_NumberSprites.Length)
				{
					m_Numbers[i].sprite = m_NumberSprites[rest % 10];
				}
				rest /= 10;
			}
		}
	}
}
