using Xunit;

/// <summary>
/// Sign-in: CreateUUID makes a player and a session; CreateSession signs the saved player in again.
/// </summary>
public class AuthTests
{
	[Fact]
	public void CreateUuidThenCreateSessionSignsTheSamePlayerInAgain()
	{
		using var host = new DataServerHost();
		AuthProxy.m_CreateUUID.Reset();
		AuthProxy.CreateUUID_Call();
		DataServerHost.WaitFor(AuthProxy.m_CreateUUID);
		Assert.False(string.IsNullOrEmpty(SVO.uuid));
		Assert.False(string.IsNullOrEmpty(SVO.session));
		long user = SVO.user_id;
		string first = SVO.session;

		SVO.session = string.Empty;
		AuthProxy.m_CreateSession.Reset();
		AuthProxy.CreateSession_Call();
		DataServerHost.WaitFor(AuthProxy.m_CreateSession);

		Assert.Equal(BaseProxy.STATUS_SUCCESS, AuthProxy.m_CreateSession.GetStatusCode());
		Assert.Equal(user, SVO.user_id);
		Assert.False(string.IsNullOrEmpty(SVO.session));
		Assert.NotEqual(first, SVO.session);
	}
}
