/*
 * Holds one seven-day login bonus sheet as received data: an id, the current day in progress, and
 * one reward list per day. The id and every day list start empty rather than null, so an absent
 * field still reads as empty, while progress stays null when absent.
 */
using System.Collections.Generic;

/// <summary>
/// ログインボーナスの1枚（7日分）のシート。progress は今日の日（"day1"～"day7"）
/// </summary>
public class LoginBonusSheetVO
{
	public string sheet_id { get; set; } = string.Empty;
	public string progress { get; set; }
	public List<loginBonusRewardItemVO> item_info_day1 { get; set; } = new List<loginBonusRewardItemVO>();
	public List<loginBonusRewardItemVO> item_info_day2 { get; set; } = new List<loginBonusRewardItemVO>();
	public List<loginBonusRewardItemVO> item_info_day3 { get; set; } = new List<loginBonusRewardItemVO>();
	public List<loginBonusRewardItemVO> item_info_day4 { get; set; } = new List<loginBonusRewardItemVO>();
	public List<loginBonusRewardItemVO> item_info_day5 { get; set; } = new List<loginBonusRewardItemVO>();
	public List<loginBonusRewardItemVO> item_info_day6 { get; set; } = new List<loginBonusRewardItemVO>();
	public List<loginBonusRewardItemVO> item_info_day7 { get; set; } = new List<loginBonusRewardItemVO>();
}
