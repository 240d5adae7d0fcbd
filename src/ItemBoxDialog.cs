/*
 * Fills the dialog from an item or accessory master row and routes its two buttons through
 * callback fields. Init binds the button handlers, and each Make sets the callbacks and the item
 * id that the handlers later read. Make then calls SetTexts, which decides from those fields what
 * is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog with the name and description of one item or accessory (and the count owned, when asked), closed by
/// its close button; the drop-location button passes the item id on.
/// </summary>
public class ItemBoxDialog : BaseDialogCtrl
{
	[SerializeField]
	private Text m_NameText;

	[SerializeField]
	private Text m_DescriptionText;

	[SerializeField]
	private Text m_CountText;

	[SerializeField]
	private ButtonCtrl m_CloseButton;

	[SerializeField]
	private ButtonCtrl m_DropLocationButton;

	private Action m_CloseCallback;
	private Action<string> m_DropLocationCallback;
	private string m_ItemId;

	public void Init(Action a_CloseCallback, Action<string> a_DropLocationCallback)
	{
		m_CloseCallback = a_CloseCallback;
		m_DropLocationCallback = a_DropLocationCallback;
		if (m_CloseButton != null)
		{
			// The handlers are bound once; each click calls whatever callback is stored at that
			// moment.
			m_CloseButton.SetOnPointerClickCallback(OnClickClose);
		}
		if (m_DropLocationButton != null)
		{
			m_DropLocationButton.SetOnPointerClickCallback(OnClickDropLocation);
		}
	}

	public void Make(AccessoryVO a_AccessoryVO, Action a_CloseCallback)
	{
		m_CloseCallback = a_CloseCallback;
		// Accessories get no drop-location callback, so SetTexts hides that button.
		m_DropLocationCallback = null;
		m_ItemId = a_AccessoryVO.accessory_id;
		accessory_mast_VO mast = a_AccessoryVO.m_accessory_mast_VO;
		// A missing master row shows empty texts, and a null count hides the count text.
		SetTexts(mast != null ? mast.accessory_name : string.Empty, mast != null ? mast.accessory_desc : string.Empty, null);
	}

	public void Make(ItemVO a_ItemVO, bool a_IsShowCount, Action a_CloseCallback, Action<string> a_DropLocationCallback = null)
	{
		m_CloseCallback = a_CloseCallback;
		m_DropLocationCallback = a_DropLocationCallback;
		m_ItemId = a_ItemVO.item_id;
		item_mast_VO mast = a_ItemVO.m_item_mast_VO;
		SetTexts(mast != null ? mast.name : string.Empty, mast != null ? mast.description : string.Empty,
			a_IsShowCount ? a_ItemVO.cnt.ToString() : null);
	}

	private void SetTexts(string a_Name, string a_Description, string a_Count)
	{
		if (m_NameText != null) m_NameText.text = a_Name;
		if (m_DescriptionText != null) m_DescriptionText.text = a_Description;
		if (m_CountText != null)
		{
			// Null hides the count, while an empty string would show an empty label.
			m_CountText.gameObject.SetActive(a_Count != null);
			m_CountText.text = a_Count ?? string.Empty;
		}
		if (m_DropLocationButton != null)
		{
			// Reads the field that Make has just set, so the callbacks must be assigned before
			// SetTexts runs.
			m_DropLocationButton.gameObject.SetActive(m_DropLocationCallback != null);
		}
	}

	private void OnClickClose()
	{
		if (m_CloseCallback != null)
		{
			m_CloseCallback();
		}
	}

	private void OnClickDropLocation()
	{
		if (m_DropLocationCallback != null)
		{
			// Passes the item_id stored by the latest item Make.
			m_DropLocationCallback(m_ItemId);
		}
	}
}
