
/// <summary>
/// Keeps the shop table in static fields set by the load callback and returns the whole table, null
/// before load, or the first row whose goods_id matches, a lookup that throws
/// NullReferenceException before load.
/// </summary>
public class shop_mast_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<shop_mast_VOs>("shop_mast_VOs",delegate(shop_mast_VOs aValue) {
			m_shop_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}
	
	public static void Make()
	{
		if(m_shop_mast_VOs == null)

		{
			return;
		}
	}

	static public shop_mast_VOs Get_shop_mast_VOs ()
	{
		Make ();
		return m_shop_mast_VOs;
	}

	static public shop_mast_VO GetItemMasterFromGoodsId (string a_GoodsId)
	{
		Make ();
		
		for (int i = 0; i < m_shop_mast_VOs.elements.Count; i++) {
			if (m_shop_mast_VOs.elements [i].goods_id == a_GoodsId) {
				return m_shop_mast_VOs.elements [i];
			}
		}
		
		return null;
	}

	private static shop_mast_VOs m_shop_mast_VOs = null;
	private static bool m_tIsLoadFinish;
}
