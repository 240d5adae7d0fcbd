/*
 * Downloads a queue of files with four workers that are polled once per frame. Init builds the
 * queues and idle workers, AddRequestQueue queues requests, and Run lets Update start. Update
 * gives Ready requests to idle workers and reports progress and timeouts for busy ones. When a
 * request completes, Update disposes it and then reports success, resends it on the same worker,
 * or moves it to the error queue. Each DownloadRequestData carries its state, error code and try
 * count between the downloader and its worker. Update stops and reports the error count when the
 * queue and all workers are empty or when disk space runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Networking;
using System.IO;
using System.Net;
using System.Security.Cryptography;

public class CommonDownloader : MonoBehaviour {

	//同時接続数
	private const int MAX_WORKER = 4;

	//リトライ回数
	private const int MAX_TRY_COUNT = 3;

	//タイムアウト秒数
	private const float TIMEOUT_SEC = 30f;

	// 既存のインターフェース
	private ICommonDownloader m_ICommonDownloader;

	//リクエストキュー
	private Queue<DownloadRequestData> m_RequestQueues;

	//エラーキュー
	private Queue<DownloadRequestData> m_ErrorQueues;

	//ワーカー
	private List<DownloadRequestWorker> m_Workers;

	//デバッグ
	private BaseDebug m_Debug = new BaseDebug();

	//起動フラグ
	private bool m_IsRun = false;

	//デストロイ
	void OnDestroy() {

		m_ICommonDownloader = null;

		if ( m_RequestQueues != null ) {
			m_RequestQueues.Clear();
			m_RequestQueues = null;
		}

		if ( m_ErrorQueues != null ) {
			m_ErrorQueues.Clear();
			m_ErrorQueues = null;
		}

		if ( m_Workers != null ) {
			// Each worker is aborted before being disposed, so in-flight requests stop and their
			// file handlers are closed.
			for ( int i = 0; i < m_Workers.Count; i++ ) {
				m_Workers[i].Abort();
				m_Workers[i].Dispose();
			}
			m_Workers.Clear();
			m_Workers = null;
		}
	}

	//初期化
	public void Init( ICommonDownloader iCommonDownloader ) {

		ServicePointManager.DefaultConnectionLimit = 10;
		// Init must run before any AddRequestQueue call, since the queues are created here, and it
		// leaves the downloader stopped until Run.
		m_IsRun = false;
		m_ICommonDownloader = iCommonDownloader;
		
		if ( m_RequestQueues == null ) {
			m_RequestQueues = new Queue<DownloadRequestData>();
		}

		if ( m_ErrorQueues == null ) {
			m_ErrorQueues = new Queue<DownloadRequestData>();
		}

		if ( m_Workers == null ) {
			m_Workers = new List<DownloadRequestWorker>();
		}

		// Reinitialising empties both queues and replaces the worker list with MAX_WORKER fresh
		// idle workers.
		m_RequestQueues.Clear();
		m_ErrorQueues.Clear();
		m_Workers.Clear();
		for( int i = 0; i < MAX_WORKER; i++ ) {
			m_Workers.Add( new DownloadRequestWorker() );
		}
	}

	//実行開始
	public void Run() {
		m_IsRun = true;
	}

	//リトライ
	public void RetryAll() {
		
		// Each failed request goes back to Ready with no error and a try count of zero, so it gets
		// the full attempts again. Update has already cleared m_IsRun when it finished, so Run is
		// needed again afterwards.
		while( m_ErrorQueues.Count > 0 ) {
			var tempData = m_ErrorQueues.Dequeue();
			tempData.SetRetry();
			tempData.ResetTryCount();
			AddRequestQueue( tempData );
		}
		m_ErrorQueues.Clear();
	}

	//リクエストキューに追加
	public void AddRequestQueue( int index, string url, string savepath ) {
		// The constructor also creates the save directory when it does not exist.
		var tempData = new DownloadRequestData( index, url, savepath );
		m_RequestQueues.Enqueue( tempData );
	}

	//リトライリクエストキューに追加
	public void AddRequestQueue( DownloadRequestData data ) {
		m_RequestQueues.Enqueue( data );
	}

	//エラーコード取得
	public string GetErrorCode() {
		// Returns null when nothing failed, otherwise the code of the oldest failed request.
		if( m_ErrorQueues.Count == 0 ) {
			return null;
		}
		DownloadRequestData data = m_ErrorQueues.Peek();
		return data.GetErrorCode();
	}

	//エラーキューに追加
	void AddErrorQueue( DownloadRequestData data ) {
		m_ErrorQueues.Enqueue( data );
	}

	//全ワーカーリクエストの同期フリーチェック
	bool IsFinishedWorkers() {
		// A worker counts as busy until Update disposes its WebRequest, even after the download
		// itself has completed.
		for( int i = 0; i < MAX_WORKER; i++ ) {
			if ( !m_Workers[i].IsEmpty() ) {
				return false;
			}
		}
		return true;
	}

	//アップデート
	void Update() {

		if ( !m_IsRun ) {
			return;
		}

		for( var i = 0; i < MAX_WORKER; i++ ) {
			// Each idle worker takes at most one request per frame. A dequeued request that is not
			// Ready, or whose try count exceeds MAX_TRY_COUNT, is neither sent nor requeued.
			if ( m_Workers[i].IsEmpty() ) {
				if ( m_RequestQueues.Count > 0 ) {
					var requestData = m_RequestQueues.Dequeue();
					if ( requestData.IsEqualState( DownloadRequestState.Ready ) ) {
						if ( requestData.GetTryCount() <= MAX_TRY_COUNT ) {
							m_Debug.Log( "CommonDownloader >> Send" );
							m_Debug.Log( requestData.GetUrl() );
							m_Workers[i].Send( requestData );
						}
					}
				}
			} else if ( m_Workers[i].IsDownloading() ) {
				// Progress is reported before the completion check, so a state change made by
				// CheckDownloadProgress is acted on in the next frame.
				if ( m_ICommonDownloader != null ) {
					m_ICommonDownloader.OnWorkerDownloading( m_Workers[i].RequestData.GetIndex(), m_Workers[i].GetProgress() );
				}
				m_Workers[i].CheckDownloadProgress( TIMEOUT_SEC );
			} else {
				// Disposing nulls the WebRequest so the worker is idle next frame, while
				// RequestData is kept for the success and error handling below.
				m_Workers[i].Dispose();
				if( m_Workers[i].IsSuccess() ) {
					if ( m_ICommonDownloader != null ) {
						m_ICommonDownloader.OnWorkerSuccess( m_Workers[i].RequestData.GetIndex(), m_RequestQueues.Count, m_Workers[i].GetElapsedTime() );
					}
				} else {
					//空き容量がない場合は処理終了
					if( m_Workers[i].RequestData.GetErrorCode() == "errors.notenough.free.size" ) {
						// AllStopWorkers aborts every worker, moves the request data each one
						// holds (this one included) into the error queue, and reports OnFinished.
						// The return skips the remaining workers and the finish check.
						AllStopWorkers();
						return;
					}

					//存在しないアセットだった場合はリトライしない
					if( m_Workers[i].RequestData.GetErrorCode() == "errors.assetbundle.notexist" ) {
						// A missing asset has its try count forced to the limit, so the check
						// below sends it straight to the error queue.
						m_Workers[i].RequestData.SetTryCount( MAX_TRY_COUNT );
					}

					// Send adds one to the try count, so with MAX_TRY_COUNT 3 a request is tried
					// at counts 1, 2 and 3. After the third failure, 3 < 3 is false and it is
					// queued as an error.
					if ( m_Workers[i].RequestData.GetTryCount() < MAX_TRY_COUNT ) {
						m_Debug.Log( "CommonDownloader >> Retry" );
						m_Debug.Log( m_Workers[i].RequestData.GetUrl() );
						// The retry is sent at once on the same worker, ahead of requests still
						// waiting in the queue.
						m_Workers[i].Retry();
					} else {
						AddErrorQueue( m_Workers[i].RequestData );
						if ( m_ICommonDownloader != null ) {
							m_ICommonDownloader.OnWorkerError( m_Workers[i].RequestData.GetErrorCode() );
						}
					}
				}
			}
		}

		// OnFinished receives how many requests ended in the error queue.
		if ( IsFinishedWorkers() && m_RequestQueues.Count == 0 ) {
			m_IsRun = false;
			if ( m_ICommonDownloader != null ) {
				m_ICommonDownloader.OnFinished( m_ErrorQueues.Count );
			}
		}
	}

	//全ワーカー終了処理
	void AllStopWorkers() {
		
		for ( var i = 0; i < m_Workers.Count; i++ ) {
			m_Workers[i].Abort();
			m_Workers[i].Dispose();
			// Workers keep their RequestData after completing, so any worker that ever received a
			// request contributes its data here.
			if ( m_Workers[i].RequestData != null ) {
				AddErrorQueue( m_Workers[i].RequestData );
			}
		}
		
		m_IsRun = false;
		if ( m_ICommonDownloader != null ) {
			m_ICommonDownloader.OnFinished( m_ErrorQueues.Count );
		}
	}

}


//--------------------------------------------------
// リクエストデータ
//--------------------------------------------------
public class DownloadRequestData {

	//リクエスト番号
	private int m_Index;

	//リトライ回数
	private int m_TryCount;

	//情報
	private string m_Url;
	private string m_SavePath;

	//ステータス
	private string m_ErrorCode;
	private DownloadRequestState m_State;


	//コンストラクタ
	public DownloadRequestData () {
		m_Url = null;
		m_SavePath = null;
		m_ErrorCode = null;
		m_State = DownloadRequestState.Ready;
		m_Index = 0;
		m_TryCount = 0;
	}

	//コンストラクタ
	public DownloadRequestData ( int index, string url, string savePath ) {
		m_Url = url;
		m_SavePath = savePath;
		m_ErrorCode = null;
		m_State = DownloadRequestState.Ready;
		m_Index = index;
		m_TryCount = 0;

		// Missing directories for the save path are created up front so the download handler can
		// write the file.
		string dirStr = Path.GetDirectoryName( m_SavePath );
		if ( !Directory.Exists( dirStr ) ) {
			Directory.CreateDirectory( dirStr );
		}
	}

	//リトライにセット
	public void SetRetry () {
		// The try count is left unchanged, so a worker Retry still counts toward the limit.
		// RetryAll resets the count separately.
		SetState( DownloadRequestState.Ready );
		SetErrorCode( null );
	}

	//リトライカウントの初期化
	public void ResetTryCount () {
		m_TryCount = 0;
	}

	//リトライカウント+
	public void AddTryCount () {
		m_TryCount++;
	}

	//エラーコードのセット
	public void SetErrorCode ( string errorCode ) {
		m_ErrorCode = errorCode;
	}

	//ステートのセット
	public void SetState ( DownloadRequestState state ) {
		m_State = state;
	}

	//リトライカウントのセット
	public void SetTryCount ( int count ) {
		m_TryCount = count;
	}

	//通し番号取得
	public int GetIndex () {
		return m_Index;
	}

	//保存したURL取得
	public string GetUrl () {
		return m_Url;
	}

	//URLから保存するパスを取得
	public string GetSavePath () {
		return m_SavePath;
	}

	//エラーコードの取得
	public string GetErrorCode () {
		return m_ErrorCode;
	}

	//リトライ回数の取得
	public int GetTryCount () {
		return m_TryCount;
	}

	//状態が等しいか比較
	public bool IsEqualState ( DownloadRequestState state ) {
		return ( m_State == state );
	}
}


//--------------------------------------------------
// ワーカー
//--------------------------------------------------
public class DownloadRequestWorker {

	//バッファは4メガ
	private const int BUFFER_SIZE = 4194304;

	//リクエストデータ
	public DownloadRequestData RequestData;

	//リクエスト
	public UnityWebRequest WebRequest;

	//ダウンロードハンドラ
	private FileDownloadHandler m_FileDownloadHandler;

	//バッファ
	private byte[] m_DownLoadBuffer;

	//経過時間
	private float m_ElapsedTime;

	//コンストラクタ
	public DownloadRequestWorker () {
		RequestData = null;
		WebRequest = null;
		m_FileDownloadHandler = null;
		// The 4 MiB buffer is allocated once per worker and reused by every Send.
		m_DownLoadBuffer = new byte[BUFFER_SIZE];
	}

	//ダウンロード開始
	public void Send ( DownloadRequestData requestData ) {
		// The start time is stored here. On success, CheckDownloadProgress replaces it with the
		// duration, which is the only value Update reads through GetElapsedTime.
		m_ElapsedTime = Time.realtimeSinceStartup;
		RequestData = requestData;
		RequestData.SetState( DownloadRequestState.Downloading );
		RequestData.AddTryCount();
		m_DownLoadBuffer.Initialize();
		m_FileDownloadHandler = new FileDownloadHandler( RequestData.GetSavePath(), m_DownLoadBuffer );
		WebRequest = UnityWebRequest.Get( RequestData.GetUrl() );
		WebRequest.downloadHandler = m_FileDownloadHandler;
		WebRequest.Send();
	}

	//リトライ
	public void Retry () {
		RequestData.SetRetry();
		Send( RequestData );
	}

	//経過時間
	public float GetElapsedTime () {
		return m_ElapsedTime;
	}

	//プログレスの取得
	public float GetProgress () {
		return m_FileDownloadHandler.GetProgress();
	}

	//分解 （中断）
	public void Abort () {
		if ( WebRequest == null ) {
			return;
		}
		WebRequest.Abort();
	}

	//分解 （処理終了）
	public void Dispose () {
		// With no live request the handler is not closed. Otherwise the handler is closed and the
		// WebRequest released, which makes IsEmpty true.
		if ( WebRequest == null ) {
			return;
		}

		if ( m_FileDownloadHandler != null) { 
			m_FileDownloadHandler.Close();
		}

		WebRequest.Dispose();
		WebRequest = null;
	}

	//空か
	public bool IsEmpty() {
		return ( WebRequest == null );
	}

	//ダウンロード中か
	public bool IsDownloading() {
		// RequestData is non-null here because Update only asks after Send has created a
		// WebRequest.
		return RequestData.IsEqualState( DownloadRequestState.Downloading );
	}

	//エラーか
	public bool IsError() {
		return RequestData.IsEqualState( DownloadRequestState.Error );
	}

	//成功したか
	public bool IsSuccess () {
		return RequestData.IsEqualState( DownloadRequestState.Success );
	}

	//ダウンロード判定
	public void CheckDownloadProgress( float timeout ) {

		// Order matters: the handler's disk-space error wins, then a transport error string, then
		// response codes 0, 404 and other non-200 codes. Only a 200 is a success. Among the error
		// strings, the "timed out" check comes after the host check, so it decides the code when
		// both match. For example, 404 maps to errors.assetbundle.notexist, which Update never
		// retries, while 500 becomes the code "500" and is retried.
		if ( WebRequest.isDone ) {
			if( m_FileDownloadHandler.GetErrorCode() == "errors.notenough.free.size" ) {
				RequestData.SetState( DownloadRequestState.Error );
				RequestData.SetErrorCode( "errors.notenough.free.size" );
			} else if ( !StringExtension.IsNullOrNullStringOrEmpty( WebRequest.error ) ) {
				RequestData.SetState( DownloadRequestState.Error );
				RequestData.SetErrorCode( WebRequest.error );

				if ( WebRequest.error == "Cannot resolve destination host" || WebRequest.error.Contains("Couldn't resolve host") ) {
					RequestData.SetErrorCode( "errors.assetbundle.network" );
				}

				if ( WebRequest.error.Contains("timed out") ) {
					RequestData.SetErrorCode( "errors.timeout" );
				}
			} else if ( WebRequest.responseCode == 0 ) {
				RequestData.SetState( DownloadRequestState.Error );
				RequestData.SetErrorCode( "errors.assetbundle.network" );
			} else if ( WebRequest.responseCode == 404 ) {
				RequestData.SetState( DownloadRequestState.Error );
				RequestData.SetErrorCode( "errors.assetbundle.notexist" );
			} else if ( WebRequest.responseCode != 200 ) {
				RequestData.SetState( DownloadRequestState.Error );
				RequestData.SetErrorCode( WebRequest.responseCode.ToString() );
			} else {
				m_ElapsedTime = Time.realtimeSinceStartup - m_ElapsedTime;
				RequestData.SetState( DownloadRequestState.Success );
			}
		} else if ( m_FileDownloadHandler.IsTimeOut( timeout ) ) {
			RequestData.SetErrorCode( "errors.timeout" );
			RequestData.SetState( DownloadRequestState.Error );
		}
	}
}
