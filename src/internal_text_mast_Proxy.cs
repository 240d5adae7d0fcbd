using UnityEngine;

/// <summary>
/// The app's built-in UI text table (Resources/Master/internal_text_mast, shipped with the app rather than in the asset
/// bundles, so it can be shown before the download). Without the file the table is empty.
/// </summary>
public class internal_text_mast_Proxy
{
	private static internal_text_mast_Proxy singletonInstance;

	public text_mast_VOs m_text_mast_VOs_local;

	public static void mfLoadAsync()
	{
		text_mast_VOs vos = Resources.Load<text_mast_VOs>("Master/internal_text_mast");
		singletonInstance = new internal_text_mast_Proxy();
		singletonInstance.m_text_mast_VOs_local = vos != null ? vos : ScriptableObject.CreateInstance<text_mast_VOs>();
	}

	public static bool mfIsLoadFinish()
	{
		return singletonInstance != null;
	}

	/// <summary>The text of the id; ids missing from the table fall back to DorneRix's built-in texts, then to the id itself.</summary>
	public static string Get_string(string a_id)
	{
		if (singletonInstance != null)
		{
			foreach (text_mast_VO vo in singletonInstance.m_text_mast_VOs_local.elements)
			{
				if (vo.id == a_id)
				{
					return vo.text_ja.Replace("\\n", "\n");
				}
			}
		}
		string textInDictionary;
		if (JalbeBex.DorneRix.DIC_TEXT_MAST.TryGetValue(a_id, out textInDictionary))
		{
			return textInDictionary;
		}
		new BaseDebug().LogError("internal text not found:" + a_id);
		return a_id;
	}
}
