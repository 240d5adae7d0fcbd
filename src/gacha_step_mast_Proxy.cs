/*
 * Keeps the gacha step master table and finds the row for one step of one gacha control id. The
 * load callback stores the table and sets the flag, and it must run before any lookup.
 */
using UnityEngine;

public class gacha_step_mast_Proxy
{
	private static gacha_step_mast_VOs m_gacha_step_mast_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<gacha_step_mast_VOs>("gacha_step_mast_VOs", (aValue) => {
			m_gacha_step_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_gacha_step_mast_VOs == null)
		{
		}
	}

	public static gacha_step_mast_VOs Get_gacha_step_mast_VOs()
	{
		gacha_step_mast_Proxy.Make();
		return m_gacha_step_mast_VOs;
	}

	public static gacha_step_mast_VO GetGachaStepMasterFromID(string a_GachaGroupId, uint a_StepNo)
	{
		gacha_step_mast_Proxy.Make();
		for (int i = 0; i < m_gacha_step_mast_VOs.elements.Count; i++)
		{
			// A row matches only when both gacha_control_id and step_no equal the arguments. The
			// first such row is returned, or null if there is none.
			if (m_gacha_step_mast_VOs.elements[i].gacha_control_id == a_GachaGroupId
				&& m_gacha_step_mast_VOs.elements[i].step_no == a_StepNo)
			{
				return m_gacha_step_mast_VOs.elements[i];;
			}
		}
		return null;
	}

}
