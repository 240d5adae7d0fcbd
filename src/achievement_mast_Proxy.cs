/*
 * Holds the achievement master table after its load callback runs and finds a row by
 * achievement_id; the static property reads through _instance, so GetById throws
 * NullReferenceException before load.
 */
using UnityEngine;

public class achievement_mast_proxy
{
	static private achievement_mast_proxy _instance;
	public static achievement_mast_VOs achievement_mast_VOs{get{return _instance.achievement_mast_VOs_local;}}
	private achievement_mast_VOs achievement_mast_VOs_local;
	
	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<achievement_mast_VOs>("achievement_mast_VOs", delegate(achievement_mast_VOs aValue)
		{
			_instance = new achievement_mast_proxy();
			_instance.achievement_mast_VOs_local = aValue;
		}
		);
	}
	public static bool mfIsLoadFinish()
	{
		return _instance != null;
	}
	/// <summary>
	/// Checks _instance first, so unlike the property it can be called before load, but it changes
	/// no state.
	/// </summary>
	public static void Make()
	{
		if(_instance != null){
			if(achievement_mast_VOs == null)
			{
			}
		}
	}
	
	//	以下、必要に応じて
	public static achievement_mast_VO GetById(string achievement_id)
	{
		Make();
		for(int tCnt = 0 ; tCnt < achievement_mast_VOs.elements.Count ; tCnt++)
		{
			if(achievement_mast_VOs.elements[tCnt].achievement_id == achievement_id)
				return achievement_mast_VOs.elements[tCnt];
		}
		return null;
	}
	
}
