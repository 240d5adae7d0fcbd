using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The app's built-in loading tips table (Resources/Master/internal_loading_tips, shipped with the app rather than in the asset
/// bundles, so it can be shown before the download). Without the file the table is empty.
/// </summary>
public class internal_loading_tips_Proxy
{
	private static internal_loading_tips_Proxy singletonInstance;

	public text_mast_VOs m_text_mast_VOs_local;

	public static void mfLoadAsync()
	{
		text_mast_VOs vos = Resources.Load<text_mast_VOs>("Master/internal_loading_tips");
		singletonInstance = new internal_loading_tips_Proxy();
		singletonInstance.m_text_mast_VOs_local = vos != null ? vos : ScriptableObject.CreateInstance<text_mast_VOs>();
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	/// <summary>The tips (empty before the load).</summary>
	public static List<text_mast_VO> GetList()
	{
		return singletonInstance != null ? singletonInstance.m_text_mast_VOs_local.elements : new List<text_mast_VO>();
	}
}
