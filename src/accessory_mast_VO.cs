/// <summary>
/// One row of the accessory master table, made serializable so Unity can store it in an asset.
/// </summary>
[System.Serializable()]
public class accessory_mast_VO {
	public string /*text*/ accessory_id; 
	public string /*text*/ accessory_name; 
	public string /*text*/ accessory_desc; 
	public string /*text*/ accessory_type; 
	public string /*text*/ accessory_sub_type; 
	public int /*int*/ accessory_skill_type; 
	public uint /*int*/ rarity; 
	public uint /*int*/ element_type; 
	/// <summary>
	/// The column kind is comma, so this string holds comma-separated values kept as one unparsed
	/// string.
	/// </summary>
	public string /*comma*/ attack_elements; 
	public string /*text*/ battle_icon_id; 
	/// <summary>
	/// Holds an id that refers to a row of the motion master table.
	/// </summary>
	public string /*id_ref_motion_mast*/ motion_id; 
	/// <summary>
	/// Most stats come as a default value, a max value and a growth id that links to a growth
	/// table.
	/// </summary>
	public int /*int*/ power_default; 
	public int /*int*/ critical_default; 
	public float /*float*/ buff_time_default; 
	public float /*float*/ cooltime_default; 
	public float /*float*/ count_default; 
	public float /*float*/ revision_default; 
	public uint /*int*/ through; 
	public string /*text*/ characteristic; 
	public int /*int*/ power_max; 
	public int /*int*/ critical_max; 
	public float /*float*/ buff_time_max; 
	public float /*float*/ revision_max; 
	public string /*text*/ power_growth_id; 
	public string /*text*/ critical_growth_id; 
	public string /*text*/ buff_time_growth_id; 
	public string /*text*/ revision_growth_id; 
	public float /*float*/ cooltime_add; 
	public int /*int*/ count_add; 
	public int /*int*/ hp_default; 
	public int /*int*/ attack_default; 
	public int /*int*/ defense_default; 
	public int /*int*/ tech_default; 
	public int /*int*/ speed_default; 
	public int /*int*/ luck_default; 
	public int /*int*/ hp_max; 
	public int /*int*/ attack_max; 
	public int /*int*/ defense_max; 
	public int /*int*/ tech_max; 
	public int /*int*/ speed_max; 
	public int /*int*/ luck_max; 
	public string /*text*/ hp_growth_id; 
	public string /*text*/ attack_growth_id; 
	public string /*text*/ defense_growth_id; 
	public string /*text*/ tech_growth_id; 
	public string /*text*/ speed_growth_id; 
	public string /*text*/ luck_growth_id; 
	public uint /*int*/ no; 
	/// <summary>
	/// Unsigned, so negative values cannot be stored here.
	/// </summary>
	public uint /*int*/ max_limit_over; 
	public string /*text*/ chara_id; 
	public string /*text*/ buff_id; 
	public float /*float*/ buff_param; 
	public float /*float*/ buff_param_max; 
	public string /*text*/ buff_param_growth_id; 
	public float /*float*/ buff_param_limit_add; 
	public string /*text*/ buff_id2; 
	public float /*float*/ buff_param2; 
	public float /*float*/ buff_param2_max; 
	public string /*text*/ buff_param2_growth_id; 
	public float /*float*/ buff_param2_limit_add; 
	public string /*text*/ buff_id3; 
	public float /*float*/ buff_param3; 
	public float /*float*/ buff_param3_max; 
	public string /*text*/ buff_param3_growth_id; 
	public string /*text*/ protection_desc; 
	public float /*float*/ buff_param3_limit_add; 
	public uint /*int*/ lv_default; 
	public uint /*int*/ lv_per_maxlimit; 
	public int /*int*/ sell_price; 
	public int /*int*/ chara_type_group; 
	public string /*text*/ chara_type_buff_id; 
	public float /*float*/ chara_type_buff_param; 
	public float /*float*/ chara_type_buff_param_max; 
	public string /*text*/ chara_type_buff_param_growth_id; 
	public float /*float*/ chara_type_buff_param_limit_add; 
	public string /*text*/ chara_type_buff_id2; 
	public float /*float*/ chara_type_buff_param2; 
	public float /*float*/ chara_type_buff_param2_max; 
	public string /*text*/ chara_type_buff_param2_growth_id; 
	public float /*float*/ chara_type_buff_param2_limit_add; 
	public string /*text*/ chara_type_buff_id3; 
	public float /*float*/ chara_type_buff_param3; 
	public float /*float*/ chara_type_buff_param3_max; 
	public string /*text*/ chara_type_buff_param3_growth_id; 
	public float /*float*/ chara_type_buff_param3_limit_add; 
}
