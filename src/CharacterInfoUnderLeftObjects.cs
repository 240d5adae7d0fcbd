/*
 * Fills the lower-left name and trust level from the character on view, and hides the info-only
 * part on the gift, story and revise screens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラクター情報画面の左下（キャラ名・親愛度）. 画面ごとに出す物を切り替える.
/// </summary>
public class CharacterInfoUnderLeftObjects : BaseUI
{
	public enum DisplayType
	{
		Info,
		GiftAndStoryAndRevise,
	}

	[SerializeField]
	private Text m_CharaNameText;

	[SerializeField]
	private Text m_TrustLevelText;

	/// <summary>情報画面だけで出す物</summary>
	[SerializeField]
	private GameObject m_InfoOnlyObject;

	/// <summary>表示中のキャラの情報を入れる</summary>
	public void MakeCharacterInformation()
	{
		// Reads SVO.on_view_chara directly, so it must be set before this is called.
		if (m_CharaNameText != null) m_CharaNameText.text = SVO.on_view_chara.m_chara_mast_VO.chara_name;
		if (m_TrustLevelText != null) m_TrustLevelText.text = SVO.on_view_chara.trust_level.ToString();
	}

	public void ChangeInformation(DisplayType a_DisplayType)
	{
		if (m_InfoOnlyObject != null) m_InfoOnlyObject.SetActive(a_DisplayType == DisplayType.Info);
	}
}
