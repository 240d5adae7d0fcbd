/*
 * Builds one soul sheet page. Make creates one icon per soul_release entry, then fills icons and
 * sheet, with IsMakingContent true meanwhile. The update methods pair icons and entries by index,
 * stopping at the shorter list. The unlock button reports the sheet id kept from Make.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 魂シート一枚（カルーセルの一頁）. シートの魂アイコンを並べ、未開放のシートは解放ボタンを出す.
/// </summary>
public class CharacterReviseSheetCtrl : MonoBehaviour
{
	[SerializeField]
	private GameObject m_IconPrefab;

	[SerializeField]
	private Transform m_IconGrid;

	[SerializeField]
	private Text m_CompItemNameText;

	/// <summary>未開放のシートに出す解放ボタン</summary>
	[SerializeField]
	private ButtonCtrl m_UnlockButtonCtrl;

	private readonly List<CharacterReviseIconCtrl> m_Icons = new List<CharacterReviseIconCtrl>();
	private bool m_IsMaking;
	private int m_SheetId;

	public void Make(SoulSheetVO a_SoulSheetVO)
	{
		m_IsMaking = true;
		m_SheetId = a_SoulSheetVO.sheet_id;
		for (int i = 0; i < a_SoulSheetVO.soul_release.Count; i++)
		{
			var icon = PrefabHolder.InstantiatePrefabTo<CharacterReviseIconCtrl>(m_IconPrefab, m_IconGrid);
			m_Icons.Add(icon);
		}
		UpdateInfo(a_SoulSheetVO);
		m_IsMaking = false;
	}

	/// <summary>作成中か</summary>
	public bool IsMakingContent()
	{
		return m_IsMaking;
	}

	/// <summary>アイコンとシートの両方を更新</summary>
	public void UpdateInfo(SoulSheetVO a_SoulSheetVO)
	{
		UpdateInfoIcon(a_SoulSheetVO);
		UpdateInfoSheet(a_SoulSheetVO);
	}

	public void UpdateInfoIcon(SoulSheetVO a_SoulSheetVO)
	{
		// With 5 icons and 6 entries, only the first 5 entries are shown.
		for (int i = 0; i < m_Icons.Count && i < a_SoulSheetVO.soul_release.Count; i++)
		{
			m_Icons[i].Make(a_SoulSheetVO.soul_release[i]);
		}
	}

	public void UpdateInfoSheet(SoulSheetVO a_SoulSheetVO)
	{
		if (m_CompItemNameText != null) m_CompItemNameText.text = a_SoulSheetVO.comp_item_name;
		if (m_UnlockButtonCtrl != null) m_UnlockButtonCtrl.gameObject.SetActive(!a_SoulSheetVO.open);
	}

	/// <summary>
	/// Must follow Make, because only icons that exist now receive the callback.
	/// </summary>
	public void SetOnReviseIconClickCallback(Action<CharacterReviseIconCtrl> a_Callback)
	{
		for (int i = 0; i < m_Icons.Count; i++) m_Icons[i].SetOnClickCallback(a_Callback);
	}

	/// <summary>解放ボタンはシート番号を渡す</summary>
	public void SetOnUnlockButtonClickCallback(Action<int> a_Callback)
	{
		if (m_UnlockButtonCtrl == null) return;
		// m_SheetId is read at click time, so the button reports the id from the latest Make.
		m_UnlockButtonCtrl.SetOnPointerClickCallback(() => { if (a_Callback != null) a_Callback(m_SheetId); });
	}
}
