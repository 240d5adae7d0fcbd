/*
 * Builds the title-screen settings from a server response dictionary: flags, opening movie, review
 * and store strings, and campaign shop banner data. Building from a dictionary also rewrites the
 * shared SVO.codeSignatures list and derives apple_flag from SVO.latestAppVersion, so that value
 * has to be set before this constructor runs. Title events are parsed into TitleEventVO items only
 * after their list has been created. The parameterless constructor gives an empty event list with
 * both flags false and leaves the strings null.
 */
using System.Collections.Generic;

/// <summary>
/// Title画面への通信制御データ
/// </summary>
public class CommonVO {
	public CommonVO() {
		is_force_delete_assetbundles = false;
		apple_flag = false;
		title_event_list = new List<TitleEventVO>();
	}

	/// <summary>
	/// Each field is read by key through DictionaryUtil. Order matters only at the end, where
	/// title_event_list must exist before DeserializeTitleEventList appends to it.
	/// </summary>
	public CommonVO(Dictionary<string, System.Object> dict ) {
		is_obt_progress = DictionaryUtil.GetBool(dict,"is_obt_progress");
		is_show_opening_movie = DictionaryUtil.GetBool(dict,"is_show_opening_movie");
		is_force_delete_assetbundles = DictionaryUtil.GetBool(dict,"is_force_delete_assetbundles");
		is_show_review = DictionaryUtil.GetBool(dict,"is_show_review");
		opening_movie_file_name = DictionaryUtil.GetString(dict,"opening_movie_file_name");
		review_server_subdomain = DictionaryUtil.GetString(dict,"review_server_subdomain");
		store_url = DictionaryUtil.GetString(dict,"store_url");
		campaign_shop_web_skey = DictionaryUtil.GetString(dict,"campaign_shop_web_skey");
		campaign_shop_banner_url = DictionaryUtil.GetString(dict,"campaign_shop_banner_url");
		campaign_shop_banner_fileName = DictionaryUtil.GetString(dict,"campaign_shop_banner_fileName");
		campaign_shop_item_icon = DictionaryUtil.GetString(dict,"campaign_shop_item_icon");

		// The static signature list is cleared first, so each parsed response replaces the
		// previous codes rather than adding to them. Every entry's "code" string is then appended
		// in server order.
		SVO.codeSignatures.Clear();
		List<Dictionary<string, System.Object>> l_signatures = DictionaryUtil.GetListDictionary(dict,"signature");

		for ( int i = 0 ; i < l_signatures.Count ; i++ )
		{
			string code = DictionaryUtil.GetString( l_signatures[i], "code" );
			
			SVO.codeSignatures.Add( code );
		}

		apple_flag = false;
		apple_flag = IsReviewServerMode();

		title_event_list = new List<TitleEventVO>();
		DeserializeTitleEventList(DictionaryUtil.GetListDictionary(dict, "title_events"));
	}

	/// <summary>
	/// OBTユーザー向けの処理を行うフラグ
	/// </summary>
	public bool is_obt_progress { private set; get; }
	/// <summary>
	/// ゲーム開始時にオープニングムービーを表示するフラグ
	/// </summary>
	public bool is_show_opening_movie { private set; get; }

	/// <summary>
	/// AssetBundleのキャッシュを情報を強制的に削除して再DLさせるフラグ
	/// </summary>
	public bool is_force_delete_assetbundles { private set; get; }
	
	/// <summary>
	/// Title画面でストアへのレビューを表示するフラグ
	/// </summary>
	public bool is_show_review { private set;get; }

	/// <summary>
	/// APIリクエスト先のドメイン文字列
	/// </summary>
	public string review_server_subdomain { private set; get; }

	public string store_url{ private set; get; }
	
	/// <summary>
	/// Apple Store Reviewer用APIリクエストパスを使用するフラグ
	/// </summary>
	public bool apple_flag { set; get; }

	public string opening_movie_file_name { private set; get; }

	public List<TitleEventVO> title_event_list { get; private set; }

	public HomeNewsVO news { get; private set; }
	

	public string campaign_shop_web_skey { get; private set; }
	public string campaign_shop_banner_url { get; private set; }
	public string campaign_shop_banner_fileName { get; private set; }
	public string campaign_shop_item_icon { get; private set; }

	
	/// <summary>
	/// Appends one TitleEventVO per entry, with chara_id read as a string and start and end times
	/// read as longs. It does not clear the list first, so a second call on the same instance would
	/// add the events again.
	/// </summary>
	private void DeserializeTitleEventList(List<Dictionary<string, object>> l_titleEventList)
	{
		for (int i = 0; i < l_titleEventList.Count; ++i )
		{
			TitleEventVO titleEventVO = new TitleEventVO();
			titleEventVO.chara_id = DictionaryUtil.GetString(l_titleEventList[i], "chara_id");
			titleEventVO.start_time = DictionaryUtil.GetLong(l_titleEventList[i], "start_time");
			titleEventVO.end_time = DictionaryUtil.GetLong(l_titleEventList[i], "end_time");
			title_event_list.Add(titleEventVO);
		}
	}




	/// <summary>
	/// Splits the fixed string "1.11.10" and SVO.latestAppVersion on dots and compares them part by
	/// part. An empty latest version, an exact match, or a different part count (for example "1.11"
	/// against three parts) gives false. Empty parts are skipped. The first part where
	/// SVO.IsMoreThanVersion(fixed, latest) holds returns true, and the first where
	/// SVO.IsLessThanVersion holds returns false. If all parts are equal, the method falls through
	/// to false.
	/// </summary>
	private bool IsReviewServerMode()
	{
		if ( SVO.latestAppVersion.IsNullOrNullStringOrEmpty() == true )
		{
			return false;
		}

		if ( SVO.latestAppVersion == "1.11.10" )
		{
			return false;
		}

		string[] commonSvArray = "1.11.10".Split(new char[]{ '.' });
		string[] latestAppSvArray = SVO.latestAppVersion.Split(new char[]{ '.' });

		if ( commonSvArray.Length != latestAppSvArray.Length )
		{
			return false;
		}

		// レビューサーバー判定
		// 区切り文字毎の数字を比較
		for ( int i = 0 ; i < commonSvArray.Length ; i++ )
		{
			string svCommonString = commonSvArray[i];
			string svLatestString = latestAppSvArray[i];

			if ( svCommonString.IsNullOrNullStringOrEmpty() == true ||
			     svLatestString.IsNullOrNullStringOrEmpty() == true )
			{
				continue;
			}

			if ( SVO.IsMoreThanVersion( svCommonString, svLatestString ) == true )
			{
				return true;
			}
			else if ( SVO.IsLessThanVersion( svCommonString, svLatestString ) == true )
			{
				return false;
			}
		}
		return false;
	}
}
