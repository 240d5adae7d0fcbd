/// <summary>
/// Holds the voice group table (which voice each character says for a key).
/// </summary>
public class voice_group_Proxy
{
	private static voice_group_Proxy singletonInstance;

	public voice_group_VOs m_voice_group_VOs_local;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<voice_group_VOs>("voice_group_VOs", delegate(voice_group_VOs aValue)
		{
			singletonInstance = new voice_group_Proxy();
			singletonInstance.m_voice_group_VOs_local = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	public static voice_group_VOs Get_voice_group_VOs()
	{
		return singletonInstance.m_voice_group_VOs_local;
	}
}
