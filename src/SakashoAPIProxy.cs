/*
 * Sends game requests to the SakashoAPI classes through one shared slot. Most public methods store
 * a closure that claims the slot, records the caller's callbacks in static fields and issues the
 * SDK call, and then run that closure at once. The SDK answers through OnSuccessCallback or
 * OnErrorCallback. Both free the slot before passing the parsed JSON dictionary or the error to
 * the stored callbacks, so only one slot-guarded request is pending at a time. For network or
 * internal server errors with retry allowed, CheckRetryDialog opens a dialog whose handler re-runs
 * the stored request instead of reporting the error. When UseSakasyo returns false, several
 * methods skip the SDK and answer from a coroutine that builds a response of the same shape
 * locally. Static helpers pick a product id out of payment responses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SakashoAPI;
using MiniJSON;
using JalbeBex;

/// <summary>
/// All state is static, so every caller in the program shares the one slot and the single set of
/// callback fields.
/// </summary>
public class SakashoAPIProxy
{

    /// <summary>
    /// Holds the context returned by the SDK call that claimed the slot, for the methods that store
    /// it. Both callbacks set it back to null before they run anything else.
    /// </summary>
    private static SakashoAPICallContext m_CallingAPI;
    /// <summary>
    /// The last request built by a public method. It must rebuild the whole call, not just resend
    /// it, because the retry dialog re-runs the request that claimed the slot.
    /// </summary>
    private static Action m_FuncAPI;
    /// <summary>
    /// The request that last claimed the slot. The retry dialog re-runs it.
    /// </summary>
    private static Action m_RetryAPI;
    /// <summary>
    /// Set by InitParams and cleared by either SDK callback. Every stored closure checks it first
    /// and returns when it is set. A request made while another is pending therefore gets neither
    /// of its callbacks.
    /// </summary>
    private static bool m_calling = false;
    /// <summary>
    /// Belongs to the request that claimed the slot. A later request overwrites it only when it
    /// claims the slot itself, so a request that was dropped cannot take the pending request's
    /// result.
    /// </summary>
    private static Action<Dictionary<string, object>> m_callback;
    private static Action<SakashoError> m_errorCallback;
    /// <summary>
    /// Read by CheckRetryDialog. Only CreatePlayer_Call can set it to false; every other method
    /// leaves the default of true.
    /// </summary>
    private static bool m_isAllowRetry;
    /// <summary>
    /// Response codes that OnErrorCallback logs as warnings instead of errors. The list changes
    /// only the log level, not whether errorCallback runs. Only CreatePlayer_Call passes a list;
    /// every other request resets it to null.
    /// </summary>
    private static List<int> m_allowResponseCodeList = null;
    /// <summary>
    /// Holds the parsed response only while the success callback runs. It is set back to null after
    /// that callback returns.
    /// </summary>
    public static Dictionary<string, object> m_response;

    // for log.
    private static BaseDebug m_BaseDebug = new BaseDebug();


    public static void GetSakashoAssetURL(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        // The closure is stored before it runs. Once it gets past the guard, InitParams copies it
        // to m_RetryAPI, and that copy is what a retry re-runs.
        m_FuncAPI = () =>
        {
            // When another request holds the slot, this returns without calling either callback
            // and without reporting anything.
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoAsset.GetBaseUrl(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // プレーヤー新規作成
    public static void CreatePlayer_Call(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback
        , List<int> allowResponseCodeList = null, bool isAllowRetry = true)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            // This is the only request that forwards an allowed response code list and the retry
            // flag. With isAllowRetry false, network and internal server errors go straight to
            // errorCallback and no dialog opens.
            InitParams(callback, errorCallback, allowResponseCodeList, isAllowRetry);
            m_CallingAPI = SakashoUserToken.CreatePlayer(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // プレーヤー連携情報ゲートウェイトークン取得
    public static void GetLinkagePlayerToken_Call(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoGameServerLinkage.GetLinkagePlayerToken(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }

    //InAPP商品取得
    public static void GetInAppGetProducts(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // The criteria and the paging arguments are built inside the closure, so a retry sends
            // exactly the same values again.
            var productCriteria= new SakashoProductCriteria(2);
            m_CallingAPI = SakashoPayment.GetProducts(
                productCriteria
                ,1
                ,30
                ,OnSuccessCallback
                ,OnErrorCallback);
        };
        m_FuncAPI();
    }

    //InAppPurchase
    public static void InAppPurchase(int iapItemId, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // iapItemId is captured by the closure, so a retry from the error dialog purchases the
            // same item id.
            m_CallingAPI = SakashoPayment.Purchase(
                      iapItemId
                    , 1
                    , 2
                    , OnSuccessCallback
                    , OnErrorCallback);

        };
        m_FuncAPI();
    }

    //InAppPurchasingStatus
    public static void GetInAppPurchasingStatus(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoPayment.GetPurchasingStatus(
                      OnSuccessCallback
                    , OnErrorCallback);

        };
        m_FuncAPI();
    }

    //InAppリカバリー
    public static void InAppRecover(
        Action<Dictionary<string, object>> callback
        , Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoPayment.Recover(
                OnSuccessCallback
                , OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    //課金履歴取得
    public static void InAppGetPayments(
          string cursor
        , Action<Dictionary<string,object>> callback
        ,Action<SakashoError> errorCallback)
    {
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // cursor is captured by the closure, so a retry asks for the history at the same
            // cursor.
            m_CallingAPI = SakashoPayment.GetPayments(cursor
                ,OnSuccessCallback
                ,OnErrorCallback);

        };
        m_FuncAPI();
    }

    // 生年月日登録
    public static void SetBirthday(int year, int month, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // year and month are captured by the closure, so a retry registers the same values.
            m_CallingAPI = SakashoBirthday.SetBirthday(year, month, OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // プレイヤーステータス取得
    public static void GetPlayerStatus_Call(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoUserToken.GetPlayerStatus(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // サポートサイトのURL取得
    public static void GetCommonTemplateURL_Call(string key_name, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // key_name is captured by the closure and sent unchanged on a retry.
            m_CallingAPI = SakashoSupportSite.GetCommonTemplateURL(key_name, OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // オリジナルサポートサイトのURL取得
    public static void GetOriginalTemplateURL_Call(string key_name, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoSupportSite.GetOriginalTemplateURL(key_name, OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // サポートサイトTOPのURL取得
    public static void GetNewsURL_Call(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        // When UseSakasyo returns false, the SDK and the slot are bypassed entirely. A coroutine
        // answers with a locally built dictionary, and m_calling is neither checked nor set.
        if (!TorvoLia.Me().UseSakasyo())
        {
            MelvofenSdk.Me.StartCoroutine(PatchGetNewURL(callback, errorCallback));
            return;
        }

        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoSupportSite.GetInformationTopURL(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // お問い合わせのURL取得
    public static void GetInformationURL_Call(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoSupportSite.GetInquiryURL(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }

    // ご意見をお聞かせくださいのURL取得
    public static void GetOpinionURL_Call(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoSupportSite.GetOpinionURL(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }

    // Push通知用の初期化処理
    public static void IOSPushNotification_Set()
    {
        AllaLin.LE_SAKASYO();
    }

    // Push通知を受け取りありへ変更
    public static void GetAcceptPushNotifications_Call(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // The push notification calls store no context in m_CallingAPI. They still claim the
            // slot through InitParams, and the callbacks free it.
            SakashoPushNotification.AcceptPushNotifications(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }

    // Push通知を受け取り拒否へ変更
    public static void GetBlockPushNotifications(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            SakashoPushNotification.BlockPushNotifications(OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }


    // パスフレーズからアカウント引き継ぎ
    public static void CreatePlayerFromPassphraseWithPlayerId(int originalPlayerId, string passphrase, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // The player id and passphrase are captured by the closure, so a retry repeats the
            // same transfer request.
            m_CallingAPI = SakashoUserToken.CreatePlayerFromPassphraseWithPlayerId(originalPlayerId, passphrase, OnSuccessCallback, OnErrorCallback);
        };

        m_FuncAPI();
    }

    // NGワードチェック  
    public static void ValidateNgWords(Dictionary<string, string> checkList, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // checkList is captured by reference, so a retry validates the dictionary's contents
            // as they are when the retry runs.
            m_CallingAPI = SakashoNgWords.Validate(
                checkList,
                OnSuccessCallback,
                OnErrorCallback);
        };

        m_FuncAPI();
    }

    // プレイヤーデータ取得
    public static void LoadPlayerData(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        if (!TorvoLia.Me().UseSakasyo())
        {
            MelvofenSdk.Me.StartCoroutine(PatchLoadPlayerData(callback, errorCallback));
            return;
        }

        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // Requests only the "base" key, which is the key SavePlayerData writes under.
            m_CallingAPI = SakashoPlayerData.LoadPlayerData(
                new string[]{ "base" },
                true,
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // プレイヤーデータ保存
    public static void SavePlayerData(string token, Dictionary<string, string> dataDict, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        if (!TorvoLia.Me().UseSakasyo())
        {
            MelvofenSdk.Me.StartCoroutine(PatchSavePlayerData(token, dataDict, callback, errorCallback));
            return;
        }
        
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            // dataDict is nested one level down before it is stringified. For example, dataDict
            // {"name":"A"} becomes {"base":{"name":"A"}}, matching the "base" key list passed
            // alongside it. Because this is rebuilt on every run, a retry serializes dataDict as
            // it is at that moment.
            var data = new Dictionary<string, Dictionary<string, string>>();
            data.Add("base", dataDict);

            m_CallingAPI = SakashoPlayerData.SavePlayerData(
                new string[]{ "base" },
                JSONUtil.Stringify(data),
                true,
                null,
                token,
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // お問い合わせ（返信ステータス：読んでいない、未解決）件数の取得
    public static void GetInquiryResponsesNumber(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoInquiry.GetInquiryResponsesNumber(
                "UNSEEN NOT DELETED",
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // プレイヤー情報の取得
    public static void GetPlayerData(int[] _userIDS, Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        // The fallback path answers with a locally built list of players instead of asking the
        // server.
        if (!TorvoLia.Me().UseSakasyo())
        {
            MelvofenSdk.Me.StartCoroutine(PatchGetPlayerData(_userIDS, _callback, _errorCallback));
            return;
        }

        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(_callback, _errorCallback, null);
            m_CallingAPI = SakashoPlayerData.GetPlayerData(
                _userIDS,
                new string[]{ "base" },
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // twitterの連携状況取得
    public static void GetTwitterLinkageStatus( Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback )
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams( _callback, _errorCallback, null );
            m_CallingAPI = SakashoTwitter.GetTwitterLinkageStatus(
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // lineの連携状況取得
    public static void GetLineLinkageStatus(Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        if (!TorvoLia.Me().UseSakasyo())
        {
            MelvofenSdk.Me.StartCoroutine(PatchGetLineLinkageStatus(_callback, _errorCallback));
            return;
        }

        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(_callback, _errorCallback, null);
            m_CallingAPI = SakashoLine.GetLineLinkageStatus(
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // twitter連携
    public static void LinkWithTwitter(Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        AllaLin.LE_SAKASYO();
		m_FuncAPI = () =>
		{
			if (m_calling) return;
			InitParams(_callback, _errorCallback, null);
			m_CallingAPI = SakashoTwitter.LinkWithTwitter(
                false,
				OnSuccessCallback,
				OnErrorCallback
			);
		};
		m_FuncAPI();
	}

    // twitter連携後処理
    public static void LinkWithTwitterAfterOAuth()
    {
        AllaLin.LE_SAKASYO();
        // Pass-through calls like this one neither check nor claim the slot and leave the stored
        // callbacks untouched.
        SakashoTwitter.CallLinkWithTwitterAfterOAuth();
    }

    // twitter連携解除
    public static void UnLinkWithTwitter(Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(_callback, _errorCallback, null);
            m_CallingAPI = SakashoTwitter.UnlinkTwitter(
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // twitter認証によるプレイヤー新規登録
    public static void CreatePlayerFromTwitter(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoUserToken.CreatePlayerFromTwitter(OnSuccessCallback, OnErrorCallback);
        };
        m_FuncAPI();
    }

    // twitter認証によるプレイヤー新規登録 後処理
    public static void CallCreatePlayerFromTwitterAfterOAuth()
    {
        AllaLin.LE_SAKASYO();
        SakashoTwitter.CallCreatePlayerFromTwitterAfterOAuth();
    }

	// twitter 抜けるとき 処理をクリアしておく 
	public static void ClearCallbackWithTwitter()
	{
        AllaLin.LE_SAKASYO();
		SakashoTwitter.ClearCallback();
	}


    // line連携
    public static void LinkWithLine(Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(_callback, _errorCallback, null);
            m_CallingAPI = SakashoLine.LinkWithLine(
                false,
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }


    // line連携後処理
    public static void LinkWithLineAfterOAuth()
    {
        AllaLin.LE_SAKASYO();
        SakashoLine.CallLinkWithLineAfterOAuth();
    }

    // line認証によるプレイヤー新規登録
    public static void CreatePlayerFromLine(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoUserToken.CreatePlayerFromLine(OnSuccessCallback, OnErrorCallback);
        };
        m_FuncAPI();
    }


    // line連携解除
    public static void UnLinkWithLine(Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(_callback, _errorCallback, null);
            m_CallingAPI = SakashoLine.UnlinkLine(
                OnSuccessCallback,
                OnErrorCallback
            );
        };
        m_FuncAPI();
    }

    // パスフレーズの取得
    public static void GetPassphrase(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        AllaLin.LE_SAKASYO();
        m_FuncAPI = () =>
        {
            if (m_calling) return;
            InitParams(callback, errorCallback, null);
            m_CallingAPI = SakashoPassphrase.GetPassphrase(
                OnSuccessCallback,
                OnErrorCallback
                );
        };
        m_FuncAPI();
    }

    // line認証によるプレイヤー新規登録 後処理
    public static void CallCreatePlayerFromLineAfterOAuth()
    {
        AllaLin.LE_SAKASYO();
        SakashoLine.CallCreatePlayerFromLineAfterOAuth();
    }

	// line 抜けるとき 処理をクリアしておく 
	public static void ClearCallbackWithLine()
	{
        AllaLin.LE_SAKASYO();
		SakashoLine.ClearCallback();
	}

    /// <summary>
    /// Claims the slot and records the state that both callbacks read. It runs only inside a stored
    /// closure after the m_calling check. At that point m_FuncAPI is the closure being executed, so
    /// m_RetryAPI captures the request that actually claimed the slot, not one that was dropped
    /// later.
    /// </summary>
    private static void InitParams(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback, List<int> allowResponseCodeList, bool isAllowRetry = true)
    {
        AllaLin.LE_SAKASYO();
        m_calling = true;
        m_RetryAPI = m_FuncAPI;
        m_callback = callback;
        m_errorCallback = errorCallback;
        m_allowResponseCodeList = allowResponseCodeList;
        m_isAllowRetry = isAllowRetry;
    }

    // リトライダイアログ
    public static bool CheckRetryDialog(string errorCode)
    {
        AllaLin.LE_SAKASYO();
        // Returning false here sends every error, network errors included, to the caller's error
        // callback.
        if ( !m_isAllowRetry )
        {
            return false;
        }

        // Only these two codes get the dialog. Any other code returns false and reaches
        // errorCallback.
        if (
				errorCode == "NETWORK_ERROR"
				|| errorCode == "INTERNAL_SERVER_ERROR"
            )
        {

            SA.m_APILoadingCtrl.CloseRq( );
	
			// For these codes the failed request's errorCallback is not called from here. The
			// handler ignores errorType and re-runs the request, so the caller hears back only
			// when a later attempt succeeds, or fails with a code that is not retried.
			SA.m_APIErrorDialogCtrl.OpenErrorDialog( errorCode, ( APIErrorDialogCtrl.ERROR_TYPE errorType ) =>
				{
	            	if ( !SA.m_ChangeViewLoadingCtrl.IsOpen( ) ) {SA.m_APILoadingCtrl.OpenRq( );}
					// Re-runs the request that last claimed the slot. The slot was already freed in
					// OnErrorCallback, so the guard lets it through.
					m_FuncAPI = m_RetryAPI;
					m_FuncAPI();
				}, string.Empty, true );
            // true makes OnErrorCallback return without calling the error callback.
            return true;
        }

        return false;
    }

    // SUCCESS時
    private static void OnSuccessCallback(string data)
    {
        AllaLin.LE_SAKASYO();
        // The "as" cast gives null when the JSON root is not an object, and the callback then
        // receives null.
        m_response = Json.Deserialize(data) as Dictionary<string, object>;
        // The slot is freed before the callback runs, so a new request can be started from
        // inside the callback.
        m_CallingAPI = null;
        m_calling = false;
        // If this callback throws, m_response stays set and the log line below does not run.
        m_callback(m_response);
        m_response = null;

        // Logged after the callback, so any logs the callback writes appear before this one.
        m_BaseDebug.Log("Sakasho OnSuccess data : " + data);
    }


    // Error時
    private static void OnErrorCallback(SakashoError error)
    {
        AllaLin.LE_SAKASYO();
        // Freed first, so an error callback can start a new request straight away.
        m_CallingAPI = null;
        m_calling = false;

        // Example: with an allowed list of {409}, a 409 response is logged as warnings, but it
        // still goes through the retry check and on to errorCallback below.
        if (m_allowResponseCodeList != null && m_allowResponseCodeList.Contains(error.ResponseCode))
        {
            // 許容範囲内
            m_BaseDebug.LogWarning("(allowed)Sakasho ErrorResponse : " + error.ResponseCode);
            m_BaseDebug.LogWarning("(allowed)ErrorCode : " + error.ErrorCode);
            m_BaseDebug.LogWarning("(allowed)Error Detail : " + error.ErrorDetailJSON);
        }
        else
        {
            m_BaseDebug.LogError("Sakasho ErrorResponse : " + error.ResponseCode);
            m_BaseDebug.LogError("ErrorCode : " + error.ErrorCode);
            m_BaseDebug.LogError("Error Detail : " + error.ErrorDetailJSON);
        }

        if ( CheckRetryDialog( error.ErrorCode ) )
        {
            return;
        }

				// Reached for any code other than the two retried ones, and for every code when
				// retry is disabled.
				m_errorCallback(error);
    }



    public static bool IsExistTransaction(Dictionary<string, object> response)
    {
        // True only when DictionaryUtil.GetBool reads the aborted_transaction_exists flag as true.
        bool aborted_transaction_exists = DictionaryUtil.GetBool(response, "aborted_transaction_exists");
        if (aborted_transaction_exists) return true;

        return false;
    }

    /// <summary>
    /// アイテムIDの取得
    /// </summary>
    public static string GetProductIdByResponse(Dictionary<string, object> response)
    {
        // Only the first recoverable product is read, and later entries are ignored. Example: with
        // the flag true and recoverable_products holding product ids 12 and 7, if GetInt reads 12
        // the result is "12". A false flag, a missing or empty list, or a product id of 0 gives
        // null.
        bool aborted_transaction_exists = IsExistTransaction(response);
        if (aborted_transaction_exists)
        {
            List<Dictionary<string, object>> recoverable_products = DictionaryUtil.GetListDictionary(response, "recoverable_products");
            if (recoverable_products != null)
            {
                if (0 < recoverable_products.Count)
                {
                    int product_id = DictionaryUtil.GetInt(recoverable_products[0], "product_id");
                    // 0 is treated as no product, so it yields null rather than "0".
                    if (product_id != 0)
                    {
                        m_BaseDebug.Log(string.Format("productId:{0}", product_id));
                        return product_id.ToString();
                    }
                }
            }
        }
        return null;
    }

    public static string GetProductIdByResponseRecover(Dictionary<string, object> response)
    {
        // Follows the same first-entry rule as GetProductIdByResponse, but reads the "success"
        // list and does not need the aborted transaction flag.
        List<Dictionary<string, object>> stampPayment = DictionaryUtil.GetListDictionary(response, "success");
        if (stampPayment != null)
        {
            if (0 < stampPayment.Count)
            {
                int product_id = DictionaryUtil.GetInt(stampPayment[0], "product_id");
                if (product_id != 0)
                {
                    m_BaseDebug.Log(string.Format("productId:{0}", product_id));
                    return product_id.ToString();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 課金履歴より取得したアイテムIDの取得
    /// </summary>
    public static string GetProductIdByPaymentLast(Dictionary<string, object> response)
    {
        List<Dictionary<string, object>> payments = DictionaryUtil.GetListDictionary(response, "payments");
        if (payments != null)
        {
            if (0 < payments.Count)
            {
                // Only the first payment is examined. If its state is not exactly "SUCCESS", the
                // method returns null even when later entries succeeded.
                string state = DictionaryUtil.GetString(payments[0], "state");
                if (!string.IsNullOrEmpty(state) && state == "SUCCESS")
                {
                    int product_id = DictionaryUtil.GetInt(payments[0], "product_id");
                    if (product_id != 0)
                    {
                        m_BaseDebug.Log(string.Format("productId:{0}", product_id));
                        return product_id.ToString();
                    }
                }
            }
        }
        return null;
    }

    private static IEnumerator PatchGetNewURL(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        // StartCoroutine returns at this yield, so the callback runs after the method that started
        // the coroutine has returned, not inside it.
        yield return new WaitForEndOfFrame();

        Dictionary<string, object> res = new Dictionary<string, object>();
        // Only url_with_token is filled in; the error callback is never called on this path.
        res.Add("url_with_token", DorneRix.URL_NEWS);
        callback(res);
    }

    private static IEnumerator PatchLoadPlayerData(Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        yield return new WaitForEndOfFrame();

        Dictionary<string, object> res = new Dictionary<string, object>();
        // Builds the shape {"cdrf_token": "", "player": {"base": {"player_profile": ...}}}. The
        // profile is taken from user_data.user_profile instead of coming from a server reply.
        res.Add("cdrf_token", string.Empty);

        Dictionary<string, object> _base = new Dictionary<string, object>();
        _base.Add("player_profile", SVO.user_data.user_profile);

        Dictionary<string, object> player = new Dictionary<string, object>();
        player.Add("base", _base);

        res.Add("player", player);

        callback(res);
    }

    private static IEnumerator PatchSavePlayerData(string token, Dictionary<string, string> dataDict, Action<Dictionary<string, object>> callback, Action<SakashoError> errorCallback)
    {
        yield return new WaitForEndOfFrame();

        Dictionary<string, object> res = new Dictionary<string, object>();

        // Answers with an empty dictionary, so callers see a success that carries no keys.
        callback(res);
    }

    public static IEnumerator PatchGetPlayerData(int[] _userIDS, Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        yield return new WaitForEndOfFrame();

        List<object> players = new List<object>();

        // Example: ids [5, 9] produce two entries, with player_id 5 and 9. The first entry carries
        // friend_data.user_profile and the second an empty profile. An empty array yields
        // {"players": []}.
        for (int i = 0; i < _userIDS.Length; i++)
        {
            Dictionary<string, object> _base = new Dictionary<string, object>();

            string userDataString = string.Empty;
            // Only index 0 gets a real profile; every other id gets an empty string.
            if (i == 0)
            {
                userDataString = SVO.friend_data.user_profile;
            }

            _base.Add("player_profile", userDataString);

            Dictionary<string, object> player_data = new Dictionary<string, object>();
            player_data.Add("base", _base);

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("player_data", player_data);
            // Stored as a long, which matches the type MiniJSON's Json.Deserialize gives integers
            // on the SDK path.
            dic.Add("player_id", Convert.ToInt64(_userIDS[i]));

            players.Add(dic);
        }

        Dictionary<string, object> res = new Dictionary<string, object>();
        res.Add("players", players);

        _callback(res);
    }

    private static IEnumerator PatchGetLineLinkageStatus(Action<Dictionary<string, object>> _callback, Action<SakashoError> _errorCallback)
    {
        yield return new WaitForEndOfFrame();

        Dictionary<string, object> res = new Dictionary<string, object>();
        // Reports line_linkage as true every time, without asking the server.
        res.Add("line_linkage", true);
        _callback(res);
    }
}
