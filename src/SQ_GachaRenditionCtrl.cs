/*
 * Shows the spin result left in the static m_GachaResult. START creates one result entry per
 * reward, draw rewards first and then bonus ones, plus an icon for each character, coin or item
 * found in the item master. ICON_LOAD_LOOP waits for the item and coin icons to load, then the
 * icons fade in one at a time, each completed fade starting the next. The return button acts only
 * after the last fade; returning clears m_GachaResult and loads the gacha scene.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ演出画面コントローラ.
/// Shows the result SQ_GachaCtrl got from GachaSpin: one result icon a prize (the draw's, then the bonus), faded in one after
/// another; items and coins show their icon (GachaRenditionResultItemIconCtrl), a character its character icon. The return
/// button goes back to the gacha screen.
/// </summary>
public class SQ_GachaRenditionCtrl : MonoBehaviour
{
	/// <summary>処理モード</summary>
	public enum MODE
	{
		NONE,
		START,
		ICON_LOAD_LOOP,
		FADE_IN_LOOP,
		INPUT_WAIT_LOOP,
		RETURN_GACHA_INIT,
		RETURN_GACHA_LOOP,
		CLOSE,
	}

	/// <summary>ガチャを回した結果（SQ_GachaCtrl が渡す）</summary>
	public static GachaResultResponseVO m_GachaResult;

	/// <summary>処理モード</summary>
	[SerializeField] public MODE m_Mode;

	/// <summary>アイテム・通貨の結果アイコン（GachaRenditionResultIconViewCtrl と GachaRenditionResultItemIconCtrl を持つ）</summary>
	[SerializeField] private GameObject m_ResultItemIconPrefab;

	/// <summary>キャラの結果アイコン（GachaRenditionResultIconViewCtrl と GachaRenditionResultCharaIconCtrl を持つ）</summary>
	[SerializeField] private GameObject m_ResultCharaIconPrefab;

	/// <summary>結果アイコンの親</summary>
	[SerializeField] private Transform m_ResultIconParent;

	/// <summary>ガチャへ戻るボタン</summary>
	[SerializeField] private ButtonCtrl m_ReturnButton;

	/// <summary>
	/// One entry per reward, including rewards that get no icon.
	/// </summary>
	private List<GachaRenditionResultIconStruct> m_ResultIconStructs = new List<GachaRenditionResultIconStruct>();
	/// <summary>
	/// Only item and coin icons; these are the ones the load wait checks.
	/// </summary>
	private List<GachaRenditionResultItemIconCtrl> m_ItemIcons = new List<GachaRenditionResultItemIconCtrl>();
	/// <summary>
	/// Every created icon in creation order, which is also the fade order.
	/// </summary>
	private List<GachaRenditionResultIconViewCtrl> m_IconViews = new List<GachaRenditionResultIconViewCtrl>();
	/// <summary>
	/// Number of icons whose fade has completed.
	/// </summary>
	private int m_FadeInCount;

	public List<GachaRenditionResultIconStruct> resultIconStructs { get { return m_ResultIconStructs; } }

	void Awake()
	{
		ModeChange(MODE.NONE);
	}

	void Start()
	{
		ModeChange(MODE.START);
	}

	public void ModeChange(MODE mode)
	{
		m_Mode = mode;
		if (SA.m_SQManager != null) {
			SA.m_SQManager.SetCurrentSQMode(mode.ToString());
		}
	}

	void Update()
	{
		switch (m_Mode)
		{
			case MODE.START:
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnClickReturnButton);
				m_ReturnButton.SetOnPointerClickCallback(OnClickReturnButton);
				// With no result no icons are made; the fade loop then ends at once, because a
				// count of 0 already equals the empty view count.
				if (m_GachaResult != null) {
					m_GachaResult.gacha.ForEach(reward => AddResultIcon(reward, false));
					m_GachaResult.bonus.ForEach(reward => AddResultIcon(reward, true));
				}
				ModeChange(MODE.ICON_LOAD_LOOP);
				break;

			case MODE.ICON_LOAD_LOOP:
				// TrueForAll on an empty list is true, so a result with only characters passes at
				// once.
				if (!m_ItemIcons.TrueForAll(icon => icon.IsLoadCompleted)) {
					break;
				}
				// This lifts the cover that SQ_GachaCtrl opened before loading this scene.
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				m_FadeInCount = 0;
				FadeInNext();
				ModeChange(MODE.FADE_IN_LOOP);
				break;

			case MODE.FADE_IN_LOOP:
				if (m_FadeInCount < m_IconViews.Count) {
					break;
				}
				ModeChange(MODE.INPUT_WAIT_LOOP);
				break;

			case MODE.RETURN_GACHA_INIT:
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
				SA.m_ChangeViewLoadingCtrl.OpenRq(null);
				ModeChange(MODE.RETURN_GACHA_LOOP);
				break;

			case MODE.RETURN_GACHA_LOOP:
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
				m_GachaResult = null;
				SA.m_SQManager.LoadAsync(SQManager.SQ.GACHA, null);
				ModeChange(MODE.CLOSE);
				break;
		}
	}

	/// <summary>報酬一つの結果アイコンを作る</summary>
	private void AddResultIcon(RewardBase reward, bool isBonus)
	{
		if (reward.m_RewardType == RewardType.CHARA) {
			var chara = (CharaRewardVO)reward;
			// Precedence is NEW, then SOUL, then RANKUP; for example, a character both new and a
			// soul counts as NEW.
			var getType = chara.isNew ? GachaRenditionResultIconStruct.GetType.NEW
				: chara.isSoul ? GachaRenditionResultIconStruct.GetType.SOUL
				: chara.isLimitOver ? GachaRenditionResultIconStruct.GetType.RANKUP : GachaRenditionResultIconStruct.GetType.NONE;
			GameObject charaIcon = Instantiate(m_ResultCharaIconPrefab, m_ResultIconParent, false);
			m_IconViews.Add(charaIcon.GetComponent<GachaRenditionResultIconViewCtrl>());
			m_ResultIconStructs.Add(new GachaRenditionResultIconStruct(reward, getType, charaIcon.GetComponent<GachaRenditionResultCharaIconCtrl>()));
			return;
		}

		bool isNew = reward.m_IsNew;
		m_ResultIconStructs.Add(new GachaRenditionResultIconStruct(reward,
			isNew ? GachaRenditionResultIconStruct.GetType.NEW : GachaRenditionResultIconStruct.GetType.NONE));
		// Only ITEM rewards are looked up in the item master; coins are recognised by type alone.
		item_mast_VO itemMast = reward.m_RewardType == RewardType.ITEM ? item_mast_Proxy.GetItemMasterFromID(reward.m_RewardId) : null;
		bool isCoin = reward.m_RewardType == RewardType.GOLD_COIN || reward.m_RewardType == RewardType.SILVER_COIN || reward.m_RewardType == RewardType.COPPER_COIN;
		// Such a reward keeps its entry but gets no icon, so it is neither waited on nor faded.
		if (itemMast == null && !isCoin) {
			return;
		}
		GameObject itemIcon = Instantiate(m_ResultItemIconPrefab, m_ResultIconParent, false);
		var itemIconCtrl = itemIcon.GetComponent<GachaRenditionResultItemIconCtrl>();
		if (isCoin) {
			itemIconCtrl.Set(reward.m_RewardId, reward.m_RewardCount, isBonus);
		} else {
			itemIconCtrl.Set(reward.m_RewardId, reward.m_RewardCount, itemMast, isNew, isBonus);
		}
		m_ItemIcons.Add(itemIconCtrl);
		m_IconViews.Add(itemIcon.GetComponent<GachaRenditionResultIconViewCtrl>());
	}

	/// <summary>次の結果アイコンをフェードインする（前のが出終わってから）</summary>
	private void FadeInNext()
	{
		if (m_FadeInCount >= m_IconViews.Count) {
			return;
		}
		// The count grows only when a fade completes, so FADE_IN_LOOP leaves only after the final
		// fade has finished.
		m_IconViews[m_FadeInCount].StartFadeIn(() => {
			m_FadeInCount++;
			FadeInNext();
		});
	}

	private void OnClickReturnButton()
	{
		if (m_Mode != MODE.INPUT_WAIT_LOOP) {
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
		ModeChange(MODE.RETURN_GACHA_INIT);
	}
}
