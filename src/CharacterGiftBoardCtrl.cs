/*
 * Builds one icon per gift-type item from the item master and tracks the player's pick.
 * MakeGiftingItems creates icons on the first call and remakes the existing ones on later calls,
 * keeping m_IconCtrls and m_ItemIds aligned by index. A click looks up the owned ItemVO, stores it
 * and its sprite, redraws selection through UpdateGiftingItems, then calls the callback set by
 * SetIconClickCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ギフト画面のアイテム一覧. 贈り物（gft）アイテムのアイコンを並べ、選んだアイテムを m_SelectedItem に持つ.
/// </summary>
public class CharacterGiftBoardCtrl : MonoBehaviour
{
	[SerializeField]
	private Transform m_IconParent;

	[SerializeField]
	private GameObject m_IconPrefab;

	private readonly List<cCharacterGiftIconCtrl> m_IconCtrls = new List<cCharacterGiftIconCtrl>();
	/// <summary>
	/// Item ids in the same order as m_IconCtrls; the index a click reports is used in both lists.
	/// </summary>
	private readonly List<string> m_ItemIds = new List<string>();
	private CharacterInfo_Common m_CharacterInfo_Common;
	private Action m_IconClickCallback;

	/// <summary>選んだアイテム（未選択は null）</summary>
	public ItemVO m_SelectedItem;

	/// <summary>選んだアイテムの画像</summary>
	public Sprite m_SelectItemSprites;

	/// <summary>確認ダイアログを開いている間は選べない</summary>
	public bool m_IsDialogOpen;

	/// <summary>贈り物アイテムのアイコンを作る</summary>
	public void MakeGiftingItems()
	{
		List<item_mast_VO> masts = item_mast_Proxy.GetItemsByItemType(OutGameConst.item_type_gift);
		for (int i = 0; i < masts.Count; i++)
		{
			// ページを開く度・贈る度に呼ばれるので、二度目からは作ったアイコンを今の所持数で作り直す
			if (i < m_IconCtrls.Count) { m_IconCtrls[i].Make(m_ItemIds[i], OnIconClick); continue; }
			var icon = PrefabHolder.InstantiatePrefabTo<cCharacterGiftIconCtrl>(m_IconPrefab, m_IconParent);
			// アイコンはオブジェクト名を番号としてコールバックに渡す
			icon.gameObject.name = i.ToString();
			icon.Make(masts[i].item_id, OnIconClick);
			m_IconCtrls.Add(icon);
			m_ItemIds.Add(masts[i].item_id);
		}
	}

	public void SetIconClickCallback(CharacterInfo_Common a_CharacterInfo_Common, Action a_Callback)
	{
		m_CharacterInfo_Common = a_CharacterInfo_Common;
		m_IconClickCallback = a_Callback;
	}

	/// <summary>所持数と選択の表示を更新する</summary>
	public void UpdateGiftingItems()
	{
		for (int i = 0; i < m_IconCtrls.Count; i++)
		{
			if (m_IconCtrls[i].m_ItemVo != null) m_IconCtrls[i].UpdateInfomation();
			// Only icons whose id matches the selection are selected; when nothing is selected,
			// every icon is deselected.
			if (m_SelectedItem != null && m_SelectedItem.item_id == m_ItemIds[i])
			{
				m_IconCtrls[i].Select();
			}
			else
			{
				m_IconCtrls[i].Deselect();
			}
		}
	}

	private void OnIconClick(int a_Index, Sprite a_Sprite)
	{
		// Clicks are ignored while the confirm dialog is open or the info screen holds its click
		// lock, so the previous selection stays.
		if (m_IsDialogOpen || (m_CharacterInfo_Common != null && m_CharacterInfo_Common.clickLock)) return;
		m_SelectedItem = SVO.item_list.GetItemVoFromId(m_ItemIds[a_Index]);
		m_SelectItemSprites = a_Sprite;
		UpdateGiftingItems();
		if (m_IconClickCallback != null) m_IconClickCallback();
	}
}
