using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon of a character's main type (CharacterType value as sprite index) with the type's name.
/// </summary>
public class CharaTypeIconCtrl : MonoBehaviour
{
	[SerializeField]
	private Image m_Image;

	[SerializeField]
	private Text m_TypeName;

	[SerializeField]
	private Sprite[] m_TypeSprites = new Sprite[0];

	public void Init(CharaVO a_CharaVO)
	{
		int index = a_CharaVO.m_CharacterTypeIndex;
		if (m_Image != null && m_TypeSprites != null && index >= 0 && index < m_TypeSprites.Length)
		{
			m_Image.sprite = m_TypeSprites[index];
		}
		if (m_TypeName != null)
		{
			m_TypeName.text = a_CharaVO.m_CharacterTypeString;
		}
	}
}
