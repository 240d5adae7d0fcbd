/*
 * Drives the startup logo screen as a per-frame state machine. A logo loaded from Resources plays
 * first, then the first serialized logo, with a skip button shown over them. When the logos end,
 * ADV sound files are deleted. If the cache-clear touch control reports active, two dialogs ask
 * before all asset bundles and their local lists are deleted. Dialog button callbacks pick the
 * next modes while the loop states only wait, and every path ends by opening the loading view and,
 * once it is open, loading the game start scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ゲーム起動時のアニメーション画面
/// </summary>
public class SQ_LogoCtrl : MonoBehaviour
{
	public enum MODE
	{
		NONE,

		START,

		LOGO1_INIT,
		LOGO1_LOOP,

		LOGO2_INIT,
		LOGO2_LOOP,

		LOGO_SKIP,

		DELETE_ADV_SOUND_RESOURCE,

		DELETE_ALL_RESOURCES_DIALOG_INIT,
		DELETE_ALL_RESOURCES_DIALOG_LOOP,
		DELETE_ALL_RESOURCES_CONFIRM_DIALOG_INIT,
		DELETE_ALL_RESOURCES_CONFIRM_DIALOG_LOOP,
		DELETE_ALL_RESOURCES_INIT,
		DELETE_ALL_RESOURCES_LOOP,
		DELETE_ALL_RESOURCES_DIALOG_CLOSE_INIT,
		DELETE_ALL_RESOURCES_DIALOG_CLOSE_LOOP,

		FINISH,

		LOGO_XD_INIT,
		LOGO_XD_LOOP,
	}

	/// <summary>
	/// Mode field and its setter on one line. ModeChange also reports the mode name to SQManager
	/// when one exists, so each transition shows there, including ones overwritten in the same
	/// frame.
	/// </summary>
	[SerializeField]
	private MODE m_Mode = MODE.NONE; public void ModeChange(MODE mode) { m_Mode = mode; if (SA.m_SQManager != null) { SA.m_SQManager.SetCurrentSQMode(mode.ToString()); } }

	[SerializeField]
	private LogoCtrl m_LogoCtrl1;

	[SerializeField]
	private LogoCtrl m_LogoCtrl2;

	/// <summary>
	/// Initialized in START; its IsActiveClear result decides whether the cache-clear dialogs
	/// appear.
	/// </summary>
	[SerializeField]
	private LogoCacheClearTouchCtrl m_LogoCacheClearTouchCtrl;

	/// <summary>
	/// Optional warning text placed inside the first dialog; each use is null-checked.
	/// </summary>
	[SerializeField]
	private Text m_CacheClearWarning;

	[SerializeField]
	private ButtonCtrl m_ButtonCtrl;

	/// <summary>
	/// Holds the skip button. It is shown while logos play and hidden when they end or are skipped.
	/// </summary>
	[SerializeField]
	private GameObject m_ButtonPlane;

	[SerializeField, Space(5), Header("IPhoneX対応用")]
	private RectTransform m_BackgroundTransform;

	private LogoCtrl m_LogoXD;

	// デバッグ動作用
	private BaseDebug m_BaseDebug = new BaseDebug();

	private void Awake()
	{
		m_BaseDebug.on = true;
		m_ButtonCtrl.SetOnPointerClickCallback(OnClickButtonSkip);
		
		// The prefab is instantiated under the same parent as the first logo, so it sits beside
		// the other logos in the hierarchy.
		Object result = Resources.Load("LogoXD");
		GameObject obj =  (GameObject)GameObject.Instantiate(result,Vector3.zero,Quaternion.identity,m_LogoCtrl1.transform.parent);
		m_LogoXD = obj.GetComponent<LogoCtrl>();
	}

	private void Start()
	{
		ModeChange(MODE.START);

		SA.m_HadoopLogManager.Add("LOGO_START");
	}

	private void Update()
	{
		switch (m_Mode)
		{
		// This logo is the first one played, and the skip plane is shown with it.
		case MODE.LOGO_XD_INIT:
			{
				m_LogoXD.Run();
				ModeChange(MODE.LOGO_XD_LOOP);
				SetActiveButtonPlane(true);
				break;
			}
		case MODE.LOGO_XD_LOOP:
			{
				if (!m_LogoXD.IsFinish())
				{
					break;
				}
				else {
					ModeChange(MODE.LOGO1_INIT);
					break;
				}
				
			}
		case MODE.START:
			{
				m_BaseDebug.Log("開始");
				m_LogoCacheClearTouchCtrl.Init();

				// Only the last ModeChange takes effect, so START actually goes to LOGO_XD_INIT,
				// although LOGO1_INIT is still reported to SQManager.
				ModeChange(MODE.LOGO1_INIT);
				ModeChange(MODE.LOGO_XD_INIT);
				break;
			}
		case MODE.LOGO1_INIT:
			{
				m_BaseDebug.Log("Logo1");
				m_LogoCtrl1.Run();
				ModeChange(MODE.LOGO1_LOOP);

				SetActiveButtonPlane(true);
				break;
			}
		case MODE.LOGO1_LOOP:
			{
				if (!m_LogoCtrl1.IsFinish())
				{
					break;
				}

				ModeChange(MODE.LOGO2_INIT);
				// The second logo is marked finished instead of played, which also lets the
				// LOGO_SKIP check pass for it. The final ModeChange overrides LOGO2_INIT, so the
				// flow goes straight to sound cleanup.
				m_LogoCtrl2.ModeChange(LogoCtrl.MODE.FINISH);

				SetActiveButtonPlane(false);
				ModeChange(MODE.DELETE_ADV_SOUND_RESOURCE);

				break;
			}

		// -------------------
		case MODE.LOGO2_INIT:
			{
				m_BaseDebug.Log("Logo2");
				m_LogoCtrl2.Run();
				ModeChange(MODE.LOGO2_LOOP);
				break;
			}
		case MODE.LOGO2_LOOP:
			{
				// Waits for the second logo, hides the skip plane and moves on to sound cleanup.
				if (!m_LogoCtrl2.IsFinish())
				{
					break;
				}

				SetActiveButtonPlane(false);
				ModeChange(MODE.DELETE_ADV_SOUND_RESOURCE);

				break;
			}

		// -------------------
		case MODE.LOGO_SKIP:
			{
				// A skip waits until both numbered logos report finished or none; the state of the
				// logo loaded from Resources is not checked here.
				if (!m_LogoCtrl1.IsFinishOrNone() ||
					!m_LogoCtrl2.IsFinishOrNone())
				{
					break;
				}

				ModeChange(MODE.DELETE_ADV_SOUND_RESOURCE);

				break;
			}
		// -------------------
		case MODE.DELETE_ADV_SOUND_RESOURCE:
			{
				//	ADVサウンドの削除
				SA.m_Adx2Manager.DeleteAllAdvFiles();

				// Without a clear request, the loading view is opened here and FINISH waits for
				// it.
				if (!m_LogoCacheClearTouchCtrl.IsActiveClear())
				{
					SA.m_ChangeViewLoadingCtrl.OpenRq();
					ModeChange(MODE.FINISH);
					break;
				}

				ModeChange(MODE.DELETE_ALL_RESOURCES_DIALOG_INIT);

				break;
			}
		// -------------------
		case MODE.DELETE_ALL_RESOURCES_DIALOG_INIT:
			{

				//	ダイアログのインスタンス化を行う

				if (m_CacheClearWarning != null)
				{
					// The warning text is moved into the dialog and shown before the dialog opens;
					// the confirm step hides it again.
					m_CacheClearWarning.text = internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_MESSAGE2");
					SA.m_CommonDialogCtrl.AddDialogObject(m_CacheClearWarning.transform);
					m_CacheClearWarning.gameObject.SetActive(true);
				}

				// No goes to DIALOG_CLOSE_INIT without deleting anything. Yes closes this dialog
				// and moves to the confirm step, which waits for the close to finish.
				SA.m_CommonDialogCtrl.OpenRq(
					CommonDialogCtrl.DialogType.Large,
					internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_TITLE"),
					internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_MESSAGE"),
					isLeftButtonEnable: true,
					minButtonMessage: internal_text_mast_Proxy.Get_string("TEXT_NO"),
					minButtonCallback: delegate ()
					{
						SA.m_SoundManagerCtrl.PlayCommonSE(CommonSEID.Push_Cancel);
						ModeChange(MODE.DELETE_ALL_RESOURCES_DIALOG_CLOSE_INIT);
					},
					isRightButtonEnable: true,
					maxButtonMessage: internal_text_mast_Proxy.Get_string("TEXT_YES"),
					maxButtonCallback: delegate ()
					{
						SA.m_CommonDialogCtrl.CloseRq();
						SA.m_SoundManagerCtrl.PlayCommonSE(CommonSEID.Push_OK);
						ModeChange(MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_INIT);
					});
				SA.m_CommonDialogCtrl.EnableMessageRichText(true);
				SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
				SA.m_CommonDialogCtrl.SetMessageAlignment(TextAnchor.UpperCenter);



				ModeChange(MODE.DELETE_ALL_RESOURCES_DIALOG_LOOP);
				break;
			}
		case MODE.DELETE_ALL_RESOURCES_DIALOG_LOOP:
			{
				

				// Idle: the dialog callbacks set the next mode.
				break;
			}
		// -------------------
		case MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_INIT:
			{
				// The first dialog must be fully closed before the confirm dialog reuses the
				// shared dialog control.
				if (!SA.m_CommonDialogCtrl.IsClose())
				{
					break;
				}

				if (m_CacheClearWarning != null)
				{
					m_CacheClearWarning.gameObject.SetActive(false);
				}
				SA.m_CommonDialogCtrl.OpenRq(
					CommonDialogCtrl.DialogType.Limitted,
					null,
					internal_text_mast_Proxy.Get_string("CACHE_CLEAR_CONFIRM_DIALOG_MESSAGE"),
					isLeftButtonEnable: true,
					minButtonMessage: internal_text_mast_Proxy.Get_string("TEXT_NO"),
					minButtonCallback: delegate ()
					{
						SA.m_SoundManagerCtrl.PlayCommonSE(CommonSEID.Push_Cancel);
						ModeChange(MODE.DELETE_ALL_RESOURCES_DIALOG_CLOSE_INIT);
					},
					isRightButtonEnable: true,
					maxButtonMessage: internal_text_mast_Proxy.Get_string("TEXT_YES"),
					maxButtonCallback: delegate ()
					{
						SA.m_CommonDialogCtrl.CloseRq();
						SA.m_SoundManagerCtrl.PlayCommonSE(CommonSEID.Push_OK);
						ModeChange(MODE.DELETE_ALL_RESOURCES_INIT);
					});
				// The confirm message is drawn with an outline in the warning color, 3.0 wide.
				SA.m_CommonDialogCtrl.EnableOutLine(true, OutGameConst.Warning_Text_Outline_color, 3.0f);
				SA.m_CommonDialogCtrl.EnableMessageRichText(true);
				ModeChange(MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_LOOP);
				break;
			}
		case MODE.DELETE_ALL_RESOURCES_CONFIRM_DIALOG_LOOP:
			{
				// The left button image is applied again every frame while the confirm dialog
				// waits.
				SA.m_CommonDialogCtrl.SetLeftButtonImage(1);
				
				break;
			}
		// -------------------
		case SQ_LogoCtrl.MODE.DELETE_ALL_RESOURCES_INIT:
			{
				// Deletion starts only after the confirm dialog has closed. It then removes all
				// bundles and clears both local list files before the result dialog opens.
				if (!SA.m_CommonDialogCtrl.IsClose())
				{
					break;
				}

				SA.m_AssetBundleManager.mfAssetBundleDeleteAll();
				SA.m_AssetBundleManager.mfClearAssetBundleListJsonToLocal(AssetBundleConst.enUpdateType.NOW);
				SA.m_AssetBundleManager.mfClearAssetBundleZipListJsonToLocal();

				// Following the named parameter order used above, the left button is off and the
				// right OK button leads to DIALOG_CLOSE_INIT.
				SA.m_CommonDialogCtrl.OpenRq(
					CommonDialogCtrl.DialogType.Limitted,
					internal_text_mast_Proxy.Get_string("CACHE_CLEAR_DIALOG_TITLE"),
					internal_text_mast_Proxy.Get_string("CACHE_CLEAR_RESULT_DIALOG_MESSAGE"),
					false,
					string.Empty,
					null,
					true,
					internal_text_mast_Proxy.Get_string("TEXT_OK"),
					delegate ()
					{
						SA.m_SoundManagerCtrl.PlayCommonSE(CommonSEID.Push_Conf);
						ModeChange(MODE.DELETE_ALL_RESOURCES_DIALOG_CLOSE_INIT);
					},
					false,
					string.Empty,
					null,
					false,
					true,
					AnimatorUpdateMode.Normal,
					null);

				ModeChange(MODE.DELETE_ALL_RESOURCES_LOOP);
				break;
			}
		case MODE.DELETE_ALL_RESOURCES_LOOP:
			{
			
				// Idle until the OK callback sets the next mode.
				break;
			}
		// -------------------
		case MODE.DELETE_ALL_RESOURCES_DIALOG_CLOSE_INIT:
			{
				// Shared close step for every No button and for OK.
				SA.m_CommonDialogCtrl.CloseRq();
				ModeChange(MODE.DELETE_ALL_RESOURCES_DIALOG_CLOSE_LOOP);
				break;
			}
		case MODE.DELETE_ALL_RESOURCES_DIALOG_CLOSE_LOOP:
			{
				if (!SA.m_CommonDialogCtrl.IsClose())
				{
					break;
				}

				if (m_CacheClearWarning != null)
				{
					// The warning text is destroyed only after the dialog that held it has fully
					// closed.
					MemUtil.SafeDestroy(ref m_CacheClearWarning);
				}

				SA.m_ChangeViewLoadingCtrl.OpenRq();
				ModeChange(MODE.FINISH);
				break;
			}
		// -------------------
		case MODE.FINISH:
			{
				// Waits for the loading view to be fully open, so the scene switch happens behind
				// it. NONE has no case, so the load is requested once.
				if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
				{
					break;
				}

				SA.m_SQManager.LoadAsync(SQManager.SQ.GAME_START);
				ModeChange(MODE.NONE);

				break;
			}
		}
	}

	public void OnClickButtonSkip()
	{

		// Each existing logo is asked to skip, and LOGO_SKIP then waits for them to finish.
		SetActiveButtonPlane(false);
		if(m_LogoCtrl1 != null)
		{
			m_LogoCtrl1.SkipOn();
		}
		
		if(m_LogoCtrl2 != null)
		{
			m_LogoCtrl2.SkipOn();
		}

		if(m_LogoXD != null)
		{
			m_LogoXD.SkipOn();
		}
		ModeChange(MODE.LOGO_SKIP);
	}

	public void SetActiveButtonPlane(bool isActive)
	{
		m_ButtonPlane.gameObject.SetActive(isActive);
	}
}
