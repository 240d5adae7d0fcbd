/*
 * Loads combo rows into BattleChainData objects and finds which combo entry applies to a motion id
 * at a given time. BattleChain.Load filters and deduplicates rows by character id priority, using
 * the same scan as the other battle tables, and Get walks the kept rows in order. Each entry pairs
 * up to ten input conditions with the motions they lead to, at matching array positions.
 * GetJustArrow reports which arrow or just-input conditions pass a caller's filter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// 個々のコンボの振る舞い
/// </summary>
public class BattleChainData
{
    public int Id;
    public float EndTime;
    /// <summary>
    /// NextConditionTypes[i] leads to NextMotionIds[i]; both arrays always have length 10 and are
    /// filled from the ten numbered columns.
    /// </summary>
    public BattleDefine.CONDITION[] NextConditionTypes;
    public BattleDefine.CHARA_MODE[] NextMotionIds;

    public BattleChainData(chain_VO vo)
    {
        Id = vo.id;
        EndTime = vo.end_time;

        // 最大10まで
        NextConditionTypes = new BattleDefine.CONDITION[10];
        NextConditionTypes[0] = (BattleDefine.CONDITION)vo.next_condition_type_1;
        NextConditionTypes[1] = (BattleDefine.CONDITION)vo.next_condition_type_2;
        NextConditionTypes[2] = (BattleDefine.CONDITION)vo.next_condition_type_3;
        NextConditionTypes[3] = (BattleDefine.CONDITION)vo.next_condition_type_4;
        NextConditionTypes[4] = (BattleDefine.CONDITION)vo.next_condition_type_5;
        NextConditionTypes[5] = (BattleDefine.CONDITION)vo.next_condition_type_6;
        NextConditionTypes[6] = (BattleDefine.CONDITION)vo.next_condition_type_7;
        NextConditionTypes[7] = (BattleDefine.CONDITION)vo.next_condition_type_8;
        NextConditionTypes[8] = (BattleDefine.CONDITION)vo.next_condition_type_9;
        NextConditionTypes[9] = (BattleDefine.CONDITION)vo.next_condition_type_10;

        NextMotionIds = new BattleDefine.CHARA_MODE[10];
        NextMotionIds[0] = (BattleDefine.CHARA_MODE)vo.next_motion_id_1;
        NextMotionIds[1] = (BattleDefine.CHARA_MODE)vo.next_motion_id_2;
        NextMotionIds[2] = (BattleDefine.CHARA_MODE)vo.next_motion_id_3;
        NextMotionIds[3] = (BattleDefine.CHARA_MODE)vo.next_motion_id_4;
        NextMotionIds[4] = (BattleDefine.CHARA_MODE)vo.next_motion_id_5;
        NextMotionIds[5] = (BattleDefine.CHARA_MODE)vo.next_motion_id_6;
        NextMotionIds[6] = (BattleDefine.CHARA_MODE)vo.next_motion_id_7;
        NextMotionIds[7] = (BattleDefine.CHARA_MODE)vo.next_motion_id_8;
        NextMotionIds[8] = (BattleDefine.CHARA_MODE)vo.next_motion_id_9;
        NextMotionIds[9] = (BattleDefine.CHARA_MODE)vo.next_motion_id_10;
    }

    public bool Contains(BattleDefine.CONDITION checkCondition)
    {
        for (int i = 0; i < NextConditionTypes.Length; ++i )
        {
            if(NextConditionTypes[i] == checkCondition)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the motion paired with the first slot holding the condition, so a repeat of that
    /// condition later in the row is never reached; NONE when no slot matches.
    /// </summary>
    public BattleDefine.CHARA_MODE GetContainsMotionId(BattleDefine.CONDITION checkCondition)
    {
        for (int i = 0; i < NextConditionTypes.Length; ++i)
        {
            if (NextConditionTypes[i] == checkCondition)
            {
                return NextMotionIds[i];
            }
        }
        return BattleDefine.CHARA_MODE.NONE;
    }

    /// <summary>
    /// 矢印の存在判定に使うデリゲート
    /// </summary>
    public delegate bool CheckCondition(BattleChainData chainData, int index);

    /// <summary>
    /// A flag is set when at least one slot passes checkCondition and holds a matching condition:
    /// IsJust for the two just-attack conditions, and each arrow flag for the plain, EX_ATTACK and
    /// MODE_CHANGE_ON flick of its direction. Flags are only ORed in, so a slot that fails the
    /// filter never clears a flag set earlier.
    /// </summary>
    public ArrowResult GetJustArrow(CheckCondition checkCondition)
    {
        ArrowResult result = new ArrowResult();
        result.IsJust = false;
        result.Is2Arrow = false;
        result.Is4Arrow = false;
        result.Is6Arrow = false;
        result.Is8Arrow = false;

        int index = -1;
        for (int i = 0; i < NextConditionTypes.Length; ++i)
        {
            BattleDefine.CONDITION nextCondition = NextConditionTypes[i];
            // Incremented before the filter call, so index always equals i and the delegate
            // receives the slot position.
            ++index;

            if (false == checkCondition(this, index))
            {
                continue;
            }

            result.IsJust |= (nextCondition == BattleDefine.CONDITION.ON_JUST_ATTACK) || (nextCondition == BattleDefine.CONDITION.ON_JUST_RELEASE_ATTACK);

            result.Is2Arrow |= (nextCondition == BattleDefine.CONDITION.FLICK_2) || (nextCondition == global::BattleDefine.CONDITION.EX_ATTACK_FLICK_2) || (nextCondition == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_2);
            result.Is4Arrow |= (nextCondition == BattleDefine.CONDITION.FLICK_4) || (nextCondition == global::BattleDefine.CONDITION.EX_ATTACK_FLICK_4) || (nextCondition == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_4);
            result.Is6Arrow |= (nextCondition == BattleDefine.CONDITION.FLICK_6) || (nextCondition == global::BattleDefine.CONDITION.EX_ATTACK_FLICK_6) || (nextCondition == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_6);
            result.Is8Arrow |= (nextCondition == BattleDefine.CONDITION.FLICK_8) || (nextCondition == global::BattleDefine.CONDITION.EX_ATTACK_FLICK_8) || (nextCondition == BattleDefine.CONDITION.MODE_CHANGE_ON_FLICK_8);
        }

        return result;
    }

    public struct ArrowResult
    {
        public bool IsJust;
        public bool Is2Arrow;
        public bool Is4Arrow;
        public bool Is6Arrow;
        public bool Is8Arrow;

        /// <summary>
        /// True only when all five flags match.
        /// </summary>
        public bool IsEqueal(ArrowResult a)
        {
            return a.IsJust == IsJust && a.Is2Arrow == Is2Arrow
                && a.Is4Arrow == Is4Arrow && a.Is6Arrow == Is6Arrow && a.Is8Arrow == Is8Arrow;
        }
    }
}
public class BattleChain
{
    private List<BattleChainData> Datas;


    /// <summary>
    /// Same selection as the attack loader: rows whose chara_id is absent from character_ids are
    /// ignored, and a row is dropped if a later row with the same id belongs to a character earlier
    /// in the list.
    /// </summary>
    public void Load( string[] character_ids)
    {
        chain_VOs chain_VOs = chain_Proxy.Get_chain_VOs();
        if (chain_VOs == null)
        {
            BaseDebug basedebug = new BaseDebug();
            basedebug.LogError("BattleChainの読み込みに失敗しました。");
        }
        Datas = new List<BattleChainData>();
        int indexNo = -1;
        for (int i = 0; i < chain_VOs.elements.Count; i++)
        {
            chain_VO chain_VO = chain_VOs.elements[i];
            indexNo++;

            // 今回参照するモーションのデータか確認
            int attackIndex = System.Array.IndexOf(character_ids, chain_VO.chara_id);
            if (attackIndex < 0)
            {
                continue;
            }
            // 複数あったら優先度が高い方 
            bool Contain = false;
            for (int j = indexNo + 1; j < chain_VOs.elements.Count; j++)
            {
                var containAttackData = chain_VOs.elements[j];
                if (containAttackData.id != chain_VO.id)
                {
                    continue;
                }
                int containAttackIndex = System.Array.IndexOf(character_ids, containAttackData.chara_id);
                if (containAttackIndex < 0)
                {
                    continue;
                }
                if (containAttackIndex < attackIndex)
                {
                    Contain = true;
                    break;
                }
            }
            if (Contain)
            {
                continue;
            }
            BattleChainData newDataData = new BattleChainData(chain_VO);
            Datas.Add(newDataData);
        }
    }

    /// <summary>
    /// Returns the first row of id that is endless (EndTime -1), covers time, or comes after
    /// beforeData. The last rule returns the row after the previous one even if it has expired:
    /// with rows ending at 0.3 and 0.6, beforeData the first and time 0.8, the 0.6 row is returned.
    /// Returns null when nothing matches.
    /// </summary>
    public BattleChainData Get(int id , float time, BattleChainData beforeData = null)
    {
        bool WasBeforeData = false;
        for (int i = 0; i < Datas.Count; ++i)
        {
            BattleChainData data = Datas[i];
            if (data.Id == id)
            {
                if (data.EndTime == -1 || WasBeforeData ||time <= data.EndTime)
                {
                    return data;
                }
            }
            // Set after the id test, so beforeData itself can be returned only through the time or
            // endless checks.
            if (beforeData == data)
            {
                WasBeforeData = true;
            }
        }
        return null;
    }
}
