using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The login bonus screen after signing in: DailyLogin on the server stand-in sends the sheet and today's reward, and the
/// screen shows the day's reward.
/// </summary>
public class LoginBonusTests : IDisposable
{
	readonly GameServer.StandInServer m_Server;
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "bootcommon-cdn-" + Guid.NewGuid().ToString("N"));

	public LoginBonusTests()
	{
		Directory.CreateDirectory(m_Dir);
		File.WriteAllText(Path.Combine(m_Dir, "seed.json"), "{\"login_bonus_sheet\":{\"sheet_id\":\"s1\"," +
			"\"day1\":[{\"reward_type\":\"copper_coin\",\"copper_coin\":2500}],\"day2\":[{\"reward_type\":\"silver_coin\",\"silver_coin\":3}]," +
			string.Join(",", System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(3, 5), d => "\"day" + d + "\":[{\"reward_type\":\"copper_coin\",\"copper_coin\":1}]")) + "}}");
		m_Server = new GameServer.StandInServer(m_Dir, 0, Path.Combine(m_Dir, "seed.json"));
		m_Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_Server.Url);
	}

	public void Dispose()
	{
		BootHelper.Settle();
		BootHelper.Forget();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		m_Server.Dispose();
		EngineHost.Reset();
	}

	[Fact]
	public void TheDaysRewardFromDailyLoginIsShown()
	{
		BootHelper.SignIn();
		BootHelper.CharaMasters(("login_bonus_mast_VOs", "{\"elements\":[{\"sheet_id\":\"s1\",\"bonus_name\":\"Spring\"," +
			"\"item_info_day1\":\"C:2500\",\"item_info_day2\":\"S:3\",\"item_info_day3\":\"C:1\",\"item_info_day4\":\"C:1\"," +
			"\"item_info_day5\":\"C:1\",\"item_info_day6\":\"C:1\",\"item_info_day7\":\"C:1\"}]}"));
		MemberProxy.mfLoadAsync();
		Assert.True(EngineHost.RunUntil(() => MemberProxy.mfIsLoadFinish() && chara_anime_mast_Proxy.mfIsLoadFinish(), 100));

		// The sheet's seven day icons and the message window's lines are the screen's (the player's blank scene holds them).
		BootHelper.OnScreen = ctrl =>
		{
			if (ctrl is SQ_LoginBonusCtrl) BootHelper.EmoteScene(ctrl, BootHelper.Placeholder<EmoteRenderImageCtrl>(ctrl, "m_EmoteRenderImageCtrl"));
		};
		SVO.user_data.last_login_time = TimeUtil.GetNowUnixTimeStamp() - 24L * 60 * 60 * 1000;
		SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
		SQ_LoginBonusCtrl bonus = null;
		bool shown = BootHelper.RunUntilReal(() => (bonus = UnityEngine.Object.FindObjectOfType<SQ_LoginBonusCtrl>()) != null
			&& bonus.mode == SQ_LoginBonusBase.MODE.MESSAGE_LOOP, 3000);
		Assert.True(shown, (bonus == null ? "none" : bonus.mode.ToString()) + "\n" + string.Join("\n", BootHelper.Log));

		// Day 1 (today, its mark stamped) shows 2500 copper coins; day 2 shows 3 silver coins, not yet taken.
		var ui = BootHelper.Placeholder<LoginBonusUICtrl>(bonus, "m_LoginBonusUICtrl");
		Assert.Equal("Spring", BootHelper.Placeholder<Text>(ui, "m_Title").text);
		Transform day1 = ui.transform.Find("m_ItemBoxIconCtrls0"), day2 = ui.transform.Find("m_ItemBoxIconCtrls1");
		Assert.Equal(new[] { "1", "2500", "True" }, new[] { day1.Find("m_DayText").GetComponent<Text>().text, day1.Find("m_CountText").GetComponent<Text>().text, day1.Find("m_TookMark").gameObject.activeSelf.ToString() });
		Assert.Equal(new[] { "2", "3", "False" }, new[] { day2.Find("m_DayText").GetComponent<Text>().text, day2.Find("m_CountText").GetComponent<Text>().text, day2.Find("m_TookMark").gameObject.activeSelf.ToString() });

		// Taps end the message, then the screen hands on to My Page.
		var screen = BootHelper.Placeholder<ButtonCtrl>(BootHelper.Placeholder<LoginBonusScreenButtonCtrl>(bonus, "m_ScreenButtonCtrl"), "m_ScreenButton");
		Assert.True(EngineHost.RunUntil(() => { screen.OnPointerClick(null); return SA.m_SQManager.GetCurrentSQ() == SQManager.SQ.MY_PAGE; }, 600));
	}
}
