/*
 * Coordinates attacks and idle repositioning for enemies sharing this group AI. Once the attack
 * countdown drops below zero, Update gives an empty slot in m_AttackEnemies to the ready group
 * member with the shortest attack range and subscribes to its OnAttackEnd. OnEnemyAttackCallBack
 * later frees that slot and restarts the countdown, and a slot whose enemy is hit is freed at
 * once. A separate wait countdown moves one random idle, non-attacking member to a wait-move AI.
 */
using System;
using UnityEngine;
using BattleDefine;

public class BattleEnemyGroupAi
{
    //グループAIパラメータ
    private enemy_group_ai_VO m_Param = null;

    //攻撃クールタイーム(弾発射クールタイム)
    private float m_TimeCount = 0f;

    //ポジションを移すクールタイーム
    private float m_WaitCount = 0f;

    //弾を発射しているエネミー
    private BattleEnemy[] m_AttackEnemies = null;

    //敵の領域的制御
    private BattleTerritoryCtrl m_TerritoryCtrl = new BattleTerritoryCtrl();
    public float TimeCount { get { return m_TimeCount; } }
    public float WaitCount { get { return m_WaitCount; } }
    public float PutAttackTime { get { return m_Param.put_attack_cool_time; } }
    public BattleEnemy[] AttackEnemies { get { return m_AttackEnemies; } }

    public REGION AiTargetRegion 
    {
        get 
        {
            // A non-zero attack_target is cast straight to REGION flags. Zero falls through to the
            // map rule, and when no map param exists or its condition is not GIMMICK_ALIVE, both
            // player regions are targets.
            if( m_Param.attack_target != 0 ) {
                return (REGION)m_Param.attack_target;
            } else if( SQ_BattleCtrl.Instance.Map.CurrentMapParam != null
                       && SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearCondition == CLEAR_CONDITION.GIMMICK_ALIVE ) {
                return REGION.PLAYER_GIMMICK;
            }
            return REGION.PLAYER | REGION.PLAYER_GIMMICK; 
        }
    }

    //テリトリ制御
    public BattleTerritoryCtrl TerritoryCtrl { get { return m_TerritoryCtrl; } }

    //初期化
    public void Init(enemy_group_ai_VO param)
    {
        // Init must run before Update, which reads m_Param without a null check. m_WaitCount is
        // never set here and starts at 0, so the first unpaused Update already runs a wait move.
        this.m_Param = param;

        //クールタイム初期化
        this.m_TimeCount = this.m_Param.attack_cool_time;

        //エネミー数初期化
        if (param.attacker_num >= 0)
        {
            // An attacker_num of 0 gives an empty array, so Update never picks an attacker.
            this.m_AttackEnemies = new BattleEnemy[param.attacker_num];

        }else {
            // Any negative attacker_num falls back to 16 slots.
            this.m_AttackEnemies = new BattleEnemy[16];
        }
    }

    //毎フレームアップデート
    public void Update()
    {
        //ポーズ処理
        if (SQ_BattleCtrl.Instance.GameDeltTime <= 0) return;

        //ダメージを受けている場合はクールタイムは減らない
        if (( this.m_Param.damage_wait % 10 != 1 || !SQ_BattleCtrl.Instance.Player.IsDamage) || (SQ_BattleCtrl.Instance.IsCoop && SQ_BattleCtrl.Instance.Player.IsDead)) this.m_TimeCount -= SQ_BattleCtrl.Instance.GameDeltTime;
        //クールタイムが超えた
        if (this.m_TimeCount < 0.0f)
        {
            //攻撃者に登録している数だけ
            for (int i = 0; i < this.m_AttackEnemies.Length; i++)
            {
                //エネミーが入っていない場合
                if (this.m_AttackEnemies[i] == null)
                {
                    //管理されているエネミー数だけ
                    BattleEnemy tEnemy = null;
                    // The search starts at 999, so only a candidate whose GetAttackRange is below
                    // 999 can be chosen, and the strict comparison keeps the earliest enemy on a
                    // tie.
                    float tRange = 999.0f;
                    // damage_wait holds two switches in its digits. A ones digit of 1 pauses the
                    // attack countdown while the player is damaged, unless the player is dead in
                    // coop. A non-zero tens part holds back a slot while any living enemy is in
                    // just-damage. Example: 11 does both, 1 only pauses, 10 only holds back.
                    bool tIsJustDamage = false;
                    // The scan covers every enemy in the battle; just-damage is gathered from all
                    // of them, but only members of this group are candidates.
                    for (int k = 0; k < SQ_BattleCtrl.Instance.Enemies.Count; k++)
                    {
                        //エネミー
                        BattleEnemy tBase = SQ_BattleCtrl.Instance.Enemies[k];

                        //ジャストダメージ中
                        tIsJustDamage = tIsJustDamage || (!tBase.IsDead && tBase.IsJustDamage);

                        //このグループ
                        //ダメージ中でない
                        //攻撃準備出来ている
                        if (tBase.GroupAi == this &&
                             !tBase.IsDamage &&
                             tBase.CheckWaitAttackSignal())
                        {
                            //最短のレンジの場合候補に入れる
                            float tTempRange = tBase.GetAttackRange();
                            if (tRange > tTempRange)
                            {
                                tRange = tTempRange;
                                tEnemy = tBase;
                            }
                        }
                    }

                    //攻撃者へ
                    if (tEnemy != null)
                    {
                        //ひるんでいない時
                        //もしくはひるんでいても
                        if (!tIsJustDamage || this.m_Param.damage_wait / 10 == 0)
                        {
                            //スペシャルアタック発射ステート変更
                            tEnemy.OnAttackEnd += OnEnemyAttackCallBack;
                            // Assigning resets the cooldown, and break leaves the slot loop. At
                            // most one attacker is added per expiry, and later slots, occupied or
                            // not, are not examined this frame.
                            this.m_AttackEnemies[i] = tEnemy;
							this.m_TimeCount = this.m_Param.attack_cool_time;
                            break;
                        }
                    }
                }
                else
                {
                    //ダメージ中ならスペシャルアタック中止
                    if (this.m_AttackEnemies[i].IsDamage)
                    {
                        //こちらからコールしても安全
                        this.m_AttackEnemies[i].ChangeAI(BattleDefine.ENEMY_AI.WAIT_START);
                        // The slot is checked again because it may already be null after ChangeAI,
                        // for instance if OnEnemyAttackCallBack cleared it.
                        if (this.m_AttackEnemies[i] != null)
                        {
                            this.m_AttackEnemies[i].OnAttackEnd -= OnEnemyAttackCallBack;
                            this.m_AttackEnemies[i] = null;
                        }
                        // Zero drops below zero on the next frame with positive delta, so a
                        // replacement is sought at once. Hit attackers are released only while the
                        // countdown is expired, because this branch sits inside that check.
                        this.m_TimeCount = 0.0f;
                    }
                }
            }
        }
        /*********************************************************************************************************/
        //待機移動制御
        /*********************************************************************************************************/
        //クールタイム減少処理
        this.m_WaitCount -= SQ_BattleCtrl.Instance.GameDeltTime;
        if (this.m_WaitCount < 0.0f)
        {
            BattleEnemy tEnemy = null;
            float tTempCount = 999.0f;

            //敵ふるーぷ
            for (int i = 0; i < SQ_BattleCtrl.Instance.Enemies.Count; i++)
            {
                BattleEnemy tBase = SQ_BattleCtrl.Instance.Enemies[i];

                //移動してる場合
                //死んでいる場合
                if (tBase.GroupAi != this || tBase.IsDead || !tBase.IsWaitMoveSignal)
                    continue;

                //攻撃しているエネミーの場合
                bool tIsAttackOn = false;
                // Enemies holding an attack slot are never picked for a wait move.
                for (int k = 0; k < this.m_AttackEnemies.Length; k++)
                {
                    BattleEnemy tAttackEnemy = this.m_AttackEnemies[k];
                    if (tBase == tAttackEnemy)
                    {
                        tIsAttackOn = true;
                        break;
                    }
                }
                if (tIsAttackOn == true)
                    continue;
                                     
                // Random.Range with int bounds excludes the maximum, so rolls run 0–999 and the
                // lowest roll wins. 999 is not below the starting 999, so a lone candidate rolling
                // 999 is not moved this round.
                int tRand = UnityEngine.Random.Range(0, 1000);
                if (tTempCount > tRand)
                {
                    tTempCount = tRand;
                    tEnemy = tBase;
                }
            }

            //エネミーの待機位置を変更
            if (tEnemy != null)
            {
				tEnemy.ChangeAI(tEnemy.SelectWaitMoveAi());
            }

            //クールタイム初期化
            this.m_WaitCount = this.m_Param.wait_cool_time;
        }
    }

    //攻撃終了コールバック
    private void OnEnemyAttackCallBack(BattleEnemy enemy)
    {
        // Unsubscribes first, so a later OnAttackEnd from this enemy no longer reaches the group.
        // It then restarts the full cooldown and frees the first slot holding that enemy.
        enemy.OnAttackEnd -= OnEnemyAttackCallBack;
        this.m_TimeCount = this.m_Param.attack_cool_time;

        //エネミーを探す
        for (int i = 0; i < this.m_AttackEnemies.Length; i++)
        {
            if (this.m_AttackEnemies[i] == enemy)
            {
                this.m_AttackEnemies[i] = null;
                break;
            }
        }
    }

}
