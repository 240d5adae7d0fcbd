using System.Collections.Generic;

/// <summary>
/// What the daily login gave (MemberProxy's DailyLogin): this and the next login bonus sheet, today's rewards and extra
/// rewards, and the come-back bonus.
/// </summary>
public class LoginBonusVO
{
	public LoginBonusSheetVO loginBonusSheet { get; set; } = new LoginBonusSheetVO();
	public LoginBonusSheetVO nextLoginBonusSheet { get; set; } = new LoginBonusSheetVO();
	public List<loginBonusRewardItemVO> loginBonusReward { get; set; } = new List<loginBonusRewardItemVO>();
	public List<loginBonusRewardItemVO> loginBonusAddReward { get; set; } = new List<loginBonusRewardItemVO>();
	public List<RewardBase> comebackBonusReward { get; set; } = new List<RewardBase>();
}
