using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Character level-up dialog of the quest result: the character's bust-up image, level before and after, and
/// whether a story of the character opened. IsLoadCompleted turns true once the image has loaded.
/// </summary>
public class CharaLevelUpDialogCtrl : StandardDialogCtrl
{
	[SerializeField] private RawImage m_CharaImage;
	[SerializeField] private Text m_NameText;
	[SerializeField] private Text m_LevelBeforeText;
	[SerializeField] private Text m_LevelAfterText;
	[SerializeField] private GameObject m_StoryOpenObject;

	private bool m_IsLoadCompleted;

	public string character_Id { get; private set; }

	public void SetUp(CharaGrowthPatternResponseVO a_GrowthVO, bool a_IsOpenStory)
	{
		character_Id = a_GrowthVO.chara_id;
		m_IsLoadCompleted = false;
		chara_mast_VO mast = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(a_GrowthVO.chara_id);
		if (m_NameText != null) m_NameText.text = mast != null ? mast.chara_name : string.Empty;
		if (m_LevelBeforeText != null) m_LevelBeforeText.text = a_GrowthVO.level_before.ToString();
		if (m_LevelAfterText != null) m_LevelAfterText.text = a_GrowthVO.level_after.ToString();
		if (m_StoryOpenObject != null) m_StoryOpenObject.SetActive(a_IsOpenStory);
		ResourceUtil.LoadBustupCharaImage(a_GrowthVO.chara_id, (Texture2D tex) =>
		{
			if (m_CharaImage != null) m_CharaImage.texture = tex;
			m_IsLoadCompleted = true;
		});
	}

	public bool IsLoadCompleted()
	{
		return m_IsLoadCompleted;
	}

	public void SetIntaractive(bool a_Interactive)
	{
		if (m_DecisionButton != null) m_DecisionButton.SetInteractive(a_Interactive);
	}
}
