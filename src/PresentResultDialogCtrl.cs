/*
 * Shows the result of receiving presents. Init picks one of two layouts. For a single reward, it
 * sets up a pooled icon and a message built from the reward's type. For any other count, it shows
 * the total and adds a note when a receive-all hit PresentBoxProxy.RECEIVE_ALL_MAX_NUM. OpenRq and
 * CloseRq fire Animator triggers and push and pop an Android back-key callback as a pair, while
 * IsOpen and IsClose poll for the settled loop states. The pooled icon is kept across Init calls
 * and returned to the pool when the dialog is destroyed.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PresentResultDialogCtrl : BaseDialogCtrl
{
	[SerializeField]
	private Animator m_Animator;
	[SerializeField]
	private Transform m_IconParentTransform;

	[SerializeField]
	private Text m_TextMessage;
	[SerializeField]
	private Text m_TextMessageForAll;
	[SerializeField]
	private ButtonCtrl m_ButtonOk;

	[SerializeField]
	private GameObject m_GetOneParent;
	[SerializeField]
	private GameObject m_GetAllParent;

	[SerializeField]
	private Text m_CloseButtonCaption;

	private cItemIconController m_ItemIconController;

	/// <summary>
	/// Set in Init and used by the back-key callback pushed in OpenRq, so Init must run before
	/// OpenRq.
	/// </summary>
	private SQ_PresentBoxCtrl m_SQ_PresentBoxCtrl;

	protected override void Awake()
	{
		base.Awake();

		m_CloseButtonCaption.text = text_mast_Proxy.Get_string("TEXT_CLOSE");
	}

	private void OnDestroy()
	{
		if (m_ItemIconController != null)
		{
			SA.m_ItemIconPoolCtrl.Return(m_ItemIconController);
			m_ItemIconController = null;
		}
	}

	public void Init(SQ_PresentBoxCtrl sq_PresentBoxCtrl, List<RewardBase> items, bool isReceiveAll, System.Action callbackButton)
	{
		m_SQ_PresentBoxCtrl = sq_PresentBoxCtrl;

		// Requested once and reused by later Init calls; the multi-reward layout only hides it.
		if (m_ItemIconController == null)
		{
			m_ItemIconController = SA.m_ItemIconPoolCtrl.Request(m_IconParentTransform);
		}

		// Any count other than one, including zero, takes the multi-reward branch.
		if (items.Count == 1)
		{
			// １件受取った時のみ表示させる。
			m_GetOneParent.SetActive(true);
			m_GetAllParent.SetActive(false);

			SetupIcon(items[0].reward_type, items[0].m_RewardId);

			m_ItemIconController.gameObject.SetActive(true);

			string item_reward_text_id = items[0].m_RewardTitle;
			// Reward types the switch does not handle use this format unchanged, filled with the
			// reward title.
			string text_mast_id = "PRESENT_BOX_SINGLE_GET_MESSAGE_FORMAT";

			switch (items[0].m_RewardType)
			{
				case RewardType.GOLD_COIN:
					// Currency rewards replace the title with the currency name followed by the
					// count formatted in its unit text.
					item_reward_text_id = text_mast_Proxy.Get_string("CURRENCY_GOLD_NAME") + string.Format(text_mast_Proxy.Get_string("CURRENCY_GOLD_UNIT"), items[0].m_RewardCount);
					break;
				case RewardType.SILVER_COIN:
					item_reward_text_id = text_mast_Proxy.Get_string("CURRENCY_SILVER_NAME") + string.Format(text_mast_Proxy.Get_string("CURRENCY_SILVER_UNIT"), items[0].m_RewardCount);
					break;
				case RewardType.COPPER_COIN:
					item_reward_text_id = text_mast_Proxy.Get_string("CURRENCY_COPPER_NAME") + string.Format(text_mast_Proxy.Get_string("CURRENCY_COPPER_UNIT"), items[0].m_RewardCount);
					break;
				case RewardType.ACCESSORY:
					{
						// The accessory count is always formatted as 1, not from m_RewardCount.
						string count = string.Format(text_mast_Proxy.Get_string("ITEM_TITLE_COUNT"), 1);
						item_reward_text_id += string.Format(" {0}", count);
						break;
					}
				case RewardType.CHARA:
					// キャラクターだけ例外
					CharaRewardVO charaNode = items[0] as CharaRewardVO;

					// A limit-over character takes the rank-up text even when it is also a soul.
					if (charaNode.isLimitOver)
					{
						text_mast_id = "PRESENT_BOX_CHARA_RANK_UP_TEXT";
					}else if (charaNode.isSoul)
					{
						text_mast_id = "PRESENT_BOX_GET_SOUL";
					}

					break;
			}

			m_TextMessage.text = string.Format(text_mast_Proxy.Get_string(text_mast_id), item_reward_text_id);
		}
		else
		{
			// エラーを除く、全プレゼント受取時に表示させる。
			m_GetOneParent.SetActive(false);
			m_GetAllParent.SetActive(true);

			m_ItemIconController.gameObject.SetActive(false);

			StringBuilder sb = new StringBuilder();

			sb.AppendFormat(text_mast_Proxy.Get_string("PRESENT_BOX_MULTY_GET_MESSAGE_FORMAT"), items.Count);

			// The note appears only when the count equals the maximum exactly.
			if (isReceiveAll && items.Count == PresentBoxProxy.RECEIVE_ALL_MAX_NUM)
			{
				sb.Append("\n\n");
				sb.AppendFormat(text_mast_Proxy.Get_string("PRESENT_BOX_RECEIVE_ALL"), PresentBoxProxy.RECEIVE_ALL_MAX_NUM);
			}

			m_TextMessageForAll.text = sb.ToString();
		}

		m_ButtonOk.SetOnPointerClickCallback(callbackButton);
	}

	/// <summary>
	/// アイコンをセットアップします。
	/// </summary>
	private void SetupIcon(string rewardtype, string rewardid)
	{
		// Hidden until Initialize's load callback shows it again.
		m_ItemIconController.SwitchItemIconActive(false);

		// Same mapping as the list row's Init: coins use their type as id, and item icon types
		// that match no check keep the default 3.
		int icontype = 3;

		uint rarity = 10u;
		uint element = 0u;
		CharacterType type = CharacterType.UNDEFINED;

		if (rewardtype == OutGameConst.gold_coin ||
			rewardtype == OutGameConst.silver_coin ||
			rewardtype == OutGameConst.copper_coin)
		{
			icontype = 8;
			rewardid = rewardtype;
		}
		else if (rewardtype == OutGameConst.rewardtype_chara)
		{
			chara_mast_VO attri_chara = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(rewardid);

			icontype = 0;
			rarity = attri_chara.rarity;
			element = attri_chara.element_type;
			type = chara_sort_mast_Proxy.GetMainTypeFromCharaType(attri_chara.chara_type);
		}
		else if (rewardtype == OutGameConst.rewardtype_accessory)
		{
			accessory_mast_VO attri_acc = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(rewardid);

			if (attri_acc.accessory_type == "skl")
			{
				icontype = 1;
			}
			else
			{
				icontype = 2;
				type = (CharacterType)attri_acc.chara_type_group;
			}

			rarity = attri_acc.rarity;
			element = (uint)attri_acc.element_type;
		}
		else if (rewardtype == OutGameConst.rewardtype_item)
		{
			item_mast_VO attri_item = item_mast_Proxy.GetItemMasterFromID(rewardid);

			if (attri_item.icon_type == OutGameConst.item_icon_costume)
			{
				icontype = 5;
			}
			else if (attri_item.icon_type == OutGameConst.item_icon_bg)
			{
				icontype = 6;
			}
			else if (attri_item.icon_type == OutGameConst.item_icon_gift)
			{
				icontype = 4;
			}
			else if (attri_item.icon_type == OutGameConst.item_icon_consume)
			{
				icontype = 7;
			}

			rarity = attri_item.rarity;
		}

		m_ItemIconController.Initialize(icontype, rewardid, delegate
		{
			m_ItemIconController.SwitchItemIconActive(true);
		}, (RarityType)rarity, (Element)element, type, CharacterStatusType.None);
	}

	public void OpenRq()
	{
		m_Animator.SetTrigger("Open");
		SA.m_SoundManagerCtrl.PlayCommonSE(5);

		// The back key closes the dialog and clears isOpenDialog on the present box controller.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(delegate
		{
			CloseRq();
			m_SQ_PresentBoxCtrl.isOpenDialog = false;
		});
	}

	public bool IsOpen()
	{
		// False while the animator is still in a transition, even one heading to OpenLoop.
		if (m_Animator.IsInTransition(0))
		{
			return false;
		}

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
		{
			return true;
		}

		return false;
	}

	public void CloseRq()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE(6);
		m_Animator.SetTrigger("Close");
		// Pops the callback pushed in OpenRq, so each CloseRq should pair with one OpenRq to keep
		// the back-key stack aligned.
		SA.m_AndroidBackKeyCtrl.PopBackKeyCallback();
	}

	public bool IsClose()
	{
		if (m_Animator.IsInTransition(0))
		{
			return false;
		}

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
		{
			return true;
		}

		return false;
	}
}
