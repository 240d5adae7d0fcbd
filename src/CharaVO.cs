/*
 * Holds one owned character's saved state (identifiers, rank, level, experience tables, trust,
 * released soul ids and equipped slots) together with the master-data records that describe that
 * character. GetClientMaster resolves those records from chara_id and costume_id, so call it after
 * those fields and slot are set and before reading any derived stat. Most getters below
 * dereference m_chara_mast_VO or m_chara_special_skill_level_mast_VO without a check. Each stat is
 * the level growth from the master record, plus flat soul bonuses summed from release_soul_id,
 * plus accessory values that gain a multiplier when the accessory's element matches the
 * character's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharaVO
{
    public const string STATUS_NORMAL = "normal";
    public const string STATUS_FATIGUE = "fatigue";
    public const string STATUS_LEFT = "left";
    /// <summary>
    /// Trust-level thresholds read by GetReleasedSlotCount; each one is the first trust level at
    /// which that slot count is reached.
    /// </summary>
    public const int TRUST_LEVEL_RELEASE_SLOT4 = 10;
    public const int TRUST_LEVEL_RELEASE_SLOT5 = 20;
    public const int TRUST_LEVEL_RELEASE_SLOT6 = 45;

    /// <summary>
    /// Display mapping for move speed: m_RangeDiff equals 120 - 59, so raw speeds 59 to 120 map
    /// linearly onto 50 to 100.
    /// </summary>
    const int m_MinCharaMoveSpeed = 59;
    const int m_MaxCharaMoveSpeed = 120;
    const int m_AdjustedSpeedMin = 50;
    const int m_AdjustedSpeedMax = 100;
    const int m_RangeDiff = 61;

    /// <summary>
    /// Integer math truncates. 59 gives 50, 120 gives 61*50/61+50 = 100, and 90 gives 31*50/61 =
    /// 25, plus 50 = 75. Inputs below 59 are not clamped: 0 gives -2950/61, which truncates toward
    /// zero to -48, so the result is 2.
    /// </summary>
    public static string GetCharaCalculationSpeedText(int a_speed)
    {
        return (((a_speed - m_MinCharaMoveSpeed) * m_AdjustedSpeedMin) / m_RangeDiff + m_AdjustedSpeedMin).ToString();
    }

    /// <summary>
    /// A fresh instance has empty strings, empty lists and null master records. Loops over slot or
    /// release_soul_id therefore run zero times until GetClientMaster and server data fill them.
    /// trust_state, count, total_power, burnish_flg and super_skill_attack_elements keep their
    /// language defaults.
    /// </summary>
    public CharaVO()
    {
        chara_id = string.Empty;
        chara_group_id = string.Empty;
        chara_rank = 0;
        max_chara_rank = 0;
        chara_rank_exp = 0;
        chara_rank_exp_table = new List<long>();
        is_busy = false;
        is_salvage = false;
        get_time = 0;
        level = 0;
        max_level = 0;
        exp = 0;
        exp_table = new List<long>();
        trust_level = 0;
        max_trust_level = 0;
        trust_exp = 0;
        trust_exp_table = new List<long>();
        release_soul_id = new List<string>();
        soulSheet = new List<SoulSheetVO>();
        status = string.Empty;
        slot = new List<CharaSlotVO>();
        accessory_default = new AccessoryVO();
        chara_story = new CharaStoryListVO();
        costume_id = string.Empty;
        background_id = string.Empty;
        m_chara_mast_VO = null;
        m_chara_special_skill_level_mast_VO = null;
        m_chara_leader_skill_level_mast_VOs = new List<chara_leader_skill_level_mast_VO>();
        m_chara_default_skill_mast_VO = null;
        m_chara_image_position_mast_VO = null;
        m_chara_touch_rect_mast_VOs = new List<chara_touch_rect_mast_VO>();
        m_chara_zoom_rect_mast_VOs = new List<chara_zoom_rect_mast_VO>();
        m_chara_voice_mast_VOs = new List<chara_voice_mast_VO>();
        m_chara_attack_rate_mast_VO = null;
        IsLeader = false;
        IsNew = false;
    }

    /// <summary>
    /// Shallow copy: every list and record reference is shared with origin. Adding a soul id or
    /// changing a slot through the copy also changes origin. count, total_power and
    /// super_skill_attack_elements are not copied and stay at their defaults.
    /// </summary>
    public CharaVO(CharaVO origin)
    {
        chara_id = origin.chara_id;
        chara_group_id = origin.chara_group_id;
        chara_rank = origin.chara_rank;
        max_chara_rank = origin.max_chara_rank;
        chara_rank_exp = origin.chara_rank_exp;
        chara_rank_exp_table = origin.chara_rank_exp_table;
        is_busy = origin.is_busy;
        is_salvage = origin.is_salvage;
        get_time = origin.get_time;
        level = origin.level;
        max_level = origin.max_level;
        exp = origin.exp;
        exp_table = origin.exp_table;
        trust_state = origin.trust_state;
        trust_level = origin.trust_level;
        max_trust_level = origin.max_trust_level;
        trust_exp = origin.trust_exp;
        trust_exp_table = origin.trust_exp_table;
        release_soul_id = origin.release_soul_id;
        soulSheet = origin.soulSheet;
        status = origin.status;
        slot = origin.slot;
        accessory_default = origin.accessory_default;
        chara_story = origin.chara_story;
        costume_id = origin.costume_id;
        background_id = origin.background_id;
        burnish_flg = origin.burnish_flg;
        m_chara_mast_VO = origin.m_chara_mast_VO;
        m_chara_special_skill_level_mast_VO = origin.m_chara_special_skill_level_mast_VO;
        m_chara_leader_skill_level_mast_VOs = origin.m_chara_leader_skill_level_mast_VOs;
        m_chara_default_skill_mast_VO = origin.m_chara_default_skill_mast_VO;
        m_chara_image_position_mast_VO = origin.m_chara_image_position_mast_VO;
        m_chara_touch_rect_mast_VOs = origin.m_chara_touch_rect_mast_VOs;
        m_chara_zoom_rect_mast_VOs = origin.m_chara_zoom_rect_mast_VOs;
        m_chara_voice_mast_VOs = origin.m_chara_voice_mast_VOs;
        m_chara_attack_rate_mast_VO = origin.m_chara_attack_rate_mast_VO;
        IsLeader = origin.IsLeader;
        IsNew = origin.IsNew;
    }

    // ** not null
    public string chara_id
    {
        set;
        get;
    }

    // ** not null
    public string chara_group_id
    {
        set;
        get;
    }

    // ** not null
    public int chara_rank
    {
        set;
        get;
    }

    // ** not null
    public int max_chara_rank
    {
        set;
        get;
    }

    // ** not null
    public long chara_rank_exp
    {
        set;
        get;
    }

    // ** not null
    public List<long> chara_rank_exp_table
    {
        set;
        get;
    }

    // ** not null
    public bool is_busy
    {
        set;
        get;
    }

    // ** not null
    public bool is_salvage
    {
        set;
        get;
    }

    // ** not null
    public long get_time
    {
        set;
        get;
    }

    // ** not null
    public int level
    {
        set;
        get;
    }

    // ** not null
    public int max_level
    {
        set;
        get;
    }

    // ** not null
    public long exp
    {
        set;
        get;
    }

    // ** not null
    public List<long> exp_table
    {
        set;
        get;
    }

    // ** not null
    public int trust_level
    {
        set;
        get;
    }

    // ** not null
    public int trust_state
    {
        set;
        get;
    }

    // ** not null
    public int max_trust_level
    {
        set;
        get;
    }

    // ** not null
    public long trust_exp
    {
        set;
        get;
    }

    // ** not null
    public List<long> trust_exp_table
    {
        set;
        get;
    }

    // ** null allowed
    public List<string> release_soul_id
    {
        set;
        get;
    }

    // ** not null
    public string status
    {
        set;
        get;
    }

    // ** null allowed
    public AccessoryVO accessory_default
    {
        set;
        get;
    }

    // ** null allowed
    public List<CharaSlotVO> slot
    {
        set;
        get;
    }

    // ** null allowed
    public CharaStoryListVO chara_story
    {
        set;
        get;
    }

    public string costume_id
    {
        set;
        get;
    }

    public string background_id
    {
        set;
        get;
    }

    public int count
    {
        set;
        get;
    }

    /// <summary>
    /// SoulSheet
    /// </summary>

    // ** null allowed
    public List<SoulSheetVO> soulSheet { get; set; }

    // ** not null
    public int total_power { set; get; }

    public bool burnish_flg
    {
        set;
        get;
    }

    public string m_CharacterTypeString
    {
        get
        {
            // Requires m_chara_mast_VO to be loaded; the type id from the master record is turned
            // into a display name.
            return chara_sort_mast_Proxy.GetTypeNameByID(m_chara_mast_VO.chara_type);
        }
    }

    public CharacterType m_CharacterType
    {
        get
        {
            return chara_sort_mast_Proxy.GetMainTypeFromCharaType(m_chara_mast_VO.chara_type);
        }
    }

    public int m_CharacterTypeIndex
    {
        // The enum cast gives the numeric value of the main type, for use as an array or tab
        // index.
        get
        {
            // ナンタラカンタラして長くなるのが嫌だったので、キャスト処理で実装した。
            return (int)chara_sort_mast_Proxy.GetMainTypeFromCharaType(m_chara_mast_VO.chara_type);
        }
    }

    public Element element
    {
        get
        {
            // Walks every Element value and returns the one whose numeric value equals the
            // master's element_type. Any unmatched id yields Element.NON, which the accessory
            // bonus code treats as "no element match possible".
            foreach(object val in Enum.GetValues(typeof(Element)))
            {
                if((int)val == m_chara_mast_VO.element_type)
                {
                    return (Element)val;
                }
            }
            return Element.NON;
        }
    }

    public chara_mast_VO m_chara_mast_VO
    {
        get;
        set;
    }

    public chara_special_skill_level_mast_VO m_chara_special_skill_level_mast_VO
    {
        get;
        private set;
    }

    /// <summary>
    /// Filled only by GetClientMaster, and only when the master's attack_elements string is
    /// non-empty. Otherwise it keeps its previous value, which is null on a new instance.
    /// </summary>
    public string[] super_skill_attack_elements
    {
        get;
        private set;
    }

    public List<chara_leader_skill_level_mast_VO> m_chara_leader_skill_level_mast_VOs
    {
        get;
        set;
    }

    public accessory_mast_VO m_chara_default_skill_mast_VO
    {
        get;
        set;
    }

    public chara_image_position_mast_VO m_chara_image_position_mast_VO
    {
        get;
        set;
    }


    public List<chara_touch_rect_mast_VO> m_chara_touch_rect_mast_VOs
    {
        get;
        set;
    }

    public List<chara_zoom_rect_mast_VO> m_chara_zoom_rect_mast_VOs
    {
        get;
        set;
    }

    public List<chara_voice_mast_VO> m_chara_voice_mast_VOs
    {
        get;
        set;
    }

    public chara_attack_rate_mast_VO m_chara_attack_rate_mast_VO
    {
        get;
        set;
    }

    public bool IsLeader
    {
        get;
        set;
    }

    public bool IsNew
    {
        get;
        set;
    }

    public string voice_key_id
    {
        get
        {
            // コスチュームの指定が存在していたらコスチュームで
            if (!string.IsNullOrEmpty(costume_id))
            {
                return costume_id;
            }
            // していなかったらキャラクター名で
            return chara_id;
        }
    }

    #region param
    public int current_attack
    {
        get
        {
            // Attack and defense are floored at 0 when negative accessory values outweigh the
            // base. For example, 100 + (-150) gives 0.
            return Mathf.Max(char_attack + accessory_attack, 0);
        }
    }

    public int char_attack
    {
        get { return CalculateCharStatus(ParamType.Attack); }
    }

    public int accessory_attack
    {
        get { return CalculateAccessoryStatus(ParamType.Attack); }
    }

    public int current_defense
    {
        get
        {
            return Mathf.Max(char_defense + accessory_defense, 0);
        }
    }

    public int char_defense
    {
        get { return CalculateCharStatus(ParamType.Defence); }
    }

    public int accessory_defense
    {
        get { return CalculateAccessoryStatus(ParamType.Defence); }
    }

    public int current_hp
    {
        get
        {
            // HP is floored at 1 rather than 0, so a character never shows zero HP from equipment
            // alone.
            return Mathf.Max(char_hp + accessory_hp, 1);
        }
    }

    public int char_hp
    {
        get { return CalculateCharStatus(ParamType.Hp); }
    }

    public int accessory_hp
    {
        get { return CalculateAccessoryStatus(ParamType.Hp); }
    }

    public int current_tech
    {
        get
        {
            // Accessory tech acts as a per-unit rate on the base tech rather than a flat addition.
            // With char_tech 200, accessory_tech 50 and a unit of 1000, integer math gives 200 +
            // 200*50/1000 = 210.
            return Mathf.Max(char_tech + char_tech * accessory_tech / game_const_mast_Proxy.Get_int("PARAM_TECH_UNIT"), 0);
        }
    }

    public int char_tech
    {
        get { return CalculateCharStatus(ParamType.Tech); }
    }

    public int accessory_tech
    {
        get { return CalculateAccessoryStatus(ParamType.Tech); }
    }

    public float accessory_tech_rate
    {
        get
        {
            // Float division, so no truncation. Using the same numbers, 50 / 1000 gives a rate of
            // 1.05.
            return 1.0f + (accessory_tech / game_const_mast_Proxy.Get_float("PARAM_TECH_UNIT"));
        }
    }

    public int current_total
    {
        get
        {
            // Only attack, defense and HP count toward this total; tech, speed and luck are left
            // out.
            return current_attack + current_defense + current_hp;
        }
    }

    public int current_speed
    {
        get
        {
            return Mathf.Max(char_speed + accessory_speed, 0);
        }
    }

    public int char_speed
    {
        get { return CalculateCharStatus(ParamType.Speed); }
    }

    public int accessory_speed
    {
        get { return CalculateAccessoryStatus(ParamType.Speed); }
    }

    public int current_luck
    {
        get
        {
            return Mathf.Max(char_luck + accessory_luck, 0);
        }
    }

    public int char_luck
    {
        get { return CalculateCharStatus(ParamType.Luck); }
    }

    public int accessory_luck
    {
        get { return CalculateAccessoryStatus(ParamType.Luck); }
    }

    public int limit_over_count
    {
        // Rank 1 means no limit breaks, so rank 1 gives 0 and rank 3 gives 2.
        get { return chara_rank - 1; }
    }

    public int current_super_skill_power
    {
        get {
            // Level growth comes from the special-skill master record, which must have been loaded
            // by GetClientMaster.
            int power = (int)GrowthUtil.CalcParamByGrowthId(m_chara_special_skill_level_mast_VO.power_default, m_chara_special_skill_level_mast_VO.power_max, m_chara_special_skill_level_mast_VO.power_growth_id, this.level);
            // The soul bonus is a percentage and is truncated. A power of 1000 with a bonus of 15
            // becomes 1000 + 150 = 1150.
            power += (int)(power * GetReviseValue( CharaReviseType.SUPER_SKILL_POWER_UP ) / 100f);

            return power;
        }
    }

    public float current_super_skill_revision
    {
        get
        {
            // The float range is scaled by 10000 so the int-based growth function keeps four
            // decimal places; a value of 1.25 travels as 12500 and comes back as 1.25. The same
            // SUPER_SKILL_POWER_UP percentage as power is then applied.
            float revision = GrowthUtil.CalcParamByGrowthId((int)( m_chara_special_skill_level_mast_VO.revision_default * 10000f ), (int)(m_chara_special_skill_level_mast_VO.revision_max * 10000f), m_chara_special_skill_level_mast_VO.revision_growth_id, level) / 10000f;
            revision += revision * GetReviseValue( CharaReviseType.SUPER_SKILL_POWER_UP ) / 100f;
            return revision;
        }
    }

    public float current_super_skill_buff_time
    {
        get {
            float time = GrowthUtil.CalcParamByGrowthId((int)( m_chara_special_skill_level_mast_VO.buff_time_default * 10000f ), (int)( m_chara_special_skill_level_mast_VO.buff_time_max * 10000f ), m_chara_special_skill_level_mast_VO.buff_time_growth_id, level) / 10000f;
            // Unlike power, this soul bonus is added as a flat amount of time, not as a
            // percentage.
            time += GetReviseValue( CharaReviseType.SUPER_SKILL_BUFF_TIME_ADD_UP );
            return time;
        }
    }

    public int current_super_skill_max_charge
    {
        get {
            int super_skill_max_charge = (int)m_chara_special_skill_level_mast_VO.max_charge;
            // A percentage reduction of the gauge size, truncated. For example, 100 with a 20
            // reduction gives 100 - 20 = 80.
            super_skill_max_charge -= (int)(super_skill_max_charge * GetReviseValue( CharaReviseType.SUPER_SKILL_GAUGE_MAX_DOWN ) / 100f);
            return super_skill_max_charge;
        }
    }

    public string MiniCharaFileName
    {
        get
        {
            return m_chara_mast_VO.minichara_filename_normal;
        }
    }

    // 被ダメ互角力
    public float damage_move_weight
    {
        get
        {
            // The MOVE_WEIGHT soul bonus lowers the base weight. A base of 120 minus 20 gives 100,
            // which becomes 1.0 after dividing by 100; results below 0 are clamped to 0.
            float reviseWeight = GetReviseValue(CharaReviseType.MOVE_WEIGHT);
            float baseWeight = m_chara_mast_VO.damage_weight_default;
            float totalWeight = baseWeight - reviseWeight;
            return Mathf.Max(totalWeight / 100f, 0);
        }
    }
    #endregion

    /// <summary>
    /// Linear scan of the shared character list. It returns the first stored instance whose id
    /// matches (not a copy), or null when none does.
    /// </summary>
    public static CharaVO SerchFrom_chara_id(string a_chara_id)
    {
        List<CharaVO> chara_list = SVO.chara_list.chara;
        for (int i = 0; i < chara_list.Count; i++)
        {
            if(chara_list[i].chara_id == a_chara_id)
            {
                return chara_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds all master-data references from chara_id and costume_id. If no chara master exists,
    /// nothing else is refreshed and earlier references stay as they were.
    /// </summary>
    public void GetClientMaster()
    {
        m_chara_mast_VO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(chara_id);

        if (m_chara_mast_VO != null)
        {
            // The default accessory gets a back-reference to this character and is fixed at level
            // 1 before resolving its own master data.
            accessory_default.accessory_id = m_chara_mast_VO.accessory_default_id;
            accessory_default.chara_VO = this;
            accessory_default.level = 1;
            accessory_default.GetClientMaster();

            // Each equipped slot re-resolves its own master data. SetupForTutorial relies on this
            // happening before it replaces slot.
            foreach (CharaSlotVO slotVO in slot)
            {
                slotVO.GetClientMaster();
            }

            m_chara_special_skill_level_mast_VO = chara_special_skill_level_mast_Proxy.Get_chara_special_skill_level_mast_VO_From_chara_id(chara_id);

            if(!m_chara_special_skill_level_mast_VO.attack_elements.IsNullOrNullStringOrEmpty())
            {
                super_skill_attack_elements = m_chara_special_skill_level_mast_VO.attack_elements.Split(',');
            }

            m_chara_leader_skill_level_mast_VOs = chara_leader_skill_level_mast_Proxy.Get_chara_leader_skill_level_mast_VOs_From_chara_id(chara_id);

            m_chara_default_skill_mast_VO = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id(m_chara_mast_VO.accessory_default_id);

            // Image position, touch rects, zoom rects and voices are looked up by costume_id, so
            // they follow the worn costume rather than the base character.
            m_chara_image_position_mast_VO = chara_image_position_mast_Proxy.Get_chara_image_position_mast_VO_From_chara_id(costume_id);

            m_chara_touch_rect_mast_VOs = chara_touch_rect_mast_Proxy.Get_chara_touch_rect_mast_VOs_From_chara_id(costume_id);

            m_chara_zoom_rect_mast_VOs = chara_zoom_rect_mast_Proxy.Get_chara_zoom_rect_mast_VOs_From_chara_id(costume_id);

            m_chara_voice_mast_VOs = chara_voice_mast_Proxy.Get_chara_voice_mast_VOs_From_chara_id(costume_id);

            // Attack rates go through GetOrDefault keyed by chara_id, unlike the other lookups.
            m_chara_attack_rate_mast_VO = chara_attack_rate_mast_Proxy.GetOrDefault( chara_id );
        }
    }

    /// <summary>
    /// Lighter load that refreshes only the chara master and the leader-skill list. Special skill,
    /// accessory, image and voice records keep whatever they held before.
    /// </summary>
    public void GetClientMasterWithQuest()
    {
        m_chara_mast_VO = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id(chara_id);
        m_chara_leader_skill_level_mast_VOs = chara_leader_skill_level_mast_Proxy.Get_chara_leader_skill_level_mast_VOs_From_chara_id(chara_id);
    }

    /// <summary>
    /// A levelFor of -1 means "use the current level", which lets callers preview other levels. A
    /// ParamType without a case returns 0.
    /// </summary>
    public int CalculateParameterByLevel(ParamType parameterType, int levelFor = -1)
    {
        if (levelFor == -1)
        {
            levelFor = level;
        }
        switch (parameterType)
        {
            case ParamType.Hp:
                return (int)GrowthUtil.CalcParamByGrowthId(m_chara_mast_VO.hp_default, m_chara_mast_VO.hp_max, m_chara_mast_VO.hp_growth_id, levelFor);
            case ParamType.Attack:
                return (int)GrowthUtil.CalcParamByGrowthId(m_chara_mast_VO.attack_default, m_chara_mast_VO.attack_max, m_chara_mast_VO.attack_growth_id, levelFor);
            case ParamType.Defence:
                return (int)GrowthUtil.CalcParamByGrowthId(m_chara_mast_VO.defense_default, m_chara_mast_VO.defense_max, m_chara_mast_VO.defense_growth_id, levelFor);
            case ParamType.Speed:
                return (int)GrowthUtil.CalcParamByGrowthId(m_chara_mast_VO.speed_default, m_chara_mast_VO.speed_max, m_chara_mast_VO.speed_growth_id, levelFor);
            case ParamType.Tech:
                return (int)GrowthUtil.CalcParamByGrowthId(m_chara_mast_VO.tech_default, m_chara_mast_VO.tech_max, m_chara_mast_VO.tech_growth_id, levelFor);
            case ParamType.Luck:
                return (int)GrowthUtil.CalcParamByGrowthId(m_chara_mast_VO.luck_default, m_chara_mast_VO.luck_max, m_chara_mast_VO.luck_growth_id, levelFor);
        }

        return 0;
    }

    public chara_leader_skill_level_mast_VO GetLeaderSkillByCharacterRank()
    {
        // The effective rank is 1 plus the LEADER_SKILL_LV_UP soul bonus, not the chara_rank
        // field.
        int charaRank = 1 + (int)GetReviseValue(CharaReviseType.LEADER_SKILL_LV_UP);
        // Scans from the end and returns the last entry whose rank does not exceed the effective
        // rank. When the list is in ascending rank order, this is the highest unlocked entry. With
        // entries for ranks 1, 2 and 3 and a bonus of 1, the rank-2 entry is returned. If none
        // qualifies, the first entry is used.
        for (int i = m_chara_leader_skill_level_mast_VOs.Count - 1; i >= 0; --i)
        {
            if (m_chara_leader_skill_level_mast_VOs[i].chara_rank <= charaRank)
            {
                return m_chara_leader_skill_level_mast_VOs[i];
            }
        }
        return m_chara_leader_skill_level_mast_VOs[0];
    }

    /// <summary>
    /// Trust 0 to 9 gives 3 slots, 10 to 19 gives 4, 20 to 44 gives 5, and 45 or more gives 6.
    /// </summary>
    public int GetReleasedSlotCount()
    {
        // 信頼レベルがn未満
        if (trust_level < TRUST_LEVEL_RELEASE_SLOT4)
        {
            return 3;
        }

        // 信頼レベルがn未満
        if (trust_level < TRUST_LEVEL_RELEASE_SLOT5)
        {
            return 4;
        }

        // 信頼レベルがn未満
        if (trust_level < TRUST_LEVEL_RELEASE_SLOT6)
        {
            return 5;
        }

        // 信頼レベルがnまで
        return 6;
    }

    /// <summary>
    /// Maps each revise type to a soul category string and a set id, then sums matching souls.
    /// Types without a case, and characters with no matching released souls, return 0.
    /// </summary>
    public float GetReviseValue(CharaReviseType reviseType)
    {
        float value = 0;

        switch (reviseType)
        {
            case CharaReviseType.ATTACK:
                value += GetReviseValueFromType("sta", (int)CharaSoulSet.atk);
                break;
            case CharaReviseType.DEFENCE:
                value += GetReviseValueFromType("sta", (int)CharaSoulSet.def);
                break;
            case CharaReviseType.HP:
                value += GetReviseValueFromType("sta", (int)CharaSoulSet.hp);
                break;
            case CharaReviseType.TECH:
                value += GetReviseValueFromType("sta", (int)CharaSoulSet.tec);
                break;
            case CharaReviseType.LUCK:
                value += GetReviseValueFromType("sta", (int)CharaSoulSet.luk);
                break;
            case CharaReviseType.LEADER_SKILL_LV_UP:
                value += GetReviseValueFromType("sta", (int)CharaSoulSet.ldr);
                break;
            case CharaReviseType.MOVE_WEIGHT:
                value += GetReviseValueFromType("sta", (int)CharaSoulSet.mvw);
                break;
            case CharaReviseType.SWITCH_ATTACK_POWER_UP:
                value += GetReviseValueFromType("chg", (int)CharaSoulSet.chg);
                break;
            case CharaReviseType.CHAR_SKILL_POWER_UP:
                value += GetReviseValueFromType("fav", (int)CharaSoulSet.pow);
                break;
            case CharaReviseType.CHAR_SKILL_COOL_TIME_DOWN:
                value += GetReviseValueFromType("fav", (int)CharaSoulSet.tim);
                break;
            case CharaReviseType.CHAR_SKILL_NUM:
                value += GetReviseValueFromType("fav", (int)CharaSoulSet.num);
                break;
            case CharaReviseType.SUPER_SKILL_POWER_UP:
                value += GetReviseValueFromType("fav", (int)CharaSoulSet.spw);
                break;
            case CharaReviseType.SUPER_SKILL_GAUGE_MAX_DOWN:
                value += GetReviseValueFromType("fav", (int)CharaSoulSet.gug);
                break;
            case CharaReviseType.CHAR_SKILL_BUFF_TIME_ADD_UP:
                value += GetReviseValueFromType("fav", (int)CharaSoulSet.btm);
                break;
            case CharaReviseType.SUPER_SKILL_BUFF_TIME_ADD_UP:
                value += GetReviseValueFromType("fav", (int)CharaSoulSet.sbt);
                break;
            case CharaReviseType.UNLOCK_SWITCH_ATTACK:
                value += GetReviseValueFromType("chg", (int)CharaSoulSet.cs1);
                break;
            case CharaReviseType.UNLOCK_CHARGE_ATTACK:
                value += GetReviseValueFromType("chr", (int)CharaSoulSet.ch1);
                break;
            case CharaReviseType.UNLOCK_CHARGE_ATTACK2:
                value += GetReviseValueFromType("chr", (int)CharaSoulSet.ch3);
                break;
            case CharaReviseType.UNLOCK_DASH_ATTACK:
                value += GetReviseValueFromType("dsh", (int)CharaSoulSet.dsh);
                break;
            case CharaReviseType.UNLOCK_DASH:
                value += GetReviseValueFromType("dsh", (int)CharaSoulSet.da3);
                break;
            case CharaReviseType.UNLOCK_JUST_ATTACK1:
                value += GetReviseValueFromType("atk", (int)CharaSoulSet.jur1);
                break;
            case CharaReviseType.UNLOCK_JUST_ATTACK2:
                value += GetReviseValueFromType("atk", (int)CharaSoulSet.ju1);
                break;
            case CharaReviseType.BOW_MOVE_UP:
                value += GetReviseValueFromType("atk", (int)CharaSoulSet.bow);
                break;
            case CharaReviseType.EX_ATTACK1_POWER_UP:
                value += GetReviseValueFromType("atk", (int)CharaSoulSet.ea1);
                break;
            case CharaReviseType.EX_ATTACK_POWER_UP:
                value += GetReviseValueFromType("atk", (int)CharaSoulSet.eax);
                break;
            case CharaReviseType.COMMON_THROW_POWER_UP:
                value += GetReviseValueFromType("atk", (int)CharaSoulSet.thr);
                break;
            case CharaReviseType.ACCESSORY_ELEMENT_BONUS_ATK:
                value += GetReviseValueFromType("equ", (int)CharaSoulSet.atk);
                break;
            case CharaReviseType.ACCESSORY_ELEMENT_BONUS_DEF:
                value += GetReviseValueFromType("equ", (int)CharaSoulSet.def);
                break;
            case CharaReviseType.ACCESSORY_ELEMENT_BONUS_START:
                value += GetReviseValueFromType("equ", (int)CharaSoulSet.hp);
                break;
        }

        return value;
    }

    /// <summary>
    /// For each released soul id, it resolves the release record, then the soul record by
    /// soul_type, and skips either lookup that returns null. Only souls whose category and set both
    /// match are summed. A soul id listed twice is counted twice. Each stat getter triggers two
    /// master lookups per released soul.
    /// </summary>
    private float GetReviseValueFromType(string type, uint set)
    {
        float value = 0;
        for (int i = 0; i < release_soul_id.Count; ++i)
        {
            chara_soul_release_mast_VO soulReleaseVO = chara_soul_release_mast_Proxy.Get_chara_soul_release_mast_VO_From_soul_id(release_soul_id[i]);
            if (soulReleaseVO == null)
            {
                continue;
            }

            chara_soul_mast_VO soulVO = chara_soul_mast_Proxy.Get_chara_soul_mast_VO_From_soul_type(soulReleaseVO.soul_type);
            if (soulVO == null)
            {
                continue;
            }

            if (soulVO.type == type && soulVO.set == set)
            {
                value += soulVO.value;
            }
        }
        return value;
    }

    /// <summary>
    /// Appends without checking for duplicates, then reruns the full GetClientMaster so every
    /// master-derived reference is refreshed after the change.
    /// </summary>
    public void AddReleaseSoulID(string id)
    {
        release_soul_id.Add(id);

        GetClientMaster();
    }

    /// <summary>
    /// Returns { total soul slots, released count }, in that order. The total counts
    /// comma-separated ids across all sheet rows for this character, so rows "a,b,c" and "d,e" give
    /// 5.
    /// </summary>
    public int[] GetOpenReviseCnt()
    {
        int openCnt = release_soul_id.Count;

        List<chara_soul_sheet_mast_VO> slotList = chara_soul_sheet_mast_Proxy.Get_chara_soul_sheet_mast_VOs(chara_id);

        int totalSlotCnt = 0;
        foreach (var ite in slotList)
        {
            totalSlotCnt += ite.soul_id.Split(',').Length;
        }

        return new int[] { totalSlotCnt, openCnt };
    }

    /// <summary>
    /// Builds a standalone character for the tutorial from an id, a level and accessory id/level
    /// pairs, with no costume and rank 1.
    /// </summary>
    public void SetupForTutorial(string charaId, int lv, List<KeyValuePair<string, int>> slots)
    {
        chara_id = charaId;
        level = lv;
        costume_id = string.Empty;
        chara_rank = 1;
        // Runs before slot is replaced, so its slot loop covers the old list. Each new slot below
        // resolves its own master data instead.
        GetClientMaster();

        slot = new List<CharaSlotVO>();

        foreach (var slotVoKey in slots)
        {
            var slotVO = new CharaSlotVO();
            // Every tutorial slot gets the same fixed unique id taken from the TUTORIAL category.
            slotVO.accessory_uqid = (long)Generated_UniqueOffsetCategory.TUTORIAL;
            slotVO.accessory_id = slotVoKey.Key;
            slotVO.level = slotVoKey.Value;
            slotVO.limit_over = 0;
            slotVO.GetClientMaster();

            slot.Add(slotVO);
        }
        // Copied from the master record last, so the master lookup for charaId must have
        // succeeded.
        chara_group_id = m_chara_mast_VO.chara_group_id;
    }

    #region cal
    // パラメータ計算
    public int CalculateCharStatus(ParamType parameterType, int levelFor = -1)
    {
        // Base growth plus the flat soul bonus. The cast only picks the right soul bonus when
        // ParamType and CharaReviseType share numeric values for Hp, Attack, Defence, Tech and
        // Luck.
        return CalculateParameterByLevel(parameterType, levelFor) + (int)GetReviseValue((CharaReviseType)parameterType);
    }

    // より正確な計算
    public int CalculateCurrentParamEquipDelta(ParamType parameterType, int levelFor, AccessoryVO prev, AccessoryVO after)
    {
        // Wraps each accessory's unique id in a one-element list so the list overload does the
        // work. A null accessory becomes a null entry, which that overload skips.
        List<long?> prev_list = new List<long?>();
        List<long?> after_list = new List<long?>();

        if (prev == null) prev_list.Add(null); else prev_list.Add(prev.accessory_uqid);
        if (after == null) after_list.Add(null); else after_list.Add(after.accessory_uqid);


        return CalculateCurrentParamEquipDelta(parameterType, levelFor, prev_list, after_list);

    }

    // リストで受け取るバージョン
    public int CalculateCurrentParamEquipDelta(ParamType parameterType, int levelFor, List<long?> prev, List<long?> after )
    {
        // Computes the stat as it would be after an equipment swap. Currently equipped accessories
        // whose unique id appears in prev (being removed) or after (being added) are left out, and
        // then every accessory in after is added from the accessory list. Excluding after from the
        // first loop keeps an already-equipped item from counting twice.
        int status_total = CalculateCharStatus(parameterType, levelFor);

        int equipment_point = 0;

        for (int i = 0; i < slot.Count; ++i)
        {
            CharaSlotVO acce = slot[i];

            if (acce.accessory_vo != null)
            {
                // Only non-null ids can match, so the null placeholders created by the
                // single-accessory overload never exclude anything.
                if (prev != null && prev.Exists(x => x.HasValue && x.Value == acce.accessory_vo.accessory_uqid)) continue;
                if (after != null && after.Exists(x => x.HasValue && x.Value == acce.accessory_vo.accessory_uqid)) continue;

                float value = acce.accessory_vo.CalculateParameterByLevel((int)parameterType, -1, -1);

                // The element bonus applies only to positive values on element-matched
                // accessories. The float value is multiplied before truncation, unlike
                // CalculateAccessoryStatus.
                if (acce.accessory_vo.element == element && element != Element.NON && value > 0f)
                {
                    equipment_point += (int)(value * GetAccessoryElementBonus(parameterType));
                }
                else
                {
                    equipment_point += (int)value;
                }
            }
        }

        if (after != null)
        {
            for (int i = 0; i < after.Count; ++i)
            {
                if (after[i].HasValue == false) continue;

                AccessoryVO acce = SVO.accessory_list.GetAccessoryVOByUqid(after[i].Value);
                // Unique ids with no entry in the accessory list are ignored.
                if (acce == null) continue;

                float value = acce.CalculateParameterByLevel((int)parameterType, -1, -1);

                if (acce.element == element && element != Element.NON && value > 0f)
                {
                    equipment_point += (int)(value * GetAccessoryElementBonus(parameterType));
                }
                else
                {
                    equipment_point += (int)value;
                }
            }
        }

        if (parameterType == ParamType.Tech)
        {
            // For Tech, only the accessory share is returned, with no base tech added. A base of
            // 200 with 50 accessory tech and a unit of 1000 gives 10.
            return (status_total * equipment_point) / game_const_mast_Proxy.Get_int("PARAM_TECH_UNIT");
        }
        else
        {
            return status_total + equipment_point;
        }
    }

    // アクセサリーの合計値を出す
    private int CalculateAccessoryStatus(ParamType parameterType)
    {
        // Sums the current slots' accessory values for one stat. Each value is truncated to int
        // before the element multiplier, so 7 with a 1.5 multiplier yields 10, not 10.5. Negative
        // values are added unmultiplied.
        int status = 0;

        for (int i = 0; i < slot.Count; ++i)
        {
            CharaSlotVO acce = slot[i];

            if (acce.accessory_vo != null)
            {
                int value = (int)acce.accessory_vo.CalculateParameterByLevel((int)parameterType, -1, -1);

                if (acce.accessory_vo.element == element && element != Element.NON && value > 0)
                {
                    status += (int)(value * GetAccessoryElementBonus(parameterType));
                }
                else
                {
                    status += value;
                }
            }
        }

        return status;
    }
    #endregion

    //属性一致アクセサリ補正値[%]
    public float GetAccessoryElementBonus(ParamType parameterType)
    {
        // Offsets from ACCESSORY_ELEMENT_BONUS_ATK by the numeric ParamType. Offsets that
        // GetReviseValue does not list add nothing, leaving the base 1.5 multiplier; a 20 soul
        // bonus gives 1.7.
        float bonus = GetReviseValue((CharaReviseType)(((int)CharaReviseType.ACCESSORY_ELEMENT_BONUS_ATK) + (int)parameterType));
        return 1.5f + (bonus / 100f);
    }

    public string[] GetMasterCostumeIds()
    {
        if (m_chara_mast_VO == null)
        {
            // Without a loaded master there is no costume list, so callers must handle null.
            return null;
        }
        // The master's comma-separated costume string becomes one array element per id.
        return m_chara_mast_VO.costume_id.Split(',');
    }

    //共通オリジンキャラクターID取得
    public string GetOriginCharaId()
    {
        // The origin id is the first five characters, so "abcdefg" and "abcdexy" share the origin
        // "abcde". Substring throws for ids shorter than five characters.
        return chara_id.Substring(0, 5);
    }

    private string GetOriginCharaId(string charaId)
    {
        return charaId.Substring(0, 5);
    }

    //共通オリジンキャラクターIDか判定
    public bool IsSameOriginCharaId(string charaId)
    {
        // True when both ids share the same five-character prefix.
        return (GetOriginCharaId() == GetOriginCharaId(charaId));
    }
    
    // 引数ありのバージョン
    public bool IsSameOriginCharaId(CharaVO charaVO)
    {
        // A null character is never treated as the same origin.
        if (charaVO == null)
        {
            return false;
        }

        return (GetOriginCharaId() == charaVO.GetOriginCharaId());
    }
}
