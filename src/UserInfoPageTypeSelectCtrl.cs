/*
 * Drives a panel of user-info buttons and opens or closes it through an Animator. Which buttons
 * are visible depends on whether the shown user is the viewer and whether that user is followed.
 * Open and close requests are latched as flags and carried out in Update only once the Animator
 * rests in the opposite loop state.
 */
using UnityEngine;

public class UserInfoPageTypeSelectCtrl : MonoBehaviour
{
	[SerializeField] public ButtonCtrl m_RecordButton = null;
	[SerializeField] public ButtonCtrl m_AcheivementButton = null;
	[SerializeField] public ButtonCtrl m_FollowButton = null;
	[SerializeField] public ButtonCtrl m_UnfollowButton = null;
	[SerializeField] public ButtonCtrl m_MessageBoardButton = null;

	#region 開閉
	private Animator m_Animator = null;
	private bool m_OpenRq = false;
	private bool m_CloseRq = false;
	#endregion

	private bool m_IsFollow = false;

	private bool m_IsMySelf = true;

	private void Awake()
	{
		// IsOpen, IsClose, Open and Close all rely on this cached Animator, which must sit on the
		// same GameObject.
		m_Animator = this.GetComponent<Animator>();
	}

	#region 切り替え

	/// <summary>
	/// 作成する
	/// </summary>
	/// <param name="a_IsMyself">自分のか</param>
	/// <param name="a_IsFollow">フォローしているか</param>
	public void Make( bool a_IsMyself, bool a_IsFollow)
	{
		// For the viewer, follow and unfollow are hidden. For other users, record and achievement
		// are hidden, and SetFollow shows exactly one of follow or unfollow. In both cases the
		// follow and unfollow ButtonCtrl components are then turned off, which can leave a visible
		// button with its component disabled.
		m_IsMySelf = a_IsMyself;

		// 自分
		if (m_IsMySelf)
		{
			m_FollowButton.gameObject.SetActive(false);
			m_UnfollowButton.gameObject.SetActive(false);
		}
		else
		{
			m_RecordButton.gameObject.SetActive(false);
			m_AcheivementButton.gameObject.SetActive(false);

			SetFollow( a_IsFollow);
		}

		// ボタン無効化
		m_FollowButton.enabled = false;
		m_UnfollowButton.enabled = false;
	}
	#endregion

	#region アニメーション
	// アニメーション中かの判断
	private void Update()
	{
		// 開き要求
		if (m_OpenRq && IsClose())
		{
			// This is reached only once the Animator is out of transition and in CloseLoop. Until
			// then the request stays pending across frames, and an OpenRq made while the panel is
			// already open waits until it has closed.
			Open();
			m_OpenRq = false;
		}

		if (m_CloseRq && IsOpen())
		{
			Close();
			m_CloseRq = false;
		}
	}

	/// <summary>
	/// 開く要求
	/// </summary>
	public void OpenRq()
	{
		// Setting one request clears the other, so the most recent call wins.
		m_OpenRq = true;
		m_CloseRq = false;
	}

	public bool IsOpen()
	{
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

	public void Open()
	{
		m_Animator.SetTrigger("Open");
	}

	/// <summary>
	/// 閉じる要求
	/// </summary>
	public void CloseRq()
	{
		m_OpenRq = false;
		m_CloseRq = true;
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

	public void Close()
	{
		m_Animator.SetTrigger("Close");
	}
	#endregion

	/// <summary>
	/// フォローのセット
	/// </summary>
	/// <param name="a_IsFollow">フォローしているか</param>
	public void SetFollow( bool a_IsFollow)
	{
		m_IsFollow = a_IsFollow;

		if (m_IsFollow)
		{
			m_FollowButton.gameObject.SetActive(false);
			m_UnfollowButton.gameObject.SetActive(true);
		}
		else
		{
			m_FollowButton.gameObject.SetActive(true);
			m_UnfollowButton.gameObject.SetActive(false);
		}

	}
}
