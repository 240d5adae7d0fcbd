/*
 * Switches the right-hand board between the info view and the gift board. The gift board is
 * created lazily: LoadAsyncCtrl starts one prefab load, holds IsLoadCtrl true until the instance
 * exists and leaves it hidden. ChangeInformation then shows only the board that matches the type.
 */
using UnityEngine;

/// <summary>
/// キャラクター情報画面の右の板. 情報とギフト（とストーリー一覧の下地）の表示を切り替え、ギフトの板は初めて使う時に読み込む.
/// </summary>
public class CharacterInfoBoardCtrl : BaseUI
{
	public enum StatusType
	{
		Info,
		Gift,
		Story,
	}

	private const string GIFT_BOARD_PREFAB = "CharacterInfo/CharacterGiftBoardPrefab";

	[SerializeField]
	private GameObject m_InfoObject;

	[SerializeField]
	private Transform m_BoardParent;

	public CharacterGiftBoardCtrl characterGiftBoardCtrl { get; private set; }

	/// <summary>板を読み込み中</summary>
	public bool IsLoadCtrl { get; private set; }

	/// <summary>板を読み込む（ギフトのみ）</summary>
	public void LoadAsyncCtrl(StatusType a_StatusType)
	{
		// Other types have nothing to load, and an existing gift board is not loaded again.
		if (a_StatusType != StatusType.Gift || characterGiftBoardCtrl != null) return;
		IsLoadCtrl = true;
		ResourceUtil.LoadUIPrefab(GIFT_BOARD_PREFAB, (obj) =>
		{
			characterGiftBoardCtrl = PrefabHolder.InstantiatePrefabTo<CharacterGiftBoardCtrl>(obj, m_BoardParent != null ? m_BoardParent : transform);
			characterGiftBoardCtrl.gameObject.SetActive(false);
			IsLoadCtrl = false;
		});
	}

	/// <summary>表示する板を切り替える</summary>
	public void ChangeInformation(StatusType a_StatusType)
	{
		if (m_InfoObject != null) m_InfoObject.SetActive(a_StatusType == StatusType.Info);
		// Story, or Gift before the board has loaded, leaves both objects hidden.
		if (characterGiftBoardCtrl != null) characterGiftBoardCtrl.gameObject.SetActive(a_StatusType == StatusType.Gift);
	}
}
