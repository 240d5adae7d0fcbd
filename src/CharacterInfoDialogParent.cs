/*
 * Holds the info screen's dialogs and shows one kind at a time; Gift is the only kind, so any
 * other value hides it. SetDialogScale resizes the whole parent, using the inspector scale for
 * Gift and one otherwise.
 */
using UnityEngine;

/// <summary>
/// キャラクター情報画面のダイアログの親. 種類ごとのダイアログを一つだけ表示して開閉する.
/// </summary>
public class CharacterInfoDialogParent : BaseUI
{
	public enum DialogType
	{
		None,
		Gift,
	}

	[SerializeField]
	private CharacterGiftingDialogCtrl m_CharacterGiftingDialogCtrl;

	/// <summary>ギフトダイアログの大きさ</summary>
	[SerializeField]
	private Vector3 m_GiftDialogScale = Vector3.one;

	public CharacterGiftingDialogCtrl characterGiftingDialogCtrl { get { return m_CharacterGiftingDialogCtrl; } }

	/// <summary>指定の種類のダイアログだけを表示する（None は全部隠す）</summary>
	public void EnabledDialog(DialogType a_DialogType)
	{
		if (m_CharacterGiftingDialogCtrl != null) m_CharacterGiftingDialogCtrl.gameObject.SetActive(a_DialogType == DialogType.Gift);
	}

	/// <summary>ダイアログの種類に合わせて大きさを変える</summary>
	public void SetDialogScale(DialogType a_DialogType)
	{
		transform.localScale = a_DialogType == DialogType.Gift ? m_GiftDialogScale : Vector3.one;
	}
}
