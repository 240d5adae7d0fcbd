/*
 * Drives a quest party panel. It shows the chosen party through a child QuestPartyRootCtrl, slides
 * that root sideways when the party changes, and runs the experience boost toggle and its recovery
 * countdown. Open and close are stored as request flags, and Update acts on them only once the
 * Animator has settled in the opposite loop state, so a request made mid-animation waits instead
 * of being dropped. A party change runs as an out-phase chained to an in-phase: the info is
 * rebuilt when the out-phase ends, and the mini characters are rebuilt when the last phase ends.
 * The boost choice is read from and written back to the shared SVO.m_IsExpBoost.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using JalbeBex;

public class QuestPartyGroupCtrl : MonoBehaviour
{
	/// <summary>
	/// The member order lines up with the literal indexes SetStartAndTarget uses into
	/// m_SlidePoints: 0 is the resting centre, 1 the right side and 2 the left side.
	/// </summary>
	private enum SLIDE_POINT
	{
		CENTER,
		RIGHT,
		LEFT
	}

	/// <summary>
	/// OUT modes move the root from wherever it is now to a side point. IN modes move it from a
	/// side point to the centre. GetNextSlide chains LEFT_OUT to RIGHT_IN and RIGHT_OUT to LEFT_IN,
	/// so a party that leaves to the left is replaced by one entering from the right.
	/// </summary>
	public enum SLIDE_MODE
	{
		NONE,
		LEFT_OUT,
		RIGHT_OUT,
		LEFT_IN,
		RIGHT_IN
	}

	/// <summary>
	/// These are the values SetDispMode handles; any other value only activates the game object.
	/// </summary>
	public const int DISP_MODE_SINGLE = 0;

	public const int DISP_MODE_MULTI = 1;

	public const int DISP_MODE_DISNONE = 2;

	private int m_DispMode;

	private QuestPartyGroupCtrl.SLIDE_MODE m_SlideMode;

	public const float SILDE_X_PER_SEC = 1600f;

	public const float MAKE_NO_0 = 0f;

	public const float MAKE_NO_1 = 1f;

	[SerializeField]
	private QuestPartyRootCtrl m_QuestPartyRootCtrl;

	[SerializeField]
	public ButtonCtrl m_ArrowLeftButton;

	[SerializeField]
	public ButtonCtrl m_ArrowRightButton;

	[SerializeField]
	public FlickInputCtrl m_FlickInputCtrl;

	[SerializeField]
	public ButtonCtrl m_SortieButton;

	[SerializeField]
	private ButtonCtrl m_ExpButtonOn;

	[SerializeField]
	private ButtonCtrl m_ExpButtonOff;

	[SerializeField]
	private ButtonCtrl m_ExpButtonBuyBoost;

	[SerializeField]
	private QuestBoostIconCtrl[] m_BoostIconCtrls;

	[SerializeField]
	private Text m_LeftTimeRecoverBoost;

	[SerializeField]
	private GameObject m_ExpBoost;

	[SerializeField]
	private Transform m_GoImage;

	[SerializeField]
	private QuestLineCtrl m_QuestLineCtrl;

	[SerializeField]
	private GameObject[] m_Arrows;

	/// <summary>
	/// SetStartAndTarget reads indexes 0, 1 and 2, so this needs at least three entries.
	/// </summary>
	[SerializeField]
	private Transform[] m_SlidePoints;

	[SerializeField]
	private Text m_TextChangePartyButton;

	[SerializeField]
	private Text m_TextExpBoostTitle;

	[SerializeField]
	private Text m_TextExpButtonOn;

	[SerializeField]
	private Text m_TextExpButtonOff;

	[SerializeField]
	private Text m_TextExpButtonBuyBoost;

	[SerializeField]
	private Pager m_Pager;

	[SerializeField]
	private RectTransform m_LeftButtomBlock;

	[SerializeField]
	private RectTransform m_RightButtomBlock;

	[SerializeField]
	private RectTransform m_LeftSideBlock;

	[SerializeField]
	private RectTransform m_RightSideBlock;

	/// <summary>
	/// Fetched from the same GameObject in Awake. IsOpen and IsClose read only layer 0.
	/// </summary>
	private Animator m_Animator;

	/// <summary>
	/// The two request flags are kept mutually exclusive by OpenRq and CloseRq, so the last request
	/// wins; Update clears each flag once it acts on it.
	/// </summary>
	private bool m_OpenRq;

	private bool m_CloseRq;

	private PartyVO m_PartyVO;

	private HelperVO m_HelperVO;

	private QuestVO m_QuestVO;

	/// <summary>
	/// Progress through the current slide phase, from 0 to 1.
	/// </summary>
	private float m_CurrentSlide;

	private Vector3 m_FromPosition;

	private Vector3 m_ToPosition;

	private bool m_IsSlide;

	/// <summary>
	/// Fraction of a phase covered per second. At 60 fps, smoothDeltaTime is about 0.0167, so each
	/// frame adds about 0.033 and a phase ends after about 30 frames, roughly half a second.
	/// </summary>
	private float m_SlidePerSec = 2f;

	private readonly Color COLOR_LEFT_TIME_OFF = new Color(0.24705882f, 0.28627452f, 0.30980393f);

	private readonly Color COLOR_LEFT_TIME_ON = Color.white;

	/// <summary>
	/// UpdateBoostButton overwrites this from SVO.m_IsExpBoost and forces it to false when no
	/// boosts remain.
	/// </summary>
	private bool m_IsUseExpBooster = true;

	/// <summary>
	/// Returns false while a slide is running, so callers wait for both the movement and the
	/// character loads.
	/// </summary>
	public bool IsLoaded()
	{
		if (m_IsSlide)
		{
			return false;
		}
		return m_QuestPartyRootCtrl.IsLoaded();
	}

	public void OpenRq()
	{
		m_OpenRq = true;
		m_CloseRq = false;
	}

	/// <summary>
	/// True only when FrameInLoop is the current state and no transition is running on layer 0.
	/// </summary>
	public bool IsOpen()
	{
		if (m_Animator.IsInTransition(0))
		{
			return false;
		}
		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameInLoop"))
		{
			return true;
		}
		return false;
	}

	public void Open()
	{
		m_Animator.SetTrigger("FrameIn");
		m_FlickInputCtrl.enabled = true;
		SetArrow(iVisible: false);
	}

	public void CloseRq()
	{
		m_OpenRq = false;
		m_CloseRq = true;
	}

	/// <summary>
	/// An inactive object counts as closed without consulting the Animator.
	/// </summary>
	public bool IsClose()
	{
		if (!base.gameObject.activeSelf)
		{
			return true;
		}
		if (m_Animator.IsInTransition(0))
		{
			return false;
		}
		if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("FrameOutLoop"))
		{
			return true;
		}
		return false;
	}

	public void Close()
	{
		m_Animator.SetTrigger("FrameOut");
		m_FlickInputCtrl.enabled = false;
		SetArrow(iVisible: false);
	}

	/// <summary>
	/// The object is always activated first, so mode 2 can then hide it. Mode 0 hides the arrows
	/// and pager; mode 1 shows them and syncs the pager to m_PartyVO, which must already be set.
	/// </summary>
	public void SetDispMode(int a_DispMode)
	{
		m_DispMode = a_DispMode;
		base.gameObject.SetActive(value: true);
		if (m_DispMode == 0)
		{
			m_ArrowLeftButton.gameObject.SetActive(value: false);
			m_ArrowRightButton.gameObject.SetActive(value: false);
			m_Pager.gameObject.SetActive(value: false);
		}
		else if (m_DispMode == 1)
		{
			m_ArrowLeftButton.gameObject.SetActive(value: true);
			m_ArrowRightButton.gameObject.SetActive(value: true);
			m_Pager.gameObject.SetActive(value: true);
			SetPartyDisplay();
		}
		else if (m_DispMode == 2)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	/// <summary>
	/// Call this before SetDispMode(1) or any slide, because SetPartyDisplay reads m_PartyVO. Party
	/// numbers are treated as 1-based: party_no 3 starts the pager at index 2.
	/// </summary>
	public void Make(PartyVO a_PartyVO, HelperVO a_HelperVO, QuestVO a_QuestVO, Action callbackOrganization)
	{
		m_TextChangePartyButton.text = text_mast_Proxy.Get_string("QUEST_PARTY_CHANGE_PARTY_BUTTON_TEXT");
		m_TextExpBoostTitle.text = text_mast_Proxy.Get_string("QUEST_PARTY_EXP_BOOST_TITLE");
		m_TextExpButtonOn.text = text_mast_Proxy.Get_string("QUEST_PARTY_EXP_BOOST_NOT_USE_BUTTON_TEXT");
		m_TextExpButtonOff.text = text_mast_Proxy.Get_string("QUEST_PARTY_EXP_BOOST_USE_BUTTON_TEXT");
		m_TextExpButtonBuyBoost.text = text_mast_Proxy.Get_string("QUEST_PARTY_EXP_BOOST_BUY_BUTTON_TEXT");
		m_PartyVO = a_PartyVO;
		m_HelperVO = a_HelperVO;
		m_QuestVO = a_QuestVO;
		m_Pager.Reset();
		m_Pager.Init(OutGameConst.MAX_PARTY_COUNT, m_PartyVO.party_no - 1);
		SetPartyDisplay();
		m_QuestPartyRootCtrl.Make(m_PartyVO, m_HelperVO, m_QuestVO, callbackOrganization);
	}

	public void SetPartyRootPosition(Vector3 position)
	{
		m_QuestPartyRootCtrl.transform.localPosition = position;
	}

	/// <summary>
	/// The stored party changes at once, but with an OUT mode the panel shows the new party only
	/// when the out-phase ends.
	/// </summary>
	public void SetSlide(PartyVO a_PartyVO, HelperVO a_HelperVO, SLIDE_MODE a_Mode)
	{
		m_PartyVO = a_PartyVO;
		m_HelperVO = a_HelperVO;
		m_SlideMode = a_Mode;
		SetStartAndTarget();
	}

	public bool IsUseExpBooster()
	{
		return m_IsUseExpBooster;
	}

	/// <summary>
	/// Icon positions are 1-based against exp_boost.curr. With curr 3, icons 0 and 1 get
	/// SetOn(false), icon 2 gets SetOn(m_IsUseExpBooster) and every later icon gets SetOff.
	/// </summary>
	private void UpdateBoostIconCtrls()
	{
		for (int i = 0; i < m_BoostIconCtrls.Length; i++)
		{
			if (i + 1 < SVO.user_data.exp_boost.curr)
			{
				m_BoostIconCtrls[i].SetOn(false);
			}
			else if (i + 1 == SVO.user_data.exp_boost.curr)
			{
				m_BoostIconCtrls[i].SetOn(m_IsUseExpBooster);
			}
			else
			{
				m_BoostIconCtrls[i].SetOff();
			}
		}
	}

	/// <summary>
	/// First resets to the no-boost layout with the countdown at 00:00 in the off colour.
	/// UpdateBoostRecoverTime overwrites that text on the next frame while a boost is recovering.
	/// The click handlers are registered again on every call.
	/// </summary>
	private void UpdateBoostButton()
	{
		m_LeftTimeRecoverBoost.text = "00:00";
		m_LeftTimeRecoverBoost.color = COLOR_LEFT_TIME_OFF;
		m_ExpBoost.SetActive(SVO.m_IsExpBoost);
		m_IsUseExpBooster = SVO.m_IsExpBoost;
		m_ExpButtonOn.gameObject.SetActive(value: false);
		m_ExpButtonOff.gameObject.SetActive(value: false);
		m_ExpButtonBuyBoost.gameObject.SetActive(value: true);
		// The "On" button is shown while the boost is unused, and clicking it turns the boost on.
		// With no boosts left, the panel is hidden and use is forced off locally, but
		// SVO.m_IsExpBoost is left unchanged.
		if (SVO.user_data.exp_boost.curr > 0)
		{
			m_ExpButtonOn.gameObject.SetActive(!SVO.m_IsExpBoost);
			m_ExpButtonOff.gameObject.SetActive(SVO.m_IsExpBoost);
			m_ExpButtonBuyBoost.gameObject.SetActive(value: false);
			m_ExpButtonOn.SetOnPointerClickCallback(delegate
			{
				m_IsUseExpBooster = true;
				SVO.m_IsExpBoost = true;
				m_ExpButtonOn.gameObject.SetActive(value: false);
				m_ExpButtonOff.gameObject.SetActive(value: true);
				m_ExpBoost.SetActive(value: true);
				SA.m_SoundManagerCtrl.PlayCommonSE(0);
				UpdateBoostIconCtrls();
			});
			m_ExpButtonOff.SetOnPointerClickCallback(delegate
			{
				m_IsUseExpBooster = false;
				SVO.m_IsExpBoost = false;
				m_ExpButtonOn.gameObject.SetActive(value: true);
				m_ExpButtonOff.gameObject.SetActive(value: false);
				m_ExpBoost.SetActive(value: false);
				SA.m_SoundManagerCtrl.PlayCommonSE(0);
				UpdateBoostIconCtrls();
			});
		}
		else
		{
			m_ExpBoost.SetActive(value: false);
			m_IsUseExpBooster = false;
		}
	}

	/// <summary>
	/// The boost UI is refreshed before the quest line. Only event quests, meaning a non-empty
	/// event_type, get a limit time, looked up by chapter; all other quests pass 0.
	/// </summary>
	public void Set(QuestVO a_QuestVO, QuestListVO a_QuestListVO, Action<QuestVO> a_Callback)
	{
		string text = string.Empty;
		if (a_QuestListVO != null)
		{
			text = a_QuestListVO.event_type;
		}
		UpdateBoostButton();
		UpdateBoostIconCtrls();
		m_QuestLineCtrl.SetDisable();
		bool flag = !string.IsNullOrEmpty(text);
		// a_QuestVO is dereferenced only for event quests, so it may be null when a_QuestListVO is
		// null.
		long limitTime = (!flag) ? 0 : GetLimitTime(a_QuestVO.chapter_id);
		m_QuestLineCtrl.Set(a_QuestVO, a_QuestListVO, limitTime, a_Callback);
	}

	/// <summary>
	/// The caller's callback runs before the click sound plays.
	/// </summary>
	public void SetCallbackBuyBoost(Action callback)
	{
		m_ExpButtonBuyBoost.SetOnPointerClickCallback(delegate
		{
			callback();
			SA.m_SoundManagerCtrl.PlayCommonSE(0);
		});
	}

	/// <summary>
	/// Runs every frame from Update, and only while a boost record exists and curr is below max.
	/// The passed callback refreshes the buttons and icons when UpdateNextRecoverTime calls it.
	/// curr is checked again afterwards because that call may have filled the stock.
	/// </summary>
	private void UpdateBoostRecoverTime()
	{
		if (!(SVO.user_data.exp_boost == null) && SVO.user_data.exp_boost.curr < SVO.user_data.exp_boost.max)
		{
			TimeSpan ts = SVO.user_data.exp_boost.UpdateNextRecoverTime(delegate
			{
				UpdateBoostButton();
				UpdateBoostIconCtrls();
			});
			if (SVO.user_data.exp_boost.curr >= SVO.user_data.exp_boost.max)
			{
				m_LeftTimeRecoverBoost.text = "00:00";
				m_LeftTimeRecoverBoost.color = COLOR_LEFT_TIME_OFF;
			}
			else
			{
				// Only the Minutes and Seconds parts are shown, so hours are dropped: a span of
				// 1:05:07 displays as 05:07.
				m_LeftTimeRecoverBoost.text = string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
				m_LeftTimeRecoverBoost.color = COLOR_LEFT_TIME_ON;
			}
		}
	}

	public void SetArrow(bool iVisible)
	{
		GameObject[] arrows = m_Arrows;
		foreach (GameObject gameObject in arrows)
		{
			gameObject.SetActive(iVisible);
		}
	}

	/// <summary>
	/// Returns to_time from the first event chapter whose quest list matches the chapter id, or 0
	/// when none matches.
	/// </summary>
	public long GetLimitTime(string a_ChapterID)
	{
		for (int i = 0; i < SVO.event_chapters.Count; i++)
		{
			QuestListVO questListVOByChapterId = SVO.event_chapters[i].GetQuestListVOByChapterId(a_ChapterID);
			if (questListVOByChapterId != null)
			{
				return questListVOByChapterId.to_time;
			}
		}
		return 0L;
	}

	private void OnDestroy()
	{
		// The root's GameObject is destroyed along with this controller, and the reference is
		// cleared.
		if (m_QuestPartyRootCtrl != null)
		{
			UnityEngine.Object.Destroy(m_QuestPartyRootCtrl.gameObject);
			m_QuestPartyRootCtrl = null;
		}
	}

	/// <summary>
	/// OUT modes start from the root's current position, so a slide begun mid-movement continues
	/// from where the root is. The closing UpdateSlide applies the first step in the same frame.
	/// </summary>
	private void SetStartAndTarget()
	{
		switch (m_SlideMode)
		{
		case SLIDE_MODE.RIGHT_IN:
			m_FromPosition = m_SlidePoints[1].localPosition;
			m_ToPosition = m_SlidePoints[0].localPosition;
			break;
		case SLIDE_MODE.RIGHT_OUT:
			m_FromPosition = m_QuestPartyRootCtrl.transform.localPosition;
			m_ToPosition = m_SlidePoints[1].localPosition;
			break;
		case SLIDE_MODE.LEFT_IN:
			m_FromPosition = m_SlidePoints[2].localPosition;
			m_ToPosition = m_SlidePoints[0].localPosition;
			break;
		case SLIDE_MODE.LEFT_OUT:
			m_FromPosition = m_QuestPartyRootCtrl.transform.localPosition;
			m_ToPosition = m_SlidePoints[2].localPosition;
			break;
		}
		m_CurrentSlide = 0f;
		m_IsSlide = !(m_SlideMode == SLIDE_MODE.NONE);
		UpdateSlide();
	}

	private void SetPartyDisplay()
	{
		m_Pager.SetPageDisplayFromIndex(m_PartyVO.party_no - 1);
	}

	private void UpdateSlide()
	{
		// Clamping to 1 makes the last frame land exactly on the target, so the equality check
		// below can succeed.
		m_CurrentSlide = Mathf.Min(m_CurrentSlide + m_SlidePerSec * Time.smoothDeltaTime, 1f);
		m_QuestPartyRootCtrl.transform.localPosition = Vector3.Lerp(m_FromPosition, m_ToPosition, m_CurrentSlide);
		if (m_CurrentSlide == 1f)
		{
			m_CurrentSlide = 0f;
			m_SlideMode = GetNextSlide();
			m_IsSlide = !(m_SlideMode == SLIDE_MODE.NONE);
			// When a phase chains, SetStartAndTarget runs one step of the next phase immediately,
			// before the pager and info show the new party. When nothing follows, only the mini
			// characters are rebuilt.
			if (m_IsSlide)
			{
				SetStartAndTarget();
				SetPartyDisplay();
				m_QuestPartyRootCtrl.MakeInfo(m_PartyVO, m_HelperVO);
			}
			else
			{
				m_QuestPartyRootCtrl.MakeMiniChara(m_PartyVO, m_HelperVO, m_QuestVO);
			}
		}
	}

	/// <summary>
	/// Only OUT modes lead to a follow-up phase; every IN mode ends the slide.
	/// </summary>
	private SLIDE_MODE GetNextSlide()
	{
		switch (m_SlideMode)
		{
		case SLIDE_MODE.LEFT_OUT:
			return SLIDE_MODE.RIGHT_IN;
		case SLIDE_MODE.RIGHT_OUT:
			return SLIDE_MODE.LEFT_IN;
		default:
			return SLIDE_MODE.NONE;
		}
	}

	private void Awake()
	{
		m_Animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Order each frame: advance the slide, act on pending open or close requests, then update the
	/// boost countdown.
	/// </summary>
	private void Update()
	{
		if (m_IsSlide)
		{
			UpdateSlide();
		}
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
		UpdateBoostRecoverTime();
	}
}
