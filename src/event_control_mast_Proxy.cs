/*
 * Keeps the event control master table and finds a row by event id, or by a chapter id listed
 * within a row. Both lookups expect the load callback to have stored the table.
 */
using System;
using UnityEngine;

public class event_control_mast_Proxy
{
	private static event_control_mast_VOs m_event_control_mast_VOs = null;
	private static bool m_tIsLoadFinish;

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<event_control_mast_VOs>("event_control_mast_VOs", (aValue) => {
			m_event_control_mast_VOs = aValue;
			m_tIsLoadFinish = true;
		});
	}

	public static bool mfIsLoadFinish()
	{
		return m_tIsLoadFinish;
	}

	public static void Make()
	{
		if (m_event_control_mast_VOs == null)
		{
		}
	}

	public static event_control_mast_VOs Get_event_control_mast_VOs()
	{
		event_control_mast_Proxy.Make();
		return m_event_control_mast_VOs;
	}

	public static event_control_mast_VO GetEventControlMastFromEventId(string a_event_id)
	{
		event_control_mast_Proxy.Make();
		// Returns the first row whose event_id matches exactly, or null.
		for (int i = 0; i < m_event_control_mast_VOs.elements.Count; i++)
		{
			if (m_event_control_mast_VOs.elements[i].event_id == a_event_id)
			{
				return m_event_control_mast_VOs.elements[i];;
			}
		}
		return null;
	}

	public static event_control_mast_VO GetEventControlMastFromChapterId(string a_chapter_id)
	{
		event_control_mast_Proxy.Make();
		for (int i = 0; i < m_event_control_mast_VOs.elements.Count; i++)
		{
			// chapter_id holds comma-separated ids with no trimming. For "a,b" the id "b" matches,
			// but with a space after the comma the piece is " b" and "b" would not match. Rows are
			// tried in order, and the first row containing the id wins.
			var ids = m_event_control_mast_VOs.elements[i].chapter_id.Split(',');
			for (int j = 0; j < ids.Length; j++) {
				if (ids [j] == a_chapter_id) {
					return m_event_control_mast_VOs.elements[i];;
				}
			}
		}
		return null;
	}

}
