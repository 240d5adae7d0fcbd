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
		PresentBoxProxy.GetPresentList_Call(box, -1, -1);
		DataServerHost.WaitFor(PresentBoxProxy.m_GetPresentList);
		Assert.Empty(box.presents);
	}
}
