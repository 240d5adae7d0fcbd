using UnityEngine;

/// <summary>
/// The app's built-in character info (loading screen) table (Resources/Master/internal_chara_info_load, shipped with the app rather than in the asset
/// bundles, so it can be shown before the download). Without the file the table is empty.
/// </summary>
public class internal_chara_info_load_Proxy
{
	private static internal_chara_info_load_Proxy singletonInstance;

	public text_mast_VOs m_text_mast_VOs_local;

	public static void mfLoadAsync()
	{
		text_mast_VOs vos = Resources.Load<text_mast_VOs>("Master/internal_chara_info_load");
		singletonInstance = new internal_chara_info_load_Proxy();
		singletonInstance.m_text_mast_VOs_local = vos != null ? vos : ScriptableObject.CreateInstance<text_mast_VOs>();
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}
}
