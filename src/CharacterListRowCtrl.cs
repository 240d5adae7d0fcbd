using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A row of the character list: the character's name and level; its button's touch hands the character on.</summary>
public class CharacterListRowCtrl : MonoBehaviour
{
	[SerializeField]
	private Text m_NameText;
	[SerializeField]
	private Text m_LevelText;
	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;

	public void Init(CharaVO a_CharaVO, Action<CharaVO> a_OnClick)
	{
		m_NameText.text = a_CharaVO.m_chara_mast_VO.chara_name;
		m_LevelText.text = a_CharaVO.level.ToString();
		m_ButtonCtrl.SetOnPointerClickCallback(() => a_OnClick(a_CharaVO));
	}
}
