/*
 * Runs the login bonus screen as a per-frame state machine, using the MODE values from
 * SQ_LoginBonusBase. It calls the daily login API when needed and reads the bonus data the server
 * returns. It then builds the UI, emote and backgrounds and shows up to four pages in a fixed
 * order: comeback, daily, next login bonus, campaign. Each page waits for its open animation and
 * then for a screen tap, which OnClickScreenButton turns into the click states. Fades go through
 * SetFadeIn and SetFadeOut, which hold the target mode in m_RecoverMode until the loading view
 * finishes, and the normal end loads My Page.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SQ_LoginBonusCtrl : SQ_LoginBonusBase
{
	/// <summary>
	/// One-shot flag set when moving on to the next login bonus. UI_OPEN_LOOP reads it, clears it
	/// and goes straight to the message without replaying the item-get mark animation.
	/// </summary>
	private bool m_IsSkipMarkAnimation = false;
	/// <summary>
	/// True only when this screen itself closed the header, so LAYER_CREATE_LOOP waits for the
	/// close animation only in that case.
	/// </summary>
	private bool m_IsHeaderOpen = false;

	/// <summary>
	/// Page flags filled from the daily login response. UI_CLOSE_LOOP clears each one once its page
	/// is shown, so no page is shown twice, and CLICK_LOOP reads all three to choose between
	/// another page and closing.
	/// </summary>
	private bool m_HasComebackBonus = false;
	private bool m_IsNextLoginBonus = true;
	private bool m_IsCampaignBonus = true;

	/// <summary>
	/// Checked by name before playing, so a track that is already running is not restarted.
	/// </summary>
	private static readonly string BGM_NAME = "bgm002001";

	private void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		Run();

		SA.m_HadoopLogManager.Add("LOGIN_BONUS_START");
	}

	// Update is called once per frame
	void Update()
	{
		m_StateTime += Time.deltaTime;

		switch (m_Mode)
		{
		case SQ_LoginBonusBase.MODE.START:
			if (OutGameUtility.IsNeedDailyLoginAPI())
			{
				//	初回ログイン時のAPIを叩く必要かどうかをチェック
				ModeChange(SQ_LoginBonusBase.MODE.DAILY_LOGIN_API_INIT);
			}
			else
			{
				// No API call is needed, so the screen fades and goes to My Page without showing
				// any bonus.
				ModeChange(SQ_LoginBonusBase.MODE.CLOSE_INIT);
			}
			break;

		case SQ_LoginBonusBase.MODE.DAILY_LOGIN_API_INIT:
			{
				m_BaseDebug.Log("デイリーログイン");
				MemberProxy.DailyLogin();
				// Stores this step in m_RecoverMode, the field that FADE_IN_LOOP and FADE_OUT_LOOP
				// jump to, until SetFadeIn or SetFadeOut overwrites it.
				m_RecoverMode = MODE.DAILY_LOGIN_API_INIT;

				// アイコンの表示
				SA.m_APILoadingCtrl.OpenRq();

				ModeChange(SQ_LoginBonusBase.MODE.DAILY_LOGIN_API_LOOP);
			}
			break;
		case SQ_LoginBonusBase.MODE.DAILY_LOGIN_API_LOOP:
			{
				// APIが終了したかどうかの判定
				if (!MemberProxy.m_DailyLogin.m_callback_task_finish)
				{
					// Polls every frame until the callback task has finished; the loading icon
					// stays up meanwhile.
					break;
				}

				// アイコンの削除
				SA.m_APILoadingCtrl.CloseRq();

				//	通信が失敗したかどうか
				if (MemberProxy.m_DailyLogin.GetStatusCode() == 1)
				{
					// A status code of 1 is treated as failure and passed to HandleError together
					// with the server's error code.
					HandleError(MemberProxy.m_DailyLogin.GetErrorCode());
				}
				else
				{
					//------------------------------
					//	配信トナイトの表示で使用する情報を更新
					//------------------------------
					DateTime loginTime = TimeUtil.UnixTimeToDateTime(SVO.server_time);
					// The server time is saved as the DateTime.ToBinary value written as a decimal
					// string, so it reads back through long parsing and DateTime.FromBinary.
					PlayerPrefs.SetString("DailyLogin", loginTime.ToBinary().ToString());
					PlayerPrefs.SetString("DailyLoginFirst", "true");
					// Null character ids are saved as the literal text "NULL", so both keys are
					// always written.
					PlayerPrefs.SetString("DailyLoginPlayFatigueEvent", (SVO.user_data.today_fatigue_chara_id != null) ? SVO.user_data.today_fatigue_chara_id : "NULL");
					PlayerPrefs.SetString("DailyLoginPlayLeftEvent", (SVO.user_data.today_left_chara_id != null) ? SVO.user_data.today_left_chara_id : "NULL");

					if(SVO.user_data.loginBonusVo.nextLoginBonusSheet.sheet_id == string.Empty)
					{
						//	次回ログインボーナスのシートがない場合は無いフラグを立てる
						m_IsNextLoginBonus = false;
					}

					if(SVO.user_data.loginBonusVo.loginBonusAddReward.Count == 0)
					{
						//	ログインボーナスキャンペーンがない場合は無いフラグを立てる
						m_IsCampaignBonus = false; 
					}

					m_HasComebackBonus = SVO.user_data.loginBonusVo.comebackBonusReward.Count > 0;

					//	未受取のデイリーログインボーナスがない場合は演出をせず終了する
					if (SVO.user_data.loginBonusVo.loginBonusSheet.sheet_id != string.Empty)
					{
						// Only an unclaimed daily sheet opens the screen. Without one, the
						// comeback, next and campaign flags are set but never used, and the screen
						// closes.
						ModeChange(SQ_LoginBonusBase.MODE.LAYER_CREATE_INIT);
					}
					else
					{
						ModeChange(SQ_LoginBonusBase.MODE.CLOSE_INIT);
					}
				}
			}
			break;



		case SQ_LoginBonusBase.MODE.LAYER_CREATE_INIT:
			{
				SetNavigationCharacter();


				// ヘッダーの格納
				if (SA.m_HeaderCtrl.IsOpen())
				{
					// Only the close is requested here; the next state waits for it to finish.
					SA.m_HeaderCtrl.CloseRq();
					m_IsHeaderOpen = true;
				}

				ModeChange(MODE.LAYER_CREATE_LOOP);
				break;
			}

		case SQ_LoginBonusBase.MODE.LAYER_CREATE_LOOP:
			{
				if(m_IsHeaderOpen &&  !SA.m_HeaderCtrl.IsClose())
				{
					break;
				}
				m_IsHeaderOpen = false;

				ModeChange(MODE.UI_CREATE_INIT);
				break;
			}

		// -------------------
		case SQ_LoginBonusBase.MODE.UI_CREATE_INIT:
			{
				m_LoginBonusMessageCtrl.Init();

				// The comeback page uses its own UI setup and message. The daily UI root stays
				// hidden until UI_CLOSE_LOOP switches to the daily page.
				if(m_HasComebackBonus)
				{
					m_LoginBonusUICtrl.InitComebackCampaign();
					m_LoginBonusMessageCtrl.SetComebackMessage();
				}
				else
				{
					m_LoginBonusUICtrl.Init();
					m_LoginBonusMessageCtrl.FirstSetMessage();
				}

				m_LoginBonusUICtrl.EnabledUIRoot(!m_HasComebackBonus);

				// Taps are gated by m_ClickLock, which only MESSAGE_LOOP clears.
				m_ScreenButtonCtrl.Init(OnClickScreenButton);
				m_BackgroundCtrl.Init(OutGameConst.loginBonusBackgroundId);
				m_FrontBackgroundCtrl.Init(OutGameConst.loginBonusFrontBackgroundId);
				ModeChange(MODE.UI_CREATE_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.UI_CREATE_LOOP:
			{
				//	Emoteの下に配置
				m_LoginBonusUICtrl.transform.SetAsLastSibling();
				ModeChange(MODE.EMOTE_CREATE_INIT);
				break;
			}
		case SQ_LoginBonusBase.MODE.EMOTE_CREATE_INIT:
			{
				CreateEmote();
				ModeChange(MODE.EMOTE_CREATE_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.EMOTE_CREATE_LOOP:
			{
				// Waits for the emote file to load before it shows the render image and starts the
				// arm appear animation.
				if (!m_EmoteCtrl.IsLoadedFile())
				{
					break;
				}

				m_EmoteRenderImageCtrl.gameObject.SetActive(true);
				m_EmoteRenderImageCtrl.OpenRq();
				m_EmoteCtrl.PlayArmAppearAnimation();
				
				if(!SA.m_SoundManagerCtrl.IsPlayBGMbyName(BGM_NAME))
				{
					//	ログインボーナスのBGMではない場合はBGMを変更する
					SA.m_SoundManagerCtrl.PlayBGM(BGM_NAME);
				}

				// SetFadeOut lifts the loading view first and only then enters the chosen open
				// state, so the first page animates in on a visible screen.
				if(m_HasComebackBonus)
				{
					SetFadeOut(MODE.COMEBACK_CAMPAIGN_OPEN_INIT);
				}
				else
				{
					SetFadeOut(MODE.UI_OPEN_INIT); 
				}
				break;
			}

		case SQ_LoginBonusBase.MODE.COMEBACK_CAMPAIGN_OPEN_INIT:
			{
				m_LoginBonusUICtrl.OpenRq();
				ModeChange(SQ_LoginBonusBase.MODE.COMEBACK_CAMPAIGN_OPEN_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.COMEBACK_CAMPAIGN_OPEN_LOOP:
			{
				// The comeback page skips the mark animation and its sound and goes straight to
				// the message.
				if (m_LoginBonusUICtrl.isAnimating)
				{
					break;
				}
				ModeChange(SQ_LoginBonusBase.MODE.MESSAGE_INIT);
				break;
			}
		

		case SQ_LoginBonusBase.MODE.UI_OPEN_INIT:
			{
				m_LoginBonusUICtrl.OpenRq();
				SA.m_SoundManagerCtrl.PlaySE(OutGameConst.loginBonusFallListSEKey);
				ModeChange(MODE.UI_OPEN_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.UI_OPEN_LOOP:
			{
				if (m_LoginBonusUICtrl.isAnimating)
				{
					break;
				}


				m_EmoteCtrl.PlayAppearAnimation();

				//	スキップフラグが立っている場合はアイテムゲットのアニメーションをスキップする
				if (m_IsSkipMarkAnimation)
				{
					// Cleared as it is read, so only the page right after the flag was set skips
					// the mark animation.
					m_IsSkipMarkAnimation = false;
					ModeChange(MODE.MESSAGE_INIT);
				}
				else
				{
					ModeChange(MODE.MARK_ANIME_INIT);
				}
				break;
			}
		case SQ_LoginBonusBase.MODE.CAMPAIGN_OPEN_INIT:
			{
				m_LoginBonusUICtrl.OpenRq();
				ModeChange(SQ_LoginBonusBase.MODE.CAMPAIGN_OPEN_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.CAMPAIGN_OPEN_LOOP:
			{
				if (m_LoginBonusUICtrl.isAnimating)
				{
					break;
				}
				ModeChange(SQ_LoginBonusBase.MODE.MESSAGE_INIT);
				break;
			}

		case SQ_LoginBonusBase.MODE.MARK_ANIME_INIT:
			{
				m_LoginBonusUICtrl.PlayIconAnimation();
				SA.m_SoundManagerCtrl.PlaySE(OutGameConst.loginBonusGetItemSEKey);
				ModeChange(MODE.MARK_ANIME_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.MARK_ANIME_LOOP:
			{
				// The mark animation has its own flag, separate from the isAnimating used for open
				// and close.
				if (m_LoginBonusUICtrl.isMarkisAnimating)
				{
					break;
				}

				ModeChange(MODE.MESSAGE_INIT);
				break;
			}
		case SQ_LoginBonusBase.MODE.MESSAGE_INIT:
			{
				m_LoginBonusMessageCtrl.MessageOpen();
				ModeChange(MODE.MESSAGE_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.MESSAGE_LOOP:
			{
				// Reopens tap input every frame while the message is shown; the false argument
				// lets the text send at its normal pace.
				m_ClickLock = false;
				m_LoginBonusMessageCtrl.UpdateTextSending(false);
				break;
			}
		case SQ_LoginBonusBase.MODE.CLICK_INIT:
			{
				ModeChange(MODE.CLICK_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.CLICK_LOOP:
			{
				//	セリフの再生中にクリックされたら再生を終了する
				if (m_LoginBonusMessageCtrl.isPlay)
				{
					m_BaseDebug.Log("SKIP MESSAGE");
					m_LoginBonusMessageCtrl.UpdateTextSending(true);
					ModeChange(MODE.MESSAGE_LOOP);
					break;
				}

				// Example with only the comeback flag set: the first tap closes the UI, and
				// UI_CLOSE_LOOP clears the flag and opens the daily page. The next tap finds all
				// flags false and goes to CLOSE_INIT with no UI close animation.
				if (m_HasComebackBonus || m_IsNextLoginBonus ||  m_IsCampaignBonus)
				{
					ModeChange(MODE.UI_CLOSE_INIT);
				}
				else
				{
					ModeChange(MODE.CLOSE_INIT);
				}
				break;
			}
		case SQ_LoginBonusBase.MODE.UI_CLOSE_INIT:
			{
				m_LoginBonusMessageCtrl.Init();
				m_LoginBonusUICtrl.CloseRq();
				ModeChange(MODE.UI_CLOSE_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.UI_CLOSE_LOOP:
			{
				if (m_LoginBonusUICtrl.isAnimating)
				{
					break;
				}

				// Branch order fixes the page order. After the comeback page comes the daily page,
				// with its mark animation. Then comes the next login page, with the mark animation
				// skipped, and last the campaign page.
				if(m_HasComebackBonus)
				{
					m_HasComebackBonus = false;
					m_LoginBonusUICtrl.Init();
					m_LoginBonusUICtrl.EnabledUIRoot(true);
					m_LoginBonusMessageCtrl.FirstSetMessage();

					ModeChange(MODE.UI_OPEN_INIT);
				}
				else if (m_IsNextLoginBonus)
				{
					//	次回ログインボーナスに進む
					m_LoginBonusUICtrl.Refresh();
					m_LoginBonusMessageCtrl.NextSetMessage();
					m_IsNextLoginBonus = false;
					m_IsSkipMarkAnimation = true;
					ModeChange(MODE.UI_OPEN_INIT);
				}
				else if (m_IsCampaignBonus)
				{
					//	キャンペーンボーナスにすすむ
					m_LoginBonusUICtrl.EnabledUIRoot(false);

					m_LoginBonusMessageCtrl.CampaignSetMessage();
					m_IsCampaignBonus = false;

					m_LoginBonusUICtrl.InitCampaign();

					ModeChange(MODE.CAMPAIGN_OPEN_INIT);

				}
				else
				{
					ModeChange(MODE.CLOSE_INIT);
				}


				break;
			}

		// -------------------
		case SQ_LoginBonusBase.MODE.CLOSE_INIT:
			{
				// Fades the loading view in before anything is destroyed, so the teardown happens
				// behind it.
				SetFadeIn(MODE.CLOSE_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.CLOSE_LOOP:
			{
				AllDestroyGameObjectAndCtrl();
				SA.m_ChangeViewLoadingCtrl.OpenRq();
				ModeChange(MODE.CLOSE);
				break;
			}

		// -------------------
		case SQ_LoginBonusBase.MODE.FADE_IN_INIT:
			{
				SA.m_ChangeViewLoadingCtrl.OpenRq();
				ModeChange(MODE.FADE_IN_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.FADE_IN_LOOP:
			{
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
				{
					break;
				}
				ModeChange(m_RecoverMode);
				break;
			}

		// -------------------
		case SQ_LoginBonusBase.MODE.FADE_OUT_INIT:
			{
				SA.m_ChangeViewLoadingCtrl.CloseRq();
				ModeChange(MODE.FADE_OUT_LOOP);
				break;
			}
		case SQ_LoginBonusBase.MODE.FADE_OUT_LOOP:
			{
				if (!SA.m_ChangeViewLoadingCtrl.IsClose())
				{
					break;
				}
				ModeChange(m_RecoverMode);
				break;
			}

		// -------------------
		case SQ_LoginBonusBase.MODE.CLOSE:
			{
				SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
				// NONE has no case, so the load request is made once and Update then only counts
				// time.
				ModeChange(MODE.NONE);
				break;
			}

		case SQ_LoginBonusBase.MODE.ERROR_FINISH:
			{
				// Error end: the machine idles here with no further transitions.
				break;
			}
		}
	}


	/// <summary>
	/// Both helpers share m_RecoverMode. The target waits there while the FADE states run, and a
	/// second call before the fade ends replaces it.
	/// </summary>
	private void SetFadeIn(MODE iMode)
	{
		m_RecoverMode = iMode;
		ModeChange(MODE.FADE_IN_INIT);
	}

	private void SetFadeOut(MODE iMode)
	{
		m_RecoverMode = iMode;
		ModeChange(MODE.FADE_OUT_INIT);
	}

	private void OnClickScreenButton()
	{
		// The lock drops repeated taps until MESSAGE_LOOP runs again, so one tap gives exactly one
		// CLICK transition.
		if (m_ClickLock)
		{
			return;
		}

		m_BaseDebug.Log("OnClickScreenButton");

		m_ClickLock = true;

		// The OK sound plays only for taps that leave the page, not for taps that just complete
		// the sending text.
		if (!m_LoginBonusMessageCtrl.isPlay)
		{
			SA.m_SoundManagerCtrl.PlayCommonSE(CommonSEID.Push_OK);
		}

		ModeChange(MODE.CLICK_INIT);
	}
}
