using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using SakashoAPI;

public class SQ_MyPageCtrl : MonoBehaviour
{
	[SerializeField]
	public MODE m_Mode;
	private MODE m_AfterCloseMode;
	private MODE m_RecoverMode;
	private BaseDebug m_BaseDebug = new BaseDebug();

	private SQ_AdventureCtrl m_SqAdventureCtrl;
	[SerializeField]
	private MyPageUI m_MyPageUI;
	[SerializeField]
	private MyPageMessageParent m_MyPageMessageParent;
	[SerializeField]
	private MyPageBGCtrl m_MyPageBGCtrl;
	[SerializeField]
	private MyPageTickerCtrl m_MyPageTickerCtrl;
	[SerializeField]
	private MyPageUICtrl m_MyPageUICtrl;
	[SerializeField]
	private MyPageBannerCarouselScroll m_MyPageBannerCarouselScroll;
	[SerializeField]
	private CharacterViewMessageCtrl m_CharacterViewMessageCtrl;
	[SerializeField]
	private EmoteRenderImageCtrl m_EmoteRenderImageCtrl;
	[SerializeField]
	private Transform m_HeaderParent;
	[SerializeField]
	private Transform m_RequestParent;
	[SerializeField]
	private MyPageTouchMaskCtrl m_MyPageTouchMaskCtrl;
	private RequestStartEndRenditionCtrl m_RequestEndRenditionCtrl;
	[SerializeField]
	private FatigueAndLeftMessageCtrl m_FatigueAndLeftMessageCtrl;
	[SerializeField]
	private MyPageConfirmReviewDialog m_MyPageConfirmReviewDialog;
	[SerializeField]
	private CommonSelectBGCtrl m_CommonSelectBGCtrl;

	[SerializeField]
	private RectTransform m_BackgroundArea;

	private List<UnReadOpeningEventData> m_UnReadOpeningEventDatas = new List<UnReadOpeningEventData>();
	private List<RequestSlotVO> m_CompletedRequestSlots = new List<RequestSlotVO>();
	private EmoteCtrl m_EmoteCtrl;
	private bool m_DailyLoginPlayFatigueEvent;
	private bool m_DailyLoginPlayLeftEvent;
	private bool m_ProposalEvent;
	private bool m_IsDailyFirstLogin;
	private bool m_IsPlayHomeVoice;
	public bool m_isOpenCommonMenu;
	private float m_InputWaitElapseTime;
	private float m_LeftAnimPlayTime;
	private bool m_IsAnimClickTalk;
	private bool m_IsAnimLeaveNoVoice;
	private float m_TalkTimer;
	private bool m_IsFatigueAndLeftEvent;

	private bool IsCompleteUnReadEvent
	{
		get { return 0 < m_UnReadOpeningEventDatas.Count; }
	}

	private bool IsAnyADVEvent
	{
		get { return m_ProposalEvent; }
	}
	private bool IsFatigueAndLeftEvents
	{
		get { return m_DailyLoginPlayFatigueEvent || m_DailyLoginPlayLeftEvent; }
	}

	private bool IsCompleteQuests
	{
		get
		{
			if (0 < m_CompletedRequestSlots.Count)
			{
				m_BaseDebug.Log(string.Format("m_CompletedRequestSlots[{0}]", m_CompletedRequestSlots.Count));
				if (SVO.m_IsPlaySetting_HomeCompletedReq == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
			return false;
		}
	}

	private bool IsEventSequence
	{
		get
		{
			return
				IsAnyADVEvent ||
				IsFatigueAndLeftEvents ||
				IsCompleteQuests ||
				IsCompleteUnReadEvent;
		}
	}

	static readonly string BGM_NAME = "bgm002001";
	public enum MODE
	{
		NONE,
		START,
		MYPAGE_API_INIT,
		MYPAGE_API_LOOP,
		REQUEST_CHECK_API_INIT,
		REQUEST_CHECK_API_LOOP,
		REQUEST_PROPOSAL_API_INIT,
		REQUEST_PROPOSAL_API_LOOP,
		SET_FATIGUE_AND_LEFT_EVENT,//疲労と放置のイベント判定
		FATIGUE_AND_LEFT_EVENT_INIT,//疲労と放置のイベント初期化
		FATIGUE_AND_LEFT_EVENT_LOOP,
		FATIGUE_AND_LEFT_EVENT_OPEN_INIT,//疲労と放置のイベント開く
		FATIGUE_AND_LEFT_EVENT_OPEN_LOOP,//疲労と放置のイベント開く
		FATIGUE_AND_LEFT_EVENT_CLOSE_INIT,//疲労と放置のイベント閉じる
		FATIGUE_AND_LEFT_EVENT_CLOSE_LOOP,//疲労と放置のイベント閉じる
		FATIGUE_AND_LEFT_EVENT_END_INIT,//疲労と放置のイベント終了
		FATIGUE_AND_LEFT_EVENT_END_LOOP,//疲労と放置のイベント終了
		UI_LOAD_INIT,
		UI_LOAD_LOOP,
		UI_CREATE_INIT,
		UI_CREATE_LOOP,
		MINI_CHARA_LOAD_INIT,
		MINI_CHARA_LOAD_LOOP,
		BANNER_CREATE_INIT,
		BANNER_CREATE_LOOP,
		UI_OPEN_INIT,
		UI_OPEN_LOOP,
		HOME_NEWS_BANNER_INIT,		//ホームお知らせバナー初期化
		HOME_NEWS_BANNER_WAIT,		//ホームお知らせバナー表示
		HOME_NEWS_BANNER_CLOSE_LOOP,//ホームお知らせバナー閉じる
		MYPAGE_OPEN_MESSAGE_OPEN_LOOP,
		MYPAGE_OPEN_MESSAGE_CLOSE_LOOP,
		UNINSTALL_WARNING_DIALOG_OPEN_INIT, //アンインストール注意喚起ダイアログ初期化
		UNINSTALL_WARNING_DIALOG_OPEN_LOOP,
		LINE_LINK_WARNING_DIALOG_OPEN_INIT, //LINE連携警告ダイアログ初期化
		READ_EVENT_API_INIT,
		READ_EVENT_API_LOOP,
		COMPLETE_REQUEST_RENDITION_LOAD_INIT,
		COMPLETE_REQUEST_RENDITION_LOAD_LOOP,
		COMPLETE_REQUEST_RENDITION_PLAY_INIT,
		COMPLETE_REQUEST_RENDITION_PLAY_LOOP,
		COMPLETE_REQUEST_RENDITION_END_WAIT,
		COMPLETE_REQUEST_RENDITION_END,
		ADV_EVENT_OPEN_INIT,
		ADV_EVENT_OPEN_LOOP,
		ADV_EVENT_START_INIT,
		ADV_EVENT_START_WAIT,
		ADV_EVENT_LOOP,
		MYPAGE_REOPEN_INIT,
		MYPAGE_REOPEN_LOOP,
		NEWS_INIT,
		NEWS_LOOP,
		COMMON_MENU_OPEN_INIT,
		COMMON_MENU_OPEN_LOOP,
		REQUEST_LOOP,
		CHARACTER_INFO_LOOP,
		DAILY_MISSION_LOOP,
		NOTICE_LOOP,
		PRESENT_BOX_LOOP,
		GOLD_INIT,
		GOLD_LOOP,
		COOP_LOOP,
		GACHA_LOOP,
		QUEST_LOOP,
		SCENARIO_MISSION_LOOP,
		ACCESSORY_LOOP,
		PARTY_LOOP,
		SHOP_LOOP,
		CLOSE_INIT,
		CLOSE_LOOP,
		CLICK_INIT,
		CLICK_LOOP,
		CLOSE,
		ERROR_DIALOG_LOOP,
		//チュートリアル
		TUTORIAL_CHECK,
		TUTORIAL_LOAD_INIT,
		TUTORIAL_LOAD_LOOP,
		TUTORIAL_INIT,
		TUTORIAL_LOOP,
		TUTORIAL_PROGRESS_API_INIT,
		TUTORIAL_PROGRESS_API_LOOP,
		TUTORIAL_REWARD_API_INIT,
		TUTORIAL_REWARD_API_LOOP,
		TUTORIAL_REWARD_FINISH_API_INIT,
		TUTORIAL_REWARD_FINISH_API_LOOP,
	};

	//--------------------------------------------
	private void AllDestroyGameObjectAndCtrl()
	{
		if (MiniCharaManagerCtrl.Instance != null)
		{
			MiniCharaManagerCtrl.Instance.ReturnAll();
		}

		if (m_MyPageUI != null)
		{
			GameObject.Destroy(m_MyPageUI.gameObject);
			m_MyPageUI = null;
		}
		if (m_MyPageMessageParent != null)
		{
			GameObject.Destroy(m_MyPageMessageParent.gameObject);
			m_MyPageMessageParent = null;
		}
		if (m_MyPageBGCtrl != null)
		{
			GameObject.Destroy(m_MyPageBGCtrl.gameObject);
			m_MyPageBGCtrl = null;
		}
		if (m_MyPageTickerCtrl != null)
		{
			GameObject.Destroy(m_MyPageTickerCtrl.gameObject);
			m_MyPageTickerCtrl = null;
		}
		if (m_MyPageUICtrl != null)
		{
			GameObject.Destroy(m_MyPageUICtrl.gameObject);
			m_MyPageUICtrl = null;
		}
		if (m_MyPageBannerCarouselScroll != null)
		{
			GameObject.Destroy(m_MyPageBannerCarouselScroll.gameObject);
			m_MyPageBannerCarouselScroll = null;
		}
		if (m_CharacterViewMessageCtrl != null)
		{
			GameObject.Destroy(m_CharacterViewMessageCtrl.gameObject);
			m_CharacterViewMessageCtrl = null;
		}
		if (m_RequestEndRenditionCtrl != null)
		{
			m_RequestEndRenditionCtrl.gameObject.transform.SetParent(null, false);
			GameObject.Destroy(m_RequestEndRenditionCtrl.gameObject);
			m_RequestEndRenditionCtrl = null;
		}
		if (m_FatigueAndLeftMessageCtrl != null)
		{
			GameObject.Destroy(m_FatigueAndLeftMessageCtrl.gameObject);
			m_FatigueAndLeftMessageCtrl = null;
		}

		if (m_CommonSelectBGCtrl != null)
		{
			GameObject.Destroy(m_CommonSelectBGCtrl.gameObject);
			m_CommonSelectBGCtrl = null;
		}
		SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
	}

	//--------------------------------------------
	void OnDestroy()
	{
		AllDestroyGameObjectAndCtrl();
		SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
		if (SA.m_CommonDialogCtrl.IsOpen())
		{
			SA.m_CommonDialogCtrl.CloseRq();
		}
		if (SA.m_TutorialManager != null)
		{
			SA.m_TutorialManager.RemoveCanvasWithCommonMenu(SA.m_HeaderCtrl.GetObjectWithMenuButton());
		}
	}

	void Awake()
	{
		m_BaseDebug.on = true;
	}

	// Use this for initialization
	void Start()
	{
		Run();
		SA.m_HadoopLogManager.Add("MY_PAGE_START");
	}

	//--------------------------------------------
	public void ModeChange(MODE mode)
	{
		m_Mode = mode;

		if (SA.m_SQManager != null)
		{
			SA.m_SQManager.SetCurrentSQMode(mode.ToString());
		}
	}

	//--------------------------------------------
	public void AfterCloseModeChange(MODE mode)
	{
		m_AfterCloseMode = mode;
	}

	//--------------------------------------------
	void SetOnViewCharacter(string chara_id, bool isFirstSet)
	{
		var char_vo = SVO.chara_list.GetCharaVOByCharaId(chara_id);
		if (isFirstSet)
		{
			if (string.IsNullOrEmpty(SVO.user_data.substitute_chara_id))
			{
				//スケドル化ならナビキャラで表示
				if (SVO.user_data.favorite.GetCharaVO().is_salvage)
				{
					SVO.on_view_chara = new CharaVO();
					SVO.on_view_chara.chara_id = m_NaviCharaId;
					SVO.on_view_chara.costume_id = m_NaviCharaId;
					SVO.on_view_chara.background_id = SVO.user_data.favorite.GetCharaVO().background_id;
				}
				else if (char_vo != null)
				{
					SVO.on_view_chara = new CharaVO(char_vo);
				}
				else
				{
					char_vo = new CharaVO(SVO.user_data.favorite.GetCharaVO());
					SVO.on_view_chara = char_vo;
				}
			}
			else
			{
				SVO.on_view_chara = new CharaVO();
				SVO.on_view_chara.chara_id = SVO.user_data.substitute_chara_id;
				SVO.on_view_chara.level = SVO.user_data.substitute_chara_level;
				SVO.on_view_chara.max_level = SVO.user_data.substitute_chara_max_level;
				SVO.on_view_chara.trust_level = SVO.user_data.substitute_chara_trust_level;
				SVO.on_view_chara.trust_state = SVO.user_data.substitute_chara_trust_state;
				SVO.on_view_chara.costume_id = SVO.user_data.substitute_chara_costume_id;
				if (char_vo != null)
				{
					SVO.on_view_chara.background_id = char_vo.background_id;
				}
				else
				{
					SVO.on_view_chara.background_id = SVO.user_data.favorite.GetCharaVO().background_id;
				}
			}
			SVO.on_view_chara.GetClientMaster();
		}
		else
		{
			if (char_vo != null)
			{
				SVO.on_view_chara = new CharaVO(char_vo);
			}
			else
			{
				SVO.on_view_chara = new CharaVO();
				SVO.on_view_chara.chara_id = chara_id;
				SVO.on_view_chara.costume_id = chara_id;
			}
			SVO.on_view_chara.GetClientMaster();
		}
	}

	void SetCharacterVoice(string voice_id, bool isMyPage)
	{
		string voice_key = isMyPage ? MYPAGE_VOICE_KEY : EVENT_VOICE_KEY;
		SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
		SA.m_SoundManagerCtrl.LoadAsync(
			Adx2Const.CATEGORY.VOICE,
			voice_key,
			string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, voice_id),
			string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, voice_id)
			);
	}

	private void OnClickBackKey()
	{
		if (m_Mode != MODE.CLICK_LOOP)
		{
			return;
		}
		if (SA.m_WebViewCtrl.IsOpen())
		{
			return;
		}
		if (m_IsFatigueAndLeftEvent)
		{
			return;
		}

		SA.m_CommonDialogCtrl.SetLeftButtonImage(CommonDialogCtrl.BUTTON_PICTURE_ID.NEGATIVE);
		SA.m_CommonDialogCtrl.OpenRq(CommonDialogCtrl.DIALOG_SIZE.TWO_BUTTON, null, text_mast_Proxy.Get_string("APPLICATION_QUIT_TEXT"), true, text_mast_Proxy.Get_string("TEXT_NO"), () =>
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(1);
			SA.m_CommonDialogCtrl.CloseRq();
		}, false, string.Empty, null, true, text_mast_Proxy.Get_string("TEXT_YES"), () =>
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(0);
#if UNITY_EDITOR_OSX
			//Do nothing
#else
			Application.Quit();
#endif
		});
	}
	void Update()
	{
		switch (m_Mode)
		{
			//--------------------
			case MODE.START:
				m_BaseDebug.Log("開始");
				m_NaviCharaId = game_const_mast_Proxy.Get_string("NAVI_CHARA_ID");
				//チュートリアル中なら、強制でc01000
				if (!SVO.user_data.IsFinishedMyPageTutorial() && IsTriggerTutorial(MODE.NONE))
				{
					m_IsPossibleEmoteMove = false;
					SetOnViewCharacter("c01000", false);
				}
				else
				{
					SetOnViewCharacter(SVO.user_data.favorite.GetCharaVO().chara_id, true);
				}
				SVO.complete_request_no = RequestProxy.Load_RenditionPlayedRequestNOs();
				SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnClickBackKey);
				ModeChange(MODE.MYPAGE_API_INIT);
				break;

			//--------------------
			case MODE.MYPAGE_API_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				m_RecoverMode = MODE.MYPAGE_API_INIT;
				MemberProxy.GetMypageData();
				ModeChange(MODE.MYPAGE_API_LOOP);
				break;

			//--------------------
			case MODE.MYPAGE_API_LOOP:
				if (MemberProxy.m_GetMypage.m_callback_task_finish)
				{
					if (MemberProxy.m_GetMypage.GetStatusCode() == 1)
					{
						HandleError(MemberProxy.m_GetMypage.GetErrorCode());
					}
					else
					{
						for (int i = 0; i < SVO.mypageDataVo.UnReadOpeningEventDatas.Count; i++)
						{
							if (!StringExtension.IsNullOrNullStringOrEmpty(SVO.mypageDataVo.UnReadOpeningEventDatas[i].event_id) &&
								!StringExtension.IsNullOrNullStringOrEmpty(SVO.mypageDataVo.UnReadOpeningEventDatas[i].opening_scenario_id))
							{
								m_UnReadOpeningEventDatas.Add(SVO.mypageDataVo.UnReadOpeningEventDatas[i]);
							}
						}

						for (int i = 0; i < m_UnReadOpeningEventDatas.Count; i++)
						{
							m_BaseDebug.Log("m_UnReadOpeningEventDatas[" + i + "].event_id:" + m_UnReadOpeningEventDatas[i].event_id);
							m_BaseDebug.Log("m_UnReadOpeningEventDatas[" + i + "].opening_scenario_id:" + m_UnReadOpeningEventDatas[i].opening_scenario_id);
						}

						if (!SVO.user_data.IsFinishedMyPageTutorial())
						{
							//イベント再生させないため初期化
							m_UnReadOpeningEventDatas.Clear();
						}

						OutGameUtility.SecureCheck(OutGameUtility.SecureCheckScene.MYPAGE);
						//チュートリアル中いない
						if (SVO.user_data.IsFinishedMyPageTutorial())
						{
							//依頼提案設定
							if (SVO.m_IsPlaySetting_HomeProposalReq == 0)
							{
								m_BaseDebug.Log("IsPlaySetting_HomeProposalReq");
								SVO.request_proposal = null;
							}
							//疲労と放置設定
							if (SVO.m_IsPlaySetting_HomeBadMode == 0)
							{
								m_BaseDebug.Log("IsPlaySetting_HomeBadMode");
								PlayerPrefs.SetString("DailyLoginPlayFatigueEvent", "NULL");
								PlayerPrefs.SetString("DailyLoginPlayLeftEvent", "NULL");
							}
							ModeChange(MODE.REQUEST_CHECK_API_INIT);
						}
						else
						{
							//依頼提案を行わない
							SVO.request_proposal = null;
							PlayerPrefs.SetString("DailyLoginPlayFatigueEvent", "NULL");
							PlayerPrefs.SetString("DailyLoginPlayLeftEvent", "NULL");

							SA.m_APILoadingCtrl.CloseRq();

							var isFirstLogin = PlayerPrefs.GetString("DailyLoginFirst");
							if (!String.IsNullOrEmpty(isFirstLogin))
							{
								m_IsDailyFirstLogin = isFirstLogin == "true";
							}
							if (m_IsDailyFirstLogin)
							{
								ModeChange(MODE.SET_FATIGUE_AND_LEFT_EVENT);
							}
							else
							{
								ModeChange(MODE.UI_LOAD_INIT);
							}
						}
					}
				}
				break;
			//--------------------
			case MODE.REQUEST_CHECK_API_INIT:
				m_BaseDebug.Log("REQUEST CHECK API");
				m_RecoverMode = MODE.REQUEST_CHECK_API_INIT;
				RequestProxy.Check();
				ModeChange(MODE.REQUEST_CHECK_API_LOOP);
				break;

			//--------------------
			case MODE.REQUEST_CHECK_API_LOOP:
				if (RequestProxy.m_Check.m_callback_task_finish)
				{
					SA.m_APILoadingCtrl.CloseRq();
					if (RequestProxy.m_Check.GetStatusCode() == 1)
					{
						HandleError(RequestProxy.m_Check.GetErrorCode());
					}
					else
					{
						var completedRequestSlots = SVO.request_slots.FindAll(x => x.status == RequestSlotVO.STATUS_COMPLETED);
						for (int i = 0; i < completedRequestSlots.Count; ++i)
						{
							if (!SVO.complete_request_no.Contains(completedRequestSlots[i].request_no))
							{
								m_CompletedRequestSlots.Add(completedRequestSlots[i]);
								SVO.complete_request_no.Add(completedRequestSlots[i].request_no);
							}
						}

						if (completedRequestSlots.Count != SVO.complete_request_no.Count)
						{
							var completedRequestNo = new HashSet<long>(SVO.complete_request_no);
							var completedRequestNo2 = new HashSet<long>(completedRequestSlots.ConvertAll(x => x.request_no));

							completedRequestNo.SymmetricExceptWith(completedRequestNo2);
							var subLongs = new long[completedRequestNo.Count];
							completedRequestNo.CopyTo(subLongs, 0);
							for (int i = 0; i < subLongs.Length; ++i)
							{
								SVO.complete_request_no.Remove(subLongs[i]);
							}
						}

						RequestProxy.Save_RenditionPlayedRequestNOs(SVO.complete_request_no);
						ModeChange(MODE.REQUEST_PROPOSAL_API_INIT);
					}
				}
				break;

			//--------------------
			case MODE.REQUEST_PROPOSAL_API_INIT:
				m_BaseDebug.Log("依頼提案抽選");
				RequestProxy.Proposal();
				m_RecoverMode = MODE.REQUEST_PROPOSAL_API_INIT;
				SA.m_APILoadingCtrl.OpenRq();
				ModeChange(MODE.REQUEST_PROPOSAL_API_LOOP);
				break;

			//--------------------
			case MODE.REQUEST_PROPOSAL_API_LOOP:
				if (RequestProxy.m_Proposal.m_callback_task_finish)
				{
					SA.m_APILoadingCtrl.CloseRq();
					if (RequestProxy.m_Proposal.GetStatusCode() == 1)
					{
						HandleError(RequestProxy.m_Proposal.GetErrorCode());
					}
					else
					{
						if (SVO.m_IsPlaySetting_HomeProposalReq == 0)
						{
							m_ProposalEvent = false;
							SVO.request_proposal = null;
						}
						else
						{
							m_ProposalEvent = !(SVO.request_proposal == null);
						}

						var isFirstLogin = PlayerPrefs.GetString("DailyLoginFirst");
						if (!String.IsNullOrEmpty(isFirstLogin))
						{
							m_IsDailyFirstLogin = isFirstLogin == "true";
						}
						if (m_IsDailyFirstLogin)
						{
							ModeChange(MODE.SET_FATIGUE_AND_LEFT_EVENT);
						}
						else
						{
							ModeChange(MODE.UI_LOAD_INIT);
						}
					}
				}
				break;

			//--------------------
			case MODE.SET_FATIGUE_AND_LEFT_EVENT:
				//疲労と放置のみ定型イベント再生
				m_DailyLoginPlayFatigueEvent = CheckDailyLoginPlayFatigueEvent();
				m_DailyLoginPlayLeftEvent = CheckDailyLoginPlayLeftEvent();
				PlayerPrefs.SetString("DailyLoginFirst", "false");
				ModeChange(MODE.UI_LOAD_INIT);
				break;

			//--------------------
			case MODE.UI_LOAD_INIT:
				//コモン読み込み
				SA.m_CommonCanvasCtrl.SetFade2DIn();
				SA.m_HeaderCtrl.Init(false);
				SA.m_HeaderCtrl.SetActiveCommonObject(true);
				SA.m_HeaderCtrl.SetActiveUiObject(true);
				SA.m_HeaderCtrl.SetActiveBgObject(false);
				SA.m_HeaderCtrl.OpenRq();
				ModeChange(MODE.UI_LOAD_LOOP);
				break;
			case MODE.UI_LOAD_LOOP:
				if (m_MyPageUI == null)
				{
					break;
				}
				if (!SA.m_HeaderCtrl.IsOpen())
				{
					break;
				}
				//コモンリソースを取得した時点でMyPageUIもロードされている＝UIアサートバンドルは同等予定
				ModeChange(MODE.UI_CREATE_INIT);
				break;

			//--------------------
			case MODE.UI_CREATE_INIT:
				m_BaseDebug.Log("UI初期化");
				//モーションコントローラ初期化処理
				m_EmoteRenderImageCtrl.Init();
				//キャラクリック処理をセットし、キャラを押すと処理が実行される
				m_EmoteRenderImageCtrl.SetClickCallback(OnCharacterClickCallback);
				m_EmoteCtrl = m_EmoteRenderImageCtrl.m_EmoteCtrl;
				//モーションのプラットフォーム初期化処理
				m_EmoteCtrl.Init();
				//モーション読み込み処理
				m_EmoteCtrl.LoadPSB(null);
				//触れる箇所のボイス取得
				InitVoiceMaster();
				//音源読み込み
				SA.m_SoundManagerCtrl.LoadAsync(
					Adx2Const.CATEGORY.VOICE,
					MYPAGE_VOICE_KEY,
					string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, SVO.on_view_chara.voice_key_id),
					string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, SVO.on_view_chara.voice_key_id));
				//UIアサートバンドルのプレハブをGetして、変数にセットした後にボタンの初期化処理
				m_MyPageTickerCtrl.CloseRq();
				m_MyPageUICtrl.SetButtonCallbacks(
					OnGachaButtonCallback,
					OnDailyMissionButtonCallback,
					OnNoticeButtonCallback,
					OnPresentBoxButtonCallback,
					OnRequestButtonCallback,
					OnMissionButtonCallback
				);
				SA.m_HeaderCtrl.SetCallbackMenuButton(OnMenuButtonCallback);
				m_CharacterViewMessageCtrl.Init(false);

				//コモン選択UIの初期化
				if (!String.IsNullOrEmpty(SVO.on_view_chara.background_id) && m_CommonSelectBGCtrl != null)
				{
					m_CommonSelectBGCtrl.Init(SVO.on_view_chara.background_id);
				}

				//依頼達成演出の初期化
				if (m_CompletedRequestSlots.Count > 0 && m_RequestEndRenditionCtrl == null)
				{
					GameObject prefab = GameObject.Instantiate(m_MyPageUI.m_RequestStartEndRenditionPrefab);
					m_RequestEndRenditionCtrl = prefab.GetComponent<RequestStartEndRenditionCtrl>();
					m_RequestEndRenditionCtrl.transform.SetParent(m_RequestParent, false);
				}


				SA.m_HeaderCtrl.SetParent(m_HeaderParent);
				m_MyPageUICtrl.OpenRq();
				m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_MYPAGE_POSITION);
				m_MyPageTouchMaskCtrl.SetActive(false);
				ModeChange(MODE.UI_CREATE_LOOP);
				break;
			case MODE.UI_CREATE_LOOP:

				//UI初期化中か、アセット読み込み中の場合は、リターン
				{
					if (!m_MyPageTickerCtrl.IsClose())
					{
						break;
					}
					if (m_CompletedRequestSlots.Count > 0 && m_RequestEndRenditionCtrl == null)
					{
						break;
					}
					if (!m_EmoteCtrl.IsLoadedFile())
					{
						break;
					}
					if (!m_MyPageUICtrl.IsOpen())
					{
						break;
					}
					if (SA.m_SoundManagerCtrl.m_IsLoading)
					{
						break;
					}
					if (!m_MyPageBGCtrl.isLoadedBackground)
					{
						break;
					}
					if (m_CommonSelectBGCtrl != null && !String.IsNullOrEmpty(SVO.on_view_chara.background_id))
					{
						if (!m_CommonSelectBGCtrl.m_IsLoadCompleted)
						{
							break;
						}
					}
					ModeChange(MODE.MINI_CHARA_LOAD_INIT);
				}
				break;

			//--------------------
			case MODE.MINI_CHARA_LOAD_INIT:
				m_IsLoadedMiniChara = false;
				if (m_CompletedRequestSlots.Count > 0)
				{
					StartCoroutine(CompletedRequestMiniCharaLoad());
					ModeChange(MODE.MINI_CHARA_LOAD_LOOP);
				}
				else
				{
					ModeChange(MODE.BANNER_CREATE_INIT);
				}
				break;
			case MODE.MINI_CHARA_LOAD_LOOP:

				{
					if (!m_IsLoadedMiniChara)
					{
						break;
					}
					ModeChange(MODE.BANNER_CREATE_INIT);
				}
				break;

			//--------------------
			case MODE.BANNER_CREATE_INIT:
				//バナークラス
				List<MyPageBannerContentParam> contentParams = new List<MyPageBannerContentParam>();
				//やり取りするデータの管理
				SVO.m_HomeBannerDatas = LocalFileManager.LoadFromJson<LocalServerAssetData>("Server_Asset/Json", "HomeBanner");
				SVO.m_IsShopSaleByBanner = false;
				for (int i = 0; i < SVO.mypageDataVo.bannerDatas.Count; ++i)
				{
					BannerData bannerData = SVO.mypageDataVo.bannerDatas[i];
					if (SVO.user_data.next_quest_id == game_const_mast_Proxy.Get_string("QUESTIONARY_OPEN_QUEST_ID")
						&& "8" == bannerData.banner_type)
					{
						continue;
					}

					long updateTime = 0;
					if (SVO.m_HomeBannerDatas != null)
					{
						for (int j = 0; j < SVO.m_HomeBannerDatas.datas.Length; ++j)
						{
							if (SVO.m_HomeBannerDatas.datas[j].id == bannerData.image_path)
							{
								updateTime = SVO.m_HomeBannerDatas.datas[j].lastUpdateTime;
								break;
							}
						}
					}

					if ("10" == bannerData.banner_type)
					{
						SVO.m_IsShopSaleByBanner = true;
					}

					contentParams.Add(new MyPageBannerContentParam(
						bannerData.image_path,
						bannerData.priority,
						bannerData.banner_type,
						bannerData.url,
						bannerData.chapter_id,
						bannerData.chapter_type,
						bannerData.difficulty,
						bannerData.gacha_control_id,
						bannerData.server_url,
						bannerData.fileName,
						bannerData.updateTime,
						updateTime));
				}
				m_MyPageBannerCarouselScroll.Init(contentParams, OnBannerClickCallback);
				m_MyPageBannerCarouselScroll.SetActive(true);
				ModeChange(MODE.BANNER_CREATE_LOOP);
				break;
			case MODE.BANNER_CREATE_LOOP:

				{
					if (!m_MyPageBannerCarouselScroll.IsLoadCompleted())
					{
						break;
					}
					ModeChange(MODE.UI_OPEN_INIT);
				}
				break;

			//--------------------
			case MODE.UI_OPEN_INIT:
				m_BaseDebug.Log("UIオープン");
				//画面が明るくなるフェードを開始する。
				SA.m_CommonCanvasCtrl.Fade2DOut();
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				m_EmoteRenderImageCtrl.OpenRq();
				//告知やアドベンチャーが再生されているならマーキーは再生しない
				if (!IsCompleteUnReadEvent && !IsAnyADVEvent && !IsFatigueAndLeftEvents && SVO.mypageDataVo.marqueeDatas.Count != 0)
				{
					m_MyPageTickerCtrl.Pause(false);
					m_MyPageTickerCtrl.OpenRq();
				}
				//イベント演出再生中は非活性
				SA.m_HeaderCtrl.SetInteractiveHeaderButtonsWithColorChange(!IsEventSequence);
				m_MyPageUICtrl.SetButtonsInteractive(!IsEventSequence);
				m_MyPageBannerCarouselScroll.SetBannerInteractive(!IsEventSequence);

				//コモン選択UI表示
				if (m_CommonSelectBGCtrl != null)
				{
					if (String.IsNullOrEmpty(SVO.on_view_chara.background_id))
					{
						m_MyPageBGCtrl.gameObject.SetActive(true);
						m_CommonSelectBGCtrl.gameObject.SetActive(false);
					}
					else
					{
						var isDefaultBG = SVO.on_view_chara.background_id == SVO.on_view_chara.m_chara_mast_VO.default_bg;
						m_MyPageBGCtrl.gameObject.SetActive(isDefaultBG);
						m_CommonSelectBGCtrl.gameObject.SetActive(!isDefaultBG);
					}
				}
				SetCharacterVoice(SVO.on_view_chara.voice_key_id, true);
				if (!SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME))
				{
					SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME);
				}

				if (IsEventSequence)
				{
					SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				}
				ModeChange(MODE.UI_OPEN_LOOP);
				m_IsPlayHomeVoice = false;
				break;
			case MODE.UI_OPEN_LOOP:

				if (SA.m_CommonCanvasCtrl.IsFade())
				{
					break;
				}
				if (SA.m_SoundManagerCtrl.m_IsLoading)
				{
					break;
				}
				if (!m_EmoteRenderImageCtrl.IsOpen())
				{
					break;
				}
				if (!IsCompleteUnReadEvent && !IsAnyADVEvent && !IsFatigueAndLeftEvents && SVO.mypageDataVo.marqueeDatas.Count != 0)
				{
					if (!m_MyPageTickerCtrl.IsOpen())
					{
						break;
					}
				}

				if (!SVO.m_IsVisitMyPageOnce)
				{
					//テーブルお知らせ
					ModeChange(MODE.HOME_NEWS_BANNER_INIT);
				}
				else if (IsEventSequence || !SVO.m_IsVisitMyPageOnce || !m_IsPlayHomeVoice)
				{
					ModeChange(MODE.MYPAGE_OPEN_MESSAGE_OPEN_LOOP);
				}
				else
				{
					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					ModeChange(MODE.TUTORIAL_CHECK);
				}

				break;

			//--------------------
			case MODE.HOME_NEWS_BANNER_INIT:
				//APIが返ってくるまで入力禁止
				SA.m_APILoadingCtrl.OpenRq();
				m_RecoverMode = MODE.HOME_NEWS_BANNER_CLOSE_LOOP;
				SakashoAPIProxy.GetNewsURL_Call(
				response_GetURL =>
				{
					//APIが返ってきたので、入力可能
					SA.m_APILoadingCtrl.CloseRq();
					//keyが無い事は無い仕様のためnull checkしない
					var url = response_GetURL["url_with_token"] as string;
					SA.m_WebViewCtrl.SetUrl(url);
					SA.m_WebViewCtrl.OpenReqWithCloseCallback(() =>
					{
						if (IsEventSequence)
						{
							SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
						}
						ModeChange(MODE.HOME_NEWS_BANNER_CLOSE_LOOP);
					});
					ModeChange(MODE.CLICK_INIT);
				},
				error_GetURL =>
				{
					SA.m_APILoadingCtrl.CloseRq();
					HandleError(error_GetURL.ErrorCode);
				});
				ModeChange(MODE.HOME_NEWS_BANNER_WAIT);
				break;
			case MODE.HOME_NEWS_BANNER_WAIT:

				//おかえりボイス、Webview遷移中に表示されているおかえりボイスのメッセージは非表示にする
				if (m_EmoteVoiceSynchronicity.m_IsPlaying)
				{
					//ボイス再生中なら処理無し
					break;
				}
				//ボイスが終わったのでメッセージを非表示
				m_CharacterViewMessageCtrl.CloseRq();
				break;

			//--------------------
			case MODE.HOME_NEWS_BANNER_CLOSE_LOOP:
				if (!SA.m_WebViewCtrl.IsClose())
				{
					return;
				}

				m_ClickLock = true;
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);

				ModeChange(MODE.UNINSTALL_WARNING_DIALOG_OPEN_INIT);

				break;

			//--------------------
			case MODE.UNINSTALL_WARNING_DIALOG_OPEN_INIT:

				var lastLoginMonth = PlayerPrefs.GetInt(OutGameConst.key_LastLoginMonth, 0);
				var currentMonth = TimeUtil.GetNowDateTimeForSv().Month;
				lastLoginMonth = currentMonth;
				if (lastLoginMonth != currentMonth)
				{
					SA.m_CommonDialogCtrl.OpenRq(CommonDialogCtrl.DIALOG_SIZE.TWO_BUTTON, null, text_mast_Proxy.Get_string("UNINSTALL_WARNING_MESSAGE"), false, string.Empty, null, true, text_mast_Proxy.Get_string("TEXT_CLOSE"), () =>
					{
						SA.m_SoundManagerCtrl.PlayCommonSE(1);
						PlayerPrefs.SetInt(OutGameConst.key_LastLoginMonth, currentMonth);
						if (IsEventSequence || !SVO.m_IsVisitMyPageOnce)
						{
							ModeChange(MODE.MYPAGE_OPEN_MESSAGE_OPEN_LOOP);
						}
						else
						{
							ModeChange(MODE.TUTORIAL_CHECK);
						}
						if (SVO.m_DrawLineLinkWarningDialog)
						{
							ModeChange(MODE.LINE_LINK_WARNING_DIALOG_OPEN_INIT);
						}
						SA.m_CommonDialogCtrl.CloseRq();
					});
					ModeChange(MODE.HOME_NEWS_BANNER_WAIT);
				}
				else
				{
					if (IsEventSequence || !SVO.m_IsVisitMyPageOnce)
					{
						ModeChange(MODE.MYPAGE_OPEN_MESSAGE_OPEN_LOOP);
					}
					else
					{
						ModeChange(MODE.TUTORIAL_CHECK);
					}
					if (SVO.m_DrawLineLinkWarningDialog)
					{
						ModeChange(MODE.LINE_LINK_WARNING_DIALOG_OPEN_INIT);
					}
				}
				break;

			//--------------------
			case MODE.LINE_LINK_WARNING_DIALOG_OPEN_INIT:
				DrawLineLinkWarningDialog();
				ModeChange(MODE.HOME_NEWS_BANNER_WAIT);
				break;

			//--------------------
			case MODE.MYPAGE_OPEN_MESSAGE_OPEN_LOOP:

				if (m_EmoteVoiceSynchronicity.m_IsPlaying)
				{
					//ボイス再生中なら処理無し
					break;
				}
				m_CharacterViewMessageCtrl.CloseRq();

				ModeChange(MODE.MYPAGE_OPEN_MESSAGE_CLOSE_LOOP);
				break;

			//--------------------
			case MODE.MYPAGE_OPEN_MESSAGE_CLOSE_LOOP:
				if (!m_CharacterViewMessageCtrl.IsClose())
				{
					break;
				}
				//告知イベントを開く
				if (IsCompleteUnReadEvent)
				{
					m_BaseDebug.Log("告知用イベント再生開始");
					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					SA.m_CommonCanvasCtrl.Fade2DIn();
					ModeChange(MODE.ADV_EVENT_START_INIT);
				}
				//完了した依頼の演出
				else if (IsCompleteQuests)
				{
					m_BaseDebug.Log("IsPlaySetting_HomeCompletedReq");
					ModeChange(MODE.COMPLETE_REQUEST_RENDITION_LOAD_INIT);
				}
				//依頼提案を開く
				else if (IsAnyADVEvent)
				{
					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					SA.m_CommonCanvasCtrl.Fade2DIn();
					ModeChange(MODE.ADV_EVENT_START_INIT);
				}
				//疲労と放置を開く
				else if (IsFatigueAndLeftEvents)
				{
					ModeChange(MODE.ADV_EVENT_OPEN_INIT);
				}
				else
				{
					if (!SVO.m_IsVisitMyPageOnce)
					{
						SVO.m_IsVisitMyPageOnce = true;
						PlayLoginVoice();
					}
					else if (!m_IsPlayHomeVoice)
					{
						PlayVoiceTrustLevel();
					}
					m_IsPlayHomeVoice = true;
					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					SA.m_HeaderCtrl.SetInteractiveHeaderButtonsWithColorChange(true);
					m_MyPageUICtrl.SetButtonsInteractive(true);
					m_MyPageBannerCarouselScroll.SetBannerInteractive(true);
					ModeChange(MODE.TUTORIAL_CHECK);
				}
				break;

			//--------------------
			case MODE.ADV_EVENT_OPEN_INIT:
				CharaProxy.List();
				SA.m_APILoadingCtrl.OpenRq();
				SA.m_CommonCanvasCtrl.Fade2DIn();
				ModeChange(MODE.ADV_EVENT_OPEN_LOOP);
				break;

			//--------------------
			case MODE.ADV_EVENT_OPEN_LOOP:
				if (CharaProxy.m_List.m_callback_task_finish)
				{
					if (CharaProxy.m_List.GetStatusCode() == 1)
					{
						HandleError(CharaProxy.m_List.GetErrorCode());
					}
					else
					{
						if (!SA.m_CommonCanvasCtrl.IsFade2DIn())
						{
							break;
						}
						SA.m_APILoadingCtrl.CloseRq();
						SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
						ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_INIT);
					}
				}
				break;

			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_INIT:
				if (m_DailyLoginPlayFatigueEvent)
				{
					SetOnViewCharacter(PlayerPrefs.GetString("DailyLoginPlayFatigueEvent"), false);
					m_FatigueAndLeftVoiceKeys.Add(SVO.on_view_chara.chara_id);
					m_MyPageBGCtrl.LoadBackground(SVO.on_view_chara.background_id);
				}
				else if (m_DailyLoginPlayLeftEvent)
				{
					m_FatigueAndLeftVoiceKeys.Add(SVO.on_view_chara.chara_id);
					SetOnViewCharacter(PlayerPrefs.GetString("DailyLoginPlayLeftEvent"), false);
					m_MyPageBGCtrl.LoadBackground(SVO.on_view_chara.background_id);
				}
				else
				{
					SetOnViewCharacter(SVO.user_data.favorite.GetCharaVO().chara_id, true);
					m_MyPageBGCtrl.ReturnNormalBackground();
				}

				m_EmoteCtrl.Init();
				m_EmoteCtrl.LoadPSB(null);
				SetCharacterVoice(SVO.on_view_chara.voice_key_id, false);
				ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_LOOP);
				break;

			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_LOOP:
				if (m_FatigueAndLeftMessageCtrl == null)
				{
					break;
				}
				if (!m_EmoteCtrl.IsLoadedFile())
				{
					break;
				}
				if (!m_MyPageBGCtrl.isLoadedBackground)
				{
					break;
				}
				m_IsFatigueAndLeftEvent = false;
				m_FatigueAndLeftMessageCtrl.messageCtrl.Init();

				if (m_DailyLoginPlayFatigueEvent)
				{
					m_FatigueAndLeftVoiceKey = OutGameConst.myPageFatigueVoiceKey;
					m_DailyLoginPlayFatigueEvent = false;
					PlayerPrefs.SetString("DailyLoginPlayFatigueEvent", "NULL");
					ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_OPEN_INIT);
				}
				else if (m_DailyLoginPlayLeftEvent)
				{
					m_FatigueAndLeftVoiceKey = OutGameConst.myPageLeftVoiceKey;
					m_DailyLoginPlayLeftEvent = false;
					PlayerPrefs.SetString("DailyLoginPlayLeftEvent", "NULL");
					ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_OPEN_INIT);
				}
				else
				{
					ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_END_INIT);
					break;
				}
				m_FatigueAndLeftMessageCtrl.OpenRq();
				SA.m_HeaderCtrl.CloseRq();
				m_MyPageUICtrl.CloseRq();
				m_MyPageTickerCtrl.CloseRq();

				break;

			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_OPEN_INIT:
				//オープン完了待ち
				if (!m_FatigueAndLeftMessageCtrl.IsOpen())
				{
					break;
				}
				//ヘッダーを隠した
				if (!SA.m_HeaderCtrl.IsClose())
				{
					break;
				}
				//マイページUIを隠した
				if (!m_MyPageUICtrl.IsClose())
				{
					break;
				}
				//ティッカーを隠した
				if (!m_MyPageTickerCtrl.IsClose())
				{
					break;
				}
				m_IsFatigueAndLeftEvent = true;
				for (int i = 0; i < SVO.on_view_chara.m_chara_voice_mast_VOs.Count; i++)
				{
					if (SVO.on_view_chara.m_chara_voice_mast_VOs[i].voice_id == m_FatigueAndLeftVoiceKey)
					{
						m_LoginVoiceMast = SVO.on_view_chara.m_chara_voice_mast_VOs[i];
					}
				}

				string[] texts = OutGameUtility.ParseMessage(m_LoginVoiceMast.message);
				m_FatigueAndLeftMessageCtrl.messageCtrl.SetMessage(texts[0], texts[1], texts[2], SVO.on_view_chara.m_chara_mast_VO.chara_name);
				m_FatigueAndLeftMessageCtrl.screenButtonCtrl.Init(OnFatigueAndLeftMessage);

				m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_CENTER_POSITION);

				SA.m_CommonCanvasCtrl.Fade2DOut();
				ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_OPEN_LOOP);
				break;

			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_OPEN_LOOP:
				if (SA.m_CommonCanvasCtrl.IsFade2DOut())
				{
					m_FatigueAndLeftMessageCtrl.messageCtrl.MessageOpen();
					m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id, m_EmoteCtrl, m_FatigueAndLeftVoiceKey, m_EmoteVoiceParameter, false);
					ModeChange(MODE.CLICK_INIT);
				}
				break;
			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_CLOSE_INIT:
				SA.m_CommonCanvasCtrl.Fade2DIn();
				ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_CLOSE_LOOP);
				break;

			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_CLOSE_LOOP:
				if (SA.m_CommonCanvasCtrl.IsFade2DIn())
				{
					ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_INIT);
				}
				break;

			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_END_INIT:
				//ヘッダーを表示する
				SA.m_HeaderCtrl.OpenRq();
				m_MyPageUICtrl.OpenRq();
				SA.m_HeaderCtrl.SetInteractiveHeaderButtonsWithColorChange(true);
				m_MyPageUICtrl.SetButtonsInteractive(true);
				m_MyPageBannerCarouselScroll.SetBannerInteractive(true);
				if (SVO.mypageDataVo.marqueeDatas.Count != 0)
				{
					m_MyPageTickerCtrl.Pause(false);
					m_MyPageTickerCtrl.OpenRq();
				}

				for (int i = 0; i < m_FatigueAndLeftVoiceKeys.Count; i++)
				{
					SA.m_SoundManagerCtrl.UnloadByCategoryAndName(Adx2Const.CATEGORY.VOICE, m_FatigueAndLeftVoiceKeys[i]);
				}
				m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_MYPAGE_POSITION);

				m_FatigueAndLeftMessageCtrl.CloseRq();
				m_FatigueAndLeftMessageCtrl.screenButtonCtrl.gameObject.SetActive(false);
				ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_END_LOOP);
				break;

			//--------------------
			case MODE.FATIGUE_AND_LEFT_EVENT_END_LOOP:
				//表示完了待ち
				if (!m_FatigueAndLeftMessageCtrl.IsClose())
				{
					break;
				}
				//ヘッダーを表示した
				if (!SA.m_HeaderCtrl.IsOpen())
				{
					break;
				}
				//マイページUIを表示した
				if (!m_MyPageUICtrl.IsOpen())
				{
					break;
				}
				//ティッカーを表示した
				if (SVO.mypageDataVo.marqueeDatas.Count != 0)
				{
					if (!m_MyPageTickerCtrl.IsOpen())
					{
						break;
					}
				}
				SA.m_CommonCanvasCtrl.Fade2DOut();
				ModeChange(MODE.MYPAGE_OPEN_MESSAGE_CLOSE_LOOP);
				break;

			//--------------------
			case MODE.ADV_EVENT_START_INIT:
				m_BaseDebug.Log("イベント再生");
				var adventureEventId = string.Empty;
				if (IsCompleteUnReadEvent)
				{
					adventureEventId = m_UnReadOpeningEventDatas[0].opening_scenario_id;
				}
				else if (m_ProposalEvent)
				{
					adventureEventId = SVO.request_proposal.scenario_id;
					m_ProposalEvent = false;
				}
				//アドベンチャー初期化
				SVO._AdventureScriptParsed = null;
				SVO._AdventureIsReady = true;
				SVO._AdventureCharaID = String.Empty;
				SVO._AdventureScenarioID = adventureEventId;
				SVO._AdventureCallCsRead = false;
				SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.ADVENTURE, OnCompletedAdventureLoad);
				ModeChange(MODE.ADV_EVENT_START_WAIT);
				break;

			//--------------------
			case MODE.ADV_EVENT_START_WAIT:
				if ((null != m_SqAdventureCtrl) && m_SqAdventureCtrl.IsFinish())
				{
					OnFinishAdventure();
				}
				break;
			case MODE.ADV_EVENT_LOOP:
				if ((null != m_SqAdventureCtrl) && m_SqAdventureCtrl.IsFinish())
				{
					OnFinishAdventure();
				}
				break;
			//--------------------
			case MODE.READ_EVENT_API_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				m_RecoverMode = MODE.READ_EVENT_API_INIT;
				QuestProxy.ScenarioReadCall(
					_chapter_id: m_UnReadOpeningEventDatas[0].event_id,
					_scenario_id: m_UnReadOpeningEventDatas[0].opening_scenario_id);
				ModeChange(MODE.READ_EVENT_API_LOOP);
				break;

			//--------------------
			case MODE.READ_EVENT_API_LOOP:
				if (QuestProxy.m_ScenarioReadCall.m_callback_task_finish)
				{
					if (QuestProxy.m_ScenarioReadCall.GetStatusCode() == 1)
					{
						HandleError(QuestProxy.m_ScenarioReadCall.GetErrorCode());
					}
					else
					{
						SA.m_APILoadingCtrl.CloseRq();
						m_UnReadOpeningEventDatas.RemoveAt(0);
						if (m_UnReadOpeningEventDatas.Count == 0)
						{
							ModeChange(MODE.MYPAGE_REOPEN_INIT);
						}
						else
						{
							ModeChange(MODE.ADV_EVENT_START_INIT);
						}
					}
				}
				break;

			//--------------------
			case MODE.MYPAGE_REOPEN_INIT:
				m_BaseDebug.Log("マイページ再オープン");
				SA.m_CommonCanvasCtrl.Fade2DOut();
				SA.m_HeaderCtrl.OpenRq();
				m_MyPageUICtrl.OpenRq();
				if (!IsCompleteUnReadEvent && !IsAnyADVEvent && !IsFatigueAndLeftEvents && SVO.mypageDataVo.marqueeDatas.Count != 0)
				{
					m_MyPageTickerCtrl.Pause(false);
					m_MyPageTickerCtrl.OpenRq();
				}
				//イベント演出再生中は非活性
				SA.m_HeaderCtrl.SetInteractiveHeaderButtonsWithColorChange(!IsEventSequence);
				m_MyPageUICtrl.SetButtonsInteractive(!IsEventSequence);
				m_MyPageBannerCarouselScroll.SetBannerInteractive(!IsEventSequence);
				m_MyPageBGCtrl.gameObject.SetActive(true);
				if (!SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME))
				{
					SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME);
				}
				ModeChange(MODE.MYPAGE_REOPEN_LOOP);
				break;

			//--------------------
			case MODE.MYPAGE_REOPEN_LOOP:
				//ティッカー、UIを表示中は待機
				{
					if (!SA.m_CommonCanvasCtrl.IsFade2DOut())
					{
						break;
					}
					if (!SA.m_HeaderCtrl.IsOpen())
					{
						break;
					}
					if (!m_MyPageUICtrl.IsOpen())
					{
						break;
					}
					if (!IsCompleteUnReadEvent && !IsAnyADVEvent && !IsFatigueAndLeftEvents && SVO.mypageDataVo.marqueeDatas.Count != 0)
					{
						if (!m_MyPageTickerCtrl.IsOpen())
						{
							break;
						}
					}

					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					ModeChange(MODE.MYPAGE_OPEN_MESSAGE_CLOSE_LOOP);
				}
				break;
			//--------------------
			case MODE.COMPLETE_REQUEST_RENDITION_LOAD_INIT:
				m_RequestEndRenditionCtrl.Init(m_CompletedRequestSlots[0].chara_id, OnSkipRequestRendition);
				SetCharacterVoice(m_CompletedRequestSlots[0].chara_id, false);
				SA.m_CommonCanvasCtrl.SetActiveTouchMask(true);
				ModeChange(MODE.COMPLETE_REQUEST_RENDITION_LOAD_LOOP);
				break;
			case MODE.COMPLETE_REQUEST_RENDITION_LOAD_LOOP:

				{
					if (m_RequestEndRenditionCtrl.IsLoading())
					{
						break;
					}
					if (SA.m_SoundManagerCtrl.m_IsLoading)
					{
						break;
					}

					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					ModeChange(MODE.COMPLETE_REQUEST_RENDITION_PLAY_INIT);
				}
				break;
			case MODE.COMPLETE_REQUEST_RENDITION_PLAY_INIT:
				m_BaseDebug.LogFormat("RequestSlot {0} is Completed.", m_CompletedRequestSlots[0].slot_no);
				m_RequestEndRenditionCtrl.OpenRq(RequestStartEndRenditionCtrl.MODE_END);
				SA.m_SoundManagerCtrl.PlayVoice(OutGameConst.requestEndVoiceKey, 1.0f, 1.0f);
				ModeChange(MODE.COMPLETE_REQUEST_RENDITION_PLAY_LOOP);
				break;
			case MODE.COMPLETE_REQUEST_RENDITION_PLAY_LOOP:
				{
					if (!m_RequestEndRenditionCtrl.m_IsOpen)
					{
						break;
					}
					ModeChange(MODE.COMPLETE_REQUEST_RENDITION_END_WAIT);
					break;
				}
			case MODE.COMPLETE_REQUEST_RENDITION_END_WAIT:
				{
					if (!m_RequestEndRenditionCtrl.IsClose())
					{
						break;
					}
					if (SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
					{
						break;
					}
					SA.m_SoundManagerCtrl.UnloadByCategoryAndName(Adx2Const.CATEGORY.VOICE, m_CompletedRequestSlots[0].chara_id);
					m_CompletedRequestSlots.RemoveAt(0);
					if (IsCompleteQuests)
					{
						m_BaseDebug.Log("IsPlaySetting_HomeCompletedReq");
						ModeChange(MODE.COMPLETE_REQUEST_RENDITION_LOAD_INIT);
					}
					else
					{
						RequestProxy.Save_RenditionPlayedRequestNOs(SVO.complete_request_no);
						SetCharacterVoice(SVO.on_view_chara.voice_key_id, false);
						ModeChange(MODE.COMPLETE_REQUEST_RENDITION_END);
					}
				}
				break;
			case MODE.COMPLETE_REQUEST_RENDITION_END:
				{
					if (SA.m_SoundManagerCtrl.m_IsLoading)
					{
						break;
					}

					SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
					ModeChange(MODE.MYPAGE_OPEN_MESSAGE_CLOSE_LOOP);
				}
				break;
			//--------------------
			case MODE.CLICK_INIT:

				m_ClickLock = false;
				m_InputWaitElapseTime = 0f;
				m_LeftAnimPlayTime = 0f;
				ModeChange(MODE.CLICK_LOOP);
				break;

			//--------------------
			case MODE.CLICK_LOOP:
				if (SA.m_WebViewCtrl.IsOpen())
				{
					return;
				}
				if (m_IsFatigueAndLeftEvent)
				{
					m_FatigueAndLeftMessageCtrl.messageCtrl.UpdateTextSending(false);
					return;
				}
				if (!m_isOpenCommonMenu && SA.m_CommonMenuCtrl.IsOpen())
				{
					m_isOpenCommonMenu = true;
					m_MyPageBannerCarouselScroll.SetTimerScroll(false);
					m_MyPageTickerCtrl.Pause(true);
				}
				if (m_isOpenCommonMenu && SA.m_CommonMenuCtrl.IsClose())
				{
					m_isOpenCommonMenu = false;
					m_MyPageBannerCarouselScroll.SetTimerScroll(true);
					m_MyPageTickerCtrl.Pause(false);
				}
				if (!m_isOpenCommonMenu && !m_IsAnimClickTalk)
				{
					//入力時間を超えてない場合には再生しない
					UpdateLeaveAnimation();
				}

				//キャラがタッチセリフ言わせた時に会話テキスト閉める
				if (m_IsAnimClickTalk && !m_EmoteCtrl.IsPlayingAnimation())
				{
					m_IsAnimClickTalk = false;
					m_EmoteCtrl.PlayDefaultAnimation();
					m_CharacterViewMessageCtrl.CloseRq();
				}
				//放置キャラにしゃべらせて、指定時間経過したらメッセージを非表示にする
				if (m_IsAnimLeaveNoVoice)
				{
					m_TalkTimer -= Time.deltaTime;
					if (m_TalkTimer <= 0)
					{
						m_IsAnimLeaveNoVoice = false;
						m_EmoteCtrl.PlayDefaultAnimation();
						m_CharacterViewMessageCtrl.CloseRq();
					}
				}
				break;

			//--------------------
			case MODE.NEWS_INIT:

				//APIが返ってくるまで入力禁止
				SA.m_APILoadingCtrl.OpenRq();
				SakashoAPIProxy.GetNewsURL_Call(
				response_GetURL =>
				{
					//APIが返ってきたので、入力可能
					SA.m_APILoadingCtrl.CloseRq();
					//keyが無い事は無い仕様のためnull checkしない
					var url = (response_GetURL["url_with_token"] as string);
					SA.m_WebViewCtrl.SetUrl(url);
					SA.m_WebViewCtrl.OpenRq();
				},
				error_GetURL =>
				{
					SA.m_APILoadingCtrl.CloseRq();
					HandleError(error_GetURL.ErrorCode);
				});

				ModeChange(MODE.NEWS_LOOP);
				break;
			//--------------------
			case MODE.NEWS_LOOP:
				if (!SA.m_WebViewCtrl.IsOpen())
				{
					//Webオープン待ち
					//Loopなのでreturn
					return;
				}
				//WEBを開いたら表示(継続処理をされたとしても、入力禁止状態のままなので、
				//WEBを閉じられるまで継続処理が呼ばれることはない、ので処理無し)
				ModeChange(MODE.CLICK_INIT);
				break;

			//--------------------
			case MODE.COMMON_MENU_OPEN_INIT:
				if (SA.m_TutorialManager != null)
				{
					SA.m_TutorialManager.InitWithMyPage();
				}
				ModeChange(MODE.COMMON_MENU_OPEN_LOOP);
				break;

			//--------------------
			case MODE.COMMON_MENU_OPEN_LOOP:
				if (!SA.m_CommonMenuCtrl.IsOpen())
				{
					//メニューオープン待ち
					break;
				}
				if (SA.m_TutorialManager != null)
				{
					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.CHARACTER)
					{
						SA.m_TutorialManager.InitWithMyPage();
						SA.m_CommonMenuCtrl.SetActiveTapIcon(true);
						SA.m_CommonMenuCtrl.SetPositionTapIcon(SA.m_CommonMenuCtrl.transform.position, TutorialManager.COMMONMENU_CHARACTER_BUTTON_OFFSET);
					}
					else if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.ACCESSORY)
					{
						SA.m_TutorialManager.InitWithMyPage();
						SA.m_CommonMenuCtrl.SetActiveTapIcon(true);
						SA.m_CommonMenuCtrl.SetPositionTapIcon(SA.m_CommonMenuCtrl.transform.position, TutorialManager.COMMONMENU_ACCESSORY_BUTTON_OFFSET);
					}
				}
				ModeChange(MODE.CLICK_LOOP);
				break;

			//--------------------
			case MODE.CLOSE_INIT:
				m_BaseDebug.Log("クローズ");
				if (SVO.request_proposal == null)
				{
					SA.m_CommonCanvasCtrl.Fade2DIn();
				}
				SA.m_ChangeViewLoadingCtrl.OpenRq();
				SA.m_SoundManagerCtrl.StopAllVoice();

				ModeChange(MODE.CLOSE_LOOP);
				break;

			//--------------------
			case MODE.CLOSE_LOOP:
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
				{
					break;
				}
				if (!SA.m_CommonCanvasCtrl.IsFade2DIn())
				{
					break;
				}

				SA.m_CommonCanvasCtrl.SetActiveTouchMask(false);
				SA.m_CommonCanvasCtrl.SetFade2DOut();

				AllDestroyGameObjectAndCtrl();
				m_Mode = m_AfterCloseMode;
				ChangeSQ();
				ModeChange(MODE.NONE);
				break;
			//--------------------
			case MODE.TUTORIAL_CHECK:
				if (IsTriggerTutorial(MODE.CLICK_LOOP))
				{
					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.REWARD)
					{
						ModeChange(MODE.TUTORIAL_REWARD_API_INIT);
					}
					else
					{
						ModeChange(MODE.TUTORIAL_LOAD_INIT);
					}
				}
				else
				{
					//マーキーの再生
					if (SVO.mypageDataVo.marqueeDatas.Count != 0)
					{
						if (!(m_MyPageTickerCtrl.IsStartScroll()))
						{
							m_MyPageTickerCtrl.StartScroll();
						}
					}
					ShowReviewDialog();
					ModeChange(MODE.CLICK_INIT);
				}
				break;
			//--------------------
			case MODE.TUTORIAL_REWARD_API_INIT:
				m_RecoverMode = MODE.TUTORIAL_REWARD_API_INIT;
				SA.m_APILoadingCtrl.OpenRq();
				MemberProxy.GetTutorialSkipReward();
				ModeChange(MODE.TUTORIAL_REWARD_API_LOOP);
				break;
			case MODE.TUTORIAL_REWARD_API_LOOP:
				if (MemberProxy.m_GetTutorialSkipReward.m_callback_task_finish)
				{
					if (MemberProxy.m_GetTutorialSkipReward.GetStatusCode() == 1)
					{
						SA.m_APILoadingCtrl.CloseRq();
						HandleError(MemberProxy.m_GetTutorialSkipReward.GetErrorCode());
					}
					else
					{
						ModeChange(MODE.TUTORIAL_REWARD_FINISH_API_INIT);
					}
				}
				break;

			case MODE.TUTORIAL_REWARD_FINISH_API_INIT:
				ModeChange(MODE.TUTORIAL_REWARD_FINISH_API_LOOP);
				SendFinishRewardTutorial();
				break;

			case MODE.TUTORIAL_REWARD_FINISH_API_LOOP:
				//通信待ち
				break;

			//--------------------
			case MODE.TUTORIAL_LOAD_INIT:
				SA.m_APILoadingCtrl.OpenRq();
				CreateTutorialManager();
				ModeChange(MODE.TUTORIAL_LOAD_LOOP);
				break;
			case MODE.TUTORIAL_LOAD_LOOP:

				{
					if (SA.m_TutorialManager == null)
					{
						break;
					}
					SA.m_APILoadingCtrl.CloseRq();
					ModeChange(MODE.TUTORIAL_INIT);
				}
				break;

			//--------------------
			case MODE.TUTORIAL_INIT:

				SA.m_TutorialManager.InitWithMyPage();
				SA.m_TutorialManager.transform.SetAsFirstSibling();
				SetTutorialGuide();
				ModeChange(MODE.CLICK_INIT);
				break;
			case MODE.TUTORIAL_LOOP:
				//何もしない
				break;
		}
	}
	//--------------------
	private void ChangeSQ()
	{
		SA.m_HeaderCtrl.ResetParent();

		//クエスト開く
		if (m_AfterCloseMode == MODE.QUEST_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.QUEST_PAGE);
		}
		//依頼一覧を開く
		else if (m_AfterCloseMode == MODE.REQUEST_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.REQUEST);
		}
		//アクセサリを開く
		else if (m_AfterCloseMode == MODE.ACCESSORY_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.ACCESSORY);
		}
		//プレゼントボックスを開く
		else if (m_AfterCloseMode == MODE.PRESENT_BOX_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.PRESENT_BOX);
		}
		//編成を開く
		else if (m_AfterCloseMode == MODE.PARTY_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.PARTY);
		}
		//ショップを開く
		else if (m_AfterCloseMode == MODE.SHOP_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.SHOP);
		}
		//ガチャを開く
		else if (m_AfterCloseMode == MODE.GACHA_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.GACHA);
		}
		//キャラ詳細を開く
		else if (m_AfterCloseMode == MODE.CHARACTER_INFO_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.CHARACTER_LIST);
		}
		//デイリーミッションを開く
		else if (m_AfterCloseMode == MODE.DAILY_MISSION_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.DAILY_MISSION);
		}
		//お知らせを開く
		else if (m_AfterCloseMode == MODE.NOTICE_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.NOTICE);
		}
		//Story(イベント一覧)を開く
		else if (m_AfterCloseMode == MODE.SCENARIO_MISSION_LOOP)
		{
			SA.m_SQManager.LoadAsync(SQManager.SQ.SCENARIO_MISSION);
		}
	}

	private void OnFatigueAndLeftMessage()
	{
		if (m_ClickLock)
		{
			return;
		}
		m_ClickLock = true;

		if (m_FatigueAndLeftMessageCtrl.messageCtrl.isPlay)
		{
			m_BaseDebug.Log("SKIP MESSAGE");
			m_FatigueAndLeftMessageCtrl.messageCtrl.UpdateTextSending(true);
			ModeChange(MODE.CLICK_INIT);
		}
		else
		{
			ModeChange(MODE.FATIGUE_AND_LEFT_EVENT_CLOSE_INIT);
		}

	}

	private const string MYPAGE_VOICE_KEY = "mypage_voice";
	private const string EVENT_VOICE_KEY = "event_voice";
	[SerializeField]
	private EmoteVoiceSynchronicity m_EmoteVoiceSynchronicity;
	private string m_FatigueAndLeftVoiceKey = string.Empty;

	//-----------------------------------------------------------------
	public bool m_ClickLock = true;
	private string m_PlayTalkSEKey = string.Empty;
	private List<List<chara_voice_mast_VO>> m_TouchVoices = new List<List<chara_voice_mast_VO>>();
	private chara_voice_mast_VO m_LoginVoiceMast = new chara_voice_mast_VO();

	private TutorialManager.PROGRESS_MYPAGE m_TutorialProgress;

	private List<string> m_FatigueAndLeftVoiceKeys = new List<string>();
	private EmoteVoiceParameter m_EmoteVoiceParameter = new EmoteVoiceParameter();

	//-----------------------------------------------------------------
	//信頼Lv別ボイスの境界となる信頼Lv
	public int[] trustLevelArray = new int[3];//1行にまとめると見にくいので

	private string m_NaviCharaId;
	private bool m_IsLoadedMiniChara;
	private bool m_IsPossibleEmoteMove = true;
	private static Dictionary<string, int> s_bannerType;

	private void OnFinishAdventure()
	{
		UnityEngine.Object.Destroy(m_SqAdventureCtrl.gameObject);
		m_SqAdventureCtrl = null;
		SA.m_SQManager.Unload(SQManager.SQ.ADVENTURE);

		SA.m_CommonCanvasCtrl.SetFade2DIn();

		//イベント未読者
		if (IsCompleteUnReadEvent)
		{
			ModeChange(MODE.READ_EVENT_API_INIT);
		}
		//イベント設定済
		else if (IsAnyADVEvent)
		{
			ModeChange(MODE.ADV_EVENT_START_INIT);
		}
		else
		{
			m_MyPageBannerCarouselScroll.SetTimerScroll(true);
			if (SVO.request_proposal != null)
			{
				if (SVO._AdventureSelectorReturnValue == ScriptCommandConst.ANSWER_YES)
				{
					SVO._AdventureSelectorReturnValue = ScriptCommandConst.ANSWER_DEFAULT;
					m_AfterCloseMode = MODE.REQUEST_LOOP;
					ModeChange(MODE.CLOSE_INIT);
					return;
				}
				else
				{
					SVO._AdventureSelectorReturnValue = ScriptCommandConst.ANSWER_DEFAULT;
					SVO.request_proposal = null;
				}
			}
			ModeChange(MODE.MYPAGE_REOPEN_INIT);
		}
	}

	IEnumerator CoroutineAdvIn()
	{
		while (!m_SqAdventureCtrl.IsLoadFinish())
		{
			m_BaseDebug.Log(".");
			yield return null;
		}

		SA.m_HeaderCtrl.CloseRq();
		while (!(SA.m_HeaderCtrl.IsClose()))
		{
			yield return null;
		}
		SA.m_APILoadingCtrl.CloseRq();
		SA.m_CommonCanvasCtrl.Fade2DOut();

		yield return new WaitForSeconds(1f);
		m_SqAdventureCtrl.StartAdv(true);
		m_MyPageBannerCarouselScroll.SetTimerScroll(false);

		m_MyPageBGCtrl.gameObject.SetActive(false);
		ModeChange(MODE.ADV_EVENT_LOOP);

		yield break;
	}

	void UpdateLeaveAnimation()
	{
		if (!m_IsPossibleEmoteMove)
		{
			return;
		}
		//キャラがアニメーションしてないとき
		if (!m_EmoteCtrl.IsPlayingAnimation())
		{
			// 経過時間を指定時間と比較し、何も言わない場合と放置ボイスをしゃべらせる判定を取る
			m_InputWaitElapseTime += Time.deltaTime;
			m_LeftAnimPlayTime += Time.deltaTime;

			if (m_LeftAnimPlayTime >= OutGameConst.myPageLeaveNoVoiceWaitTime && m_InputWaitElapseTime < OutGameConst.myPageLeaveWithVoiceWaitTime)
			{
				m_EmoteCtrl.PlaySadAnimation();
				m_LeftAnimPlayTime = 0f;
				m_IsAnimLeaveNoVoice = true;
				m_TalkTimer = OutGameConst.LeaveAnimPlayTime;
			}
			//ボイスをしゃべらせる時の設定
			else if (m_LeftAnimPlayTime >= OutGameConst.myPageLeaveNoVoiceWaitTime && m_InputWaitElapseTime >= OutGameConst.myPageLeaveWithVoiceWaitTime)
			{
				string playVoice = string.Empty;
				if (SVO.on_view_chara.chara_id == m_NaviCharaId)
				{
					var length = OutGameConst.NaviCharaSubstituteVoices.Length;
					playVoice = OutGameConst.NaviCharaSubstituteVoices[UnityEngine.Random.Range(0, length)];
					m_EmoteVoiceSynchronicity.Play(m_NaviCharaId, m_EmoteCtrl, playVoice, m_EmoteVoiceParameter, true);
				}
				else
				{
					int idx = UnityEngine.Random.Range(0, 2);
					if (idx == 0)
					{
						playVoice = OutGameConst.myPageLeaveVoiceKey1;
					}
					if (idx == 1)
					{
						playVoice = OutGameConst.myPageLeaveVoiceKey2;
					}
					m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id, m_EmoteCtrl, playVoice, m_EmoteVoiceParameter, true);
				}

				OpenMessage(playVoice);
				m_TalkTimer = OutGameConst.MessageOpenTime;
				m_IsAnimClickTalk = true;
				//入力時間、待機時間を初期化
				m_InputWaitElapseTime = 0f;
				m_LeftAnimPlayTime = 0f;
			}
		}
	}
	public void Run()
	{
		ModeChange(MODE.START);
	}

	public bool IsFinish()
	{
		return
			m_Mode == MODE.CLOSE ||
			m_Mode == MODE.REQUEST_LOOP ||
			m_Mode == MODE.ACCESSORY_LOOP ||
			m_Mode == MODE.PARTY_LOOP ||
			m_Mode == MODE.SHOP_LOOP ||
			m_Mode == MODE.CHARACTER_INFO_LOOP ||
			m_Mode == MODE.DAILY_MISSION_LOOP ||
			m_Mode == MODE.NOTICE_LOOP ||
			m_Mode == MODE.QUEST_LOOP ||
			m_Mode == MODE.SCENARIO_MISSION_LOOP ||
			m_Mode == MODE.PRESENT_BOX_LOOP ||
			m_Mode == MODE.GACHA_LOOP ||
			m_Mode == MODE.COOP_LOOP;
	}

	private void InitVoiceMaster()
	{
		var charaTouchRectMastVOs = chara_touch_rect_mast_Proxy.Get_chara_touch_rect_mast_VOs_From_chara_id(SVO.on_view_chara.costume_id);
		if (charaTouchRectMastVOs == null)
		{
			return;
		}

		int[] charaVisitedIndex = new int[charaTouchRectMastVOs.Count];

		for (int i = 0; i < charaTouchRectMastVOs.Count; i++)
		{
			charaVisitedIndex[charaTouchRectMastVOs[i].area_no - 1] = i;
		}

		m_TouchVoices = new List<List<chara_voice_mast_VO>>();
		for (int idx = 0; idx < charaVisitedIndex.Length; idx++)
		{
			m_TouchVoices.Add(chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_TrustLevel(SVO.on_view_chara.voice_key_id, SVO.on_view_chara.trust_level, charaTouchRectMastVOs[charaVisitedIndex[idx]].voice_id));
		}
	}

	private string[] GetAssetKeyVoice(List<chara_voice_mast_VO> charaVoiceMast)
	{
		var chara_id = SVO.on_view_chara.chara_id;

		var abKeyVoice = new string[charaVoiceMast.Count];
		for (var i = 0; i < abKeyVoice.Length; ++i)
		{
			abKeyVoice[i] = chara_id + "/" + charaVoiceMast[i].voice_id;
		}

		return abKeyVoice;
	}

	public void OnRequestButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}

		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		//チュートリアルの場合
		if (SA.m_TutorialManager != null && TutorialManager.PROGRESS_MYPAGE.REQUEST == m_TutorialProgress)
		{
			SendTutorialProgress(TutorialManager.PROGRESS_MYPAGE.FINISHED, () =>
			{
				ModeChange(MODE.CLOSE_INIT);
				AfterCloseModeChange(MODE.REQUEST_LOOP);
			});
		}
		else
		{
			ModeChange(MODE.CLOSE_INIT);
			AfterCloseModeChange(MODE.REQUEST_LOOP);
		}
	}

	public void OnDailyMissionButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}

		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		//チュートリアルの場合
		if (SA.m_TutorialManager != null && TutorialManager.PROGRESS_MYPAGE.DAILY_MISSION == m_TutorialProgress)
		{
			SendTutorialProgress(TutorialManager.PROGRESS_MYPAGE.GACHA, () =>
			{
				ModeChange(MODE.CLOSE_INIT);
				AfterCloseModeChange(MODE.DAILY_MISSION_LOOP);
			});
		}
		else
		{
			ModeChange(MODE.CLOSE_INIT);
			AfterCloseModeChange(MODE.DAILY_MISSION_LOOP);
		}
	}

	public void OnNoticeButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}

		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		ModeChange(MODE.CLOSE_INIT);
		AfterCloseModeChange(MODE.NOTICE_LOOP);
	}

	public void OnPresentBoxButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}

		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		ModeChange(MODE.CLOSE_INIT);
		AfterCloseModeChange(MODE.PRESENT_BOX_LOOP);
	}

	public void OnGoldButtonCallback()
	{
	}

	public void OnMenuButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}
		SA.m_CommonMenuCtrl.OpenRq();
		if (SA.m_TutorialManager != null)
		{
			SA.m_CommonMenuCtrl.SetCallbackClose(() =>
			{
				SA.m_TutorialManager.InitWithMyPage();

				ModeChange(MODE.TUTORIAL_INIT);

			});
			SA.m_CommonMenuCtrl.SetCallbackButton((SQManager.SQ sq) =>
			{
				if (sq == SQManager.SQ.CHARACTER_LIST && m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.CHARACTER)
				{
					RemoveCanvas();
					SendTutorialProgress(TutorialManager.PROGRESS_MYPAGE.ACCESSORY, () =>
					{
						SA.m_TutorialManager.InitWithMyPage();

						SA.m_CommonMenuCtrl.SetActiveTapIcon(false);
						SA.m_CommonMenuCtrl.SetCallbackClose(null);
						SA.m_CommonMenuCtrl.CloseRqByButton();
					});
				}
				else if (sq == SQManager.SQ.ACCESSORY && m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.ACCESSORY)
				{
					RemoveCanvas();
					SendTutorialProgress(TutorialManager.PROGRESS_MYPAGE.REQUEST, () =>
					{
						SA.m_TutorialManager.InitWithMyPage();

						SA.m_CommonMenuCtrl.SetActiveTapIcon(false);
						SA.m_CommonMenuCtrl.SetCallbackClose(null);
						SA.m_CommonMenuCtrl.CloseRqByButton();
					});
				}
				else
				{
					RemoveCanvas();
					SA.m_TutorialManager.InitWithMyPage();

					SA.m_CommonMenuCtrl.SetActiveTapIcon(false);
					SA.m_CommonMenuCtrl.SetCallbackClose(null);
					SA.m_CommonMenuCtrl.CloseRqByButton();
				}
			});
			ModeChange(MODE.COMMON_MENU_OPEN_INIT);
		}
	}

	public void OnCoopButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}

		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		ModeChange(MODE.CLOSE_INIT);
		AfterCloseModeChange(MODE.COOP_LOOP);
	}

	public void OnGachaButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}

		m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		//チュートリアルの場合
		if (SA.m_TutorialManager != null && TutorialManager.PROGRESS_MYPAGE.GACHA == m_TutorialProgress)
		{
			SendTutorialProgress(TutorialManager.PROGRESS_MYPAGE.CHARACTER, () =>
			{
				ModeChange(MODE.CLOSE_INIT);
				AfterCloseModeChange(MODE.GACHA_LOOP);
			});
		}
		else
		{
			ModeChange(MODE.CLOSE_INIT);
			AfterCloseModeChange(MODE.GACHA_LOOP);
		}
	}

	public void OnMissionButtonCallback()
	{
		if (m_ClickLock)
		{
			return;
		}

		m_ClickLock = true;
		SVO.m_JumpInfoToScene = new Dictionary<string, object>();
		SVO.m_JumpInfoToScene.Add("chapter_id", string.Empty);
		SVO.m_JumpInfoToScene.Add("chapter_type", "N");
		SVO.m_JumpInfoToScene.Add("difficulty", 1);
		SA.m_SoundManagerCtrl.PlayCommonSE(0);
		//チュートリアルの場合
		if (SA.m_TutorialManager != null && TutorialManager.PROGRESS_MYPAGE.BATTLE == m_TutorialProgress)
		{
			SendTutorialProgress(TutorialManager.PROGRESS_MYPAGE.DAILY_MISSION, () =>
			{
				ModeChange(MODE.CLOSE_INIT);
				AfterCloseModeChange(MODE.QUEST_LOOP);
			});
		}
		else
		{
			QuestProxy.LoadQuestPageHierarchy();
			SVO.m_JumpInfoToScene.Add("chapter_category_type", SVO.m_SelectChapterCategoryId);
			SVO.m_JumpInfoToScene.Add("part_no", SVO.m_SelectQuestPartNo);
			ModeChange(MODE.CLOSE_INIT);
			AfterCloseModeChange(MODE.QUEST_LOOP);
		}
	}

	public void OnCharacterClickCallback(int id)
	{
		if (!m_IsPossibleEmoteMove)
		{
			return;
		}
		if (m_IsFatigueAndLeftEvent)
		{
			return;
		}
		//もし入力不可能な状態ならクリックしない
		if (m_ClickLock)
		{
			return;
		}

		//喋っている最中なら止める
		if (m_IsAnimClickTalk)
		{
			m_EmoteCtrl.PlayDefaultAnimation();
			SA.m_SoundManagerCtrl.StopAllVoice();
			return;
		}

		if (id <= 0)
		{
			return;
		}

		if (id == OutGameConst.touchRectId_Body)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(13);
		}
		else
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(12);
		}

		//セリフのリストを取得(会話の部屋のとは別物)
		chara_voice_mast_VO charaVoiceMastVO = null;

		//放置中もしくは疲労状態のキャラを触ると疲労、放置用の処理をする
		if (SVO.on_view_chara.chara_id == SVO.user_data.today_left_chara_id ||
			SVO.on_view_chara.chara_id == SVO.user_data.today_fatigue_chara_id)
		{
			//疲労、放置中のセリフ
			if (id == OutGameConst.touchRectId_Bust)
			{
				charaVoiceMastVO = SVO.on_view_chara.m_chara_voice_mast_VOs.Find(x => x.voice_id == OutGameConst.abnomalStateCharaTouchVoiceKey_Bust);
			}
			else
			{
				charaVoiceMastVO = SVO.on_view_chara.m_chara_voice_mast_VOs.Find(x => x.voice_id == OutGameConst.abnomalStateCharaTouchVoiceKey_Other);
			}
		}
		else
		{
			//通常時のセリフ
			int voiceMastIdx = id - 1;
			var playVoiceMastVOIdx = UnityEngine.Random.Range(0, m_TouchVoices[voiceMastIdx].Count);
			charaVoiceMastVO = m_TouchVoices[voiceMastIdx][playVoiceMastVOIdx];
		}

		if (charaVoiceMastVO == null)
		{
			return;
		}
		if (!m_EmoteVoiceSynchronicity.m_IsPlaying)
		{
			m_PlayTalkSEKey = charaVoiceMastVO.voice_id;
			m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id, m_EmoteCtrl, m_PlayTalkSEKey, m_EmoteVoiceParameter, true);
		}
		//入力時間、待機時間を初期化
		m_InputWaitElapseTime = 0f;
		m_LeftAnimPlayTime = 0f;
		m_IsAnimLeaveNoVoice = false;

		//メッセージに設定
		m_MyPageMessageParent.ChangePosition(false);
		m_CharacterViewMessageCtrl.SetMessageText(charaVoiceMastVO.message);
		//メッセージを開く
		m_CharacterViewMessageCtrl.FallOpenRq();
		//タッチ終了
		m_IsAnimClickTalk = true;

		//ハドゥープ
		SA.m_HadoopLogManager.Add("MY_PAGE_CHARA_TOUCH", "favorite_chara_id", SVO.on_view_chara.chara_id, "touch_area", id.ToString());
	}

	private void OpenMessage(string key)
	{
		var voice_key = SVO.on_view_chara.voice_key_id;
		var chara_voice_list = SVO.on_view_chara.m_chara_voice_mast_VOs;
		for (int i = 0; i < chara_voice_list.Count; i++)
		{
			if (voice_key != chara_voice_list[i].chara_id)
			{
				continue;
			}
			if (key == chara_voice_list[i].voice_id)
			{
				m_MyPageMessageParent.ChangePosition(false);
				m_CharacterViewMessageCtrl.SetMessageText(chara_voice_list[i].message);
				m_CharacterViewMessageCtrl.FallOpenRq();
				break;
			}
		}
	}

	public void OnBannerClickCallback(MyPageBannerContent a_Banner)
	{
		if (m_IsFatigueAndLeftEvent)
		{
			return;
		}
		if (m_ClickLock)
		{
			return;
		}

		m_BaseDebug.Log(string.Format("banner click{0},{1}", a_Banner.GetNo(), a_Banner.GetID()));
		string garyCharaId = string.Empty;
		string guideCharaId = string.Empty;
		SQManager.SQ sq = SQManager.SQ.NONE;
		var type = a_Banner.GetMoveType();
		if (type != null)
		{
			if (s_bannerType == null)
			{
				s_bannerType = new Dictionary<string, int>(10)
				{
					{ "1", 0 },
					{ "3", 1 },
					{ "4", 2 },
					{ "2", 3 },
					{ "5", 4 },
					{ "6", 4 },
					{ "7", 5 },
					{ "8", 6 },
					{ "9", 7 },
					{ "10", 8 },
				};
			}
			int idx;
			if (s_bannerType.TryGetValue(type, out idx))
			{
				switch (idx)
				{
					case 0:
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						ModeChange(MODE.CLOSE_INIT);
						garyCharaId = a_Banner.GetGachaControlId();
						if (!StringExtension.IsNullOrNullStringOrEmpty(garyCharaId))
						{
							SVO.m_JumpInfoToScene = new Dictionary<string, object>();
							SVO.m_JumpInfoToScene.Add("gacha_control_id", garyCharaId);
						}
						sq = SQManager.SQ.GACHA;
						AfterCloseModeChange(MODE.GACHA_LOOP);
						break;
					case 1:
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						ModeChange(MODE.CLOSE_INIT);
						AfterCloseModeChange(MODE.REQUEST_LOOP);
						break;
					case 2:
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						break;
					case 3:
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						garyCharaId = a_Banner.GetChapterID();
						guideCharaId = a_Banner.GetChapterType();
						if (!StringExtension.IsNullOrNullStringOrEmpty(garyCharaId))
						{
							SVO.m_JumpInfoToScene = new Dictionary<string, object>();
							SVO.m_JumpInfoToScene.Add("chapter_id", garyCharaId);
							SVO.m_JumpInfoToScene.Add("chapter_type", guideCharaId);
							SVO.m_JumpInfoToScene.Add("difficulty", a_Banner.GetDifficulty().ToString());
						}
						sq = SQManager.SQ.QUEST_PAGE;
						ModeChange(MODE.CLOSE_INIT);
						AfterCloseModeChange(MODE.QUEST_LOOP);
						break;
					case 4:
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						SVO.m_JumpInfoToScene = new Dictionary<string, object>();
						SVO.m_JumpInfoToScene.Add("chapter_id", a_Banner.GetChapterID());
						SVO.m_JumpInfoToScene.Add("chapter_type", a_Banner.GetChapterType());
						sq = SQManager.SQ.QUEST_PAGE;
						ModeChange(MODE.CLOSE_INIT);
						AfterCloseModeChange(MODE.QUEST_LOOP);
						break;
					case 5:
						SA.m_WebViewCtrl.SetUrl(a_Banner.GetUrl());
						SA.m_WebViewCtrl.OpenRq();
						break;
					case 6:
						SA.m_CommonMenuCtrl.LoadOrginalWebView(a_Banner.GetUrl());
						break;
					case 7:
						Application.OpenURL(a_Banner.GetUrl());
						break;
					case 8:
						SA.m_SoundManagerCtrl.PlayCommonSE(0);
						ModeChange(MODE.CLOSE_INIT);
						AfterCloseModeChange(MODE.SHOP_LOOP);
						sq = SQManager.SQ.SHOP;
						break;
				}
			}
		}
		SA.m_HadoopLogManager.Add("MY_PAGE_CLICK_BANNER",
			"banner_id", a_Banner.GetID(),
			"banner_type", a_Banner.GetMoveType(),
			"sq_id", ((int)sq).ToString()
		);
	}

    public void CloseRq()
	{
		m_ClickLock = true;
		ModeChange(MODE.CLOSE_INIT);
		AfterCloseModeChange(MODE.CLOSE);
	}

	private bool IsNeedDailyLoginAPI()
	{
		//一回目起動チェック
		string str_datetime = PlayerPrefs.GetString("DailyLogin");
		if (string.IsNullOrEmpty(str_datetime))
		{
			return true;
		}

		// DateTimeにパースする
		DateTime lastDatetime = DateTime.FromBinary(Convert.ToInt64(str_datetime));

		//00：00：00～03：59：59分までは前日にする
		DateTime today = TimeUtil.UnixTimeToDateTime(SVO.server_time);
		if (GetGameDateTime(today) > GetGameDateTime(lastDatetime))
		{
			return true;
		}
		return false;
	}

	private DateTime GetGameDateTime(DateTime date)
	{
		TimeSpan ts = new TimeSpan(+8, 0, 0);
		DateTime datetime = date + ts;

		DateTime today = new DateTime(
			datetime.Year, datetime.Month, datetime.Day
			);
		TimeSpan ts2 = new TimeSpan(24, 0, 0);
		DateTime yesterday = today - ts2;

		if (datetime.Hour >= 4)
		{
			return today;
		}
		else
		{
			return yesterday;
		}
	}
	private void HandleError(string responceCode)
	{
		ModeChange(MODE.ERROR_DIALOG_LOOP);
		SA.m_APIErrorDialogCtrl.OpenErrorDialog(
			responceCode,
			delegate (APIErrorDialogCtrl.ERROR_TYPE errorType)
			{
				if (errorType == APIErrorDialogCtrl.ERROR_TYPE.CONNECT_ERROR_RETRY)
				{
					ModeChange(m_RecoverMode);
				}
			});
	}

	private void PlayVoiceTrustLevel()
	{
		if (!m_IsPossibleEmoteMove)
		{
			return;
		}
		if (SVO.on_view_chara.chara_id == m_NaviCharaId)
		{
			var length = OutGameConst.NaviCharaSubstituteVoices.Length;
			var playVoice = OutGameConst.NaviCharaSubstituteVoices[UnityEngine.Random.Range(0, length)];
			m_EmoteVoiceSynchronicity.Play(m_NaviCharaId, m_EmoteCtrl, playVoice, m_EmoteVoiceParameter, true);
			m_LoginVoiceMast = SVO.on_view_chara.m_chara_voice_mast_VOs.Find(x => x.voice_id == playVoice);
			m_CharacterViewMessageCtrl.SetMessageText(m_LoginVoiceMast.message);
			m_CharacterViewMessageCtrl.FallOpenRq();
			m_IsAnimClickTalk = true;
			return;
		}
		int trust_level = SVO.on_view_chara.trust_level;
		var voiceList = SVO.on_view_chara.m_chara_voice_mast_VOs;
		//信頼Lvに応じたボイスを出す
		for (int i = 0; i < voiceList.Count; i++)
		{
			if (voiceList[i].voice_id == OutGameConst.trustLevelOneVoiceKey)
			{
				trustLevelArray[0] = (int)voiceList[i].trust_level;
			}
			if (voiceList[i].voice_id == OutGameConst.trustLevelFourVoiceKey)
			{
				trustLevelArray[1] = (int)voiceList[i].trust_level;
			}
			if (voiceList[i].voice_id == OutGameConst.trustLevelSevenVoiceKey)
			{
				trustLevelArray[2] = (int)voiceList[i].trust_level;
			}
		}

		if (trust_level < trustLevelArray[0])
		{
			PlayVoiceRandom(VoiceRandomRange.OneThree);
		}
		else if (trust_level >= trustLevelArray[0] && trust_level < trustLevelArray[1])
		{
			PlayVoiceRandom(VoiceRandomRange.OneThree);
		}
		else if (trust_level >= trustLevelArray[1] && trust_level < trustLevelArray[2])
		{
			PlayVoiceRandom(VoiceRandomRange.FourSix);
		}
		else if (trust_level >= trustLevelArray[2])
		{
			PlayVoiceRandom(VoiceRandomRange.SevenNine);
		}
		else
		{
			m_BaseDebug.LogWarning("NO VOICE TRUST LEVEL MY PAGE");
			PlayVoiceRandom(VoiceRandomRange.OneThree);
		}
	}

	private void PlayVoiceRandom(VoiceRandomRange range)
	{
		if (!m_IsPossibleEmoteMove)
		{
			return;
		}
		int playVoiceIndex = 0;
		switch (range)
		{
			case VoiceRandomRange.OneThree:
				playVoiceIndex = UnityEngine.Random.Range(0, 3);
				break;

			case VoiceRandomRange.FourSix:
				playVoiceIndex = UnityEngine.Random.Range(3, 6);
				break;

			case VoiceRandomRange.SevenNine:
				playVoiceIndex = UnityEngine.Random.Range(6, 9);
				break;
		}

		if (playVoiceIndex < 0)
		{
			playVoiceIndex = 0;
		}
		if (playVoiceIndex > 8)
		{
			playVoiceIndex = 8;
		}

		EmoteVoiceParameter emoteVoiceParameter = new EmoteVoiceParameter();
		var chara_id = SVO.on_view_chara.chara_id;
		m_LoginVoiceMast = SVO.on_view_chara.m_chara_voice_mast_VOs.Find(x => x.voice_id == OutGameConst.trustLevelVoiceArray[playVoiceIndex]);
		m_EmoteVoiceSynchronicity.Play(chara_id, m_EmoteCtrl, m_LoginVoiceMast.voice_id, emoteVoiceParameter, true);
		m_MyPageMessageParent.ChangePosition(false);
		m_CharacterViewMessageCtrl.SetMessageText(m_LoginVoiceMast.message);
		m_CharacterViewMessageCtrl.FallOpenRq();
		m_IsAnimClickTalk = true;
	}

	private void PlayLoginVoice()
	{
		if (!m_IsPossibleEmoteMove)
		{
			return;
		}
		string playVoice = string.Empty;
		if (SVO.on_view_chara.chara_id == m_NaviCharaId)
		{
			var length = OutGameConst.NaviCharaSubstituteVoices.Length;
			playVoice = OutGameConst.NaviCharaSubstituteVoices[UnityEngine.Random.Range(0, length)];
		}
		else if (SVO.on_view_chara.status == "fatigue")
		{
			m_BaseDebug.Log("疲労");
			playVoice = OutGameConst.myPageFatigueVoiceKey;
		}
        else if (SVO.on_view_chara.status == "left")
        {
            m_BaseDebug.Log("放置");
            playVoice = OutGameConst.myPageLeftVoiceKey;
        }
        else
		{
			DateTime now_datetime = TimeUtil.GetNowDateTimeForSv();
			TimeSpan now_time = now_datetime.TimeOfDay;
			if (now_time >= OutGameConst.gozen1 && now_time <= OutGameConst.gozen2)
			{
				m_BaseDebug.Log("午前");
				playVoice = OutGameConst.myPageGozenVoiceKey;
			}
			else if (now_time >= OutGameConst.gogo1 && now_time <= OutGameConst.gogo2)
			{
				m_BaseDebug.Log("午後");
				playVoice = OutGameConst.myPageGogoVoiceKey;
			}
			else if (now_time >= OutGameConst.yoru1 && now_time <= OutGameConst.yoru2)
			{
				m_BaseDebug.Log("夜");
				playVoice = OutGameConst.myPageYoruVoiceKey;
			}
			else if (now_time >= OutGameConst.shinya1 && now_time <= OutGameConst.shinya2)
			{
				m_BaseDebug.Log("深夜");
				playVoice = OutGameConst.myPageShinyaVoiceKey;
			}
		}
		var chara_id = SVO.on_view_chara.chara_id;
		m_EmoteVoiceSynchronicity.Play(chara_id, m_EmoteCtrl, playVoice, m_EmoteVoiceParameter, true);
		m_LoginVoiceMast = SVO.on_view_chara.m_chara_voice_mast_VOs.Find(x => x.voice_id == playVoice);
		m_CharacterViewMessageCtrl.SetMessageText(m_LoginVoiceMast.message);
		m_CharacterViewMessageCtrl.FallOpenRq();
		m_IsAnimClickTalk = true;
	}

	private void CreateTutorialManager()
	{
		if (SA.m_TutorialManager == null)
		{
			ResourceUtil.LoadUIPrefab("Tutorial/TutorialManager", (prefab) =>
			{
				PrefabHolder.InstantiatePrefabTo<TutorialManager>(prefab, m_RequestParent);
			});
		}
	}

	private void SetTutorialGuide()
	{
		if (SA.m_TutorialManager == null)
		{
			return;
		}
		m_IsPossibleEmoteMove = false;
		SetTutorialUICanvas();
		m_MyPageTouchMaskCtrl.SetActive(true);
		m_MyPageTouchMaskCtrl.transform.SetAsLastSibling();
		m_MyPageTouchMaskCtrl.OpenRq(null);

		SetTutorialReward();
		SetTutorialMessageList();
		ShowTutorialMessage();
		SetTutorialFingerPosition();
		if (SA.m_TutorialManager.IsExistNextMessageWithMyPage())
		{
			SA.m_TutorialManager.TutorialTouchScreenCtrl.SetActive(true);
		}
		else
		{
			SetTutorialButtonCanvas();
			SA.m_TutorialManager.TutorialTouchScreenCtrl.SetActive(false);
		}
		SA.m_TutorialManager.TutorialTouchScreenCtrl.Init(() =>
		{
			if (SA.m_TutorialManager.IsExistNextMessageWithMyPage())
			{
				m_CharacterViewMessageCtrl.gameObject.SetActive(false);
				ShowTutorialMessage();
				SetTutorialFingerPosition();

				//ボタン押すように表示
				if (m_TutorialProgress != TutorialManager.PROGRESS_MYPAGE.REWARD && SA.m_TutorialManager.GetMessageCount() == 0)
				{
					SA.m_TutorialManager.TutorialTouchScreenCtrl.SetActive(false);
					SetTutorialButtonCanvas();
				}
				return;
			}

			if (SA.m_TutorialManager.IsExistNextRewardWithMyPage())
			{
				ShowTutorialReward();
				SetTutorialFingerPosition();
				return;
			}

			SA.m_TutorialManager.TutorialRewardWindowCtrl.SetActive(false);

			//報酬表示が終わって
			if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.REWARD)
			{
				m_CharacterViewMessageCtrl.gameObject.SetActive(false);
				m_TutorialProgress = TutorialManager.PROGRESS_MYPAGE.BATTLE;
				ModeChange(MODE.TUTORIAL_INIT);
			}
		});
	}

	private void SetTutorialReward()
	{
		if (SVO.m_TutorialRewardList == null)
		{
			return;
		}
		if (SVO.m_TutorialRewardList.Count == 0)
		{
			return;
		}
		for (int i = 0; i < SVO.m_TutorialRewardList.Count; i++)
		{
			SA.m_TutorialManager.AddRewardWithMyPage(SVO.m_TutorialRewardList[i]);
		}
		SVO.m_TutorialRewardList.Clear();
	}

	private void ShowTutorialReward()
	{
		SA.m_HeaderCtrl.UpdateParameter();
		RewardBase reward = SA.m_TutorialManager.GetNextRewardMyPage();
		SA.m_TutorialManager.TutorialRewardWindowCtrl.Init(reward);
		SA.m_TutorialManager.TutorialRewardWindowCtrl.OpenRq();
		if (reward.reward_type == OutGameConst.gold_coin)
		{
			SVO.user_data.gold_coin += reward.m_RewardCount.Value;
		}
		else if (reward.reward_type == OutGameConst.silver_coin)
		{
			SVO.user_data.silver_coin += reward.m_RewardCount.Value;
		}
		else if (reward.reward_type == OutGameConst.copper_coin)
		{
			SVO.user_data.copper_coin += reward.m_RewardCount.Value;
		}
	}

	private void SetTutorialMessageList()
	{
		Vector3 message_pos = TutorialManager.MYPAGE_MESSAGE_DEFAULT_POS;
		if (TutorialManager.PROGRESS_MYPAGE.REWARD == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_SMILE, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_REWARD_1"), "v8002", message_pos);
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_FAINT_SMILE, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_REWARD_2"), message_pos);
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_FAINT_HAPPY1, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_REWARD_3"), message_pos);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.BATTLE == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_FAINT_CONSENT, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_MISSION"), message_pos);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.DAILY_MISSION == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_SMILE, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_DAILY_MISSION"), message_pos);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.GACHA == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_DELIGHT, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_GACHA"), message_pos);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.REQUEST == m_TutorialProgress)
		{
			message_pos = TutorialManager.MYPAGE_MESSAGE_REQUEST_POS;
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_NORMAL, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_REQUEST_1"), message_pos);
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_FAINT_HAPPY1, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_REQUEST_2"), message_pos);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.CHARACTER == m_TutorialProgress)
		{
			message_pos = TutorialManager.MYPAGE_MESSAGE_CHARACTER_POS;
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_FAINT_HAPPY2, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_CHARACTER"), message_pos);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.ACCESSORY == m_TutorialProgress)
		{
			message_pos = TutorialManager.MYPAGE_MESSAGE_ACCESSORY_POS;
			SA.m_TutorialManager.AddMessageWithMyPage(TutorialManager.EMOTE_MOTION_ID_FAINT_CONSENT, text_mast_Proxy.Get_string("TUTORIAL_CHARA_WORD_ACCESSORY"), message_pos);
		}
	}

	private void ShowTutorialMessage()
	{
		if (SA.m_TutorialManager == null)
		{
			return;
		}
		TutorialManager.MessageData messageElement = SA.m_TutorialManager.GetNextMessageWithMyPage();
		m_EmoteCtrl.PlayAnimationByMotionId(messageElement.MotionId);
		m_CharacterViewMessageCtrl.gameObject.SetActive(true);
		m_CharacterViewMessageCtrl.SetMessageText(messageElement.Message, true, true);
		m_CharacterViewMessageCtrl.AdjustMessage(1);
		m_CharacterViewMessageCtrl.FallOpenRq();
		m_CharacterViewMessageCtrl.SetWindowPosition(messageElement.Position);
		if (!StringExtension.IsNullOrNullStringOrEmpty(messageElement.VoiceKey))
		{
			SA.m_SoundManagerCtrl.PlayVoice(messageElement.VoiceKey, 1f, 1f);
		}
	}

	private void SetTutorialFingerPosition()
	{
		if (SA.m_TutorialManager == null)
		{
			return;
		}
		SA.m_TutorialManager.TutorialTapIcon.SetActive(false);
		SA.m_TutorialManager.TutorialTapIcon.SetRotationFinger(0f);
		SA.m_TutorialManager.TutorialTapIcon.SetPositionTabMasseage(TutorialManager.MYPAGE_TAP_MESSAGE_DEFAULT_POS);
		if (TutorialManager.PROGRESS_MYPAGE.BATTLE == m_TutorialProgress)
		{
			SA.m_TutorialManager.TutorialTapIcon.SetPosition(m_MyPageUICtrl.GetMissionButtonPosition(), TutorialManager.MYPAGE_MISSION_BUTTON_OFFSET);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.DAILY_MISSION == m_TutorialProgress)
		{
			SA.m_TutorialManager.TutorialTapIcon.SetPosition(m_MyPageUICtrl.GetDailyMissionButtonPosition(), TutorialManager.MYPAGE_DAILYMISSION_BUTTON_OFFSET);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.GACHA == m_TutorialProgress)
		{
			SA.m_TutorialManager.TutorialTapIcon.SetPosition(m_MyPageUICtrl.GetGachaButtonPosition(), TutorialManager.MYPAGE_GACHA_BUTTON_OFFSET);
			SA.m_TutorialManager.TutorialTapIcon.SetRotationFinger(-95f);
			SA.m_TutorialManager.TutorialTapIcon.SetPositionTabMasseage(TutorialManager.MYPAGE_TAP_MESSAGE_GACHA_POS);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.REQUEST == m_TutorialProgress)
		{
			SA.m_TutorialManager.TutorialTapIcon.SetPosition(m_MyPageUICtrl.GetRequestButtonPosition(), TutorialManager.MYPAGE_REQUEST_BUTTON_OFFSET);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.CHARACTER == m_TutorialProgress ||
			TutorialManager.PROGRESS_MYPAGE.ACCESSORY == m_TutorialProgress)
		{
			SA.m_TutorialManager.TutorialTapIcon.SetPosition(SA.m_HeaderCtrl.GetMenuButtonPosition(), TutorialManager.MYPAGE_COMMONMENU_BUTTON_OFFSET);
			SA.m_TutorialManager.TutorialTapIcon.SetRotationFinger(-65f);
			SA.m_TutorialManager.TutorialTapIcon.SetPositionTabMasseage(TutorialManager.MYPAGE_TAP_MESSAGE_COMMONMENU_POS);
		}
	}

	private bool IsTriggerTutorial(MODE tutorialRecoverMode)
	{
		m_TutorialProgress = TutorialManager.PROGRESS_MYPAGE.REWARD;
		if (SVO.user_data.tutorial_progress.ContainsKey(9001))
		{
			m_TutorialProgress = (TutorialManager.PROGRESS_MYPAGE)SVO.user_data.tutorial_progress[9001];
		}
		if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.NONE)
		{
			m_TutorialProgress = TutorialManager.PROGRESS_MYPAGE.REWARD;
		}
		if (!SVO.user_data.IsFinishedMyPageTutorial())
		{
			if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.REWARD)
			{
				return true;
			}
			string[] strings = SVO.user_data.next_quest_id.Split('-');
			if (strings.Length != 2)
			{
				return false;
			}
			string chapter_id = strings[0];
			string quest_no = strings[1];
			int quest_no_int;
			if (Int32.TryParse(quest_no.Substring(1), out quest_no_int))
			{
				int chapter_id_int;
				if (Int32.TryParse(chapter_id.Substring(1), out chapter_id_int))
				{
					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.BATTLE)
					{
						return true;
					}
					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.DAILY_MISSION)
					{
						// c4001以上
						if (chapter_id_int > 3)
						{
							return true;
						}

						//c3002-c3
						if (chapter_id_int == 3 && quest_no_int > 1)
						{
							return true;
						}
					}

					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.GACHA)
					{
						// c4001以上
						if (chapter_id_int > 3)
						{
							return true;
						}

						//c3002-c3
						if (chapter_id_int == 3 && quest_no_int > 2)
						{
							return true;
						}
					}

					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.CHARACTER)
					{
						// c4001以上
						if (chapter_id_int > 3)
						{
							return true;
						}

						//c3002-c3
						if (chapter_id_int == 3 && quest_no_int > 3)
						{
							return true;
						}
					}

					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.ACCESSORY)
					{
						// c4001以上
						if (chapter_id_int > 3)
						{
							return true;
						}

						//c3002-c3
						if (chapter_id_int == 3 && quest_no_int > 4)
						{
							return true;
						}
					}

					if (m_TutorialProgress == TutorialManager.PROGRESS_MYPAGE.REQUEST)
					{
						// c4001以上
						if (chapter_id_int > 3)
						{
							return true;
						}

						//c3003-c3
						if (chapter_id_int == 3 && quest_no_int > 5)
						{
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	private void SendFinishRewardTutorial()
	{
		SendPostTutorialProgress(TutorialManager.PROGRESS_MYPAGE.BATTLE, () =>
		{
			ModeChange(MODE.TUTORIAL_LOAD_INIT);
		});
		m_RecoverMode = MODE.TUTORIAL_REWARD_FINISH_API_INIT;
	}

	private void SendTutorialProgress(TutorialManager.PROGRESS_MYPAGE progress, System.Action callbackSuccess)
	{
		m_TutorialProgress = progress;
		SendPostTutorialProgress(progress, callbackSuccess);
	}

	private void SendPostTutorialProgress(TutorialManager.PROGRESS_MYPAGE progress, System.Action callbackSuccess)
	{
		m_RecoverMode = MODE.CLICK_LOOP;

		SA.m_APILoadingCtrl.OpenRq();
		MemberProxy.TutorialProgress(9001, (int)progress, (isSuccess) =>
		{
			SA.m_APILoadingCtrl.CloseRq();
			if (isSuccess == false)
			{
				HandleError(MemberProxy.m_TutorialProgress.GetErrorCode());
			}
			else
			{
				if (callbackSuccess != null)
				{
					callbackSuccess();
				}
			}
		});
	}

	private void SetTutorialUICanvas()
	{
		SA.m_TutorialManager.AddCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject);
	}

	private void SetTutorialButtonCanvas()
	{
		SA.m_TutorialManager.TutorialTapIcon.SetActive(true);
		if (TutorialManager.PROGRESS_MYPAGE.BATTLE == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddCanvasButtonWithMyPage(m_MyPageUICtrl.GetObjectWithMissionButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.DAILY_MISSION == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddCanvasButtonWithMyPage(m_MyPageUICtrl.GetObjectWithDailyMissionButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.GACHA == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddCanvasButtonWithMyPage(m_MyPageUICtrl.GetObjectWithGachaButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.REQUEST == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddCanvasButtonWithMyPage(m_MyPageUICtrl.GetObjectWithRequestButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.CHARACTER == m_TutorialProgress ||
			TutorialManager.PROGRESS_MYPAGE.ACCESSORY == m_TutorialProgress)
		{
			SA.m_TutorialManager.AddCanvasButtonWithMyPage(SA.m_HeaderCtrl.GetObjectWithMenuButton());
		}
	}

	private void RemoveCanvas()
	{
		if (TutorialManager.PROGRESS_MYPAGE.REWARD == m_TutorialProgress)
		{
			SA.m_TutorialManager.RemoveCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject);
		}
		else if (TutorialManager.PROGRESS_MYPAGE.BATTLE == m_TutorialProgress)
		{
			SA.m_TutorialManager.RemoveCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject, m_MyPageUICtrl.GetObjectWithMissionButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.DAILY_MISSION == m_TutorialProgress)
		{
			SA.m_TutorialManager.RemoveCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject, m_MyPageUICtrl.GetObjectWithDailyMissionButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.GACHA == m_TutorialProgress)
		{
			SA.m_TutorialManager.RemoveCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject, m_MyPageUICtrl.GetObjectWithGachaButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.REQUEST == m_TutorialProgress)
		{
			SA.m_TutorialManager.RemoveCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject, m_MyPageUICtrl.GetObjectWithRequestButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.CHARACTER == m_TutorialProgress)
		{
			SA.m_TutorialManager.RemoveCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject, SA.m_HeaderCtrl.GetObjectWithMenuButton());
		}
		else if (TutorialManager.PROGRESS_MYPAGE.ACCESSORY == m_TutorialProgress)
		{
			SA.m_TutorialManager.RemoveCanvasWithMyPage(m_HeaderParent.gameObject, m_CharacterViewMessageCtrl.gameObject, SA.m_HeaderCtrl.GetObjectWithMenuButton());
		}
	}

	private void ShowReviewDialog()
	{
		if (!SVO.common_defines.is_show_review)
		{
			return;
		}
		//すでに押されているか
		int shownReviewDialogFlag = PlayerPrefsEx.GetInt(OutGameConst.myPageShowReviewKey, 0);
		if (shownReviewDialogFlag != 0)
		{
			return;
		}
		//チュートリアルの最初かどうか
		string[] strings = SVO.user_data.next_quest_id.Split('-');
		if (strings.Length != 2)
		{
			return;
		}
		string chapter_id = strings[0];
		int chapter_id_int;
		if (Int32.TryParse(chapter_id.Substring(1), out chapter_id_int))
		{
			if (chapter_id_int <= 4)
			{
				return;
			}
		}
		//キャラクターの中に★5キャラがいるかどうか
		if (!SVO.chara_list.IsHasRarityUR())
		{
			return;
		}
		m_MyPageConfirmReviewDialog.Init(() =>
		{
			m_MyPageConfirmReviewDialog.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE(2);
			Application.OpenURL(SVO.common_defines.store_url);
			PlayerPrefsEx.SetInt(OutGameConst.myPageShowReviewKey, 1);
			PlayerPrefsEx.Save();
		}, () =>
		{
			m_MyPageConfirmReviewDialog.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE(1);
			PlayerPrefsEx.SetInt(OutGameConst.myPageShowReviewKey, 1);
			PlayerPrefsEx.Save();
		}, () =>
		{
			m_MyPageConfirmReviewDialog.CloseRq();
			ShowInquiry();
			PlayerPrefsEx.SetInt(OutGameConst.myPageShowReviewKey, 1);
			PlayerPrefsEx.Save();
		});
		m_MyPageConfirmReviewDialog.gameObject.SetActive(true);
		m_MyPageConfirmReviewDialog.OpenRq();
	}

	private void ShowInquiry()
	{
		if (!JalbeBex.TorvoLia.Me().UseSakasyo())
		{
			JalbeBex.AllaLin.LF("跳过 Sakasho 流程，ShowInquiry");
			SA.m_WebViewCtrl.SetUrl(JalbeBex.DorneRix.URL_CUSTOMER_SERVICE);
			SA.m_WebViewCtrl.OpenRq();
			ModeChange(MODE.CLICK_INIT);
			return;
		}

		SA.m_APILoadingCtrl.OpenRq();
		SakashoAPIProxy.GetOpinionURL_Call(
			response_GetURL =>
			{
				SA.m_APILoadingCtrl.CloseRq();
				var url = (string)(response_GetURL["url_with_token"]);
				SA.m_WebViewCtrl.SetUrl(url);
				SA.m_WebViewCtrl.OpenRq();
				SA.m_APILoadingCtrl.CloseRq();
				ModeChange(MODE.CLICK_INIT);
			},
			error_GetURL =>
			{
				SA.m_APILoadingCtrl.CloseRq();
				HandleError(error_GetURL.ErrorCode);
			});
	}
	private void OnSkipRequestRendition()
	{
		if (m_RequestEndRenditionCtrl.m_IsSkippable)
		{
			if (SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
			{
				SA.m_SoundManagerCtrl.StopAllVoice();
			}
			m_RequestEndRenditionCtrl.ForceClose();
		}
	}

	private void OnCompletedAdventureLoad()
	{
		m_SqAdventureCtrl = SQ_AdventureCtrl.Instance;
		if (m_SqAdventureCtrl != null)
		{
			m_SqAdventureCtrl.Run(false, true, false);
			StartCoroutine(CoroutineAdvIn());
		}
	}

	private IEnumerator CompletedRequestMiniCharaLoad()
	{
		for (int i = 0; i < m_CompletedRequestSlots.Count; ++i)
		{
			ResourceUtil.LoadMiniChara(m_CompletedRequestSlots[i].chara_id);
			while (!MiniCharaManagerCtrl.Instance.HasCached(m_CompletedRequestSlots[i].chara_id))
			{
				yield return true;
			}
		}
		m_IsLoadedMiniChara = true;
	}
	private bool CheckDailyLoginPlayFatigueEvent()
	{
		string dailyLoginFatigueEvent = PlayerPrefs.GetString("DailyLoginPlayFatigueEvent");
		if (!String.IsNullOrEmpty(dailyLoginFatigueEvent) && SVO.on_view_chara.chara_id != SVO.user_data.today_fatigue_chara_id)
		{
			return dailyLoginFatigueEvent != "NULL";
		}
		return false;
	}

	private bool CheckDailyLoginPlayLeftEvent()
	{
		string dailyLoginLeftEvent = PlayerPrefs.GetString("DailyLoginPlayLeftEvent");
		if (!String.IsNullOrEmpty(dailyLoginLeftEvent) && SVO.on_view_chara.chara_id != SVO.user_data.today_left_chara_id)
		{
			return dailyLoginLeftEvent != "NULL";
		}
		return false;
	}

	private void DrawLineLinkWarningDialog()
	{
		SA.m_CommonDialogCtrl.OpenRq(CommonDialogCtrl.DIALOG_SIZE.LARGE, text_mast_Proxy.Get_string("LINE_LINK_WARNING_DIALOG_TITLE"), text_mast_Proxy.Get_string("LINE_LINK_WARNING_DIALOG_MESSAGE"), false, string.Empty, null, true, text_mast_Proxy.Get_string("TEXT_CLOSE"), () =>
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(1);
			PlayerPrefs.SetInt(OutGameConst.key_DrawedLineLinkWarningDialog, 1);
			if (IsEventSequence || !SVO.m_IsVisitMyPageOnce)
			{
				ModeChange(MODE.MYPAGE_OPEN_MESSAGE_OPEN_LOOP);
			}
			else
			{
				ModeChange(MODE.TUTORIAL_CHECK);
			}
			SA.m_CommonDialogCtrl.CloseRq();
		});
	}
}
