/*
 * Holds one accessory, owned by the player or fitted to a character, and derives its shown stats
 * from the master record that GetClientMaster loads. Callers fill the plain properties first: the
 * id, level, limit_over and, optionally, chara_VO. Then they call GetClientMaster. After that, the
 * name, description, type checks and buff lookups read m_accessory_mast_VO directly. Every
 * current_* stat and buff value goes through CalculateParameterByLevel. It picks the level and
 * limit over to use and runs that parameter's formula. It adds character bonuses only when this
 * object is the character's own default accessory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// VO( VALUE OBJECT )クラス
public class AccessoryVO
{
	/// <summary>
	/// Sets only the id and count, so every other property keeps its type default: exp_table and
	/// the master record stay null, unlike with the parameterless constructor.
	/// </summary>
	public AccessoryVO(string id,int cnt)
	{
		accessory_id = id;
		count = cnt;

		// A count of 0 is stored as 1, so passing 0 still shows one item; any other value,
		// negatives included, is kept as given.
		if( count == 0 )
		{
			count = 1;
		}
	}

	/// <summary>
	/// Puts every property in an empty state. get_time is the Unix epoch in UTC, exp_table is an
	/// empty list, both check VOs are new instances, and the master record stays null until
	/// GetClientMaster runs, so the stat getters return 0 until then.
	/// </summary>
	public AccessoryVO()
	{
		accessory_uqid = 0L;
		accessory_id = string.Empty;
		is_protect = false;
		is_busy = false;
		get_time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		level = 0;
		max_level = 0;
		exp = 0;
		exp_table = new List<long>();
		material_exp = 0;
		sale_price = 0;
		m_AccessoryPowerUpCheckVO = new AccessoryPowerUpCheckVO();
		m_AccessoryLimitOverCheckVO = new AccessoryLimitOverCheckVO();
		limit_over = 0;
		max_limit_over = 0;
		equip_chara_group_id = null;
		evolution_accessory_id = string.Empty;
		m_accessory_mast_VO = null;
		count = 0;
	}

	// 属性タイプ
	public const string TYPE_EQU = "equ";
	public const string TYPE_SKL = "skl";

	// 固有装備スキルタイプ
	public const string SUB_TYPE_NOR = "nor";	// 攻撃型
	public const string SUB_TYPE_EXP = "exp";	// 味方支援型
	public const string SUB_TYPE_RNK = "rnk";	// 敵妨害型


	public const int RARITY_N = 10;
	public const int RARITY_R = 20;
	public const int RARITY_SR = 30;
	public const int RARITY_UR = 40;


	/// <summary>
	/// Selectors for CalculateParameterByLevel, with one switch case each for the values 0 through
	/// 17.
	/// </summary>
	public const int PARAM_HP = 0;
	public const int PARAM_ATTACK = 1;
	public const int PARAM_DEFENSE = 2;
	public const int PARAM_SPEED = 3;
	public const int PARAM_TECH = 4;
	public const int PARAM_LUCK = 5;
	public const int PARAM_COOL_TIME = 6;
	public const int PARAM_POWER = 7;
	public const int PARAM_CRITICAL = 8;
	public const int PARAM_REVISION = 9;
	public const int PARAM_COUNT = 10;
	public const int PARAM_BUFF_TIME = 11;
	public const int PARAM_PASSIVE_BUFF_PARAM1 = 12;
	public const int PARAM_PASSIVE_BUFF_PARAM2 = 13;
	public const int PARAM_PASSIVE_BUFF_PARAM3 = 14;
	public const int PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM1 = 15;
	public const int PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM2 = 16;
	public const int PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM3 = 17;
	/// <summary>
	/// Number of slots in each passive buff group; the index-based buff getters below map indexes 0
	/// to PASSIVE_BUFF_NUM - 1 onto those slots.
	/// </summary>
	public const int PASSIVE_BUFF_NUM = 3;


	public const int SKILL_TYPE_ATTACK = 0;						// 技_通常 と技_攻撃制限なし時に発動 を表示する
	public const int SKILL_TYPE_SUPPORT = 1;							// 技_タグ と技_攻撃制限なし時に発動を表示する
	public const int SKILL_TYPE_ATTACK_NO_DISPLAY_EFFECT = 2;	// 技_通常 だけ表示する
	public const int SKILL_TYPE_SUPPORT_NO_DISPLAY_EFFECT = 3;		// 技_タグ だけ表示する

	public long accessory_uqid { get; set; }

	/// <summary>
	/// Key that GetClientMaster passes to accessory_mast_Proxy; after changing it, GetClientMaster
	/// must run again or the master-backed members keep describing the old record.
	/// </summary>
	public string accessory_id { get; set; }

	public bool is_protect { get; set; }

	public bool is_busy { get; set; }

	public DateTime get_time { get; set; }

	public int level { get; set; }

	// 装備レベルには表示しない最大レベル
	public int max_level { get; set; }

	public long exp { get; set; }

	public List<long> exp_table { get; set; }

	public ulong material_exp { get; set; }

	public int sale_price { get; set; }

	// to context
	public CharaVO chara_VO { get; set; }

	// to displayed num
	public int count { get; set; }

	public AccessoryPowerUpCheckVO m_AccessoryPowerUpCheckVO { get; set; }

	public AccessoryLimitOverCheckVO m_AccessoryLimitOverCheckVO { get; set; }
	/// <summary>
	/// CalculateParameterByLevel reads this, cast to int, when no explicit limit over is passed and
	/// the accessory is not a character's default.
	/// </summary>
	public uint limit_over { get; set; }
	public int max_limit_over { get; set; }

	public string equip_chara_group_id { get; set; }

	public string evolution_accessory_id { get; set; }

	// others


	public accessory_mast_VO m_accessory_mast_VO { get; private set; }

	// SQ以外もAPIクラスと併用してる箇所がある関係で、API時のVO固定値に設けている。
	#region

	public string accessory_name
	{ get{ return m_accessory_mast_VO.accessory_name; } }

	/// <summary>
	/// Turns each literal backslash-n pair stored in the master text into a real line break;
	/// reading it with no master record loaded throws.
	/// </summary>
	public string accessory_desc
	{ get{ return m_accessory_mast_VO.accessory_desc.Replace("\\n", "\n"); } }

	public string protection_desc
	{ get{ return m_accessory_mast_VO.protection_desc.Replace("\\n", "\n"); } }

	/// <summary>
	/// Casts the master integer straight to Element with no range check, so a value with no named
	/// member passes through unchanged.
	/// </summary>
	public Element element
	{ get{ return (Element)m_accessory_mast_VO.element_type; } }

	/// <summary>
	/// Set only by GetClientMaster and only when the master string is non-empty; otherwise it keeps
	/// its earlier value, which is null on a new object.
	/// </summary>
	public string[] attack_elements { get; private set; }

	public CharacterType character_type
	{ get{ return (CharacterType)m_accessory_mast_VO.chara_type_group; } }

	#endregion


	// other SQ dependency
	// /////////////////////////////////////////////////////////////////////

	public bool is_attack_skill
	{ get{ return m_accessory_mast_VO.accessory_skill_type == SKILL_TYPE_ATTACK || m_accessory_mast_VO.accessory_skill_type == SKILL_TYPE_ATTACK_NO_DISPLAY_EFFECT; } }

	public bool is_support_skill
	{ get{ return m_accessory_mast_VO.accessory_skill_type == SKILL_TYPE_SUPPORT || m_accessory_mast_VO.accessory_skill_type == SKILL_TYPE_SUPPORT_NO_DISPLAY_EFFECT; } }

	/// <summary>
	/// True for skill types 2 and 3, the two variants marked as not showing an effect value.
	/// </summary>
	public bool is_no_display_effect_value
	{ get{ return m_accessory_mast_VO.accessory_skill_type == SKILL_TYPE_ATTACK_NO_DISPLAY_EFFECT || m_accessory_mast_VO.accessory_skill_type == SKILL_TYPE_SUPPORT_NO_DISPLAY_EFFECT; } }

	/// <summary>
	/// The int cast truncates toward zero, so a computed 12.9 shows as 12.
	/// </summary>
	public int current_attack
	{ get{ return (int)CalculateParameterByLevel(PARAM_ATTACK); } }

	public int current_defense
	{ get{ return (int)CalculateParameterByLevel(PARAM_DEFENSE); } }

	public int current_hp
	{ get{ return (int)CalculateParameterByLevel(PARAM_HP); } }

	public int current_tech
	{ get{ return (int)CalculateParameterByLevel(PARAM_TECH); } }

	public int current_speed
	{ get{ return (int)CalculateParameterByLevel(PARAM_SPEED); } }

	public int current_luck
	{ get{ return (int)CalculateParameterByLevel(PARAM_LUCK); } }

	/// <summary>
	/// Sums the three stats after each has been truncated, so 10.6 + 20.6 + 30.6 gives 10 + 20 + 30
	/// = 60, not 61.
	/// </summary>
	public int current_total
	{ get{ return current_attack + current_defense + current_hp; } }

	/// <summary>
	/// Left as float so a fractional result such as 9.5 is not truncated.
	/// </summary>
	public float current_cooltime
	{ get{ return CalculateParameterByLevel(PARAM_COOL_TIME); } }

	public int current_power
	{ get{ return (int)CalculateParameterByLevel(PARAM_POWER); } }

	public int current_revision
	{ get{ return (int)CalculateParameterByLevel(PARAM_REVISION); } }

	public int current_critical
	{ get{ return (int)CalculateParameterByLevel(PARAM_CRITICAL); } }

	public float current_buff_time
	{ get{ return CalculateParameterByLevel(PARAM_BUFF_TIME); } }

	public int current_count
	{ get{ return (int)CalculateParameterByLevel(PARAM_COUNT); } }

	// method
	// /////////////////////////////////////////////////////////////////////

	public void GetClientMaster()
	{
		// Replaces any earlier master record. This must run before the name, description, type and
		// buff members are read, because they dereference the record with no null check.
		m_accessory_mast_VO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(accessory_id);

		if( !m_accessory_mast_VO.attack_elements.IsNullOrNullStringOrEmpty() )
		{
			// Split keeps empty entries, so a trailing comma yields an empty last element.
			attack_elements = m_accessory_mast_VO.attack_elements.Split(',');
		}
	}

	/// <summary>
	/// Returns one stat for a PARAM_* selector. A negative a_level or a_limit_over means "use the
	/// current value". For a character's default accessory that is the character's level and
	/// chara_rank; otherwise it is this object's level and limit_over. For example, the default
	/// accessory of a level-30, rank-2 character, called with no overrides, is computed at level 30
	/// with limit over 2. Returns 0 when no master record is loaded.
	/// </summary>
	public float CalculateParameterByLevel(int parameterType, int a_level = -1, int a_limit_over = -1)
	{
		if( m_accessory_mast_VO == null )
		{
			// errorで返す値なので０を返す。0未満の数はfloatの表示でも0.00f
			return 0f;
		}

		float rankParameter = 0f;

		// 外部から指定がなかったら現在値を計算する
		int rankLevel = level;
		if( a_level >= 0 )
		{
			rankLevel = a_level;
		}
		else if( IsCharaDefaultAccessory() )
		{
			rankLevel = chara_VO.level;
		}
		else
		{
			rankLevel = level;
		}

		int rankLimitOver;
		if( a_limit_over >= 0 )
		{
			rankLimitOver = a_limit_over;
		}
		else if( IsCharaDefaultAccessory() )
		{
			rankLimitOver = chara_VO.chara_rank;
		}
		else
		{
			rankLimitOver = (int)limit_over;
		}

		switch( parameterType )
		{
		// MHP
		case PARAM_HP:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.hp_default,
						m_accessory_mast_VO.hp_max,
						m_accessory_mast_VO.hp_growth_id,
						rankLevel);
			break;

		// 攻撃
		case PARAM_ATTACK:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.attack_default,
						m_accessory_mast_VO.attack_max,
						m_accessory_mast_VO.attack_growth_id,
						rankLevel);
			break;

		// 防御
		case PARAM_DEFENSE:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.defense_default,
						m_accessory_mast_VO.defense_max,
						m_accessory_mast_VO.defense_growth_id,
						rankLevel);
			break;

		// 技巧
		case PARAM_TECH:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.tech_default,
						m_accessory_mast_VO.tech_max,
						m_accessory_mast_VO.tech_growth_id,
						rankLevel);
			break;

		// 速さ
		case PARAM_SPEED:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.speed_default,
						m_accessory_mast_VO.speed_max,
						m_accessory_mast_VO.speed_growth_id,
						rankLevel);
			break;

		// 運
		case PARAM_LUCK:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.luck_default,
						m_accessory_mast_VO.luck_max,
						m_accessory_mast_VO.luck_growth_id,
						rankLevel);
			break;

		// スキルクールタイム
		case PARAM_COOL_TIME:
			// Cool time falls linearly with limit over: a default of 10, cooltime_add of 0.5 and
			// limit over 2 give 10 - 1 = 9 before the character's reduction is subtracted. Nothing
			// clamps the result at zero.
			rankParameter = m_accessory_mast_VO.cooltime_default
							- m_accessory_mast_VO.cooltime_add * rankLimitOver;

			// キャラクタ固有のアクセサリにはスキルクールタイム低減値を足す
			if( IsCharaDefaultAccessory() )
			{
				rankParameter -= chara_VO.GetReviseValue(CharaReviseType.CHAR_SKILL_COOL_TIME_DOWN);
			}
			break;

		// 威力
		case PARAM_POWER:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.power_default,
						m_accessory_mast_VO.power_max,
						m_accessory_mast_VO.power_growth_id,
						rankLevel);

			// キャラクタ固有のアクセサリには威力アップ値を足す
			if( IsCharaDefaultAccessory() )
			{
				// Adds a percentage of the base: a base of 200 with a revise value of 10 becomes
				// 200 + 200 * 10 / 100 = 220.
				rankParameter += rankParameter * chara_VO.GetReviseValue(CharaReviseType.CHAR_SKILL_POWER_UP) / 100f;
			}
			break;

		// クリティカル率
		case PARAM_CRITICAL:
			rankParameter = GrowthUtil.CalcParamByGrowthId(m_accessory_mast_VO.critical_default,
						m_accessory_mast_VO.critical_max,
						m_accessory_mast_VO.critical_growth_id,
						rankLevel);
			break;

		// 励起値
		case PARAM_REVISION:
			// The master values are multiplied by 10000 and truncated to int for the growth
			// calculation, then divided back, which keeps four decimal places: 0.25 goes in as
			// 2500 and comes out as 0.25.
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.revision_default * 10000f),
						(int)(m_accessory_mast_VO.revision_max * 10000f),
						m_accessory_mast_VO.revision_growth_id,
						rankLevel ) / 10000f;

			// キャラクタ固有のアクセサリには励起値アップ値を足す
			if( IsCharaDefaultAccessory() )
			{
				rankParameter += rankParameter * chara_VO.GetReviseValue(CharaReviseType.CHAR_SKILL_POWER_UP) / 100f;
			}
			break;

		// スキルの発動回数
		case PARAM_COUNT:
			// The int cast drops any fraction of the base count, so 2.5 becomes 2; the character
			// bonus is then added without truncation.
			rankParameter = (int)(m_accessory_mast_VO.count_default
							+ m_accessory_mast_VO.count_add * rankLimitOver);

			// キャラクタ固有のアクセサリには発動回数回数を足す
			if( IsCharaDefaultAccessory() )
			{
				rankParameter += chara_VO.GetReviseValue(CharaReviseType.CHAR_SKILL_NUM);
			}
			break;

		// バフ効果時間
		case PARAM_BUFF_TIME:
			// Uses the same 10000 scaling as the revision case, but the character bonus here is
			// added as a flat amount, not as a percentage.
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.buff_time_default * 10000f),
						(int)(m_accessory_mast_VO.buff_time_max * 10000f),
						m_accessory_mast_VO.buff_time_growth_id,
						rankLevel ) / 10000f;

			// キャラクタ固有のアクセサリにはバフ効果時間を足す
			if( IsCharaDefaultAccessory() )
			{
				rankParameter += chara_VO.GetReviseValue(CharaReviseType.CHAR_SKILL_BUFF_TIME_ADD_UP);
			}
			break;

		// 効果 1 - 3、 種族効果 1 - 3
		case PARAM_PASSIVE_BUFF_PARAM1:
			// Passive values add a flat bonus per limit over to the level growth and get no
			// character bonus: a growth result of 0.1, with buff_param_limit_add 0.05 and limit
			// over 2, gives 0.2.
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.buff_param * 10000f),
						(int)(m_accessory_mast_VO.buff_param_max * 10000f),
						m_accessory_mast_VO.buff_param_growth_id,
						rankLevel ) / 10000f
						+ m_accessory_mast_VO.buff_param_limit_add * rankLimitOver;
			break;

		case PARAM_PASSIVE_BUFF_PARAM2:
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.buff_param2 * 10000f),
						(int)(m_accessory_mast_VO.buff_param2_max * 10000f),
						m_accessory_mast_VO.buff_param2_growth_id,
						rankLevel ) / 10000f
						+ m_accessory_mast_VO.buff_param2_limit_add * rankLimitOver;
			break;

		case PARAM_PASSIVE_BUFF_PARAM3:
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.buff_param3 * 10000f),
						(int)(m_accessory_mast_VO.buff_param3_max * 10000f),
						m_accessory_mast_VO.buff_param3_growth_id,
						rankLevel ) / 10000f
						+ m_accessory_mast_VO.buff_param3_limit_add * rankLimitOver;
			break;

		case PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM1:
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.chara_type_buff_param * 10000f),
						(int)(m_accessory_mast_VO.chara_type_buff_param_max * 10000f),
						m_accessory_mast_VO.chara_type_buff_param_growth_id,
						rankLevel ) / 10000f
						+ m_accessory_mast_VO.chara_type_buff_param_limit_add * rankLimitOver;
			break;

		case PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM2:
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.chara_type_buff_param2 * 10000f),
						(int)(m_accessory_mast_VO.chara_type_buff_param2_max * 10000f),
						m_accessory_mast_VO.chara_type_buff_param2_growth_id,
						rankLevel ) / 10000f
						+ m_accessory_mast_VO.chara_type_buff_param2_limit_add * rankLimitOver;
			break;

		case PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM3:
			rankParameter = GrowthUtil.CalcParamByGrowthId( (int)(m_accessory_mast_VO.chara_type_buff_param3 * 10000f),
						(int)(m_accessory_mast_VO.chara_type_buff_param3_max * 10000f),
						m_accessory_mast_VO.chara_type_buff_param3_growth_id,
						rankLevel ) / 10000f
						+ m_accessory_mast_VO.chara_type_buff_param3_limit_add * rankLimitOver;
			break;
		}

		// A selector with no case leaves the initial 0.
		return rankParameter;
	}

	private bool IsCharaDefaultAccessory()
	{
		// The casts to object force a reference comparison, so only the exact instance held as the
		// character's accessory_default counts, not a copy with the same id. With no chara_VO this
		// is false and no character bonus applies.
		return chara_VO != null && (object)chara_VO.accessory_default == (object)this;
	}

	// 装備かスキルか判断する
	public bool IsSkill()
	{
		// Compares against the TYPE_* string constants; this throws if the master record has not
		// been loaded.
		return m_accessory_mast_VO.accessory_type == TYPE_SKL;
	}

	// 装備かスキルか判断する
	public bool IsEquip()
	{
		return m_accessory_mast_VO.accessory_type == TYPE_EQU;
	}

	// パッシブ効果を持つか判断する
	public bool HasPassiveBuff()
	{
		// True as soon as any one of the six buff id fields, three plain and three character-type,
		// holds an id.
		if( !m_accessory_mast_VO.buff_id.IsNullOrNullStringOrEmpty()
		||	!m_accessory_mast_VO.buff_id2.IsNullOrNullStringOrEmpty()
		||	!m_accessory_mast_VO.buff_id3.IsNullOrNullStringOrEmpty()
		||	!m_accessory_mast_VO.chara_type_buff_id.IsNullOrNullStringOrEmpty()
		||	!m_accessory_mast_VO.chara_type_buff_id2.IsNullOrNullStringOrEmpty()
		||	!m_accessory_mast_VO.chara_type_buff_id3.IsNullOrNullStringOrEmpty() )
		{
			return true;
		}

		return false;
	}

	public string GetPussiveBuffID(int index)
	{
		// Indexes 0 to 2 pick the first, second and third buff; any other index falls back to the
		// first.
		switch( index )
		{
		case 0:
			return m_accessory_mast_VO.buff_id;
		case 1:
			return m_accessory_mast_VO.buff_id2;
		case 2:
			return m_accessory_mast_VO.buff_id3;
		default:
			return m_accessory_mast_VO.buff_id;
		}
	}

	public float GetCurrentBuffParams(int index)
	{
		// Same index mapping as GetPussiveBuffID; each value is computed at the current level and
		// limit over.
		switch( index )
		{
		case 0:
			return CalculateParameterByLevel(PARAM_PASSIVE_BUFF_PARAM1);
		case 1:
			return CalculateParameterByLevel(PARAM_PASSIVE_BUFF_PARAM2);
		case 2:
			return CalculateParameterByLevel(PARAM_PASSIVE_BUFF_PARAM3);
		default:
			return CalculateParameterByLevel(PARAM_PASSIVE_BUFF_PARAM1);
		}
	}

	public string GetCharaTypeBuffID(int index)
	{
		switch( index )
		{
		case 0:
			return m_accessory_mast_VO.chara_type_buff_id;
		case 1:
			return m_accessory_mast_VO.chara_type_buff_id2;
		case 2:
			return m_accessory_mast_VO.chara_type_buff_id3;
		default:
			return m_accessory_mast_VO.buff_id;
		}
	}

	public float GetCurrentCharaTypeBuffParam(int index)
	{
		// Indexes outside 0 to 2 fall back to the first character-type parameter.
		switch( index )
		{
		case 0:
			return CalculateParameterByLevel(PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM1);
		case 1:
			return CalculateParameterByLevel(PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM2);
		case 2:
			return CalculateParameterByLevel(PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM3);
		default:
			return CalculateParameterByLevel(PARAM_PASSIVE_CHARA_TYPE_BUFF_PARAM1);
		}
	}
}
