using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon of a character's element: the sprite at the element's index (Element.NON hides the icon).
/// </summary>
public class ElementIconCtrl : MonoBehaviour
{
	[SerializeField]
	private Image m_Image;

	[SerializeField]
	private Sprite[] m_ElementSprites = new Sprite[(int)Element.COUNT];

	public void Init(Element a_Element)
	{
		int index = (int)a_Element;
		bool visible = a_Element != Element.NON && m_ElementSprites != null && index < m_ElementSprites.Length;
		if (m_Image == null)
		{
			return;
		}
		m_Image.enabled = visible;
		if (visible)
		{
			m_Image.sprite = m_ElementSprites[index];
		}
	}
}
