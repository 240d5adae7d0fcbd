/// <summary>
/// Holds a loaded character image position master table in a static field and returns one row per
/// character id. The load callback stores the table and then sets the finish flag that
/// mfIsLoadFinish reports.
/// </summary>
public class chara_image_position_mast_Proxy
{
	public static chara_image_position_mast_VOs m_chara_image_position_mast_VOs = null;

	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_image_position_mast_VOs>("chara_image_position_mast_VOs", delegate(chara_image_position_mast_VOs aValue)
		{
			chara_image_position_mast_Proxy.m_chara_image_position_mast_VOs = aValue;
			chara_image_position_mast_Proxy.m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_image_position_mast_Proxy.m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (chara_image_position_mast_Proxy.m_chara_image_position_mast_VOs == null)
		{
		}
	}

	/// <summary>
	/// Returns the first row with this chara_id in table order, or null; throws
	/// NullReferenceException if called before the table has been loaded.
	/// </summary>
	public static chara_image_position_mast_VO Get_chara_image_position_mast_VO_From_chara_id(string a_chara_id)
	{
		chara_image_position_mast_Proxy.Make();
		for (int i = 0; i < chara_image_position_mast_Proxy.m_chara_image_position_mast_VOs.elements.Count; i++)
		{
			if (chara_image_position_mast_Proxy.m_chara_image_position_mast_VOs.elements[i].chara_id == a_chara_id)
			{
				return chara_image_position_mast_Proxy.m_chara_image_position_mast_VOs.elements[i];
			}
		}
		return null;
	}
}
