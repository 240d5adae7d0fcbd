/*
 * Fills the gift confirmation dialog with its message and yes and no handlers. The item sprite is
 * replaced only when one is given, so a null sprite leaves the previous image shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ギフトの確認ダイアログ. 選んだアイテムと文言を出し、はい／いいえをコールバックへ渡す.
/// </summary>
public class CharacterGiftingDialogCtrl : MonoBehaviour
{
	[SerializeField]
	private Text m_MessageText;

	[SerializeField]
	private Image m_ItemImage;

	[SerializeField]
	private ButtonCtrl m_YesButtonCtrl;

	[SerializeField]
	private ButtonCtrl m_NoButtonCtrl;

	public void Init(string a_ItemId, string a_Message, Action a_YesCallback, Action a_NoCallback, Sprite a_ItemSprite)
	{
		m_MessageText.text = a_Message;
		if (m_ItemImage != null && a_ItemSprite != null) m_ItemImage.sprite = a_ItemSprite;
		m_YesButtonCtrl.SetOnPointerClickCallback(a_YesCallback);
		m_NoButtonCtrl.SetOnPointerClickCallback(a_NoCallback);
	}
}
