/*
 * Runs one adventure session as a per-frame state machine over MODE. Run, RunBlack and RunClear
 * choose the starting mode. Update then loads and parses the script if none is cached, loads and
 * wires the AdventureUI prefab, and plays the script until UpdateAdventure returns false. After
 * that it saves prefs, unloads the prefab, may call the CsRead API, and ends in FINISH or
 * ERROR_FINISH, where the scene unloads itself. When Run is given tIsStopFinishLoaded, the machine
 * waits at LOAD_FINISH until StartAdv is called. Errors go through HandleError, which leaves the
 * machine idle in ERROR_DIALOG_LOOP until a dialog callback picks the next mode. The static
 * Instance points at the newest controller, and Awake tears down the previous one.
 */
using UnityEngine;

public class SQ_AdventureCtrl : BaseScriptController
{
	// ============================================================
	// Singleton
	// ============================================================
	
	/// <summary>
	/// アドベンチャーのコントローラ
	/// </summary>
	public static SQ_AdventureCtrl Instance {get; private set;}

    // ----------------------------------------------------------
    // シーン固有変数
    // ----------------------------------------------------------

    /// <summary>
    /// 動作モード
    /// </summary>
    public enum MODE
    {
        NONE = 0,			// なにもない.
        INIT,
        SCRLOAD_INIT,       // === スクリプト読み込み ===
        SCRLOAD_LOOP,
        START,
        LOAD_INIT,          // === ローディング ===
        LOAD_LOOP,
        LOAD_FINISH,        // 外部で止めるように制限されている.
        SCRIPT_INIT,
        SCRIPT_LOOP,
        END_INIT,
        END_START,
        END_LOOP,
        API_INIT,           // === API呼び出し(Loopが必要)非クリック ===
        API_LOOP,
        ERROR_DIALOG_LOOP,
        FINISH,             // === 終了 ===
        ERROR_FINISH,       // === 終了 ===
    }
	// 動作モード
	[SerializeField]
	public MODE m_Mode = MODE.NONE;

    /// <summary>
    /// キャンバスの親
    /// </summary>
    [SerializeField]
    private Canvas m_UIParent;

    /// <summary>
    /// 親
    /// </summary>
    [SerializeField]
	private Transform m_BaseContainer;

    // カメラ
    private bool m_DefaultCameraOrthographic;
    private float m_DefaultCameraOrthographicSize;
    // キャンバス
    private RenderMode m_DefaultCanvasRenderMode;
    // カメラ/フラグ
    private CameraClearFlags    m_DefaultCameraClearFlags;
    // オーディオリスナー
    private bool    m_DefaultAudioListenerEnabled;

    /// <summary>
    /// Mode resumed when the generic API error dialog closes. After a failed CsRead it is API_INIT,
    /// so closing that dialog sends the request again.
    /// </summary>
    private MODE    m_RecoverMode;

    /// <summary>
    /// Set only on a CsRead failure and cleared only in Awake, so IsErrorFinish stays true even if
    /// a later retry succeeds.
    /// </summary>
    private bool m_tIsErrorFinish = false;

    private string m_sLastErrorCode;

    // ============================================================
    // Scenario値取得.
    // ============================================================

    private bool m_tIsStartWithFadeOut = false;

    // ============================================================
    // 動作
    // ============================================================

    /// <summary>
    /// 破棄.
    /// </summary>
    private void AllDestroyGameObjectAndCtrl()
    {
        // Emote objects are destroyed before the canvas camera link is dropped and memory is
        // collected.
        mfEmoteFree();

        m_UIParent.worldCamera = null; // ここで参照を切れば、アセットバンドル無効化後に残っているものは無くなると思います.

        MemUtil.Collect(false);
    }

    /// <summary>
    /// Read in FINISH and ERROR_FINISH to decide whether the scene unloads itself; only StartAdv
    /// changes it.
    /// </summary>
    private bool m_IsAutoUnloadScene = true; 

    private void OnDestroy()
    {
        SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
        m_BaseDebug.Log(this.gameObject.name + ":Destroy");

        if (null != m_AdventureUI)
        {
            // Effect children are destroyed before the UI object itself, then the emotes are
            // freed. Instance is cleared only when it is this, so a newer controller registered by
            // its own Awake stays intact.
            for (int i = 0; i < m_AdventureUI.m_CharEffectBases.Length; ++i)
            {
                m_AdventureUI.m_CharEffectBases[i].DestroyChildren();
            }

            Destroy(m_AdventureUI.gameObject);
            m_AdventureUI = null;
        }
        this.AllDestroyGameObjectAndCtrl();
        if (Instance == this)
        {
            Instance = null;
        }

    }

    /// <summary>
    /// スリープ.
    /// </summary>
    public void Sleep()
    {
        SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
        m_BaseDebug.Log(this.gameObject.name + ":Sleep InstanceID: " + this.GetInstanceID());
        // Hides the UI but keeps it, so a later LOAD_INIT reactivates it instead of loading the
        // prefab again.
        m_AdventureUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// 再起動.
    /// </summary>
    public void Reboot()
    {
        SA.m_AndroidBackKeyCtrl.PushDummyCallback();
        m_BaseDebug.Log(this.gameObject.name + ":Reboot InstanceID: " + this.GetInstanceID());
        // INIT has no case in Update, so the controller does nothing until Run or StartAdv sets
        // another mode.
        m_Mode = MODE.INIT;
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    private void Awake()
    {
        m_BaseDebug.on = true;
        m_BaseDebug.Log(this.gameObject.name + ":Awake");
        // Without a ready scenario, Awake returns before claiming Instance, so any existing
        // controller stays registered.
        if (SVO._AdventureIsReady == false)
        {
            var tErrorMessage = new BaseDebug();
            tErrorMessage.LogError(this.gameObject.name + ": Adventure Script が指定されていない");
            return;
        }

        if (null != Instance)
        {
            // The previous controller's emote objects and camera link are released before this one
            // takes over Instance.
            Instance.AllDestroyGameObjectAndCtrl();
        }
        Instance = this;

        m_tIsErrorFinish = false;
        m_sLastErrorCode = string.Empty;
    }


    /// <summary>
    /// モード変更.
    /// </summary>
    public void ModeChange(MODE mode)
    {
        m_BaseDebug.Log("<SQ_AdventureCtrl.cs>ModeChange[" + m_Mode + "]->[" + mode + "]");
        m_Mode = mode;

        if (SA.m_SQManager != null)
        {
            // The mode name is passed on as a string.
            SA.m_SQManager.SetCurrentSQMode(mode.ToString());
        }
    }

    /// <summary>
    /// 更新処理.
    /// </summary>
    private void Update()
    {
        switch (m_Mode)
        {
            // ===============================================
            // === スクリプト読み込み ===
            // ===============================================
            case MODE.SCRLOAD_INIT:
                // The mode is moved to the waiting state before the load call. The callback's own
                // ModeChange then comes later and decides the next mode, START or the error path.
                this.ModeChange(MODE.SCRLOAD_LOOP);
                ResourceUtil.LoadAdventureScript
                (
                	SVO._AdventureScenarioID,
                	(textArray) =>
                	{
                        if (null != textArray)
                        {
                            string scriptStr = textArray.ToString();
                            // The parsed script is cached in SVO, so a later Run finds it and goes
                            // straight to START.
                            SVO._AdventureScriptParsed = ScriptParser.ParseScript(scriptStr);
                            this.ModeChange(MODE.START);
                        }
                        else
                        {
                            HandleError("errors.adv.scriptloadfailued");
                        }
                	}
                );
                break;
            case MODE.SCRLOAD_LOOP:
                // なにもしない.
                break;



            // ===============================================
            // === 開始 ===
            // ===============================================
            case MODE.START:
                SA.m_AndroidBackKeyCtrl.PushDummyCallback();
                //スクリプトが指定されていない場合は動かない.
                if (SVO._AdventureIsReady == false)
                {
                    break;
                }
                m_BaseDebug.Log("開始sqA");
                this.AllDestroyGameObjectAndCtrl();
                // Before this, AllDestroyGameObjectAndCtrl removed leftover emotes; the canvas is
                // then bound to the current main camera on the FrontUI sorting layer.
                m_UIParent.worldCamera = Camera.main;
                m_UIParent.sortingLayerName = "FrontUI";
                this.SetScript(SVO._AdventureScenarioID, SVO._AdventureScriptParsed);

                this.ModeChange(MODE.LOAD_INIT);
                break;



            // ===============================================
            // === ローディング ===
            // ===============================================
            case MODE.LOAD_INIT:
                m_BaseDebug.Log("LOAD_INIT");
                // LOAD_LOOP is set before the asynchronous load and waits there until
                // m_AdventureUI is assigned.
                this.ModeChange(MODE.LOAD_LOOP);
                // Only the first run loads the prefab. After Sleep the existing UI is shown again
                // and its emotes are rebuilt.
                if (null == m_AdventureUI)
                {
                    ResourceUtil.LoadAdventurePrefab
                    (
                        "AdventureUI",
                        (sName, gobj) =>
                        {
                            m_BaseDebug.Log("LoadAdventurePrefab Finish(" + gobj + ")");
							GameObject obj = (GameObject)Instantiate(gobj);
							m_BaseDebug.Log("add_GameObject["+obj+"]");
							if (null != m_BaseContainer)
								{ obj.transform.SetParent(m_BaseContainer, false); }
							else
								{ m_BaseDebug.Log("m_UIParent is NULL."); }
                            m_AdventureUI = obj.GetComponent<AdventureUI>();
							m_BaseDebug.Log("m_AdventureUI["+m_AdventureUI+"]");
							// Message speed and callbacks are set before the window is reset and
							// the text speed applied.
							m_AdventureUI.Init(this.m_MessageSpeed);
							m_AdventureUI.mfSetOnClickMessWindowCallback(OnClickMessWindow); // メッセージ窓のクリック時の呼出し先を登録.
							m_AdventureUI.mfMessWindowAllReset();

							// 文章表示開始.
							m_AdventureUI.mfGetMessWindowCtrlP().SetTextSendSpead(m_MessageSendSpeed);

							m_AdventureUI.m_BtnCtrlEventSkip.SetOnPointerClickCallback( OnClickSkip );
							m_AdventureUI.m_BtnCtrlAutoMode.SetOnPointerClickCallback( OnClickAutoMode );
							m_AdventureUI.m_BtnCtrlBackLog.SetOnPointerClickCallback( OnClickBackLog );
							m_AdventureUI.m_BtnCtrlBackLogReturn.SetOnPointerClickCallback( OnClickBackLogReturn );
							m_AdventureUI.m_BtnCtrlErace_On.SetOnPointerClickCallback( OnClickErase );
							m_AdventureUI.m_BtnCtrlErace_Off.SetOnPointerClickCallback( OnClickErase );
							m_AdventureUI.m_BtnCtrlSettings.SetOnPointerClickCallback( OnClickSettingsButton );
							m_AdventureUI.SettingsUICloseButton.SetOnPointerClickCallback( OnClickSettingsButton );

							// In auto mode the erase and settings buttons are disabled, erase text
							// is grey, and the auto button's images are flipped to match.
							m_AdventureUI.m_BtnCtrlErace_Off.SetInteractive( !_tIsAutoMode );
							m_AdventureUI.m_BtnCtrlSettings.SetInteractive( !_tIsAutoMode );
							if( _tIsAutoMode )
							{
								m_AdventureUI.m_BtnCtrlAutoMode.FlipImages();
								m_AdventureUI.m_BtnCtrlErace_Off.SetTextColor( Color.gray );
							}
							else
							{
								m_AdventureUI.m_BtnCtrlErace_Off.SetTextColor( Color.white );
							}

							m_AdventureUI.m_Fade2D.SetColor(0f, 0f, 0f);
                            // The screen fade starts from black in either direction; only the
                            // fade-in path closes the loading view.
                            if (this.m_tIsStartWithFadeOut == false)
                            {
							    // フェードイン開始.
							    m_AdventureUI.m_Fade2D.StateFadeIn();
							    if (SA.m_ChangeViewLoadingCtrl != null)
							    {
								    SA.m_ChangeViewLoadingCtrl.CloseRq();
							    }
                            }
                            else
                            {
                            	m_AdventureUI.m_Fade2D.StateFadeOut();
                            }
							
							mfEmoteInit();
							
                            // Set by Run's first argument, true for RunBlack, which starts the
                            // cinema shutter fully closed.
                            if( m_tIsCinemaCloseStart )
                            {
								m_AdventureUI.ChangeCinemaShatter( BattleUICinemaShatter.CINEMA_SHATTER_MODE.FAST_CLOSE );
							}

							// The callback moves on by itself; for the reused UI, LOAD_LOOP makes
							// the same choice on the next frame.
							if( m_tIsStopFinishLoaded )
							{
								ModeChange(MODE.LOAD_FINISH);
							}
							else
							{
								ModeChange(MODE.SCRIPT_INIT);
							}
						}
					);
				}
				else
				{
					m_AdventureUI.gameObject.SetActive(true);
					mfEmoteInit();
				}
				break;
			case MODE.LOAD_LOOP:
                // Waits for the load callback to assign the UI; a reused UI is already set, so
                // this advances at once.
                if (null == m_AdventureUI)
                {
                    break;
                }
                if( m_tIsStopFinishLoaded )
				{
					ModeChange(MODE.LOAD_FINISH);
				}
				else
				{
					ModeChange(MODE.SCRIPT_INIT);
				}
				break;
			// Stays here until StartAdv switches to SCRIPT_INIT.
			case MODE.LOAD_FINISH:
				break;



			// ===============================================
			// === スクリプト ===
			// ===============================================
			case MODE.SCRIPT_INIT:
				SetEndClose(true);
				this.StartScript();
				this.ModeChange(MODE.SCRIPT_LOOP);
				break;
			case MODE.SCRIPT_LOOP:
				// UpdateAdventure runs one step of the script each frame; false means the script
				// has ended.
				if(UpdateAdventure() == false)
				{
					this.ModeChange(MODE.END_INIT);
				}
				break;



			// ===============================================
			// === アドベンチャー後処理(ローディング解放) ===
			// ===============================================
			case MODE.END_INIT:
				// Player preferences are written once when the script ends.
				PlayerPrefs.Save();

				this.ModeChange(MODE.END_START);
				break;
			case MODE.END_START:
				// END_LOOP is set first, then the UI prefab is unloaded and the stage BGM stored
				// in SVO is passed on. That value is cleared so the next session starts without
				// it.
				this.ModeChange(MODE.END_LOOP);
				ResourceUtil.UnLoadAdventurePrefab("AdventureUI");
				FinishScript(SVO._AdventureRestorerStageBgmID);
				SVO._AdventureRestorerStageBgmID = null;
				break;
			case MODE.END_LOOP:
				this.ModeChange(MODE.API_INIT);
				break;



			// ===============================================
			// === API呼び出し ===
			// ===============================================
			case MODE.API_INIT:
				m_BaseDebug.Log("Set CsRead API");
				// CsRead is sent only when the flag is on and a chara ID is present; otherwise the
				// return value is published and the session finishes at once.
				if (true == SVO._AdventureCallCsRead && false == string.IsNullOrEmpty(SVO._AdventureCharaID))
				{
					//csread
					CharaProxy.CsRead(SVO._AdventureCharaID, SVO._AdventureScenarioID);

					this.ModeChange(MODE.API_LOOP);
				}
				else
				{
                    SVO._AdventureSelectorReturnValue = m_ReturnValue;
                    this.ModeChange(MODE.FINISH);
				}
				break;
			case MODE.API_LOOP:
                // Waits each frame until the CsRead callback has completed.
                if (CharaProxy.m_CsRead.m_callback_task_finish == false)
				{
					return;
				}
                {
                    //通信失敗処理.
                    if (CharaProxy.m_CsRead.GetStatusCode() == 1)
                    {
                        this.HandleError(CharaProxy.m_CsRead.GetErrorCode());
                        m_RecoverMode = MODE.API_INIT;
                        m_tIsErrorFinish = true;
                        m_sLastErrorCode = CharaProxy.m_CsRead.GetErrorCode();
                    }
                    else
                    {
                        SVO._AdventureSelectorReturnValue = m_ReturnValue;
                        this.ModeChange(MODE.FINISH);
                    }
                }
				break;



			// ===============================================
			// === 終了 ===
            // ===============================================
            case MODE.FINISH:
            // Both end modes request the unload on every frame they remain active, unless StartAdv
            // turned auto unload off; in that case the caller polls IsFinish.
            case MODE.ERROR_FINISH:
                // シーン削除.
                if (m_IsAutoUnloadScene == true)
                {
                    SA.m_SQManager.Unload(SQManager.SQ.ADVENTURE);
                }
				break;
		}
	}

	private void mfEmoteInit()
	{
		GameObject obj = null;

		// Both slots are reset first, so a failure below leaves nulls rather than references to
		// earlier objects.
		m_EmoteCtrls[0] = null;
		m_EmoteCtrls[1] = null;
		m_EmoteRenderImageCtrls[0] = null;
		m_EmoteRenderImageCtrls[1] = null;

		// Both prefabs are required; if either is missing, no emote objects are made and
		// InitEmoteAnimation is not called.
		if(null == m_AdventureUI.m_obj_EmoteRenderImagePrefab01 ||
		   null == m_AdventureUI.m_obj_EmoteRenderImagePrefab02
		  )
		{
			m_BaseDebug.LogError("AdventureUI.prefab Attach Emote Object is Null");
			return;
		}

		// Each instance goes under the emote base with the same index, is centred at unit scale,
		// and stays hidden until used.
		obj = (GameObject)Instantiate( m_AdventureUI.m_obj_EmoteRenderImagePrefab01 );
		if(null != obj)
		{
			m_EmoteRenderImageCtrls[0] = obj.GetComponent<EmoteRenderImageCtrl>();
			obj.transform.SetParent( m_AdventureUI.m_CharEmoteBases[0].transform, false );
			if(null != m_EmoteRenderImageCtrls[0])
			{
				m_EmoteRenderImageCtrls[0].Init();
				m_EmoteRenderImageCtrls[0].SetPosition(EmoteRenderImageCtrl.AT_CENTER_POSITION);
			}
			else
			{
				m_BaseDebug.LogError("m_EmoteRenderImageCtrls[0] is Null");
			}
			obj.transform.SetLocalScale( 1f, 1f, 1f);
			obj.transform.SetLocalPosition(0f, 0f, 0f);
			// The emote controller passed to the UI is the one held by the render image
			// controller.
			m_EmoteCtrls[0] = m_EmoteRenderImageCtrls[0].m_EmoteCtrl;
			obj.SetActive(false);
		}
		else
		{
			m_BaseDebug.LogError("add_GameObject is Null");
		}

		obj = (GameObject)Instantiate( m_AdventureUI.m_obj_EmoteRenderImagePrefab02 );
		if(null != obj)
		{
			m_EmoteRenderImageCtrls[1] = obj.GetComponent<EmoteRenderImageCtrl>();
			obj.transform.SetParent( m_AdventureUI.m_CharEmoteBases[1].transform, false );
			if(null != m_EmoteRenderImageCtrls[1])
			{
				m_EmoteRenderImageCtrls[1].Init();
				m_EmoteRenderImageCtrls[1].SetPosition(EmoteRenderImageCtrl.AT_CENTER_POSITION);
			}
			else
			{
				m_BaseDebug.LogError("m_EmoteRenderImageCtrls[1] is Null");
			}
			obj.transform.SetLocalScale( 1f, 1f, 1f);
			obj.transform.SetLocalPosition(0f, 0f, 0f);
			m_EmoteCtrls[1] = m_EmoteRenderImageCtrls[1].m_EmoteCtrl;
			obj.SetActive(false);
		}
		else
		{
			m_BaseDebug.LogError("add_GameObject is Null");
		}

		m_AdventureUI.InitEmoteAnimation( m_EmoteCtrls );
	}
	
	private void mfEmoteFree()
	{
		// Destroys the emote and render image objects for both slots and nulls them, so repeated
		// calls from Awake, START and OnDestroy only free what is still there.
		const int MAX_EMOTE_CTRL = 2;
		for(int i = 0; i < MAX_EMOTE_CTRL; ++i)
		{
			if(null != m_EmoteCtrls[i])
			{
				Destroy(m_EmoteCtrls[i].gameObject);
				m_EmoteCtrls[i] = null;
			}
			if(null != m_EmoteRenderImageCtrls[i])
			{
				Destroy(m_EmoteRenderImageCtrls[i].gameObject);
				m_EmoteRenderImageCtrls[i] = null;
			}
		}
	}

	private void HandleError(string responceCode)
	{
		// ERROR_DIALOG_LOOP has no case in Update, so the machine idles until a dialog callback
		// sets the next mode.
		this.ModeChange(MODE.ERROR_DIALOG_LOOP);

        // A script load failure shows an error dialog, and OK ends in ERROR_FINISH without setting
        // the error flag.
        if (responceCode == "errors.adv.scriptloadfailued")
        {
            string errorMessage = internal_app_error_text_Proxy.Get_string(responceCode);
            SA.m_CommonDialogCtrl.OpenRq(
                CommonDialogCtrl.DIALOG_MODE.ERROR_NO_LINK_YES_BUTTON,
                text_mast_Proxy.Get_string("TEXT_ERROR"),
                errorMessage,
                false,
                "", null,
                true, text_mast_Proxy.Get_string("TEXT_OK"),
                () =>
                {
                    SA.m_CommonDialogCtrl.CloseRq();
                    ModeChange(MODE.ERROR_FINISH);
                }
            );
        }
        else if (responceCode == "errors.csread.alreadyreadscenario")
        {
            string errorMessage = internal_app_error_text_Proxy.Get_string(responceCode);
            SA.m_CommonDialogCtrl.OpenRq(
                CommonDialogCtrl.DIALOG_MODE.ERROR_NO_LINK_YES_BUTTON,
                text_mast_Proxy.Get_string("TEXT_ERROR"),
                errorMessage,
                false,
                "", null,
                true, text_mast_Proxy.Get_string("TEXT_OK"),
                () =>
                {
                    SA.m_CommonDialogCtrl.CloseRq();
                    SVO._AdventureSelectorReturnValue = m_ReturnValue;
                    ModeChange(MODE.FINISH);
                }
            );
        }
        else 
        {
            // Any other code opens the API error dialog, and closing it resumes m_RecoverMode.
            SA.m_APIErrorDialogCtrl.OpenErrorDialog(
                responceCode,
                (errorType) =>
                {
                    this.ModeChange(m_RecoverMode);
                }
            );
        }
	}

	
	/// <summary>
	/// Stores the flags, then starts at SCRLOAD_INIT when no parsed script is cached and at START
	/// otherwise. It also logs a start event with the scenario ID.
	/// </summary>
	public void Run(bool tIsCinemaCloseStart, bool tIsStopFinishLoaded = false, bool tIsStartFadeOut = false)
	{
		m_tIsCinemaCloseStart	= tIsCinemaCloseStart;
		m_tIsStopFinishLoaded	= tIsStopFinishLoaded;
		m_tIsStartWithFadeOut = tIsStartFadeOut;

        if (SVO._AdventureScriptParsed == null)
        {
            this.ModeChange(MODE.SCRLOAD_INIT);
        }
        else
        {
            this.ModeChange(MODE.START);
        }
		if(SA.m_HadoopLogManager != null)
		{
			SA.m_HadoopLogManager.Add("ADVENTURE_START", "scenario_id", SVO._AdventureScenarioID);
		}
	}
	public void RunBlack(bool tIsStopFinishLoaded = false)
	{
		// RunBlack and RunClear differ only in the shutter flag, and neither requests the fade-out
		// start.
		bool	tIsCinemaCloseStart = true;
		
		Run(tIsCinemaCloseStart, tIsStopFinishLoaded);
	}
	public void RunClear(bool tIsStopFinishLoaded = false)
	{
		bool	tIsCinemaCloseStart = false;
		
		Run(tIsCinemaCloseStart, tIsStopFinishLoaded);
	}

    public void SetCanvasPlaneDistance(float planeDistance)
    {
        m_UIParent.planeDistance = planeDistance;
    }

    /// <summary>
    /// ADVを開始します。
    /// </summary>
    /// <param name="isAutoUnloadScene">False :ADVの終了時にシーンをアンロードしません True :ADV終了時にシーンをアンロードします。</param>
    /// <returns>true :成功 false :失敗 ADVのロード(MODE.LOAD_FINISH)が完了していない時にfalse</returns>
    public bool StartAdv(bool isAutoUnloadScene = true)
    {
        // Refuses unless loading was stopped at LOAD_FINISH, which only happens when Run was given
        // tIsStopFinishLoaded.
        if (this.IsLoadFinish() == false)
        {
            return false;
        }
        this.m_IsAutoUnloadScene = isAutoUnloadScene;
        this.ModeChange(MODE.SCRIPT_INIT);
        return true;
    }

    /// <summary>
    /// ADVのロードが完了しているか
    /// </summary>
    /// <returns></returns>
    public bool IsLoadFinish()
    {
        return (m_Mode == MODE.LOAD_FINISH);
    }

    public bool IsFinish()
    {
        // Either end mode counts, so callers must check IsErrorFinish to tell a CsRead failure
        // apart.
        return (m_Mode == MODE.FINISH || m_Mode == MODE.ERROR_FINISH);
    }

    public bool IsErrorFinish()
    {
        return (m_tIsErrorFinish);
    }

    /// <summary>
    /// Error Finish の原因となったエラーコードが取得できます.
    /// </summary>
    /// <returns>エラーコード</returns>
    public string GetLastErrorCode()
    {
        return (m_sLastErrorCode);
    }
}
