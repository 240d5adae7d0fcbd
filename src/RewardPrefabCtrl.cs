using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon of one reward. Characters use their icon; coins use the coin's icon; items and accessories the icon of
/// their id. m_CallbackLoadFinished runs when the sprite has loaded.
/// </summary>
public class RewardPrefabCtrl : MonoBehaviour
{
	[SerializeField]
	protected Image m_ItemImage;

	protected float m_IconSize;

	protected Action<Sprite> m_CallbackLoadFinished;

	private bool m_IsLoadCompleted;

	public bool IsLoadCompleted()
	{
		return m_IsLoadCompleted;
	}

	protected void LoadSpriteFromRewardType(RewardBase a_Reward)
	{
		LoadSpriteFromItemType(a_Reward.reward_type, a_Reward.m_RewardId);
	}

	protected void LoadSpriteFromItemType(string a_ItemType, string a_ItemId)
	{
		m_IsLoadCompleted = false;
		if (a_ItemType == OutGameConst.rewardtype_chara)
		{
			ResourceUtil.LoadCharaIconSprite(a_ItemId, OnLoadSprite, true);
		}
		else if (a_ItemType == OutGameConst.rewardtype_gold_coin || a_ItemType == OutGameConst.rewardtype_silver_coin
			|| a_ItemType == OutGameConst.rewardtype_copper_coin)
		{
			ResourceUtil.LoadItemIconSprite(a_ItemType, OnLoadSprite);
		}
		else
		{
			ResourceUtil.LoadItemIconSprite(a_ItemId, OnLoadSprite);
		}
	}

	private void OnLoadSprite(Sprite a_Sprite)
	{
		if (m_ItemImage != null && a_Sprite != null)
		{
			m_ItemImage.sprite = a_Sprite;
		}
		m_IsLoadCompleted = true;
		if (m_CallbackLoadFinished != null)
		{
			m_CallbackLoadFinished(a_Sprite);
		}
	}
}
