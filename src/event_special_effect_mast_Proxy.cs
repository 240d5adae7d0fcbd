/*
 * Keeps the event special effect master table and looks up rows by event id, either alone or
 * together with a character id. The load callback stores the table and then sets the flag read by
 * mfIsLoadFinish. Every query reads the table, so callers wait for that flag.
 */
using UnityEngine;

public class event_special_effect_mast_Proxy
{
	private static event_special_effect_mast_VOs m_event_special_effect_mast_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<event_special_effect_mast_VOs>("event_special_effect_mast_VOs", (aValue) => {
			m_event_special_effect_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_event_special_effect_mast_VOs == null)
		{
		}
	}

	public static event_special_effect_mast_VOs Get_special_effect_mast_VOs()
	{
		event_special_effect_mast_Proxy.Make();
		return m_event_special_effect_mast_VOs;
	}

	public static event_special_effect_mast_VO GetEventSpecialEffectMastFromEventId(string a_event_id)
	{
		event_special_effect_mast_Proxy.Make();
		// Ignores chara_id, so when one event has several characters this returns whichever row
		// comes first.
		for (int i = 0; i < m_event_special_effect_mast_VOs.elements.Count; i++)
		{
			if (m_event_special_effect_mast_VOs.elements[i].event_id == a_event_id)
			{
				return m_event_special_effect_mast_VOs.elements[i];;
			}
		}
		return null;
	}

	public static event_special_effect_mast_VO GetEventSpecialEffectMastFromEventIdAndCharaId(
		string a_event_id, string a_chara_id) {
		event_special_effect_mast_Proxy.Make();
		for (int i = 0; i < m_event_special_effect_mast_VOs.elements.Count; i++) {
			// Both ids must match on the same row. The first such row is returned, or null if
			// there is none.
			if (m_event_special_effect_mast_VOs.elements [i].event_id == a_event_id &&
				m_event_special_effect_mast_VOs.elements [i].chara_id == a_chara_id) {
				return m_event_special_effect_mast_VOs.elements [i];;
			}
		}
		return null;
	}

	public static bool IsEventSpecialEffectMastExist(
		string a_event_id, string a_chara_id) {
		event_special_effect_mast_Proxy.Make();
		// Uses the same test as the pair lookup but only reports whether such a row exists.
		for (int i = 0; i < m_event_special_effect_mast_VOs.elements.Count; i++) {
			if (m_event_special_effect_mast_VOs.elements [i].event_id == a_event_id &&
				m_event_special_effect_mast_VOs.elements [i].chara_id == a_chara_id) {
				return true;
			}
		}
		return false;
	}
}
