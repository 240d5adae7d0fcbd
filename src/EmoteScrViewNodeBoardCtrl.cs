/*
 * Holds a list node's name label, its click button and its profile image, which the character list
 * viewer fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmoteScrViewNodeBoardCtrl : MonoBehaviour 
{
	[SerializeField]
	public Text m_AdventureScrName;
	[SerializeField]
	public AdventureScrButtonCtrl m_AdventureScrButtonL;
	[SerializeField]
	public Image m_CharaProfileImage;
}
