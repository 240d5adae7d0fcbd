
/// <summary>
/// Keeps the move table in static fields set by the load callback; Get_move_VOs returns null before
/// load, and GetMoveMasterFromID returns the first row for a chara_id or null, throwing
/// NullReferenceException before load.
/// </summary>
public class move_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<move_VOs>("move_VOs",delegate(move_VOs aValue) {
			m_move_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_move_VOs == null)

		{
			return;
		}
	}

	static public move_VOs Get_move_VOs ()
	{
		Make ();
		return m_move_VOs;
	}

	static public move_VO GetMoveMasterFromID (string a_chara_id)
	{
		Make ();
		
		for (int i = 0; i < m_move_VOs.elements.Count; i++) {
			if (m_move_VOs.elements [i].chara_id == a_chara_id) {
				return m_move_VOs.elements [i];
			}
		}
		
		return null;
	}
	
	private static move_VOs m_move_VOs = null;
	private static bool m_tIsLoadFinish;
}
