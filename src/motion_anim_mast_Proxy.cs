/*
 * Builds per-character animation and effect-offset maps from the motion animation table. The first
 * row is special: its field values become the keys, and each later row maps those keys to its own
 * values. Get_anim and Get_anim_offset look up a character and a key and fall back to the given
 * key or default offset when either is missing. The load callback creates the singleton, stores
 * the rows, runs mfDebugParamSet and then Make; every static lookup reads through
 * singletonInstance and throws NullReferenceException before that.
 */
using System.Collections.Generic;

public class motion_anim_mast_Proxy
{
	public static void mfLoadAsync ()
	{
		 ResourceUtil.LoadExcelMasterAny<motion_anim_mast_VOs>("motion_anim_mast_VOs",delegate(motion_anim_mast_VOs aValue) {
			singletonInstance = new motion_anim_mast_Proxy();
			singletonInstance.m_motion_anim_mast_VOs_local = aValue;

			singletonInstance.mfDebugParamSet();
			// Make must follow the assignment above, since it returns at once while
			// singletonInstance is null.
			Make();
		});
	}
	
	public static bool mfIsLoadFinish()
	{
		return (singletonInstance != null);
	}
	
	void mfDebugParamSet()
	{		
	}

	static private void Make()
	{
		// Guards against a call before load; nothing is built then, and both maps stay null.
		if (singletonInstance == null) {
			return;
		}
		// Fresh maps on each run, so running Make again rebuilds them from the rows instead of
		// adding to the old ones.
		singletonInstance.m_Dictionary_local = new Dictionary<string, Dictionary <string, string>> ();
		singletonInstance.m_DictionaryOffst_local = new Dictionary <string, Dictionary <string, float>> ();

		// The table needs at least one row; an empty list throws ArgumentOutOfRangeException here.
		// The first row's values serve as the keys for every other row.
		motion_anim_mast_VO first = singletonInstance.m_motion_anim_mast_VOs_local.elements[0];
		// Starts at 1 so the first row is never entered as a character of its own.
		for(int index = 1; index < singletonInstance.m_motion_anim_mast_VOs_local.elements.Count; index++){
			motion_anim_mast_VO monster = singletonInstance.m_motion_anim_mast_VOs_local.elements[index];
			
			// Only the first row for each chara_id is used; later rows with the same chara_id are
			// skipped.
			if (!singletonInstance.m_Dictionary_local.ContainsKey(monster.chara_id)){
				// Dictionary.Add throws on a null or repeated key, so the first row's values in
				// the columns a row fills must be filled and distinct.
				Dictionary<string, string> controlMap = new Dictionary<string, string>();
				// Each column is added only when this row fills it, keyed by the first row's value
				// in the same column; if the first row's move is "Run" and this row's is
				// "c01_run", Get_anim(chara, "Run") returns "c01_run".
				if (!string.IsNullOrEmpty(monster.move)){
					controlMap.Add(first.move,monster.move);
				}
				// Attack steps 1 to 5 follow the same pattern: two animation columns, then the
				// effect column.
				if (!string.IsNullOrEmpty(monster.attack1_1)){
					controlMap.Add(first.attack1_1,monster.attack1_1);
				}
				if (!string.IsNullOrEmpty(monster.attack1_2)){
					controlMap.Add(first.attack1_2,monster.attack1_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack1)){
					controlMap.Add(first.effect_attack1,monster.effect_attack1);
				}
				if (!string.IsNullOrEmpty(monster.attack2_1)){
					controlMap.Add(first.attack2_1,monster.attack2_1);
				}
				if (!string.IsNullOrEmpty(monster.attack2_2)){
					controlMap.Add(first.attack2_2,monster.attack2_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack2)){
					controlMap.Add(first.effect_attack2,monster.effect_attack2);
				}
				if (!string.IsNullOrEmpty(monster.attack3_1)){
					controlMap.Add(first.attack3_1,monster.attack3_1);
				}
				if (!string.IsNullOrEmpty(monster.attack3_2)){
					controlMap.Add(first.attack3_2,monster.attack3_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack3)){
					controlMap.Add(first.effect_attack3,monster.effect_attack3);
				}
				if (!string.IsNullOrEmpty(monster.attack4_1)){
					controlMap.Add(first.attack4_1,monster.attack4_1);
				}
				if (!string.IsNullOrEmpty(monster.attack4_2)){
					controlMap.Add(first.attack4_2,monster.attack4_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack4)){
					controlMap.Add(first.effect_attack4,monster.effect_attack4);
				}
				if (!string.IsNullOrEmpty(monster.attack5_1)){
					controlMap.Add(first.attack5_1,monster.attack5_1);
				}
				if (!string.IsNullOrEmpty(monster.attack5_2)){
					controlMap.Add(first.attack5_2,monster.attack5_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack5)){
					controlMap.Add(first.effect_attack5,monster.effect_attack5);
				}
				// The two extra attacks use the same pattern.
				if (!string.IsNullOrEmpty(monster.ex_attack1_1)){
					controlMap.Add(first.ex_attack1_1,monster.ex_attack1_1);
				}
				if (!string.IsNullOrEmpty(monster.ex_attack1_2)){
					controlMap.Add(first.ex_attack1_2,monster.ex_attack1_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_ex_attack1)){
					controlMap.Add(first.effect_ex_attack1,monster.effect_ex_attack1);
				}
				if (!string.IsNullOrEmpty(monster.ex_attack2_1)){
					controlMap.Add(first.ex_attack2_1,monster.ex_attack2_1);
				}
				if (!string.IsNullOrEmpty(monster.ex_attack2_2)){
					controlMap.Add(first.ex_attack2_2,monster.ex_attack2_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_ex_attack2)){
					controlMap.Add(first.effect_ex_attack2,monster.effect_ex_attack2);
				}
				// Charge attacks exist only for attack 1 and attack 3.
				if (!string.IsNullOrEmpty(monster.attack1_charge)){
					controlMap.Add(first.attack1_charge,monster.attack1_charge);
				}
				if (!string.IsNullOrEmpty(monster.attack1_charge_2)){
					controlMap.Add(first.attack1_charge_2,monster.attack1_charge_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack1_charge)){
					controlMap.Add(first.effect_attack1_charge,monster.effect_attack1_charge);
				}
				if (!string.IsNullOrEmpty(monster.attack3_charge)){
					controlMap.Add(first.attack3_charge,monster.attack3_charge);
				}
				if (!string.IsNullOrEmpty(monster.attack3_charge_2)){
					controlMap.Add(first.attack3_charge_2,monster.attack3_charge_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack3_charge)){
					controlMap.Add(first.effect_attack3_charge,monster.effect_attack3_charge);
				}
				// Slash down, thrust and skill attack each add two animations and an effect, as do
				// upper and skill magic further on.
				if (!string.IsNullOrEmpty(monster.slash_down_1)){
					controlMap.Add(first.slash_down_1,monster.slash_down_1);
				}
				if (!string.IsNullOrEmpty(monster.slash_down_2)){
					controlMap.Add(first.slash_down_2,monster.slash_down_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_slash_down)){
					controlMap.Add(first.effect_slash_down,monster.effect_slash_down);
				}
				if (!string.IsNullOrEmpty(monster.thrust_1)){
					controlMap.Add(first.thrust_1,monster.thrust_1);
				}
				if (!string.IsNullOrEmpty(monster.thrust_2)){
					controlMap.Add(first.thrust_2,monster.thrust_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_thrust)){
					controlMap.Add(first.effect_thrust,monster.effect_thrust);
				}
				if (!string.IsNullOrEmpty(monster.skill_attack_1)){
					controlMap.Add(first.skill_attack_1,monster.skill_attack_1);
				}
				if (!string.IsNullOrEmpty(monster.skill_attack_2)){
					controlMap.Add(first.skill_attack_2,monster.skill_attack_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_skill_attack)){
					controlMap.Add(first.effect_skill_attack,monster.effect_skill_attack);
				}
				// Dash has three animation columns, dash_1, dash_2 and dash_attack, with one
				// effect.
				if (!string.IsNullOrEmpty(monster.dash_1)){
					controlMap.Add(first.dash_1,monster.dash_1);
				}
				if (!string.IsNullOrEmpty(monster.dash_2)){
					controlMap.Add(first.dash_2,monster.dash_2);
				}
				if (!string.IsNullOrEmpty(monster.dash_attack)){
					controlMap.Add(first.dash_attack,monster.dash_attack);
				}
				if (!string.IsNullOrEmpty(monster.effect_dash_attack)){
					controlMap.Add(first.effect_dash_attack,monster.effect_dash_attack);
				}
				if (!string.IsNullOrEmpty(monster.upper1_1)){
					controlMap.Add(first.upper1_1,monster.upper1_1);
				}
				if (!string.IsNullOrEmpty(monster.upper1_2)){
					controlMap.Add(first.upper1_2,monster.upper1_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_upper1)){
					controlMap.Add(first.effect_upper1,monster.effect_upper1);
				}
				if (!string.IsNullOrEmpty(monster.skill_magic_1)){
					controlMap.Add(first.skill_magic_1,monster.skill_magic_1);
				}
				if (!string.IsNullOrEmpty(monster.skill_magic_2)){
					controlMap.Add(first.skill_magic_2,monster.skill_magic_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_skill_magic)){
					controlMap.Add(first.effect_skill_magic,monster.effect_skill_magic);
				}
				// These three columns stand alone, with no effect column and no offset.
				if (!string.IsNullOrEmpty(monster.special_attack)){
					controlMap.Add(first.special_attack,monster.special_attack);
				}
				if (!string.IsNullOrEmpty(monster.thrust_3)){
					controlMap.Add(first.thrust_3,monster.thrust_3);
				}
				if (!string.IsNullOrEmpty(monster.guard)){
					controlMap.Add(first.guard,monster.guard);
				}
				// The two param groups follow the same pattern as the attacks.
				if (!string.IsNullOrEmpty(monster.param1_1)){
					controlMap.Add(first.param1_1,monster.param1_1);
				}
				if (!string.IsNullOrEmpty(monster.param1_2)){
					controlMap.Add(first.param1_2,monster.param1_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_param1)){
					controlMap.Add(first.effect_param1,monster.effect_param1);
				}
				if (!string.IsNullOrEmpty(monster.param2_1)){
					controlMap.Add(first.param2_1,monster.param2_1);
				}
				if (!string.IsNullOrEmpty(monster.param2_2)){
					controlMap.Add(first.param2_2,monster.param2_2);
				}
				if (!string.IsNullOrEmpty(monster.effect_param2)){
					controlMap.Add(first.effect_param2,monster.effect_param2);
				}

				// Stored even when no column was filled, so the character is known but every
				// Get_anim call for it returns the key unchanged.
				singletonInstance.m_Dictionary_local.Add(monster.chara_id, controlMap);

				// Uses the effect columns only, keyed the same way; an offset is kept only when
				// the matching effect name is filled, so an offset next to an empty effect is
				// dropped.
				Dictionary<string, float> controlMapOffset = new Dictionary<string, float>();
				if (!string.IsNullOrEmpty(monster.effect_attack1)){
					controlMapOffset.Add(first.effect_attack1,monster.effect_attack1_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack2)){
					controlMapOffset.Add(first.effect_attack2,monster.effect_attack2_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack3)){
					controlMapOffset.Add(first.effect_attack3,monster.effect_attack3_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack4)){
					controlMapOffset.Add(first.effect_attack4,monster.effect_attack4_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack5)){
					controlMapOffset.Add(first.effect_attack5,monster.effect_attack5_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_ex_attack1)){
					controlMapOffset.Add(first.effect_ex_attack1,monster.effect_ex_attack1_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_ex_attack2)){
					controlMapOffset.Add(first.effect_ex_attack2,monster.effect_ex_attack2_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack1_charge)){
					controlMapOffset.Add(first.effect_attack1_charge,monster.effect_attack1_charge_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_attack3_charge)){
					controlMapOffset.Add(first.effect_attack3_charge,monster.effect_attack3_charge_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_slash_down)){
					controlMapOffset.Add(first.effect_slash_down,monster.effect_slash_down_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_thrust)){
					controlMapOffset.Add(first.effect_thrust,monster.effect_thrust_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_skill_attack)){
					controlMapOffset.Add(first.effect_skill_attack,monster.effect_skill_attack_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_dash_attack)){
					controlMapOffset.Add(first.effect_dash_attack,monster.effect_dash_attack_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_upper1)){
					controlMapOffset.Add(first.effect_upper1,monster.effect_upper1_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_skill_magic)){
					controlMapOffset.Add(first.effect_skill_magic,monster.effect_skill_magic_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_param1)){
					controlMapOffset.Add(first.effect_param1,monster.effect_param1_offset);
				}
				if (!string.IsNullOrEmpty(monster.effect_param2)){
					controlMapOffset.Add(first.effect_param2,monster.effect_param2_offset);
				}

				// Entered for the same characters as the animation map, so both maps hold the same
				// chara_ids.
				singletonInstance.m_DictionaryOffst_local.Add(monster.chara_id, controlMapOffset);
			}
		}
	}

	/// <summary>
	/// Returns the raw row for a chara_id, or null; it reads the table, not the built maps.
	/// </summary>
	public static motion_anim_mast_VO Get_motion_anim_VO_From_id(string a_id)
	{
		return singletonInstance.Get_motion_anim_VO_From_id_local(a_id);
	}

	/// <summary>
	/// Scans from index 0, so unlike Make it can return the first row when its chara_id matches.
	/// </summary>
	public motion_anim_mast_VO Get_motion_anim_VO_From_id_local(string a_id)
	{
		for(int index = 0; index < this.m_motion_anim_mast_VOs_local.elements.Count; index++){
			if (this.m_motion_anim_mast_VOs_local.elements[index].chara_id == a_id){
				return this.m_motion_anim_mast_VOs_local.elements[index];
			}
		}
		return null;
	}

	public static string Get_anim(string char_id, string a_anim_id)
	{
		return singletonInstance.Get_anim_local(char_id, a_anim_id);
	}

	/// <summary>
	/// An unknown character or a key the character lacks returns the key itself, so Get_anim("x",
	/// "Run") with no row for "x" gives "Run".
	/// </summary>
	public string Get_anim_local(string char_id, string a_anim_id)
	{
		if (m_Dictionary_local.ContainsKey(char_id) && m_Dictionary_local[char_id].ContainsKey(a_anim_id)) {
			return m_Dictionary_local[char_id][a_anim_id];
		}
		return a_anim_id;
	}

	public static float Get_anim_offset(string char_id, string a_anim_id, float a_default_offset)
	{
		return singletonInstance.Get_anim_offset_local(char_id, a_anim_id, a_default_offset);
	}

	public float Get_anim_offset_local(string char_id, string a_anim_id, float a_default_offset)
	{
		// The IsNullOrEmpty test keeps a null id away from ContainsKey, which throws on null; a
		// null or empty id gets the default offset.
		if (m_DictionaryOffst_local.ContainsKey(char_id) && (!string.IsNullOrEmpty(a_anim_id)) && m_DictionaryOffst_local[char_id].ContainsKey(a_anim_id)) {
			return m_DictionaryOffst_local[char_id][a_anim_id];
		}
		// Used when the character, the key, or a filled effect for that key is missing.
		return a_default_offset;
	}

	/// <summary>
	/// Set by the load callback; mfIsLoadFinish only checks it for null.
	/// </summary>
	private static motion_anim_mast_Proxy singletonInstance;
	
	/// <summary>
	/// All rows, including the first row whose values are the keys.
	/// </summary>
	public motion_anim_mast_VOs m_motion_anim_mast_VOs_local;
	/// <summary>
	/// chara_id to (first-row animation value to this character's animation value).
	/// </summary>
	public Dictionary <string, Dictionary <string, string>> m_Dictionary_local;
	/// <summary>
	/// chara_id to (first-row effect value to this character's offset for that effect).
	/// </summary>
	public Dictionary <string, Dictionary <string, float>> m_DictionaryOffst_local;
}
