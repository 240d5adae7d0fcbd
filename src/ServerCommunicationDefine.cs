/// <summary>
/// 通信の結果の定義（BaseProxy.GetStatusCode の値）.
/// </summary>
public static class ServerCommunicationDefine
{
	public static class STATUS
	{
		public const int ERROR = BaseProxy.STATUS_ERROR;
	}
}
