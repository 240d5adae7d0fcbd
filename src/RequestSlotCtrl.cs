/*
 * Shows one request slot from a RequestSlotVO. Init stores the index and wires the buttons, and
 * UpdateView picks which of the locked, free or busy roots is shown. Update refreshes the time
 * left every frame while the request runs. The click handlers read the callback fields only when
 * clicked, so the Set…Callback methods work whether they are called before or after Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One slot of the request list. A locked slot shows the rank that releases it, a free slot reports its index
/// when tapped, a busy slot shows its request type, character and the time left, reports its index when
/// tapped, and its abort and time-reduction buttons report the request number.
/// </summary>
public class RequestSlotCtrl : MonoBehaviour
{
	[SerializeField] private GameObject m_LockedRoot;
	[SerializeField] private GameObject m_FreeRoot;
	[SerializeField] private GameObject m_BusyRoot;
	[SerializeField] private Text m_ReleaseRankText;
	[SerializeField] private Text m_RemainTimeText;
	[SerializeField] private RawImage m_TypeImage;
	[SerializeField] private ButtonCtrl m_SlotButton;
	[SerializeField] private ButtonCtrl m_AbortButton;
	[SerializeField] private ButtonCtrl m_TimeReductionButton;

	/// <summary>
	/// Passed to the free and busy slot click callbacks.
	/// </summary>
	private int m_Index;
	private RequestSlotVO m_RequestSlotVO;
	private SkeletonAnimation m_SpineAnim;
	private Action<int> m_FreeSlotClickCallback;
	private Action<int> m_BusySlotClickCallback;
	private Action<long> m_AbortButtonClickCallback;
	private Action<long> m_TimeReductionButtonClickCallback;

	/// <summary>
	/// Looked up with GetComponent on every access.
	/// </summary>
	public SlideContentCtrl slideCtrl { get { return GetComponent<SlideContentCtrl>(); } }

	public void Init(int a_Index, RequestSlotVO a_RequestSlotVO, Texture2D a_TypeImage = null, SkeletonAnimation a_SpineAnim = null)
	{
		m_Index = a_Index;
		if (m_SlotButton != null) m_SlotButton.SetOnPointerClickCallback(OnClickSlot);
		if (m_AbortButton != null) m_AbortButton.SetOnPointerClickCallback(() => CallWithRequestNo(m_AbortButtonClickCallback));
		if (m_TimeReductionButton != null) m_TimeReductionButton.SetOnPointerClickCallback(() => CallWithRequestNo(m_TimeReductionButtonClickCallback));
		UpdateView(a_RequestSlotVO, a_TypeImage, a_SpineAnim);
	}

	public void UpdateView(RequestSlotVO a_RequestSlotVO, Texture2D a_TypeImage = null, SkeletonAnimation a_SpineAnim = null)
	{
		m_RequestSlotVO = a_RequestSlotVO;
		m_SpineAnim = a_SpineAnim;
		// Any status other than unreleased or empty shows the busy root.
		bool locked = a_RequestSlotVO.status == RequestSlotVO.STATUS_UNRELEASED;
		bool free = a_RequestSlotVO.status == RequestSlotVO.STATUS_EMPTY;
		if (m_LockedRoot != null) m_LockedRoot.SetActive(locked);
		if (m_FreeRoot != null) m_FreeRoot.SetActive(free);
		if (m_BusyRoot != null) m_BusyRoot.SetActive(!locked && !free);
		// The release rank text is set whatever the status.
		if (m_ReleaseRankText != null) m_ReleaseRankText.text = a_RequestSlotVO.release_rank.ToString();
		// A null image leaves the previous texture in place.
		if (m_TypeImage != null && a_TypeImage != null) m_TypeImage.texture = a_TypeImage;
		UpdateRemainTime();
	}

	/// <summary>
	/// True once the busy slot's character is loaded (free and locked slots have none to wait for).
	/// </summary>
	public bool IsLoadCompleted()
	{
		if (m_RequestSlotVO == null)
		{
			return false;
		}
		if (m_RequestSlotVO.status == RequestSlotVO.STATUS_UNRELEASED || m_RequestSlotVO.status == RequestSlotVO.STATUS_EMPTY)
		{
			return true;
		}
		// A busy slot counts as loaded once UpdateView has been handed a spine animation.
		return m_SpineAnim != null;
	}

	public void SetFreeSlotClickCallback(Action<int> a_Callback) { m_FreeSlotClickCallback = a_Callback; }
	public void SetBusySlotClickCallback(Action<int> a_Callback) { m_BusySlotClickCallback = a_Callback; }
	public void SetAbortButtonClickCallback(Action<long> a_Callback) { m_AbortButtonClickCallback = a_Callback; }
	public void SetTimeRedctionButtonClickCallback(Action<long> a_Callback) { m_TimeReductionButtonClickCallback = a_Callback; }

	private void Update()
	{
		UpdateRemainTime();
	}

	private void UpdateRemainTime()
	{
		// Only a running request updates the text; for other statuses it keeps what it last
		// showed.
		if (m_RemainTimeText == null || m_RequestSlotVO == null || m_RequestSlotVO.status != RequestSlotVO.STATUS_REQUESTING)
		{
			return;
		}
		TimeSpan remain = TimeUtil.GetRemainTimeFromServerTime(m_RequestSlotVO.to_time);
		// Time already past to_time is clamped to 0 seconds.
		m_RemainTimeText.text = TimeUtil.ConvertSecondToTimeString(Math.Max(0, (int)remain.TotalSeconds));
	}

	private void OnClickSlot()
	{
		if (m_RequestSlotVO == null)
		{
			return;
		}
		// Empty slots go to the free callback, unreleased ones to none, and every other status to
		// the busy callback.
		Action<int> callback = m_RequestSlotVO.status == RequestSlotVO.STATUS_EMPTY ? m_FreeSlotClickCallback
			: m_RequestSlotVO.status == RequestSlotVO.STATUS_UNRELEASED ? null : m_BusySlotClickCallback;
		if (callback != null)
		{
			callback(m_Index);
		}
	}

	private void CallWithRequestNo(Action<long> a_Callback)
	{
		// Nothing is sent without a callback or slot data.
		if (a_Callback != null && m_RequestSlotVO != null)
		{
			a_Callback(m_RequestSlotVO.request_no);
		}
	}
}
