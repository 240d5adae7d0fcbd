/*
 * Shared battle constants: loading fractions, negative end-time markers read from master data,
 * movement and combo tuning, unit ID bands, and the string keys that name effects, camera and
 * gimmick commands, sounds and voices. All are const, so C# copies each value into every place
 * that uses it, and every assembly reading one must be rebuilt after it changes. The string keys
 * compare by exact, case-sensitive value with whatever they are tested against.
 */
using UnityEngine;

namespace BattleDefine
{
    /// <summary>
    /// The class is not static but holds only constants, so members are read as Define.NAME and no
    /// instance is ever needed.
    /// </summary>
    public class Define
    {
        public const int STATUS_DIGIT_NUM_FILTER = 10000;

        public const int MAX_COOP_PLAYER = 3;

        /// <summary>
        /// The loading rates climb from 0.1 to 1.0 in declaration order, with PLAYER_EFFECT and MAP
        /// both at 0.5 and LOADING_RATE_END at exactly 1.0.
        /// </summary>
        public const float LOADING_RATE_UI = 0.1f;
        public const float LOADING_RATE_PLAYER = 0.4f;
        public const float LOADING_RATE_FRIEND = 0.45f;
        public const float LOADING_RATE_PLAYER_EFFECT = 0.5f;
        public const float LOADING_RATE_MAP = 0.5f;
        public const float LOADING_RATE_ENEMY = 0.7f;
        public const float LOADING_RATE_EFFECT = 0.8f;
        public const float LOADING_RATE_SE = 0.9f;
        public const float LOADING_RATE_END = 1.0f;

        //空中ダメージ持続時間デフォルト
        public const float AIR_DAMAGE_DEFAULT_TIME = 0.5f;

        //マスタ上の終了指定
        public const float MASTER_INF_END_TIME = -1.0f;

        //マスタ上の終了指定
        public const float MASTER_DAMAGE_END_TIME = -2.0f;

        //マスタ上の終了指定
        public const float MASTER_DAMAGE_END_TIME_GROUND = -3.0f;

        //マスタ上の終了指定
        public const float MASTER_DAMAGE_END_TIME_AIR = -4.0f;

        //マスタ上の終了指定
        public const float MASTER_DAMAGE_END_TIME_UPPER = -5.0f;

        //マスタ上の終了指定
        public const float MASTER_BODY_BULLET_END_TIME = -10.0f;

        //マスタ上の終了指定
        public const float MASTER_WALL_DAMAGE_END_TIME = -11.0f;

        //マスタ上の終了指定
        public const float MASTER_GROUND_DAMAGE_END_TIME = -12.0f;

        //マスタ上の終了指定
        public const float MASTER_CAMERA_SIDE_DAMAGE_END_TIME = -13.0f;

        //マスタ上の終了指定
        public const float MASTER_WALL_DAMAGE_FIELD_ON_END_TIME = -14.0f;

        /// <summary>
        /// SHAPE_HEIGHT is the normal height; SHAPE_HEIGHT_ONLYXZ below is 250 times larger (100 /
        /// 0.4).
        /// </summary>
        public const float SHAPE_HEIGHT = 0.4f;

        //Damageすべてに当たり判定つけて欲しいって時のため
        public const float SHAPE_HEIGHT_ONLYXZ = 100.0f;

        //エネミー近づく距離SQ
        public const float ENEMY_AI_MOVE_END_SQR = 0.25f * 0.25f;

        //終了しないCoolTime
        public const float ENEMY_ETERNAL_COOLTIME = -1.0f;

        //交代クールタイム
        public const float SWITCH_COOL_TIME = 10f;

        //オーバーヘルス時の交代クールタイム
        public const float SWITCH_COOL_TIME_OVER = 20f;

        //移動オートラン速度
        public const float MOVE_SPEED = 0.04f;

        //コープバトルの死亡時間
        public const float COOP_TIME_OUT = 60.0f;

        //移動5加速フレーム
        public const float ACCELE_MOVE_RATE = 0.5f;
        /// <summary>
        /// Together with ACCELE_MOVE_RATE above, the three rates rise 0.5, 0.7, 0.95, so LOW is the
        /// one closest to 1.0.
        /// </summary>
        public const float ACCELE_MOVE_RATE_MID = 0.7f;
        public const float ACCELE_MOVE_RATE_LOW = 0.95f;

        //移動5加速フレームの加速ステップ
        public const float ACCELE_MOVE_STEP = 1.0f / 16.0f;

        //移動5加速フレーム
        public const float QUINT_ACCELE = 1.8f;

        //移動4加速フレーム
        public const float QUART_ACCELE = 1.5f;

        // 移動のRETURN閾値
        public const float MOVE_RETURN_THRESHOLD = 0.5f * 0.25f;

        /// <summary>
        /// Two count and rate pairs: NUM1 goes with RATE1 (100 and 0.05) and NUM2 with RATE2 (150
        /// and 0.07). Both the count and the rate grow from the first pair to the second.
        /// </summary>
        public const int COMBO_DAMAGE_NUM1 = 100;
        public const float COMBO_DAMAGE_RATE1 = 0.05f;
        public const int COMBO_DAMAGE_NUM2 = 150;
        public const float COMBO_DAMAGE_RATE2 = 0.07f;

        /// <summary>
        /// The camera vibration time (1.25) is 0.5 longer than the hit-stop time (0.75).
        /// </summary>
        public const float COUNTER_HITSTOP_TIME = 0.75f;
        public const float COUNTER_CAMERAVIB_Y = 0.7f;
        public const float COUNTER_CAMERAVIB_TIME = 1.25f;

        // ターゲットにならない高さ
        public const float UNTARGETABLE_HEIGHT = 2.5f;

        public const float DOWN_INVALID_TIME = 1f;

        /// <summary>
        /// ダメージでリバーサルのスーパーアーマーが発動するための経過時間
        /// </summary>
        public const float DAMAGE_REVERSAL_SA_TIME = 0.5f;

        public const float BG_COLOR_BUFF_FADE_TIME = 0.2f;

        /// <summary>
        /// The unit ID bands lie end to end, each END equal to the next band's START (100, 2000).
        /// They stay disjoint only if END is exclusive, which gives players 0–99, enemies 100–1999
        /// and gimmicks 2000–2999.
        /// </summary>
        public const ushort UNIT_ID_START_PLAYER  = 0;
        public const ushort UNIT_ID_END_PLAYER    = 100;
        public const ushort UNIT_ID_START_ENEMY   = 100;
        public const ushort UNIT_ID_END_ENEMY     = 2000;
        public const ushort UNIT_ID_START_GIMMICK = 2000;
        public const ushort UNIT_ID_END_GIMMICK   = 3000;
        /// <summary>
        /// UNDEFINE (9999) lies past every band above, so a range test against those bands never
        /// accepts it; it still fits in ushort, whose maximum is 65535.
        /// </summary>
        public const ushort UNIT_ID_UNDEFINE      = 9999;

        public const int UI_BUFF_ICON_NUM = 8;

        // 狙撃演出で使用するスコア
        public const int AIM_SCORE = 100000;

        //デバッグブレーキ２回のかかる厄介な問題が発生したため、対処療法をいれます
        public const float MAXIMUM_DELTA_TIME_DEFAULT = 1.0f / 3.0f;
        /// <summary>
        /// The battle cap (1/5 = 0.2) is tighter than the default cap (1/3, about 0.333); as
        /// reciprocals they equal one frame at 5 and at 3 frames per second.
        /// </summary>
        public const float MAXIMUM_DELTA_TIME_BATTLE = 1.0f / 5.0f;

        public const int DEFAULT_SCREEN_WIDTH = 1334;
        public const int DEFAULT_SCREEN_HEIGHT = 750;

        //モーションの種類
        public const string MOTION_TYPE_PLAYER = "player";
        /// <summary>
        /// These keys are lower case, and C# string equality is case-sensitive by default, so a
        /// compared value must match in case too.
        /// </summary>
        public const string MOTION_TYPE_ENEMY = "enemy";
        public const string MOTION_TYPE_GIMMICK = "gimmick";
        public const string MOTION_TYPE_PET = "pet";
        public const string MOTION_ANIM_MODEL = "model";
        public const string MOTION_ANIM_CONTINUE = "continue";

        public const string GUARD_EFFECT = "SpineGuard";
        public const string EX_GUARD_EFFECT = "ExGuard";
        /// <summary>
        /// Composite format string with one placeholder for string.Format: an argument of 2 gives
        /// slice2.
        /// </summary>
        public const string EX_GUARD_ANIME_FORMAT = "slice{0}";
        public const string CRITICAL_EFFECT = "CriticalHit";
        public const string GRAB_EFFECT = "GrabGuide";
        public const string GUARD_BREAK_EFFECT = "GuardBreak";

        public const float HIT_EFFECT_RANDOM_ANGLE = 999.0f;

        /// <summary>
        /// Several camera effect keys have a matching Reset key (CameraZoom and CameraZoomReset),
        /// and a key ending in 2 pairs with a reset that also ends in 2; CameraVib, CameraVib2 and
        /// the screen keys have none.
        /// </summary>
        public const string CAMERA_VIB_EFFECT = "CameraVib";
        public const string CAMERA_VIB_EFFECT2 = "CameraVib2";
        public const string CAMERA_ZOOM_EFFECT = "CameraZoom";
        public const string CAMERA_ZOOM_EFFECT2 = "CameraZoom2";
        public const string CAMERA_OFFSET_EFFECT = "CameraOffset";
        public const string CAMERA_ROT_EFFECT2 = "CameraRot2";
        public const string CAMERA_ZOOM_RESET_EFFECT = "CameraZoomReset";
        public const string CAMERA_ZOOM_RESET_EFFECT2 = "CameraZoomReset2";
        public const string CAMERA_OFFSET_RESET_EFFECT = "CameraOffsetReset";
        public const string CAMERA_ROT_RESET_EFFECT2 = "CameraRotReset2";
        public const string CAMERA_HEIGHT_EFFECT = "CameraExHeight";
        public const string CAMERA_HEIGHT_RESET_EFFECT = "CameraExHeightReset";   
        public const string CAMERA_LIMIT_OFFSET_EFFECT = "CameraLimmitOffset";
        public const string CAMERA_LIMIT_OFFSET_RESET_EFFECT = "CameraLimmitOffsetReset";
        public const string CAMERA_LOOK_AT_EFFECT = "CameraLookAt";
        /// <summary>
        /// CAMERA_LOOK_AT_EFFECT_PARAM_EXTERN_TARGET0 holds the same string as
        /// GIMMICK_TIME_STOP_ON_PARAM_EXTERN_TARGET0, so a value equal to one equals the other.
        /// </summary>
        public const string CAMERA_LOOK_AT_EFFECT_PARAM_HOMING_TARGET = "HomingTarget";
        public const string CAMERA_LOOK_AT_EFFECT_PARAM_EXTERN_TARGET0 = "ExternTarget0";
        public const string CAMERA_LOOK_AT_EFFECT_PARAM_EXTERN_TARGET0_OR_SHADOW = "ExternTarget0OrShadow";
        public const string CAMERA_LOOK_AT_EFFECT_PARAM_NON = "Non";
        public const string CAMERA_LOOK_AT_RESET_EFFECT = "CameraLookAtReset";
        public const string CAMERA_LOOK_SPEED_EFFECT = "CameraLookSpeed";
        public const string CAMERA_LOOK_SPEED_RESET_EFFECT = "CameraLookSpeedReset";
        public const string CAMERA_BOSS_LENS_EFFECT = "CameraBossLens";
        public const string CAMERA_BOSS_ZOOM_EFFECT = "CameraBossZoom";
        public const string CAMERA_BOSS_ZOOM_RANGE_Z_EFFECT = "CameraBossZoomRangeZ";
        public const string CAMERA_BOSS_LENS_RESET_EFFECT = "CameraBossLensReset";
        public const string CAMERA_BOSS_ZOOM_RESET_EFFECT = "CameraBossZoomReset";
        public const string CAMERA_BOSS_MOVE_EFFECT = "CameraBossMove";
        public const string CAMERA_SCREEN_BREAK = "CameraScreenBreak";
        public const string CAMERA_SCREEN_SLASH = "CameraScreenSlash";
        public const string CAMERA_SCREEN_SLASH_AFTER = "CameraScreenSlashAfter";
        public const string CAMERA_SCREEN_BLEND_ALPHA = "CameraScreenBlendAlpha";
        public const string CAMERA_SCREEN_BLEND_MONO = "CameraScreenBlendMono";
        /// <summary>
        /// CAMERA_PARAM_DEFAULT holds the same "Default" string as GIMMICK_PARAM_DEFAULT,
        /// GIMMICK_SKIN_PARAM_DEFAULT and GIMMICK_BODY_SIZE_PARAM_DEFAULT, so a comparison against
        /// any one of the four matches all of them.
        /// </summary>
        public const string CAMERA_PARAM_DEFAULT = "Default";
        public const string CAMERA_PARAM_FINISH_AT_HIGH = "FinishAtHigh";

        /// <summary>
        /// Constant names and their values often differ (GIMMICK_MAP_EFFECT is "FieldEvent",
        /// GIMMICK_ADD_ENEMY_EFFECT is "AddEnemy"), so search data by the string value, not by the
        /// constant name.
        /// </summary>
        public const string GIMMICK_ADD_ENEMY_EFFECT = "AddEnemy";
        public const string GIMMICK_ADD_ELEMENT_PILLAR = "AddElementPillar";
        public const string DURATION_TIME_COUNTER_START = "TimerStart";
        public const string RELEASE_THROW_TARGET = "ReleaseThrowTarget";
        public const string GIMMICK_MAP_EFFECT = "FieldEvent";
        public const string GIMMICK_MAP_DISP_ON = "FieldOn";
        public const string GIMMICK_MAP_DISP_OFF = "FieldOff";
        public const string GIMMICK_MAP_LEVEL1_EFFECT = "ChangeMapLevel1";
        public const string GIMMICK_MAP_LEVEL2_EFFECT = "ChangeMapLevel2";
        public const string GIMMICK_AREA_USED_FLAG_NO = "AreaUsedNo";
        public const string GIMMICK_AREA_USED_FLAG_ON = "AreaUsedFlagOn";
        public const string GIMMICK_AREA_USED_FLAG_OFF = "AreaUsedFlagOff";

        /// <summary>
        /// The time-stop parameter ExternTargetAllAndShadow is a different string from the camera
        /// look-at value ExternTarget0OrShadow, so the two cannot stand in for each other.
        /// </summary>
        public const string GIMMICK_TIME_STOP_ON = "TimeStopOn";
        public const string GIMMICK_TIME_STOP_ON_PARAM_EXTERN_TARGET0 = "ExternTarget0";
        public const string GIMMICK_TIME_STOP_ON_PARAM_EXTERN_TARGET_AND_SHADOW = "ExternTargetAllAndShadow";
        public const string GIMMICK_TIME_STOP_OFF = "TimeStopOff";
        public const string GIMMICK_SET_TIME_SCALE = "SetTimeScale";

        public const string GIMMICK_SHADOW_HIDE = "ShadowHide";
        public const string GIMMICK_CLEAR_CHILD_EFFECT = "ClearChildEffect";
        public const string GIMMICK_REMOVE_CHILD_BULLET = "RemoveChildBullet";
        public const string GIMMICK_PLAY_ADV_EVENT = "AdvEvent";

        public const string GIMMICK_BG_COLOR = "BgColor";
        public const string GIMMICK_BG_COLOR_RESET = "BgColorReset";

        public const string GIMMICK_BG_GRD_COLOR = "BgGrdColor";
        public const string GIMMICK_BG_GRD_COLOR_RESET = "BgGrdColorReset";
        public const string GIMMICK_BG_GRD_POSITION = "BgGrdPosition";
        public const string GIMMICK_BG_GRD_ORDER = "BgGrdOrder";

        /// <summary>
        /// The gimmick screen blend keys differ from the camera ones: GIMMICK_SCREEN_BLEND_ALPHA is
        /// "ScreenBlendAlpha" while CAMERA_SCREEN_BLEND_ALPHA is "CameraScreenBlendAlpha".
        /// </summary>
        public const string GIMMICK_SCREEN_COLOR = "ScreenColor";
        public const string GIMMICK_SCREEN_BLEND_ALPHA = "ScreenBlendAlpha";
        public const string GIMMICK_SCREEN_BLEND_ADD = "ScreenBlendAdd";
        public const string GIMMICK_SCREEN_BLEND_SUB = "ScreenBlendSub";
        public const string GIMMICK_SCREEN_BLEND_NEGA = "ScreenBlendNega";
        public const string GIMMICK_SCREEN_BLEND_MONO = "ScreenBlendMono";

        // 配点変更
        public const string GIMMICK_START_FORMATION = "StartFormation";

        // INVALID_TYPE MODE_CHANGE_TO_FAKE_CLONEをマスターで発行する
        public const string GIMMICK_MODE_CHANGE_TO_FAKE_CLONE = "ModeChangeToFakeClone";

        // ターゲットリセット()
        public const string GIMMICK_RESET_PLAYER_TARGET = "ResetPlayerTarget";

        // 座標設定（0.875f, 0, 0.25fだと指定しなかった軸が維持される）
        public const string GIMMICK_SET_POSITION = "SetPosition";

        // バフエフェクトを消す
        public const string GIMMICK_HIDE_BUFF_EFFECT = "HideBuffEffect";
        /// <summary>
        /// ShowBuffEffect is the counterpart key of HideBuffEffect above.
        /// </summary>
        public const string GIMMICK_SHOW_BUFF_EFFECT = "ShowBuffEffect";

        /// <summary>
        /// コンボ数表示の種類切り替えのギミック処理
        /// </summary>
        public const string GIMMICK_COMBO_COUNT_EFFECT = "ComboCountEffect";

        /// <summary>
        /// カットインをとめるギミック処理
        /// </summary>
        public const string GIMMICK_CUTIN_DESTROY = "CutInDestroy";

        /// <summary>
        /// ボス２形態目に切り替える
        /// </summary>
        public const string GIMMICK_CHANGE_FORM = "ChangeForm";

        /// <summary>
        /// 描画順を変更する
        /// </summary>
        public const string GIMMICK_DRAW_ORDER = "DrawOrder";
        public const string GIMMICK_DRAW_ORDER_PARAM_HIT_TARGET = "HitTarget";

        /// <summary>
        /// ダメージ回数カウントをリセットする
        /// </summary>
		public const string GIMMICK_RESET_DAMAGE_COUNT = "ResetDamageCount";
        
        /// <summary>
        /// 着せ替え
        /// </summary>
		public const string GIMMICK_SKIN = "Skin";
        public const string GIMMICK_SKIN_PARAM_DEFAULT = "Default";

        /// <summary>
        /// レイヤー入れ替え
        /// </summary>
		public const string GIMMICK_LAYER = "Layer";

        /// <summary>
        /// 体のサイズ変更
        /// </summary>
		public const string GIMMICK_BODY_SIZE = "BodySize";
        /// <summary>
        /// 体のサイズ変更_デフォルト
        /// </summary>
		public const string GIMMICK_BODY_SIZE_PARAM_DEFAULT = "Default";

        /// <summary>
        /// 対象マーカーの色変更
        /// </summary>
		public const string GIMMICK_TARGET_COLOR = "TargetColor";

        public const string GIMMICK_PARAM_DEFAULT = "Default";
        
        //ダメージ数字上へ
        public const string DAMAGE_NUMBER_ONTO_TOP = "DamageNumberTop";
        /// <summary>
        /// The reset key paired with DAMAGE_NUMBER_ONTO_TOP.
        /// </summary>
        public const string DAMAGE_NUMBER_ONTO_TOP_RESET = "DamageNumberTopReset";

        public const string MUTSU_COUNTER_SUCCESS = "MutsuCounterSuccess";

        /// <summary>
        /// BUFF_ID_SWAMP is a lower-case string key, not a value of the BUFF_ID enum.
        /// </summary>
        public const string BUFF_ID_SWAMP = "swamp";

        /// <summary>
        /// Each effect key sits next to its action names: RoundCall goes with round_call or
        /// boss_round_call, and RareEnemyAppear goes with rare_enemy_Appear, whose mixed case is
        /// part of the value.
        /// </summary>
        public const string ROUND_CALL_EFFECT = "RoundCall";
        public const string ROUND_CALL_ACTION_NAME_START = "round_call";
        public const string ROUND_CALL_ACTION_NAME_BOSS = "boss_round_call";
        public const string RARE_ENEMY_APPEAR_EFFECT = "RareEnemyAppear";
        public const string RARE_ENEMY_APPEAR_ACTION_NAME_START = "rare_enemy_Appear";
        public const string BOSS_APPEAR_EFFECT = "CutInBossAppear";
        public const string BOSS_APPEAR_BACK_EFFECT = "Boss_Appear";
        public const string DEFENSE_APPEAR_EFFECT = "DefenseAppear";
        public const string FOCUS_LINE_EFFECT = "Focus_line";
        public const string DROP_EFFECT = "Drop";

        /// <summary>
        /// TIME_UP_SE_A and TIME_UP_SE_B hold the same strings as ROUND_CALL_SE_A and
        /// ROUND_CALL_SE_B, so both events name the same two sounds. ARMOR_SE and the VOICE_ keys
        /// are words rather than numbered ids.
        /// </summary>
        public const string FOCUS_LINE_SE = "se003";
        public const string ROUND_CALL_SE_A = "se004_a";
        public const string ROUND_CALL_SE_B = "se004_b";
        public const string GUARD_SE = "se011";
        public const string EX_GUARD_SE = "se289_1";
        public const string ARMOR_SE = "Armor";
        public const string CRITICAL_SE = "se017";
        public const string MISS_SE = "se451";
        public const string TIME_UP_SE_A = "se004_a";
        public const string TIME_UP_SE_B = "se004_b";
        public const string SKILL_CHARGE_SE = "s015";
        public const string SPECIAL_SKILL_CHARGE_SE = "se074";
        public const string SWAMP_SE = "se055";
        public const string GO_SIGN_SE = "se048";
        public const string ITEM_DROP_SE = "se056";
        public const string BOSS_APPEAR_SE = "se087";
        public const string BOSS_APPEAR_JINGLE = "jingle004014";
        public const string RARE_ENEMY_APPEAR_JINGLE = "jingle004016";
        /// <summary>
        /// ERROR is a sound key like its neighbours, not an error code.
        /// </summary>
        public const string ERROR = "se028";
        public const string AUTOBUTTON_SE = "se274";
        public const string DEFENSE_APPEAR_JINGLE = "jingle004015";
        public const string DEFENSE_APPEAR_NAME_SE = "se282";
        public const string VOICE_RETIRE = "Retire";
        public const string VOICE_NEED_CONTINUE = "NeedContinue";
        public const string VOICE_SWITCH_IN = "SwitchIn";
        public const string VOICE_SWITCH_OK = "SwitchOk";
        public const string VOICE_DAMAGE = "Damage";
        public const string VOICE_WAKE = "Wake";
        public const string VOICE_WEAK = "Weak";
        public const string VOICE_PINCH = "Pinch";
        public const string BGM_CLEAR = "bgm004003";
        public const string BGM_RETIRE = "bgm004009";
        public const int SKILL_NUM = 4;
        public const int SWITCH_CHARACTER_NUM = 2;

        /// <summary>
        /// B is one below A (-6 against -5), so sorting by these values puts B before A.
        /// </summary>
        public const int ORDER_GROUND_GIMMICK_B = -6;//地面
        public const int ORDER_GROUND_GIMMICK_A = -5;//地面

        public const float OUT_MAP_MARGIN = 5f; //マップ外判定のマージン幅

        public const string AUTO_OFFSET_FOR_TARGET = "AutoOffset";
        public const float AUTO_OFFSET_JUMP_LIMIT = 4f;

        public const string BG_CANVAS_DEACTIVATE = "BgDeactivate";

        public const float BODY_FRYING_STEP = 0.5f;

        public const string BATTLE_AUTOMODE_KEY = "BattleAutoModeKey";

        public const string CHARGE_LIMIT_FLUCTUATE = "ChargeLimitFluctuate";
    };
}
