
/// <summary>
/// Keeps the rot table in static fields set by the load callback and hands out the whole table,
/// null before load.
/// </summary>
public class rot_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<rot_VOs>("rot_VOs",delegate(rot_VOs aValue) {
			m_rot_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_rot_VOs == null)

		{
			return;
		}
	}

	static public rot_VOs Get_rot_VOs ()
	{
		Make ();
		return m_rot_VOs;
	}

	private static rot_VOs m_rot_VOs = null;
	private static bool m_tIsLoadFinish;
}
