using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The title (SQ_GameStartCtrl) from the start, signing in through the game server stand-in.
/// </summary>
public class TitleTests : IDisposable
{
	readonly GameServer.StandInServer m_Server;

	public TitleTests()
	{
		m_Server = new GameServer.StandInServer(Path.Combine(Path.GetTempPath(), "bootcommon-cdn-" + Guid.NewGuid().ToString("N")), 0, null);
		m_Server.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_Server.Url);
	}

	public void Dispose()
	{
		BootHelper.Settle();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		m_Server.Dispose();
		EngineHost.Reset();
	}

	[Fact]
	public void SignInThroughTheServerThenATapStartsTheGame()
	{
		// Sign-in (a new account on the server), user data, then the title waits for a tap.
		SQ_GameStartCtrl title = BootHelper.SignIn();
		Assert.Equal(1L, SVO.user_data.user_id);

		var screen = title.transform.Find("m_GameStartButtonCtrl/m_ScreenButton").GetComponent<ButtonCtrl>();
		screen.OnPointerClick(null);
		Assert.True(BootHelper.RunUntilReal(() => SA.m_SQManager.IsSameScene(new[] { SQManager.SQ.DATA_LOAD, SQManager.SQ.NEW_PLAYER }), 3000));
	}
}
