/*
 * Shows a reward icon. It sets the icon size, has the RewardPrefabCtrl base load the sprite, and
 * swaps a loading indicator for the image when the base calls the load-finished callback.
 */
using UnityEngine;
using JalbeBex;

public class QuestRewardPrefabCtrl : RewardPrefabCtrl
{
	[SerializeField]
	private RectTransform m_BackGroundImage;

	[SerializeField]
	private GameObject m_LoadingUI;

	[SerializeField]
	private float m_Item_ImageSize = 40f;

	/// <summary>
	/// A null reward hides the whole object. Otherwise the image stays hidden behind the loading UI
	/// until OnFinishLoaded runs, and the size comes from the serialized m_Item_ImageSize (40 by
	/// default).
	/// </summary>
	public virtual void Init(RewardBase a_BaseReward)
	{
		if (a_BaseReward == null)
		{
			base.gameObject.SetActive(value: false);
			return;
		}
		if (!base.gameObject.activeInHierarchy)
		{
			base.gameObject.SetActive(value: true);
		}
		m_ItemImage.gameObject.SetActive(value: false);
		m_LoadingUI.SetActive(value: true);
		m_IconSize = m_Item_ImageSize;
		m_CallbackLoadFinished = OnFinishLoaded;
		m_ItemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(m_Item_ImageSize, m_Item_ImageSize);
		LoadSpriteFromRewardType(a_BaseReward);
	}

	/// <summary>
	/// This overload only sets the size (85 by default) and starts the load by type and id. It
	/// neither activates the object nor shows the loading UI, though OnFinishLoaded still hides
	/// that UI afterwards.
	/// </summary>
	public void Init(string a_ItemType, string a_ItemId, float Item_ImageSize = 85f)
	{
		m_CallbackLoadFinished = OnFinishLoaded;
		m_IconSize = Item_ImageSize;
		m_ItemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(Item_ImageSize, Item_ImageSize);
		LoadSpriteFromItemType(a_ItemType, a_ItemId);
	}

	public void SetBackGroundSize(float iSize)
	{
		if (m_BackGroundImage != null)
		{
			m_BackGroundImage.sizeDelta = new Vector2(iSize, iSize);
		}
	}

	public float GetItemImageSize()
	{
		return m_IconSize;
	}

	/// <summary>
	/// The sprite argument is not read; this only switches which object is visible.
	/// </summary>
	private void OnFinishLoaded(Sprite sprite)
	{
		m_LoadingUI.SetActive(value: false);
		m_ItemImage.gameObject.SetActive(value: true);
	}
}
