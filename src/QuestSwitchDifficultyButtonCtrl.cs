/*
 * Controls the quest difficulty toggle. It labels the button from the text table, forwards clicks
 * to a caller-supplied callback, and shows the easy or hard state by swapping the label sprite and
 * greying the inactive point image. It also exposes a configured height and small helpers so its
 * owner can show it and place it in a layout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class QuestSwitchDifficultyButtonCtrl : MonoBehaviour
{
	[SerializeField]
	private Sprite m_SpriteDifficultyEasyText;

	[SerializeField]
	private Sprite m_SpriteDifficultyHardText;

	[SerializeField]
	private Image m_ImageDifficultyText;

	[SerializeField]
	private Image m_ImageDifficultyEasyPoint;

	[SerializeField]
	private Image m_ImageDifficultyHardPoint;

	[SerializeField]
	private float m_SwitchDifficultyUIHeight;

	[SerializeField]
	private ButtonCtrl m_SwitchDifficultyButton;

	/// <summary>
	/// Drops the sprite references and passes the three Image fields by reference to
	/// MemUtil.SafeDestroyImage.
	/// </summary>
	private void OnDestroy()
	{
		if (m_SpriteDifficultyEasyText != null)
		{
			m_SpriteDifficultyEasyText = null;
		}
		if (m_SpriteDifficultyHardText != null)
		{
			m_SpriteDifficultyHardText = null;
		}
		MemUtil.SafeDestroyImage(ref m_ImageDifficultyText);
		MemUtil.SafeDestroyImage(ref m_ImageDifficultyEasyPoint);
		MemUtil.SafeDestroyImage(ref m_ImageDifficultyHardPoint);
	}

	public void Init()
	{
		m_SwitchDifficultyButton.SetTitle(text_mast_Proxy.Get_string("QUEST_SWITCH_DIFFICULTY"));
	}

	public void SetDifficultyButtonCallback(Action callback)
	{
		m_SwitchDifficultyButton.SetOnPointerClickCallback(callback);
	}

	/// <summary>
	/// Only 1 (easy) and 3 (hard) change the display; any other value, such as 2, leaves the
	/// current state as it is.
	/// </summary>
	public void SwitchDifficultyButton(int difficulty)
	{
		if (difficulty == 3)
		{
			m_ImageDifficultyText.sprite = m_SpriteDifficultyHardText;
			m_ImageDifficultyEasyPoint.color = Color.gray;
			m_ImageDifficultyHardPoint.color = Color.white;
		}
		else if (difficulty == 1)
		{
			m_ImageDifficultyText.sprite = m_SpriteDifficultyEasyText;
			m_ImageDifficultyEasyPoint.color = Color.white;
			m_ImageDifficultyHardPoint.color = Color.gray;
		}
	}

	/// <summary>
	/// Returns the serialized value, not a size measured from the RectTransform.
	/// </summary>
	public float GetUIHeight()
	{
		return m_SwitchDifficultyUIHeight;
	}

	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	/// <summary>
	/// Transform.SetParent with one argument keeps the world position, so the local position is
	/// recalculated against the new parent.
	/// </summary>
	public void SetParent(Transform transform)
	{
		base.transform.SetParent(transform);
	}
}
