/*
 * Runs single API calls from the game's proxies against the loopback game server that
 * DataServerHost starts for each test, then checks two things: the proxy's status and error code,
 * and the fields the answer's envelope wrote into SVO. Each test first signs in through SignIn.
 * Server settings such as the maintenance text, the required app version and dropped calls are
 * changed only after that, so the sign-in call itself still succeeds. Two tests write a master
 * table file under the app's Resources folder and reload its proxy, so the client finds the rows
 * it branches on. Those tests remove the file and reload again at the end.
 */
using Xunit;

/// <summary>
/// An API call goes BaseProxy -> APIProxy -> APICallCtrl -> the server stand-in and back: the caller gets the payload,
/// SVO takes the envelope; error statuses reach the paths the code gives them.
/// </summary>
public class ApiTests
{
	/// <summary>
	/// Creates a new player and session through CreateUUID. The status assertion stops the test
	/// here if sign-in fails, so a later failure points at the call under test.
	/// </summary>
	static void SignIn()
	{
		AuthProxy.m_CreateUUID.Reset();
		AuthProxy.CreateUUID_Call();
		DataServerHost.WaitFor(AuthProxy.m_CreateUUID);
		Assert.Equal(BaseProxy.STATUS_SUCCESS, AuthProxy.m_CreateUUID.GetStatusCode());
	}

	[Fact]
	public void CallReachesTheServerAndUpdatesSvoFromTheEnvelope()
	{
		using var host = new DataServerHost();
		// Set before any call, so the 7 read back from SVO.masterVersion can only have come from
		// the server's envelope.
		host.Server.MasterVersion = 7;
		SignIn();
		// Both fields are cleared first, so the assertions below prove that this List answer set
		// them.
		SVO.server_time = 0;
		SVO.item_list = null;

		ItemBoxProxy.m_List.Reset();
		ItemBoxProxy.List();
		DataServerHost.WaitFor(ItemBoxProxy.m_List);

		Assert.Equal(BaseProxy.STATUS_SUCCESS, ItemBoxProxy.m_List.GetStatusCode());
		Assert.NotNull(SVO.item_list);
		Assert.True(SVO.server_time > 0);
		Assert.True(SVO.isReadyTimeGapForSv);
		Assert.Equal(7, SVO.masterVersion);
		// FileList is the host's constant "v1", which the host also put into SVO.fileListName.
		// Equality shows that the envelope kept it unchanged.
		Assert.Equal(DataServerHost.FileList, SVO.fileListName);
	}

	[Fact]
	public void ClearedDailyMissionsAreCountedBesideAMissionWithoutAReward()
	{
		// dm1 has clear_times equal to target_times (3 of 3) and a reward list. dm2 is at 0 of 1
		// and has no daily_mission_reward key. The count of 1 and the id list show that the
		// mission without a reward is skipped rather than breaking the count.
		using var host = new DataServerHost(@"{""content"":{""DailyMissionList"":{""to_time"":1900000000000,""daily_mission"":[
			{""daily_mission_id"":""dm1"",""target_times"":3,""clear_times"":3,""receive_time"":0,""daily_mission_reward"":[{""reward_type"":""gold_coin"",""gold_coin"":10}]},
			{""daily_mission_id"":""dm2"",""target_times"":1,""clear_times"":0,""receive_time"":0}]}}}");
		SignIn();

		DailyMissionProxy.DailyMissionListCall();
		DataServerHost.WaitFor(DailyMissionProxy.DailyMissionListProxy);

		Assert.Equal(1, SVO.dailyMission_list.GetClearedCount());
		Assert.Equal(new[] { "dm1" }, SVO.dailyMission_list.GetCleardMissionIdList());
	}

	[Fact]
	public void MaintenanceGoesToTheErrorCallbackWithItsMessage()
	{
		using var host = new DataServerHost();
		SignIn();
		// Switched on after sign-in, so only the List call meets maintenance. The text must reach
		// SVO unchanged for the error dialog.
		host.Server.Maintenance = "back at noon";

		ItemBoxProxy.m_List.Reset();
		ItemBoxProxy.List();
		DataServerHost.WaitFor(ItemBoxProxy.m_List);

		Assert.Equal(BaseProxy.API_ACCESS_RESULT_FAILURE, ItemBoxProxy.m_List.GetStatusCode());
		Assert.Equal(APIErrorDialogCtrl.ERROR_CODE_MAINTENANCE, ItemBoxProxy.m_List.GetErrorCode());
		Assert.Equal("back at noon", SVO.m_MaintenanceMessage);
	}

	[Fact]
	public void AnOlderAppThanTheServerRequiresIsToldToUpdate()
	{
		using var host = new DataServerHost();
		SignIn();
		// Only this call's answer carries the required version. The client stores it, and the
		// second List below is then refused with the update code.
		host.Server.RequiredAppVersion = "1.12.0";

		// The answer that tells the required version still arrives; the calls after it are refused.
		ItemBoxProxy.m_List.Reset();
		ItemBoxProxy.List();
		DataServerHost.WaitFor(ItemBoxProxy.m_List);
		Assert.Equal(BaseProxy.STATUS_SUCCESS, ItemBoxProxy.m_List.GetStatusCode());
		Assert.Equal("1.12.0", SVO.requiredAppVersion);

		ItemBoxProxy.List();
		DataServerHost.WaitFor(ItemBoxProxy.m_List);
		Assert.Equal(BaseProxy.API_ACCESS_RESULT_FAILURE, ItemBoxProxy.m_List.GetStatusCode());
		Assert.Equal(APIErrorDialogCtrl.ERROR_CODE_APP_UPDATE, ItemBoxProxy.m_List.GetErrorCode());
	}

	[Fact]
	public void APlayTimeWindowAcrossMidnightLetsCallsThroughInsideItOnly()
	{
		// Status 2 with a window from 22:00 to 06:00 crosses midnight. GetUserData loads this
		// profile so the client knows the window before the List calls.
		using var host = new DataServerHost(@"{""new_user"":{""profile"":{""member_account_ban"":{""status"":2,
			""play_time_restriction_start"":""22:00"",""play_time_restriction_end"":""06:00""}}}}");
		SignIn();
		MemberProxy.m_GetUserData.Reset();
		MemberProxy.GetUserData();
		DataServerHost.WaitFor(MemberProxy.m_GetUserData);

		// The server's clock at 23:00, inside the window: the call goes through; at noon it is refused.
		SVO.timeGapForSv = System.DateTime.Today.AddHours(23) - System.DateTime.Now;
		ItemBoxProxy.m_List.Reset();
		ItemBoxProxy.List();
		DataServerHost.WaitFor(ItemBoxProxy.m_List);
		Assert.Equal(BaseProxy.STATUS_SUCCESS, ItemBoxProxy.m_List.GetStatusCode());

		// This gap gives today at 12:00, which lies between 06:00 and 22:00 and so falls outside
		// the window. The call is refused with the play time error code.
		SVO.timeGapForSv = System.DateTime.Today.AddHours(12) - System.DateTime.Now;
		ItemBoxProxy.List();
		DataServerHost.WaitFor(ItemBoxProxy.m_List);
		Assert.Equal("errors.playtime.restriction", ItemBoxProxy.m_List.GetErrorCode());
	}

	/// <summary>The common dialog as its prefab has it: the window graph, and a button in the given field.</summary>
	static ButtonCtrl DialogButton(string field)
	{
		var dialog = SA.m_CommonDialogCtrl;
		// Gives the dialog the Window animator from the copied Resources, so its open and close
		// states can be polled.
		dialog.GetComponent<UnityEngine.Animator>().runtimeAnimatorController = UnityEngine.Resources.Load<UnityEngine.RuntimeAnimatorController>("Animators/Window");
		var button = new UnityEngine.GameObject(field).AddComponent<ButtonCtrl>();
		// The field is non-public, so reflection puts the new button where the dialog keeps it.
		// The test then clicks the same object the dialog holds.
		typeof(CommonDialogCtrl).GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(dialog, button);
		return button;
	}

	[Fact]
	public void ALostConnectionOpensTheRetryDialogWhoseButtonSendsTheSameTransactionAgain()
	{
		using var host = new DataServerHost();
		SignIn();
		ButtonCtrl retry = DialogButton("m_CenterButton");
		// The app's own error table (shipped in Resources) has the row the retry dialog is chosen by.
		string table = System.IO.Path.Combine(UnityEngine.Application.dataPath, "Resources", "Master", "internal_app_error_text.json");
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(table));
		// A single row for errors.server.connect. mfLoadAsync reloads the table so the retry
		// dialog can be picked for a lost connection.
		System.IO.File.WriteAllText(table, "{\"elements\":[{\"id\":\"errors.server.connect\",\"text_ja\":\"no connection\",\"discrimination_code\":\"E1\"}]}");
		internal_app_error_text_Proxy.mfLoadAsync();
		// The server drops the next call, which is the List below. The client opens the dialog and
		// holds the callback unfinished.
		host.Server.DropCalls = 1;

		ItemBoxProxy.m_List.Reset();
		ItemBoxProxy.List();
		Assert.True(UnityEngine.EngineHost.RunUntil(() => SA.m_CommonDialogCtrl.IsOpen(), 3000));
		Assert.False(ItemBoxProxy.m_List.m_callback_task_finish);
		// Captured while the dialog waits, to show that the retry reuses this transaction id
		// rather than starting a new one.
		string transaction = SVO.transaction_id;

		retry.OnPointerClick(null);
		DataServerHost.WaitFor(ItemBoxProxy.m_List);
		Assert.Equal(BaseProxy.STATUS_SUCCESS, ItemBoxProxy.m_List.GetStatusCode());
		Assert.Equal(transaction, SVO.transaction_id);
		// The flag is expected to be false again once the retried call has succeeded.
		Assert.False(SA.m_APIErrorDialogCtrl.IsRetried);
		// Deleting the table and reloading keeps this row from reaching later tests.
		System.IO.File.Delete(table);
		internal_app_error_text_Proxy.mfLoadAsync();
	}

	[Fact]
	public void TheArchivesEventKeepsTheServersUpdateTimeBesideTheLocalImagesTime()
	{
		// The server's event record has moddt 2000.
		using var host = new DataServerHost(@"{""content"":{""CleardScenarioQuestList"":{""main"":[],
			""event"":[{""event_id"":""ev170501"",""chapter_image_url"":""ev170501.png"",""moddt"":2000,""chapter"":[]}]}}}");
		SignIn();
		string table = System.IO.Path.Combine(UnityEngine.Application.dataPath, "Resources", "master", "event_control_mast_VOs.json");
		System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(table));
		System.IO.File.WriteAllText(table, "{\"elements\":[{\"event_id\":\"ev170501\",\"event_type\":\"E1\"}]}");
		event_control_mast_Proxy.mfLoadAsync();
		Assert.True(UnityEngine.EngineHost.RunUntil(event_control_mast_Proxy.mfIsLoadFinish, 3000));
		// The event's chapter image was saved at time 1000; the server's is newer.
		LocalFileManager.WriteToJson(new LocalServerAssetData(new[] { new LocalServerAssetData.LocalServerAssetSmallData("ev170501", "ev170501.png", 1000) }),
			"Server_Asset/Json", "EventChapter");

		System.Collections.Generic.List<ArchiveEventVO> events = null;
		QuestProxy.ArchiveCleardScenarioQuestListCall((parts, list) => events = list);
		DataServerHost.WaitFor(QuestProxy.m_ArchiveCleardScenarioQuestListProxy);

		// data_update_time comes from the server's moddt (2000). data_last_update_time comes from
		// the local record (1000). Both are kept side by side.
		ArchiveEventVO archived = Assert.Single(events);
		Assert.Equal(2000, archived.data_update_time);
		Assert.Equal(1000, archived.data_last_update_time);
	}
}
