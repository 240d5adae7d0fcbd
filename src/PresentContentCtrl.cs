/*
 * Drives one row of a present list. Init fills in the title, text, date and a pooled item icon
 * from the reward master data, and the receive button passes the row's present id to the callback
 * given to Init. Clear blanks the row and swaps that callback for one that opens an error dialog.
 * Sliding in and out runs through Animator triggers, and the state is read back by name.
 * ReceiveAnimation fades the row and, for a single receive, shrinks its height beside a temporary
 * clone. m_IsNeedUpdate is cleared once the icon finishes loading and is set again whenever the
 * row slides out or plays a receive animation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PresentContentCtrl : MonoBehaviour
{
	[SerializeField]
	private CanvasGroup m_Canvas;
	[SerializeField]
	private Transform m_PoolIconParentTransform;

	/// <summary>
	/// Icon taken from SA.m_ItemIconPoolCtrl; it is kept across Init calls and only handed back in
	/// CoPressContent.
	/// </summary>
	private cItemIconController m_PoolIconCtrl;

	[SerializeField]
	private Text m_TitleText;
	[SerializeField]
	private Text m_ExplainText;
	[SerializeField]
	private ButtonCtrl m_ReceiveButton;

	[SerializeField][Header("未受取一覧の受取時間")]
	private GameObject m_ReceiveTextObject;
	[SerializeField][Header("受取履歴時間")]
	private GameObject m_ReceivedTextObject;

	[SerializeField]
	private Animator m_Animator;
	[SerializeField]
	private LayoutElement m_LayoutElement;

	[SerializeField]
	private Text m_DueDate;
	[SerializeField]
	private Text m_DueDateText;
	[SerializeField]
	private Text m_ReceiptDate;
	[SerializeField]
	private Text m_ReceiptDateText;

	private Action<long> m_callback;
	private long m_PresentId;
	private int m_Mode;

	/// <summary>
	/// Pending requests that Update turns into a coroutine once the animator reaches the opposite
	/// state.
	/// </summary>
	private bool m_SlideInRq;
	private bool m_SlideOutRq;

	/// <summary>
	/// False while a receive fade runs, and m_IsPress is true while the height collapse runs; both
	/// feed IsActive and are reset only by the wrapped finish callback in ReceiveAnimation.
	/// </summary>
	private bool m_IsFadeIn = true;
	private bool m_IsPress;

	/// <summary>
	/// Row height read from the LayoutElement in Init and Clear; CoPressContent restores it after
	/// collapsing and uses it to size the clone.
	/// </summary>
	private float m_DefaultHeight;

	/// <summary>
	/// Fade and collapse steps are the starting value divided by this, so each runs over about this
	/// many frames.
	/// </summary>
	private float m_AnimSpeed = 8;

	private bool m_IsNeedUpdate = true;

	public CanvasGroup canvas
	{
		get
		{
			return m_Canvas;
		}

		set
		{
			m_Canvas = value;
		}
	}

	public Animator animator
	{
		get { return m_Animator;}
		set { m_Animator = value;}
	}

	public long presentId
	{
		get { return m_PresentId;}
		set { m_PresentId = value;}
	}

	public bool isNeedUpdate
	{
		set { m_IsNeedUpdate = value;}
	}

	private void Update()
	{
		// A slide-in waits until the row reads as slid out, and the flag is cleared so only one
		// coroutine starts.
		if (m_SlideInRq && IsSlideOut())
		{
			StartCoroutine(SlideIn());
			m_SlideInRq = false;
		}

		if (m_SlideOutRq && IsSlideIn())
		{
			StartCoroutine(SlideOut());
			m_SlideOutRq = false;
		}
	}

	public void Clear()
	{
		SwitchItemIconActive(false);

		//連続でタップされた時に受けれるものが無くなる
		gameObject.name = string.Empty;
		presentId = -1;
		m_TitleText.text = string.Empty;
		m_ExplainText.text = string.Empty;

		// Callback for a cleared row: pressing receive shows a cannot-receive error whose close
		// button fades the 2D canvas out and closes the loading indicator and the dialog.
		m_callback = delegate (long a)
		{
			// プレゼント受取失敗
			SA.m_CommonDialogCtrl.OpenRq(
				DialogType.ERROR,
				text_mast_Proxy.Get_string("TEXT_ERROR"),
				text_mast_Proxy.Get_string("PRESENT_BOX_CAN_NOT_RECEIVE"),
				false,
				string.Empty,
				delegate { },
				true, text_mast_Proxy.Get_string("TEXT_CLOSE"),
				delegate
				{
					// OK
					SA.m_CommonCanvasCtrl.Fade2DOut();
					SA.m_APILoadingCtrl.CloseRq();
					SA.m_CommonDialogCtrl.CloseRq();
				},
				false, string.Empty, delegate { },
				false, true);
		};

		m_DefaultHeight = m_LayoutElement.minHeight;
	}

	public void Init(int mode, long presentid, string rewardtype, string rewardid, string title, string explain, long time, bool isHistory, Action<long> callback = null)
	{
		SwitchItemIconActive(false);

		gameObject.name = title;
		presentId = presentid;
		m_TitleText.text = title;
		m_ExplainText.text = explain;
		m_callback = callback;

		// The Unix time is shown as local month, day, hour and minute: the receipt time in
		// history, otherwise the due date.
		DateTime dtime = TimeUtil.ConvertUnixtimeToLocalDateTime(time);

		if (isHistory)
		{
			m_ReceiptDateText.text = text_mast_Proxy.Get_string("PRESENT_BOX_RECEIPT_DATE_TEXT");
			m_ReceiptDate.text = string.Format(text_mast_Proxy.Get_string("PRESENT_BOX_RECEIPT_DATE"), dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);
		}
		else
		{
			m_DueDateText.text = text_mast_Proxy.Get_string("PRESENT_BOX_DUE_DATE_TEXT");
			// A time of zero or less means no deadline and gets the no-due-date text; the history
			// branch formats even zero.
			if (time > 0)
			{
				m_DueDate.text = string.Format(text_mast_Proxy.Get_string("PRESENT_BOX_DUE_DATE"), dtime.Month, dtime.Day, dtime.Hour, dtime.Minute);	
			}
			else
			{
				m_DueDate.text = text_mast_Proxy.Get_string("PRESENT_BOX_NO_DUE_DATE");	
			}
		}

		m_DefaultHeight = m_LayoutElement.minHeight;

		m_Mode = mode;

		// Icon type starts at 3 and is replaced below per reward type; item icon types that match
		// none of the checks keep it.
		int icontype = 3;

		if (rewardtype == OutGameConst.gold_coin ||
			rewardtype == OutGameConst.silver_coin ||
			rewardtype == OutGameConst.copper_coin)
		{
			// The reward type itself becomes the id the coin icon is looked up by.
			rewardid = rewardtype;
			icontype = 8;
		}

		// Defaults kept by coins and unmatched items; only characters and accessories set element.
		uint rarity = 10u;
		uint element = 0u;
		CharacterType character = CharacterType.UNDEFINED;

		if (rewardtype == OutGameConst.rewardtype_chara)
		{
			var charaAttribute = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(rewardid);
			rarity = charaAttribute.rarity;
			element = charaAttribute.element_type;
			character = chara_sort_mast_Proxy.GetMainTypeFromCharaType(charaAttribute.chara_type);
			icontype = 0;
		}
		else if (rewardtype == OutGameConst.rewardtype_accessory)
		{
			var accessoryAttribute = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(rewardid);
			rarity = accessoryAttribute.rarity;
			element = accessoryAttribute.element_type;

			// Accessories of type "skl" carry no character type; all others take it from
			// chara_type_group.
			if (accessoryAttribute.accessory_type == "skl")
			{
				icontype = 1;
			}
			else
			{
				icontype = 2;
				character = (CharacterType)accessoryAttribute.chara_type_group;
			}
		}
		else if (rewardtype == OutGameConst.rewardtype_item)
		{
			var itemAttribute = item_mast_Proxy.GetItemMasterFromID(rewardid);
			rarity = itemAttribute.rarity;

			if (itemAttribute.icon_type == OutGameConst.item_icon_costume)
			{
				icontype = 5;
			}
			else if (itemAttribute.icon_type == OutGameConst.item_icon_bg)
			{
				icontype = 6;
			}
			else if (itemAttribute.icon_type == OutGameConst.item_icon_gift)
			{
				icontype = 4;
			}
			else if (itemAttribute.icon_type == OutGameConst.item_icon_consume)
			{
				icontype = 7;
			}
		}

		// SwitchItemIconActive above has usually taken an icon already, so this branch only
		// retries when that request returned null; either way the icon stays hidden until its load
		// callback shows it and clears m_IsNeedUpdate.
		if (m_PoolIconCtrl == null)
		{
			m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);

			if (m_PoolIconCtrl != null)
			{
				m_PoolIconCtrl.Initialize(icontype, rewardid, delegate
				{
					SwitchItemIconActive(true);
					m_IsNeedUpdate = false;
				}, (RarityType)rarity, (Element)element, character, CharacterStatusType.None);
			}
		}
		else
		{
			m_PoolIconCtrl.Initialize(icontype, rewardid, delegate
			{
				SwitchItemIconActive(true);
				m_IsNeedUpdate = false;
			}, (RarityType)rarity, (Element)element, character, CharacterStatusType.None);
		}

		if (m_Mode == 5)
		{
			m_ReceiveButton.gameObject.SetActive(false);
			m_ReceiveTextObject.SetActive(false);
			m_ReceivedTextObject.SetActive(true);
		}
		else
		{
			m_ReceiveButton.gameObject.SetActive(true);
			m_ReceiveTextObject.SetActive(true);
			m_ReceivedTextObject.SetActive(false);
			// Reset because the receive animations leave alpha at zero; mode 5 rows keep whatever
			// alpha they had.
			canvas.alpha = 1.0f;
			m_ReceiveButton.SetOnPointerClickCallback(OnReceiveButtonClickCallback);
		}
	}

	private void OnReceiveButtonClickCallback()
	{
		m_callback(presentId);
	}

	public bool IsNeedUpdate()
	{
		return m_IsNeedUpdate;
	}

	/// <summary>
	/// True only when no receive animation is running and the animator has settled in SlideIn or
	/// SlideInLoop.
	/// </summary>
	public bool IsActive()
	{
		if (!m_IsFadeIn || m_IsPress)
		{
			return false;
		}

		if (!IsSlideIn())
		{
			return false;
		}

		return true;
	}

	public bool IsSlideIn()
	{
		if (animator.IsInTransition(0))
		{
			return false;
		}

		AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);

		if (animState.IsName("SlideIn") || animState.IsName("SlideInLoop"))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns at once if already slid in; otherwise fires the trigger and polls every frame until
	/// SlideInLoop, then calls onFinish.
	/// </summary>
	public IEnumerator SlideIn(Action onFinish = null)
	{
		if (IsSlideIn())
		{
			yield break;
		}

		animator.SetTrigger("SlideIn");

		while (true)
		{
			AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);

			if (animState.IsName("SlideInLoop"))
			{
				if (onFinish != null)
				{
					onFinish();
				}

				yield break;
			}

			yield return null;
		}
	}

	public bool IsSlideOut()
	{
		// An inactive row counts as slid out without querying its animator.
		if (!gameObject.activeSelf)
		{
			return true;
		}

		if (animator.IsInTransition(0))
		{
			return false;
		}

		AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);

		if (animState.IsName("SlideOut") || animState.IsName("SlideOutLoop"))
		{
			return true;
		}

		return false;
	}

	public IEnumerator SlideOut(Action onFinish = null)
	{
		if (IsSlideOut())
		{
			yield break;
		}

		m_IsNeedUpdate = true;

		animator.SetTrigger("SlideOut");

		while (true)
		{
			AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);

			if (animState.IsName("SlideOutLoop"))
			{
				if (onFinish != null)
				{
					onFinish();
				}

				yield break;
			}

			yield return null;
		}
	}

	public void ReceiveAnimation(bool isAllReceive, Action onFinish = null)
	{
		SwitchItemIconActive(false);
		m_IsNeedUpdate = true;

		// With a null onFinish no wrapper is made, and the fade and press flags stay as the
		// coroutines set them.
		Action onFinishCallback = onFinish;
		if (onFinish != null)
		{
			onFinishCallback = delegate
			{
				m_IsFadeIn = true;
				m_IsPress = false;
				onFinish();
			};
		}

		// Receive-all only fades and jumps to SlideOutLoop; a single receive fades and then
		// collapses the row's height.
		if (isAllReceive)
		{
			StartCoroutine(CoAllFadeContent(onFinishCallback));
		}
		else
		{
			StartCoroutine(CoFadeContent(isAllReceive, delegate
			{
				StartCoroutine(CoPressContent(onFinishCallback));
			}));
		}
	}

	private IEnumerator CoAllFadeContent(Action onFinish = null)
	{
		m_IsFadeIn = false;

		// Step is the starting alpha over m_AnimSpeed: from 1 with speed 8, each frame subtracts
		// 0.125 and reaches 0 on the eighth frame. An alpha already at 0 ends the loop on the
		// first check.
		float fadeSpeed = canvas.alpha / m_AnimSpeed;

		while (true)
		{
			if (canvas.alpha <= 0.0f)
			{
				yield return new WaitForSeconds(0.05f);
				// Playing the loop state directly leaves the row slid out without running the
				// slide-out transition.
				animator.Play("SlideOutLoop");

				if (onFinish != null)
				{
					onFinish();
				}

				yield break;
			}

			float fadeValue = canvas.alpha - fadeSpeed;
			canvas.alpha = fadeValue;
			yield return null;
		}
	}

	private IEnumerator CoFadeContent(bool isAllReceive, Action onFinish = null)
	{
		m_IsFadeIn = false;

		float fadeSpeed = canvas.alpha / m_AnimSpeed;

		while (true)
		{
			if (canvas.alpha <= 0.0f)
			{
				yield return new WaitForSeconds(0.05f);

				if (isAllReceive)
				{
					canvas.alpha = 1.0f;
				}

				if (onFinish != null)
				{
					onFinish();
				}

				yield break;
			}

			float fadeValue = canvas.alpha - fadeSpeed;
			canvas.alpha = fadeValue;
			yield return null;
		}
	}

	private IEnumerator CoPressContent(Action onFinish = null)
	{
		m_IsPress = true;

		if (m_PoolIconCtrl != null)
		{
			SA.m_ItemIconPoolCtrl.Return(m_PoolIconCtrl);
			m_PoolIconCtrl = null;
		}

		// The clone goes last under the same parent, invisible and with zero min height, to take
		// up the space this row gives up.
		GameObject adjustTmpContent = GameObject.Instantiate(gameObject);
		adjustTmpContent.transform.SetParent(transform.parent);
		adjustTmpContent.transform.SetAsLastSibling();

		adjustTmpContent.GetComponentInChildren<CanvasGroup>().alpha = 0.0f;
		LayoutElement adjustTmpContentLayout = adjustTmpContent.GetComponentInChildren<LayoutElement>();
		adjustTmpContentLayout.minHeight = 0.0f;

		// Each frame this row loses one step and the clone gets the rest of m_DefaultHeight, so
		// their sum stays the same; with 120 and speed 8, after three frames the row is 75 and the
		// clone 45.
		float minHeightSpeed = m_LayoutElement.minHeight / m_AnimSpeed;

		while (true)
		{
			m_LayoutElement.minHeight = m_LayoutElement.minHeight - minHeightSpeed;
			adjustTmpContentLayout.minHeight = m_DefaultHeight - m_LayoutElement.minHeight;

			// onFinish runs before the height is restored and the clone destroyed, and the row
			// ends with zero alpha until Init sets it to one.
			if (m_LayoutElement.minHeight <= 0.0f)
			{
				if (onFinish != null)
				{
					onFinish();
				}

				//coの中でDestroyしてはいけない(されるとfinishが呼ばれない)
				m_LayoutElement.minHeight = m_DefaultHeight;
				GameObject.Destroy(adjustTmpContent);
				adjustTmpContent = null;

				canvas.alpha = 0.0f;

				yield break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Takes an icon from the pool under m_PoolIconParentTransform on first use; if the pool
	/// returns null the call does nothing.
	/// </summary>
	public void SwitchItemIconActive(bool active)
	{
		if (m_PoolIconCtrl == null)
		{
			m_PoolIconCtrl = SA.m_ItemIconPoolCtrl.Request(m_PoolIconParentTransform);
		}

		if (m_PoolIconCtrl != null)
		{
			m_PoolIconCtrl.SwitchItemIconActive(active);
		}
	}
}
