/*
 * A dialog that shows owned gold and the in-app purchase list in an InfiniteScroll, binding
 * ShopIapContentCtrl rows and remembering the clicked item id. The first Init builds the scroll;
 * later calls only refresh it. Opening and closing are driven by the animator triggers "Open" and
 * "Close". IsOpen and IsClose return true only once the base layer rests in "OpenLoop" or
 * "CloseLoop" with no transition running. While the dialog is not open, Update pins the scroll
 * content to the top. OpenRq pushes a back-key handler and CloseRq pops one, so the two are
 * expected to be called in pairs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ShopIapListDialogCtrl : BaseDialogCtrl, IInfiniteScrollSetup
{
	[SerializeField]
	private InfiniteScroll		m_InfiniteScroll;

	[SerializeField]
	private ScrollRect			m_ScrollRect;

	[SerializeField]
	private Animator			m_Animator;

	[SerializeField]
	private Text				m_TextOwnGoldValue;

	[SerializeField]
	private ButtonCtrl			m_ButtonClose;

	[SerializeField]
	private ButtonCtrl			m_ButtonCommercialLaw;
	[SerializeField]
	private ButtonCtrl			m_ButtonSettlementFund;

	//-----
	private System.Action		m_CallbackClose;

	private System.Action		m_CallbackIapContent;


	/// <summary>
	/// Set on the first successful Init so later Inits call UpdateList instead of InitForLimited.
	/// </summary>
	private bool				m_IsCreateList = false;

	private int					m_PurchaseIapId;

	private bool				m_IsPlaySe;

	private void Update()
	{
		//開いていない間はスクロール位置を上部固定にする
		if (false == IsOpen())
		{
			// Inertia is stopped first; otherwise the scroll would move the content again after
			// the position is reset.
			m_ScrollRect.StopMovement();

			Vector2 pos = m_ScrollRect.content.anchoredPosition;
			pos.y = 0.0f;
			m_ScrollRect.content.anchoredPosition = pos;
		}
	}

	public void Init
	(
		System.Action callbackIapContent,
		System.Action callbackClose,
		System.Action callbackCommercial,
		System.Action callackSettlement
	)
	{
		// Sound is switched back on at every Init, so SetPlaySe(false) must be called after Init
		// to open or close silently.
		m_IsPlaySe = true;
		m_TextOwnGoldValue.text = SVO.user_data.gold_coin.ToStringNumberDigit(6);

		m_CallbackIapContent = callbackIapContent;
		m_CallbackClose = callbackClose;
		m_ButtonClose.SetOnPointerClickCallback(OnClickCloseButton);
		m_ButtonCommercialLaw.SetOnPointerClickCallback(callbackCommercial);
		m_ButtonSettlementFund.SetOnPointerClickCallback(callackSettlement);

		// With no list data, the method returns after wiring the buttons. It then skips the scroll
		// setup, the movement stop, the button hiding and the translation pass.
		if (SVO.shop_iap_list == null)
			return;

		if (SVO.shop_iap_list.List == null)
			return;

		if (m_IsCreateList)
		{
			m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, SVO.shop_iap_list.List.Count);
		}
		else
		{
			m_InfiniteScroll.InitForLimited(this, m_ScrollRect, SVO.shop_iap_list.List.Count);
			m_IsCreateList = true;
		}

		//スクロール慣性を止める
		m_ScrollRect.StopMovement();

		// 表示条件リセット
		m_ButtonCommercialLaw.gameObject.SetActive(false);
		m_ButtonSettlementFund.gameObject.SetActive(false);


		// Runs after the list is built or refreshed, over this dialog's whole object tree.
		JalbeBex.ScenarioTranslator.Me.TranslateGameObject(gameObject);
	}

	public void UpdateGold()
	{
		m_TextOwnGoldValue.text = SVO.user_data.gold_coin.ToStringNumberDigit(6);
	}

	public void UpdateList()
	{
		m_InfiniteScroll.UpdateList(this, m_ScrollRect.content, SVO.shop_iap_list.List.Count);
	}

	public void OnPostSetupItems()
	{
		m_InfiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
	}

	public void OnUpdateItem(int itemIndex, GameObject obj)
	{
		// Pooled objects beyond the data range are hidden; valid ones are shown and rebound to
		// their entry.
		if (itemIndex < 0 || itemIndex >= SVO.shop_iap_list.List.Count)
		{
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);
			ShopIapContentCtrl shopIapContentCtrl = obj.GetComponent<ShopIapContentCtrl>();
			shopIapContentCtrl.Init(SVO.shop_iap_list.List[itemIndex], (iapId) =>
			{
				m_PurchaseIapId = iapId;
				if (null != m_CallbackIapContent)
					m_CallbackIapContent();
			});
		}
	}

	public int GetSelectedIapId()
	{
		return m_PurchaseIapId;
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void SetPlaySe(bool isPlaySe)
	{
		m_IsPlaySe = isPlaySe;
	}

	public void OpenRq()
	{
		m_Animator.SetTrigger("Open");
		if(m_IsPlaySe)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(5);
		}
		// Outside an additive scene, earlier back-key handlers are cleared so the back key only
		// closes this dialog.
		if (false == SVO.m_IsSceneAdditive)
			SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnClickCloseButton);
	}

	public bool IsOpen()
	{
		// During a transition, both IsOpen and IsClose report false.
		if (m_Animator.IsInTransition(0))
			return false;

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
			return true;

		return false;
	}

	public void CloseRq()
	{
		if(m_IsPlaySe)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(6);
		}
		SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
		m_Animator.SetTrigger("Close");
	}

	public bool IsClose()
	{
		if (m_Animator.IsInTransition(0))
			return false;

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
			return true;

		return false;
	}


	private void OnClickCloseButton()
	{
		if (null == m_CallbackClose)
			return;

		// The close sound plays only after the callback runs, and not at all when no callback is
		// set.
		m_CallbackClose();

		SA.m_SoundManagerCtrl.PlayCommonSE(1);
	}

}
