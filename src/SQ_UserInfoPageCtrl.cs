using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Controller of the user info screen, loaded on top of another screen. It shows SVO.m_TargetUserId's profile
/// (fetched with GetFriendData; the player's own when the id is the player's or unset) and battle record
/// (Record) in its dialog, with the record page behind the record button. On another player's profile the
/// follow, unfollow, block and unblock buttons send their call and update the buttons. CLOSE_INIT closes the
/// screen; the back callback tells the screen below whether a follow state changed.
/// </summary>
public class SQ_UserInfoPageCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,
		FRIEND_DATA_API_INIT,
		FRIEND_DATA_API_LOOP,
		RECORD_API_INIT,
		RECORD_API_LOOP,
		OPEN_INIT,
		INPUT_WAIT,
		FOLLOW_API_LOOP,
		CLOSE_INIT,
		CLOSE,
		ERROR,
	}

	public static SQ_UserInfoPageCtrl Instance { get; private set; }

	[SerializeField]
	private UserInfoPageDialog m_UserInfoPageDialog;

	private MODE m_Mode;
	private Action<bool> m_BackKeyCallback;
	private bool m_NeedRefresh;
	private bool m_IsMine;
	private BaseProxy m_FollowCall;
	private UserInfoPageDialog.FollowAction m_FollowAction;

	public MODE mode { get { return m_Mode; } }

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
	}

	private void Start()
	{
		m_IsMine = SVO.m_TargetUserId <= 0 || SVO.m_TargetUserId == SVO.user_data.user_id;
		// The page is left by the back key, and as a screen of its own (not loaded on top of another) by the header's return.
		SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnBack);
		if (gameObject.scene == SceneManager.GetActiveScene())
		{
			SA.m_HeaderCtrl.Init(true, true);
			SA.m_HeaderCtrl.SetCallbackReturnButton(OnBack);
		}
		m_UserInfoPageDialog.followButton.SetOnPointerClickCallback(() => FollowActionRq(UserInfoPageDialog.FollowAction.Follow));
		m_UserInfoPageDialog.unFollowButton.SetOnPointerClickCallback(() => FollowActionRq(UserInfoPageDialog.FollowAction.Unfollow));
		m_UserInfoPageDialog.blockButton.SetOnPointerClickCallback(() => FollowActionRq(UserInfoPageDialog.FollowAction.Block));
		m_UserInfoPageDialog.unBlockButton.SetOnPointerClickCallback(() => FollowActionRq(UserInfoPageDialog.FollowAction.Unblock));
		m_UserInfoPageDialog.RecordButton.SetOnPointerClickCallback(OnClickRecord);
		ModeChange(m_IsMine ? MODE.RECORD_API_INIT : MODE.FRIEND_DATA_API_INIT);
	}

	public void ModeChange(MODE a_Mode)
	{
		m_Mode = a_Mode;
	}

	/// <summary>
	/// The callback runs when the screen is left (OnBack); without one the page goes back to My Page.
	/// </summary>
	public void SetBackKeyCallback(Action<bool> a_Callback)
	{
		m_BackKeyCallback = a_Callback;
	}

	public void OnBack()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_CANCEL);
		if (m_BackKeyCallback != null)
		{
			m_BackKeyCallback(m_NeedRefresh);
		}
		else if (m_Mode == MODE.INPUT_WAIT)
		{
			ModeChange(MODE.NONE);
			SA.m_ChangeViewLoadingCtrl.OpenRq(() => SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE));
		}
	}

	private void OnClickRecord()
	{
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_OK);
		if (m_UserInfoPageDialog.IsUserInfo)
		{
			m_UserInfoPageDialog.InfoDetailUIOpenRq();
		}
		else
		{
			m_UserInfoPageDialog.InfoUIOpenRq();
		}
	}

	/// <summary>
	/// Follow, Unfollow, Block and Unblock go through FollowProxy with the other player's id.
	/// </summary>
	private void FollowActionRq(UserInfoPageDialog.FollowAction a_Action)
	{
		if (m_Mode != MODE.INPUT_WAIT)
		{
			return;
		}
		SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE_DECIDE);
		m_FollowAction = a_Action;
		long user_id = SVO.friend_data.user_id;
		switch (a_Action)
		{
		case UserInfoPageDialog.FollowAction.Follow:
			FollowProxy.Follow(user_id, FollowProxy.FollowBy.UserInfo);
			m_FollowCall = FollowProxy.m_Follow;
			break;
		case UserInfoPageDialog.FollowAction.Unfollow:
			FollowProxy.Unfollow(user_id);
			m_FollowCall = FollowProxy.m_Unfollow;
			break;
		case UserInfoPageDialog.FollowAction.Block:
			FollowProxy.Block(user_id);
			m_FollowCall = FollowProxy.m_Block;
			break;
		default:
			FollowProxy.Unblock(user_id);
			m_FollowCall = FollowProxy.m_Unblock;
			break;
		}
		ModeChange(MODE.FOLLOW_API_LOOP);
	}

	private void Update()
	{
		switch (m_Mode)
		{
		case MODE.FRIEND_DATA_API_INIT:
			MemberProxy.GetFriendData(SVO.m_TargetUserId);
			ModeChange(MODE.FRIEND_DATA_API_LOOP);
			break;
		case MODE.FRIEND_DATA_API_LOOP:
			if (IsFinished(MemberProxy.m_GetFriendData))
			{
				ModeChange(MODE.RECORD_API_INIT);
			}
			break;
		case MODE.RECORD_API_INIT:
			MemberProxy.GetMemberRecordData(m_IsMine ? -1 : SVO.m_TargetUserId);
			ModeChange(MODE.RECORD_API_LOOP);
			break;
		case MODE.RECORD_API_LOOP:
			if (IsFinished(MemberProxy.m_MemberRecordData))
			{
				ModeChange(MODE.OPEN_INIT);
			}
			break;
		case MODE.OPEN_INIT:
			m_UserInfoPageDialog.Create(m_IsMine ? -1L : SVO.m_TargetUserId, m_IsMine ? SVO.user_data.user_profile : SVO.friend_data.user_profile,
				null, SVO.m_EnableFollowAndBlock);
			m_UserInfoPageDialog.ShowMemberRecordData(SVO.m_MemberRecord);
			m_UserInfoPageDialog.InfoUIOpenRq();
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			ModeChange(MODE.INPUT_WAIT);
			break;
		case MODE.FOLLOW_API_LOOP:
			if (IsFinished(m_FollowCall))
			{
				m_UserInfoPageDialog.SetFollowState(m_FollowAction);
				m_NeedRefresh = true;
				ModeChange(MODE.INPUT_WAIT);
			}
			break;
		case MODE.CLOSE_INIT:
			m_UserInfoPageDialog.gameObject.SetActive(false);
			ModeChange(MODE.CLOSE);
			break;
		}
	}

	/// <summary>
	/// True once the call answered successfully; an error opens the error dialog and goes back to waiting.
	/// </summary>
	private bool IsFinished(BaseProxy a_Proxy)
	{
		if (!a_Proxy.m_callback_task_finish)
		{
			return false;
		}
		if (a_Proxy.GetStatusCode() == BaseProxy.STATUS_ERROR)
		{
			MODE back = m_Mode == MODE.FOLLOW_API_LOOP ? MODE.INPUT_WAIT : MODE.OPEN_INIT;
			ModeChange(MODE.ERROR);
			SA.m_APIErrorDialogCtrl.OpenErrorDialog(a_Proxy.GetErrorCode(), (APIErrorDialogCtrl.ERROR_TYPE errorType) => ModeChange(back));
			return false;
		}
		return true;
	}
}
