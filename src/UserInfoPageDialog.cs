/*
 * Shows a user's profile page, for either the local player or another user, and switches it
 * between a summary page and a detail page using paired animators. Create chooses the data source,
 * SVO.user_data or SVO.friend_data, fills the texts and starts an async bust-up image load. The
 * load's callback hides the loading icon and fires a one-shot completion action. OpenRq records
 * the target page; with a transition, Update plays the close animation, waits for it to finish,
 * sets the header title and plays the open animation. The name and profile fields stay locked
 * until an Activate method unlocks one and stores a callback for the end of the edit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using JalbeBex;

public class UserInfoPageDialog : MonoBehaviour
{
	/// <summary>
	/// Each value maps to one SVO.friend_data setter in SetFollowState.
	/// </summary>
	public enum FollowAction
	{
		Follow,
		Block,
		Unfollow,
		Unblock
	}

	[Serializable]
	public class UITransitionAnimator
	{
		[SerializeField]
		private Animator[] m_AnimatorArray;

		private string m_AnimName = string.Empty;

		public void Play(string a_AnimName)
		{
			// The name is kept so that IsPlay checks against the state most recently requested.
			m_AnimName = a_AnimName;
			for (int i = 0; i < m_AnimatorArray.Length; i++)
			{
				m_AnimatorArray[i].Play(m_AnimName);
			}
		}

		/// <summary>
		/// Returns true if at least one animator on layer 0 is not mid-transition and is in the
		/// stored state. An empty array returns false. Update keeps waiting while this is true, so
		/// false is read as the state having been left.
		/// </summary>
		public bool IsPlay()
		{
			bool flag = false;
			for (int i = 0; i < m_AnimatorArray.Length; i++)
			{
				if (!m_AnimatorArray[i].IsInTransition(0) && m_AnimatorArray[i].GetCurrentAnimatorStateInfo(0).IsName(m_AnimName))
				{
					flag = true;
				}
			}
			return flag;
		}
	}

	public enum PageType
	{
		USER_INFO,
		USER_INFO_DETAIL
	}

	[Serializable]
	private struct RankIcon
	{
		public Image left;

		public Image right;
	}

	[SerializeField]
	[Header("ユーザー情報/愛刀・護刀UIアニメーター")]
	private UITransitionAnimator m_InfoUIAnimator;

	[SerializeField]
	[Header("ユーザー情報詳細UIアニメーター")]
	private UITransitionAnimator m_DetailUIAnimator;

	[SerializeField]
	[Header("巫剣立ち絵")]
	private Image m_CharaImage;

	[SerializeField]
	[Header("ローディングアイコン")]
	private Image m_LoadingIcon;

	[SerializeField]
	[Header("キャラ情報の背景画像")]
	private Image m_CharaInfoBG;

	[SerializeField]
	[Header("ユーザーID")]
	private Text m_UserIDText;

	[SerializeField]
	[Header("最終ログイン日の親オブジェクト")]
	private GameObject m_LastLoginParent;

	[SerializeField]
	[Header("最終ログイン日")]
	private Text m_LastLoginNumberText;

	[SerializeField]
	[Header("フォロー状態アイコン")]
	private Image m_FollowIconImage;

	/// <summary>
	/// Indexed by the eFollowType value cast to int in SetFollowButtonActive, so it must be longer
	/// than the largest type value passed there.
	/// </summary>
	[SerializeField]
	[Header("フォローフォロワー画像")]
	private Sprite[] m_FollowSprites = new Sprite[8];

	[SerializeField]
	[Header("ユーザーデータ")]
	private RectTransform m_UserDataRectTransform;

	[SerializeField]
	[Header("ユーザー名")]
	private CustomInputField m_UserNameText;

	[SerializeField]
	[Header("ユーザー名変更ボタン")]
	private ButtonCtrl m_UserNameChangeButton;

	[SerializeField]
	[Header("ユーザーレベル")]
	private Text m_UserLevelText;

	[SerializeField]
	[Header("戦績")]
	private ButtonCtrl m_RecordButton;

	[SerializeField]
	[Header("自己紹介文")]
	private CustomInputField m_ProfileText;

	[SerializeField]
	[Header("自己紹介文変更ボタン")]
	private ButtonCtrl m_ProfileChangeButton;

	[SerializeField]
	[Header("所持巫剣数")]
	private Text m_HaveCharasText;

	[SerializeField]
	[Header("所持技数")]
	private Text m_HaveSkillsText;

	[SerializeField]
	[Header("所持装備数")]
	private Text m_HaveEquipsText;

	[SerializeField]
	[Header("フォロー数")]
	private Text m_FollowText;

	[SerializeField]
	[Header("フォロワー数")]
	private Text m_FollowerText;

	[SerializeField]
	[Header("共闘参加数")]
	private Text m_JoinedBattleText;

	[SerializeField]
	[Header("フォロー関係のボタンの親オブジェクト")]
	private GameObject m_FollowButtonsParent;

	[SerializeField]
	[Header("フォローボタン")]
	private ButtonCtrl m_FollowButton;

	[SerializeField]
	[Header("ブロックボタン")]
	private ButtonCtrl m_BlockButton;

	[SerializeField]
	[Header("フォロー解除ボタン")]
	private ButtonCtrl m_UnFollowButton;

	[SerializeField]
	[Header("ブロック解除ボタン")]
	private ButtonCtrl m_UnBlockButton;

	[SerializeField]
	[Header("ユーザー情報表示")]
	private GameObject m_UserInfoObject;

	[SerializeField]
	[Header("愛刀/護刀表示管理")]
	private UserInfoFavoritePageCtrl m_FavoritePageCtrl;

	[SerializeField]
	[Header("ユーザー情報詳細表示")]
	private UserInfoPageRecordWindow m_UserInfoPageRecordWindow;

	[SerializeField]
	[Header("愛刀設定ボタン")]
	private ButtonCtrl m_SetMainFavoriteButton;

	[SerializeField]
	[Header("アクティブランクアイコン")]
	private Sprite m_EnableRankIconSprite;

	[SerializeField]
	[Header("非アクティブランクアイコン")]
	private Sprite m_DisableRankIconSprite;

	[SerializeField]
	[Header("自分のときのキャラ文字背景画像")]
	private Sprite m_MyCharaBG;

	[SerializeField]
	[Header("自分以外のときのキャラ文字背景画像")]
	private Sprite m_OtherCharaBG;

	[SerializeField]
	[Header("自分のときのユーザーデータ表示位置")]
	private Vector2 m_MyUserDataPosition;

	[SerializeField]
	[Header("自分以外のときのユーザーデータ表示位置")]
	private Vector2 m_OtherUserDataPosition;

	/// <summary>
	/// Set by OpenRq and cleared by Update once the open animation is no longer playing. While this
	/// or m_CloseAnim is non-null, IsAnimation is true and both page checks are false.
	/// </summary>
	private UITransitionAnimator m_OpenAnim;

	/// <summary>
	/// Set by OpenRq and cleared by Update when the close animation ends. The open animation starts
	/// only after that.
	/// </summary>
	private UITransitionAnimator m_CloseAnim;

	/// <summary>
	/// Set by OpenRq when a transition is wanted. The next Update clears it and starts the close
	/// animation.
	/// </summary>
	private bool m_TransitionRq;

	private string m_HeaderTitle;

	private string m_UserInfoTitle = string.Empty;

	private string m_UserInfoDetailTitle = string.Empty;

	private PageType m_PageType;

	/// <summary>
	/// One-shot: LoadTextureCallback calls it once and then clears it.
	/// </summary>
	private Action m_OnComplete;

	/// <summary>
	/// Shared by the name and profile fields, so the most recent Activate call wins. It is not
	/// cleared after running.
	/// </summary>
	private Action m_CallbackEndEdit;

	/// <summary>
	/// Corrected copy of the name being typed. OnEndEditUserName writes it back into the field.
	/// </summary>
	private string m_InputUserNameString;

	public CustomInputField userNameText
	{
		get
		{
			return m_UserNameText;
		}
	}

	public CustomInputField profileText
	{
		get
		{
			return m_ProfileText;
		}
	}

	public ButtonCtrl userNameChangeButton
	{
		get
		{
			return m_UserNameChangeButton;
		}
	}

	public ButtonCtrl profileChangeButton
	{
		get
		{
			return m_ProfileChangeButton;
		}
	}

	public ButtonCtrl RecordButton
	{
		get
		{
			return m_RecordButton;
		}
	}

	public ButtonCtrl followButton
	{
		get
		{
			return m_FollowButton;
		}
	}

	public ButtonCtrl blockButton
	{
		get
		{
			return m_BlockButton;
		}
	}

	public ButtonCtrl unFollowButton
	{
		get
		{
			return m_UnFollowButton;
		}
	}

	public ButtonCtrl unBlockButton
	{
		get
		{
			return m_UnBlockButton;
		}
	}

	public UserInfoFavoritePageCtrl FavoritePage
	{
		get
		{
			return m_FavoritePageCtrl;
		}
	}

	public bool IsUserInfoDetail
	{
		get
		{
			// True only when no open or close animation is pending, so it stays false throughout a
			// page transition.
			return m_OpenAnim == null && m_CloseAnim == null && m_PageType == PageType.USER_INFO_DETAIL;
		}
	}

	public bool IsUserInfo
	{
		get
		{
			return m_OpenAnim == null && m_CloseAnim == null && m_PageType == PageType.USER_INFO;
		}
	}

	public bool IsAnimation
	{
		get
		{
			return m_OpenAnim != null || m_CloseAnim != null;
		}
	}

	public ButtonCtrl SetMainFavoriteButton
	{
		get
		{
			return m_SetMainFavoriteButton;
		}
	}

	private void OnDestroy()
	{
		if (m_CharaImage != null)
		{
			m_CharaImage.sprite = null;
			m_CharaImage = null;
		}
	}

	/// <summary>
	/// Reopens the current page without a transition, so each page snaps straight to its loop
	/// state. On the first enable m_PageType has its default, USER_INFO.
	/// </summary>
	private void OnEnable()
	{
		m_RecordButton.gameObject.SetActive(true);
		OpenRq(m_PageType, isTransition: false);
	}

	private void OnDisable()
	{
		m_RecordButton.gameObject.SetActive(false);
	}

	private void Awake()
	{
		// Both titles use the same format string and differ only in the second argument, the
		// favorite text or the detail text.
		m_UserInfoTitle = string.Format(text_mast_Proxy.Get_string("USER_INFO_TITLE_FORMAT"), text_mast_Proxy.Get_string("USER_INFO_TITLE"), text_mast_Proxy.Get_string("USER_INFO_FAVORITE_TEXT"));
		m_UserInfoDetailTitle = string.Format(text_mast_Proxy.Get_string("USER_INFO_TITLE_FORMAT"), text_mast_Proxy.Get_string("USER_INFO_TITLE"), text_mast_Proxy.Get_string("USER_INFO_DETAIL_TEXT"));
		ScenarioTranslator.Me.TranslateGameObject(base.gameObject);
		// Sets the label beside the equipment count by taking the first child of that count's
		// parent. Reordering the hierarchy would change which Text receives it.
		m_HaveEquipsText.transform.parent.GetChild(0).GetComponent<Text>().text = DorneRix.STR_HAVEEQUIP_TEXT;
	}

	/// <summary>
	/// A userId of -1, the default, or the player's own id selects the own-profile layout. Any
	/// other id reads SVO.friend_data, which must already hold that user's data. The completion
	/// action is stored before the image load starts so the callback can find it.
	/// </summary>
	public void Create(long userId = -1L, string _userProfile = "", Action onComplete = null, bool hasFollowButtons = true)
	{
		m_OnComplete = onComplete;
		m_FavoritePageCtrl.Init();
		if (userId == -1 || userId == SVO.user_data.user_id)
		{
			SetMyUserProfileData(_userProfile);
			m_UserDataRectTransform.anchoredPosition = m_MyUserDataPosition;
			m_FavoritePageCtrl.SetButtonActive(isActive: true);
			m_SetMainFavoriteButton.gameObject.SetActive(true);
		}
		else
		{
			SetOtherUserProfileData(_userProfile, hasFollowButtons);
			m_UserDataRectTransform.anchoredPosition = m_OtherUserDataPosition;
			m_FavoritePageCtrl.SetButtonActive(isActive: false);
			m_SetMainFavoriteButton.gameObject.SetActive(false);
		}
	}

	public void UpdateMyFavoriteCharaProfile()
	{
		// The main favorite character supplies the image. If costume_id is not null, a null string
		// or empty, it replaces chara_id as the second load argument and as the position key.
		// Otherwise chara_id is used for both.
		CharaVO charaVO = SVO.user_data.favorite.GetCharaVO(FavoriteCharaIndex.MAIN, false);
		charaVO.GetClientMaster();
		m_FavoritePageCtrl.ContentUpdate(SVO.user_data.favorite);
		string chara_id = charaVO.chara_id;
		string text = charaVO.chara_id;
		if (!charaVO.costume_id.IsNullOrNullStringOrEmpty())
		{
			text = charaVO.costume_id;
		}
		// Stays visible until LoadTextureCallback hides it.
		m_LoadingIcon.enabled = true;
		ResourceUtil.LoadBustupCharaImage(chara_id, text, LoadTextureCallback);
		SetCharacterPosition(text);
		m_CharaInfoBG.sprite = m_MyCharaBG;
	}

	private void SetMyUserProfileData(string _userProfile)
	{
		UpdateMyFavoriteCharaProfile();
		// Appending string.Empty turns the value into a string.
		m_UserIDText.text = SVO.user_data.user_uqid + string.Empty;
		// Own profile: the last-login row, the follow icon and the follow buttons are hidden.
		m_LastLoginParent.SetActive(false);
		m_FollowIconImage.gameObject.SetActive(false);
		m_UserNameText.text = SVO.user_data.user_name;
		// Seeds the corrected-name buffer so that ending an edit without typing writes the current
		// name back.
		m_InputUserNameString = SVO.user_data.user_name;
		SetEnableInputUserName(enable: false);
		m_UserNameChangeButton.gameObject.SetActive(true);
		m_UserLevelText.text = SVO.user_data.rank.ToString();
		m_ProfileText.text = _userProfile;
		SetEnableInputProfile(enable: false);
		m_ProfileChangeButton.gameObject.SetActive(true);
		m_HaveCharasText.text = SVO.user_data.curr_chara_cnt + string.Empty;
		// Skills, equipment and follows are shown as current and maximum counts through one shared
		// format string.
		m_HaveSkillsText.text = string.Format(text_mast_Proxy.Get_string("USER_INFO_NUMBER_PERCENTAGE"), SVO.user_data.curr_skl_accessory_cnt, SVO.user_data.max_skl_accessory_cnt);
		m_HaveEquipsText.text = string.Format(text_mast_Proxy.Get_string("USER_INFO_NUMBER_PERCENTAGE"), SVO.user_data.curr_equ_accessory_cnt, SVO.user_data.max_equ_accessory_cnt);
		m_FollowText.text = string.Format(text_mast_Proxy.Get_string("USER_INFO_NUMBER_PERCENTAGE"), SVO.user_data.curr_follow_cnt, SVO.user_data.max_follow_cnt);
		m_FollowerText.text = SVO.user_data.curr_follower_cnt + string.Empty;
		m_FollowButtonsParent.SetActive(false);
	}

	private void SetOtherUserProfileData(string _userProfile, bool hasFollowButtons)
	{
		CharaVO charaVO = SVO.friend_data.favorite.GetCharaVO(FavoriteCharaIndex.MAIN, false);
		charaVO.GetClientMaster();
		m_FavoritePageCtrl.ContentUpdate(SVO.friend_data.favorite);
		string chara_id = charaVO.chara_id;
		string text = charaVO.chara_id;
		if (!charaVO.costume_id.IsNullOrNullStringOrEmpty())
		{
			text = charaVO.costume_id;
		}
		m_LoadingIcon.enabled = true;
		ResourceUtil.LoadBustupCharaImage(chara_id, text, LoadTextureCallback);
		SetCharacterPosition(text);
		m_CharaInfoBG.sprite = m_OtherCharaBG;
		m_UserIDText.text = SVO.friend_data.user_uqid + string.Empty;
		// Time since the friend's last login is server "now" minus the Unix login time converted
		// to local time. TimeUtil turns that span into text.
		DateTime nowDateTimeForSv = TimeUtil.GetNowDateTimeForSv();
		DateTime dateTime = TimeUtil.UnixTimeToDateTime(SVO.friend_data.last_login_dt).ToLocalTime();
		TimeSpan timeSpan = nowDateTimeForSv - dateTime;
		m_LastLoginNumberText.text = TimeUtil.GetLoginTimeString(timeSpan);
		m_FollowIconImage.gameObject.SetActive(true);
		m_UserNameText.text = SVO.friend_data.user_name;
		m_InputUserNameString = SVO.user_data.user_name;
		SetEnableInputUserName(enable: false);
		m_UserNameChangeButton.gameObject.SetActive(false);
		m_UserLevelText.text = SVO.friend_data.rank.ToString();
		m_ProfileText.text = _userProfile;
		SetEnableInputProfile(enable: false);
		m_ProfileChangeButton.gameObject.SetActive(false);
		m_HaveCharasText.text = SVO.friend_data.curr_chara_cnt + string.Empty;
		// For other users the maximums come from the *_limit fields instead of the plain maximum
		// fields.
		m_HaveSkillsText.text = string.Format(text_mast_Proxy.Get_string("USER_INFO_NUMBER_PERCENTAGE"), SVO.friend_data.curr_skl_accessory_cnt, SVO.friend_data.max_skl_accessory_cnt_limit);
		m_HaveEquipsText.text = string.Format(text_mast_Proxy.Get_string("USER_INFO_NUMBER_PERCENTAGE"), SVO.friend_data.curr_equ_accessory_cnt, SVO.friend_data.max_equ_accessory_cnt_limit);
		m_FollowText.text = string.Format(text_mast_Proxy.Get_string("USER_INFO_NUMBER_PERCENTAGE"), SVO.friend_data.curr_follow_cnt, SVO.friend_data.max_follow_cnt);
		m_FollowerText.text = SVO.friend_data.curr_follower_cnt + string.Empty;
		// When hasFollowButtons is false only the parent is hidden. The button states and the
		// follow icon are still refreshed below.
		m_FollowButtonsParent.SetActive(hasFollowButtons);
		SetFollowButtonActive(SVO.friend_data.GetFollowType());
	}

	public void ShowMemberRecordData(MemberRecordVO memberRecordVO)
	{
		m_UserInfoPageRecordWindow.SetUp(memberRecordVO);
	}

	/// <summary>
	/// Rank 3 enables both icons, 2 enables only the left one, and 1 disables both. Other values
	/// leave the sprites unchanged. The struct holds Image references, so the changes apply to the
	/// real images.
	/// </summary>
	private void SetRankUpIcons(RankIcon icon, int rank)
	{
		switch (rank)
		{
		case 3:
			icon.left.sprite = m_EnableRankIconSprite;
			icon.right.sprite = m_EnableRankIconSprite;
			break;
		case 2:
			icon.left.sprite = m_EnableRankIconSprite;
			icon.right.sprite = m_DisableRankIconSprite;
			break;
		case 1:
			icon.left.sprite = m_DisableRankIconSprite;
			icon.right.sprite = m_DisableRankIconSprite;
			break;
		}
	}

	/// <summary>
	/// Updates the local friend data first, then refreshes the buttons from the resulting follow
	/// type rather than from the action itself.
	/// </summary>
	public void SetFollowState(FollowAction state)
	{
		switch (state)
		{
		case FollowAction.Block:
			SVO.friend_data.SetBlock();
			break;
		case FollowAction.Follow:
			SVO.friend_data.SetFollow();
			break;
		case FollowAction.Unblock:
			SVO.friend_data.SetUnblock();
			break;
		case FollowAction.Unfollow:
			SVO.friend_data.SetUnfollow();
			break;
		}
		SetFollowButtonActive(SVO.friend_data.GetFollowType());
	}

	private void SetFollowButtonActive(eFollowType type)
	{
		// Every handled type shows exactly one of follow/unfollow and one of block/unblock. An
		// unhandled type leaves the buttons as they were, but the icon below is still set.
		switch (type)
		{
		case eFollowType.MutualFollow:
		case eFollowType.Follow:
			m_FollowButton.gameObject.SetActive(false);
			m_UnFollowButton.gameObject.SetActive(true);
			m_BlockButton.gameObject.SetActive(true);
			m_UnBlockButton.gameObject.SetActive(false);
			break;
		case eFollowType.MutualFollowBlock:
		case eFollowType.FollowBlock:
			m_FollowButton.gameObject.SetActive(false);
			m_UnFollowButton.gameObject.SetActive(true);
			m_BlockButton.gameObject.SetActive(false);
			m_UnBlockButton.gameObject.SetActive(true);
			break;
		case eFollowType.FollowerBlock:
		case eFollowType.NonBlock:
			m_FollowButton.gameObject.SetActive(true);
			m_UnFollowButton.gameObject.SetActive(false);
			m_BlockButton.gameObject.SetActive(false);
			m_UnBlockButton.gameObject.SetActive(true);
			break;
		case eFollowType.Non:
		case eFollowType.Follower:
			m_FollowButton.gameObject.SetActive(true);
			m_UnFollowButton.gameObject.SetActive(false);
			m_BlockButton.gameObject.SetActive(true);
			m_UnBlockButton.gameObject.SetActive(false);
			break;
		}
		m_FollowIconImage.sprite = m_FollowSprites[(int)type];
	}

	/// <summary>
	/// Returns the count of the largest non-zero unit without saying which unit it is. For example,
	/// 2 days 5 hours gives 2, 0 days 3 hours gives 3, and a zero span gives 0.
	/// </summary>
	private int GetLastLoginTime(TimeSpan time)
	{
		int result = 0;
		if (time.Days != 0)
		{
			result = time.Days;
		}
		else if (time.Hours != 0)
		{
			result = time.Hours;
		}
		else if (time.Minutes != 0)
		{
			result = time.Minutes;
		}
		else if (time.Seconds != 0)
		{
			result = time.Seconds;
		}
		return result;
	}

	private void LoadTextureCallback(Texture2D a_Texture)
	{
		// A non-null texture becomes a sprite covering the whole texture, with its pivot at
		// left-middle (0, 0.5). A null texture hides the character image.
		if (a_Texture != null)
		{
			Sprite sprite = (m_CharaImage.sprite = Sprite.Create(a_Texture, new Rect(0f, 0f, a_Texture.width, a_Texture.height), new Vector2(0f, 0.5f)));
			m_CharaImage.gameObject.SetActive(true);
		}
		else
		{
			m_CharaImage.gameObject.SetActive(false);
		}
		// Runs whether or not the load succeeded, so the caller of Create is notified in both
		// cases.
		if (m_OnComplete != null)
		{
			m_OnComplete();
			m_OnComplete = null;
		}
		m_LoadingIcon.enabled = false;
	}

	private void SetCharacterPosition(string loadCharaCostumeId)
	{
		Vector2 zero = Vector2.zero;
		// Looked up by the costume-or-character id. With no entry the image sits at (0, 0);
		// otherwise favorite_position[0] and [1] give x and y.
		chara_image_position_mast_VO chara_image_position_mast_VO = chara_image_position_mast_Proxy.Get_chara_image_position_mast_VO_From_chara_id(loadCharaCostumeId);
		if (chara_image_position_mast_VO != null)
		{
			zero.x = chara_image_position_mast_VO.favorite_position[0];
			zero.y = chara_image_position_mast_VO.favorite_position[1];
		}
		m_CharaImage.rectTransform.anchoredPosition = zero;
	}

	public void InfoUIOpenRq()
	{
		OpenRq(PageType.USER_INFO, isTransition: true);
	}

	public void InfoDetailUIOpenRq()
	{
		OpenRq(PageType.USER_INFO_DETAIL, isTransition: true);
	}

	/// <summary>
	/// The target page's animator opens and the other one closes. For example, USER_INFO_DETAIL
	/// sets the detail title, opens the detail animator and closes the info animator.
	/// </summary>
	private void OpenRq(PageType pageType, bool isTransition)
	{
		m_PageType = pageType;
		bool flag = m_PageType == PageType.USER_INFO;
		m_HeaderTitle = ((!flag) ? m_UserInfoDetailTitle : m_UserInfoTitle);
		m_OpenAnim = ((!flag) ? m_DetailUIAnimator : m_InfoUIAnimator);
		m_CloseAnim = ((!flag) ? m_InfoUIAnimator : m_DetailUIAnimator);
		m_TransitionRq = isTransition;
		// Without a transition both animators jump to their loop states and are cleared at once,
		// so Update has nothing pending.
		if (!m_TransitionRq)
		{
			SA.m_HeaderCtrl.SetTitleName(m_HeaderTitle, true);
			m_OpenAnim.Play("OpenLoop");
			m_OpenAnim = null;
			m_CloseAnim.Play("CloseLoop");
			m_CloseAnim = null;
		}
	}

	/// <summary>
	/// Steps through a transition over several frames. First Close is played. Then Update waits
	/// while the close animation is in that state. When it leaves, the title changes and Open plays
	/// in the same frame. Finally the open animator is released when it leaves its state. OpenRq
	/// always sets m_CloseAnim before setting m_TransitionRq, so the first branch does not see
	/// null.
	/// </summary>
	private void Update()
	{
		if (m_TransitionRq)
		{
			m_CloseAnim.Play("Close");
			m_TransitionRq = false;
			return;
		}
		if (m_CloseAnim != null)
		{
			if (m_CloseAnim.IsPlay())
			{
				return;
			}
			m_CloseAnim = null;
			// The title changes only after the close finishes, so the old title stays visible
			// during the close.
			SA.m_HeaderCtrl.SetTitleName(m_HeaderTitle, true);
			m_OpenAnim.Play("Open");
			return;
		}
		if (m_OpenAnim != null)
		{
			if (!m_OpenAnim.IsPlay())
			{
				m_OpenAnim = null;
			}
		}
	}

	private void SetEnableInputUserName(bool enable)
	{
		m_UserNameText.IsEnableTouch = enable;
	}

	private void SetEnableInputProfile(bool enable)
	{
		m_ProfileText.IsEnableTouch = enable;
	}

	public string GetInputtedUserName()
	{
		return m_UserNameText.text;
	}

	public string GetInputtedProfile()
	{
		return m_ProfileText.text;
	}

	/// <summary>
	/// Unlocks and focuses the name field and replaces any previously stored end-edit callback.
	/// </summary>
	public void ActivateUserNameInputField(Action callbackEndEdit)
	{
		SetEnableInputUserName(enable: true);
		m_UserNameText.ActivateInputField();
		m_UserNameText.Select();
		m_CallbackEndEdit = callbackEndEdit;
	}

	public void ActivateProfileInputField(Action callbackEndEdit)
	{
		SetEnableInputProfile(enable: true);
		m_ProfileText.ActivateInputField();
		m_ProfileText.Select();
		m_CallbackEndEdit = callbackEndEdit;
	}

	public void OnValueChangedUserName()
	{
		// Corrects the name on every change but keeps the result in the buffer. The field text is
		// replaced only when editing ends.
		m_InputUserNameString = RegexUtil.GetCorrectionUserName(m_UserNameText.text);
	}

	public void OnEndEditUserName()
	{
		// The field receives the corrected buffer before the callback runs, so the callback reads
		// the corrected name. The field is then locked again, and the touch sound plays only for a
		// non-empty name.
		m_UserNameText.text = m_InputUserNameString;
		if (m_CallbackEndEdit != null)
		{
			m_CallbackEndEdit();
		}
		SetEnableInputUserName(enable: false);
		if (!string.IsNullOrEmpty(m_UserNameText.text))
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE.TOUCH);
		}
	}

	public void OnEndEditProfile()
	{
		// Unlike the name, the profile is corrected once at the end of the edit. The callback, the
		// relock and the sound then follow the same order as for the name.
		string correctionProfile = RegexUtil.GetCorrectionProfile(m_ProfileText.text);
		m_ProfileText.text = correctionProfile;
		if (m_CallbackEndEdit != null)
		{
			m_CallbackEndEdit();
		}
		SetEnableInputProfile(enable: false);
		if (!string.IsNullOrEmpty(m_ProfileText.text))
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(SoundManagerCtrl.COMMON_SE.TOUCH);
		}
	}
}
