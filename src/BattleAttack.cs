/*
 * Turns attack table rows into BattleAttackData objects and looks them up by attack id and elapsed
 * time during battle. BattleAttack.Load keeps only rows for the given character ids and prefers
 * the id listed earliest. It also attaches rows with special negative EndTime values to the
 * preceding main row of the same id as follow-up, wall, ground or camera-side attacks. GetDatas
 * then walks the loaded list in order to find the segment active now, plus segments skipped since
 * the previous call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// 個々の攻撃の振る舞い
/// </summary>
public class BattleAttackData
{
    /// <summary>
    /// One buff of an attack; every entry built from the same row shares that row's buff_param,
    /// buff_param_type and buff_time, and only BuffVo differs.
    /// </summary>
    public class BattleAttackBuffData
    {
        public enum BUFF_PARAM_TYPE
        {
            NORMAL, // 通常
            CHARACTER_ATTACK, // キャラの攻撃力
            MINUS_NORMAL // 通常(減らす)
        }

        public BattleAttackBuffData()
        { 

        }

        public battle_buff_mast_VO BuffVo { get; set; }
        public BUFF_PARAM_TYPE ParamType { get; set; }
        public float Param { get; set; }
        public float EffectTime { get; set; }
    }

    /// <summary>
    /// Set from Datas.Count just before the object is added to BattleAttack's list, so it matches
    /// the object's position there; the two static slip-damage instances use -1.
    /// </summary>
    public int Index; // actionDataの中でのindex
    public int Id;
    /// <summary>
    /// Either a limit compared against elapsed time or a sentinel: -1 means no limit (IsEndress),
    /// -10 marks a follow-up row (IsBodyBullet), and -11 to -14 make Load attach the row to a field
    /// of the previous row.
    /// </summary>
    public float EndTime; // 有効な時間
    public float Power; // 威力(攻撃側の攻撃力に対する倍率)
    public float ConstPower; // 威力 (*1000して使用まだ対応していない)
    public float Critical; // クリティカルの倍率
    public List<BattleAttackBuffData> Buffs; // バフ
    private BattleDefine.REGION TargetRegion;
    public BattleDefine.SHAPE_TARGET ShapeTarget; // 当たり判定の基準
    public BattleShape Shape; // 行動範囲

    public string[] attack_elements { get; private set; } // 属性

    public int MaxHitNum; // 受け取ることのできる最大のヒット数
    public BattleDefine.CHARA_MODE DamageMode; // 喰らった時のモード
    public BattleDefine.DAMAGE_RETURN_TYPE DamageReturn; // 大ダメージ時の挙動
    public float DamageTime; // 移動時間
    public float DamageMoveX; // AttackMove時に加える移動量
    public float DamageMoveY; // AttackMove時に加える移動量
    public float DamageMoveZ; // AttackMove時に加える移動量
    public Vector3 DamageMove
    {
        get
        {
            return new Vector3(DamageMoveX, DamageMoveY, DamageMoveZ);
        }
    }
    public float HitStopTime; // ヒットストップ時間
    public bool IsHitStopTargetOnly; // ヒットストップかけるのを喰らった側だけに限定させる
    public float CharaVib; // キャラの振動(敵)
    
    public string HitEffect; // 被弾エフェクト名
    public float HitEffectAngle; // 被弾エフェクト名角度
    public string HitSe; // 被弾SE
    public float HitSePitch; // 被弾SEピッチ

    public float CameraVib; // カメラの振動
    public float CameraVibTime; // カメラの振動時間

    public BattleAttackData m_BodyBullet; // この攻撃が終わったら、次に繋げる攻撃

    /// <summary>
    /// These four, like m_BodyBullet, are filled by BattleAttack.Load from following rows of the
    /// same Id whose EndTime is -11, -14, -12 and -13 respectively, and stay null otherwise.
    /// </summary>
    public BattleAttackData m_WallDamage; // 壁と接触していた時の攻撃
    public BattleAttackData m_WallDamageFieldOn; // 壁ステージのとき
    public BattleAttackData m_GroundDamage; // 床からの攻撃 
    public BattleAttackData m_CameraSideDamage; // カメラ左右からの攻撃

    public List<string> OtherCharacteristic { get { return m_OtherCharacteristic; } }
    private BattleDefine.ATTACK_CHARACTERISTIC m_Characteristic;
    private List<string> m_OtherCharacteristic;
    public BattleSkill SkillData; // スキルレベルによって決まる値は、スキルのデータクラスに乗せています

    // 現在装備している武器の特性も足し合わせて処理する
    public BattleDefine.ATTACK_CHARACTERISTIC Characteristic
    {
        // With SkillData null only the row's flags apply; otherwise the skill's flags are ORed in,
        // so a skill can add bits but never clear the row's.
        get
        {
            if (SkillData != null)
            {
                return m_Characteristic | (SkillData.Characteristic);
            }
            return m_Characteristic;
        }
    }
    public bool IsEndress
    {
        get
        {
            return EndTime == -1;
        }
    }
    public bool IsNoDamage
    {
        get
        {
            // 家庭、攻撃力が0なら当たり判定後の処理を行わない
            if ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.SWITCH_ATTACK) == BattleDefine.ATTACK_CHARACTERISTIC.SWITCH_ATTACK)
            {
                return false;
            }
            if ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) == BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH)
            {
                return false;
            }
            // Reached only without SWITCH_ATTACK or INVISIBLE_FINISH: Power 0 with ConstPower 0
            // gives true, while Power 0.5 gives false.
            return Power <= 0.0f && ConstPower <= 0.0f;
        }
    }
    public bool IsShowDamage
    {
        get
        {
            // 見えない攻撃に干渉されることが増えるかもしれないので、数値設定部分で対策を入れていく
            if ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH) == BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH)
            {
                return false;
            }
            if ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_ATTACK) == BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_ATTACK)
            {
                return false;
            }
            return true;
        }
    }
    public bool IsHeal
    {
        get
        {
            return 
                ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_HP) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_HP)
                || ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SPE) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SPE)
                || ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SKILL) == BattleDefine.ATTACK_CHARACTERISTIC.HEAL_SKILL);
        }
    }
    public bool IsArmorless
    {
        get
        {
            return ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.ARMORLESS) == BattleDefine.ATTACK_CHARACTERISTIC.ARMORLESS);
        }
    }
    public bool IsLightArmorless
    {
        get
        {
            return ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.ARMORLESS) == BattleDefine.ATTACK_CHARACTERISTIC.ARMORLESS)
               || ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.LIGHT_ARMORLESS) == BattleDefine.ATTACK_CHARACTERISTIC.LIGHT_ARMORLESS);
        }
    }
    /// <summary>
    /// Every no-damage attack is also no-kill, and so is any attack with either no-kill flag; both
    /// static slip-damage attacks carry COMBO_NO_KILL and always return true.
    /// </summary>
    public bool IsNoKill
    {
        get
        {
            return IsNoDamage
                || ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.NO_KILL) == BattleDefine.ATTACK_CHARACTERISTIC.NO_KILL)
                || ((Characteristic & BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL) == BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL);
        }
    }

    /// <summary>
    /// BodyBulletの攻撃かどうか
    /// </summary>
    public bool IsBodyBullet
    {
        get
        {
            return Mathf.Approximately(EndTime, -10.0f);
        }
    }

    /// <summary>
    /// 一回だけ当たる攻撃のときに消えるまでの時間
    /// </summary>
    public float NoOnceHitTime
    {
        get
        {
            // Negative MaxHitNum values are lifetime codes: -4 gives 1, -3 gives 3, and -10
            // through -19 give (-MaxHitNum - 10) / 10, e.g. -15 gives 5 / 10.0 = 0.5 and -10 gives
            // 0; every other value, positive counts included, gives -1.
            if(MaxHitNum == -4)
            {
                return 1.0f;
            }
            if (MaxHitNum == -3)
            {
                return 3.0f;
            }
            if(-10 >= MaxHitNum && MaxHitNum > -20)
            {
                return ((-MaxHitNum) + -10) / 10.0f; // アニメーションのフレーム数分だけ寿命を延ばす
            }
            return -1.0f;
        }
    }
    
    /// <summary>
    /// Builds a new instance on every read with only Index and the flags set; Power and ConstPower
    /// stay 0, so IsNoDamage is true for this one.
    /// </summary>
    public static BattleAttackData SlipDamage
    {
        get
        {
            return new BattleAttackData()
            {
                Index = -1, // 不正な値をセットするわけにはいかないので、あり得なさそうな負の値(絶対配列にはなりえない)
                m_Characteristic = BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL | BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE
            };
        }
    }
    /// <summary>
    /// Adds INVISIBLE_FINISH to the slip flags, which makes IsShowDamage false and IsNoDamage false
    /// even though Power is 0.
    /// </summary>
    public static BattleAttackData InvisibleSlipDamage
    {
        get
        {
            return new BattleAttackData()
            {
                Index = -1, // 不正な値をセットするわけにはいかないので、あり得なさそうな負の値(絶対配列にはなりえない)
                m_Characteristic = BattleDefine.ATTACK_CHARACTERISTIC.COMBO_NO_KILL | BattleDefine.ATTACK_CHARACTERISTIC.INVISIBLE_FINISH | BattleDefine.ATTACK_CHARACTERISTIC.SLIP_DAMAGE
            };
        }
    }

    private BattleAttackData() { }
    
    public BattleAttackData(attack_VO attack_VO, int index, BattleSkill skillData)
    {
        Index = index;
        Id = attack_VO.id;
        EndTime = attack_VO.end_time;
        Power = attack_VO.power;
        ConstPower = attack_VO.const_power;
        Critical = attack_VO.critical;
        // The literal string "null" marks a row without buffs and leaves Buffs null; any other
        // value is split on commas into buff ids.
        if (attack_VO.buff != "null")
        {
            var buffs = attack_VO.buff.Split(',');
            foreach (string buff_id in buffs)
            {            
                // BUFF情報
                BattleAttackBuffData buffData = new BattleAttackBuffData();
                buffData.BuffVo = battle_buff_mast_Proxy.Get_buff_mast_VO_From_id(buff_id, false);
                // An id without a master entry is logged and dropped, so Buffs can be shorter than
                // the id list, or stay null if none resolve.
                if (buffData.BuffVo == null)
                {
                    BaseDebug baseDebug = new BaseDebug();
                    baseDebug.LogError("バフが見つかりません" + buff_id);
                }
                else
                {
                    buffData.Param = attack_VO.buff_param;
                    buffData.ParamType = (BattleAttackBuffData.BUFF_PARAM_TYPE)attack_VO.buff_param_type;
                    buffData.EffectTime = attack_VO.buff_time;
                    if (Buffs == null)
                    {
                        Buffs = new List<BattleAttackBuffData>();
                    }
                    Buffs.Add(buffData);
                }
            }
        }

        m_Characteristic = BattleUtili.ConvCharacteristic(attack_VO.characteristic, out m_OtherCharacteristic);
        if (StringExtension.IsNullOrNullStringOrEmpty(attack_VO.attack_elements) == false)
        {
            attack_elements = attack_VO.attack_elements.Split(',');
        }
        TargetRegion = (BattleDefine.REGION)attack_VO.region;
        BattleDefine.ATTACK_SHAPE shapeType = (BattleDefine.ATTACK_SHAPE)attack_VO.shape_type;
        // Shape codes 323 and 223 are rewritten to the centered 3D circle and rectangle measured
        // from MOTION_CENTER; every other code is used as-is with SELF as the reference.
        if (attack_VO.shape_type == 323)
        {
            ShapeTarget = BattleDefine.SHAPE_TARGET.MOTION_CENTER;
            shapeType = BattleDefine.ATTACK_SHAPE.CENTER_CIRCLE3D;
        }
        else if (attack_VO.shape_type == 223)
        {
            ShapeTarget = BattleDefine.SHAPE_TARGET.MOTION_CENTER;
            shapeType = BattleDefine.ATTACK_SHAPE.CENTER_RECT3D;
        }
        else
        {
            ShapeTarget = BattleDefine.SHAPE_TARGET.SELF;
        }
        // These shapes get the seven-argument BattleShape with all offset and size components; the
        // rest pass only shape_x, size_x and size_z.
        if (shapeType == BattleDefine.ATTACK_SHAPE.CENTER_RECT3D || shapeType == BattleDefine.ATTACK_SHAPE.CENTER_CIRCLE3D
            || shapeType == BattleDefine.ATTACK_SHAPE.LINE_TO_MOVE_3D || shapeType == BattleDefine.ATTACK_SHAPE.EXTERN || shapeType == BattleDefine.ATTACK_SHAPE.EXTERN_OFFSET_POS || shapeType == BattleDefine.ATTACK_SHAPE.ATTACKER_EXTERN || shapeType == BattleDefine.ATTACK_SHAPE.ONLY_PARENT)
        {
            Shape = new BattleShape(shapeType, attack_VO.shape_x, attack_VO.shape_y, attack_VO.shape_z, attack_VO.size_x, attack_VO.size_y, attack_VO.size_z);
        }
        else
        {
            Shape = new BattleShape(shapeType, attack_VO.shape_x, attack_VO.size_x, attack_VO.size_z);
        }
        MaxHitNum = attack_VO.max_hit_num;
        DamageMode = (BattleDefine.CHARA_MODE)attack_VO.damage_motion;
        DamageReturn = (BattleDefine.DAMAGE_RETURN_TYPE)attack_VO.damage_return;
        DamageTime = attack_VO.damage_time;
        DamageMoveX = attack_VO.damage_move_x;
        DamageMoveY = attack_VO.damage_move_y;
        DamageMoveZ = attack_VO.damage_move_z;
        // The sign of hit_stop_time is a flag: -0.1 gives HitStopTime 0.1 with IsHitStopTargetOnly
        // true, while 0.1 gives 0.1 and false.
        HitStopTime = Mathf.Abs(attack_VO.hit_stop_time);
        IsHitStopTargetOnly = attack_VO.hit_stop_time < 0;
        CharaVib = attack_VO.chara_vib;
        HitEffect = attack_VO.hit_effect;
        if (HitEffect == "null") HitEffect = null;
        HitEffectAngle = attack_VO.hit_effect_angle;
        HitSe = attack_VO.hit_se;
        if (HitSe == "null") HitSe = null;
        HitSePitch = attack_VO.pitch;
        CameraVib = attack_VO.camera_vib;
        CameraVibTime = attack_VO.camera_vib_time;
        SkillData = skillData;
    }

    public BattleDefine.REGION GetTargetRegion(BattleCharacterBase attacker)
    {
        var region = (this.TargetRegion == BattleDefine.REGION.OWN && attacker != null) ? attacker.TargetRegion : this.TargetRegion;
        return region;
    }
}
public class BattleAttack
{
    private List<BattleAttackData> Datas;
    /// <summary>
    /// GetDatas returns this same list on every call and clears it at the start of each call, so a
    /// returned list is only valid until the next GetDatas call.
    /// </summary>
    private List<BattleAttackData> m_LastDataChache = new List<BattleAttackData>(); // 処理負荷を下げるために一時的にセットしておくデータ

    public BattleAttack()
    {
    }

    /// <summary>
    /// A row is taken only if its chara_id is in character_ids, and it is skipped when a later row
    /// with the same id belongs to a character listed earlier. With ids {"b","a"}, rows (5,"a")
    /// then (5,"b") keep only the "b" row. Only later rows are compared, so (5,"b") then (5,"a")
    /// keeps both.
    /// </summary>
    public void Load(string[] character_ids, BattleSkill skillData)
    {
        attack_VOs attack_VOs = attack_Proxy.Get_attack_VOs();
        if (attack_VOs == null)
        {
            BaseDebug basedebug = new BaseDebug();
            basedebug.LogError("BattleAttackの読み込みに失敗しました。");
        }
        Datas = new List<BattleAttackData>();
        int indexNo = -1;
        BattleAttackData olderAttack = null;
        for (int i = 0; i < attack_VOs.elements.Count; ++i)
        {
            attack_VO attack_VO = attack_VOs.elements[i];
            indexNo++;

            // 今回参照するモーションのデータか確認
            int attackIndex = System.Array.IndexOf(character_ids, attack_VO.chara_id);
            if (attackIndex < 0)
            {
                continue;
            }
            // 複数あったら優先度が高い方 
            bool Contain = false;
            for (int j = indexNo + 1; j < attack_VOs.elements.Count; j++)
            {
                attack_VO containAttackData = attack_VOs.elements[j];
                if (containAttackData.id != attack_VO.id)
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
            // Linked sub-attack rows are added to Datas as well as to their parent, each with
            // Index equal to its slot.
            BattleAttackData newData = new BattleAttackData(attack_VO, Datas.Count, skillData);
            Datas.Add(newData);

            // olderAttack is the last row that was not linked, so several sub-attack rows after
            // one main row all attach to it; a later same-id row with an ordinary EndTime becomes
            // the new main row.
            if (olderAttack != null && olderAttack.Id == newData.Id && newData.IsBodyBullet)
            {
                olderAttack.m_BodyBullet = newData;
                continue;
            }

            // 壁にヒットした時の処理を登録してある時
            if (olderAttack != null && olderAttack.Id == newData.Id && newData.EndTime == -11.0f) 
            {
                olderAttack.m_WallDamage = newData;
                continue;
            }
            // 壁ステージのとき
            if (olderAttack != null && olderAttack.Id == newData.Id && newData.EndTime == -14.0f)
            {
                olderAttack.m_WallDamageFieldOn = newData;
                continue;
            }
            // 地面ステージのとき
            if (olderAttack != null && olderAttack.Id == newData.Id && newData.EndTime == -12.0f) 
            {
                olderAttack.m_GroundDamage = newData;
                continue;
            }
            // カメラ左右からの攻撃
            if (olderAttack != null && olderAttack.Id == newData.Id && Mathf.Approximately(newData.EndTime, -13.0f))
            {
                olderAttack.m_CameraSideDamage = newData;
                continue;
            }
            olderAttack = newData;
        }
    }
    /// <summary>
    /// If beforeData still covers time, it is returned alone. Otherwise the scan stops at the first
    /// segment of id that is endless or has time &lt;= EndTime, and already expired segments after
    /// beforeData are added before it. With segments ending at 0.2, 0.4 and 0.6, beforeData the 0.2
    /// one and time 0.5, the result is 0.4 then 0.6.
    /// </summary>
    public List<BattleAttackData> GetDatas(int id, float time, BattleAttackData beforeData)
    {
        m_LastDataChache.Clear();
        // 前回と同じ判定データなら、もう一度追加
        if( beforeData != null && beforeData.Id == id)
        {
            if (beforeData.EndTime == -1 || time < beforeData.EndTime)
            {
                m_LastDataChache.Add(beforeData);
                return m_LastDataChache;
            }
        }
        bool WasBeforeData = false;
        for ( int i = 0; i < Datas.Count; ++i )
        {
            BattleAttackData data = Datas[i];
            if (data.Id != id)
            {
                continue;
            }
            // 判定有効期限に入っているか
            if ( data.IsEndress || time <= data.EndTime)
            {
                m_LastDataChache.Add(data);
                break;
            }
            else
            {
                // 前回と同じデータかどうか判定
                if( WasBeforeData && data.EndTime >= 0)
                {
                    m_LastDataChache.Add(data);
                }
                if (data == beforeData)
                {
                    WasBeforeData = true;
                }
                if (WasBeforeData && (data.IsEndress || time < data.EndTime))
                {
                    // 前回と同じデータ以降にその時間の判定データが登録されていたらそれを返す
                    break;
                }
                continue;
            }
        }
        return m_LastDataChache;
    }

    /// <summary>
    /// 一番最初の連携をとる先の行動可能攻撃を取得する
    /// </summary>
    /// <returns></returns>
    public BattleAttackData GetEnableAttackData(int id)
    {
        // Returns the first row of id in load order whose Power is not negative, or null if there
        // is none; a Power of 0 still qualifies.
        for (int i = 0; i < Datas.Count; i++)
        {
            BattleAttackData data = Datas[i];
            if (data.Id != id)
            {
                continue;
            }

            // 空で登録している時は破棄する(ダメージシミュレータの都合上)
            if(data.Power < 0)
            {
                continue;
            }
            return data;
        }
        return null;
    }
    /// <summary>
    /// 全攻撃データの取得
    /// </summary>
    /// <returns></returns>
    public List<BattleAttackData> GetAll()
    {
        return Datas;
    }
}
