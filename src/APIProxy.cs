/*
 * Sends named server API requests and routes each reply to a success or an error callback.
 * SetServerDefine must run first: it picks a base URL from SVO.server_define_type and builds the
 * name-to-URL table that Call looks names up in. Call wraps the parameters with session,
 * transaction and client fields and hands them to a freshly instantiated APICallCtrl, which later
 * delivers the raw text to OnPostFinish. OnPostFinish maps known failure texts and non-"0"
 * statuses to error callbacks, opens a retry dialog for connection failures, and checks app
 * version, play-time restriction and asset version before calling the success callback. The
 * per-request state (name, parameters, callbacks) is kept in fields so a retry can re-issue the
 * same request.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class APIProxy : MonoBehaviour
{
	// APIURL
	public static string m_baseUrl = string.Empty;
	/// <summary>
	/// Null until SetServerDefine runs, so Call before it would fail on the lookup.
	/// </summary>
	private Dictionary<string, string> m_API_urls;

	// 呼び出し先URL変数
	private string m_API_url;

	private string m_session;

	// 現在のタスク名
	public string m_apiName { get; set; }
	// 送信パラメータ
	public Dictionary<string, object> m_param { get; set; }
	// 受信後に呼び出すメソッド
	public System.Action<Dictionary<string, object>> m_callback { get; set; }
	// 通信エラー時のコールバック
	public System.Action<Dictionary<string, object>> m_errorCallback { get; set; }
	// 送信時間
	public float m_callTime { get; set; }
	// 伝送データ
	public Dictionary<string, object> m_apiParam { get; set; }
	// API定義での指定も含めて有効かどうか
	public bool m_enable { get; set; }

	/// <summary>
	/// 受信したデータ
	/// </summary>
	public Dictionary<string, object> m_response { get; set; }

	/// <summary>
	/// 受信したデータの中のstatus
	/// </summary>
	public string m_responseStatus { get; set; }

	/// <summary>
	/// 再通信処理
	/// </summary>
	private System.Action m_retryCallback;

	/// <summary>
	/// Logging helper; Awake switches its output on.
	/// </summary>
	private BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// Alphabet for the random suffix of transaction ids: 10 digits plus 26 lowercase letters, 36
	/// characters.
	/// </summary>
	private static readonly string passwordChars = "0123456789abcdefghijklmnopqrstuvwxyz";

	private void Awake()
	{
		m_BaseDebug.on = true;
		m_enable = true;
	}

	/// <summary>
	/// サーバーを設定する
	/// </summary>
	public void SetServerDefine()
	{
		// Each listed type assigns its own base URL; a type with no case leaves the static
		// m_baseUrl as it was before this call.
		switch(SVO.server_define_type)
		{
			case ServerDefineType.Live:
				m_baseUrl = "https://api.game-server.example";
				break;

			case ServerDefineType.Stage:
				m_baseUrl = "https://stg1-api.game-server.example";
				break;

			case ServerDefineType.Staging2:
				m_baseUrl = "https://stg2-api.game-server.example";
				break;

			case ServerDefineType.Stage2:
				m_baseUrl = "https://dev1-api.game-server.example";
				break;

			case ServerDefineType.Stage3:
				m_baseUrl = "https://dev2-api.game-server.example";
				break;

			case ServerDefineType.Dev3:
				m_baseUrl = "https://dev3-api.game-server.example";
				break;

			case ServerDefineType.Dev4:
				m_baseUrl = "https://dev4-api.game-server.example";
				break;

			case ServerDefineType.Stage4:
				m_baseUrl = "https://qa4-api.game-server.example";
				break;

			case ServerDefineType.Stage5:
				m_baseUrl = "https://qa5-api.game-server.example";
				break;

			case ServerDefineType.Stage6:
				m_baseUrl = "https://qa6-api.game-server.example";
				break;

			case ServerDefineType.Stage7:
				m_baseUrl = "https://qa7-api.game-server.example";
				break;

			case ServerDefineType.Stage8:
				m_baseUrl = "https://qa8-api.game-server.example";
				break;

			case ServerDefineType.Stage9:
				m_baseUrl = "https://qa9-api.game-server.example";
				break;

			case ServerDefineType.Stage10:
				m_baseUrl = "https://qa10-api.game-server.example";
				break;

			case ServerDefineType.Asia:
				m_baseUrl = "https://asia-api.game-server.example";
				break;

		}
		if (SVO.server_define_type == ServerDefineType.Live || SVO.server_define_type == ServerDefineType.Review)
		{
			// Appleレビュー対策 開く時に外部ドメイン決めました
			if(SVO.common_defines.apple_flag)
			{
				// Under the Live type or the other type checked above, a set apple_flag replaces
				// the base URL with the configured subdomain, and a null, null-string or empty
				// value falls back to a fixed URL.
				m_baseUrl = SVO.common_defines.review_server_subdomain;
				if(m_baseUrl.IsNullOrNullStringOrEmpty())
				{
					m_baseUrl = "https://review-api.game-server.example";
				}
			}
		}
		// TorvoLia may rewrite m_baseUrl in place through ref. The endpoint table below is built
		// from the final value, so this call must come before it.
		JalbeBex.TorvoLia.Me().SetServerDefine(ref m_baseUrl);

		Debug.Log("m_baseUrl:" + m_baseUrl);

		// Every entry is the base URL plus a path, so the table must be rebuilt whenever m_baseUrl
		// changes; a name absent from it makes Call return false.
		m_API_urls = new Dictionary<string, string> { 
			{"CreateUUID", m_baseUrl + "/api/auth/uuid"},
			{"CreateSession", m_baseUrl + "/api/auth/session"},
			{"UpdateSakashoToken", m_baseUrl + "/api/auth/updatesakashotoken"},
			{"ActivateDevice", m_baseUrl + "/api/auth/activatedevice"},
			{"DailyLogin", m_baseUrl + "/api/member/dailylogin"},
			{"GetUserData", m_baseUrl + "/api/member/getuserdata"},
			{"GetFriendData", m_baseUrl + "/api/member/getfrienddata"},
			{"Record", m_baseUrl + "/api/member/record"},
			{"SetName", m_baseUrl + "/api/member/setname"},
			{"SetBase", m_baseUrl + "/api/member/setbase"},
			{"SetProfile", m_baseUrl + "/api/member/setprofile"},
			{"TutorialProgress", m_baseUrl + "/api/member/tutorialprogress"},
			{"GetTutorialSkipReward", m_baseUrl + "/api/member/gettutorialskipreward"},
			{"SNSLink", m_baseUrl + "/api/member/snslink"},
			{"Mypage", m_baseUrl + "/api/home"},
			{"QuestList", m_baseUrl + "/api/quest/alllist"},
			{"QuestHelper", m_baseUrl + "/api/quest/helper"},
			{"QuestStart", m_baseUrl + "/api/quest/start"},
			{"QuestResult", m_baseUrl + "/api/quest/register"},
			{"QuestEventList", m_baseUrl + "/api/quest/eventlist"},
			{"QuestRanking", m_baseUrl + "/api/quest/ranking"},
			{"QuestEventRewardList", m_baseUrl + "/api/quest/eventrewardlist"},
			{"QuestScenarioRead", m_baseUrl + "/api/quest/scenarioread"},
			{"RequestCheck", m_baseUrl + "/api/request/check"},
			{"RequestProposal", m_baseUrl + "/api/request/proposal"},
			{"RequestList", m_baseUrl + "/api/request/list"},
			{"RequestStart", m_baseUrl + "/api/request/start"},
			{"RequestPickup", m_baseUrl + "/api/request/pickup"},
			{"RequestTimeReduction", m_baseUrl + "/api/request/timereduction"},
			{"RequestAbort", m_baseUrl + "/api/request/abort"},
			{"RequestSupport", m_baseUrl + "/api/request/support"},
			{"CharaList", m_baseUrl + "/api/chara/list"},
			{"Visit", m_baseUrl + "/api/chara/visit"},
			{"SetFavorite", m_baseUrl + "/api/chara/setfavorite"},
			{"SetSlot", m_baseUrl + "/api/chara/setslot"},
			{"CsRead", m_baseUrl + "/api/chara/csread"},
			{"Burnish", m_baseUrl + "/api/chara/burnish"},
			{"CharaReviseCheck", m_baseUrl + "/api/chara/revisecheck"},
			{"CharaRevise", m_baseUrl + "/api/chara/revise"},
			{"CharaRankUp", m_baseUrl + "/api/chara/rankup"},
			{"SetCostume", m_baseUrl + "/api/chara/setcostume"},
			{"SetBackground", m_baseUrl + "/api/chara/setbackground"},
			{"ChangeChara", m_baseUrl + "/api/chara/changechara"},
			{"GetIdList", m_baseUrl + "/api/chara/getidlist"},
			{"PartyList", m_baseUrl + "/api/party/list"},
			{"PartySetParty", m_baseUrl + "/api/party/setparty"},
			{"SetDefault", m_baseUrl + "/api/party/setdefault"},
			{"GetPresentList", m_baseUrl + "/api/presentbox/list"},
			{"ReceivePresent", m_baseUrl + "/api/presentbox/receive"},
			{"ReceiveAllPresent", m_baseUrl + "/api/presentbox/receiveall"},
			{"GetReceiveHistoryList", m_baseUrl + "/api/presentbox/histlist"},
			{"AccessoryList", m_baseUrl + "/api/accessory/list"},
			{"AccessoryPowerUpCheck", m_baseUrl + "/api/accessory/powerupcheck"},
			{"AccessoryPowerup", m_baseUrl + "/api/accessory/powerup"},
			{"AccessoryProtect", m_baseUrl + "/api/accessory/protect"},
			{"AccessoryLimitOverCheck", m_baseUrl + "/api/accessory/limitovercheck"},
			{"AccessoryLimitOver", m_baseUrl + "/api/accessory/limitover"},
			{"AccessorySale", m_baseUrl + "/api/accessory/sale"},
			{"ItemList", m_baseUrl + "/api/itembox/list"},
			{"ItemboxQuestkey", m_baseUrl + "/api/itembox/questkey"},
			{"GoldShopList", m_baseUrl + "/api/goldshop/list"},
			{"GoldShopContinueGame", m_baseUrl + "/api/goldshop/continuegame"},
			{"GoldShopQuestKey", m_baseUrl + "/api/goldshop/questkey"},
			{"GoldShopAddSklAccessoryBox", m_baseUrl + "/api/goldshop/addsklaccessorybox"},
			{"GoldShopAddEquAccessoryBox", m_baseUrl + "/api/goldshop/addequaccessorybox"},
			{"GoldShopExpBoost", m_baseUrl + "/api/goldshop/expboost"},
			{"Gifting", m_baseUrl + "/api/chara/gift"},
			{"Search", m_baseUrl + "/api/friend/search"},
			{"Followlist", m_baseUrl + "/api/friend/followlist"},
			{"Follow", m_baseUrl + "/api/friend/follow"},
			{"Unfollow", m_baseUrl + "/api/friend/unfollow"},
			{"Followerlist", m_baseUrl + "/api/friend/followerlist"},
			{"Blocklist", m_baseUrl + "/api/friend/blocklist"},
			{"Block", m_baseUrl + "/api/friend/block"},
			{"Unblock", m_baseUrl + "/api/friend/unblock"},
			{"GachaList", m_baseUrl + "/api/gacha/list"},
			{"GachaBoxCheck", m_baseUrl + "/api/gacha/boxcheck"},
			{"GachaBoxReset", m_baseUrl + "/api/gacha/boxreset"},
			{"GachaSpin", m_baseUrl + "/api/gacha/spin"},
			{"GachaHistory", m_baseUrl + "/api/gacha/history"},
			{"ExchangerList", m_baseUrl + "/api/exchange/list"},
			{"ExchangerExecute", m_baseUrl + "/api/exchange/execute"},
			{"DailyMissionList", m_baseUrl + "/api/dailymission/list"},
			{"DailyMissionReceive", m_baseUrl + "/api/dailymission/receive"},
			{"DailyMissionReceiveAll", m_baseUrl + "/api/dailymission/receiveall"},
			{"AchievementList", m_baseUrl + "/api/achievement/list"},
			{"EventAchievementList", m_baseUrl + "/api/achievement/eventlist"},
			{"AchievementReceive", m_baseUrl + "/api/achievement/receive"},
			{"AchievementReceiveAll", m_baseUrl + "/api/achievement/receiveall"},
			{"ShopList", m_baseUrl + "/api/shop/list"},
			{"ShopBuy", m_baseUrl + "/api/shop/buy"},
			{"PurchaseSync", m_baseUrl + "/api/purchase/sync"},
			{"GetStaticData", m_baseUrl + "/api/common/getstaticdata"},
			{"GetNoticeList", m_baseUrl + "/api/newsbox/list"},
			{"DetailNotice", m_baseUrl + "/api/newsbox/detail"},
			{"ReadNotice", m_baseUrl + "/api/newsbox/read"},
			{"ReadNoticeAll", m_baseUrl + "/api/newsbox/readall"},
			{"DeleteNotice", m_baseUrl + "/api/newsbox/delete"},
			{"DeleteNoticeAll", m_baseUrl + "/api/newsbox/deleteall"},
			{"DropList", m_baseUrl + "/api/drop/list"},
			{"CleardScenarioQuestList", m_baseUrl + "/api/quest/progress"},
			{"End", m_baseUrl + "end"}
		};
	}

	/// <summary>
	/// 通信実施
	/// </summary>
	public bool Call(string apiName, Dictionary<string, object> param, System.Action<Dictionary<string, object>> callback, 
	                 System.Action<Dictionary<string, object>> errorCallback, System.Action retryCallback)
	{
		// Records the send time and resets m_enable so a failure from an earlier request does not
		// carry over.
		m_callTime = Time.time;
		m_enable = true;

		m_apiName = apiName;
		m_param = param;
		m_callback = callback;
		m_errorCallback = errorCallback;
		m_retryCallback = retryCallback;

		// The caller's parameters go under the "data" key; the other fields are added beside it
		// only when the name resolves to a URL.
		m_apiParam = new Dictionary<string, object> ();
		m_apiParam.Add("data", m_param);

		if (m_API_urls.TryGetValue(m_apiName, out m_API_url))
		{
			// URL補正不要なAPIとする場合は、頭に / を付けて管理する。
			if (m_API_url.StartsWith("/"))
			{
				m_enable = false;
				m_BaseDebug.LogError(" BaseURL is Empty. ");
				return m_enable;
			}

			m_apiParam.Add("os", "A");
			m_apiParam.Add("version", "1.11.10");
			// A fresh id is made only when the error dialog does not report a retry, so a retried
			// request is sent with the same transaction id as the first attempt; the id is a Unix
			// timestamp, a hyphen and eight random characters.
			if(SA.m_APIErrorDialogCtrl.IsRetried == false)
			{
				SVO.transaction_id = TimeUtil.GetNowUnixTimeStamp() + "-" + GeneratePassword();
			}
			m_apiParam.Add("transaction_id", SVO.transaction_id);
			m_apiParam.Add("session", SVO.session);

			// The logged copy has its session replaced by SerializeForLog, and backslashes from
			// escaped JSON are stripped for readability.
			m_BaseDebug.Log ("APIProxy Call:" + m_apiName + " param = " + SerializeForLog(m_apiParam).Replace("\\", string.Empty));

			// Each request gets its own APICallCtrl instance from the prefab; OnPostFinish is
			// passed as the method that receives the raw response text.
			GameObject obj = Instantiate(Resources.Load("API/APICallCtrlPrefab")) as GameObject;
			APICallCtrl apiCallCtrl = obj.GetComponent<APICallCtrl>();
			apiCallCtrl.Init(m_apiName, m_API_url);
			apiCallCtrl.Call(m_apiParam, OnPostFinish);
		}
		else
		{
			m_enable = false;
			m_BaseDebug.LogError(" APIName is disabled. ");
			return m_enable;
		}

		if(m_enable == false)
		{
			m_BaseDebug.LogError ("APIProxy Call : " + m_apiName + " : param = " + SerializeForLog(m_apiParam));
		}

		return m_enable;
	}

	/// <summary>
	/// ログ出力用にセッションを伏せてシリアライズする
	/// </summary>
	private static string SerializeForLog(Dictionary<string, object> param)
	{
		// A shallow copy, so masking the session here does not change the dictionary actually
		// sent; values nested under "data" are not masked.
		Dictionary<string, object> logParam = new Dictionary<string, object>(param);
		if (logParam.ContainsKey("session"))
		{
			logParam["session"] = "***";
		}
		return Json.Serialize(logParam);
	}
	
	/// <summary>
	/// ランダムな文字列をつくる（使用できる文字を数字と半角英字に制限）
	/// </summary> 
	private string GeneratePassword()
	{
		//乱数を生成する
		System.Random r = new System.Random();
		
		//8文字分のStringBuilderを作成する
		System.Text.StringBuilder pw = new System.Text.StringBuilder(8);
		
		//パスワードの長さが尽きるまで、文字列をパスワードに追加していく
		for (int i = 0; i < 8; i++)
		{
			//新しく選ばれた文字をパスワードに追加する
			int index = r.Next(passwordChars.Length);
			char newChar = passwordChars[index];
			pw.Append(newChar);
		}
		
		//string型にして、結果を返す
		return pw.ToString();
	}


	/// <summary>
	/// 通信終了時に呼ばれるメソッド
	/// </summary>
	/// <param name="response">Response.</param>
	public void OnPostFinish(string response)
	{
		// The raw text is logged before any parsing so failures that are not JSON can still be
		// seen.
		m_BaseDebug.Log("<color=magenta>Post Response</color> : " + response);

		// 受信データをディクショナリーに変換
		m_response = (response == string.Empty) ? null : Json.Deserialize(response) as Dictionary<string, object>;

		// These text checks run before the status check, so a matching page becomes a fixed status
		// code even if it happened to parse; each one replaces m_response with a dictionary
		// holding only that status.
		if(response.Contains("Server Error") || response.Contains("internal server error"))
		{
			m_response = new Dictionary<string, object>();
			m_response.Add("status","errors.server.500error");
			m_errorCallback(m_response);
			return;
		}

		if(response.Contains("502 Bad Gateway"))
		{
			m_response = new Dictionary<string, object>();
			m_response.Add("status","errors.server.502error");
			m_errorCallback(m_response);
			return;
		}

		if(response.Contains("このサーバの証明書は無効です") || response.Contains("javax.net.ssl.SSLHandshakeException"))
		{
			m_response = new Dictionary<string, object>();
			m_response.Add("status","errors.sslcertificate.invalid");
			m_errorCallback(m_response);
			return;
		}

		// CheckRetryDialog always opens the retry dialog for this code, so the request ends here
		// until the user retries.
		if (m_response == null)
		{
			CheckRetryDialog("errors.server.connect");
			return;
		}

		m_responseStatus = m_response.GetString("status");

		// "0" is the only status treated as success; a timeout or empty status goes to the retry
		// dialog, and any other status goes to the error callback with the server's full response.
		if (m_responseStatus != "0") 
		{
			if(CheckRetryDialog(m_responseStatus))
			{
				return;
			}

			//Maintenanceの時のメッセージ
			if(m_responseStatus == "errors.maintenance")
			{
				// The server's maintenance text is stored for display before the error callback
				// receives the response.
				SVO.m_MaintenanceMessage = m_response.GetString("message").ToCorrectLine();
			}
			
			m_errorCallback (m_response);
            return;
        }
		// The remaining checks run only on a successful status and, when they fail, replace the
		// server response with a status of their own, so the success callback is skipped.
		if(IsNeedUpdatedAppVersion())
		{
			m_response = new Dictionary<string, object>();
			m_response.Add("status","errors.appversion.update");
			m_errorCallback (m_response);
			return;
		}
		// A ban record with an active time restriction turns even a successful reply into a
		// play-time error.
		if (SVO.user_data.accountBanVo!=null && SVO.user_data.accountBanVo.IsTimeRestriction ())	
        {
			
			m_response = new Dictionary<string,object>();
			m_response.Add("status","errors.playtime.restriction"); //プレイ時間制限
			m_errorCallback(m_response);
			return ;
		}

		// アセットのバージョンチェック
		Dictionary<string, object> asset_version = m_response.GetDictionary("asset_version");
		// マスターのバージョンチェック
		SVO.masterVersion = asset_version.GetInt("master");
		// ファイルリスト
		SVO.fileListName = asset_version.GetString("file_list");
		if(IsNeedUpdateAsset())
		{
			m_response = new Dictionary<string, object>();
			m_response.Add("status","errors.assetbundle.need.update");
			m_errorCallback (m_response);
			return;
		}
		//通信成功
		m_callback (m_response);
	}

	/// <summary>
	/// 通信エラーのダイアログ表示条件ならダイアログを開く
	/// </summary>
	/// <returns>True : 開く(処理を何もしないで抜けて良い)  False : ダイアログでの処理をスルーして本処理へ続ける</returns>
	private bool CheckRetryDialog(string errorCode)
	{
		//サーバー接続失敗なら、強制的に通信エラー
		if (errorCode.IsNullOrNullStringOrEmpty() || errorCode == "errors.server.connect" || errorCode == "errors.timeout")
		{
			// The retry callback runs first and the loading indicator is closed before the dialog
			// opens.
			m_retryCallback();
			SA.m_APILoadingCtrl.CloseRq();
			SA.m_APIErrorDialogCtrl.OpenErrorDialog(errorCode, 
			delegate(APIErrorDialogCtrl.ERROR_TYPE errorType) {
				if(!SA.m_ChangeViewLoadingCtrl.IsOpen())
				{
					SA.m_APILoadingCtrl.OpenRq();
				}
				Call(m_apiName, m_param, m_callback, m_errorCallback, m_retryCallback);
			}, string.Empty, true);
			// True tells the caller the dialog now owns the flow and it must stop processing this
			// response.
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Returns true only when the running app version is older than the required one; statics
	/// loading, quest start and result calls, the battle scene, an empty requirement or an exact
	/// match are never blocked.
	/// </summary>
	private bool IsNeedUpdatedAppVersion()
	{
		if(m_apiName == "GetStaticData")
		{
			return false;
		}
		if(SVO.requiredAppVersion.IsNullOrNullStringOrEmpty())
		{
			return false;
		}
		if(SVO.requiredAppVersion == VersionManager.version)
		{
			return false;
		}
		if(m_apiName == "QuestResult")
		{
			return false;
		}
		if(m_apiName == "QuestStart")
		{
			return false;
		}
		if(SA.m_SQManager.IsSameScene(SQManager.SQ.BATTLE))
		{
			return false;
		}
		
		// Both versions are split on dots and compared part by part, e.g. "1.11.10" gives three
		// parts; if the required version had only two, the lengths differ and the result is false.
		string[] versionSplit = VersionManager.version.Split('.');
		string[] marketVersionSplit = SVO.requiredAppVersion.Split('.');
		
		// 文字分割は同じ数で返ってくる前提で動く
		if (versionSplit.Length != marketVersionSplit.Length) 
		{
			return false;
		}
		
		// The first part where the current version is reported higher returns false and the first
		// where it is reported lower returns true; equal parts and parts where either side is
		// empty move on to the next, and if no part decides, the result is false.
		for (int index = 0, end = versionSplit.Length; index < end; ++index) 
		{
			if (!versionSplit[index].IsNullOrNullStringOrEmpty() && !marketVersionSplit[index].IsNullOrNullStringOrEmpty()) 
			{
				// メジャーバージョン
				if (SVO.IsMoreThanVersion(versionSplit[index], marketVersionSplit[index])) 
				{
					return false;
				}
				
				if (SVO.IsLessThanVersion(versionSplit[index], marketVersionSplit[index])) 
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns true only when both the file list name from game start and the one just received are
	/// set, the call is not a quest start or result, the scene is neither game start nor battle,
	/// and the two names differ.
	/// </summary>
	private bool IsNeedUpdateAsset()
	{
		// ダウンロード中
		if(SVO.prevFileListName.IsNullOrNullStringOrEmpty())
		{
			//ゲームスタートしたファイルリスト名が空だったら、呼ばない
			return false;
		}
		if(SVO.fileListName.IsNullOrNullStringOrEmpty())
		{
			//受信したファイルリスト名が空だったら、呼ばない
			return false;
		}
		if(m_apiName == "QuestResult")
		{
			return false;
		}
		if(m_apiName == "QuestStart")
		{
			return false;
		}

		
		if(SA.m_SQManager.IsSameScene(SQManager.SQ.GAME_START))
		{
			return false;
		}
		if(SA.m_SQManager.IsSameScene(SQManager.SQ.BATTLE))
		{
			return false;
		}


		// A zero CompareTo result means the names are equal, so the assets in use still match the
		// server and no update is needed.
		if(SVO.fileListName.CompareTo(SVO.prevFileListName) == 0)
		{
			return false;
		}
		
		return true;
	}
}
