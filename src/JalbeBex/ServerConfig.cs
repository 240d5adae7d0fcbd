/*
 * Holds the client's constant configuration and the singleton that resolves the API server and the
 * in-app products at runtime. DorneRix maps server define names to API and CDN base URLs and
 * stores strings, identifiers and error-code tables. GetCDNUrl and TorvoLia.SetServerDefine both
 * index serverList by the define name that AllaLin returns. TorvoLia.Me() builds the singleton on
 * first use, gives it an empty device ServerConfig, loads the product list from Resources and
 * sends the product ids to the SDK query. ServerConfig and EditorConfig are the shapes LitJson
 * fills from the editor JSON file.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace JalbeBex
{
	public class DorneRix
	{
		// URL 相关
		public static string URL_ASSET_BASE_OSS = "https://assets-oss.example";
		public static string URL_ASSET_BASE_GCS = "https://assets-gcs.example";

		// 服务器列表
		public static Dictionary<string, SvrConfig> serverList = new Dictionary<string, SvrConfig>{
			{ "Public1", new SvrConfig{
					api = "http://public1-api.example",
					cdn = URL_ASSET_BASE_OSS
				}
			},
			{ "Elvalor", new SvrConfig{
					api = "http://api-b.example",
					cdn = URL_ASSET_BASE_GCS
			}},
			{ "Sdw", new SvrConfig{
					api = "http://api-c.example",
					cdn = URL_ASSET_BASE_GCS
			}},

			{ "TW_Release", new SvrConfig{
				api = "http://release-test-api.example",
				cdn = URL_ASSET_BASE_GCS
			}},

			{ "Selnevo_asia", new SvrConfig{
					api = "https://api-d.example",
					cdn = URL_ASSET_BASE_OSS
			}},
			{ "Public2", new SvrConfig{
					api = "https://public2-api.example",
					cdn = URL_ASSET_BASE_GCS
			}},
			{ "Public3", new SvrConfig{
					api = "http://public3-api.example",
					cdn = URL_ASSET_BASE_GCS
			}},
			{ "TW", new SvrConfig{
					api = "http://prod-api.example",
					cdn = URL_ASSET_BASE_GCS
			}},
		};



		// API 加解密相关
		public static string AES_KEY = "YOUR_AES_KEY";
		public static string AES_PASSCODE = "YOUR_AES_PASSCODE";

		public static string GetCDNUrl(bool endsWithSlash = false){
			// Looks up serverList by the define's enum name; for TW this picks the GCS asset base,
			// and a name with no entry throws KeyNotFoundException.
			SvrConfig server = DorneRix.serverList[AllaLin.GetOverseasServerDefine().ToString()];
			string cdn = server.cdn;

			// The slash is added only on request, and the stored bases carry no trailing slash of
			// their own.
			if (endsWithSlash){
				cdn += "/";
			}

			// Logged once under the fixed key "GetCDNUrl", so later calls are not logged even if
			// the result changes.
			AllaLin.LF1("GetCDNUrl", "当前CDN地址为: {0}", cdn);

			return cdn;
		}


		// 编辑器配置
		public static string EDITOR_CONFIG_PATH = "Assets/XD/Config/editor.json";
		/// <summary>
		/// When this local file exists, TorvoLia.InitEditor reads it instead of EDITOR_CONFIG_PATH.
		/// </summary>
		public static string EDITOR_CONFIG_LOCAL_PATH = "Assets/XD/Config/editor_local.json";


		// 常量
		public static string PREFS_USER_ID = "XD_USER_ID";

		public static string DEFINE_SELNEVO_ASIA = "KENDAMA_DEBUG";

		public static string DEFINE_XD_OVERSEAS = "XD_OVERSEAS";
		public static string DEFINE_TEST_SDK_IN_EDITOR = "TEST_SDK";
		public static string DEFINE_TEST_IPHONE_X = "IPHONEX_DEBUG";
		public static string DEFINE_NO_GPGS = "NO_GPGS";

		public static string DEFINE_TW = "XD_TW";
		public static string DEFINE_CN = "XD_CN";

		public const string MENU_ITEM_PATH_TOGGLE_SDK_TEST = "JalbeBex/开发/Editor下测试SDK";

		// 链接
		public static string URL_NOTICE = "http://www.game-site.example/event/";
		public static string URL_NEWS = "http://www.game-site.example/event/";
		public static string URL_CUSTOMER_SERVICE = "http://www.game-site.example/archives/20.html";
		public static string URL_TERMS_OF_SERVICE = "http://www.game-site.example/archives/20.html";
		public static string URL_TOKUSHO_URL = "http://www.game-site.example/archives/20.html";
		public static string URL_KAKUSYU_HYOUKI = "https://www.studio.example";
		public static string URL_HELP = "http://www.game-site.example/help";
		public static string URL_INQUIRY = "http://www.game-site.example/archives/20.html";

		public static string PACKAGE_UNITY_PLAYER = "com.unity3d.player.UnityPlayer";
		public static string PACKAGE_ANDROID_SDK = "com.xd.thz.OverseasActivity";

		// 包名
		public static string BUNDLE_IDENTIFIER_TW = "tw.melvofen.ios.thbjz";
		public static string PACKAGE_NAME_TW = "tw.melvofen.and.thbjz";

		public static string BUNDLE_IDENTIFIER_CN = "com.xd.tenka.ios";
		public static string PACKAGE_NAME_CN = "com.xd.tenka.and";

		// 内购
		public static string PATH_IAP_INFO = "iap";
		/// <summary>
		/// Not readonly: SetServerDefine overwrites this with PAYMENT_SVR_ID_REVIEW in review mode.
		/// </summary>
		public static string PAYMENT_SVR_ID = "8860001";
		public static string PAYMENT_SVR_ID_REVIEW = "8860003";

		// 假数据
		public static string PATH_DUMMY_SIGN_IN = "Assets/XD/DummyData/melvofen_sign_in.json";
		public static string PATH_DUMMY_PAY_WITH_PRODUCT_ID = "Assets/XD/DummyData/melvofen_pay_with_product_id.json";

		// 编译 Bundle
		public static int BUILD_CODE = 13;
		/// <summary>
		/// Both build accessors read BUILD_CODE, so changing that one field updates the int and
		/// string forms together.
		/// </summary>
		public static int GetBuildInt(){
			return BUILD_CODE;
		}

		public static string GetBuildStr()
		{
			return BUILD_CODE.ToString();
		}


		public static readonly string SERVER_ID = "1";
		public static readonly string NICKNAME_NOT_LOGIN = "未登入";
		/// <summary>
		/// AllaLin.AddLangToUrl appends this as the lang query value.
		/// </summary>
		public static readonly string LANG_SETTINGS = "ZH_TW";

		public static string PRODUCT_NAME = "天華百劍 -斬-";
		public static string PATH_KEYSTORE_FILE = "Assets/XD/Build/overseas.keystore";
		public static string ALIAS_NAME = "thz";
		public static string PWD_KEYSTORE = "YOUR_KEYSTORE_PASSWORD";
		public static string PWD_ALIAS = "YOUR_KEYSTORE_PASSWORD";
		public static string FB_APPID = "YOUR_FB_APP_ID";
		public static string FB_DISPLAY_NAME = "天華百劍-斬";
		public static string FB_URL_SCHEME = "fbYOUR_FB_APP_ID";
		public static string DEV_REGION = "Taiwan";


		// [台] 天華百劍
		// 系统弹窗
		public static string STR_SDK_FAILED = "SDK出現錯誤";
		public static string STR_PHOTO_PERMISSION = "允許授權后遊戲體驗會更豐富";


		// 消息弹窗
		// 下载
		public static string STR_DOWNLOAD_RESOURCE = "檢測到資源數據需要下載\n全量下載 {0}\n邊玩邊下{1}\n";
		public static string STR_BTN_DOWNLOAD_WHILE_PLAYING = "邊玩邊下";
		public static string STR_BTN_DOWNLOAD_ALL = "全量下載";


		// ERROR CODE
		public const string ERROR_CODE_LOGIN_SOMEWHERE_ELSE = "errors.session.changed";
		public const string ERROR_CODE_USER_CANCEL_PAYMENT = "errors.payment.cancel";
		public const string ERROR_CODE_USERNAME_DUPLICATED = "errors.member.duplicate_name";
		public const string ERROR_CODE_USERNAME_NG_WORD_INCLUDED = "errors.member.illegal_name";

		// 错误文案
		public static string STR_ERROR_LOGIN_SOMEWHERE_ELSE = "您的賬號在別的設備登陸\n請注意賬號安全並重新登陸";
		public static string STR_ERROR_USER_CANCEL_PAYMENT = "您已取消支付";
		public static string STR_ERROR_USERNAME_DUPLICATED = "已存在同名玩家，請使用其它名字";
		/// <summary>
		/// Maps an error code to its app error text record; only the session-changed code has an
		/// entry, and its text is STR_ERROR_LOGIN_SOMEWHERE_ELSE.
		/// </summary>
		public static Dictionary<string, app_error_text_mast_VO> DIC_INTERNAL_APP_ERROR_TEXT = new Dictionary<string, app_error_text_mast_VO>(){
			{ ERROR_CODE_LOGIN_SOMEWHERE_ELSE, new app_error_text_mast_VO(){
				id = "[id]",
				category = "[category]",
				discrimination_code = "discrimination_code",
				text_ja = STR_ERROR_LOGIN_SOMEWHERE_ELSE
			} },
		};
		/// <summary>
		/// Maps the payment-cancel error code directly to its display string.
		/// </summary>
		public static Dictionary<string, string> DIC_TEXT_MAST = new Dictionary<string, string>(){
			{ ERROR_CODE_USER_CANCEL_PAYMENT, STR_ERROR_USER_CANCEL_PAYMENT },
		};

		// UI
		public static string STR_LOADING = "    裝載中...";
		public static string STR_CHECK_PURCHASE_LATOR = "支付到賬需要一些時間 請稍後再試";
		public static string STR_SWITCH_ACCOUNT = "切換賬號";
		public static string STR_USER_CENTER = "帳號管理";
		public static string STR_LOGOUT = "帳號登出";
		public static string STR_LOADING_DATA = "裝載數據中";
		public static string STR_HAVEEQUIP_TEXT = "所持刀裝數";


		// UI
		public static string JP_KEY_LOADING = "読み込み中...";



		// 最大重试次数
		public static int MAX_RETRIED = 3;
	}

	/// <summary>
	/// Settings for one server entry in the editor JSON; the field names must match the JSON keys
	/// that LitJson maps into them.
	/// </summary>
	public class ServerConfig
	{
		public string url;
		public bool useSakashyo;
	}
	/// <summary>
	/// serverName selects which entry of servers InitEditor uses.
	/// </summary>
	public class EditorConfig
	{
		public string serverName;
		public Dictionary<string, ServerConfig> servers;
	}

	/// <summary>
	/// Lazily created singleton. config is filled only by InitEditor, while server is set by either
	/// InitDevice or InitEditor.
	/// </summary>
	public class TorvoLia
	{
		private EditorConfig config;
		private ServerConfig server;

		private static TorvoLia me = null;
		private Dictionary<string, object> IAPDict = new Dictionary<string, object>();

		public static TorvoLia Me(){
			// The first call constructs the instance, sets the empty device server and then loads
			// products; later calls return the same instance without repeating either step.
			if (TorvoLia.me == null) {
				TorvoLia.me = new TorvoLia();
				TorvoLia.me.InitDevice();
				TorvoLia.me.InitInAppPurchase();
			}
			return TorvoLia.me;
		}

		private void InitEditor()
		{
			string editorConfigPath = DorneRix.EDITOR_CONFIG_PATH;
			// When editor_local.json exists, it is read instead of editor.json.
			if (System.IO.File.Exists(DorneRix.EDITOR_CONFIG_LOCAL_PATH)) {
				editorConfigPath = DorneRix.EDITOR_CONFIG_LOCAL_PATH;
				AllaLin.LF("读取开发者个人的配置: {0}", editorConfigPath);
			}

			System.IO.StreamReader sr = System.IO.File.OpenText(editorConfigPath);
			config = JsonMapper.ToObject<EditorConfig>(sr.ReadToEnd());
			// Throws KeyNotFoundException if serverName matches no entry in servers.
			server = config.servers[config.serverName];
			sr.Close();
		}

		private void InitDevice()
		{
			// Device builds start with an empty URL and Sakasyo turned off; SetServerDefine
			// supplies the real API address through its ref parameter.
			server = new ServerConfig();
			server.url = string.Empty;
			server.useSakashyo = false;
		}

		public void SetServerDefine(ref string url)
		{
			// The API base comes from serverList under the define name, which for TW is the prod
			// API entry.
			SvrConfig server = DorneRix.serverList[AllaLin.GetOverseasServerDefine().ToString()];
			url = server.api;

			// In review mode the URL becomes the review subdomain and the payment server ID
			// switches to the review ID.
			if (SVO.common_defines.apple_flag) {
				url = SVO.common_defines.review_server_subdomain;
				DorneRix.PAYMENT_SVR_ID = DorneRix.PAYMENT_SVR_ID_REVIEW;
				AllaLin.LF1("发现审核模式", "review_server_subdomain = {0}", SVO.common_defines.review_server_subdomain);
			}

			AllaLin.LF1("SetServerDefine", "处理后服务器地址为: {0}", url);
		}

		/// <summary>
		/// Only the Selnevo_asia define enables Sakasyo; with the define fixed to TW this returns
		/// false.
		/// </summary>
		public bool UseSakasyo(){
			if (AllaLin.GetOverseasServerDefine() == OverseasServerDefineType.Selnevo_asia) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the instance's own dictionary, so callers that modify it also modify the stored
		/// products.
		/// </summary>
		public Dictionary<string, object> GetInAppProducts()
		{
			return IAPDict;
		}

		private void InitInAppPurchase()
		{
			// Loads the "iap" TextAsset from Resources and parses it into IapConfig; a missing
			// asset leaves ta null and makes the next line throw.
			TextAsset ta = Resources.Load<TextAsset>(DorneRix.PATH_IAP_INFO);
			IapConfig iapCfg = JsonMapper.ToObject<IapConfig>(ta.text);
			// Dictionary.Add throws on a duplicate key, so this must run only once per instance,
			// which Me() ensures.
			IAPDict.Add("products", iapCfg.products);
			IAPDict.Add("player_birthday", iapCfg.player_birthday);

			List<string> productList = new List<string>();
			// Each product entry is cast to a dictionary and its product_id collected. The ids are
			// joined with ";", so ["a","b"] becomes "a;b" for the SDK query.
			foreach (Dictionary<string, object> product in iapCfg.products) {
				productList.Add(DictionaryUtil.GetString(product, "product_id"));
			}

			MelvofenSdk.Me.CsQueryWithProducts(string.Join(";", productList.ToArray()));
		}
	}
}
