/*
 * Drives the character info screen as a per-frame state machine: Start sets MODE.START and each
 * Update runs the case for the current mode, usually advancing one mode per frame, while INIT
 * cases start work and LOOP cases return early until it finishes. On the way it requests the owned
 * character list, the item box and the visit, loads the voice bank, header, message window,
 * background and PSB model, then hands shared controllers to every SQ_CharacterInfo_Base child
 * found in Awake. Each child also gets the current mode through OnUpdate before this class acts on
 * it, and the children share m_CharacterInfo_Common with this class. Touches, zoom taps and the
 * return button route by sceneMovemode, play voices with a message window, or start the close
 * path, which covers the screen, destroys the UI and loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;



/** キャラクター情報一覧のメインクラス */
public class SQ_CharacterInfoCtrl : MonoBehaviour
{
    /// <summary>
    /// Mirror of the current mode, copied at the start of every Update so it shows in the
    /// inspector; OnCharacterClick reads this copy, so it holds the mode as of the last frame's
    /// start.
    /// </summary>
    [SerializeField] private CharacterInfo_Common.MODE m_Mode;                                  /** モード */
                                                                                               
    [SerializeField] private SQ_CharacterInfo_InfoBoard m_SQ_characterInfo_InfoBoard;           /** SQ_CharacterInfo_InfoBoardのGameObject */
    [SerializeField] private SQ_CharacterInfo_View m_SQ_characterInfo_View;                     /** SQ_CharacterInfo_Viewのゲームオブジェクト */
    [SerializeField] private SQ_CharacterInfo_Gift m_SQ_characterInfo_Gift;                     /** SQ_CharacterInfo_Giftのゲームオブジェクト */
    [SerializeField] private SQ_CharacterInfo_Story m_SQ_characterInfo_Story;
    [SerializeField] private SQ_CharacterInfo_Equip m_SQ_characterInfo_Equip;                 /** SQ_CharacterInfo_Equip */
    [SerializeField] private SQ_CharacterInfo_Revise m_SQ_characterInfo_Revise;
    /// <summary>
    /// Filled once in Awake and iterated by almost every mode; every step that fans out to the
    /// children goes through this array.
    /// </summary>
    private SQ_CharacterInfo_Base[] m_SQ_CharacterInfo_Bases;                                   /** SQ_CharacterInfo_Baseの3D系のやつ */
                                                                                               
    [SerializeField] private CharacterInfoLayerCtrl m_CharacterInfoLayerCtrl;                   /** レイヤーコントローラー */                                                                                         
    [SerializeField] private CharacterInfoBGCtrl m_characterInfoBgCtrl;                         /** 背景コントローラー */
    [SerializeField] private CharacterInfoUnderLeftObjects m_CharacterInfoUnderLeftObjects;
    [SerializeField] private CharacterInfoDialogParent m_CharacterInfoDialogParent;
    /// <summary>
    /// Created at runtime by the prefab callback in DATA_LOAD_INIT; DATA_LOAD_LOOP treats a
    /// non-null value as the signal that it is ready.
    /// </summary>
    private CharacterViewMessageCtrl m_CharacterViewMessageCtrl;
    [SerializeField] private CharacterInfoBoardCtrl m_CharacterInfoBoardCtrl;
                                                                                               
    /// <summary>
    /// Taken from m_EmoteRenderImageCtrl in UI_CREATE_COMMON_INIT and stays null before that mode,
    /// so code that reads it must run after that point.
    /// </summary>
    private EmoteCtrl m_EmoteCtrl;                                                              /** *.psbを管理するゲームオブジェクトのコントローラー */
    [SerializeField] private EmoteRenderImageCtrl m_EmoteRenderImageCtrl;                      /** EMOTEのレンダリングターゲットで描画されているImageコントローラー */
    [SerializeField] private EmoteVoiceSynchronicity m_EmoteVoiceSynchronicity;
    [SerializeField] private ButtonCtrl m_CharaViewReturnButtonCtrl;                           /** キャラクター表示用の戻るボタンのコントローラー */
    [SerializeField] private RectTransform m_CharacterViewHorizontalRectTransfrom;
    [SerializeField] private RectTransform m_CharacterViewVerticalRectTransform;
                                                                                               
    private CharacterInfo_Common m_CharacterInfo_Common = new CharacterInfo_Common();           /** キャラクター情報一覧画面の設定用会議クラスのインスタンス */
    /// <summary>
    /// Passed to every child in UI_CREATE_COMMON_LOOP and to each EmoteVoiceSynchronicity.Play call
    /// made here.
    /// </summary>
    private EmoteVoiceParameter m_EmoteVoiceParameter = new EmoteVoiceParameter();
    /// <summary>
    /// Anchored position given to the message window by PlayVoiceWithWindow outside the character
    /// view and the burnish-cancel mode.
    /// </summary>
    private readonly Vector3 CHARACTER_INFO_POSIIOTN = new Vector3(454, 192, 0);

    /// <summary>
    /// Read-only view of the mode held in m_CharacterInfo_Common; ModeChange is the setter that
    /// also reports the change to SQManager.
    /// </summary>
    public CharacterInfo_Common.MODE mode {                                                     /** CharacterInfo_Commonのプロパティーmodeの繋ぎこみ*/
        get { return m_CharacterInfo_Common.mode; }
    }
    /** デバッグクラス */
    BaseDebug m_BaseDebug = new BaseDebug ();

    /** キャラクター情報一覧の子メソッド内のゲームオブジェクトのDestroy */
    private void AllDestroyGameObjectAndCtrl()
    {
        // Tears down the screen: each child cleans up first, then every owned controller's
        // GameObject is destroyed and its field nulled, so a second call, from OnDestroy after
        // CLOSE_LOOP, skips those that are already gone.
        for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
        {
            m_SQ_CharacterInfo_Bases[i].AllDestroyGameObjectAndCtrl();
        }

        // Destroy only takes effect at the end of the frame, so the field is nulled at once to
        // keep later code in this frame from using it.
        if (m_CharacterInfoLayerCtrl != null)
        {
            Destroy(m_CharacterInfoLayerCtrl.gameObject);
            m_CharacterInfoLayerCtrl = null;
        }

        if (m_CharacterInfoBoardCtrl != null)
        {
            Destroy(m_CharacterInfoBoardCtrl.gameObject);
            m_CharacterInfoBoardCtrl = null;
        }
        if (m_characterInfoBgCtrl != null)
        {
            Destroy(m_characterInfoBgCtrl.gameObject);
            m_characterInfoBgCtrl = null;
        }
        if (m_CharacterInfoUnderLeftObjects != null)
        {
            Destroy(m_CharacterInfoUnderLeftObjects.gameObject);
            m_CharacterInfoUnderLeftObjects = null;
        }

        if (m_CharacterInfoDialogParent != null)
        {
            Destroy(m_CharacterInfoDialogParent.gameObject);
            m_CharacterInfoDialogParent = null;
        }
        if (m_CharacterViewMessageCtrl != null)
        {
            Destroy(m_CharacterViewMessageCtrl.gameObject);
            m_CharacterViewMessageCtrl = null;
        }

        // The emote object is only deactivated, not destroyed, and m_EmoteCtrl keeps its
        // reference.
        if (m_EmoteCtrl != null)
        {
            m_EmoteCtrl.gameObject.SetActive(false);
        }

        // Releases the voice bank that VISIT_API_INIT or CHARACTER_STORY_LIST_RETURN_ADV_OPEN_INIT
        // loaded under the VOICE category.
        SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
    }

    /** 破棄の時に呼ばれる */
    void OnDestroy()
    {
        // Removes the back key callbacks this additive scene pushed in START before the UI is torn
        // down.
        SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
        AllDestroyGameObjectAndCtrl();
    }

    /** 初期化 */
    void Awake()
    {
        m_BaseDebug.on = true;
        // Without includeInactive, Unity returns only components on active objects, including this
        // object itself, so a base on an inactive child at Awake is left out for the life of the
        // screen.
        m_SQ_CharacterInfo_Bases = gameObject.GetComponentsInChildren<SQ_CharacterInfo_Base>();
    }

    /** 初期化 */
    void Start()
    {
        // Awake has already filled the child array, so the first Update can run the START case.
        Run();
    }

    /*
        モード変更
    */
    public void ModeChange(CharacterInfo_Common.MODE mode)
    {
        // Stores the new mode and, when SQManager exists, reports it as the enum name string;
        // cases that assign mode directly skip that report.
        m_CharacterInfo_Common.mode = mode;
        if ((SA.m_SQManager != null))
        {
            SA.m_SQManager.SetCurrentSQMode(mode.ToString());
        }
    }

    /*
        キャラクターデータ取得
    */
    private void SetCharaData()
    {
        // Sets the id of the character to show: Equip, Story and EquipToParty build a fresh
        // CharaVO from the transfer id, while Gift and Revise reuse the current VO. Other types
        // keep whatever on_view_chara already holds.
        switch (SVO.m_CharacterInfoType)
        {
            case CharacterInfoType.Equip:
            case CharacterInfoType.Story:
            case CharacterInfoType.EquipToParty:
                SVO.on_view_chara = new CharaVO();
                SVO.on_view_chara.chara_id = SVO.m_TransrateCharacterInfoId;
                break;
            case CharacterInfoType.Gift:
            case CharacterInfoType.Revise:
                // Uses the substitute character when one is set, otherwise the main favorite; an
                // empty or null substitute id counts as unset.
                SVO.on_view_chara.chara_id = (string.IsNullOrEmpty(SVO.user_data.substitute_chara_id)) ? SVO.user_data.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).chara_id : SVO.user_data.substitute_chara_id;
                break;
        }
        // Only the Normal type logs the top-screen visit with the chosen character id.
        if (SVO.m_CharacterInfoType == CharacterInfoType.Normal)
        {
            SA.m_HadoopLogManager.Add("CHARACTER_INFO_TOP", "chara_id", SVO.on_view_chara.chara_id);
        }
    }

    /*
       更新
   */
    private void Update()
    {
        /*
            スマホ内でモードの確認したい時に使用
        */
        m_Mode = m_CharacterInfo_Common.mode;

        /** 子Baseのキャラクター情報一覧画面のインスタンスの更新 */
        for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
        {
            // Children see this frame's mode before the switch below changes it, so a child acts
            // on a mode one frame before this class moves past it.
            m_SQ_CharacterInfo_Bases[i].OnUpdate(m_CharacterInfo_Common.mode);
        }

        // Modes with no case here get no action from this switch; the child OnUpdate calls above
        // receive every mode.
        switch (m_CharacterInfo_Common.mode)
        {

            // Registers the back key, picks the character, fades in and shares the common state
            // with the children before any API call starts.
            case CharacterInfo_Common.MODE.START:
                {
                    /** AndroidBackKeyCtrlのコールバックが上書きされている場合の対策 */
                    if (!SVO.m_IsSceneAdditive)
                    {
                        // Outside an additive scene, older back key callbacks are cleared so
                        // OnReturnButtonCallback, pushed next, is the only one left; an additive
                        // scene keeps the callbacks beneath it.
                        SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
                    }

                    /** AndroidBackKeyCtrlのコールバックを登録 */
                    SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(OnReturnButtonCallback);

                    /* charaID取得 */
                    SetCharaData();

                    /** 黒背景セット */
                    SA.m_CommonCanvasCtrl.SetFade2DIn();

                    /** 各Baseのキャラクター情報の初期化処理 */
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        // Gives each child m_CharacterInfo_Common before later steps let children
                        // read or change mode, sceneMovemode and clickLock through it.
                        m_SQ_CharacterInfo_Bases[i].Setup_CharacterInfo_Common(m_CharacterInfo_Common);
                    }

                    /**通信中のロード開始 */
                    SA.m_APILoadingCtrl.OpenRq();

                    if (SVO.m_CharacterInfoType != CharacterInfoType.Normal || 
                        (SVO.m_CharacterInfoType != CharacterInfoType.GiftToBurnish &&
                        SVO.m_CharacterInfoType != CharacterInfoType.BurnishToInfo))
                    {
                        ModeChange(CharacterInfo_Common.MODE.GET_CHARACTERLIST_API_INIT);
                    }
                    else
                    {
                        ModeChange(CharacterInfo_Common.MODE.GET_ITEMLIST_API_INIT);
                    }
                    break;
                }
                /** 所持しているキャラクター情報を取るAPIの初期化 */
            case CharacterInfo_Common.MODE.GET_CHARACTERLIST_API_INIT:
                {
                    m_BaseDebug.Log("キャラリスト取得");
                    // Starts the request; the LOOP mode polls its finish flag on later frames.
                    CharaProxy.List();
                    ModeChange(CharacterInfo_Common.MODE.GET_CHARACTERLIST_API_LOOP);
                    break;
                }

                /** 所持しているキャラクター情報を取るAPIのループ */
            case CharacterInfo_Common.MODE.GET_CHARACTERLIST_API_LOOP:
                {
                    /** 処理中 */
                    if (!CharaProxy.m_List.m_callback_task_finish)
                    {
                        // Still waiting: Update returns without changing the mode, so this check
                        // runs again next frame.
                        return;
                    }

                    if (CharaProxy.m_List.GetStatusCode() == ServerCommunicationDefine.STATUS.ERROR)
                    {
                        /** エラーハンドリング処理 */
                        m_CharacterInfo_Common.HandleError(CharaProxy.m_List.GetErrorCode());
                        // On error the mode is left unchanged and recoverMode records
                        // GET_CHARACTERLIST_API_INIT as the step from which the request can be
                        // retried.
                        m_CharacterInfo_Common.recoverMode = CharacterInfo_Common.MODE.GET_CHARACTERLIST_API_INIT;
                        return;
                    }
                    // Replaces the bare VO set in SetCharaData with a full copy of the owned entry
                    // whose id matches; with no match on_view_chara stays as it was.
                    for (var i = 0; i < SVO.chara_list.chara.Count; i++)
                    {
                        /** 持ってるキャラクリスト取得 */
                        if (SVO.on_view_chara.chara_id == SVO.chara_list.chara[i].chara_id)
                        {
                            SVO.on_view_chara = new CharaVO(SVO.chara_list.chara[i]);
                            break;
                        }
                    }

                    ModeChange(CharacterInfo_Common.MODE.GET_ITEMLIST_API_INIT);
                    break;
                }

                /** 装備品アイテム一覧を取るAPIの初期化 */
            case CharacterInfo_Common.MODE.GET_ITEMLIST_API_INIT:
                {
                    m_BaseDebug.Log("アイテムリスト取得API");
                    // The item box request runs after the character list, so the two never
                    // overlap.
                    ItemBoxProxy.List();
                    ModeChange(CharacterInfo_Common.MODE.GET_ITEMLIST_API_LOOP);
                    break;
                }

                /** 装備品アイテム一覧を取るAPIのループ */
            case CharacterInfo_Common.MODE.GET_ITEMLIST_API_LOOP:
                {
                    /** 処理中 */
                    if (!ItemBoxProxy.m_List.m_callback_task_finish)
                    {
                        return;
                    }
                    if (ItemBoxProxy.m_List.GetStatusCode() == ServerCommunicationDefine.STATUS.ERROR)
                    {
                        /** エラーハンドリング処理 */
                        m_CharacterInfo_Common.HandleError(ItemBoxProxy.m_List.GetErrorCode());
                        m_CharacterInfo_Common.recoverMode = CharacterInfo_Common.MODE.GET_ITEMLIST_API_INIT;
                        return;
                    }

                    // Closes the loading indicator opened in START once both list requests have
                    // succeeded.
                    SA.m_APILoadingCtrl.CloseRq();
                    ModeChange(CharacterInfo_Common.MODE.VISIT_API_INIT);
                    break;
                }

                /** CharaProxy.Visitメソッドを呼び出すだけ */
            case CharacterInfo_Common.MODE.VISIT_API_INIT:
                {
                    m_BaseDebug.Log("訪問API");
                    /** キャラクターの訪問 */
                    CharaProxy.Visit();
                    // Unloads any previous voice bank before loading the one for this character,
                    // since both use the same category and load key.
                    SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
                    // ACB and AWB file names are both formatted from the character's voice_key_id,
                    // so the bank always matches on_view_chara as chosen by the list step.
                    SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE, CharacterInfo_Common.VOICE_LOAD_KEY, string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, SVO.on_view_chara.voice_key_id), string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, SVO.on_view_chara.voice_key_id));
                    ModeChange(CharacterInfo_Common.MODE.VISIT_API_LOOP);
                    break;
                }
                /** CharaProxy.Visitメソッドを呼び出すがAPIの処理が終ったかのチェック*/
            case CharacterInfo_Common.MODE.VISIT_API_LOOP:
                {
                    // Both the voice bank load and the visit request must finish before moving on;
                    // either one still busy returns until a later frame.
                    if (SA.m_SoundManagerCtrl.m_IsLoading)
                    {
                        return;
                    }
                    /** 処理中 */
                    if (!CharaProxy.m_Visit.m_callback_task_finish)
                    {
                        return;
                    }
                    if (CharaProxy.m_Visit.GetStatusCode() == ServerCommunicationDefine.STATUS.ERROR)
                    {
                        /** エラーハンドリング処理 */
                        m_CharacterInfo_Common.HandleError(CharaProxy.m_Visit.GetErrorCode());
                        m_CharacterInfo_Common.recoverMode = CharacterInfo_Common.MODE.VISIT_API_INIT;
                        return;
                    }

                    /** 次のモードへ進む */
                    ModeChange(CharacterInfo_Common.MODE.DATA_LOAD_INIT);
                    break;
                }

            case CharacterInfo_Common.MODE.DATA_LOAD_INIT:
                {
                    // Sets up the header, the return buttons and the dialog parent, then starts
                    // the async load of the message window.
                    m_CharacterInfoBoardCtrl.ChangeInformation(CharacterInfoBoardCtrl.StatusType.Info);
                    
                    /** ヘッダーの初期化 */
                    SA.m_HeaderCtrl.Init(true, true);
                    SA.m_HeaderCtrl.SetActiveUiObject(true);
                    SA.m_HeaderCtrl.SetActiveBgObject(true);
                    // The header return button and the character view return button (below) both
                    // go to OnReturnButtonCallback, so one router handles every way back.
                    SA.m_HeaderCtrl.SetCallbackReturnButton(OnReturnButtonCallback);
                    // Moves the header under the layer's input rect so it draws inside this
                    // screen's layer order.
                    SA.m_HeaderCtrl.SetParent(m_CharacterInfoLayerCtrl.m_InputRectTransform);

                    m_CharaViewReturnButtonCtrl.SetOnPointerClickCallback(OnReturnButtonCallback);

                    m_CharacterInfoDialogParent.EnabledDialog(CharacterInfoDialogParent.DialogType.None);

                    // The callback assigns m_CharacterViewMessageCtrl when the prefab arrives,
                    // possibly on a later frame; DATA_LOAD_LOOP waits for that assignment.
                    ResourceUtil.LoadUIPrefab("CommonUI/CharacterViewMessageMiniPrefab", (obj) =>
                    {
                        m_CharacterViewMessageCtrl = PrefabHolder.InstantiatePrefabTo<CharacterViewMessageCtrl>(obj, m_CharacterInfoLayerCtrl.m_MessageRectTransform);
                        m_CharacterViewMessageCtrl.Init(false);
                    });

                    ModeChange(CharacterInfo_Common.MODE.DATA_LOAD_LOOP);
                    break;
                }

            case CharacterInfo_Common.MODE.DATA_LOAD_LOOP:
                {
                    // Stays in DATA_LOAD_LOOP until the message window exists, because Initialize
                    // below hands it to every child.
                    if (m_CharacterViewMessageCtrl == null)
                    {
                        return;
                    }

                    /** 子Baseのキャラクター情報一覧画面のインスタンスの変数の初期化 */
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        // Each child gets the same set of controllers, including the header from
                        // SA, so they can all drive the shared UI.
                        m_SQ_CharacterInfo_Bases[i].Initialize(SA.m_HeaderCtrl, m_characterInfoBgCtrl, m_CharacterInfoLayerCtrl, m_CharacterInfoDialogParent, m_CharacterViewMessageCtrl, m_CharacterInfoBoardCtrl, m_CharacterInfoUnderLeftObjects);
                    }

                    // Cancelling a burnish in the view plays a voice through PlayVoiceWithWindow
                    // with resetAnim left true.
                    m_SQ_characterInfo_View.SetBurnishCancelAction(PlayVoiceWithWindow);

                    ModeChange(CharacterInfo_Common.MODE.UI_CREATE_COMMON_INIT);
                    break;
                }

            case CharacterInfo_Common.MODE.UI_CREATE_COMMON_INIT:
                {
                    // Takes the EmoteCtrl owned by the render image controller, wires the click
                    // and zoom callbacks, parks the image at the left position and starts the PSB
                    // load.
                    m_EmoteCtrl = m_EmoteRenderImageCtrl.m_EmoteCtrl;
                    m_EmoteRenderImageCtrl.Init();
                    m_EmoteRenderImageCtrl.SetClickCallback(OnCharacterClick);
                    m_EmoteRenderImageCtrl.SetZoomUpCallback(OnCharacterZoomUp);
                    // AT_LEFT_POSITION is also where CHARACTER_EQUIP_INFO_CLOSE_RETURN_TOP tweens
                    // the model back to.
                    m_EmoteRenderImageCtrl.SetPosition(EmoteRenderImageCtrl.AT_LEFT_POSITION);
                    /** キャラクターのオートポーズ */
                    m_EmoteCtrl.Init(false);
                    // The load finishes on a later frame; UI_CREATE_COMMON_LOOP polls
                    // IsLoadedFile.
                    m_EmoteCtrl.LoadPSB();
                    ModeChange(CharacterInfo_Common.MODE.UI_CREATE_COMMON_LOOP);
                    break;
                }

            case CharacterInfo_Common.MODE.UI_CREATE_COMMON_LOOP:
                {
                    // Until the PSB is loaded the children cannot be given the emote controllers,
                    // so the mode waits here.
                    if (!m_EmoteCtrl.IsLoadedFile())
                    {
                        /** PSB読み込み中 */
                        return;
                    }

                    // BGM starts only once the model is ready, just before the children get the
                    // emote and voice controllers.
                    SA.m_SoundManagerCtrl.PlayBGM(OutGameConst.infoBgmKey, 1f, false);
                    /** 子Baseのキャラクター情報一覧画面のインスタンスの初期化 */
                    for (int i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        m_SQ_CharacterInfo_Bases[i].Setup_CommonUi(m_EmoteCtrl, m_EmoteRenderImageCtrl, m_EmoteVoiceSynchronicity, m_EmoteVoiceParameter);
                    }

                    ModeChange(CharacterInfo_Common.MODE.UI_CREATE_INIT);
                    break;
                }

                /** キャラクター情報一覧用のUI初期化 */
            case CharacterInfo_Common.MODE.UI_CREATE_INIT:
                {
                    ModeChange(CharacterInfo_Common.MODE.UI_CREATE_LOOP);
                    break;
                }


                /** キャラクター情報一覧用のUI初期化を待ちします */
            case CharacterInfo_Common.MODE.UI_CREATE_LOOP:
                {
                    for (int i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        if (!m_SQ_CharacterInfo_Bases[i].IsNullCheckController())
                        {
                            break;
                        }
                    }
                    ModeChange(CharacterInfo_Common.MODE.CHARACTER_INFO_LOAD_INIT);
                    break;
                }

            case CharacterInfo_Common.MODE.CHARACTER_INFO_LOAD_INIT:
                {
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        m_SQ_CharacterInfo_Bases[i].CharacterInfoLoadInit();
                    }
                    ModeChange(CharacterInfo_Common.MODE.CHARACTER_INFO_LOAD_LOOP);

                    break;
                }

            case CharacterInfo_Common.MODE.CHARACTER_INFO_LOAD_LOOP:
                {
                    // Waits for the background controller to finish loading, then shows the model
                    // and picks the first screen from the type of entry.
                    if (!m_characterInfoBgCtrl.IsCompleteLoad)
                    {
                        return;
                    }
                    m_EmoteRenderImageCtrl.gameObject.SetActive(true);
                    m_SQ_characterInfo_InfoBoard.CharacterInfoLoadLoop();
                    // Equip types open equipment, gift and burnish types open the gift screen,
                    // Story opens the story list, and every other type, Normal included, opens the
                    // info top; all except the default mark isFirstVisit.
                    switch (SVO.m_CharacterInfoType)
                    {
                        case CharacterInfoType.Equip:
                        case CharacterInfoType.EquipToParty:
                            {
                                m_CharacterInfo_Common.isFirstVisit = true;
                                // Assigned directly rather than through ModeChange, so SQManager's
                                // mode string is not updated here; the same holds at the gift case
                                // below and at INPUT_WAIT_INIT.
                                m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_EQUIP_INFO_OPEN_INIT_FIRST;
                                break;
                            }
                        case CharacterInfoType.Gift:
                        case CharacterInfoType.GiftToBurnish:
                        case CharacterInfoType.BurnishToInfo:
                            {
                                m_CharacterInfo_Common.isFirstVisit = true;
                                m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.CHARACTER_GIFT_LOAD_INIT;
                                break;
                            }
                        case CharacterInfoType.Story:
                            {
                                m_CharacterInfo_Common.isFirstVisit = true;
                                ModeChange(CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_LOAD_INIT);
                                break;
                            }
                        default:
                            {
                                ModeChange(CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT);
                                break;
                            }
                    }

                    break;
                }



                /** ギフティングAPIループを待つ */
            case CharacterInfo_Common.MODE.CHARACTER_GIFT_GIFTING_API_LOOP:
                {
                    // Polls the gifting request; the loading indicator is closed whether the
                    // result is success or error.
                    if (!CharaProxy.m_Gifting.m_callback_task_finish)
                    {
                        return;
                    }
                    SA.m_APILoadingCtrl.CloseRq();
                    if (CharaProxy.m_Gifting.GetStatusCode() == ServerCommunicationDefine.STATUS.ERROR)
                    {
                        /** エラーハンドリング処理 */
                        m_CharacterInfo_Common.recoverMode = CharacterInfo_Common.MODE.INPUT_WAIT_INIT;
                        m_CharacterInfo_Common.HandleError(CharaProxy.m_Gifting.GetErrorCode());
                        return;
                    }

                    /** 子Baseのキャラクター情報のお気に入り追加画面のギフティングAPIループ */
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        // On success each child reads the gifting result before the gifting
                        // rendition opens.
                        m_SQ_CharacterInfo_Bases[i].CharacterGiftGiftingApiLoop();
                    }
                    ModeChange(CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_OPEN_INIT);
                    break;
                }

                /** ギフティング演出の初期化 */
            case CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_OPEN_INIT:
                {
                    m_BaseDebug.Log("ギフティング演出オープン");
                    /** 子Baseのキャラクター情報のお気に入り追加画面のギフティング演出を初期化 */
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        m_SQ_CharacterInfo_Bases[i].CharacterGiftRenditionOpenInit();
                    }

                    ModeChange(CharacterInfo_Common.MODE.CHARACTER_GIFT_RENDITION_OPEN_LOOP);
                    break;
                }

                /** ギフティング演出の終了 */
            case CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_END:
                {
                    /** 子Baseのキャラクター情報一覧のお気に入りに追加するメソッド */
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        // Each child finishes closing the gift screen first; the sceneMovemode
                        // read next is the one the children have left in the shared state.
                        m_SQ_CharacterInfo_Bases[i].CharacterGiftCloseLoop();
                    }

                    /** キャラクター情報表示モードがSCENE_MOVEMODE_STORYだったら(ストーリー) */
                    if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_STORY)
                    {
                        // Returning to the story list reopens the header with common objects
                        // hidden and the story title from the text master.
                        SA.m_HeaderCtrl.OpenRq();
                        SA.m_HeaderCtrl.SetActiveCommonObject(false);
                        SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("CHARACTER_INFO_STORY"));
                        ModeChange(CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_LOAD_INIT);
                    }
                    else
                    {
                        ModeChange(CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT);
                    }

                    break;
                }

                /** 装備画面からトップ画面に戻る */
            case CharacterInfo_Common.MODE.CHARACTER_EQUIP_INFO_CLOSE_RETURN_TOP:
                {
                    // Slides the model back to the left position used on the info top before
                    // reopening it.
                    m_EmoteRenderImageCtrl.TweenPosition(EmoteRenderImageCtrl.AT_LEFT_POSITION);
                    ModeChange(CharacterInfo_Common.MODE.CHARACTER_INFO_OPEN_INIT);
                    break;
                }

                /** ストーリーの一覧を開く */
            case CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_OPEN_INIT:
                {
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        // A child returning false stops the remaining children from being called
                        // in this frame; the mode advances either way.
                        if (!m_SQ_CharacterInfo_Bases[i].CharacterStoryListOpenInit())
                        {
                            break;
                        }
                    }

                    ModeChange(CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_OPEN_LOOP);

                    break;
                }

            case CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_RETURN_ADV_OPEN_INIT:
                {
                    for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
                    {
                        if (!m_SQ_CharacterInfo_Bases[i].CharacterStoryListOpenInit())
                        {
                            break;
                        }
                    }

                    // Reloads the voice bank for on_view_chara when coming back to the story list
                    // from ADV, using the same file name formats as VISIT_API_INIT.
                    SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE, CharacterInfo_Common.VOICE_LOAD_KEY, string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, SVO.on_view_chara.voice_key_id), string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, SVO.on_view_chara.voice_key_id));

                    ModeChange(CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_RETURN_ADV_OPEN_LOOP);
                }
                break;
            case CharacterInfo_Common.MODE.CLOSE_INIT:
                {
                    // Opens the view-change loading cover first so the teardown and scene change
                    // happen behind it.
                    SA.m_ChangeViewLoadingCtrl.OpenRq(null);
                    ModeChange(CharacterInfo_Common.MODE.CLOSE_LOOP);
                    break;
                }

            case CharacterInfo_Common.MODE.CLOSE_LOOP:
                {
                    // Waits until the cover reports open before anything is destroyed.
                    if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
                    {
                        return;
                    }
                    // Destroys the UI, then routes by sceneMovemode: some branches load a scene
                    // and end in CLOSE or RETURN_LIST, while burnish, equip and revise end in
                    // their MOVE_ modes, which IsClose also reports as closed.
                    AllDestroyGameObjectAndCtrl();
                    /** シーン移動モードがキャラクター一覧画面に移動する場合 */
                    if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO_TO_LIST)
                    {
                        // The known accessory ids are saved before leaving for the character list
                        // on this path, as they are before going to the party screen.
                        AccessoryProxy.SaveKnownAccessoryUniqueIDs(SVO.m_KnownAccessoryUniqueIDs);
                        SA.m_SQManager.LoadAsync(SQManager.SQ.CHARACTER_LIST);
                        ModeChange(CharacterInfo_Common.MODE.CLOSE);
                    }
                    else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_LIST)
                    {
                        SA.m_SQManager.LoadAsync(SQManager.SQ.CHARACTER_LIST);
                        ModeChange(CharacterInfo_Common.MODE.RETURN_LIST);
                    }
                    else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_BURNISH)
                    {
                        SA.m_SQManager.LoadAsync(SQManager.SQ.CHARACTER_BURNISH);
                        ModeChange(CharacterInfo_Common.MODE.MOVE_CHARACTER_BURNISH);
                    }
                    else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_EQUIP)
                    {
                        // Equip and revise branches load no scene here and only set their MOVE_
                        // mode.
                        ModeChange(CharacterInfo_Common.MODE.MOVE_CHARACTER_EQUIP);
                    }
                    else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_REVISE)
                    {
                        ModeChange(CharacterInfo_Common.MODE.MOVE_CHARACTER_REVISE);
                    }
                    else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_QUEST)
                    {
                        SA.m_SQManager.LoadAsync(SQManager.SQ.QUEST_PAGE);
                        ModeChange(CharacterInfo_Common.MODE.CLOSE);
                    }
                    else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_REQUEST)
                    {
                        SA.m_SQManager.LoadAsync(SQManager.SQ.REQUEST);
                        ModeChange(CharacterInfo_Common.MODE.CLOSE);
                    }
                    else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CLOSE)
                    {
                        // CloseRq sets this sceneMovemode, so that path ends in CLOSE with no
                        // scene load.
                        ModeChange(CharacterInfo_Common.MODE.CLOSE);
                    }
                    break;
                }

            case CharacterInfo_Common.MODE.INPUT_WAIT_INIT:
                {
                    // Reopens input; this is the place in this class where clickLock is cleared
                    // after a return-button transition.
                    m_CharacterInfo_Common.clickLock = false;
                    m_CharacterInfo_Common.mode = CharacterInfo_Common.MODE.INPUT_WAIT_LOOP;
                    break;
                }

            case CharacterInfo_Common.MODE.INPUT_WAIT_LOOP:
                {
                    /*
                     * EmoteCtrlが話していなく、ボイスも流れてなくって、
                     * CharacterViewMessageCtrlがOPEN中なら
                     * CharacterViewMessageCtrlを閉じる
                     */
                    if (!SA.m_SoundManagerCtrl.IsPlayingAnyVoice())
                    {
                        // Once no voice is playing, a talk animation left running is stopped and
                        // an open message window is closed, so the mouth and text end with the
                        // voice.
                        if (m_EmoteCtrl.IsTalking)
                        {
                            m_EmoteCtrl.StopTalkAnimation();
                        }

                        if (m_CharacterViewMessageCtrl.IsOpen())
                        {
                            m_CharacterViewMessageCtrl.CloseRq();
                        }
                    }

                    // Advances the gift screen's message text each frame while it is playing.
                    if (m_SQ_characterInfo_Gift.giftingMessageCtrl.isPlay)
                    {
                        m_SQ_characterInfo_Gift.giftingMessageCtrl.UpdateTextSending(false);
                    }

                    break;
                }
            case CharacterInfo_Common.MODE.CLOSE_GOTO_SQ_PARTY_INIT:
                {
                    // Clears the transfer id and saves known accessories before covering the
                    // screen and loading the party scene.
                    SVO.m_TransrateCharacterInfoId = null;

                    AccessoryProxy.SaveKnownAccessoryUniqueIDs(SVO.m_KnownAccessoryUniqueIDs);
                    SA.m_ChangeViewLoadingCtrl.OpenRq(null);
                    ModeChange(CharacterInfo_Common.MODE.CLOSE_GOTO_SQ_PARTY_LOOP);
                    break;
                }

            case CharacterInfo_Common.MODE.CLOSE_GOTO_SQ_PARTY_LOOP:
                {
                    // The party scene load waits for the loading cover, then the mode becomes
                    // NONE, which has no case here.
                    if (!SA.m_ChangeViewLoadingCtrl.IsOpen())
                    {
                        return;
                    }
                    SA.m_SQManager.LoadAsync(SQManager.SQ.PARTY);
                    ModeChange(CharacterInfo_Common.MODE.NONE);
                    break;
                }

            case CharacterInfo_Common.MODE.TUTORIAL_LOAD_INIT:
                {
                    SA.m_APILoadingCtrl.OpenRq();
                    // The tutorial manager prefab is instantiated only when SA has none; the loop
                    // below waits until SA.m_TutorialManager is set.
                    if (SA.m_TutorialManager == null)
                    {
                        ResourceUtil.LoadUIPrefab("Tutorial/TutorialManager", (GameObject prefab) =>
                        {
                            PrefabHolder.InstantiatePrefabTo<TutorialManager>(prefab, m_CharacterInfoLayerCtrl.m_MainDialogRectTransform);
                        });
                    }

                    ModeChange(CharacterInfo_Common.MODE.TUTORIAL_LOAD_LOOP);
                    break;
                }

            case CharacterInfo_Common.MODE.TUTORIAL_LOAD_LOOP:
                {
                    // Not there yet: break ends this frame's work the same way as return, and the
                    // check repeats next frame.
                    if (SA.m_TutorialManager == null)
                    {
                        break;
                    }

                    SA.m_TutorialManager.InitScrollWindow(m_CharacterInfo_Common.TutorialCategory);
                    ModeChange(CharacterInfo_Common.MODE.TUTORIAL_INIT);
                }
                break;

            case CharacterInfo_Common.MODE.TUTORIAL_INIT:
                {

                    // Waits for the scroll window to load, then closes the loading indicator
                    // opened in TUTORIAL_LOAD_INIT.
                    if (SA.m_TutorialManager.ScrollWindow.IsLoadCompleted())
                    {
                        SA.m_APILoadingCtrl.CloseRq();
                        ModeChange(CharacterInfo_Common.MODE.TUTORIAL_LOOP);
                    }

                    break;
                }

            case CharacterInfo_Common.MODE.TUTORIAL_LOOP:
                {
                    if (SA.m_TutorialManager.IsFinishedScrollTutorial())
                    {
                        ModeChange(CharacterInfo_Common.MODE.TUTORIAL_PROGRESS_API_INIT);
                    }
                    break;
                }

            case CharacterInfo_Common.MODE.TUTORIAL_PROGRESS_API_INIT:
                {
                    SA.m_APILoadingCtrl.OpenRq();
                    // Reports progress for the current tutorial category with no callback;
                    // completion is polled in the LOOP mode.
                    MemberProxy.TutorialProgress((int)m_CharacterInfo_Common.TutorialCategory, 99, null);
                    ModeChange(CharacterInfo_Common.MODE.TUTORIAL_PROGRESS_API_LOOP);
                }
                break;

            case CharacterInfo_Common.MODE.TUTORIAL_PROGRESS_API_LOOP:
                {
                    if (!MemberProxy.m_TutorialProgress.m_callback_task_finish)
                    {
                        return;
                    }

                    SA.m_APILoadingCtrl.CloseRq();
                    if (MemberProxy.m_TutorialProgress.GetStatusCode() == ServerCommunicationDefine.STATUS.ERROR)
                    {
                        /** エラーハンドリング処理 */
                        m_CharacterInfo_Common.HandleError(MemberProxy.m_TutorialProgress.GetErrorCode());
                        m_CharacterInfo_Common.recoverMode = CharacterInfo_Common.MODE.TUTORIAL_PROGRESS_API_INIT;
                        return;
                    }

                    // On success the screen resumes at the mode stored in TutorialRecoverMode.
                    ModeChange(m_CharacterInfo_Common.TutorialRecoverMode);
                    break;
                }
        }
    }

    /** 戻るボタンのリターンが押された時に呼ばれるメソッド */
    private void OnReturnButtonCallback()
    {
        // Any child that locks the back key, for example while it has its own dialog open, stops
        // the return from doing anything.
        for (var i = 0; i < m_SQ_CharacterInfo_Bases.Length; i++)
        {
            if (m_SQ_CharacterInfo_Bases[i].AndroidBackKeyLock())
            {
                return;
            }
        }

        // clickLock blocks a second press until the transition it started clears the lock.
        if (m_CharacterInfo_Common.clickLock)
        {
            return;
        }

        // Sets the lock and plays the button sound, then chooses the close transition from
        // sceneMovemode.
        m_CharacterInfo_Common.clickLock = true;

        SA.m_SoundManagerCtrl.PlayCommonSE(SoundDefine.SE_1008);

        if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_GIFT)
        {
            ModeChange(CharacterInfo_Common.MODE.CHARACTER_GIFT_CLOSE_INIT);
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_EQUIP)
        {
            if ( SVO.m_CharacterInfoType == CharacterInfoType.EquipToParty )
            {
                ModeChange(CharacterInfo_Common.MODE.CLOSE_GOTO_SQ_PARTY_INIT);
            }
            else
            {
                ModeChange(CharacterInfo_Common.MODE.CHARACTER_EQUIP_INFO_CLOSE_RETURN_TOP_INIT);
            }
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_EQUIP_TOP)
        {
            ModeChange(CharacterInfo_Common.MODE.CHARACTER_EQUIP_ACCESSORY_LIST_CLOSE_INIT);
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_STORY)
        {
            ModeChange(CharacterInfo_Common.MODE.CHARACTER_STORY_LIST_CLOSE_INIT);
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_VIEW)
        {
            ModeChange(CharacterInfo_Common.MODE.CHARACTER_VIEW_CLOSE_INIT);
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_INFO)
        {
            // From the info top, sceneMovemode becomes LIST so CLOSE_LOOP loads the character list
            // and ends in RETURN_LIST.
            m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_LIST;
            ModeChange(CharacterInfo_Common.MODE.CLOSE_INIT);
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_REVISE)
        {
            ModeChange(CharacterInfo_Common.MODE.CHARACTER_REVISE_UI_CLOSE_INIT);
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHANGE_COSTUME)
        {
            // Costume and background changes are cancelled in place with no mode change, so the
            // lock is released right away.
            m_CharacterInfo_Common.clickLock = false;
            m_SQ_characterInfo_InfoBoard.OnCancelCostumeButton();
        }
        else if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHANGE_BACKGROUND)
        {
            m_CharacterInfo_Common.clickLock = false;
            m_SQ_characterInfo_InfoBoard.OnCancelBackgroundButton();
        }
        else
        {
            // No other transition matched, so the lock is released to keep the button usable.
            m_CharacterInfo_Common.clickLock = false;
        }
    }

    /** 通常時のキャラタッチ */
    private void OnCharacterClick(int id)
    {
        // Touches on the model are ignored while the equip, story, gift or revise screen has it.
        if (m_CharacterInfo_Common.sceneMovemode != CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_VIEW
            && (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_EQUIP
            || m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_STORY
            || m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_GIFT
            || m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_REVISE))
        {
            return;
        }
        // Only acts while input is open, judged by the mode copied at the start of this frame's
        // Update.
        if (this.m_Mode == CharacterInfo_Common.MODE.INPUT_WAIT_LOOP)
        {
            // While the view's play button is pressed, touches do not interrupt it.
            if (m_SQ_characterInfo_View.m_IsPressedPlayButton)
            {
                return;
            }

            /*
             * CharacterViewMessageCtrlが開いていたら
             * 表情をニュートラルに戻して
             * voiceを止める
             */
            if (m_CharacterViewMessageCtrl.IsOpen())
            {
                // In the character view the face is reset to the expression for the trust state;
                // elsewhere the default animation is played.
                if (m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_VIEW)
                {
                    // trust_state is 1-based: with trust_state 3 and five expressions the index is
                    // 2; trust_state 0 gives -1, which fails the range check.
                    if (SVO.on_view_chara.trust_state - 1 >= 0 && SVO.on_view_chara.trust_state-1 < SVO.on_view_chara.m_chara_mast_VO.expression.Count)
                    {
                        m_EmoteCtrl.PlayAnimation(m_SQ_characterInfo_View.GetCharaViewFaceName(), SVO.on_view_chara.m_chara_mast_VO.expression[SVO.on_view_chara.trust_state-1], true);
                    }
                    else
                    {
                        // Out-of-range trust state plays the face with a null expression and logs
                        // the character id and value.
                        m_EmoteCtrl.PlayAnimation(m_SQ_characterInfo_View.GetCharaViewFaceName(), (string)null, true);
                        m_BaseDebug.LogFormat("chara_id = {0}のtrust_state = {1}の値がおかしいです。", SVO.on_view_chara.chara_id, SVO.on_view_chara.trust_state);
                    }
                }
                else
                {
                    m_EmoteCtrl.PlayDefaultAnimation();
                }
                // A touch while the message is open stops the talk animation and every voice, so
                // the message closes on the next INPUT_WAIT_LOOP frame.
                m_EmoteCtrl.StopTalkAnimation();
                SA.m_SoundManagerCtrl.StopAllVoice();
            }
            else if (m_CharacterViewMessageCtrl.IsClose()
                     && m_SQ_characterInfo_View.IsClickSystemButton)
            {
                // Stops any synchronized voice before choosing a new one for the touched area.
                m_EmoteVoiceSynchronicity.Stop(m_EmoteCtrl);

                // The touched area number picks the touch rect whose voice_id, together with the
                // voice key and trust level, selects the candidate voices.
                var chara_touch_rect_mast_VO = SVO.on_view_chara.m_chara_touch_rect_mast_VOs.Find((mast) =>
                {
                    return mast.area_no == id;
                });
                var list = chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_TrustLevel(
                               SVO.on_view_chara.voice_key_id,
                                       SVO.on_view_chara.trust_level,
                                       chara_touch_rect_mast_VO.voice_id);
                // Random.Range with int bounds excludes the maximum, so with four candidates the
                // index is 0 to 3.
                var voiceVO = list[UnityEngine.Random.Range(0, list.Count)];
                PlayVoiceWithWindow(voiceVO);
                // The body area plays a different sound effect from every other area.
                if (id == OutGameConst.touchRectId_Body)
                {
                    SA.m_SoundManagerCtrl.PlayCommonSE(SoundDefine.SE_1014);
                }
                else
                {
                    SA.m_SoundManagerCtrl.PlayCommonSE(SoundDefine.SE_1013);
                }

                // Each touch is logged with the character id and the area number.
                SA.m_HadoopLogManager.Add("CHARACTER_INFO_TOUCH_CHARA", "chara_id", SVO.on_view_chara.chara_id, "touch_area", id.ToString());
            }
        }
    }

    /** ズームアップ時のキャラタッチ（Viewerとして使った展開にしているが、Focusなどと呼んだほうが妥当） */
    private void OnCharacterZoomUp(int id)
    {
        // Zoomed touches need the view's input to be touchable and the system button state to
        // allow clicks; unlike normal touches they play no sound effect and write no log.
        if (m_SQ_characterInfo_View.characterViewInputCtrl.IsTouchable()
            && m_SQ_characterInfo_View.IsClickSystemButton)
        {
            if (m_CharacterViewMessageCtrl.IsOpen())
            {
                m_EmoteCtrl.PlayDefaultAnimation();
                m_EmoteCtrl.StopTalkAnimation();
                SA.m_SoundManagerCtrl.StopAllVoice();
            }
            else
            {
                m_EmoteVoiceSynchronicity.Stop(m_EmoteCtrl);

                // Same voice selection as OnCharacterClick, but from the zoom rects instead of the
                // touch rects.
                var rect_mast_VO = SVO.on_view_chara.m_chara_zoom_rect_mast_VOs.Find((mast) =>
                {
                    return mast.area_no == id;
                });
                var list = chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_TrustLevel(
                               SVO.on_view_chara.voice_key_id,
                                       SVO.on_view_chara.trust_level,
                                       rect_mast_VO.voice_id);
                // Picks one of the candidates at random, the maximum excluded as above.
                var voiceVO = list[UnityEngine.Random.Range(0, list.Count)];
                PlayVoiceWithWindow(voiceVO);
            }
        }
    }

    /** 実行 */
    public void Run()
    {
        // Only sets the mode; the START work runs on the next Update.
        ModeChange(CharacterInfo_Common.MODE.START);
    }

    /** 呼び出されているかを判定するメソッド */
    public bool IsClose()
    {
        // True for the end modes that CLOSE_LOOP and the error path leave the screen in, so a
        // caller can poll whether the screen has finished.
        if (m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.CLOSE ||
            m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.ERROR_FINISH ||
            m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.RETURN_LIST ||
            m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.MOVE_CHARACTER_BURNISH ||
            m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.MOVE_CHARACTER_EQUIP ||
            m_CharacterInfo_Common.mode == CharacterInfo_Common.MODE.MOVE_CHARACTER_REVISE)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /** 閉じる */
    public void CloseRq()
    {
        // Locks input and sets the CLOSE scene move so CLOSE_LOOP ends in CLOSE without loading
        // another scene.
        m_CharacterInfo_Common.clickLock = true;
        /** モード移動にシーン移動モードを終了を入れる */
        m_CharacterInfo_Common.sceneMovemode = CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CLOSE;
        /** 閉じる移動モードに入る */
        ModeChange(CharacterInfo_Common.MODE.CLOSE_INIT);
    }

    /// <summary>voice再生時に合わせてメッセージ画面を開き、それに応じたアニメーションを再生します。</summary>
    private void PlayVoiceWithWindow(chara_voice_mast_VO voiceVO, bool resetAnim = true)
    {
        // The voice is played unless the character view is showing with the system button state
        // off; the message text is set in either case.
        if (m_CharacterInfo_Common.sceneMovemode != CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_VIEW ||
            m_SQ_characterInfo_View.IsClickSystemButton)
        {
            m_EmoteVoiceSynchronicity.Play(SVO.on_view_chara.chara_id, m_EmoteCtrl, voiceVO.voice_id, m_EmoteVoiceParameter, resetAnim);
        }
        // The text is set before the window is positioned and opened, so it appears with the new
        // line.
        m_CharacterViewMessageCtrl.SetMessageText(voiceVO.message);

        // Outside the view and burnish cancel, the window goes to the fixed anchored
        // CHARACTER_INFO_POSIIOTN of (454, 192).
        if (m_CharacterInfo_Common.sceneMovemode != CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_CHARA_VIEW &&
            m_CharacterInfo_Common.sceneMovemode != CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_BURNISH_CANCEL)
        {
            m_CharacterInfoLayerCtrl.m_MessageRectTransform.anchoredPosition = CHARACTER_INFO_POSIIOTN;
        }
        else if (m_SQ_characterInfo_View.ScreenOrientation == ScreenOrientation.AutoRotation ||
            m_CharacterInfo_Common.sceneMovemode == CharacterInfo_State_Scene_MoveMode.SCENE_MOVEMODE_BURNISH_CANCEL)
        {
            // In the view with AutoRotation, or during burnish cancel, the window copies the
            // anchored position of the horizontal layout marker.
            m_CharacterInfoLayerCtrl.m_MessageRectTransform.anchoredPosition = m_CharacterViewHorizontalRectTransfrom.anchoredPosition;
        }
        else
        {
            // Other orientations use the vertical marker's world position.
            var pos = m_CharacterViewVerticalRectTransform.position;
            if (m_SQ_characterInfo_View.ScreenOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                // Upside-down portrait mirrors x about the world origin: a marker at x = 3 puts
                // the window at x = -3.
                pos.x *= -1;
            }
            m_CharacterInfoLayerCtrl.m_MessageRectTransform.position = pos;
        }
        m_CharacterViewMessageCtrl.FallOpenRq();
    }

    /// <summary>voice再生時に合わせてメッセージ画面を開きます。アニメーション操作は行いません。</summary>
    private void PlayVoiceWithWindowOnly(chara_voice_mast_VO voiceVO, bool loopAnim = false)
    {
        // Uses the Play overload without a character id and always plays, then positions the
        // window by orientation alone.
        m_EmoteVoiceSynchronicity.Play(m_EmoteCtrl, voiceVO.voice_id, m_EmoteVoiceParameter, loopAnim);
        m_CharacterViewMessageCtrl.SetMessageText(voiceVO.message);

        // AutoRotation takes the horizontal marker; any other orientation takes the vertical one,
        // mirrored in x when upside down.
        if (m_SQ_characterInfo_View.ScreenOrientation == ScreenOrientation.AutoRotation)
        {
            m_CharacterInfoLayerCtrl.m_MessageRectTransform.anchoredPosition = m_CharacterViewHorizontalRectTransfrom.anchoredPosition;
        }
        else
        {
            var pos = m_CharacterViewVerticalRectTransform.position;
            if (m_SQ_characterInfo_View.ScreenOrientation == ScreenOrientation.PortraitUpsideDown)
            {
                pos.x *= -1;
            }
            m_CharacterInfoLayerCtrl.m_MessageRectTransform.position = pos;
        }

        m_CharacterViewMessageCtrl.FallOpenRq();
    }

    /*多テクスチャアニメーションチェンジ*/
    private void PlayAnimation(string mainAnimLabel, List<string> diffAnimLabel = null, bool loopAnim = false, int animationFlag = 0)
    {
        // Forwards the main label, diff labels, loop flag and animation flag to EmoteCtrl
        // unchanged.
        m_EmoteCtrl.PlayAnimation(mainAnimLabel, diffAnimLabel, loopAnim, animationFlag);
    }
}
