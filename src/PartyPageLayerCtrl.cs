/*
 * Holds public RectTransform references to the page's head, character group, character list,
 * party, menu, under-menu and dialog areas, assigned in the inspector; the class defines no
 * methods.
 */
using UnityEngine;

public class PartyPageLayerCtrl : MonoBehaviour
{
	//**************************************************
	// Public 公開メンバ
	//**************************************************
	[SerializeField]
	public RectTransform m_HeadRectTransform;
	[SerializeField]
	public RectTransform m_CharaGroupRectTransform;
	[SerializeField]
	public RectTransform m_CharListRectTransform;
	[SerializeField]
	public RectTransform m_PartyRectTransform;
	[SerializeField]
	public RectTransform m_MenuRectTransform;
	[SerializeField]
	public RectTransform m_UnderMenuRectTransform;


	[SerializeField]
	public RectTransform m_DialogRectTransform;
}
