/*
 * Parses comma-separated cell text from master data into typed lists, and starts and polls the
 * asynchronous loads of the master-data proxies. mfLoadAll resets a shared denominator, starts the
 * load of each proxy in its list and counts them. mfIsLoadAllFinish is then polled; it walks the
 * same proxies in a fixed order and stores how many at the head of that order have finished, which
 * mfIsLoadAllGetCountNow and mfIsLoadAllGetCountMax expose as a progress pair. mfLoadInternalAll
 * and mfIsLoadInternalAllFinish form the same start-then-poll pair for a separate set of internal
 * proxies, with no counters. All state is static, so only one load-all sequence can be tracked at
 * a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// JSONデータ解析クラス
/// </summary>
public class ExcelMasterUtil
{
	/// <summary>
	/// The only list parser here that tolerates bad input: an item that does not parse is logged
	/// and still added as 0, so "1,x,3" gives 1, 0, 3 and the result keeps one entry per
	/// comma-separated item.
	/// </summary>
	public static List<int> GetListInt( string a_value )
	{
		List<int> retValue = new List<int>();
		
		// Trim applies to the whole string only, but int.TryParse accepts spaces around each item,
		// so "1, 2" parses; an empty string splits into one empty item and yields a single 0.
		string[] rawStrArray = a_value.Trim().Split( new char[]{ ',' } );

		foreach( string item in rawStrArray )
		{
			int iVal=0;
			if( int.TryParse(item,out iVal) == false )
			{
				Debug.Log("パースエラー:"+item);
			}
			retValue.Add( iVal );
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Unlike GetListInt, a bad item throws from Convert instead of being replaced: an empty or
	/// all-space string throws FormatException and a negative item throws OverflowException.
	/// </summary>
	public static List<uint> GetListUInt( string a_value )
	{
		List<uint> retValue = new List<uint>();
		
		string[] rawStrArray = a_value.Trim().Split( new char[]{ ',' } );
		
		foreach( string item in rawStrArray )
		{
			retValue.Add( System.Convert.ToUInt32(item) );
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Throws FormatException on the first item that does not parse as a 64-bit integer, so an
	/// empty cell cannot be read as an empty list.
	/// </summary>
	public static List<long> GetListLong( string a_value )
	{
		List<long> retValue = new List<long>();
		
		string[] rawStrArray = a_value.Trim().Split( new char[]{ ',' } );
		
		foreach( string item in rawStrArray )
		{
			retValue.Add( Convert.ToInt64(item) );
		}
		
		return retValue;
	}
	public static List<ulong> GetListULong( string a_value )
	{
		List<ulong> retValue = new List<ulong>();
		
		string[] rawStrArray = a_value.Trim().Split( new char[]{ ',' } );
		
		foreach( string item in rawStrArray )
		{
			retValue.Add( Convert.ToUInt64(item) );
		}
		
		return retValue;
	}
	
	public static List<float> GetListFloat( string a_value )
	{
		List<float> retValue = new List<float>();
		
		string[] rawStrArray = a_value.Trim().Split( new char[]{ ',' } );
		
		foreach( string item in rawStrArray )
		{
			// Parsed with the invariant culture, so the decimal point is '.' whatever the device
			// locale, which keeps it apart from the ',' used as the item separator.
			retValue.Add( Convert.ToSingle(item, System.Globalization.CultureInfo.InvariantCulture) );
		}
		
		return retValue;
	}
	
	public static List<double> GetListDouble( string a_value )
	{
		List<double> retValue = new List<double>();
		
		string[] rawStrArray = a_value.Trim().Split( new char[]{ ',' } );
		
		foreach( string item in rawStrArray )
		{
			retValue.Add( Convert.ToDouble(item, System.Globalization.CultureInfo.InvariantCulture) );
		}
		
		return retValue;
	}
	
	public static List<DateTime> GetListDateTime( string a_value )
	{
		List<DateTime>	retValue = new List<DateTime>();
		
		string[] rawStrArray = a_value.Trim().Split( new char[]{ ',' } );
		
		foreach( string item in rawStrArray )
		{
			// Convert.ToDateTime reads each item with the current culture, so the accepted date
			// formats depend on the device locale, unlike the invariant-culture float and double
			// parsers.
			retValue.Add( Convert.ToDateTime(item) );
		}
		
		return retValue;
	}
	
	/// <summary>
	/// Collects only text enclosed in double quotes and ignores everything outside them, so commas
	/// inside quotes stay part of the value: "a","b,c" gives a and b,c. There is no escape for a
	/// quote inside a value, "" yields one empty string, and text after an unmatched opening quote
	/// is dropped because a value is added only at its closing quote.
	/// </summary>
	public static List<string> GetListString( string a_value )
	{
		bool 				isQuote 	= false;
		string				checkStr	= string.Empty;
		List<string>		retValue	= new List<string>();
		
		for( int idx = 0; idx < a_value.Length; ++idx )
		{
			// Outside quotes, an opening quote starts a fresh value; any other character,
			// separators and spaces included, is skipped.
			if( isQuote == false && a_value[ idx ] == '"' )
			{
				isQuote = true;
				checkStr = string.Empty;
			}
			else if( isQuote == true )
			{
				if( a_value[ idx ] == '"' )
				{
					isQuote = false;
					retValue.Add( checkStr );
				}
				else
				{
					// Inside quotes every character is kept verbatim, including commas and spaces.
					checkStr += a_value[ idx ];
				}
			}
		}
		
		return retValue;
	}

	/// <summary>
	/// Denominator of the load progress: the number of proxies whose load the last mfLoadAll call
	/// started, and 0 until it first runs.
	/// </summary>
	private static int m_iMasterCountMax = 0;
	/// <summary>
	/// マスターのロードを一斉に行う場合
	/// </summary>
	public static void mfLoadAll()
	{
		// Reset first so that calling mfLoadAll again counts from zero instead of adding to the
		// previous total.
		m_iMasterCountMax=0;

		// Each increment is paired with one mfLoadAsync call, so the counter equals the number of
		// proxies started; a proxy added here must also get a check in mfIsLoadAllFinish,
		// otherwise the finish check returns true without waiting for it.
		m_iMasterCountMax++;
		chara_sort_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		MemberProxy.mfLoadAsync();

		m_iMasterCountMax++;
		ExchangerProxy.mfLoadAsync();

		m_iMasterCountMax++;
		accessory_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		accessory_rebirth_cost_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		attack_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_chapter_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_quest_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_quest_dificality_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_quest_rarity_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_quest_mission_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_quest_mission_reward_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_quest_chara_set_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		request_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		request_type_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		battle_buff_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		buff_cap_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		growth_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chain_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_image_position_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_leader_skill_level_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_soul_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_soul_release_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_soul_sheet_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_special_skill_level_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_story_condition_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_anime_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_gift_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_effect_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_touch_rect_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_trust_level_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_voice_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_zoom_rect_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_attack_rate_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		chara_emote_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		daily_mission_mast_proxy.mfLoadAsync();

		m_iMasterCountMax++;
		achievement_mast_proxy.mfLoadAsync();

		m_iMasterCountMax++;
		color_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		rot_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		effect_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		enemy_ai_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		enemy_group_ai_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		enemy_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		enemy_resist_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		event_control_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		event_special_effect_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		gacha_group_mast_proxy.mfLoadAsync();

		m_iMasterCountMax++;
		gacha_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		gacha_control_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		gacha_step_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		item_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		motion_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		move_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		se_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		user_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		voice_group_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		resident_resource_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		game_const_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		text_mast_Proxy.mfLoadAsync();
		
		m_iMasterCountMax++;
		motion_anim_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		shop_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		tutorial_party_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		tutorial_battle_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		tutorial_outgame_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		compatibility_mast_Proxy.mfLoadAsync();

		m_iMasterCountMax++;
		recommended_force_mast_Proxy.mfLoadAsync();

	}

	/// <summary>
	/// 全マスターのロードが終わったかを返す
	/// </summary>
	private static int m_iMasterCountNow = 0;
	/// <summary>
	/// Scratch counter for a single mfIsLoadAllFinish call; it is copied into m_iMasterCountNow
	/// only when some proxy is still loading.
	/// </summary>
	private static int m_iMasterCountTmp = 0;
	public static bool mfIsLoadAllFinish()
	{
		// Reset on each call because the count is rebuilt from the head of the chain every time.
		m_iMasterCountTmp = 0;
		//リフレクション重いで定数で回す
		while(true)
		{
			//chara_sort_mast : LoadFinished : true
			if( chara_sort_mast_Proxy.mfIsLoadFinish() == false )
				break;
			// The while(true) is a breakable block that runs at most once: each unfinished proxy
			// breaks out to the false path, and the return true at its end leaves before any
			// second pass.
			m_iMasterCountTmp++;

			//Member : LoadFinished : true
			if( MemberProxy.mfIsLoadFinish() == false )
				break;
			// Counts only the unbroken run of finished proxies from the top: if the first three
			// are done and the fourth is not, the count is 3 even when every later proxy has
			// finished, so progress can jump forward once a slow early proxy completes.
			m_iMasterCountTmp++;
			
			//Exchanger : LoadFinished : true
			if( ExchangerProxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//accessory_mast : LoadFinished : true
			if( accessory_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

			//accessory_rebirth_cost_mast : LoadFinished : true
			if( accessory_rebirth_cost_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

			//attack : LoadFinished : true
			if( attack_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//battle_chapter_mast : LoadFinished : true
			if( battle_chapter_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//battle_quest_mast : LoadFinished : true
			if( battle_quest_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

			//battle_quest_dificality_mast : LoadFinished : true
			if( battle_quest_dificality_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

			//battle_quest_rarity_mast : LoadFinished : true
			if( battle_quest_rarity_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

			//battle_quest_mission_mast : LoadFinished : true
			if( battle_quest_mission_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

			//battle_quest_mission_reward_mast : LoadFinished : true
			if( battle_quest_mission_reward_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

		//battle_quest_chara_set_mast : LoadFinished : true
		if( battle_quest_chara_set_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//request_type_mast : LoadFinished : true
		if( request_type_mast_Proxy.mfIsLoadFinish() == false )
			break;
		// request_type_mast is checked before request_mast, the reverse of their start order in
		// mfLoadAll; this can change only the intermediate count, not the final result, since
		// every check must pass.
		m_iMasterCountTmp++;

		//request_mast : LoadFinished : true
		if( request_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;
			
			//battle_buff_mast : LoadFinished : true
			if( battle_buff_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//buff_cap_mast : LoadFinished : true
			if( buff_cap_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//growth_mast : LoadFinished : true
			if( growth_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chain : LoadFinished : true
			if( chain_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_image_position_mast : LoadFinished : true
			if( chara_image_position_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_leader_skill_level_mast : LoadFinished : true
			if( chara_leader_skill_level_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_mast : LoadFinished : true
			if( chara_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_soul_mast : LoadFinished : true
			if( chara_soul_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_soul_release_mast : LoadFinished : true
			if( chara_soul_release_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

		//chara_soul_sheet_mast : LoadFinished : true
		if( chara_soul_sheet_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//chara_special_skill_level_mast : LoadFinished : true
		if( chara_special_skill_level_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//chara_story_condition_mast : LoadFinished : true
		if( chara_story_condition_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;
			
			//chara_anime_mast : LoadFinished : true
			if( chara_anime_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_gift_mast : LoadFinished : true
			if( chara_gift_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_effect_mast : LoadFinished : true
			if( chara_effect_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_touch_rect_mast : LoadFinished : true
			if( chara_touch_rect_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_trust_level_mast : LoadFinished : true
			if( chara_trust_level_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_voice_mast : LoadFinished : true
			if( chara_voice_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//chara_zoom_rect_mast : LoadFinished : true
			if( chara_zoom_rect_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
		//chara_attack_rate_mast : LoadFinished : true
		if( chara_attack_rate_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//chara_emote_mast : LoadFinished : true
		if( chara_emote_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//daily_mission_mast : LoadFinished : true
		if( daily_mission_mast_proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//achievement_mast : LoadFinished : true
		if( achievement_mast_proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;
		
			//color : LoadFinished : true
			if( color_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//rot : LoadFinished : true
			if( rot_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//effect : LoadFinished : true
			if( effect_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//enemy_ai : LoadFinished : true
			if( enemy_ai_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//enemy_group_ai : LoadFinished : true
			if( enemy_group_ai_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//enemy : LoadFinished : true
			if( enemy_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//enemy_resist : LoadFinished : true
			if( enemy_resist_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//event_control_mast : LoadFinished : true
			if( event_control_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//event_special_effect_mast : LoadFinished : true
			if( event_special_effect_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//gacha_group_mast : LoadFinished : true
			if( gacha_group_mast_proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//gacha_mast : LoadFinished : true
			if( gacha_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//gacha_control_mast : LoadFinished : true
			if( gacha_control_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//gacha_step_mast : LoadFinished : true
			if( gacha_step_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//item_mast : LoadFinished : true
			if( item_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//motion : LoadFinished : true
			if( motion_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//move : LoadFinished : true
			if( move_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//se : LoadFinished : true
			if( se_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//user_mast : LoadFinished : true
			if( user_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//voice_group : LoadFinished : true
			if( voice_group_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//resident_resource_mast : LoadFinished : true
			if( resident_resource_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;
			
			//game_const_mast : LoadFinished : true
			if( game_const_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

		//text_mast : LoadFinished : true
		if( text_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;
		
			//motion_anim_mast : LoadFinished : true
			if( motion_anim_mast_Proxy.mfIsLoadFinish() == false )
				break;
			m_iMasterCountTmp++;

		//shop_mast : LoadFinished : true
		if( shop_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//tutorial_party_mast : LoadFinished : true
		if( tutorial_party_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;


		//tutorial_battle_mast : LoadFinished : true
		if( tutorial_battle_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;


		//tutorial_outgame_mast : LoadFinished : true
		if( tutorial_outgame_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;


		//compatibility_mast : LoadFinished : true
		if( compatibility_mast_Proxy.mfIsLoadFinish() == false )
			break;
		m_iMasterCountTmp++;

		//recommended_force_mast : LoadFinished : true
		if( recommended_force_mast_Proxy.mfIsLoadFinish() == false )
			break;
		// Reached only after every check above has passed.
		m_iMasterCountTmp++;

			//最終判定
			m_iMasterCountNow = m_iMasterCountMax;
			// The assignment above sets the numerator to the denominator rather than to the number
			// of checks passed, so progress reads complete exactly when true is returned.
			return true;
		}

		// Reached through any break; records how many proxies at the head of the chain have
		// finished.
		m_iMasterCountNow = m_iMasterCountTmp;
		return false;
	}
	
	/// <summary>
	/// 現在ロードの分母となるマスター件数を返す
	/// </summary>
	/// <returns>マスター件数</returns>
	public static int mfIsLoadAllGetCountMax()
	{
		// 0 until mfLoadAll runs, so a caller turning the count pair into a ratio must guard
		// against dividing by zero.
		return m_iMasterCountMax;
	}
	
	/// <summary>
	/// 現在ロードの分子となるロード済みのマスター件数を返す
	/// </summary>
	public static int mfIsLoadAllGetCountNow()
	{
		// Updated only by mfIsLoadAllFinish and not reset by mfLoadAll, so after a new mfLoadAll
		// it keeps the previous value until the next poll.
		return m_iMasterCountNow;
	}
	
	/// <summary>
	/// 内部マスターのロードを一斉に行う場合
	/// </summary>
	public static void mfLoadInternalAll()
	{
		//汎用で使用するアプリケーションの表示用テキスト取得
		internal_loading_tips_Proxy.mfLoadAsync();
		

		//キャラクター情報
		internal_chara_info_load_Proxy.mfLoadAsync();

		//汎用で使用するエラーテキスト取得
		internal_app_error_text_Proxy.mfLoadAsync();
		internal_sakasho_error_text_Proxy.mfLoadAsync();
		
		internal_text_mast_Proxy.mfLoadAsync();
	}
	
	/// <summary>
	/// 内部全マスターのロードが終わったかを返す
	/// </summary>
	public static bool mfIsLoadInternalAllFinish()
	{
		//汎用で使用するアプリケーションの表示用テキスト取得
		if( internal_loading_tips_Proxy.mfIsLoadFinish() == false )
			return false;
		
		//キャラクター情報
		if( internal_chara_info_load_Proxy.mfIsLoadFinish() == false )
			return false;

		//汎用で使用するエラーテキスト取得
		if( internal_app_error_text_Proxy.mfIsLoadFinish() == false )
			return false;
		// Returns at the first unfinished internal proxy; unlike mfIsLoadAllFinish it keeps no
		// progress count.
		if( internal_sakasho_error_text_Proxy.mfIsLoadFinish() == false )
			return false;
		
		if( internal_text_mast_Proxy.mfIsLoadFinish() == false )
			return false;
		
		// True only after all five internal proxies report finished.
		return true;
	}

	public static void mfLoadQuickAll_forEditor()
	{
	}
}
