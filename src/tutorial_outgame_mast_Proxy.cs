/*
 * Keeps the out-of-game tutorial table in static fields set by the load callback and returns the
 * rows of one category.
 */
using System.Collections.Generic;

public class tutorial_outgame_mast_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<tutorial_outgame_mast_VOs>("tutorial_outgame_mast_VOs",delegate(tutorial_outgame_mast_VOs aValue) {
			m_tutorial_outgame_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_tutorial_outgame_mast_VOs == null)

		{
			return;
		}
	}

	/// <summary>
	/// Returns a new list in table order, empty for an unknown category; before load the scan
	/// throws NullReferenceException.
	/// </summary>
	static public List<tutorial_outgame_mast_VO> GetTutorialsByCategoryId(int categoryId)
	{
		Make ();
		var result = new List<tutorial_outgame_mast_VO>();

		for (var i = 0; i < m_tutorial_outgame_mast_VOs.elements.Count; i++) {
			if (m_tutorial_outgame_mast_VOs.elements[i].category == categoryId) {
				result.Add(m_tutorial_outgame_mast_VOs.elements[i]);
			}
		}

		return result;

	}

	private static tutorial_outgame_mast_VOs m_tutorial_outgame_mast_VOs = null;
	private static bool m_tIsLoadFinish;
}
