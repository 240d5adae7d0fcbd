/*
 * Looks up display text by id, first in the loaded text table, then in
 * JalbeBex.DorneRix.DIC_TEXT_MAST, and finally returns the id itself after logging. Get_string
 * reads through singletonInstance and throws NullReferenceException before load.
 */
using System;

public class text_mast_Proxy
{
	public static bool isExist()
	{
		return singletonInstance != null;
	}

	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<text_mast_VOs>("text_mast_VOs",delegate(text_mast_VOs aValue) {
			singletonInstance = new text_mast_Proxy();
			singletonInstance.m_text_mast_VOs_local = aValue;
		});
	}
	
	public static bool mfIsLoadFinish()
	{		
		return (singletonInstance != null);
	}
	
	public static void Make()
	{
		if(singletonInstance == null)

		{
			return;
		}
	}

	public static string Get_string(string key)
	{
		return singletonInstance.Get_string_local (key);
	}

	public string Get_string_local(string a_id)
	{
		for(int index = 0; index < m_text_mast_VOs_local.elements.Count; index++){
			if (m_text_mast_VOs_local.elements[index].id == a_id){
				// Only table text has backslash-n pairs turned into newlines; a value from the
				// fallback dictionary is returned as stored.
				return m_text_mast_VOs_local.elements[index].text_ja.Replace("\\n","\n");
			}
		}
		
		string textInDictionary = string.Empty;
		if( JalbeBex.DorneRix.DIC_TEXT_MAST.TryGetValue( a_id , out textInDictionary ) ){
			return textInDictionary;	
		}

		new BaseDebug().LogError("text not found:" + a_id);
		return a_id;
	}

	
	private static text_mast_Proxy singletonInstance;
	
	public text_mast_VOs m_text_mast_VOs_local;
}
