/// <summary>
/// One serializable row giving a reinforce cost for an experience table type and level.
/// </summary>
[System.Serializable()]
public class accessory_level_mast_VO {
	public string /*text*/ exp_table_type; 
	public uint /*int*/ level; 
	public uint /*int*/ reinforce_cost; 
}
