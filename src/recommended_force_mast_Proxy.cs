/*
 * Keeps the recommended force table in static fields set by the load callback and returns every
 * row for a difficulty value, in table order.
 */
using System.Collections.Generic;

public class recommended_force_mast_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<recommended_force_mast_VOs>("recommended_force_mast_VOs",delegate(recommended_force_mast_VOs aValue) {
			m_recommended_force_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_recommended_force_mast_VOs == null)

		{
			return;
		}
	}
	
	/// <summary>
	/// Builds a new list on each call, empty when no row matches; before load the scan throws
	/// NullReferenceException.
	/// </summary>
	static public List<recommended_force_mast_VO> GetRecommendedForceMasterFromDificality (int a_dificality)
	{
		Make ();
		
		List<recommended_force_mast_VO> ls = new List<recommended_force_mast_VO>();
		for (int j = 0; j < m_recommended_force_mast_VOs.elements.Count; j++) {
			if (m_recommended_force_mast_VOs.elements [j].dificality == a_dificality) {
				ls.Add(m_recommended_force_mast_VOs.elements [j]);
			}
		}
		
		return ls;
	}
	
	private static recommended_force_mast_VOs m_recommended_force_mast_VOs = null;
	private static bool m_tIsLoadFinish;
}
