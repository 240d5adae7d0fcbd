using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Takeover by passphrase on the title: the title loads the takeover screen on top of itself; the player id and the
/// passphrase issued for it (on the sign-in stand-in) move the account to this device.
/// </summary>
public class TakeoverTests : IDisposable
{
	readonly GameServer.StandInServer m_Server;

	public TakeoverTests()
	{
		m_Server = new GameServer.StandInServer(Path.Combine(Path.GetTempPath(), "bootcommon-cdn-" + Guid.NewGuid().ToString("N")), 0, null);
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
	public void AWrongPassphraseIsClearedAndTheIssuedOneTakesTheAccountOver()
	{
		SQ_GameStartCtrl title = BootHelper.SignIn();
		// The account's passphrase, issued on the sign-in stand-in for its player.
		bool created = false;
		SakashoAPIProxy.CreatePlayer_Call(r => created = true, e => created = true);
		Assert.True(EngineHost.RunUntil(() => created, 100));
		int playerId = 0;
		string passphrase = null;
		SakashoAPIProxy.GetPassphrase(r => { playerId = DictionaryUtil.GetInt(r, "player_id"); passphrase = DictionaryUtil.GetString(r, "passphrase"); }, e => { });
		Assert.True(EngineHost.RunUntil(() => passphrase != null, 100));

		// The title's takeover: the screen loads on top and opens its input dialog.
		bool taken = false;
		typeof(SQ_GameStartCtrl).GetMethod("LoadTakeover", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(title, new object[] { (Action)(() => taken = true) });
		Assert.True(EngineHost.RunUntil(() => SQ_Takeover.Instance != null, 300));
		var dialog = BootHelper.Placeholder<TakeoverInputPassphraseDialog>(SQ_Takeover.Instance, "m_InputPassphraseDialog");
		Assert.True(EngineHost.RunUntil(() => dialog.IsOpen(), 300));
		var id = BootHelper.Placeholder<CustomInputField>(dialog, "m_InputId");
		var pass = BootHelper.Placeholder<CustomInputField>(dialog, "m_InputPassphrase");
		var ok = BootHelper.Placeholder<ButtonCtrl>(dialog, "m_OkButton");

		id.text = playerId.ToString();
		pass.text = "wrong";
		ok.OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => pass.text == string.Empty, 100));
		Assert.False(taken);

		pass.text = passphrase;
		ok.OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => taken, 100));
		Assert.Equal(playerId, SVO.user_id);
	}
}
