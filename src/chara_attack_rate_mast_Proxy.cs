/// <summary>
/// Serves per-character attack rates from a loaded master table, with a shared default row as
/// fallback. The load callback creates the single instance, stores the table, and then builds the
/// default through the private Make. So when mfIsLoadFinish returns true, the default also exists.
/// </summary>
public class chara_attack_rate_mast_Proxy
{
	private static chara_attack_rate_mast_Proxy singletonInstance;

	public chara_attack_rate_mast_VOs m_chara_attack_rate_mast_VOs_local;

	public chara_attack_rate_mast_VO m_Default;

	public static chara_attack_rate_mast_VOs m_chara_attack_rate_mast_VOs
	{
		get
		{
			return chara_attack_rate_mast_Proxy.singletonInstance.m_chara_attack_rate_mast_VOs_local;
		}
	}

	public static void mfLoadAsync()
	{
		ResourceUtil.LoadExcelMasterAny<chara_attack_rate_mast_VOs>("chara_attack_rate_mast_VOs", delegate(chara_attack_rate_mast_VOs aValue)
		{
			chara_attack_rate_mast_Proxy.singletonInstance = new chara_attack_rate_mast_Proxy();
			chara_attack_rate_mast_Proxy.singletonInstance.m_chara_attack_rate_mast_VOs_local = aValue;
			chara_attack_rate_mast_Proxy.singletonInstance.Make();
		});
	}

	public static bool mfIsLoadFinish()
	{
		return chara_attack_rate_mast_Proxy.singletonInstance != null;
	}

	/// <summary>
	/// Builds the fallback with all three rates set to 100; it runs once per load, inside the
	/// callback.
	/// </summary>
	private void Make()
	{
		this.m_Default = new chara_attack_rate_mast_VO();
		this.m_Default.common_attack_rate = 100;
		this.m_Default.skill_attack_rate = 100;
		this.m_Default.spe_skill_attack_rate = 100;
	}

	/// <summary>
	/// Returns the first row with this chara_id. With no match it returns the same default object
	/// every time, so changing that object changes every later fallback.
	/// </summary>
	public static chara_attack_rate_mast_VO GetOrDefault(string a_chara_id)
	{
		for (int i = 0; i < chara_attack_rate_mast_Proxy.m_chara_attack_rate_mast_VOs.elements.Count; i++)
		{
			if (chara_attack_rate_mast_Proxy.m_chara_attack_rate_mast_VOs.elements[i].chara_id == a_chara_id)
			{
				return chara_attack_rate_mast_Proxy.m_chara_attack_rate_mast_VOs.elements[i];
			}
		}
		return chara_attack_rate_mast_Proxy.singletonInstance.m_Default;
	}
}
