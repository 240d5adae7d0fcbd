using UnityEngine;

/// <summary>
/// The app's built-in error text table (Resources/Master/internal_app_error_text, shipped with the app rather than in the asset
/// bundles, so it can be shown before the download). Without the file the table is empty.
/// </summary>
public class internal_app_error_text_Proxy
{
	private static internal_app_error_text_Proxy singletonInstance;

	public app_error_text_mast_VOs m_app_error_text_mast_VOs_local;

	public static void mfLoadAsync()
	{
		app_error_text_mast_VOs vos = Resources.Load<app_error_text_mast_VOs>("Master/internal_app_error_text");
		singletonInstance = new internal_app_error_text_Proxy();
		singletonInstance.m_app_error_text_mast_VOs_local = vos != null ? vos : ScriptableObject.CreateInstance<app_error_text_mast_VOs>();
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	/// <summary>The row whose id is the error code (a server status such as "errors.maintenance"); DorneRix's built-in rows
	/// come next; null when neither has it.</summary>
	public static app_error_text_mast_VO GetById(string a_id)
	{
		if (singletonInstance != null)
		{
			foreach (app_error_text_mast_VO vo in singletonInstance.m_app_error_text_mast_VOs_local.elements)
			{
				if (vo.id == a_id)
				{
					return vo;
				}
			}
		}
		app_error_text_mast_VO builtIn;
		if (JalbeBex.DorneRix.DIC_INTERNAL_APP_ERROR_TEXT.TryGetValue(a_id, out builtIn))
		{
			return builtIn;
		}
		return null;
	}

	/// <summary>The error's text, or the id itself when there is no row.</summary>
	public static string Get_string(string a_id)
	{
		app_error_text_mast_VO vo = GetById(a_id);
		return vo != null ? vo.text_ja.Replace("\\n", "\n") : a_id;
	}
}
