
/// <summary>
/// Keeps the se table in static fields set by the load callback; it returns the whole table, null
/// before load, or the first row for a chara_id, a lookup that throws NullReferenceException before
/// load.
/// </summary>
public class se_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<se_VOs>("se_VOs",delegate(se_VOs aValue) {
			m_se_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_se_VOs == null)

		{
			return;
		}
	}

	static public se_VOs Get_se_VOs ()
	{
		Make ();
		return m_se_VOs;
	}

	static public se_VO GetSeMasterFromID (string a_chara_id)
	{
		Make ();
		
		for (int i = 0; i < m_se_VOs.elements.Count; i++) {
			if (m_se_VOs.elements [i].chara_id == a_chara_id) {
				return m_se_VOs.elements [i];
			}
		}
		
		return null;
	}

	private static se_VOs m_se_VOs = null;
	private static bool m_tIsLoadFinish;
}
