/*
 * Drives a party panel's open and close animation and its pager. Awake fetches the Animator and
 * sets up the pager for OutGameConst.MAX_PARTY_COUNT pages, starting at index 0. OpenRq and
 * CloseRq only set flags. Update fires the Open or Close trigger once the animator is out of any
 * transition and resting in CloseLoop or OpenLoop respectively.
 */
using UnityEngine;

public class PartySetCtrl : MonoBehaviour
{
	// Serializefield
	[SerializeField]
	private Pager m_Pager;
	[SerializeField]
	public ButtonCtrl m_ArrowLeft;
	[SerializeField]
	public ButtonCtrl m_ArrowRight;

	// Private	
	private Animator m_Animator;
	private bool m_OpenRq;
	private bool m_CloseRq;

	// Override
	private void Awake()
	{
		m_Animator = GetComponent<Animator>() as Animator;

		// Pager初期化
		m_Pager.Reset();
		m_Pager.Init(OutGameConst.MAX_PARTY_COUNT, 0);
	}

	private void Update()
	{
		if (m_OpenRq && IsClose())
		{
			Open();
			m_OpenRq = false;
		}

		if (m_CloseRq && IsOpen())
		{
			Close();
			m_CloseRq = false;
		}
	}

	// Public
	public void OpenRq() { m_OpenRq = true; m_CloseRq = false; }
	public bool IsOpen()
	{
		if (m_Animator.IsInTransition(0))
			return false;

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("OpenLoop"))
			return true;

		return false;
	}
	public void Open()
	{
		m_Animator.SetTrigger("Open");
	}
	/// <summary>
	/// Each request clears the other flag, so only the latest request is acted on.
	/// </summary>
	public void CloseRq() { m_OpenRq = false; m_CloseRq = true; }
	public bool IsClose()
	{
		if (m_Animator.IsInTransition(0))
			return false;

		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("CloseLoop"))
			return true;

		return false;
	}
	public void Close()
	{
		m_Animator.SetTrigger("Close");
	}
	public void SetIndex(int a_Index)
	{
		m_Pager.SetPageDisplayFromIndex(a_Index);
	}
}
