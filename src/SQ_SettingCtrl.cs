/*
 * Runs the settings screen as a per-frame state machine: Update executes only the case for the
 * current m_Mode, and most phases are INIT/LOOP pairs where INIT does the work once and LOOP waits
 * until a callback moves the mode on. Button callbacks from the child config controllers and
 * asynchronous API callbacks drive the transitions, and the button handlers share m_ClickLock.
 * That lock is released only in CLICK_INIT, which every flow returns to. The main chains are
 * startup to click-wait, the push-notification toggle, purchase recovery (status check, payments,
 * recover, sync) and closing, which loads the next scene chosen by m_AfterCloseMode.
 */
using UnityEngine;
using JalbeBex;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 設定シーンコントラーラ
/// </summary>
public class SQ_SettingCtrl : MonoBehaviour {
	/// <summary>
	/// Holds a copy of the payments response made in the GET_PAYMENTS_NEXT success callback, so
	/// that GET_PAYMENTS_NEX2 can read it on a later frame.
	/// </summary>
	private Dictionary<string,object> response_InAppGetPayments = null;

	//モード管理
	public enum MODE{
		/// <summary>
		/// The default value 0 has no case in Update, so nothing runs until Start switches to
		/// START.
		/// </summary>
		NONE = 0,
		
		START,
		
		GET_INQUIRY_COUNT_API_INIT,
		GET_INQUIRY_COUNT_API_LOOP,

		LOAD_INIT,
		LOAD_LOOP,
		
		SETTING_INIT,
		SETTING_LOOP,
		
		INFORMAITON_WEB_VIEW_OPEN_INIT,
		INFORMAITON_WEB_VIEW_OPEN_LOOP,
		
		CLICK_INIT,
		CLICK_LOOP,
		
		ERROR_DIALOG_LOOP,

		PUSH_NORTIFICATION_SETTING_INIT,
		PUSH_NORTIFICATION_SETTING_LOOP,

		CHECK_RECOVER_IAP_INIT,
		CHECK_RECOVER_IAP_LOOP,

		GET_PAYMENTS_INIT,
		GET_PAYMENTS_NEXT,
		GET_PAYMENTS_NEX2,
		GET_PAYMENTS_LOOP,
		GET_PAYMENTS_SKIP,

		RUN_RECOVER_IAP_INIT,
		RUN_RECOVER_IAP_LOOP,

		IAP_SYNC_INIT,
		IAP_SYNC_LOOP,

		FINISHED_RECOVER_INIT,
		FINISHED_RECOVER_LOOP,

		CLOSE_INIT,
		CLOSE_LOOP,
		CLOSE,
		MY_PAGE_LOOP,
		DATA_DOWNLOAD_LOOP,
	}
	
	//カテゴリー名
	private const string VOICE_KEY = "setting_voice"; 
	
	//デバッグ
	private BaseDebug m_BaseDebug = new BaseDebug();
	
	/// <summary>
	/// Serialized, so the current phase can be seen in the Inspector while running.
	/// </summary>
	[SerializeField] private MODE m_Mode;			//モード
	[SerializeField] private Transform m_BGParent; 	// BG親
	[SerializeField] private Transform m_UIParent; 	// UI親
	
	[SerializeField] private SettingEmoteAnimationConfigCtrl m_EmoteAnimationCtrl;
	[SerializeField] private SettingAdvEventConfigCtrl m_AdvEventConfigCtrl;
	[SerializeField] private SettingSoundConfigCtrl m_SoundConfigCtrl;
	[SerializeField] private SettingPushNotificationConfigCtrl m_PushNotificationConfigCtrl;
	[SerializeField] private SettingPerformanceSkipConfigCtrl m_PerformanceSkipConfigCtrl;
	[SerializeField] private SettingDebugConfigCtrl m_DebugConfigCtrl;
	[SerializeField] private SettingOptionConfigCtrl m_OptionConfigCtrl;
	[SerializeField] private SettingDownloadConfigCtrl m_SettingDownloadConfigCtrl;
	[SerializeField] private RectTransform m_ScrollTopAlphaTransform;
	[SerializeField] private RectTransform m_ScrollBottomAlphaTransform;

	/// <summary>
	/// Read only in CLOSE_LOOP. DATA_DOWNLOAD_LOOP selects the data-load scene, and any other
	/// value, including the default NONE, selects the my-page scene.
	/// </summary>
	private MODE m_AfterCloseMode								= MODE.NONE;
	/// <summary>
	/// Mode that HandleError returns to when the user picks retry in the error dialog.
	/// </summary>
	private MODE m_RecoverMode									= MODE.NONE;

	/// <summary>
	/// Starts true so that taps are ignored until the screen reaches CLICK_INIT. Each button
	/// handler sets it again before starting its own flow.
	/// </summary>
	public bool m_ClickLock										= true;
	private int m_InquiryCount									= 0;
	/// <summary>
	/// The push values are 0 for off and 1 for on, matching the saved PlayerPrefs value, which
	/// defaults to 1.
	/// </summary>
	private int m_InitialPushSetting							= 0;
	private int m_PrePushSetting								= 0;
	private int m_NowPushSetting								= 0;
	/// <summary>
	/// False on the first pass through GET_INQUIRY_COUNT_API_INIT and true afterward, so returning
	/// from the inquiry web view does not build the screen a second time.
	/// </summary>
	private bool m_IsUpdateInquiryApi							= false;
	/// <summary>
	/// Index 0 holds the OFF label and index 1 the ON label. Both are filled in LOAD_INIT before
	/// SetOnOffText first reads them.
	/// </summary>
	private string[] m_OnOffString								= new string[2];
	/// <summary>
	/// Set in IAP_SYNC_INIT and polled every frame in IAP_SYNC_LOOP until its status code leaves
	/// -1.
	/// </summary>
	private BaseProxy m_BaseProxy								= null;
	

	//-----------------------------------------------.
	// 初期化.
	//-----------------------------------------------.
	private void Awake(){		
		// Snapshot taken before the user can touch the switch. PUSH_NORTIFICATION_SETTING_INIT
		// writes it back to PlayerPrefs when there is no network.
		this.m_InitialPushSetting = PlayerPrefs.GetInt("SETTING_PUSH_NOTIFICATION_SWITCH", 1);

		//音声のアンロード（念の為）
		SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
	}



	//-----------------------------------------------.
	// 破棄.
	//-----------------------------------------------.
	private void OnDestroy(){
		//各種コールバックをクリア
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount();
	}



	//-----------------------------------------------.
	// 最初のみ呼ばれる.
	//-----------------------------------------------.
	void Start () {
		// Mode changes only take effect on the next Update, so the startup work begins on the
		// first frame.
		this.ModeChange(MODE.START);
		SA.m_HadoopLogManager.Add("SETTING_START");
	}



	//-----------------------------------------------.
	// モード変更
	//-----------------------------------------------.
	public void ModeChange(MODE mode){
		// Only records the mode. The matching case runs on the next Update frame, not inside this
		// call.
		this.m_Mode = mode;
		
		if(SA.m_SQManager != null){
			SA.m_SQManager.SetCurrentSQMode(mode.ToString());  //for log
		}
	}
	
	/// <summary>
	/// Only stores the target; CLOSE_LOOP applies it after the loading overlay has opened.
	/// </summary>
	public void AfterCloseModeChange(MODE mode){
		this.m_AfterCloseMode = mode;
	}



	//-----------------------------------------------.
	// 毎回呼ばれる.
	//-----------------------------------------------.	
	void Update () {
		// Each frame runs at most one case. Modes without a case, such as NONE, MY_PAGE_LOOP and
		// DATA_DOWNLOAD_LOOP, leave the controller idle.
		switch(this.m_Mode){
		case MODE.START:
			this.m_BaseDebug.Log("開始");
			
			//アンドロイド戻るキー設定
			if(SVO.m_IsSceneAdditive == false){
				//加算モードじゃない
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback();
			}
			// The back key uses the same handler as the header return button, so it obeys the same
			// click lock. When the scene is not additive, earlier callbacks are cleared first.
			SA.m_AndroidBackKeyCtrl.PushBackKeyCallback(this.OnReturnButtonClickCallback);

			SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
			// Loads the voice bank for the main favorite character. The next mode waits until
			// m_IsLoading drops.
			SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.VOICE, VOICE_KEY, string.Format(Adx2Const.OUTGAME_VOICE_ACB_FORMAT, SVO.user_data.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).voice_key_id), string.Format(Adx2Const.OUTGAME_VOICE_AWB_FORMAT, SVO.user_data.favorite.GetCharaVO(FavoriteCharaIndex.MAIN).voice_key_id), false);

			// Reset so that the first pass through GET_INQUIRY_COUNT_API_INIT goes to LOAD_INIT.
			this.m_IsUpdateInquiryApi = false;

			this.ModeChange(MODE.GET_INQUIRY_COUNT_API_INIT);

			break;



		case MODE.GET_INQUIRY_COUNT_API_INIT:
			if (SA.m_SoundManagerCtrl.m_IsLoading){
				//音声ロード中は待つ
				break;
			}
			
			// No request is made here, so the option controller always receives a count of 0.
			this.m_InquiryCount = 0;

			JalbeBex.AllaLin.LF("跳过Sakasho GET_INQUIRY_COUNT_API_INIT");
			this.ModeChange(MODE.LOAD_INIT);
			// On the first pass the flag is false and the mode stays LOAD_INIT. When
			// INFORMAITON_WEB_VIEW_OPEN_INIT sends control back here, the flag is true. The mode
			// is then overwritten with LOAD_LOOP, which skips rebuilding the UI, and only the
			// option controller is re-initialised before the header reopens.
			if (this.m_IsUpdateInquiryApi){
				this.ModeChange(MODE.LOAD_LOOP);
				this.m_OptionConfigCtrl.Init(this.m_InquiryCount, this.OnInformationButtonCallBack, this.OnRecoveryButtonClickCallback);
			}
			this.m_IsUpdateInquiryApi = true;
			
			break;
			
			
			
		case MODE.GET_INQUIRY_COUNT_API_LOOP:
			break;



		case MODE.LOAD_INIT:
			m_BaseDebug.Log("ロード開始");
			this.m_OnOffString[0] = text_mast_Proxy.Get_string("SETTING_SWITCH_LABEL_OFF");
			this.m_OnOffString[1] = text_mast_Proxy.Get_string("SETTING_SWITCH_LABEL_ON");

			// LOAD_INIT is reached once per scene, so one shared background is created under the
			// background parent.
			GameObject BG = Instantiate(Resources.Load("CommonUI/CommonBGPrefab")) as GameObject;
			BG.transform.SetParent(this.m_BGParent, false);
			
			SA.m_HeaderCtrl.SetActiveUiObject(true);
			SA.m_HeaderCtrl.SetActiveBgObject(true);
			SA.m_HeaderCtrl.Init(true,true);
			SA.m_HeaderCtrl.SetDepthUI(OutGameConst.frontUIHeader);
			SA.m_HeaderCtrl.SetTitleName(text_mast_Proxy.Get_string("SETTING_TITLE"));
			SA.m_HeaderCtrl.SetCallbackReturnButton(this.OnReturnButtonClickCallback);
			SA.m_HeaderCtrl.SetParent(this.m_UIParent.transform);
			
			//設定
			this.m_EmoteAnimationCtrl.Init();
			this.m_AdvEventConfigCtrl.Init(this.SetOnOffText);
			this.m_SoundConfigCtrl.Init();
			this.m_PushNotificationConfigCtrl.Init(this.ButtonTapCallback, this.SetOnOffText);
			// Restores the saved switch position. Only 0 and 1 are ever stored, so the slider sits
			// at one end.
			this.m_PushNotificationConfigCtrl.switchSlider.value = (float)PlayerPrefs.GetInt("SETTING_PUSH_NOTIFICATION_SWITCH", 1);
			// 現在の設定値
			this.m_NowPushSetting = (int)this.m_PushNotificationConfigCtrl.switchSlider.value;
			
			// Sets the previous value to the opposite of the current one. For example, a saved 1
			// gives Now = 1 and Pre = 0.
			if (this.m_PushNotificationConfigCtrl.switchSlider.value >= 1f){
				this.m_PrePushSetting = 0;
			} else if (this.m_PushNotificationConfigCtrl.switchSlider.value <= 0f){
				this.m_PrePushSetting = 1;
			}
			
			this.SetOnOffText(this.m_PushNotificationConfigCtrl.onOffText, this.m_NowPushSetting == 0 ? false : true);
			this.m_SettingDownloadConfigCtrl.Init(this.OnDownloadButtonClickCallback);

			// Saves every slider change immediately and shifts Now into Pre. Unity also invokes
			// this listener when code assigns a different value to the slider, as
			// PUSH_NORTIFICATION_SETTING_INIT does.
			this.m_PushNotificationConfigCtrl.switchSlider.onValueChanged.AddListener((float value) => {
				PlayerPrefs.SetInt("SETTING_PUSH_NOTIFICATION_SWITCH", (int)value);

				// switchを切り替えすぎて通知が来てしまうため、直前のonValueChangedの値で後で判別
				this.m_PrePushSetting = this.m_NowPushSetting;
				// 現在の設定値
				this.m_NowPushSetting = (int)value;

				SA.m_HadoopLogManager.Add("SETTING_CHANGE_PUSH", "value", value.ToString());
			});

			// 演出省略設定
			this.m_PerformanceSkipConfigCtrl.Init(this.SetOnOffText);
			
			//お問い合わせ
			this.m_OptionConfigCtrl.Init(this.m_InquiryCount, this.OnInformationButtonCallBack, this.OnRecoveryButtonClickCallback);
			
			//音楽
			if(SA.m_SoundManagerCtrl.IsPlayBGMbyName(OutGameConst.settingBgmName) == false){
				//既に再生済みで無ければ、再生開始
				SA.m_SoundManagerCtrl.PlayBGM(OutGameConst.settingBgmName, 1.0f); //OFF loop
			}
			
			//デバッグ
			this.m_DebugConfigCtrl.gameObject.SetActive(false);

			// LOAD_LOOP moves straight on to SETTING_INIT on the next frame.
			this.ModeChange(MODE.LOAD_LOOP);
			break;



		case MODE.LOAD_LOOP:
			m_BaseDebug.Log("MODE.LOAD_LOOP");
			this.ModeChange(MODE.SETTING_INIT);
			break;



		case MODE.SETTING_INIT:
			m_BaseDebug.Log("設定画面初期化");

			// Hides the screen-change overlay and asks the header to open. SETTING_LOOP waits for
			// the header before clicks are enabled.
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			SA.m_HeaderCtrl.OpenRq();
			this.ModeChange(MODE.SETTING_LOOP);
			break;



		case MODE.SETTING_LOOP:
			if (SA.m_HeaderCtrl.IsOpen() == false) {
				break;
			}
			
			this.ModeChange(MODE.CLICK_INIT);
			break;

		//お問い合わせWebView画面
		case MODE.INFORMAITON_WEB_VIEW_OPEN_INIT:
			m_BaseDebug.Log("お問い合わせwebView");

			// Passes the server ID, user name and build code to the SDK bug-report call. It then
			// re-enters GET_INQUIRY_COUNT_API_INIT, and with the flag already set, only the option
			// controller is refreshed.
			JalbeBex.MelvofenSdk.Me.CsBugReport (JalbeBex.DorneRix.SERVER_ID, SVO.user_data.user_name, JalbeBex.DorneRix.BUILD_CODE.ToString ());

			this.ModeChange(MODE.GET_INQUIRY_COUNT_API_INIT);
			
			break;

		case MODE.INFORMAITON_WEB_VIEW_OPEN_LOOP:
			break;


			
		case MODE.CLICK_INIT:
			m_BaseDebug.Log("クリック待ち");
			// The only place the click lock is released. Every flow, including failures, ends by
			// returning to this mode.
			this.m_ClickLock = false;
			this.ModeChange(MODE.CLICK_LOOP);
			break;



		case MODE.CLICK_LOOP:
			break;



		case MODE.ERROR_DIALOG_LOOP:
			break;

		case MODE.PUSH_NORTIFICATION_SETTING_INIT:
			// エラー時の戻り先
			this.m_RecoverMode = MODE.CLICK_INIT;
			
			// When offline, the saved preference is reverted to the value read in Awake, Now is
			// reverted to Pre, and the SDK is not called.
			if (Application.internetReachability == NetworkReachability.NotReachable){
				// ネットワークに接続できていない場合
				this.m_BaseDebug.LogWarning("ネット接続できません");

				// error!!
				PlayerPrefs.SetInt("SETTING_PUSH_NOTIFICATION_SWITCH", this.m_InitialPushSetting);
				this.m_NowPushSetting = this.m_PrePushSetting;

				this.ModeChange(MODE.CLICK_INIT);
				
				break;
			}

			// Trace with the slider at 1: ButtonTapCallback makes Now 0 and Pre 1. The values
			// differ, so the SDK switch gets false, the slider moves to 0 and the label shows OFF.
			if (this.m_NowPushSetting != this.m_PrePushSetting){
				if (this.m_NowPushSetting == 0){
					// OFF:0
					JalbeBex.MelvofenSdk.Me.CsFirebaseMessageSwitch (false);
					this.m_PushNotificationConfigCtrl.switchSlider.value = (float)this.m_NowPushSetting;
					this.SetOnOffText(this.m_PushNotificationConfigCtrl.onOffText, false);
				} else {
					// ON
					JalbeBex.MelvofenSdk.Me.CsFirebaseMessageSwitch (true);
					this.m_PushNotificationConfigCtrl.switchSlider.value = (float)this.m_NowPushSetting;
					this.SetOnOffText(this.m_PushNotificationConfigCtrl.onOffText, true);
				}
			}

			this.ModeChange(MODE.CLICK_INIT);
			break;

		case MODE.PUSH_NORTIFICATION_SETTING_LOOP:
			break;

		
		
			
			//リカバリ
		case MODE.CHECK_RECOVER_IAP_INIT:
			// Each callback below closes this loading overlay again, on success and on error.
			SA.m_APILoadingCtrl.OpenRq();

			// getPays
			SakashoAPIProxy.GetInAppPurchasingStatus((Dictionary<string,object> response) => {
					SA.m_APILoadingCtrl.CloseRq();
										
					bool checkInApp = SakashoAPIProxy.IsExistTransaction (response);
					if (checkInApp) {
						string productId = SakashoAPIProxy.GetProductIdByResponse (response);
						if (!string.IsNullOrEmpty(productId)) {
							this.m_BaseDebug.Log (string.Format ("productId:{0}", productId));
							PlayerPrefsEx.SetString ("IAP_BUY_CONTENT_ID_KEY", productId);
							PlayerPrefsEx.Save ();
						}
						this.ModeChange (MODE.RUN_RECOVER_IAP_INIT);
					} else {
						this.ModeChange (MODE.GET_PAYMENTS_INIT);
					}
          }, (SakashoError error) => {
					this.ShowDialogFailedRecovery ();
					SA.m_APILoadingCtrl.CloseRq ();
					this.ModeChange (MODE.CLICK_INIT);
      });

			// Waits here until one of the callbacks above changes the mode.
			this.ModeChange (MODE.CHECK_RECOVER_IAP_LOOP);
			break;

		case MODE.CHECK_RECOVER_IAP_LOOP:
			break;

		case MODE.GET_PAYMENTS_INIT:
			// The payment history is fetched only when an attempted content id was saved earlier.
			string tryContentId = PlayerPrefsEx.GetString ("IAP_TRY_CONTENT_ID_KEY", string.Empty);
			this.m_BaseDebug.Log (string.Format ("tryContentId:{0}", tryContentId));
			if (!tryContentId.IsNullOrNullStringOrEmpty ()) {
				this.ModeChange (MODE.GET_PAYMENTS_NEXT);
			} else {
				this.ModeChange (MODE.GET_PAYMENTS_SKIP);
			}
			break;

		case MODE.GET_PAYMENTS_NEXT:
			SA.m_APILoadingCtrl.OpenRq ();
			SakashoAPIProxy.InAppGetPayments(string.Empty, (Dictionary<string,object> response) => {
				// success: next
				SA.m_APILoadingCtrl.CloseRq ();
				// Copies the response so it stays available to GET_PAYMENTS_NEX2 on the next
				// frame.
				this.response_InAppGetPayments = new Dictionary<string, object> (response);
				this.ModeChange (MODE.GET_PAYMENTS_NEX2);
			}, (SakashoError error) => {
				// error: break
				this.ShowDialogFailedRecovery ();
        SA.m_APILoadingCtrl.CloseRq ();
				this.ModeChange (MODE.CLICK_INIT);
			});
			this.ModeChange(MODE.GET_PAYMENTS_LOOP);
			break;

		case MODE.GET_PAYMENTS_NEX2:
			string contentId = PlayerPrefsEx.GetString ("IAP_TRY_CONTENT_ID_KEY", string.Empty);
			this.m_BaseDebug.Log (string.Format ("contentId:{0}", contentId));
			bool isTryRecover = false;
			// The last payment's product id is stored as the content to sync only if it equals the
			// attempted id. For example, a tried "A" with last payment "A" stores "A", while a
			// last payment "B" only logs a warning.
			string lastProductId = SakashoAPIProxy.GetProductIdByPaymentLast (this.response_InAppGetPayments);
			if (!string.IsNullOrEmpty(lastProductId)) {
				this.m_BaseDebug.Log (string.Format ("lastproductId:{0}", lastProductId));
				if (contentId == lastProductId) {
					PlayerPrefsEx.SetString ("IAP_BUY_CONTENT_ID_KEY", lastProductId);
					PlayerPrefsEx.Save ();
					isTryRecover = true;
				} else {
					this.m_BaseDebug.LogWarning (string.Format ("tryContentId[{0}] != {1}", contentId, lastProductId));
				}
			}
			this.m_BaseDebug.Log (string.Format ("tryRecover:{0}", isTryRecover));
			if (isTryRecover == true) {
				this.ModeChange (MODE.RUN_RECOVER_IAP_INIT);
			} else {
				this.ModeChange (MODE.GET_PAYMENTS_SKIP);
			}
			break;

		case MODE.GET_PAYMENTS_LOOP:
			break;

		case MODE.GET_PAYMENTS_SKIP:
			// The skip path also reaches RUN_RECOVER_IAP_INIT, so the recover call runs whichever
			// way the payments check went.
			this.ModeChange (MODE.RUN_RECOVER_IAP_INIT);
			break;

		case MODE.RUN_RECOVER_IAP_INIT:
				SA.m_APILoadingCtrl.OpenRq();

				// On success, a product id in the recover response is stored as the content to
				// sync, and the flow moves to IAP_SYNC_INIT.
				SakashoAPIProxy.InAppRecover((Dictionary<string,object> response) => {
					// success
				string productId = SakashoAPIProxy.GetProductIdByResponseRecover (response);
				if (!string.IsNullOrEmpty(productId)) {
					this.m_BaseDebug.Log (string.Format ("productId:{0}", productId));
					PlayerPrefsEx.SetString ("IAP_BUY_CONTENT_ID_KEY", productId);
					PlayerPrefsEx.Save ();
				}
				SA.m_APILoadingCtrl.CloseRq();
				this.ModeChange(MODE.IAP_SYNC_INIT);
				
			  }, (SakashoError error) => {
				  // error
				this.ShowDialogFailedRecovery ();
        SA.m_APILoadingCtrl.CloseRq ();
				this.ModeChange (MODE.CLICK_INIT);
			  });

			this.ModeChange(MODE.RUN_RECOVER_IAP_LOOP);
			break;

		case MODE.RUN_RECOVER_IAP_LOOP:
			break;

		// IAP 同期
		case MODE.IAP_SYNC_INIT:
			SA.m_APILoadingCtrl.OpenRq();
			// Syncs the stored content id when one exists; otherwise it calls the overload that
			// takes no id.
			string buyContentId = PlayerPrefsEx.GetString ("IAP_BUY_CONTENT_ID_KEY", string.Empty);
			this.m_BaseDebug.Log (string.Format ("buyContentId:{0}", buyContentId));
			if (!buyContentId.IsNullOrNullStringOrEmpty ()) {
				m_BaseProxy = PurchaseProxy.Sync(buyContentId);
			} else {
				m_BaseProxy = PurchaseProxy.Sync();
			}

			this.ModeChange(MODE.IAP_SYNC_LOOP);
			break;

		case MODE.IAP_SYNC_LOOP:
			// A status of -1 means the sync is still pending, so this case waits.
			if(m_BaseProxy.GetStatusCode() == -1)
			{
				break;
			}
			else
			{
				SA.m_APILoadingCtrl.CloseRq();
				// A status of 1 shows the failure dialog. Any other finished status counts as
				// success: the sync flag is cleared, both content-id keys are deleted and the
				// changes are saved.
				if (m_BaseProxy.GetStatusCode()  == 1)
				{
					this.ShowDialogFailedRecovery ();
					this.ModeChange (MODE.CLICK_INIT);
				} else
				{
					PlayerPrefsEx.SetInt ("IAP_SYNC_FLAG_KEY", 0);
					PlayerPrefsEx.DeleteKey ("IAP_BUY_CONTENT_ID_KEY");
					PlayerPrefsEx.DeleteKey ("IAP_TRY_CONTENT_ID_KEY");
					PlayerPrefsEx.Save ();
					this.ModeChange(MODE.FINISHED_RECOVER_INIT);
					break;
				}

			}

			break;

		case MODE.FINISHED_RECOVER_INIT:
			// Shows the success dialog and refreshes the header's coin display before clicks are
			// re-enabled.
			this.ShowDialogSuccessRecovery ();
			SA.m_HeaderCtrl.UpdateGoldCoin ();
			this.ModeChange (MODE.CLICK_INIT);
			break;

		case MODE.FINISHED_RECOVER_LOOP:
			break;
			
		case MODE.CLOSE_INIT:
			//クローズモード開始
			m_BaseDebug.Log("クローズ");
			
			// Persists PlayerPrefs, including the push setting, before the screen is left.
			PlayerPrefs.Save();

			SA.m_ChangeViewLoadingCtrl.OpenRq();
			this.ModeChange (MODE.CLOSE_LOOP);
			break;
			
			
			
		case MODE.CLOSE_LOOP:
			//次の画面へ切り替えを待つ
			if (SA.m_ChangeViewLoadingCtrl.IsOpen() == false){
				break;
			}
			
			// After choosing the next scene, the mode becomes the after-close value. That value
			// has no case in Update, so this controller does nothing further.
			this.m_Mode = this.m_AfterCloseMode;
			if(this.m_Mode == MODE.DATA_DOWNLOAD_LOOP){
				SA.m_SQManager.LoadAsync(SQManager.SQ.DATA_LOAD,null);
			}
			else{
				SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE, null);
			}
			this.ModeChange(this.m_Mode);
			
			break;
		}
	}



	//-----------------------------------------------.
	// お問い合わせWebView画面
	//-----------------------------------------------.
	void OnInformationButtonCallBack(){
		// Has no click-lock check, so it can interrupt any mode.
		this.ModeChange(MODE.INFORMAITON_WEB_VIEW_OPEN_INIT);
	}



	//-----------------------------------------------.
	// リカバリー
	//-----------------------------------------------.
	void OnRecoveryButtonClickCallback(){
		// Also has no click-lock check, and starts the recovery chain at the purchase-status
		// query.
		this.ModeChange(MODE.CHECK_RECOVER_IAP_INIT);
	}

	//-----------------------------------------------.
	// エラー
	//-----------------------------------------------.
	void HandleError(string responceCode){
		this.m_BaseDebug.Log("エラー");
		this.ModeChange(MODE.CLICK_INIT);

		SA.m_APIErrorDialogCtrl.OpenErrorDialog(responceCode, (APIErrorDialogCtrl.ERROR_TYPE errorType) => {
			//リトライ or 閉じる
			if(errorType == APIErrorDialogCtrl.ERROR_TYPE.RETRY){
				this.ModeChange(this.m_RecoverMode);
			}
		});
	}

	//-----------------------------------------------.
	// 
	//-----------------------------------------------.
	void ShowDialogSuccessRecovery(){
		// One-button dialog showing the success message. Its close button closes the dialog and
		// plays common sound effect 6.
		SA.m_CommonDialogCtrl.OpenRq(
			1,
			string.Empty,
			text_mast_Proxy.Get_string("PURCHASE_RECOVERY_SUCCESS_MESSAGE"),
			false, 
			string.Empty, null,
			true,
			text_mast_Proxy.Get_string("TEXT_CLOSE"),
			() => {
				SA.m_CommonDialogCtrl.CloseRq ();
				SA.m_SoundManagerCtrl.PlayCommonSE (6);
			},
			false,
			string.Empty, null,
			false,
			true);
	}

	//-----------------------------------------------.
	// 
	//-----------------------------------------------.
	void ShowDialogFailedRecovery(){
		// Uses the same layout as the success dialog but shows the failure message.
		SA.m_CommonDialogCtrl.OpenRq(
			1,
			string.Empty,
			text_mast_Proxy.Get_string("PURCHASE_RECOVERY_FAILED_MESSAGE"),
			false, 
			string.Empty, null,
			true,
			text_mast_Proxy.Get_string("TEXT_CLOSE"),
			() => {
				SA.m_CommonDialogCtrl.CloseRq ();
				SA.m_SoundManagerCtrl.PlayCommonSE (6);
			},
			false,
			string.Empty, null,
			false,
			true);
	}



	//-----------------------------------------------.
	// ボタンタップ時の処理.
	// 解像度向上のためのHACK手法により最小設定値と最大設定値のみにしか効果が無い。（05/09現在）
	//-----------------------------------------------.
	private void ButtonTapCallback(){
		// Taps are ignored while locked. The lock stays set until PUSH_NORTIFICATION_SETTING_INIT
		// returns to CLICK_INIT.
		if (this.m_ClickLock){
			return;
		}
		
		this.m_ClickLock = true;
		
		SA.m_SoundManagerCtrl.PlayCommonSE(4);

		int nowValue = 0;

		// The new value is the inverse of the slider's position: a slider at 1 gives 0, and at 0
		// gives 1. A value between the ends leaves nowValue at 0.
		if (this.m_PushNotificationConfigCtrl.switchSlider.value >= 1f){
			nowValue = 0;
		} else if (this.m_PushNotificationConfigCtrl.switchSlider.value <= 0f){
			nowValue = 1;
		}

		this.m_PrePushSetting = this.m_NowPushSetting;
		this.m_NowPushSetting = nowValue;

		this.ModeChange(MODE.PUSH_NORTIFICATION_SETTING_INIT);
	}
	
	/// <summary>
	/// A null text is ignored. ON is left-aligned and OFF right-aligned, each with its own color.
	/// </summary>
	void SetOnOffText(Text a_text ,bool a_on){
		if(a_text != null){
			if ( a_on ) {
				a_text.text = this.m_OnOffString[1];
				a_text.alignment = TextAnchor.MiddleLeft;
				a_text.color = OutGameConst.settingSwitchTextColor_On;
			}
			else{
				a_text.text = this.m_OnOffString[0];
				a_text.alignment = TextAnchor.MiddleRight;
				a_text.color = OutGameConst.settingSwitchTextColor_Off;
			}
		}
	}
	
	
	//-----------------------------------------------.
	// 設定を閉じてマイページへ.
	// ここのみアルゴリズムを変更
	//-----------------------------------------------.
	private void OnReturnButtonClickCallback(){
		// m_AfterCloseMode is left untouched, so unless the download button set it, closing leads
		// to the my-page scene.
		if (this.m_ClickLock){
			return;
		}
		this.m_ClickLock = true;
		SA.m_SoundManagerCtrl.PlayCommonSE(1);

		ModeChange(MODE.CLOSE_INIT);
	}

	//-----------------------------------------------.
	//ダウンロードを開始する
	//-----------------------------------------------.
	private void OnDownloadButtonClickCallback(){
		// Marks a full data download as started and the base asset status as ready, then closes
		// with DATA_DOWNLOAD_LOOP so that CLOSE_LOOP loads the data-load scene.
		if (this.m_ClickLock){
			return;
		}
		
		this.m_ClickLock = true;

		PlayerPrefsEx.SetInt (OutGameConst.flag_IsDownloadAll, (int)LoadDataPack.DataLoadFlag.START);
		PlayerPrefsEx.SetInt ("BaseAssetZipStatus", (int)PatchLoader.DataLoaderStatus.READY);
		PlayerPrefsEx.Save();
		SA.m_SoundManagerCtrl.PlayCommonSE(0);

		//ゲームデータ準備完了
		AfterCloseModeChange(MODE.DATA_DOWNLOAD_LOOP);
		this.ModeChange(MODE.CLOSE_INIT);
	}
	
}
