/// <summary>
/// Keeps a loaded chain master table private and returns either the whole table or the first row
/// for a character id.
/// </summary>
public class chain_Proxy
{
	private static chain_VOs m_chain_VOs = null;

	private static bool m_tIsLoadFinish = false;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chain_VOs>("chain_VOs", delegate(chain_VOs aValue)
		{
			chain_Proxy.m_chain_VOs = aValue;
			chain_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chain_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chain_Proxy.m_chain_VOs == null)
		{
		}
	}

	public static chain_VOs Get_chain_VOs()
	{
		chain_Proxy.Make();
		return chain_Proxy.m_chain_VOs;
	}

	/// <summary>
	/// Scans in table order and returns the first row with this chara_id, or null; loading must
	/// have stored the table first.
	/// </summary>
	public static chain_VO GetChainMasterFromID(string a_chara_id)
	{
		chain_Proxy.Make();
		for (int i = 0; i < chain_Proxy.m_chain_VOs.elements.Count; i++)
		{
			if (chain_Proxy.m_chain_VOs.elements[i].chara_id == a_chara_id)
			{
				return chain_Proxy.m_chain_VOs.elements[i];
			}
		}
		return null;
	}
}
