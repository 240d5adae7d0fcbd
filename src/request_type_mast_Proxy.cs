
/// <summary>
/// Holds the request type table in a singleton created by the load callback and returns the first
/// row for a request_type_id, or null. The static property reads through singletonInstance, so Make
/// and the lookup throw NullReferenceException before load; mfIsLoadFinish tests the singleton for
/// null.
/// </summary>
public class request_type_mast_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<request_type_mast_VOs>("request_type_mast_VOs",delegate(request_type_mast_VOs aValue) {
			singletonInstance = new request_type_mast_Proxy();
			singletonInstance.m_request_type_mast_VOs_local = aValue;
		});
	}
	
	public static bool mfIsLoadFinish()
	{		
		return (singletonInstance != null);
	}
	
	public static void Make()
	{
		if(m_request_type_mast_VOs == null)

		{
			return;
		}
	}

	static public request_type_mast_VO Get_request_type_mast_VO(string a_request_type_id)
	{
		Make ();
		for(int index = 0; index < m_request_type_mast_VOs.elements.Count; index++){
			if (m_request_type_mast_VOs.elements[index].request_type_id == a_request_type_id){
				return m_request_type_mast_VOs.elements[index];
			}
		}
		return null;
	}

	public request_type_mast_Proxy ()
	{
	}
	
	static public request_type_mast_VOs m_request_type_mast_VOs {
		get {
			return singletonInstance.m_request_type_mast_VOs_local;
		}
	}
	
	static private request_type_mast_Proxy singletonInstance;
	
	public request_type_mast_VOs m_request_type_mast_VOs_local;
}
