/// <summary>
/// Same load, readiness and lookup calls as the other proxies; readiness is always true and lookups
/// return null.
/// </summary>
public class battle_salvage_area_mast_Proxy
{
	public static void mfLoadAsync()
	{
	}

	public static bool mfIsLoadFinish()
	{
		return true;
	}

	public static void Make()
	{
	}

	public static battle_salvage_area_mast_VO Get_battle_salvage_area_mast_VO_From_area_id(string a_area_id)
	{
		return null;
	}
}
