/*
 * Holds the request table in a singleton created by the load callback and looks rows up by
 * request_type_id alone or together with request_id.
 */
using System.Collections.Generic;

public class request_mast_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<request_mast_VOs>("request_mast_VOs",delegate(request_mast_VOs aValue) {
			singletonInstance = new request_mast_Proxy();
			singletonInstance.m_request_mast_VOs_local = aValue;
		});
	}
	
	public static bool mfIsLoadFinish()
	{		
		return (singletonInstance != null);
	}
	
	public static void Make()
	{
		// Reading m_request_mast_VOs goes through singletonInstance, so Make and both lookups
		// throw NullReferenceException until the callback has run.
		if(m_request_mast_VOs == null)

		{
			return;
		}
	}

	/// <summary>
	/// Returns a new list of the rows of one type in table order, empty when there are none.
	/// </summary>
	static public List<request_mast_VO> Get_request_mast_VOs(string a_request_type_id)
	{
		Make ();

		List<request_mast_VO> ls = new List<request_mast_VO>();
		for(int index = 0; index < m_request_mast_VOs.elements.Count; index++){
			if (m_request_mast_VOs.elements[index].request_type_id == a_request_type_id){
				ls.Add(m_request_mast_VOs.elements[index]);
			}
		}
		return ls;
	}

	/// <summary>
	/// First row matching both ids, or null.
	/// </summary>
	static public request_mast_VO Get_request_mast_VO(string a_request_type_id, string a_request_id)
	{
		Make ();
		for(int index = 0; index < m_request_mast_VOs.elements.Count; index++){
			if (m_request_mast_VOs.elements[index].request_type_id == a_request_type_id && m_request_mast_VOs.elements[index].request_id == a_request_id){
				return m_request_mast_VOs.elements[index];
			}
		}

		return null;
	}
	
	public request_mast_Proxy ()
	{
	}

	static public request_mast_VOs m_request_mast_VOs {
		get {
			return singletonInstance.m_request_mast_VOs_local;
		}
	}

	static private request_mast_Proxy singletonInstance;

	public request_mast_VOs m_request_mast_VOs_local;
}
