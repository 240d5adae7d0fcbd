using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// SQManager's screen changes, on the residents of the boot (the screens after the logo load without controllers).
/// </summary>
public class SQManagerTests : System.IDisposable
{
	public void Dispose()
	{
		BootHelper.Settle();
		EngineHost.Reset();
	}

	[Fact]
	public void MyPageIsRedirectedToTheLoginBonusWhenDueAndBackGoesToTheScreenBefore()
	{
		BootHelper.Boot(false);
		SA.m_SQManager.LoadAsync(SQManager.SQ.SETTING);
		BootHelper.Reach("SQ_Setting");
		Assert.Equal(SQManager.SQ.SETTING, SA.m_SQManager.GetCurrentSQ());

		// Logged in today (the day's login as the login bonus screen keeps it): My Page opens.
		PlayerPrefs.SetString("DailyLogin", TimeUtil.UnixTimeToDateTime(SVO.server_time).ToBinary().ToString());
		SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
		BootHelper.Reach("SQ_MyPage");
		SA.m_SQManager.LoadPreAsync();
		BootHelper.Reach("SQ_Setting");

		// Last login yesterday: the login bonus opens instead; back from it goes to My Page, with no second redirect.
		PlayerPrefs.SetString("DailyLogin", TimeUtil.UnixTimeToDateTime(SVO.server_time).AddDays(-1).ToBinary().ToString());
		SA.m_SQManager.LoadAsync(SQManager.SQ.MY_PAGE);
		BootHelper.Reach("SQ_LoginBonus");
		Assert.Equal(SQManager.SQ.LOGIN_BONUS, SA.m_SQManager.GetCurrentSQ());
		SA.m_SQManager.LoadPreAsync();
		BootHelper.Reach("SQ_MyPage");
		Assert.Equal(SQManager.SQ.MY_PAGE, SA.m_SQManager.GetCurrentSQ());
	}

	[Fact]
	public void ReturnTitleAndLoadForceOpenTheCoverThenLoad()
	{
		BootHelper.Boot(false);
		SA.m_SQManager.LoadAsync(SQManager.SQ.SETTING);
		BootHelper.Reach("SQ_Setting");

		SA.m_SQManager.LoadForce(SQManager.SQ.EMPTY);
		BootHelper.Reach("Empty");
		Assert.True(EngineHost.RunUntil(() => SA.m_ChangeViewLoadingCtrl.IsOpen(), 100));

		SA.m_SQManager.ReturnTitle();
		BootHelper.Reach("SQ_GameStart");
		Assert.Equal(SQManager.SQ.GAME_START, SA.m_SQManager.GetCurrentSQ());
	}
}
