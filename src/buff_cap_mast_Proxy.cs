/*
 * Loads the buff cap master table and indexes its rows by buff_type in a dictionary, which lookups
 * use instead of scanning. The load callback fills the index before it sets the finish flag.
 */
using System.Collections.Generic;

public class buff_cap_mast_Proxy
{
	public static buff_cap_mast_VOs m_buff_cap_mast_VOs = null;

	private static bool m_tIsLoadFinish = false;

	private static Dictionary<int, buff_cap_mast_VO> m_BuffCapMastByBuffId = new Dictionary<int, buff_cap_mast_VO>();

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<buff_cap_mast_VOs>("buff_cap_mast_VOs", delegate(buff_cap_mast_VOs aValue)
		{
			buff_cap_mast_Proxy.m_buff_cap_mast_VOs = aValue;
			for (int i = 0; i < buff_cap_mast_Proxy.m_buff_cap_mast_VOs.elements.Count; i++)
			{
				buff_cap_mast_VO buff_cap_mast_VO = buff_cap_mast_Proxy.m_buff_cap_mast_VOs.elements[i];
				// Uses indexer assignment rather than Add, so a repeated buff_type does not throw;
				// the last such row in table order wins.
				buff_cap_mast_Proxy.m_BuffCapMastByBuffId[buff_cap_mast_VO.buff_type] = buff_cap_mast_VO;
			}
			buff_cap_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return buff_cap_mast_Proxy.m_tIsLoadFinish;
	}

	/// <summary>
	/// Returns null for an absent buff type, and for every type before loading fills the
	/// dictionary.
	/// </summary>
	public static buff_cap_mast_VO Get_buff_cap_mast_VO_From_Buff_id(int buffId)
	{
		buff_cap_mast_VO result = null;
		if (buff_cap_mast_Proxy.m_BuffCapMastByBuffId.TryGetValue(buffId, out result))
		{
			return result;
		}
		return null;
	}
}
