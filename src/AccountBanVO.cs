using System;
using System.Collections.Generic;
/// <summary>
/// アカウントへの措置VO
/// </summary>
public class AccountBanVO
{
	/// <summary>
	/// Title and message pass through ToCorrectLine; all other fields are stored as the server sent
	/// them.
	/// </summary>
	public AccountBanVO(Dictionary<string,object> response)
	{
		memid = DictionaryUtil.GetLong(response, "memid");
		status = DictionaryUtil.GetInt(response, "status");
		play_time_restriction_start = DictionaryUtil.GetString(response, "play_time_restriction_start");
		play_time_restriction_end = DictionaryUtil.GetString(response, "play_time_restriction_end");
		play_function_restriction = DictionaryUtil.GetInt(response, "play_function_restriction");
		reason = DictionaryUtil.GetString (response, "reason");
		regdt = DictionaryUtil.GetLong(response, "regdt");
		moddt = DictionaryUtil.GetLong(response, "moddt");
		title = StringExtension.ToCorrectLine(DictionaryUtil.GetString(response, "title"));
		message = StringExtension.ToCorrectLine(DictionaryUtil.GetString(response, "message"));
	}

	private enum STATUS
	{
		/// <summary>
		/// 不正行為者
		/// </summary>
		INJUSTICE	= 1,
		/// <summary>
		/// 時間制限
		/// </summary>
		TIME_RESTRICTION = 2,
		/// <summary>
		/// 機能制限
		/// </summary>
		FUNCTION_RESTRICTION = 3,
		/// <summary>
		/// プレイ不可
		/// </summary>
		PLAY_NOT_POSSIBLE = 4
	}
	
	/// <summary>
	/// メンバーID
	/// </summary>
	public long memid { private set; get; }
	/// <summary>
	/// プレイ制限ステータス
	/// </summary>
	public int status { private set; get; }
	/// <summary>
	/// プレイ制限開始時間
	/// </summary>
	public string play_time_restriction_start { private set; get; }
	/// <summary>
	/// プレイ制限終了時間
	/// </summary>
	public string play_time_restriction_end { private set; get; }
	/// <summary>
	/// プレイ制限機能
	/// </summary>
	public int play_function_restriction { private set; get; }
	/// <summary>
	/// プレイ制限理由
	/// </summary>
	public string reason { private set; get; }
	/// <summary>
	/// 登録日時
	/// </summary>
	public long regdt { private set; get; }
	/// <summary>
	/// 変更日時
	/// </summary>
	public long moddt { private set; get; }
	/// <summary>
	/// タイトル
	/// </summary>
	public string title { private set; get; }
	/// <summary>
	/// 利用者ごとのメッセージ
	/// </summary>
	public string message { private set; get; }

	/// <summary>
	/// プレイ制限ステータスが時間制限かどうか
	/// </summary>
	/// <returns></returns>
	public bool IsTimeRestriction ()
	{
		// The time restriction is never applied while the game-start scene is active.
		if( SA.m_SQManager.IsSameScene(SQManager.SQ.GAME_START) )
		{
			return false;
		}
		if(status != (int)STATUS.TIME_RESTRICTION )
		{
			return false;
		}
		
		// リストの時間を取り出しパース
		TimeSpan startTime, startTimeParse;
		// A start or end time that does not parse lifts the restriction instead of applying it.
		if( !TimeSpan.TryParse( play_time_restriction_start, out startTimeParse ) )
		{
			return false;
		}

		TimeSpan endTime;
		if( !TimeSpan.TryParse( play_time_restriction_end, out endTime ) )
		{
			return false;
		}

		// 現在時刻取得
		DateTime now = TimeUtil.GetNowDateTimeForSv();
		// Compares server time of day at minute precision. Play is blocked outside the
		// start-to-end window: before the start or at or after the end. With start 09:00 and end
		// 22:00, 08:59 and 22:00 are blocked and 21:59 is allowed. A window that wraps past
		// midnight blocks only between the end and the start.
		startTime = new TimeSpan(now.Hour, now.Minute, 0);

		if (startTimeParse > endTime)
		{
			return (startTime < startTimeParse && startTime >= endTime);
		}

		// 開始時間以前か?
		if (startTime < startTimeParse)
		{
			return true;
		}
		// 終了時間より後か?
		if (startTime >= endTime)
		{
			return true;
		}
		
		return false;
	}

	public bool IsCannotPlay()
	{
		return (status == (int)STATUS.PLAY_NOT_POSSIBLE)?true:false;
	}
}
