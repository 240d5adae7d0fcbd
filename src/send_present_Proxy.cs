
/// <summary>
/// Keeps one shared instance, created when mfLoadAsync's callback delivers the
/// send_present_mast_VOs master data; isExist and mfIsLoadFinish report whether that has happened.
/// The element accessors read that instance without a null check, so loading must finish first.
/// </summary>
public class send_present_Proxy
{
	public static bool isExist()
	{
		return singletonInstance != null;
	}

	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<send_present_mast_VOs>("send_present_mast_VOs",delegate(send_present_mast_VOs aValue) {
			singletonInstance = new send_present_Proxy();
			singletonInstance.m_send_present_mast_VOs_local = aValue;
		});
	}
	
	public static bool mfIsLoadFinish()
	{		
		return (singletonInstance != null);
	}

	public static int GetElementsCount()
	{
		return singletonInstance.m_send_present_mast_VOs_local.elements.Count;
	}

	public static send_present_mast_VO GetElement(int index)
	{
		// An index at or past the count returns null instead of reading the list.
		if( index >= GetElementsCount() ){
			return null;
		}
		return singletonInstance.m_send_present_mast_VOs_local.elements[index];
	}

	public static send_present_mast_VO GetElementByText(string buttonText)
	{
		for( int i = 0 ; i < GetElementsCount() ; ++i){
			// The first element whose Menu equals the text wins, so duplicates return the
			// earliest.
			if( singletonInstance.m_send_present_mast_VOs_local.elements[i].Menu == buttonText ){
				return singletonInstance.m_send_present_mast_VOs_local.elements[i];
			}
		}
		return null;
	}
	
	public static void Make()
	{
		if(singletonInstance == null)

		{
			return;
		}
	}
	
	private static send_present_Proxy singletonInstance;
	
	public send_present_mast_VOs m_send_present_mast_VOs_local;
	
}
