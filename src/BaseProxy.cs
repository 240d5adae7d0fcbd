/*
 * Runs one server request at a time per instance. Call spawns a GameObject with an APIProxy
 * component and hands it three private handlers, which clear the busy flag, record a status and
 * forward to the caller's callbacks. On success the response envelope updates shared SVO state
 * (server time, asset and app versions, code digests), and only its "data" object reaches the
 * caller. On error the whole response is forwarded instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseProxy
{

	/// <summary>
	/// Replaced on each accepted Call; a rejected duplicate keeps the first request's callbacks.
	/// </summary>
	Action<Dictionary<string, object>> m_callback = null;
	Action<Dictionary<string, object>> m_error_callback = null;

	/// <summary>
	/// Busy flag. Call sets it; Callback, ErrorCallback, RetryCallback and Reset clear it.
	/// </summary>
	public bool m_call = false;

	/// <summary>
	/// APIProxy
	/// </summary>
	public APIProxy m_APIProxy = null;

	public const int STATUS_NONE = -1;
	public const int STATUS_SUCCESS = 0;
	public const int STATUS_ERROR = 1;
	/// <summary>
	///ダミー用成功
	/// </summary>
	public const int STATUS_DUMMY_SUCCESS=2;
	/// <summary>
	/// GetStatusCode while the answer has not come yet, and when it came as an error
	/// </summary>
	public const int API_ACCESS_RESULT_BUSY = STATUS_NONE;
	public const int API_ACCESS_RESULT_FAILURE = STATUS_ERROR;
	/// <summary>
	/// Returns to STATUS_NONE at each Call and Reset. It becomes STATUS_SUCCESS or STATUS_ERROR
	/// only when a non-null response arrives and the matching callback is registered.
	/// </summary>
	private int m_statusCode = STATUS_NONE;

	BaseDebug m_BaseDebug = new BaseDebug();
	private string m_errorCode;

	public BaseProxy()
	{
		m_BaseDebug.on = true;
	}

	/// <summary>
	/// Clears the busy flag and status so a new Call is accepted. m_callback_task_finish and the
	/// last error code keep their values.
	/// </summary>
	public void Reset()
	{
		m_call = false;
		m_statusCode = STATUS_NONE;
	}

	public bool m_callback_task_finish = false;

	public void Call( string apiName, Dictionary<string, object> param, Action<Dictionary<string, object>> callback = null, Action<Dictionary<string, object>> error_callback = null )
	{
		// Set before the busy check, so a rejected duplicate still overwrites SVO.CalledAPIName.
		SVO.CalledAPIName = apiName;

		// A second Call while one is pending is only logged, and its callbacks never run.
		if( m_call )
		{
			m_BaseDebug.Log( "BaseProxy 多重呼び出し apiName = " + apiName );
			return;
		}
		m_call = true;
		m_statusCode = STATUS_NONE;

		m_callback_task_finish = false;
		m_callback = callback;
		m_error_callback = error_callback;

		// A new GameObject is made per request and destroyed in Callback or ErrorCallback after
		// the caller's handler returns.
		GameObject go = new GameObject( apiName + "APIProxy" );

		m_APIProxy = go.AddComponent<APIProxy>();
		m_APIProxy.SetServerDefine();

		m_APIProxy.Call( apiName, param, Callback, ErrorCallback, RetryCallback );
	}
    

	void Callback( Dictionary<string, object> response )
	{
		SVO.CalledAPIName = string.Empty;

		m_call = false;
		// A null response goes straight to the caller's callback, with no status change or
		// envelope parsing.
		if( response == null )
		{
			if( m_callback != null ) m_callback(null);
			return;
		}

		if( m_callback != null )
		{
			SA.m_APIErrorDialogCtrl.IsRetried = false;

			m_statusCode = STATUS_SUCCESS;

			SVO.SetServerTime( DictionaryUtil.GetLong( response, "time" ) );
			SVO.last_api_call_time = Time.time;

			Dictionary<string, object> asset_version = DictionaryUtil.GetDictionary( response, "asset_version" );

			SVO.masterVersion = DictionaryUtil.GetInt( asset_version, "master" );
			SVO.fileListName = DictionaryUtil.GetString( asset_version, "file_list" );

			//appVersion更新
			Dictionary<string, object> app_version = DictionaryUtil.GetDictionary( response, "app_version" );

			SVO.requiredAppVersion = DictionaryUtil.GetString( app_version, "required" );
			SVO.latestAppVersion = DictionaryUtil.GetString( app_version, "latest" );

			//古いscriptDigest
			//最新のscriptDigest
			Dictionary<string, object> digest = DictionaryUtil.GetDictionary( response, "digest" );
			string older_digest = string.Empty;
			string latest_digest = string.Empty;
			if( digest != null )
			{
				older_digest = DictionaryUtil.GetString( digest, "older" );
				latest_digest = DictionaryUtil.GetString( digest, "latest" );
			}

			SVO.latestCodeDigest.Clear();
			SVO.olderCodeDigest.Clear();
			// Both digest lists are cleared first, so at most one entry is present. The latest
			// digest is kept only when the server's latest app version equals this exact string;
			// for any other value only the older digest is kept.
			if( SVO.latestAppVersion == "1.11.10" )
			{
				if( !string.IsNullOrEmpty( latest_digest ) )
				{
					SVO.latestCodeDigest.Add(latest_digest);
				}
			}
			else
			{
				if( !string.IsNullOrEmpty( older_digest ) )
				{
					SVO.olderCodeDigest.Add( older_digest );
				}
			}

			// The caller sees only this "data" object, which is why the proxy lambdas read keys
			// such as "achievements" directly.
			Dictionary<string, object> data = DictionaryUtil.GetDictionary( response, "data" );

			m_callback( data );

			GameObject.Destroy( m_APIProxy.gameObject );
		}
	}

	void ErrorCallback(Dictionary<string, object> response  )
	{
		m_call = false;
		if( response == null )
		{
			if( m_error_callback != null ) m_error_callback(null);
			return;
		}

		if( m_error_callback != null )
		{
			m_statusCode = STATUS_ERROR;
			// Error handlers get the full response, not its "data" object, and the "status" value
			// stays readable through GetErrorCode.
			m_errorCode = DictionaryUtil.GetString( response, "status" );
			m_error_callback( response );
			if (m_APIProxy != null) 
			{
				GameObject.Destroy (m_APIProxy.gameObject);
			}
		}
	}

	/// <summary>
	/// Only frees the busy flag so the same instance can send again; the status and callbacks stay
	/// as they were.
	/// </summary>
	void RetryCallback()
	{
		m_call = false;
	}

	public int GetStatusCode(){ return m_statusCode;}
	public string GetErrorCode(){ return m_errorCode;}
}
