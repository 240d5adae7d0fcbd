using System.Collections.Generic;
using Xunit;

/// <summary>
/// The present box: the gifts are listed as rewards, and taking one adds what it gives to the player's items.
/// </summary>
public class PresentBoxTests
{
	/// <summary>
	/// The account starts with one present of 2 quest_key items, whose reason becomes the message
	/// in the list.
	/// </summary>
	const string Seed = "{\"new_user\":{\"present\":[{\"present_id\":11,\"reward_type\":\"item\",\"item_id\":\"i00001\"," +
		"\"item_type\":\"quest_key\",\"cnt\":2,\"reason\":\"welcome\"}]}}";

	[Fact]
	public void AGiftIsListedAndTakingItAddsItsItems()
	{
		using var host = new DataServerHost(Seed);
		AuthProxy.m_CreateUUID.Reset();
		AuthProxy.CreateUUID_Call();
		DataServerHost.WaitFor(AuthProxy.m_CreateUUID);

		var list = new PresentListVO();
		PresentBoxProxy.m_GetPresentList.Reset();
		PresentBoxProxy.GetPresentList_Call(list, -1, -1);
		DataServerHost.WaitFor(PresentBoxProxy.m_GetPresentList);
		Assert.Single(list.presents);
		Assert.Equal("welcome", list.presents[0].message);
		var reward = Assert.IsType<ItemRewardVO>(Assert.Single(list.presents[0].present));
		Assert.Equal(2, reward.cnt);

		List<RewardBase> received = null;
		PresentBoxProxy.m_ReceivePresent.Reset();
		PresentBoxProxy.ReceivePresent_Call(new List<long> { list.presents[0].present_id }, r => received = r);
		DataServerHost.WaitFor(PresentBoxProxy.m_ReceivePresent);

		Assert.Single(received);
		// The item count equals the present's cnt of 2.
		Assert.Equal(2, SVO.item_list.GetItemVoFromId("i00001").cnt);
		// Taking the only present brings the count back to 0.
		Assert.Equal(0, SVO.user_data.present_cnt);
	}
}
