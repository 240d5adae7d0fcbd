/// <summary>
/// キャラ補正タイプ
/// </summary>
public enum CharaReviseType
{
    // キャラ補正
    HP = 0,//HP
    ATTACK,//攻力・ATK
    DEFENCE,//守力・DEF
    SPEED,//運動力・SPD
    TECH,//技力・TEC
    LUCK,//運力・LUC
    LEADER_SKILL_LV_UP,//リーダースキル
    MOVE_WEIGHT,//移動重量・重量・T-WEIGHT、W-S(W-スピード)
    CHAR_SKILL_POWER_UP,//キャラスキルボーナス
    CHAR_SKILL_COOL_TIME_DOWN,//キャラスキル再使用時間
    CHAR_SKILL_NUM,//キャラスキル使用回数
    SUPER_SKILL_POWER_UP,//超必殺技の効力発揮時間（長）
    SUPER_SKILL_GAUGE_MAX_DOWN,//超必殺ゲージ上限（短）
    CHAR_SKILL_BUFF_TIME_ADD_UP,//キャラスキル増加時間追加
    SUPER_SKILL_BUFF_TIME_ADD_UP,//超必殺技追加時間追加
    SWITCH_ATTACK_POWER_UP,//スイッチアタックボーナス（威力＋）
    UNLOCK_SWITCH_ATTACK,//スイッチアタック（解放）
    //2014年9月15日23:36:20
    UNLOCK_CHARGE_ATTACK,//チャージアタック（解放）
    UNLOCK_DASH_ATTACK,//ダッシュアタック（解放）
    UNLOCK_CHARGE_ATTACK2,//チャージ２（解放）
    //2014年9月15日23:36:48
    UNLOCK_DASH,//ダッシュ（解放）
    //2014年9月20日12:44:18
    UNLOCK_JUST_ATTACK1,//ｼﾞｬｽﾄにチャレンジ！（解放）
    UNLOCK_JUST_ATTACK2,//ｼﾞｬｽﾄにチャレンジ２（解放）
    //ポタまる補正用//2014年10月9日15:15:18
    BOW_MOVE_UP,
    //特殊アクション追加 2014/10/30
    EX_ATTACK1_POWER_UP,//特殊アクション１効力アップ
    EX_ATTACK_POWER_UP, //特殊アクションマスター効力アップ
    //2015年1月30日-共通投げ効力アップ-
    COMMON_THROW_POWER_UP,

    //追加
    ACCESSORY_ELEMENT_BONUS_START,//アクセサリ-属性ボーナス補正

    /// <summary>
    /// START equals HP, so the six accessory bonuses take START to START+5 in the order HP, ATK,
    /// DEF, SPD, TECH, LUCK. Values are implicit, so inserting a member earlier shifts every later
    /// number.
    /// </summary>
    ACCESSORY_ELEMENT_BONUS_HP = ACCESSORY_ELEMENT_BONUS_START,//HPアップ
    ACCESSORY_ELEMENT_BONUS_ATK,//攻力アップ
    ACCESSORY_ELEMENT_BONUS_DEF,//守力アップ
    ACCESSORY_ELEMENT_BONUS_SPD,//運動力アップ
    ACCESSORY_ELEMENT_BONUS_TECH,//技力アップ
    ACCESSORY_ELEMENT_BONUS_LUCK,//運力アップ

};
