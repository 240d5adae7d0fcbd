/// <summary>
/// Holds the user table of the masters.
/// </summary>
public class user_mast_Proxy
{
	/// <summary>
	/// Created only inside the load callback, so mfIsLoadFinish stays false until the user master
	/// has loaded.
	/// </summary>
	private static user_mast_Proxy singletonInstance;

	public user_mast_VOs m_user_mast_VOs_local;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<user_mast_VOs>("user_mast_VOs", delegate(user_mast_VOs aValue)
		{
			singletonInstance = new user_mast_Proxy();
			singletonInstance.m_user_mast_VOs_local = aValue;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}
}
