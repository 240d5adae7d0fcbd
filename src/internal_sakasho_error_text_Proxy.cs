using UnityEngine;

/// <summary>
/// The app's built-in platform SDK error text table (Resources/Master/internal_sakasho_error_text, shipped with the app rather than in the asset
/// bundles, so it can be shown before the download). Without the file the table is empty.
/// </summary>
public class internal_sakasho_error_text_Proxy
{
	private static internal_sakasho_error_text_Proxy singletonInstance;

	public sakasho_error_text_mast_VOs m_sakasho_error_text_mast_VOs_local;

	public static void mfLoadAsync()
	{
		sakasho_error_text_mast_VOs vos = Resources.Load<sakasho_error_text_mast_VOs>("Master/internal_sakasho_error_text");
		singletonInstance = new internal_sakasho_error_text_Proxy();
		singletonInstance.m_sakasho_error_text_mast_VOs_local = vos != null ? vos : ScriptableObject.CreateInstance<sakasho_error_text_mast_VOs>();
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	/// <summary>The row of the platform SDK's error code, or null.</summary>
	public static sakasho_error_text_mast_VO GetByErrorCode(string a_error_code)
	{
		if (singletonInstance == null)
		{
			return null;
		}
		foreach (sakasho_error_text_mast_VO vo in singletonInstance.m_sakasho_error_text_mast_VOs_local.elements)
		{
			if (vo.error_code == a_error_code)
			{
				return vo;
			}
		}
		return null;
	}
}
