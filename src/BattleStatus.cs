/*
 * Holds a battle unit's final stats, each computed from a character base value, an accessory base
 * value and buff sums read from a BattleBuff. Create fills a new buff holder for a player
 * character from leader skills, released souls, accessory slots and the character master, then
 * initializes from the character's values. Init(enemy_mast_VO, ...) does the same for an enemy,
 * using level-scaled master values and a caller-supplied buff holder. Both paths end in the
 * private Init, which stores the base values and then calls each Reset method once. Afterwards,
 * UpdateBuff recalculates only the stat that a changed buff affects.
 */
using UnityEngine;

public class BattleStatus
{
    /// <summary>
    /// These defaults (100 for most stats, 0 for armor and super armor) remain until one of the
    /// Init paths runs. A status that is never initialized reports them.
    /// </summary>
    private float m_MaxHp = 100f;
    private float m_Atk = 100f;
    private float m_Def = 100f;
    private float m_Armor;
    private float m_SuperArmor;
    private float m_Spd = 100f;
    private float m_Critical = 100f;
    /// <summary>
    /// Character base values, stored by the private Init. The Reset methods read them but never
    /// change them.
    /// </summary>
    private float m_CharHp = 100f;
    private float m_CharAtk = 100f;
    private float m_CharDef = 100f;
    private float m_CharArmor;
    private float m_CharSuperArmor;
    private float m_CharSpd = 100f;
    private float m_CharCritical;
    /// <summary>
    /// Accessory share of each stat, added after the character share in the Reset formulas.
    /// </summary>
    private float m_AccessoryHp;
    private float m_AccessoryAtk;
    private float m_AccessoryDef;
    private float m_AccessoryArmor;
    private float m_AccessorySuperArmor;
    private float m_AccessorySpd;
    /// <summary>
    /// A rate rather than a flat value: ResetCritical adds it, minus 1, to the critical multiplier.
    /// </summary>
    private float m_AccessoryCriticalRate;

    //----------------------------------------------------------------------//
    //																		//
    //	public																//
    //																		//
    //----------------------------------------------------------------------//
    /**
	 *  初期化
	 */
    public BattleBuff Create(CharaVO characterVo, CharaVO leaderVo, CharaVO friendVo, BattleCharacterBase parent = null)
    {
        // Every buff is attached before the final Init, because Init's Reset calls read the buff
        // sums only at that moment.
        BattleBuff buff = new BattleBuff(parent, null);

        // The friend's leader skill is considered only when a leader is present; a friend passed
        // without a leader adds nothing.
        if ( leaderVo != null )
        {
            chara_leader_skill_level_mast_VO leaderSkill = new chara_leader_skill_level_mast_VO();

            //リーダースキル
            leaderSkill = leaderVo.GetLeaderSkillByCharacterRank();
            SetLeaderSkill( buff, leaderSkill );

            //フレンド側のスキル
            if( friendVo != null )
            {
                leaderSkill = friendVo.GetLeaderSkillByCharacterRank();
                SetLeaderSkill( buff, leaderSkill );
            }
        }

        //アビリティリリースを反映
        if (characterVo.release_soul_id != null)
        {
            // Each released soul id is resolved in two lookups: the release row, then the soul row
            // by soul_type. Missing rows are skipped, and only soul types beginning with "buf"
            // attach a buff, using the soul's value.
            for (int i = 0; i < characterVo.release_soul_id.Count; ++i)
            {
                string soul_id = characterVo.release_soul_id[ i ];
                chara_soul_release_mast_VO soulRelease = chara_soul_release_mast_Proxy.Get_chara_soul_release_mast_VO_From_soul_id(soul_id);

                if (soulRelease == null)
                {
                    continue;
                }

                chara_soul_mast_VO soulVo = chara_soul_mast_Proxy.Get_chara_soul_mast_VO_From_soul_type(soulRelease.soul_type);
                if (soulVo == null) continue;
                if ( soulVo.type.IsNullOrNullStringOrEmpty() == false && soulVo.type.StartsWith("buf") )
                {
                    buff.AttachBuffFromBuffMasterId( soulVo.type, soulVo.value );
                }
            }
        }

        // Null slots and slots without accessory master data are skipped. Each remaining slot
        // contributes up to three passive buffs (indices 0 to 2), skipping empty ids and ids with
        // no buff master row.
        if (characterVo.slot != null){
            for (int i = 0; i < characterVo.slot.Count; ++i)
            {
                CharaSlotVO slot = characterVo.slot[i];

                if (slot == null || slot.accessory_vo == null || slot.accessory_vo.m_accessory_mast_VO == null)
                {
                    continue;
                }

                for (int slotIdx = 0; slotIdx < 3; ++slotIdx)
                {
                    string buffId = slot.accessory_vo.GetPussiveBuffID(slotIdx);
                    float param = slot.accessory_vo.GetCurrentBuffParams(slotIdx);

                    if (!buffId.IsNullOrNullStringOrEmpty())
                    {
						battle_buff_mast_VO vo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id( buffId, false );
						if( vo != null )
                        	buff.AttachBuffFromVo( vo, param, -1f, null, false );
                    }
                }

                //キャラタイプバフ
                if (characterVo.element == slot.accessory_vo.element && characterVo.m_CharacterType == slot.accessory_vo.character_type)
                {
                    // Character-type buffs from the same three indices apply only when the
                    // accessory's element and character type both match the character's.
                    for (int slotIdx = 0; slotIdx < 3; ++slotIdx)
                    {
                        string buffId = slot.accessory_vo.GetCharaTypeBuffID(slotIdx);
                        float param = slot.accessory_vo.GetCurrentCharaTypeBuffParam(slotIdx);

                        if (!buffId.IsNullOrNullStringOrEmpty())
                        {
							battle_buff_mast_VO vo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(buffId, false);
							if( vo != null )
                            	buff.AttachBuffFromVo(vo, param, -1f, null, false);
                        }
                    }
                }
            }
        }
        // Character master buffs are attached last, after the leader, soul and accessory buffs.
        buff.AttachBuffFromList( characterVo.m_chara_mast_VO.buff );

        // Player characters start with zero armor and super armor. char_tech becomes the critical
        // base and accessory_tech_rate the critical rate, and isPlayer keeps its default of true,
        // so speed has a floor of 10.
        Init(characterVo.char_hp, characterVo.accessory_hp, characterVo.char_attack, characterVo.accessory_attack, characterVo.char_defense, characterVo.accessory_defense, 0f, 0f, 0f, 0f, characterVo.char_tech, characterVo.accessory_tech_rate, characterVo.char_speed, characterVo.accessory_speed, buff);

        return buff;
    }

    /// <summary>
    /// The first buff id is always looked up and attached. The second and third are attached only
    /// when their ids are non-empty, each with its own param.
    /// </summary>
    private void SetLeaderSkill( BattleBuff buff, chara_leader_skill_level_mast_VO leaderSkill )
    {
        //バフ効果検索
        battle_buff_mast_VO buffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id( leaderSkill.buff_id, true );

        buff.AttachBuffFromVo( buffVo, leaderSkill.buff_param, -1f, null, false );

        if (!leaderSkill.buff_id2.IsNullOrNullStringOrEmpty())
        {
            //バフ効果検索
            buffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(leaderSkill.buff_id2, true);
            buff.AttachBuffFromVo(buffVo, leaderSkill.buff_param2, -1f, null, false);
        }

        if (!leaderSkill.buff_id3.IsNullOrNullStringOrEmpty())
        {
            //バフ効果検索
            buffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(leaderSkill.buff_id3, true);
            buff.AttachBuffFromVo(buffVo, leaderSkill.buff_param3, -1f, null, false);
        }
    }

    public void Init(enemy_mast_VO vo, int lv, BattleBuff buff)
    {
        // Each stat comes from GrowthUtil using that stat's default, max and growth id at level
        // lv. Every accessory share is 0, and a critical rate of 1.0 leaves the multiplier
        // unchanged. isPlayer is false, so speed may fall to 0, and the cast to int drops any
        // fraction from HP.
        Init(
            (int)GrowthUtil.CalcParamByGrowthId(vo.hp_default, vo.hp_max, vo.hp_growth_id, lv),
            0.0f,
            GrowthUtil.CalcParamByGrowthId(vo.attack_default, vo.attack_max, vo.attack_growth_id, lv),
            0.0f,
            GrowthUtil.CalcParamByGrowthId(vo.defense_default, vo.defense_max, vo.defense_growth_id, lv),
            0.0f,
            GrowthUtil.CalcParamByGrowthId(vo.armor_default, vo.armor_max, vo.armor_growth_id, lv),
            0.0f,
            GrowthUtil.CalcParamByGrowthId(vo.super_armor_default, vo.super_armor_max, vo.super_armor_growth_id, lv),
            0.0f,
            GrowthUtil.CalcParamByGrowthId(vo.tech_default, vo.tech_max, vo.tech_growth_id, lv),
            1.0f,
            GrowthUtil.CalcParamByGrowthId(vo.speed_default, vo.speed_max, vo.speed_growth_id, lv),
            0.0f,
            buff,
            false
            );
    }

    //----------------------------------------------------------------------//
    //																		//
    //	private																//
    //																		//
    //----------------------------------------------------------------------//
    /**
	 *  初期化
	 */
    private void Init(float char_hp, float accessory_hp, float char_attack, float accessory_attack, float char_defense, float accessory_defense, float char_armor, float accessory_armor, float char_super_armor, float accessory_super_armor, float char_tech, float accessory_tech_rate, float char_speed, float accessory_speed, BattleBuff buff, bool isPlayer = true)
    {
        // The base values must be stored before the Reset calls, which read them.
        m_CharHp = char_hp;
        m_CharAtk = char_attack;
        m_CharDef = char_defense;
        m_CharArmor = char_armor;
        m_CharSuperArmor = char_super_armor;
        m_CharSpd = char_speed;
        m_CharCritical = char_tech;

        m_AccessoryHp = accessory_hp;
        m_AccessoryAtk = accessory_attack;
        m_AccessoryDef = accessory_defense;
        m_AccessoryArmor = accessory_armor;
        m_AccessorySuperArmor = accessory_super_armor;
        m_AccessorySpd = accessory_speed;
        m_AccessoryCriticalRate = accessory_tech_rate;

        ResetHp(buff);
        ResetAtk(buff);
        ResetDef(buff);
        ResetArmor(buff);
        ResetSuperArmor(buff);
        ResetSpd(buff, isPlayer);
        ResetCritical(buff);
    }

    public void ResetHp(BattleBuff buff)
    {
        float bufCharHp = 0f;
        float bufAccessoryHp = 0f;
        float bufCharHpMul = 1f;
        float bufAccessoryHpMul = 1f;

        float bufHpAddup = 0f;
        float bufHpRateup = 1f;

        // With a null buff the sums stay 0 and the multipliers 1, so max HP is just the character
        // plus the accessory base.
        if (buff != null)
        {
            bufCharHp = buff.GetBuffParamSum(BattleDefine.BUFF_ID.CHARACTER_HP_ADDUP);
            bufCharHpMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.CHARACTER_HP_RATEUP, 1f);
            // The accessory flat bonus reads ACCESSORY_HP_ADDUP, separate from the character flat
            // bonus.
            bufAccessoryHp = buff.GetBuffParamSum(BattleDefine.BUFF_ID.ACCESSORY_HP_ADDUP);
            bufAccessoryHpMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.ACCESSORY_HP_RATEUP, 1f);

            bufHpAddup = buff.GetBuffParamSum(BattleDefine.BUFF_ID.HP_ADDUP);
            bufHpRateup = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.HP_RATEUP, 1f);
        }

        // The character and accessory shares each get their own flat bonus and multiplier. The
        // general flat bonus is added to their sum, and the general multiplier scales everything.
        // Example: a character base of 1000 with +100 and x1.5, an accessory base of 200 with no
        // buffs and no general buffs give (1100 * 1.5 + 200 + 0) * 1 = 1850.
        m_MaxHp = ((m_CharHp + bufCharHp) * bufCharHpMul + (m_AccessoryHp + bufAccessoryHp) * bufAccessoryHpMul + bufHpAddup) * bufHpRateup;

        // Max HP never drops below 1, even when buffs drive the formula to zero or below.
        m_MaxHp = Mathf.Max(m_MaxHp, 1f);
    }

    public void ResetAtk(BattleBuff buff)
    {
        float bufCharAtk = 0f;
        float bufAccessoryAtk = 0f;
        float bufCharAtkMul = 1f;
        float bufAccessoryAtkMul = 1f;

        float bufHpAddup = 0f;
        float bufHpRateup = 1f;

        if (buff != null)
        {
            bufCharAtk = buff.GetBuffParamSum(BattleDefine.BUFF_ID.CHARACTER_ATK_ADDUP);
            bufCharAtkMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.CHARACTER_ATK_RATEUP, 1f);
            bufAccessoryAtk = buff.GetBuffParamSum(BattleDefine.BUFF_ID.ACCESSORY_ATK_ADDUP);
            bufAccessoryAtkMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.ACCESSORY_ATK_RATEUP, 1f);

            bufHpAddup = buff.GetBuffParamSum(BattleDefine.BUFF_ID.ATK_ADDUP);
            bufHpRateup = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.ATK_RATEUP, 1f);
        }

        // Same layout as ResetHp with the ATK buff ids (the locals keep the bufHp names), and
        // attack is floored at 0.
        m_Atk = ((m_CharAtk + bufCharAtk) * bufCharAtkMul + (m_AccessoryAtk + bufAccessoryAtk) * bufAccessoryAtkMul + bufHpAddup) * bufHpRateup;

        m_Atk = Mathf.Max(m_Atk, 0);
    }

    public void ResetDef(BattleBuff buff)
    {
        float bufCharDef = 0f;
        float bufAccessoryDef = 0f;
        float bufCharDefMul = 1f;
        float bufAccessoryDefMul = 1f;

        float bufHpAddup = 0f;
        float bufHpRateup = 1f;

        if (buff != null)
        {
            bufCharDef = buff.GetBuffParamSum(BattleDefine.BUFF_ID.CHARACTER_DEF_ADDUP);
            bufCharDefMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.CHARACTER_DEF_RATEUP, 1f);
            bufAccessoryDef = buff.GetBuffParamSum(BattleDefine.BUFF_ID.ACCESSORY_DEF_ADDUP);
            bufAccessoryDefMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.ACCESSORY_DEF_RATEUP, 1f);

            bufHpAddup = buff.GetBuffParamSum(BattleDefine.BUFF_ID.DEF_ADDUP);
            bufHpRateup = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.DEF_RATEUP, 1f);
        }

        // Same formula with the DEF ids; defense has no floor here and can go negative.
        m_Def = ((m_CharDef + bufCharDef) * bufCharDefMul + (m_AccessoryDef + bufAccessoryDef) * bufAccessoryDefMul + bufHpAddup) * bufHpRateup;
    }

    public void ResetArmor(BattleBuff buff)
    {
        float bufCharArmor = 0f;
        float bufAccessoryArmor = 0f;
        float bufCharArmorMul = 1f;
        float bufAccessoryArmorMul = 1f;

        float bufHpAddup = 0f;
        float bufHpRateup = 1f;

        // No buff sums are read, so armor is the character base plus the accessory base whatever
        // buff is passed.
        m_Armor = ((m_CharArmor + bufCharArmor) * bufCharArmorMul + (m_AccessoryArmor + bufAccessoryArmor) * bufAccessoryArmorMul + bufHpAddup) * bufHpRateup;
    }

    public void ResetSuperArmor(BattleBuff buff)
    {
        float bufCharSuperArmor = 0f;
        float bufAccessorySuperArmor = 0f;
        float bufCharSuperArmorMul = 1f;
        float bufAccessorySuperArmorMul = 1f;

        float bufHpAddup = 0f;
        float bufHpRateup = 1f;

        // Like ResetArmor, this reads no buff sums and yields the character base plus the
        // accessory base.
        m_SuperArmor = ((m_CharSuperArmor + bufCharSuperArmor) * bufCharSuperArmorMul + (m_AccessorySuperArmor + bufAccessorySuperArmor) * bufAccessorySuperArmorMul + bufHpAddup) * bufHpRateup;
    }

    public void ResetSpd(BattleBuff buff, bool isPlayer)
    {
        float bufCharSpd = 0f;
        float bufAccessorySpd = 0f;
        float bufCharSpdMul = 1f;
        float bufAccessorySpdMul = 1f;

        float bufHpAddup = 0f;
        float bufHpRateup = 1f;

        if (buff != null)
        {
            bufCharSpd = buff.GetBuffParamSum(BattleDefine.BUFF_ID.CHARACTER_SPD_ADDUP);
            bufCharSpdMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.CHARACTER_SPD_RATEUP, 1f);
            bufAccessorySpd = buff.GetBuffParamSum(BattleDefine.BUFF_ID.ACCESSORY_SPD_ADDUP);
            bufAccessorySpdMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.ACCESSORY_SPD_RATEUP, 1f);

            bufHpAddup = buff.GetBuffParamSum(BattleDefine.BUFF_ID.SPD_ADDUP);
            bufHpRateup = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.SPD_RATEUP, 1f);
        }

        // Only the gain over the character base is capped. Example: a base of 100, an accessory
        // share of 30 and SPD_RATEUP giving 1.2 yield 156, a gain of 56; with a cap of 40 the
        // speed is 140. Mathf.Min limits only gains, so a result below the base passes through
        // unchanged.
        float tmpSpeed = ((m_CharSpd + bufCharSpd) * bufCharSpdMul + (m_AccessorySpd + bufAccessorySpd) * bufAccessorySpdMul + bufHpAddup) * bufHpRateup;
        float additiveSpeed = tmpSpeed - m_CharSpd;	// カンスト追加分.

        // カンスト付加値.
        additiveSpeed = Mathf.Min(additiveSpeed, game_const_mast_Proxy.ADDITIVE_SPEED_CAP);

        m_Spd = m_CharSpd + additiveSpeed;

        // Speed has a floor of 10 for players and 0 otherwise.
        if (isPlayer){
            m_Spd = Mathf.Max(m_Spd, 10f);
        }
        else{
            m_Spd = Mathf.Max(m_Spd, 0);
        }
    }

    public void ResetCritical(BattleBuff buff)
    {
        float bufCharTech = 0f;
        float bufAccessoryTech = 0f;
        float bufCharTechMul = 1f;
        float bufAccessoryTechMul = 1f;

        float bufHpAddup = 0f;
        float bufHpRateup = 1f;

        if (buff != null)
        {
            bufCharTech = buff.GetBuffParamSum(BattleDefine.BUFF_ID.CHARACTER_TECH_ADDUP);
            bufCharTechMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.CHARACTER_TECH_RATEUP, 1f);
            bufAccessoryTech = buff.GetBuffParamSum(BattleDefine.BUFF_ID.ACCESSORY_TECH_ADDUP);
            bufAccessoryTechMul = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.ACCESSORY_TECH_RATEUP, 1f);

            bufHpAddup = buff.GetBuffParamSum(BattleDefine.BUFF_ID.TECH_ADDUP);
            bufHpRateup = buff.GetBuffParamSumMul(BattleDefine.BUFF_ID.TECH_RATEUP, 1f);
        }

        // The accessory critical rate is folded into the general multiplier as an offset from 1,
        // so a rate of 1.2 with TECH_RATEUP at 1.0 gives 1.2. The accessory term uses only its
        // buff bonus, with no stored accessory base, and the result is floored at 0.
        bufHpRateup += m_AccessoryCriticalRate - 1;
        m_Critical = ((m_CharCritical + bufCharTech) * bufCharTechMul + bufAccessoryTech * bufAccessoryTechMul + bufHpAddup) * bufHpRateup;
        m_Critical = Mathf.Max(m_Critical, 0f);
    }

    public void UpdateBuff(BattleBuff buff, BattleBuffData data, bool isPlayer)
    {
        // Only buff ids whose numeric value lies between 1001 and 2000 are examined; any other id
        // returns without work. Within that range, an id not listed below is logged as an error,
        // and each listed id recomputes just its own stat from the current buff holder.
        if (1000 < (int)data.BuffId && (int)data.BuffId <= 2000)
        {
            switch (data.BuffId)
            {
                case BattleDefine.BUFF_ID.CHARACTER_HP_RATEUP:
                case BattleDefine.BUFF_ID.ACCESSORY_HP_RATEUP:
                case BattleDefine.BUFF_ID.HP_RATEUP:
                case BattleDefine.BUFF_ID.CHARACTER_HP_ADDUP:
                case BattleDefine.BUFF_ID.ACCESSORY_HP_ADDUP:
                case BattleDefine.BUFF_ID.HP_ADDUP:
                    ResetHp(buff);
                    break;
                case BattleDefine.BUFF_ID.CHARACTER_ATK_RATEUP:
                case BattleDefine.BUFF_ID.ACCESSORY_ATK_RATEUP:
                case BattleDefine.BUFF_ID.ATK_RATEUP:
                case BattleDefine.BUFF_ID.CHARACTER_ATK_ADDUP:
                case BattleDefine.BUFF_ID.ACCESSORY_ATK_ADDUP:
                case BattleDefine.BUFF_ID.ATK_ADDUP:
                    ResetAtk(buff);
                    break;
                case BattleDefine.BUFF_ID.CHARACTER_DEF_RATEUP:
                case BattleDefine.BUFF_ID.ACCESSORY_DEF_RATEUP:
                case BattleDefine.BUFF_ID.DEF_RATEUP:
                case BattleDefine.BUFF_ID.CHARACTER_DEF_ADDUP:
                case BattleDefine.BUFF_ID.ACCESSORY_DEF_ADDUP:
                case BattleDefine.BUFF_ID.DEF_ADDUP:
                    ResetDef(buff);
                    break;
                case BattleDefine.BUFF_ID.CHARACTER_SPD_RATEUP:
                case BattleDefine.BUFF_ID.ACCESSORY_SPD_RATEUP:
                case BattleDefine.BUFF_ID.SPD_RATEUP:
                case BattleDefine.BUFF_ID.CHARACTER_SPD_ADDUP:
                case BattleDefine.BUFF_ID.ACCESSORY_SPD_ADDUP:
                case BattleDefine.BUFF_ID.SPD_ADDUP:
                    ResetSpd(buff, isPlayer);
                    break;
                case BattleDefine.BUFF_ID.CHARACTER_TECH_RATEUP:
                case BattleDefine.BUFF_ID.ACCESSORY_TECH_RATEUP:
                case BattleDefine.BUFF_ID.TECH_RATEUP:
                case BattleDefine.BUFF_ID.CHARACTER_TECH_ADDUP:
                case BattleDefine.BUFF_ID.ACCESSORY_TECH_ADDUP:
                case BattleDefine.BUFF_ID.TECH_ADDUP:
                    ResetCritical(buff);
                    break;
                default:
                    Debug.LogError("unknown buff:" + data.BuffId);
                    break;
            }
        }
    }

    /// <summary>
    /// These properties return the results of the last Reset call for each stat.
    /// </summary>
    public float MaxHp { get { return m_MaxHp; } }

    public float Atk { get { return m_Atk; } }

    public float Def { get { return m_Def; } }

    public float Armor { get { return m_Armor; } }

    public float SuperArmor { get { return m_SuperArmor; } }

    public float Critical { get { return m_Critical; } }

    public float Spd { get { return m_Spd; } }
}
