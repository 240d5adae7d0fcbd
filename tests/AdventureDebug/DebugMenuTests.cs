using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class DebugMenuTests
{
	[Fact]
	public void GetAllPresentReceivesEveryPresentInTheBox()
	{
		using var host = new DataServerHost();
		host.Server.Seed["new_user"] = JsonNode.Parse(
			"{\"present\":[" +
			"{\"present_id\":1,\"reward_type\":\"item\",\"item_id\":\"101\",\"item_type\":\"1\",\"cnt\":2,\"present\":true,\"reason\":\"gift\",\"regdt\":0}," +
			"{\"present_id\":2,\"reward_type\":\"gold_coin\",\"gold_coin\":50,\"present\":true,\"reason\":\"gift\",\"regdt\":0}]}");
		AuthProxy.m_CreateUUID.Reset();
		// The menu's calls below need this session; the second test leaves it out to make them
		// fail.
		AuthProxy.CreateUUID_Call();
		DataServerHost.WaitFor(AuthProxy.m_CreateUUID);

		var menu = new GameObject("GetAllPresentDebug").AddComponent<GetAllPresentDebugCtrl>();
		menu.GetAllPresent();
		EngineHost.RunFrame();
		Assert.True(EngineHost.RunUntil(() => menu.m_Mode == GetAllPresentDebugCtrl.MODE.NONE, 3000));

		Assert.True(PresentBoxProxy.m_ReceivePresent.m_callback_task_finish);
		Assert.Equal(BaseProxy.STATUS_SUCCESS, PresentBoxProxy.m_ReceivePresent.GetStatusCode());
		Assert.Equal(0, SVO.user_data.present_cnt);
		var box = new PresentListVO();
		PresentBoxProxy.m_GetPresentList.Reset();
		// A fresh list call reads the box back from the server, so the check does not rest on the
		// menu's own state.
		PresentBoxProxy.GetPresentList_Call(box, -1, -1);
		DataServerHost.WaitFor(PresentBoxProxy.m_GetPresentList);
		Assert.Empty(box.presents);
	}

	[Fact]
	public void GetAllPresentStopsWithoutClaimingWhenTheListCallFails()
	{
		// No session is made: the server refuses the list call.
		using var host = new DataServerHost();
		PresentBoxProxy.m_GetPresentList.Reset();

		var menu = new GameObject("GetAllPresentDebug").AddComponent<GetAllPresentDebugCtrl>();
		menu.GetAllPresent();
		EngineHost.RunFrame();
		var modes = new System.Collections.Generic.HashSet<GetAllPresentDebugCtrl.MODE>();
		// Modes are recorded on every frame, so even a mode held only briefly is caught by the
		// checks below.
		Assert.True(EngineHost.RunUntil(() => { modes.Add(menu.m_Mode); return menu.m_Mode == GetAllPresentDebugCtrl.MODE.NONE; }, 3000));

		// The claim step is never reached.
		Assert.Equal(1, PresentBoxProxy.m_GetPresentList.GetStatusCode());
		Assert.DoesNotContain(GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_INIT, modes);
		Assert.DoesNotContain(GetAllPresentDebugCtrl.MODE.GET_ALL_PRESENT_LOOP, modes);
	}
}
