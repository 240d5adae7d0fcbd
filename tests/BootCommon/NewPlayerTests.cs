using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The new player screen after signing in at the title: the name is set on the game server stand-in, then the tutorial's
/// story goes on.
/// </summary>
public class NewPlayerTests : IDisposable
{
	readonly GameServer.StandInServer m_Server;

	public NewPlayerTests()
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

	static string Mode(SQ_NewPlayerCtrl ctrl)
	{
		return ctrl.m_Mode.ToString();
	}

	[Fact]
	public void AnEmptyNameIsRefusedThenTheNameIsSetAndTheStoryGoesOn()
	{
		BootHelper.SignIn();

		// An empty text table (the data load reads it): texts show their keys.
		string master = Path.Combine(EngineHost.Root, "Assets", "Resources", "master");
		Directory.CreateDirectory(master);
		File.WriteAllText(Path.Combine(master, "text_mast_VOs.json"), "{\"elements\":[]}");
		text_mast_Proxy.mfLoadAsync();
		Assert.True(EngineHost.RunUntil(text_mast_Proxy.mfIsLoadFinish, 100));

		// Resumes at name entry (progress 3).
		SVO.user_data.tutorial_progress[8001] = 3;
		SA.m_SQManager.LoadAsync(SQManager.SQ.NEW_PLAYER);
		SQ_NewPlayerCtrl newPlayer = null;
		Assert.True(EngineHost.RunUntil(() => (newPlayer = UnityEngine.Object.FindObjectOfType<SQ_NewPlayerCtrl>()) != null
			&& Mode(newPlayer) == "INPUT_USER_NAME_LOOP", 600));
		var dialog = BootHelper.Placeholder<InputUserNameDialogCtrl>(newPlayer, "m_InputUserNameDialogCtrl");
		var decide = BootHelper.Placeholder<ButtonCtrl>(dialog, "m_DecisionButton");
		var input = BootHelper.Placeholder<InputField>(dialog, "m_InputField");

		// A blank name: the name message shows; closing it asks again.
		input.text = "  ";
		decide.OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => SA.m_CommonDialogCtrl.IsOpen(), 100));
		Assert.Equal("INPUT_USER_NAME_MESSAGE", BootHelper.Placeholder<Text>(SA.m_CommonDialogCtrl, "m_Message").text);
		BootHelper.Placeholder<ButtonCtrl>(SA.m_CommonDialogCtrl, "m_CenterButton").OnPointerClick(null);
		Assert.True(EngineHost.RunUntil(() => Mode(newPlayer) == "INPUT_USER_NAME_LOOP", 100));

		input.text = "Aoi";
		decide.OnPointerClick(null);
		Assert.True(BootHelper.RunUntilReal(() => SVO.user_data.user_name == "Aoi", 3000));
		// Progress 4 is reported, then the next story scene of the tutorial loads.
		bool ok = BootHelper.RunUntilReal(() => Mode(newPlayer).StartsWith("ADVENTURE"), 3000);
		Assert.True(ok, Mode(newPlayer) + " " + string.Join(",", SVO.user_data.tutorial_progress));
	}
}
