/*
 * Drives the data-loading scene as a per-frame state machine: Update switches on m_Mode, each
 * *_INIT state starts one job, and the matching *_LOOP state either polls progress or does nothing
 * until a callback calls ModeChange. The main path checks for stale local asset bundles, then runs
 * the zip pipeline (list check, storage permission, free-space and size dialogs, download,
 * extraction, asset info JSON) until m_ZipDownloadStatus reaches FINISHED_ASSET_ONE_INFO. It then
 * checks and loads asset bundles, installs external sounds, downloads the movie, loads the Excel
 * masters and resident resources, opens the game view and loads the NEW_PLAYER sequence. Errors
 * open dialogs and park the machine in ERROR_DIALOG_LOOP until the dialog's callback picks the
 * next mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using JalbeBex;

/// <summary>
/// データロード（初期ロード含む）セーフコア
/// </summary>
public class SQ_DataLoadCtrl : MonoBehaviour
{
	/// <summary>
	/// Played by UI_LOAD_INIT while the loading UI is shown.
	/// </summary>
	private const string BGM_NAME = "bgm000001";

	/// <summary>
	/// データロードモード.
	/// </summary>
	public enum MODE{
		/// <summary>
		/// Update has no case for NONE, so the machine stops here after FINISH, ERROR_FINISH or a
		/// second permission denial.
		/// </summary>
		NONE,							//無し

		START,							//開始
		UI_LOAD_INIT,					//UIロード初期化
		UI_OPEN_INIT,					//UI開く初期化
		UI_OPEN_LOOP,					//UI開くループ

		//-------
		ZIP_ASSET_CLEAR_CHECK_INIT,		//ZIPアセットクリアチェック初期化
		ZIP_ASSET_CLEAR_CHECK_LOOP,		//ZIPアセットクリアチェックループ

		ZIP_DOWNLOAD_CHECK_INIT,		//ZIPダウンロードチェック初期化
		ZIP_DOWNLOAD_CHECK_LOOP,		//ZIPダウンロードチェックループ

		PERMISSION_CHECK_INIT,			//パーミッションチェック初期化
		PERMISSION_CHECK_LOOP,			//パーミッションチェックループ

		PERMISSION_DESCRIPTION_INIT,	//パーミッション説明ダイアログ初期化
		PERMISSION_DESCRIPTION_LOOP,	//パーミッション説明ダイアログループ

		FREE_SIZE_CHECK_INIT,			//空きサイズチェック初期化
		FREE_SIZE_CHECK_LOOP,			//空きサイズチェックループ

		ZIP_DOWNLOAD_INIT,				//ZIPダウンロード初期化
		ZIP_DOWNLOAD_LOOP,				//ZIPダウンロードループ

		ZIP_EXTRACT_INIT,				//ZIP解凍初期化
		ZIP_EXTRACT_LOOP,				//ZIP解凍ループ

		ZIP_EXTRACT_RETRY,				//ZIP解凍リトライ

		ZIP_EXTRACT_TITLE,				//ZIP解凍エラー→タイトル戻し

		JSON_DOWNLOAD_ASSET_INFO_LIST_INIT,	//AssetInfoリストJSONダウンロード初期化
		JSON_DOWNLOAD_ASSET_INFO_LIST_LOOP,	//AssetInfoリストJSONダウンロードループ

		JSON_DOWNLOAD_ASSET_ONE_INFO_INIT,	//AssetOneInfoリストJSONダウンロード初期化
		JSON_DOWNLOAD_ASSET_ONE_INFO_LOOP,	//AssetOneInfoリストJSONダウンロードループ

		ZIP_ERROR,						//ZIPエラー
		//-------

		ASSETBUNDLEMANEGER_CHECK_LIST_INIT,	//アセットバンドルマネージャー: リストチェックの初期化
		ASSETBUNDLEMANEGER_CHECK_LIST_LOOP,	//アセットバンドルマネージャー: リストチェックのループ

		ASSETBUNDLEMANEGER_LOADALL_INIT,	//アセットバンドルマネージャー: 全てのロードの初期化
		ASSETBUNDLEMANEGER_LOADALL_LOOP,	//アセットバンドルマネージャー: 全てのロードのループ

		EXTERNAL_SOUND_CHECK_LIST_INIT,		// SoundItem等インストール:　リストチェックの初期化
		EXTERNAL_SOUND_CHECK_LIST_LOOP,		// SoundItem等インストール:　リストチェックのループ

		EXTERNAL_SOUND_INSTALL_INIT,		// SoundItem等インストール: インストールの初期化
		EXTERNAL_SOUND_INSTALL_LOOP,		// SoundItem等インストール: インストールのループ
		EXTERNAL_SOUND_INSTALL_END,			// SoundItem等インストール: インストールの終了

		MOVIE_DOWNLOAD_INIT,			//ムービーデータダウンロード: 初期化
		MOVIE_DOWNLOAD_LOOP,			//ムービーデータダウンロード: ループ

		EXCELMASTER_LOADALL_INIT,		//エクセルマスター: 全てのロードの初期化
		EXCELMASTER_LOADALL_LOOP,		//エクセルマスター: 全てのロードのループ

		RESIDENT_RESOURCE_LOAD_INIT,	// 常駐リソースの読み込みの初期化
		RESIDENT_RESOURCE_LOAD_LOOP,	// 常駐リソースの読み込みの実行

		CLOSE_WAIT_INIT,				//閉じる待機
		CLOSE_WAIT_LOOP,				//閉じる待機ループ

		FINISH,							//終了
		FINISH_LOOP,					//終了非同期

		/// <summary>
		/// Update has no case for this mode, so nothing runs while an error or retry dialog is
		/// open; only the dialog's button callback moves the machine on.
		/// </summary>
		ERROR_DIALOG_LOOP,				//エラーダイアログループ
		ERROR_FINISH,					//エラー終了
	}

	//ModeOptions----
	[SerializeField]
	private MODE m_Mode;
	//ModeOptions

	//各コンポーネント
	[SerializeField]
	private CommonDownloader	m_CommonDownloader;
	/// <summary>
	/// Holds the zip pipeline's stage; IsFinishedZipDownload reads it, and the callbacks below
	/// advance it through NEED_AUTHORITY, NEED_EXTRACT, NEED_DOWNLOAD_ASSET_INFO and
	/// FINISHED_ASSET_ONE_INFO, or reset it to NEED_DOWNLOAD_ZIP_LIST after an unzip failure.
	/// </summary>
	[SerializeField]
	private ZipDownloadStatus	m_ZipDownloadStatus;
	[SerializeField]
	private ZipListDownloader	m_ZipListDownloader;
	[SerializeField]
	private ZipDownloader		m_ZipDownloader;
	[SerializeField]
	private ZipExtractor		m_ZipExtractor;
	[SerializeField]
	private ZipAssetListDownloader	m_ZipAssetListDownloader;
	[SerializeField]
	private ZipAssetInfoDownloader	m_ZipAssetInfoDownloader;
	[SerializeField]
	private MovieDownloader			m_MovieDownloader;

	/// <summary>
	/// Progress bar shared by every stage; each stage assigns it a percentage range with
	/// SetRangePercentage or SetContinueRangePercentage before feeding it SetProgress values.
	/// </summary>
	[SerializeField]
	private DataLoadProcessBarCtrl	m_DataLoadProcessBarCtrl;

	/// <summary>
	/// Loading screen opened in UI_OPEN_INIT; UI_OPEN_LOOP waits until both it and the progress bar
	/// report IsOpen.
	/// </summary>
	[SerializeField]
	private CharaInfoLoadingCtrl	m_CharaInfoLoadingCtrl;

	//各コンポーネント

	//計算----
	private BaseDebug m_BaseDebug = new BaseDebug();		//デバッグ
	//AssetBundleManager
	private int m_AssetBundleMaxQueueCount;
	//計算----

	//状態変化----
	private string m_ZipTargetName = string.Empty;
	/// <summary>
	/// Reset to 0 when UI_OPEN_LOOP enters the zip check and raised by ZIP_EXTRACT_RETRY; while it
	/// is above 0, FREE_SIZE_CHECK_INIT skips the size dialog and downloads straight away.
	/// </summary>
	private int m_ZipRetryCount = 0;
	/// <summary>
	/// Set when the user confirms the permission explanation dialog, so a second denial returns to
	/// the title instead of showing the dialog again.
	/// </summary>
	private bool IsPermissionDenied = false;
	//状態変化----

    private void OnDestroy()
    {
        // Unloads the VOICE sound category when this scene object is destroyed.
        SA.m_SoundManagerCtrl.UnloadByCategory(Adx2Const.CATEGORY.VOICE);
    }
    //monobehaviour--------------------------------------
    private void Awake()
	{
		//デバッグ設定
		m_BaseDebug.on = true;
	}

	// Use this for initialization
	void Start () 
	{
		//処理移行
		ModeChange( MODE.START );

        //Log
        SA.m_HadoopLogManager.Add("DATA_LOAD_START");

        // Cleared on every start so the permission explanation dialog can be shown once per load.
        IsPermissionDenied = false;
	}
	//monobehaviour--------------------------------------

	//////////////////////////////////////////////////////
	//モードチェンジ
	private void		ModeChange( MODE mode )
	{
		// Callbacks from coroutines and dialogs also call this, so a new mode set from a callback
		// takes effect on the next Update.
		m_Mode = mode;

		// SQManagerへSQ情報を通知.
		if( SA.m_SQManager != null )
		{
			SA.m_SQManager.SetCurrentSQMode( mode.ToString() );
		}
	}

	private bool IsFinishedZipDownload()
	{
		// Only FINISHED_ASSET_ONE_INFO counts as done; every earlier stage sends the flow back
		// through the zip pipeline.
		return m_ZipDownloadStatus.Get() == ZipDownloadStatus.FINISHED_ASSET_ONE_INFO;
	}

	private void CheckAssetClear()
	{
		// Reads the locally saved asset bundle list for the current update type; a null or empty
		// list skips the check.
		string list =
			SA.m_AssetBundleManager.mfLoadAssetBundleListJsonByLocal( AssetBundleConst.enUpdateType.NOW );
		if(!string.IsNullOrEmpty(list))
		{
			try
			{
				clsAssetBundleDirList directory = JsonUtility.FromJson<clsAssetBundleDirList>(list);
				// Deletes all local bundles and clears both saved list JSONs only when the saved
				// version name differs from the server's and the common defines enable forced
				// deletion; a null parse result does nothing.
				if(directory != null && AssetBundleConst.GetServerAssetVersionName() != directory._sAssetVersionName && SVO.common_defines.is_force_delete_assetbundles){
					//ローカルのデータが古い場合は、強制的に消す
					SA.m_AssetBundleManager.mfAssetBundleDeleteAll ();
					SA.m_AssetBundleManager.mfClearAssetBundleListJsonToLocal ( AssetBundleConst.enUpdateType.NOW, string.Empty );
					SA.m_AssetBundleManager.mfClearAssetBundleZipListJsonToLocal();
				}
			}
			catch(System.Exception exception)
			{
				// A parse failure is only logged as corrupted data; loading carries on with
				// whatever is stored locally.
				m_BaseDebug.LogWarning("データが破損しています");
				m_BaseDebug.LogWarning(exception);
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Each case runs once per frame for the current mode; INIT cases switch to another mode at
		// once, while LOOP cases may run for many frames.
		switch( m_Mode )
		{
		case MODE.START:
			m_BaseDebug.Log("開始");
			//ヘッダを閉じる
			SA.m_HeaderCtrl.SetActiveUiObject(false);
			SA.m_HeaderCtrl.SetActiveBgObject(false);
			SA.m_HeaderCtrl.SetActiveCommonObject(false);
			//処理移行
			ModeChange( MODE.ZIP_ASSET_CLEAR_CHECK_INIT );
			break;

		//アセットバンドルクリアチェック初期化
		case MODE.ZIP_ASSET_CLEAR_CHECK_INIT:
			// Keeps the previous file list name before any list download runs.
			SVO.prevFileListName = SVO.fileListName;

			m_DataLoadProcessBarCtrl.ResetBar();
			m_DataLoadProcessBarCtrl.SetTextStatus(internal_text_mast_Proxy.Get_string("DATA_DOWNLOADING_MESSAGE"));

			// Runs before the load-mode check, so stale bundles are cleared in both local and
			// online modes.
			CheckAssetClear();
			
			// In LOCAL_ASSET mode, and once the zip pipeline has finished, the bundle list check
			// runs without opening the loading UI; otherwise the UI opens first and drives the zip
			// download.
			if (AssetBundleManager.enLoadMode.LOCAL_ASSET == SA.m_AssetBundleManager.LoadMode)
			{
				ModeChange ( MODE.ASSETBUNDLEMANEGER_CHECK_LIST_INIT );
				break;
			}

			//処理移行
			if (!IsFinishedZipDownload())
			{
				// Zip ダウンロード未完了なのでスキップ
				ModeChange(MODE.UI_LOAD_INIT);
				break;
			}
			else
			{
				ModeChange ( MODE.ASSETBUNDLEMANEGER_CHECK_LIST_INIT );
				break;
			}

		case MODE.ZIP_ASSET_CLEAR_CHECK_LOOP:
			break;

		//アセットバンドルマネージャー: リストチェックの初期化
		case MODE.ASSETBUNDLEMANEGER_CHECK_LIST_INIT:
			//アセットバンドルマネージャー: 初回初期化
			SA.m_AssetBundleManager.mfResetStatusAtFirst();
			//アセットバンドルマネージャー: アセットの更新
			SA.m_AssetBundleManager.mfUpdateAssetVersion();
			//チェック中は一時停止
			SA.m_AssetBundleManager.mfPauseQueueDownload();
			//ループへ
			ModeChange( MODE.ASSETBUNDLEMANEGER_CHECK_LIST_LOOP );
			break;

		//アセットバンドルマネージャー: リストチェックのループ
		case MODE.ASSETBUNDLEMANEGER_CHECK_LIST_LOOP:
			
			//アセットバンドルマネージャー: リストチェック終了待ち
			if(SA.m_AssetBundleManager.mfIsStandby())
			{
				//処理移行
				ModeChange ( MODE.EXTERNAL_SOUND_CHECK_LIST_INIT );
			}
			break;

		// SoundItem等のDL準備
		// データがあるかを確認する.
		case MODE.EXTERNAL_SOUND_CHECK_LIST_INIT:
			// The LOOP mode is set before StartCoroutine because Unity runs a coroutine up to its
			// first yield inside that call, so a callback that finishes at once can still set its
			// own mode without it being overwritten.
			ModeChange( MODE.EXTERNAL_SOUND_CHECK_LIST_LOOP );
			// The first callback handles errors; the second runs on success and chooses between
			// the end of sound install, opening the loading UI when work remains, or skipping
			// straight to the sound loading step.
			StartCoroutine( SA.m_Adx2Installer.CoCheckFiles( errorMessage =>
			{
				// エラー文字列がヌルならば空文字列にする.
				if( string.IsNullOrEmpty( errorMessage ) )
				{
					// Normalises a null message so that CompareTo below can be called on it.
					errorMessage = string.Empty;
				}
				// タイムアウトリトライ.
				if( errorMessage.CompareTo( "errors.timeout" ) == 0 )
				{
					// Unlike the install retry further down, this retry callback does not change
					// the mode, so Update keeps idling in ERROR_DIALOG_LOOP until the check's
					// callbacks set one.
					HandleError( "errors.timeout", () => 
					             {
						SA.m_Adx2Installer.Retry();
					},
					             string.Empty
					             );

				}
				// ネットワークエラー.
				else
				{
					// Any message other than a timeout, including an empty one, is shown as a
					// network error with the original text as the option message.
					HandleError( "errors.assetbundle.network", () => 
					             {
						SA.m_Adx2Installer.Retry();
					},
					             errorMessage
					             );
				}
			},
			() => 
			{
				// オフラインの場合.
				if ( AssetBundleManager.enLoadMode.LOCAL_ASSET == SA.m_AssetBundleManager.LoadMode)
				{
					// 終了へ.
					ModeChange( MODE.EXTERNAL_SOUND_INSTALL_END );
					// Offline play skips bundle downloads and goes straight to the end of sound
					// install.
					return;
				}
				
				//処理移行
				if (!IsFinishedZipDownload())
				{
					// Zip ダウンロード未完了なのでスキップ
					ModeChange(MODE.UI_LOAD_INIT);
					return;
				}
				
				//アセットバンドルマネージャー: 全てのバンドルのダウンロードをする
				SA.m_AssetBundleManager.mfDownloadAllAssetBundles();
				
				//アセットバンドルマネージャー: ロード完了チェック
				if(SA.m_AssetBundleManager.mfGetQueuesCount() != 0 || SA.m_Adx2Installer.GetInstallListCount() != 0)
				{
					// Queued bundles or pending sound installs need the loading UI, which reruns
					// this decision in UI_OPEN_LOOP.
					ModeChange( MODE.UI_LOAD_INIT );
					return;
				}
				
				// FinishedMovieDownloadフラグを参照して再チェック
                if ( !LocalFileManager.Exists(Path.Combine("Movies", SVO.common_defines.opening_movie_file_name ) ) ||
                     PlayerPrefsEx.GetInt( OutGameConst.flag_FinishedMovieDownload, 0 ) == 0 )
				{
					// A missing opening movie file or a cleared finished flag also needs the
					// loading UI so the movie step can show progress.
					ModeChange( MODE.UI_LOAD_INIT );
					return;
				}
				
				//処理移行
				SA.m_AssetBundleManager.mfRunQueueDownload();
				// Nothing is pending, so the queued download resumes in the background and the
				// flow moves on without the loading UI.
				ModeChange ( MODE.EXTERNAL_SOUND_INSTALL_END );
			}));
			break;

		case MODE.EXTERNAL_SOUND_CHECK_LIST_LOOP:
			// 非同期待ち.
			break;
		
		//UIロード初期化
		case MODE.UI_LOAD_INIT:
			//ロード画面BGM
			SA.m_SoundManagerCtrl.PlayBGM (BGM_NAME, 1.0f, false);
			
			//キャラ情報のロード
			m_CharaInfoLoadingCtrl.Init();
			//処理移行
			ModeChange( MODE.UI_OPEN_INIT );
			break;
			
		//UI開く初期化
		case MODE.UI_OPEN_INIT:
			m_BaseDebug.Log("UI OpenInit");
			//他の物を閉じる
			SA.m_ChangeViewLoadingCtrl.CloseRq();
			
			//UIを開く
			m_CharaInfoLoadingCtrl.OpenRq();
			//ロード中サウンド
			m_CharaInfoLoadingCtrl.SetPlaySe(true);
			// Both the character loading screen and the progress bar are requested here;
			// UI_OPEN_LOOP waits for both.
			m_DataLoadProcessBarCtrl.OpenRq();
			
			ModeChange( MODE.UI_OPEN_LOOP );
			break;
			
		//UI開くループ
		case MODE.UI_OPEN_LOOP:
			// プログレスバーを開いた.
			if( ! m_DataLoadProcessBarCtrl.IsOpen() )
			{
				// Stays in UI_OPEN_LOOP, rechecking every frame until the bar has opened.
				break;
			}
			// キャラ情報ローディングを開いた.
			if( ! m_CharaInfoLoadingCtrl.IsOpen() )
			{
				break;
			}

			// ダミープロキシの場合.
			if( SVO.IsDummyProxy )
			{
				// 飛んで次へ.
				ModeChange ( MODE.CLOSE_WAIT_INIT );
				break;
			}

			//処理移行
			if (!IsFinishedZipDownload())
			{
				// The retry count restarts for each fresh zip pipeline run, so the first
				// FREE_SIZE_CHECK_INIT shows the size dialog.
				m_ZipRetryCount = 0;
				ModeChange(MODE.ZIP_DOWNLOAD_CHECK_INIT);
				break;
			}
			// Each check below picks the first pending job: bundle queue, then sound installs,
			// then the movie; if none applies, the mode stays UI_OPEN_LOOP and the checks repeat
			// next frame.
			SA.m_AssetBundleManager.mfRunQueueDownload();
			// A non-zero queue after resuming downloads moves to the bundle load loop, which
			// measures progress against this count.
			if(SA.m_AssetBundleManager.mfGetQueuesCount() != 0 ){
				ModeChange(MODE.ASSETBUNDLEMANEGER_LOADALL_INIT);
				break;
			}
			if(SA.m_Adx2Installer.GetInstallListCount() != 0)
			{
				ModeChange(MODE.EXTERNAL_SOUND_INSTALL_INIT);
				break;
			}

            // FinishedMovieDownloadフラグを参照して再チェック
            if ( !LocalFileManager.Exists(Path.Combine("Movies", SVO.common_defines.opening_movie_file_name ) ) ||
                 PlayerPrefsEx.GetInt( OutGameConst.flag_FinishedMovieDownload, 0 ) == 0 )
            {
                // The sound loading step leads on to MOVIE_DOWNLOAD_INIT, which repeats the file
                // and flag test and downloads the movie.
                ModeChange ( MODE.EXTERNAL_SOUND_INSTALL_END );
                break;
            }

			//ループ待ち
			break;

		//ZIP: リストチェック初期化
		case MODE.ZIP_DOWNLOAD_CHECK_INIT:
			//リストダウンロード
			m_ZipListDownloader.Init(m_CommonDownloader);
			//開始
			m_ZipListDownloader.Run( errorMessage => 
			{
				// 正常受信.
				if( string.IsNullOrEmpty( errorMessage ) )
				{
					// The status read here decides the next zip stage: NEED_EXTRACT goes to
					// extraction, NEED_DOWNLOAD_ASSET_INFO to the asset info list, and any other
					// value is stored as NEED_AUTHORITY before the permission check.
					int status	= m_ZipDownloadStatus.Get();
					//Zip解凍
					if( status == ZipDownloadStatus.NEED_EXTRACT )
					{
						//処理移行
						ModeChange( MODE.ZIP_EXTRACT_INIT );
						return;
					}
					//Zip解凍済み.
					else if( status == ZipDownloadStatus.NEED_DOWNLOAD_ASSET_INFO )
					{
						//処理移行
						ModeChange( MODE.JSON_DOWNLOAD_ASSET_INFO_LIST_INIT );
						return;
					}
					else
					{
						
						// ダウンロードステータスを保存.
						m_ZipDownloadStatus.Set( ZipDownloadStatus.NEED_AUTHORITY );
						//処理移行
						ModeChange( MODE.PERMISSION_CHECK_INIT );
						return;
					}
				}
				// リトライの必要なエラー.
				else if( IsRetryError( errorMessage ) )
				{
					// Only network and timeout errors get a retry button; the retry restarts the
					// list download and waits in ZIP_DOWNLOAD_CHECK_LOOP again.
					HandleError( errorMessage, () =>
					{
						m_ZipListDownloader.Retry();
						ModeChange ( MODE.ZIP_DOWNLOAD_CHECK_LOOP );
					});
					return;
				}
				else
				{
					// Error.
					HandleError( errorMessage );
					return;
				}
			});
			//処理移行
			ModeChange( MODE.ZIP_DOWNLOAD_CHECK_LOOP );
			// Callbacks from the list downloader set the next mode; this mode only waits.
			break;
			
		case MODE.ZIP_DOWNLOAD_CHECK_LOOP:
			break;
			
			
		//パーミッションチェック初期化
		case MODE.PERMISSION_CHECK_INIT:
			// パーミッション取得確認.
			if( UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
			{
				// Storage write permission is needed before the size check and download.
				ModeChange( MODE.FREE_SIZE_CHECK_INIT );
			}
			else
			{
				// パーミッションリクエスト.
				UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE, null, null, null);
				
				// RequestPermission gets null callbacks, so the result is read on resume through
				// OnApplicationPause while in PERMISSION_CHECK_LOOP.
				ModeChange( MODE.PERMISSION_CHECK_LOOP );
			}
			break;
			
		case MODE.PERMISSION_CHECK_LOOP:
			//処理待ち
			break;
			
		//パーミッション説明ダイアログ
		case MODE.PERMISSION_DESCRIPTION_INIT:
			// How to deal with.
			if( IsPermissionDenied )
			{
				// Finish.
				ModeChange( MODE.NONE );
				// A second denial (after the explanation dialog was confirmed) ends the load and
				// returns to the title.
				SA.m_SQManager.ReturnTitle ();
			}
			else
			{
				// 明示的にパーミッション確認を促す.
				SA.m_CommonDialogCtrl.OpenRq( (int)DIALOG.ONE_BUTTON, 
				                             null,
				                             internal_text_mast_Proxy.Get_string("PERMISSION_DESC_MESSAGE"), 
				                             false,
				                             null,
				                             null, 
				                             true,
				                             internal_text_mast_Proxy.Get_string("TEXT_OK"),
				                             () => 
				{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE( (int)eCommonSE.SELECT);

					//処理移行
					ModeChange (MODE.PERMISSION_CHECK_INIT);
					// Marks that the explanation has been shown; the check runs again, and another
					// denial reaches the branch above.
					IsPermissionDenied = true;
				},
				                             false
				                             );
				//処理移行
				ModeChange( MODE.PERMISSION_DESCRIPTION_LOOP );
			}
			break;
			
		case MODE.PERMISSION_DESCRIPTION_LOOP:
			//処理待ち
			break;
			
		//ストレージ 空きを確認
		case MODE.FREE_SIZE_CHECK_INIT:
			// Set first so that a dialog button can replace it with ZIP_DOWNLOAD_INIT.
			ModeChange ( MODE.FREE_SIZE_CHECK_LOOP );
			
			// Builds the download list that the byte totals below are read from.
			m_ZipDownloader.SetDownloadList();

			// Total/Bytes.
			long total	= m_ZipDownloader.GetTotalBytesZipList();
			// Check Storage size.
			long minusFromFreeSize = StorageUtil.GetMinusFromFreeSize(total);
			// Storage不足.
			if( 0 < minusFromFreeSize )
			{
				// A positive shortfall is passed to the error dialog as its option text, and the
				// dialog's callback ends in ERROR_FINISH.
				HandleError("errors.notenough.free.size", 
				            minusFromFreeSize.ToString());
			}
			// DL条件確認.
			else if( 0 >= m_ZipRetryCount )
			{
				// Main/Bytes.
				long bytesMainSize	= m_ZipDownloader.GetMainBytesZipList();
				// A non-zero main size offers a choice between two downloads; zero shows a single
				// confirmation with the total size.
				if(bytesMainSize != 0)
				{
					// OK.
					string totalDownloadSize = StorageUtil.GetStringConvert( m_ZipDownloader.GetTotalBytesZipList() );
					ShowChooseDownLoadSizeMessage (totalDownloadSize
					                               , StorageUtil.GetStringConvert (m_ZipDownloader.GetMainBytesZipList ())
					                               , () => 
					{
						// ZIP ダウンロードへ.
						ModeChange ( MODE.ZIP_DOWNLOAD_INIT );
					});
				}
				else{
					// OK.
					ShowConfirmDownLoadSizeMessage(StorageUtil.GetStringConvert( total), () => 
					                               {
						// ZIP ダウンロードへ.
						ModeChange( MODE.ZIP_DOWNLOAD_INIT );
					});
				}
			}
			else
			{
				// リトライ連続で、且つストレージ容量OKならばそのままDLへ.
				ModeChange ( MODE.ZIP_DOWNLOAD_INIT );
			}
			break;
			
		case MODE.FREE_SIZE_CHECK_LOOP:
			break;
			
		//ZIPダウンロード初期化
		case MODE.ZIP_DOWNLOAD_INIT:
			// The zip download fills 0 to 90 percent of the bar; later stages continue from there.
			m_DataLoadProcessBarCtrl.SetRangePercentage(0f, 90f);
			m_ZipDownloader.Init(m_CommonDownloader);
			m_ZipDownloader.SetCallbackProgress(null);
			// On success the status becomes NEED_EXTRACT before extraction starts, so an
			// interrupted run resumes at extraction through the list check.
			m_ZipDownloader.SetCallbackFinished( errorMessage => {
				if( string.IsNullOrEmpty( errorMessage ) )
				{
					//解凍準備
					m_ZipDownloadStatus.Set( ZipDownloadStatus.NEED_EXTRACT );
					//解凍
					ModeChange(MODE.ZIP_EXTRACT_INIT);
				}
				else
				{
					// Retryable errors restart the same downloader and return to
					// ZIP_DOWNLOAD_LOOP; any other error ends in ERROR_FINISH through the dialog
					// callback.
					if( IsRetryError( errorMessage ) )
					{
						// リトライの必要なエラー.
						HandleError( errorMessage, () => 
						            {
							// リトライ.
							m_ZipDownloader.Retry();
							// ループへ.
							ModeChange( MODE.ZIP_DOWNLOAD_LOOP );
						}
						            );
					}
					else
					{
						// エラー.
						HandleError( errorMessage );
					}
				}
			});
			//ダウンロード開始
			m_ZipDownloader.Run();
			
			//処理移行
			ModeChange(MODE.ZIP_DOWNLOAD_LOOP);
			break;
			
		case MODE.ZIP_DOWNLOAD_LOOP:
			// プログレス更新.
			m_DataLoadProcessBarCtrl.SetProgress( m_ZipDownloader.GetProgress() );
			// GetProgress is polled each frame while the download runs.
			break;
			
		//ZIP解凍
		case MODE.ZIP_EXTRACT_INIT:
			//処理移行
			ModeChange(MODE.ZIP_EXTRACT_LOOP);
			
			// Extraction continues the bar up to 95 percent.
			m_DataLoadProcessBarCtrl.SetContinueRangePercentage(95.0f);
			
			// Extraction reports counts; for example cur 3 and max 12 are passed to the bar as
			// they are.
			m_ZipExtractor.SetCallbackProgress ( (int cur, int max) => {
				m_DataLoadProcessBarCtrl.SetProgress(cur, max);
			});
			// On success the status moves to NEED_DOWNLOAD_ASSET_INFO and the bundle list check
			// runs; its success callback sends the flow back through the loading UI into the asset
			// info downloads.
			m_ZipExtractor.SetCallbackFinished ( (string errorMessage, string optionMessage) => {
				if(string.IsNullOrEmpty (errorMessage)){
					//解凍済み
					m_ZipDownloadStatus.Set( ZipDownloadStatus.NEED_DOWNLOAD_ASSET_INFO );
					ModeChange( MODE.ASSETBUNDLEMANEGER_CHECK_LIST_INIT );
					
				}else{
					// Only the unzip error is retryable here; the option message carries the name
					// of the failing zip.
					if( "errors.assetbundle.unzip" == errorMessage ){
						//AssetsRetry
						m_ZipTargetName = optionMessage;
						// The failing zip is excluded and the saved zip list cleared, and the
						// status is reset to NEED_DOWNLOAD_ZIP_LIST before the retry dialog opens.
						m_ZipDownloader.ExcludeFileFromDownloadList(m_ZipTargetName);

						SA.m_AssetBundleManager.mfClearAssetBundleZipListJsonToLocal();
						
						m_ZipDownloadStatus.Set(ZipDownloadStatus.NEED_DOWNLOAD_ZIP_LIST);

						// The dialog's buttons choose ZIP_EXTRACT_RETRY or ZIP_EXTRACT_TITLE.
						HandleErrorZipRetry(errorMessage, optionMessage);
						
					}else{
						//エラー
						HandleError(errorMessage, optionMessage);
					}
				}
			});

			m_ZipExtractor.Run ();
			break;
		
		case MODE.ZIP_EXTRACT_LOOP:
			break;
			
		//ZIP解凍リトライ
		case MODE.ZIP_EXTRACT_RETRY:
			// For example a second retry raises the count from 1 to 2; any value above 0 skips the
			// size dialog in FREE_SIZE_CHECK_INIT.
			m_ZipRetryCount++;
			m_BaseDebug.Log(string.Format("Zip Download Retry[{0}]", m_ZipRetryCount));
			//DL確認へ戻る
			ModeChange( MODE.ZIP_DOWNLOAD_CHECK_INIT );
			break;
			
		//ZIP解凍エラー
		case MODE.ZIP_EXTRACT_TITLE:
			//エラー
			ModeChange( MODE.ERROR_FINISH );
			// Declining the retry ends the load through ERROR_FINISH, which returns to the title.
			break;
			
		// Downloads the asset info list; success leads to the per-asset info download.
		case MODE.JSON_DOWNLOAD_ASSET_INFO_LIST_INIT:
			//リストダウンロード
			m_ZipAssetListDownloader.Init(m_CommonDownloader);
			//終了通知
			m_ZipAssetListDownloader.SetCallbackFinished( ( errorMessage ) => {

				// Error.
				if( string.IsNullOrEmpty( errorMessage ) )
				{
					// Next.
					ModeChange ( MODE.JSON_DOWNLOAD_ASSET_ONE_INFO_INIT );
				}
				else
				{
					// リトライの必要なエラー.
					if( IsRetryError( errorMessage ) )
					{
						// As with the other downloaders, only network and timeout errors offer a
						// retry, which restarts the download and waits again.
						HandleError( errorMessage, () =>
						            {
							m_ZipAssetListDownloader.Retry ();
							ModeChange( MODE.JSON_DOWNLOAD_ASSET_INFO_LIST_LOOP );
						});
					}
					else
					{
						// Error.
						HandleError( errorMessage );
					}	
				}
			});

			//開始
			m_ZipAssetListDownloader.Run ();
			
			//処理移行
			ModeChange( MODE.JSON_DOWNLOAD_ASSET_INFO_LIST_LOOP );
			break;
			
		case MODE.JSON_DOWNLOAD_ASSET_INFO_LIST_LOOP:
			break;
			
			
		case MODE.JSON_DOWNLOAD_ASSET_ONE_INFO_INIT:
			// The per-asset info download continues the bar to 96 percent and reports cur and max
			// counts.
			m_DataLoadProcessBarCtrl.SetContinueRangePercentage(96.0f);
			//リストダウンロード
			m_ZipAssetInfoDownloader.Init(m_CommonDownloader);
			//途中経過
			m_ZipAssetInfoDownloader.SetCallbackProgress ( (int cur, int max) => {
				m_DataLoadProcessBarCtrl.SetProgress(cur, max);
			});
			//終了通知
			m_ZipAssetInfoDownloader.SetCallbackFinished( ( errorMessage ) => {

				// Error.
				if( string.IsNullOrEmpty( errorMessage ) )
				{
					//リストのステータスを更新
					m_ZipDownloadStatus.Set( ZipDownloadStatus.FINISHED_ASSET_ONE_INFO );
					//Next.
					ModeChange (MODE.ASSETBUNDLEMANEGER_CHECK_LIST_INIT);
				}
				else
				{
					// リトライの必要なエラー.
					if( IsRetryError( errorMessage ) )
					{
						HandleError( errorMessage, () =>
						            {
							m_ZipAssetInfoDownloader.Retry ();
							ModeChange( MODE.JSON_DOWNLOAD_ASSET_ONE_INFO_LOOP );
						});
					}
					else
					{
						// Error.
						HandleError( errorMessage );
					}	
				}
			});
						
			//開始
			m_ZipAssetInfoDownloader.Run ();
			
			//処理移行
			ModeChange( MODE.JSON_DOWNLOAD_ASSET_ONE_INFO_LOOP );
			break;
			
		case MODE.JSON_DOWNLOAD_ASSET_ONE_INFO_LOOP:
			break;
			
			
		//アセットバンドルマネージャー: 全てのロードの初期化
		case MODE.ASSETBUNDLEMANEGER_LOADALL_INIT:

			//だんだん重くなってくから重みづけしていく
			m_DataLoadProcessBarCtrl.SetTextStatus(internal_text_mast_Proxy.Get_string("DATA_DOWNLOADING_MESSAGE"));
			// Not the first load: the bundle load takes the bar to 96.5 percent; on the first load
			// it continues to 70 percent.
			if(!m_DataLoadProcessBarCtrl.IsFirst()){
				m_DataLoadProcessBarCtrl.SetContinueRangePercentage(96.5f);
			}else{
				m_DataLoadProcessBarCtrl.SetContinueRangePercentage(70);
			}
			//アセットバンドルマネージャー: 最大キュー数量の更新
			m_AssetBundleMaxQueueCount = SA.m_AssetBundleManager.mfGetQueuesCount();
			//処理移行
			ModeChange ( MODE.ASSETBUNDLEMANEGER_LOADALL_LOOP );
			break;
			
		//アセットバンドルマネージャー: 全てのロードのループ
		case MODE.ASSETBUNDLEMANEGER_LOADALL_LOOP:
			//読み込み数を更新
			int queue = SA.m_AssetBundleManager.mfGetQueuesCount();
			// Progress is loaded over total from the count taken at LOADALL_INIT; for example 40
			// queued at start and 10 left gives 30 of 40.
			m_DataLoadProcessBarCtrl.SetProgress(m_AssetBundleMaxQueueCount - queue, m_AssetBundleMaxQueueCount);

			//アセットバンドルマネージャー: ロード完了チェック
			if(  0 >= SA.m_AssetBundleManager.mfGetQueuesCount() &&
			     SA.m_AssetBundleManager.mfIsStandby() 
			   )
			{
				
				//処理移行
				if(SA.m_Adx2Installer.GetInstallListCount() != 0)
				{
					ModeChange ( MODE.EXTERNAL_SOUND_INSTALL_INIT );
				}
				else
				{
					ModeChange ( MODE.EXTERNAL_SOUND_INSTALL_END);
				}
				break;
			}
			break;

		case MODE.EXTERNAL_SOUND_INSTALL_INIT:

			m_DataLoadProcessBarCtrl.SetTextStatus(internal_text_mast_Proxy.Get_string("DATA_DOWNLOADING_MESSAGE"));
			m_DataLoadProcessBarCtrl.SetContinueRangePercentage(97f);
			ModeChange( MODE.EXTERNAL_SOUND_INSTALL_LOOP );
			// The mode is set to INSTALL_LOOP before the coroutine starts for the same reason as
			// in the sound list check.
			StartCoroutine( SA.m_Adx2Installer.CoExecute( errorMessage => 
			{

					// エラー文字列がヌルならば空文字列にする.
					if( string.IsNullOrEmpty( errorMessage ) )
					{
						errorMessage = string.Empty;
					}
			
					// タイムアウトリトライ.
					if( errorMessage.CompareTo("errors.timeout") ==0)
					{
						// Both error branches restart the installer and return to INSTALL_LOOP, so
						// progress polling resumes after the dialog.
						HandleError( "errors.timeout", () => 
						            {
							SA.m_Adx2Installer.Retry();	
							ModeChange( MODE.EXTERNAL_SOUND_INSTALL_LOOP );
						},
						            string.Empty
						            );
						
					}
					// ネットワークエラー.
					else
					{
						HandleError( "errors.assetbundle.network", () => 
						            {
							SA.m_Adx2Installer.Retry();	
							ModeChange( MODE.EXTERNAL_SOUND_INSTALL_LOOP );
						},
						            errorMessage
						            );
				}
			},
			                         () => 
			                         {
					// A finished install goes to the sound loading step.
					ModeChange( MODE.EXTERNAL_SOUND_INSTALL_END );
				} 
				                         )
				            );
			break;
		case MODE.EXTERNAL_SOUND_INSTALL_LOOP:
			{
				// インストール進捗を表示する.
				m_DataLoadProcessBarCtrl.SetProgress(
					SA.m_Adx2Installer.GetCurrentInstallCount(),
					SA.m_Adx2Installer.GetMaxInstallCount()
				) ;
			}
			break;

		case MODE.EXTERNAL_SOUND_INSTALL_END:

			// Loads the external sound effects and BGM installed by the previous steps before the
			// movie step.
			SA.m_SoundManagerCtrl.LoadExternalSe();
			SA.m_SoundManagerCtrl.LoadExternalBgm();
			SA.m_SoundManagerCtrl.LoadExternalOutgameSe ();

			//処理移行
			ModeChange ( MODE.MOVIE_DOWNLOAD_INIT );
			break;

		//ムービーデータダウンロード: 初期化
		case MODE.MOVIE_DOWNLOAD_INIT:
            {
                // 自動ダウンロードをするかのフラグ.
				string path = Path.Combine("Movies", SVO.common_defines.opening_movie_file_name );
			    // The movie is downloaded again unless the file exists and the finished flag is 1.
			    if ( LocalFileManager.Exists(path) &&
                     PlayerPrefsEx.GetInt(
				        OutGameConst.flag_FinishedMovieDownload, 0 ) == 1)
                {
                    // 終了.
                    ModeChange ( MODE.EXCELMASTER_LOADALL_INIT );
                    break;
                }

                // キャラ動画データのダウンロード完了フラグ.
                PlayerPrefsEx.SetInt(OutGameConst.flag_FinishedMovieDownload, 0);
                // The flag is cleared and saved before the download starts, so an interrupted
                // download leaves 0 and the next load downloads again.
                PlayerPrefsEx.Save();

                // 動画ダウンロードのバーの表示.
                // 初回ロードではバーは最初から開いて進捗を確認するが、
                // 通常の初期化では、HumanLoadingが使うバー（アセットバンドルローディング）
                // がまだ動いているから新しくセットせずに続ける.
                if(m_DataLoadProcessBarCtrl.IsFirst()){
                	m_DataLoadProcessBarCtrl.SetRangePercentage(0, 98);
                }else{
                	m_DataLoadProcessBarCtrl.SetContinueRangePercentage(98);
                }
                

                //リストダウンロード
                m_MovieDownloader.Init(m_CommonDownloader);
                // Success sets the flag to 1 and saves it; a retryable error restarts the
                // downloader and waits in MOVIE_DOWNLOAD_LOOP.
                m_MovieDownloader.SetCallbackFinished( ( errorMessage ) => {
                    
                    // Error.
                    if( StringExtension.IsNullOrNullStringOrEmpty( errorMessage ) )
                    {
                        // 動画を全てダウンロード
                        PlayerPrefsEx.SetInt(OutGameConst.flag_FinishedMovieDownload, 1);
                            PlayerPrefsEx.Save();

                        // 終了へ.
                        ModeChange( MODE.EXCELMASTER_LOADALL_INIT );

                        // Fills the bar to the end of the movie segment after the next mode is
                        // chosen.
                        m_DataLoadProcessBarCtrl.SetProgress(1, 1);
                    }
                    else
                    {
                        // リトライの必要なエラー.
                        if( IsRetryError( errorMessage ) )
                        {
                            HandleError( errorMessage, () =>
                            {
                                m_MovieDownloader.Retry ();
                                ModeChange(MODE.MOVIE_DOWNLOAD_LOOP);
                            });
                        }
                        else
                        {
                            // Error.
                            HandleError( errorMessage );
                        }
                    }
                });

                // 待機開始.
                m_MovieDownloader.Run();
                
                //処理移行
                ModeChange( MODE.MOVIE_DOWNLOAD_LOOP );
                break;
			}
			
		case MODE.MOVIE_DOWNLOAD_LOOP:
			// プログレス更新.
			m_DataLoadProcessBarCtrl.SetProgress( m_MovieDownloader.GetProgress() );
			break;
			
		//エクセルマスター: 全てのロードの初期化
		case MODE.EXCELMASTER_LOADALL_INIT:

			// Locale check.
			string nextLocale;
			ScenarioTranslator.Me.Translate( string.Empty, out nextLocale );

			// Start Movie DL.
			SA.m_AssetBundleManager.mfRunQueueDownload();

			//ロード状況を変更
			m_DataLoadProcessBarCtrl.SetTextStatus("データロード中");
			m_DataLoadProcessBarCtrl.SetTextStatus(DorneRix.STR_LOADING_DATA);
			m_DataLoadProcessBarCtrl.SetContinueRangePercentage(99f);
			m_DataLoadProcessBarCtrl.SetMessage( string.Empty );
			
			// Starts loading every Excel master; EXCELMASTER_LOADALL_LOOP polls until it reports
			// finished.
			ExcelMasterUtil.mfLoadAll ();

			// お気に入りキャラの復元
			if( ExcelMasterUtil.mfIsLoadAllFinish() && !SVO.isfavoriteCharaDeserialized )
			{
				// Runs only if loading already finished on this frame and the favourite characters
				// were not restored before; the flag stops a second restore.
				CharaProxy.ContinueListDeserialize_chara( SVO.favoriteCharaDictionary, SVO.user_data.favorite.GetCharaVO( FavoriteCharaIndex.MAIN, false ) );
				SVO.isfavoriteCharaDeserialized = true;
			}
			
			//処理移行
			ModeChange ( MODE.EXCELMASTER_LOADALL_LOOP );
			break;
			
		//エクセルマスター: 全てのロードのループ
		case MODE.EXCELMASTER_LOADALL_LOOP:
			
			//全てのロード完了チェック
			if(ExcelMasterUtil.mfIsLoadAllFinish())
			{
				//全てロード完了した際の処理
				mfExcelMaster_LoadAll_Finish();

                // 常駐リソース.
				ModeChange(MODE.RESIDENT_RESOURCE_LOAD_INIT);
			}

			//読み込み数を更新
			m_DataLoadProcessBarCtrl.SetProgress(
				ExcelMasterUtil.mfIsLoadAllGetCountNow () ,
				ExcelMasterUtil.mfIsLoadAllGetCountMax ()
			);
			break;

            // 常駐リソースの読み込みの初期化.
		case MODE.RESIDENT_RESOURCE_LOAD_INIT:
            {
                // 現在値が最大値になる.
                m_DataLoadProcessBarCtrl.SetContinueRangePercentage(100f);

                // 常駐リソースの読み込みを開始する.
				StartCoroutine( SA.m_ResidentResourceManager.LoadAll() );

                // 処理移行
                ModeChange(MODE.RESIDENT_RESOURCE_LOAD_LOOP);
                break;
            }


        // 常駐リソースの読み込みの実行.
        case MODE.RESIDENT_RESOURCE_LOAD_LOOP:
            {
                // 読み込んだアセット数を進捗に渡す.
				m_DataLoadProcessBarCtrl.SetProgress(
                    SA.m_ResidentResourceManager.GetLoadedCount(),
                    SA.m_ResidentResourceManager.GetRequestCount());

                // 終了しているかの確認.
                if (m_DataLoadProcessBarCtrl.IsFinished())
				{
					// Completion is taken from the progress bar reaching its end, which follows
					// the loaded and requested counts fed to it above.
					ModeChange ( MODE.CLOSE_WAIT_INIT );
                }

                break;
            }

		//終了待機
		case MODE.CLOSE_WAIT_INIT:
			//ゲームを開く
			SA.m_ChangeViewLoadingCtrl.OpenRq();
			// CommonMenuの初期化.
			SA.m_CommonMenuCtrl.Init();

			// The game view was requested above; CLOSE_WAIT_LOOP waits until it reports IsOpen.
			ModeChange( MODE.CLOSE_WAIT_LOOP );
			break;

			
		case MODE.CLOSE_WAIT_LOOP:
			//ゲームを開き終わった
			if(!SA.m_ChangeViewLoadingCtrl.IsOpen()){
				// Stays here each frame until the view has opened.
				break;
			}
			
			//処理移行
			ModeChange(MODE.FINISH);
			break;
			
		//終了
		case MODE.FINISH:
			// Mode is set to NONE at once so the async load is requested only once.
			SA.m_SQManager.LoadAsync( SQManager.SQ.NEW_PLAYER, null );
			ModeChange( MODE.NONE );
			break;
		
			//エラー終了
		case MODE.ERROR_FINISH:
			//戻る
			SA.m_SQManager.ReturnTitle();
			// NONE stops the machine so ReturnTitle is called only once.
			ModeChange( MODE.NONE );
			break;
		}
	}

	//////////////////////////////////////////////////////
	//エラー処理
	//エラー終了.
	private void HandleError(string errorMessage, 
	                         string optionMessage = "" )
	{
		// Error handling.
		SA.m_APIErrorDialogCtrl.OpenErrorDialog( errorMessage, errorType =>
        {
			// Every non-retryable error ends here; ERROR_FINISH returns to the title on the next
			// frame.
			ModeChange(MODE.ERROR_FINISH);
		}, optionMessage ,true
		);
		
		//処理移行
		ModeChange(MODE.ERROR_DIALOG_LOOP);
	}

	//コールバック指定.
	private void HandleError(string errorMessage, 
	                         System.Action callback, 
	                         string optionMessage = "" )
	{
		// Error handling.
		SA.m_APIErrorDialogCtrl.OpenErrorDialog( errorMessage, errorType =>
		 {
			// The callback usually restarts a downloader and sets its LOOP mode.
			callback();
		}, optionMessage , true
		);
		
		//処理移行
		ModeChange(MODE.ERROR_DIALOG_LOOP);
	}
	
	// Zip ダウンロードリトライ確認ダイアログ.
	private void HandleErrorZipRetry(string errorMessage,
		string optionMessage = "" )
	{
		// Message.
		string message =
			internal_text_mast_Proxy.Get_string(
				"DATA_DOWNLOAD_RETRY_MESSAGE" );
		// Confirm Dialog.
		SA.m_CommonDialogCtrl.OpenRq( (int)DIALOG.TWO_BUTTON , 
		                             string.Empty, 
		                             message, 
		                             true, 
		                             internal_text_mast_Proxy.Get_string("DATA_DOWNLOAD_RETRY_OK"), 
		                             () => {
			// Retry: ZIP_EXTRACT_RETRY raises the retry count and restarts the zip list check.
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE ((int)eCommonSE.BIG_BUTTON);
			ModeChange ( MODE.ZIP_EXTRACT_RETRY );
		},
		                             false , 
		                             " " , 
		                             () => {},
		                             true, 
		                             internal_text_mast_Proxy.Get_string("DATA_DOWNLOAD_RETRY_NG"),
		                             () => {
			// Decline: ZIP_EXTRACT_TITLE becomes ERROR_FINISH, which returns to the title.
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE ((int)eCommonSE.SELECT);
			ModeChange ( MODE.ZIP_EXTRACT_TITLE);
		},
		                             false
		                             );
		//処理移行
		ModeChange( MODE.ERROR_DIALOG_LOOP ); 
	}


	// リトライの必要なエラーか~.
	private bool IsRetryError( string errorMessage )
	{
		// Only these two exact strings count as retryable; all other messages end in ERROR_FINISH.
		if( errorMessage == "errors.assetbundle.network" )
		{
			return true;
		}
		if( errorMessage == "errors.timeout" )
		{
			return true;
		}
		return false;
	}
	
	//エクセルマスター: 全てのロード完了時の処理
	private void mfExcelMaster_LoadAll_Finish()
	{
	}


	// 必須ダウンロードサイズ確認メッセージ.
	private void ShowConfirmDownLoadSizeMessage( string mainDownLoadSize , System.Action callback ){

		// Single close button: runs the callback (which starts the zip download) and stores
		// flag_IsDownloadAll as 1 only if it is still 0.
		SA.m_CommonDialogCtrl.OpenRq( (int)DIALOG.THREE_BUTTON, 
		                             internal_text_mast_Proxy.Get_string("DATA_FIRST_DOWNLOAD_TITLE"), 
		                             string.Format(
			internal_text_mast_Proxy.Get_string("DATA_FIRST_DOWNLOAD_MESSAGE") , mainDownLoadSize), 
		                             false , 
		                             string.Empty , 
		                             null ,
		                             true,
		                             internal_text_mast_Proxy.Get_string("TEXT_CLOSE"),
		                             () => {
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE ( (int)eCommonSE.SELECT);
			callback();

			// A value already stored (1 or 2) is left unchanged.
			if(PlayerPrefsEx.GetInt(OutGameConst.flag_IsDownloadAll , 0) == 0){
				// 必須ダウンロードをしたことを保存.
				PlayerPrefsEx.SetInt(OutGameConst.flag_IsDownloadAll, 1);
				PlayerPrefsEx.Save();
			}
		},
		                             false
		                             );
	}

	// ダウンロードサイズ選択ダイアログ.
	private void ShowChooseDownLoadSizeMessage( string totalSize ,  string mainDownLoadSize , System.Action callback){
		
		// Two choices: the first button stores flag_IsDownloadAll as 1 only when it is 0; the
		// second always stores 2. Both run the callback that starts the zip download.
		SA.m_CommonDialogCtrl.OpenRq( (int)DIALOG.THREE_BUTTON , 
		                             internal_text_mast_Proxy.Get_string("DATA_FIRST_DOWNLOAD_TITLE"), 
		                             string.Format(
			DorneRix.STR_DOWNLOAD_RESOURCE , totalSize , mainDownLoadSize), 
		                             true , 
		                             DorneRix.STR_BTN_DOWNLOAD_WHILE_PLAYING, 
		                             () => {
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE ( (int)eCommonSE.SELECT);
			callback();
			if(PlayerPrefsEx.GetInt(OutGameConst.flag_IsDownloadAll , 0) == 0){
				// 必須ダウンロードをしたことを保存.
				PlayerPrefsEx.SetInt(OutGameConst.flag_IsDownloadAll, 1);
				PlayerPrefsEx.Save();
			}
		}, 
		                             false , 
		                             string.Empty , 
		                             null ,
		                             true,
		                             DorneRix.STR_BTN_DOWNLOAD_ALL,
		                             () => {
			SA.m_CommonDialogCtrl.CloseRq();
			SA.m_SoundManagerCtrl.PlayCommonSE ( (int)eCommonSE.SELECT);
			callback();

			// 全ダウンロードを選択したことを保存.
			PlayerPrefsEx.SetInt(OutGameConst.flag_IsDownloadAll, 2);
			PlayerPrefsEx.Save();

		},
		                             false
		                             );
		// 文字サイズを大きくする.
		SA.m_CommonDialogCtrl.SetMessageFontSize(35);
	}

    //////////////////////////////////////////////////////
    //PermissionCheck Callback

    public void OnPermissionAllow()
    {
		// Reached from OnPermissionRequestResult; continues to the free-space check.
		Debug.LogWarning("OnPermissionAllow");
        // Next.
        ModeChange(MODE.FREE_SIZE_CHECK_INIT);
    }

    public void OnPermissionDeny()
    {
		// Sends the flow to the explanation dialog, or to the title if it was already shown.
		Debug.LogWarning("OnPermissionDeny");
        // Next.
        ModeChange(MODE.PERMISSION_DESCRIPTION_INIT);
    }

    /// <summary>
    /// Returning from the system permission dialog resumes the app; only the PERMISSION_CHECK_LOOP
    /// mode reads the result.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        // PermissionCheck call back.
        if (!pauseStatus)
        {
            // モードがおかしい場合はスルー.
			if(m_Mode != MODE.PERMISSION_CHECK_LOOP)
            {
                return;
            }
            // The result is checked in a coroutine after a short wait rather than inside this
            // callback.
            StartCoroutine(OnPermissionRequestResult());
        }
    }
    private IEnumerator OnPermissionRequestResult()
    {
        // Waits 0.3 seconds, then reads the current permission state and calls the allow or deny
        // handler.
        yield return new WaitForSeconds(0.3f);
		if( UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            OnPermissionAllow();
        }else{
			OnPermissionDeny();
		}
    }

}
