using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One accessory row of the party status panel: the name of the accessory from the master, or blank for none.
/// The last accessory id is kept so that showing the same accessory again does nothing.
/// </summary>
public class CharaStatusAccessoryCtrl : MonoBehaviour
{
	[SerializeField]
	private Text m_AccessoryName;

	private string m_LastAccessoryID;

	public void Make(string a_AccessoryID)
	{
		if (a_AccessoryID == m_LastAccessoryID)
		{
			return;
		}
		m_LastAccessoryID = a_AccessoryID;

		string name = string.Empty;
		if (!string.IsNullOrEmpty(a_AccessoryID))
		{
			accessory_mast_VO mast = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(a_AccessoryID);
			if (mast != null)
			{
				name = mast.accessory_name;
			}
		}
		if (m_AccessoryName != null)
		{
			m_AccessoryName.text = name;
		}
	}

	public void ResetLastAccessorID()
	{
		m_LastAccessoryID = null;
	}
}
