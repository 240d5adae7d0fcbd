/*
 * Sets up a battle character from a CharacterBaseInitArg and releases its references when the
 * object is destroyed. Init copies identity, status and tuning values from the argument, fills HP,
 * shuffles a random index table, loads master data, prepares animation, the mini HP bar, effect
 * lists, colliders and shadow, removes any Rigidbody, and raises IsInit last. InitNavMeshAgent and
 * PostInitAfterEffect are separate entry points that Init does not call. OnDestroy nulls
 * references, destroys the UI and cut-in objects it holds, has child effects destroy themselves,
 * and only clears its other lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//============================================================================
/**
 *	@file	BattleCharacterBase.cs 
 *	 
 *	@brief	バトルキャラクタ基底クラス
 */
//============================================================================
public partial class BattleCharacterBase : MonoBehaviour{

    /// <summary>
    /// True only when a Buff exists and holds this guard buff, so a null Buff yields false instead
    /// of throwing.
    /// </summary>
    public bool IsGuardChiAttack{ 
        get { 
            return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.GURAD_FROM_CHI); 
        } 
    }
    public bool IsGuardShinAttack{ 
        get { 
            return Buff != null && Buff.IsBuff(BattleDefine.BUFF_ID.GURAD_FROM_SHIN); 
        } 
    }

    public bool IsShowBossHp{ get { return IsBossEnemy || IsBattleConditionGimmick; } }

    public bool IsInit{get; private set;}

    // 初期化
    public void Init(CharacterBaseInitArg arg) {
        CharacterType = arg.type;
        // Cleared on every Init, so any gimmick marking must be applied after Init runs.
        IsBattleConditionGimmick=false;

        Region = arg.region;
        UnitId = arg.unitId;
        // Only the first entry of chara_ids becomes Id, while the whole array is passed to
        // BattleMasterData.Load below.
        Id = arg.chara_ids[0];
        CharaName = arg.name;
        Level = arg.level;

        // ステータスの初期化
        m_Status = arg.status;
        // HP starts full at MaxHp; a null status in the argument would throw here.
        m_Hp = m_Status.MaxHp;
        // 死亡フラグを消す
        IsDeadly = false;

        m_DamageMoveWeight = arg.damageMoveWeight;

        m_GameTimeScaleSelf = arg.gameTimeScale;

        m_VoiceResourceKey = BattleSoundManager.CreateVoiceResourceKey(Id);

        // Fills the table with 0,1,2,… before shuffling, e.g. length 4 gives 0,1,2,3, so each
        // index appears exactly once before it is reordered.
        for(int i=0;i<m_RandomTable.Length;i++){
            m_RandomTable[i] = i;
        }
        m_RandomTable.Shuffle();

    	m_Input = arg.input;

    	// バトルマスターデータの取得
    	m_BattleMaster = BattleMasterData.Load(arg.chara_ids, arg.voice_path);

		// アニメーターの初期化
        InitAnim( arg.animPrefab, arg.skin_name, arg.shaderType , null );
        InitRot();

        name = CharaName + ":" + UnitId;

        // Buffとりあえずここから持ってくる
        m_Buff = arg.buff;

        // The bar is created only when BattleUI exists and the character is not a bullet; an
        // existing bar is re-initialised, so calling Init again does not create a second bar.
        if( m_BattleUiMiniHp == null && 
        	BattleUI.Instance != null &&
            !(this is BattleBullet)){
            m_BattleUiMiniHp = BattleUI.Instance.CreateMiniHp(this);
        } else if( m_BattleUiMiniHp != null ){
            m_BattleUiMiniHp.Init(this);
        }

        // New lists replace any earlier ones; previous contents are dropped without being
        // destroyed.
        m_ChildEffects = new List<BattleEffectBase>();
        m_Effects = new List<BattleEffectBase>();
        m_BulletList = new List<BattleBullet>();
        m_Gimmicks =new List<BattleGimmick>();


    	// 反転オフ
    	IsLeft = false;

        // 体当たり判定があれば、そのサイズで専用コライダーを生成
        if( arg.bodySize > 0f || arg.bodyEnable){
            // Built when the size is positive or the body is explicitly enabled, so an enabled
            // body with size 0 still gets a collider; otherwise BodyCollider keeps its earlier
            // value.
            BodyCollider = new BattleBodyCollider(
                this,
                arg.bodySize,
                arg.bodyWeight,
                arg.bodyAdhesion
            );
        }

        // ダメージ時の食らい判定の設定
        DamageBodySize = arg.damageBodySize;
        DamageBodyHeight = arg.damageBodyHeight;

        // 影のサイズ設定
        DefaultShadowSize = arg.shadowSize;
        ShadowSize = arg.shadowSize;

        // 初期は高さによる影を消した値にしておく
        ShadowHideHeight = 2f;

        if( m_Shadow != null ){
            m_Shadow.transform.localScale = Vector3.one * ShadowSize;
            m_Shadow.SetActive(true);
        }
        
        // Removing any Rigidbody keeps Unity physics from moving this character.
        var rigid = GetComponent<Rigidbody>();
        if(rigid != null ){
            Destroy(rigid);
            rigid = null;
        }

        // 死亡時の時にイベント飛ばす
        OnDeadEndEvent = arg.OnDeadEndEvent;

        // Time用の初期化
        if( !Mathf.Approximately(1f,m_GameTimeScaleSelf)) {
            // Applied only when the own time scale differs from 1; the approximate compare avoids
            // float noise.
            OnChangeTimeScale(true);
        }

        if (Buff != null) {
            // Reads Buff after m_Buff was assigned above, so this must stay after that assignment.
            m_WoodenDummyTimesBackup = Buff.GetBuffParamSum(BattleDefine.BUFF_ID.WOODEN_DUMMY);
        }

        // Set last, so IsInit becomes true only when every step above has completed without
        // throwing.
        IsInit = true;
    }

    public void InitNavMeshAgent(){
        // The nav mesh wrapper is created once and reused on later calls.
        if( m_NavMesh == null ){
            m_NavMesh = new BattleNavMesh();
        }
        m_NavMesh.InitNavMeshAgent(this);
    }
    public virtual void PostInitAfterEffect(){
        PostInitEffectAfterEffect();
    }

    protected virtual void OnDestroy() {
        m_BodyCollider = null;
        m_AttackCollider = null;
        m_Shadow = null;
        m_MoveAccele = null;
        m_AnimParent = null;
        m_AnimParentRot = null;
        m_AnimShift = null;
        m_AnimShiftInv = null;
        if( m_AnimColor != null ){
            for ( int i = 0; i < m_AnimColor.Length; i++ ) {
                m_AnimColor[i] = null;
            }
        }
        m_AnimColor = null;
        m_Anim = null;
        m_EffectAnim = null;

        m_AnimEventObject = null;
        m_EffectAnimEventObject = null;

        m_Input = null;
        m_BattleMaster = null;
        m_BattleMotionData = null;
        m_BattleChainData = null;
        m_BattleMoveData = null;
        m_BattleAttackData = null;
        m_BattleEffectData = null;
        m_BattleColorData = null;
        m_BattleRotData = null;
        m_BattleSeData = null;
        m_BattleSkill = null;
        m_Status = null;
        m_Buff = null;
        m_DamageAttacker = null;
        m_DamageData = null;
        // The mini HP bar is a separate GameObject, so it is destroyed explicitly here.
        if( m_BattleUiMiniHp != null ){
            Destroy(m_BattleUiMiniHp.gameObject);
            m_BattleUiMiniHp = null;
        }
        m_LastTarget = null;
        m_HomingTarget = null;
        m_AudioPlayer = null;
        OnDamageMotionEvent = null;
        OnDeadEvent = null;
        OnDeadEndEvent = null;
        OnSwitchInEndEvent = null;
        OnSwitchOutEndEvent = null;
        OnConditionChange = null;
        OnMotionChanged = null;

        m_BaseDebug = null;

        // Child effects destroy themselves, whereas effects, bullets and gimmicks below are only
        // cleared from their lists.
        if( m_ChildEffects != null ){
            for( int i=0;i<m_ChildEffects.Count;i++ ){
                var effect = m_ChildEffects[i];
                if( effect != null ){
                    effect.DestroySelf(false);
                }
            }
            m_ChildEffects.Clear();
        }

        if( m_Effects != null ){
            m_Effects.Clear();
        }

        if( m_CutInEffect != null ){
            Destroy(m_CutInEffect.gameObject);
            m_CutInEffect = null;
        }
        if( m_BGCutInEffect != null ){
            Destroy(m_BGCutInEffect.gameObject);
            m_BGCutInEffect = null;
        }

        if( m_BulletList != null ){
            m_BulletList.Clear();
        }

        if( m_Gimmicks != null ){
            m_Gimmicks.Clear();
        }
    }
}
