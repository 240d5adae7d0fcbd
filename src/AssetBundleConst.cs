/*!
  \file		AssetBundleConst.cs
  \brief	AssetBundle関連定義データ
*/

//-------------------------------------------------------------
//! Includes
//-------------------------------------------------------------
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

//-------------------------------------------------------------

/*!
* AssetBundleの定義データ
*/
public class AssetBundleConst
{
	//-------------------------------------------------------------
	//!	モード一覧
	public enum enUpdateType
	{
		/// <summary>
		/// GetStrAssetUpdateType maps these modes to name tags. _MAX equals 3, the count of real
		/// modes, and has no tag of its own, so passing it yields the NEW tag.
		/// </summary>
		NOW = 0,
		NEW,
		TEMP,
		_MAX
	}

	//-------------------------------------------------------------
	//!	JSON一覧
	public const string _STR_PLATFORM_IOS = "iOS";
	public const string _STR_PLATFORM_AND = "Android";
	public const string _STR_EXT_JSON = ".json";
	public const string _STR_EXT_MANIFEST = ".manifest";
	public const string _STR_EXT_META = ".meta";
	/// <summary>
	/// Bundles carry a .bytes extension, not a bundle-specific one.
	/// </summary>
	public const string _STR_EXT_ASSETBUNDLE = ".bytes";
	public const string _STR_EXT_ZIP = ".zip";
	public const string _STR_EXT_HASH = ".hash";

	//!	Zip情報用のKey
	public const string _STR_ZIP_INFO_FILENAME_KEY = "fileName";
	/// <summary>
	/// Keys read from each zip info entry: file name, hash and size.
	/// </summary>
	public const string _STR_ZIP_INFO_FILEHASH_KEY = "hash";
	public const string _STR_ZIP_INFO_FILESIZE_KEY = "fileSize";

	//!	Zipサイズ上限数バイト
	public const long _ZIP_MAX_CAPACITY = 20971520;	//!<20MB

	//ローカルのZipファイルを統合したファイル名
	public const string _STR_ZIP_INFO_LIST_JSON = "ziplist.json";	//!< zipファイル群
	public const string _STR_ZIP_INFO_ASSET_LIST_JSON = "zipAssetlist.json";	//!< zipファイル群のAssetlist

	//だけどダウンロードしたZipをアプリに変な誤解をさせないように別名にして保存しよう
	public const string _STR_ZIP_RESOURCE_FILE_NAME = "ExternalResources";
	/// <summary>
	/// Built by constant concatenation, so it is exactly "SubExternalResources".
	/// </summary>
	public const string _STR_ZIP_RESOURCE_FILE_NAME_SUB = "Sub" + _STR_ZIP_RESOURCE_FILE_NAME;
	public const string _STR_ZIP_SOUND_FILE_NAME = "ExternalSounds";

	/////////////////////////////////////////////////////////////////////////////
	//<注意!!>
	//!	Assetフォルダ以下のパス
	public const string _STR_ORG_ASSETBUNDLE_PATH = "Assets/ExternalResources/";
	//<注意!!>
	/////////////////////////////////////////////////////////////////////////////

	//ローカルのAssetBundleフォルダのパス
	// 本番用のダウンロードフォルダ
	// mfMakeAssetBundles.csのビルドサブフォルダ名
	// 注意：ビルド時に置き換えキーワード　資料参照
	public const string _STR_ASSETBUNDLE_JSON_DIR = "Archive/jsons";
	/// <summary>
	/// Local bundle folder. The JSON folder above is its "jsons" subfolder.
	/// </summary>
	public const string _STR_ASSETBUNDLE_DIR = "Archive";

	//ServerAssetのパス
	public const string _STR_SERVERASSET_DIR = "Server_Asset";
	/// <summary>
	/// Every server asset subfolder below sits under the Server_Asset root declared above.
	/// </summary>
	public const string _STR_SERVERASSET_GACHA_BANNER_DIR = "Server_Asset/Gacha/Banner";
	public const string _STR_SERVERASSET_GACHA_TOP_DIR = "Server_Asset/Gacha/Top";
	public const string _STR_SERVERASSET_GACHA_DETAIL_DIR = "Server_Asset/Gacha/Detail";
	public const string _STR_SERVERASSET_MISSION_BANNER_DIR = "Server_Asset/Mission/Banner";
	public const string _STR_SERVERASSET_CHAPTER_EVENT_DIR = "Server_Asset/Event/Chapter";
	public const string _STR_SERVERASSET_BG_EVENT_DIR = "Server_Asset/Event/Bg";
	public const string _STR_SERVERASSET_HELP_EVENT_DIR = "Server_Asset/Event/Help";
	public const string _STR_SERVERASSET_BOSS_EVENT_DIR = "Server_Asset/Event/Boss";
	public const string _STR_SERVERASSET_QUEST_BUTTON_DIR = "Server_Asset/Event/QuestButton";
    // サブクエストバナー
    public const string _STR_SERVERASSET_NORMAL_QUEST_PART_BUTTON_DIR = "Server_Asset/Event/NormalQuestPartButton";
	public const string _STR_SERVERASSET_JSON_DIR = "Server_Asset/Json";

	//ローカルのAssetListフォルダのパス
	public const string _STR_ASSETLIST_DIR = "ArcList";

	//ローカルのAssetBundleZipフォルダのパス
	public const string _STR_ASSETBUNDLE_ZIP_DIR = "Zip";

	//StrmingAssets or Assets / Documents/ExternalSounds/
	public const string _STR_SOUNDDATA_DIR = "ExternalSounds";

	//StrmingAssets or Assets / Documents/Movies/
	public const string _STR_MOVIE_DIR = "Movies";

	//S3のAssetBundleのパス
	public const string _STR_S3_ASSETBUNDLE_BASEPATH = "{0}/{1}/Archive/{2}";
	public const string _STR_S3_ASSETLIST_BASEPATH = "{0}/{1}/ArcList/{2}";
	/// <summary>
	/// Filled by GetAssetZipBaseUrl in the order base URL, asset version name, platform. For
	/// example, base B, version v1 and Android give "B/v1/Zip/Android".
	/// </summary>
	public const string _STR_S3_ASSETZIPLIST_PATH = "{0}/{1}/Zip/{2}";

	//さくら鯖のAssetBundleのパス
	public const string _STR_OUTPUT_ASSETBASE_TMP = "ForUploadResources/out/";
	/// <summary>
	/// The out tree has Archive, ArcList and Zip subfolders, the same names as the S3 paths above.
	/// </summary>
	public const string _STR_OUTPUT_ASSETBUNDLE_TMP = "ForUploadResources/out/Archive/";
	public const string _STR_OUTPUT_ASSETLIST_TMP = "ForUploadResources/out/ArcList/";
	public const string _STR_OUTPUT_ASSETBUNDLE_ZIP = "ForUploadResources/out/Zip/";
	public const string _STR_OUTPUT_ASSETBASE_NOW = "ForUploadResources/chk/";
	public const string _STR_OUTPUT_ASSETLIST_NOW = "ForUploadResources/chk/ArcList/";

	//BaseAssetの状態格納ファイル
	public const string _STR_BASEASSETZIPSTATUS = "BaseAssetZipStatus";

	//BaseAssetで使ったZipファイルのリスト
	public const string _STR_BASEASSETZIPLIST_NAME = "BaseAssetZipList.json";

	//BaseAssetのAssetListの名前
	public const string _STR_BASEASSETLIST_NAME = "BaseAssetList";

	/// <summary>
	/// Both separators are '/', so paths and URLs use forward slashes whatever the host OS.
	/// ChangePathSeparator converts to the first one.
	/// </summary>
	public static readonly char _CHAR_PATH_SEPARATOR = '/';
	public static readonly char _CHAR_URL_SEPARATOR = '/';

	//!	各ソースの識別名更新モード
	public const string _STR_ASSETUPDATE_TYPE_NOW = "_NOW_";	//!< 現在のリソースタイプ名
	/// <summary>
	/// GetStrAssetUpdateType returns these tags for NOW, NEW and TEMP.
	/// </summary>
	public const string _STR_ASSETUPDATE_TYPE_NEW = "_NEW_";	//!< 次の更新で転がってくるであろうリソースタイプ名
	public const string _STR_ASSETUPDATE_TYPE_TEMP = "_TEMP_";	//!< ダウンロード中のテンポラリリソース名

	//ムービーファイル
	public const string _STR_MOVIE_FILE_NAME = "tenhyaku_OP_1280x720.usm";

	//!	エラーコード
	public const string _STR_ERROR_CODE_NOT_EXIST_FILE_WWW = "404";

	public const float TIMEOUT_SEC = 30f;

	//!< AssetごとのAssetBundle取得場所
	public static string _URL_S3BASE_PATH {
		// Chooses the root URL by SVO.server_define_type. Asia takes its URL from GetCDNUrl
		// without a trailing slash. The production, dev and QA groups return fixed hosts.
		get {
			// SERVERのタイプ毎に切り替え
			switch (SVO.server_define_type)
			{
				case ServerDefineType.Asia:
					return JalbeBex.DorneRix.GetCDNUrl(endsWithSlash:false);
				// ---------------
				// 本番
				case ServerDefineType.Stage:		//b-prod
				case ServerDefineType.Staging2:		//b-prod2
				case ServerDefineType.Live:			//b-prod3
				// ---------------
					return "https://data.game.example";
				// DEV
				case ServerDefineType.Stage2:
				case ServerDefineType.Stage3:
				case ServerDefineType.Dev3:
				case ServerDefineType.Dev4:
					return "https://dev-data.game.example";
				// QA
				case ServerDefineType.Stage4:
				case ServerDefineType.Stage5:
				case ServerDefineType.Stage6:
				case ServerDefineType.Stage7:
				case ServerDefineType.Stage8:
				case ServerDefineType.Stage9:
				case ServerDefineType.Stage10:
					return "https://qa-data.game.example";
			}
			// Any server type with no case above falls back to the dev host.
			return "https://dev-data.game.example";
		}
	}

	// 文字列からMD5ハッシュ作成(小文字にして返す)
	public static string mfMakeMD5Hash( string sHashBase )
	{
		// MD5 of the UTF-8 bytes. BitConverter gives uppercase hex with hyphens, such as
		// "AB-CD-..." for 16 bytes. That is lowercased and the hyphens are removed, giving a
		// 32-character string such as "abcd...".
		HashAlgorithm _hash_algorithm = MD5.Create();
		byte[] _hash_bs = _hash_algorithm.ComputeHash(Encoding.UTF8.GetBytes( sHashBase ));
		string _hash_string = BitConverter.ToString(_hash_bs).ToLower().Replace( "-" , string.Empty ); 
		
		return _hash_string;
	}

	//更新タイプのStrを取得
	public static string GetStrAssetUpdateType(enUpdateType eUpdateType)
	{
		// NOW and TEMP map to their own tags. NEW and any other value, including _MAX, fall
		// through to the NEW tag.
		if (eUpdateType == enUpdateType.NOW)
			return _STR_ASSETUPDATE_TYPE_NOW;
		else if (eUpdateType == enUpdateType.TEMP)
			return _STR_ASSETUPDATE_TYPE_TEMP;

		return _STR_ASSETUPDATE_TYPE_NEW;
	}

	//Unity側のフォルダの区切りにきりかえ
	public static string ChangePathSeparator(string path)
	{
		// Null is returned unchanged. Where the OS separator is '\\', "a\\b" becomes "a/b". Where
		// it is already '/', the string stays the same.
		if (path != null)
			path = path.Replace(Path.DirectorySeparatorChar, _CHAR_PATH_SEPARATOR);
		return path;
	}

	//S3の先にあるプラットフォーム毎のAssetbundleフォルダへのディレクトリパスを返す
	public static string GetAssetZipBaseUrl()
	{
		//アセットファイルバージョンで分けるようにする
		string _base_path = string.Format (_STR_S3_ASSETZIPLIST_PATH, _URL_S3BASE_PATH, GetServerAssetVersionName (), GetPlatformName ());
		// Because GetPlatformName always gives Android, the result always ends in "/Zip/Android".
		return _base_path;
	}

	//アセットのバージョン名を基準とした取得にしよう
	public static string GetServerAssetVersionName()
	{
		return SVO.fileListName;
	}

	//プラットフォームのディレクトリ取得を取得
	public static string GetPlatformName()
	{
		// Always returns the Android name. The iOS constant is never chosen here.
		string _platform_dir = string.Empty;
		_platform_dir = _STR_PLATFORM_AND;
		return _platform_dir;
	}

	//assetListJsonを読み込んで、リストとして返す
	public static List<Hashtable> GetAssetListHashTable(string json)
	{
		List<Hashtable> _listHash = new List<Hashtable>();
		// Expects a top-level JSON array of objects. If the parse result is not an ArrayList, `as`
		// yields null and the foreach throws. An element that is not a Hashtable throws
		// InvalidCastException.
		ArrayList arr = JSONUtil.Parse(json) as ArrayList;
		foreach (Hashtable table in arr)
		{
			_listHash.Add(table);
		}
		return _listHash;
	}

	/// <summary>
	/// Resources内のビルド毎に変更され理想でアップデートさせないAssetかどうかの判別
	/// </summary>
	/// <returns>The resource asset.</returns>
	/// <param name="path">Path.</param>
	public static bool IsSubList( string path )
	{
		// Case-sensitive prefix test against the folder list. For example, "character/c00120" and
		// "bg/x" match, while "ui/x" does not. The first matching prefix returns true.
		for ( int i = 0; i < ASSET_SUB_LIST.Length; ++i )
		{
			if ( path.StartsWith( ASSET_SUB_LIST[i] ) )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each prefix ends in '/', so "bg/" matches "bg/..." but not "bgm/...".
	/// </summary>
	private static readonly string[]  ASSET_SUB_LIST =
	{
		"bg/",
		"character/",
		"battle_enemy/",
		"battle_field/",
		"battle_effect/"
	};

	/// <summary>
	/// サブリストから除外するアセットリスト
	/// </summary>
	/// <returns><c>true</c>, if list from sub was excepted, <c>false</c> otherwise.</returns>
	/// <param name="path">Path.</param>
	public static bool IsExceptListFromSub( string path )
	{
		// Also a prefix test, and independent of IsSubList, so a path can satisfy both.
		for ( int i = 0; i < EXCEPT_ASSET_LIST_FROM_SUB.Length; ++i )
		{
			if ( path.StartsWith( EXCEPT_ASSET_LIST_FROM_SUB[i] ) )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Entries have no trailing '/', so each one also matches longer names that start with it. For
	/// example, "battle_effect/cutin" already matches "battle_effect/cutinbossappear", and
	/// "battle_effect/effectarea" matches "battle_effect/effectareacircle".
	/// </summary>
	private static readonly string[] EXCEPT_ASSET_LIST_FROM_SUB =
	{
		//背景
		"bg/bg_black",
		"bg/bg010100",
		"bg/bg010102",
		"bg/bg010202",
		"bg/bg010400",
		"bg/bg010401",
		"bg/bg011200",
		"bg/bg020100",
		"bg/bg020101",
		"bg/bg020102",
		"bg/bg100003",

		//神代立ち絵
		"character/c00010",
		"character/c00120",
		"character/c00570",
		"character/c00690",
		"character/c00970",
		"character/c01000",
		"character/c01630",
		"character/c02350",

		//普通のエネミー
		"battle_enemy/o00010",
		"battle_enemy/o00111",
		"battle_enemy/o00310",
		"battle_enemy/o02011",
		"battle_enemy/o07010",
		"battle_enemy/o07120",
		"battle_enemy/o91046",

		//battel_field
		"battle_field/field00200",
		"battle_field/field00201",
		"battle_field/field00600",
		"battle_field/field00601",
		"battle_field/field00602",
		"battle_field/field02000",

		//エフェクト
		"battle_effect/appeargel",
		"battle_effect/ayamikoshicharge",
		"battle_effect/ayamikoshicrash2",
		"battle_effect/blowhit_red",
		"battle_effect/breakcutin1",
		"battle_effect/breakcutin2",
		"battle_effect/buffatkup",
		"battle_effect/charge",
		"battle_effect/continue",
		"battle_effect/criticalhit",
		"battle_effect/cutin",
		"battle_effect/cutinbossappear",
		"battle_effect/dashline",
		"battle_effect/dashsmoke",
		"battle_effect/defenseappear",
		"battle_effect/drop",
		"battle_effect/ef_un_ur_drk_aoe_0005_kogarasu",
		"battle_effect/effectarea",
		"battle_effect/effectareacircle",
		"battle_effect/effectareacircledark",
		"battle_effect/focus_line",
		"battle_effect/fruitbom",
		"battle_effect/grabguide",
		"battle_effect/guardbreak",
		"battle_effect/hizumimeteor",
		"battle_effect/hizumimeteorground",
		"battle_effect/hizumipuncheffect",
		"battle_effect/hizumipunchknockback",
		"battle_effect/hizumipunchshockwave",
		"battle_effect/hizumispeareffect",
		"battle_effect/hizumithunderbullet",
		"battle_effect/hizumithundereffect",
		"battle_effect/magatsuexplode",
		"battle_effect/mr50300570bullet",
		"battle_effect/mr50300570effect",
		"battle_effect/mr50301630bullet",
		"battle_effect/mr50301630effect",
		"battle_effect/roundcall",
		"battle_effect/sandcloud",
		"battle_effect/slashhit_red",
		"battle_effect/smokeparticle1",
		"battle_effect/smokeparticle2",
		"battle_effect/smokeparticle3",
		"battle_effect/spe00010effect",
		"battle_effect/spe00160effect",
		"battle_effect/spe00570bullet",
		"battle_effect/spe00570charge1",
		"battle_effect/spe00570charge2",
		"battle_effect/spe00570explode",
		"battle_effect/spe01630effect",
		"battle_effect/spineguard",
		"battle_effect/spineskilleffect_activate",
		"battle_effect/spineslashhit_red",
		"battle_effect/yinyangbulletar",
	};
};
