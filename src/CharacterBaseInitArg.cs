/*
 * A value-type bundle of every parameter a battle character receives at initialization, filled
 * through one of its setters and then handed to the character's Init, as BattleGimmick does. The
 * presets Set, SetBullet and SetGimmick all funnel into SetAll, each fixing some values and
 * passing the rest through. Because the properties have private setters, the struct can be filled
 * only by these methods. As it is a struct, the setters must be called on the variable itself,
 * since calling them on a copy leaves the original unchanged.
 */
using System;
using UnityEngine;

//---------------------------------------------------------------//
// 戦闘初期化引数
//---------------------------------------------------------------//
/// <summary>
/// 戦闘初期化引数
/// </summary>
public struct CharacterBaseInitArg
{
    //------------------------------------------------------------//
    // プロパティ
    //------------------------------------------------------------//
    /// <summary>キャラクタータイプ</summary>
    public BattleCharacterBase.CHARACTER_TYPE type { get; private set; }
    /// <summary>敵か味方か攻撃対象リージョン</summary>
    public BattleDefine.REGION region { get; private set; }
    /// <summary>ユニットID</summary>
    public ushort unitId { get; private set; }
    /// <summary>表示名</summary>
    public string name { get; private set; }
    /// <summary>レベル</summary>
    public int level { get; private set; }
    /// <summary>HP,攻防、会心、速度情報</summary>
    public BattleStatus status { get; private set; }
    /// <summary>バフ情報</summary>
    public BattleBuff buff { get; private set; }
    /// <summary>入力クラス</summary>
    public IBattleInput input { get; private set; }
    /// <summary>アニメーションをロードを無視してプレハブで設定する</summary>
    public GameObject animPrefab { get; private set; }
    /// <summary>キャラクタースキンの名前</summary>
    public string skin_name { get; private set; }
    /// <summary>シェーダータイプ</summary>
    public BattleDefine.SHADER_TYPE shaderType { get; private set; }
    /// <summary>キャラクターIDキー配列</summary>
    public string[] chara_ids { get; private set; }
    /// <summary>ボイスのパス</summary>
    public string voice_path { get; private set; }
    /// <summary>ダメージ判定サイズ</summary>
    public float damageBodySize { get; private set; }
    /// <summary>ダメージ判定高さ</summary>
    public float damageBodyHeight { get; private set; }
    /// <summary>BodySize有効</summary>
    public bool bodyEnable { get; private set; }
    /// <summary>BodySize</summary>
    public float bodySize { get; private set; }
    /// <summary>BodyWeight</summary>
    public float bodyWeight { get; private set; }
    /// <summary>BodyAdhesion</summary>
    public float bodyAdhesion { get; private set; }
    /// <summary>ShadowSize</summary>
    public float shadowSize { get; private set; }
    /// <summary>ダメージDamageMoveWeight</summary>
    public float damageMoveWeight { get; private set; }
    /// <summary>ゲーム時間比率</summary>
    public float gameTimeScale { get; private set; }
    /// <summary>死亡終了時のイベント</summary>
    public Action<BattleCharacterBase> OnDeadEndEvent { get; private set; }


    //------------------------------------------------------------//
    // Setter
    //------------------------------------------------------------//
    public void SetAll(BattleCharacterBase.CHARACTER_TYPE type,
                        BattleDefine.REGION region,
                        ushort unitId,
                        string name,
                        int level,
                        BattleStatus status,
                        BattleBuff buff,
                        IBattleInput input,
                        GameObject animPrefab,
                        string skin_name,
                        BattleDefine.SHADER_TYPE shaderType,
                        string[] chara_ids,
                        string voice_path,
                        float damageBodySize,
                        float damageBodyHeight,
                        bool bodyEnable,
                        float bodySize,
                        float bodyWeight,
                        float bodyAdhesion,
                        float shadowSize,
                        float damageMoveWeight,
                        float gameTimeScale,
                        Action<BattleCharacterBase> OnDeadEndEvent)
    {
        // Copies each argument as given, without checks or derived values; those come from the
        // presets.
        this.type = type;
        this.region = region;
        this.unitId = unitId;
        this.name = name;
        this.level = level;
        this.status = status;
        this.buff = buff;
        this.input = input;
        this.animPrefab = animPrefab;
        this.skin_name = skin_name;
        this.shaderType = shaderType;
        this.chara_ids = chara_ids;
        this.voice_path = voice_path;
        this.damageBodySize = damageBodySize;
        this.damageBodyHeight = damageBodyHeight;
        this.bodyEnable = bodyEnable;
        this.bodySize = bodySize;
        this.bodyWeight = bodyWeight;
        this.bodyAdhesion = bodyAdhesion;
        this.shadowSize = shadowSize;
        this.damageMoveWeight = damageMoveWeight;
        this.gameTimeScale = gameTimeScale;
        this.OnDeadEndEvent = OnDeadEndEvent;
    }
    //　プレイヤー設定
    public void Set(BattleCharacterBase.CHARACTER_TYPE type,
                        BattleDefine.REGION region,
                        ushort unitId,
                        string name,
                        int level,
                        BattleStatus status,
                        BattleBuff buff,
                        IBattleInput input,
                        GameObject animPrefab,
                        string skin_name,
                        string[] chara_ids,
                        string voice_path,
                        float damageBodySize,
                        float damageBodyHeight,
                        float bodySize,
                        float bodyWeight,
                        float bodyAdhesion,
                        float shadowSize,
                        float damageMoveWeight,
                        Action<BattleCharacterBase> OnDeadEndEvent)
    {
        // Player preset: the shader is always NORMAL and the game time scale 1.0. bodyEnable is
        // true only for a bodySize above zero, so 0.5 enables it and 0 disables it.
        SetAll(  type,
					    region,
					    unitId,
					    name,
					    level,
					    status,
					    buff, input,
					    animPrefab,
					    skin_name,
					    BattleDefine.SHADER_TYPE.NORMAL,
					    chara_ids,
					    voice_path,
					    damageBodySize,
					    damageBodyHeight,
					    (bodySize > 0.0f) ? true : false,
					    bodySize,
					    bodyWeight,
					    bodyAdhesion,
					    shadowSize,
					    damageMoveWeight,
					    1.0f,
					    OnDeadEndEvent);
    }
    //　バレット設定
    public void SetBullet(BattleCharacterBase.CHARACTER_TYPE type,
                            BattleDefine.REGION region,
                            ushort unitId,
                            string name,
                            int level,
                            BattleStatus status,
                            GameObject animPrefab,
                            BattleDefine.SHADER_TYPE shaderType,
                            string[] chara_ids,
                            bool bodyEnable,
                            float bodySize,
                            float shadowSize,
                            float gameTimeScale,
                            Action<BattleCharacterBase> OnDeadEndEvent)
    {
        // Bullet preset: no buff holder, a fresh BattleInputDummy, no skin or voice, and zero
        // damage hit size and height. Body weight is 0, and adhesion and damage move weight are 1.
        // Unlike the other presets, the caller sets bodyEnable directly.
        SetAll(type,
					    region,
					    unitId,
					    name,
					    level,
					    status,
					    null,
					    new BattleInputDummy(),
					    animPrefab,
					    null,
					    shaderType,
					    chara_ids,
					    null,
					    0f,
					    0f,
					    bodyEnable,
					    bodySize,
					    0f,
					    1f,
					    shadowSize,
					    1f,
					    gameTimeScale,
					    OnDeadEndEvent);
    }
    //　ギミック設定
    public void SetGimmick(BattleCharacterBase.CHARACTER_TYPE type,
                            BattleDefine.REGION region,
                            ushort unitId,
                            string name,
                            int level,
                            BattleStatus status,
                            BattleBuff buff,
                            IBattleInput input,
                            GameObject animPrefab,
                            string skin_name,
                            BattleDefine.SHADER_TYPE shaderType,
                            string[] chara_ids,
                            string voice_path,
                            float damageBodySize,
                            float damageBodyHeight,
                            float bodySize,
                            float bodyWeight,
                            float bodyAdhesion,
                            float shadowSize,
                            float damageMoveWeight,
                            float gameTimeScale,
                            Action<BattleCharacterBase> OnDeadEndEvent)
    {
        // Gimmick preset: like the player preset, but the caller chooses the shader type and game
        // time scale, which BattleGimmick.Init derives from buffs, its parent or the field.
        // bodyEnable again follows bodySize > 0.
        SetAll(type,
					    region,
					    unitId,
					    name,
					    level,
					    status,
					    buff, input,
					    animPrefab,
					    skin_name,
					    shaderType,
					    chara_ids,
					    voice_path,
					    damageBodySize,
					    damageBodyHeight,
					    (bodySize > 0.0f) ? true : false,
					    bodySize,
					    bodyWeight,
					    bodyAdhesion,
					    shadowSize,
					    damageMoveWeight,
					    gameTimeScale,
					    OnDeadEndEvent);
    }
}
