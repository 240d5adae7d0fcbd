
/// <summary>
/// Keeps the resident resource table in static fields set by the load callback and returns the
/// whole table, which is null until then; it offers no lookup by row.
/// </summary>
public class resident_resource_mast_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<resident_resource_mast_VOs>("resident_resource_mast_VOs",delegate(resident_resource_mast_VOs aValue) {
			m_resident_resource_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_resident_resource_mast_VOs == null)

		{
			return;
		}
	}

	static public resident_resource_mast_VOs Get_resident_resource_VOs ()
	{
		Make ();
		return m_resident_resource_mast_VOs;
	}

	private static resident_resource_mast_VOs m_resident_resource_mast_VOs = null;
	private static bool m_tIsLoadFinish;
}
