using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Favourites page of the user info dialog: for each favourite slot (FavoriteCharaIndex order) the character's
/// name and level, blank for an empty slot. The change buttons are shown only on the player's own profile.
/// </summary>
public class UserInfoFavoritePageCtrl : MonoBehaviour
{
	[SerializeField] private Text[] m_NameTexts = new Text[(int)FavoriteCharaIndex.MAX];
	[SerializeField] private Text[] m_LevelTexts = new Text[(int)FavoriteCharaIndex.MAX];
	[SerializeField] private ButtonCtrl[] m_ChangeButtons = new ButtonCtrl[0];

	public void Init()
	{
		for (int i = 0; i < m_NameTexts.Length; i++)
		{
			SetSlot(i, null);
		}
	}

	public void SetButtonActive(bool isActive)
	{
		foreach (ButtonCtrl button in m_ChangeButtons)
		{
			if (button != null)
			{
				button.gameObject.SetActive(isActive);
			}
		}
	}

	public void ContentUpdate(FavoriteVO a_FavoriteVO)
	{
		for (int i = 0; i < (int)FavoriteCharaIndex.MAX; i++)
		{
			CharaVO charaVO = a_FavoriteVO.GetCharaVO((FavoriteCharaIndex)i, false);
			if (charaVO != null)
			{
				charaVO.GetClientMaster();
			}
			SetSlot(i, charaVO);
		}
	}

	private void SetSlot(int a_Index, CharaVO a_CharaVO)
	{
		bool exists = a_CharaVO != null && a_CharaVO.m_chara_mast_VO != null;
		if (a_Index < m_NameTexts.Length && m_NameTexts[a_Index] != null)
		{
			m_NameTexts[a_Index].text = exists ? a_CharaVO.m_chara_mast_VO.chara_name : string.Empty;
		}
		if (a_Index < m_LevelTexts.Length && m_LevelTexts[a_Index] != null)
		{
			m_LevelTexts[a_Index].text = exists ? a_CharaVO.level.ToString() : string.Empty;
		}
	}
}
