/*
 * Drives one enemy wave of a battle map. It gathers the spawn parameters under its transform,
 * waits for its preceding waves to finish and decides when its start condition holds, then spawns
 * enemies and gimmicks at their scheduled times. Init runs first and SetEnableWave arms the wave;
 * Update advances a wave-local timer, checks IsReady and calls SetActive, which in co-op play only
 * lets the master client broadcast the start, while SetActiveFromCoop does the activation.
 * UpdateAddEnemy spawns by time window and ends the run. Death events prune the tracked lists and
 * drive map clearing and a tutorial trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleWave : MonoBehaviour
{
    /// <summary>
    /// Lifecycle: SetEnableWave sets ENABLE, SetActiveFromCoop sets ACTIVE, UpdateAddEnemy sets
    /// ACTIVE_END when no spawn remains, SetLoop sets LOOP_ENABLE to run again, and End or
    /// LoopCountAndEnemyReset return to NON.
    /// </summary>
    public enum MODE
    {
        NON,
        ENABLE,
        ACTIVE,
        ACTIVE_END,
        LOOP_ENABLE,
    }
    public enum ACTIVE_TYPE
    {
        TIME,
        ALL_KILL,
        ALIVE_ENEMY_NUM,
        ALIVE_PREV_WAVE_ENEMY_NUM,
        BOSS_EVENT_ALIVE_ENEMY_NUM,
        PREV_WAVE_ENEMY_HP_RATE,
        ALIVE_PREV_WAVE_ENEMY_AND_GIMMICK_NUM_OLD,
        PREV_WAVE_ENEMY_AND_GIMMICK_HP_RATE,
        MANUAL,
        ALIVE_PREV_WAVE_ENEMY_AND_GIMMICK_NUM,

        /// <summary>
        /// Each OR_TIME value is 100 plus its base condition, e.g. ALIVE_ENEMY_NUM_OR_TIME is 102
        /// and PREV_WAVE_ENEMY_HP_RATE_OR_TIME is 105, so IsReady recovers the base with % 100.
        /// </summary>
        OR_TIME_OFFSET = 100,
        ALL_KILL_OR_TIME = OR_TIME_OFFSET + ALL_KILL,
        ALIVE_ENEMY_NUM_OR_TIME,
        ALIVE_PREV_WAVE_ENEMY_NUM_OR_TIME,
        PREV_WAVE_ENEMY_HP_RATE_OR_TIME = OR_TIME_OFFSET + PREV_WAVE_ENEMY_HP_RATE,
        ALIVE_PREV_WAVE_ENEMY_AND_GIMMICK_NUM_OR_TIME_OLD,
        PREV_WAVE_ENEMY_AND_GIMMICK_HP_RATE_OR_TIME,
        ALIVE_PREV_WAVE_ENEMY_AND_GIMMICK_NUM_OR_TIME = 100 + ALIVE_PREV_WAVE_ENEMY_AND_GIMMICK_NUM
    }

    [SerializeField]
    public MODE m_Mode = 0;
    [SerializeField]
    public ACTIVE_TYPE m_ActiveType = 0;
    /// <summary>
    /// Threshold for the start condition: a maximum count of remaining enemies or gimmicks, or a
    /// percentage for the HP-rate types.
    /// </summary>
    [SerializeField]
    public int m_ActiveParam = 0;
    /// <summary>
    /// Seconds on the wave timer before the condition is checked, or for OR_TIME types the time
    /// after which the wave is ready regardless.
    /// </summary>
    [SerializeField]
    public float m_ActiveTime = 0.0f;

    /// <summary>
    /// SetEnableWave chooses which waves must end first: the caller's wave when m_OldPrevWave is
    /// set, else m_PrevWave, else the m_PrevWaves list; a non-empty m_LoopPrevWave replaces them in
    /// SetLoop.
    /// </summary>
    [SerializeField]
    private BattleWave m_PrevWave = null;
    [SerializeField]
    private List<BattleWave> m_PrevWaves = null;
    [SerializeField]
    private List<BattleWave> m_LoopPrevWave = null;

    /// <summary>
    /// When this wave finishes spawning, the next wave is re-armed through SetLoop, but only if it
    /// is already active.
    /// </summary>
    [SerializeField]
    private BattleWave m_NextWave = null;
    /// <summary>
    /// Remaining repeats; SetLoop decrements it on each re-arm and Init multiplies EnemyNum by it.
    /// </summary>
    [SerializeField]
    public int m_LoopCount = 0;
    private int m_DefaultLoopCount = 0;

    [SerializeField]
    [Header("新しい五徳柱召喚時古いのを自爆させる")]
    private bool m_SuicideFlg = false;

    [SerializeField]
    [Header("五徳柱の属性")]
    private Element m_ElementPillarType = Element.NON;
    public Element GetElement { get { return m_ElementPillarType; } }

    [SerializeField]
    [Header("五徳柱の座標ランダム設定フラグ")]
    private bool m_RandomPostionFlg = false;

    /// <summary>
    /// Optional groups of spawn parameters; on each activation at most one group stays enabled,
    /// chosen in SetActiveFromCoop.
    /// </summary>
    [SerializeField]
    private List<RandomAppearData> m_RandomAppearList;
    [Serializable]
    private class RandomAppearData
    {
        [SerializeField]
        public List<BattleMapEnemyParam> m_Enemy;

        /// <summary>
        /// Tested on its own against a draw from 0 to 99, not as a cumulative share.
        /// </summary>
        [SerializeField]
        [Header("出現する確率0～100%")]
        public int m_Rate;
    }

    /// <summary>
    /// When true, the previous wave passed to SetEnableWave is used instead of the serialized ones.
    /// </summary>
    [SerializeField]
    private bool m_OldPrevWave = true;

    /// <summary>
    /// Timer value at the last spawn scan, the exclusive lower bound of the next spawn window.
    /// </summary>
    private float m_OldTimeCount = 0.0f;
    /// <summary>
    /// Timer value when the wave became active; spawn times are measured from it.
    /// </summary>
    private float m_ActiveStartTime = 0.0f;
    /// <summary>
    /// Wave timer in seconds; it advances only after all previous waves have ended, and
    /// SetEnableWave and SetLoop reset it.
    /// </summary>
    private float m_TimeCount = 0.0f;
    public int WaveId { get; private set; }

    /// <summary>
    /// Waveの準備は完了しているフラグ(ActiveTypeで条件を満たしているかの判定)
    /// </summary>
    public bool IsReady
    {
        get
        {
            // An already active wave counts as ready.
            if (m_Mode != MODE.ACTIVE)
            {
                //協力プレイ
                if (SVO.battle_coop_party != null)
                {
                    //協力プレイ仕様の拡張分時間待機の場合は
                    if (SVO.battle_coop_party.IsMasterClient == false)
                    {
                        //マスターじゃない場合はマスターがStartWaveをRPCしてくるの待つ
                        return false;
                    }
                    else if (SA.m_PhotonNetworkCtrl.IsStartWaveRPCStack)
                    {
                        //マスターの場合はStartWaveRPCを既に送っている場合は待つ
                        return false;
                    }
                }

                // Time gate: OR_TIME types become ready once the timer reaches m_ActiveTime and
                // before that fall back to the base condition, while plain types cannot be ready
                // earlier. Example: ALL_KILL_OR_TIME with m_ActiveTime 10 is ready at 4 seconds if
                // no enemies remain, and at 10 seconds regardless.
                if ((int)this.m_ActiveType >= (int)ACTIVE_TYPE.OR_TIME_OFFSET)
                {
                    if (this.m_TimeCount >= this.m_ActiveTime)
                    {
                        return true;
                    }
                }
                else
                {
                    if (this.m_TimeCount < this.m_ActiveTime)
                    {
                        return false;
                    }
                }

                // TIME and any base type without a case below are ready as soon as the time gate
                // is cleared.
                switch ((ACTIVE_TYPE) ((int)this.m_ActiveType % (int)ACTIVE_TYPE.OR_TIME_OFFSET))
                {
                case ACTIVE_TYPE.ALL_KILL:
                {
                    // Uses the battle controller's enemy count rather than this wave's list.
                    if (SQ_BattleCtrl.Instance.EnemyNum > 0)
                    {
                        return false;
                    }
                    break;
                }
                case ACTIVE_TYPE.ALIVE_ENEMY_NUM:
                case ACTIVE_TYPE.BOSS_EVENT_ALIVE_ENEMY_NUM:
                {
                    if (SQ_BattleCtrl.Instance.EnemyNum > this.m_ActiveParam)
                    {
                        return false;
                    }
                    break;
                }
                case ACTIVE_TYPE.ALIVE_PREV_WAVE_ENEMY_NUM:
                {
                    int num = 0;
                    // Sums the tracked enemy lists of the previous waves, skipping null entries.
                    for (int i = 0; i < this.m_CurrentPrevWaves.Count; i++)
                    {
                        BattleWave wave = this.m_CurrentPrevWaves[i];
                        if (wave == null)
                        {
                            continue;
                        }
                        num += wave.m_Enemies.Count;
                    }
                    if (num > this.m_ActiveParam)
                    {
                        return false;
                    }
                    break;
                }
                case ACTIVE_TYPE.ALIVE_PREV_WAVE_ENEMY_AND_GIMMICK_NUM_OLD:
                {
                    int num = 0;
                    for (int i = 0; i < this.m_CurrentPrevWaves.Count; i++)
                    {
                        BattleWave wave = this.m_CurrentPrevWaves[i];
                        if (wave == null)
                        {
                            continue;
                        }
                        num += wave.m_Enemies.Count;
                        // Counts every tracked entry by list size, unlike the newer variant below.
                        num += wave.Gimmicks.Count;
                    }
                    if (num > this.m_ActiveParam)
                    {
                        return false;
                    }
                    break;
                }
                case ACTIVE_TYPE.PREV_WAVE_ENEMY_HP_RATE:
                {
                    // Averages HpRate over all tracked enemies and compares it with m_ActiveParam
                    // percent. Example: enemies at 0.6 and 0.2 average 0.4; with m_ActiveParam 50
                    // the limit is 0.5, so the wave is ready.
                    float hpRate = 0.0f;
                    int enemyCount = 0;
                    for (int i = 0; i < this.m_CurrentPrevWaves.Count; i++)
                    {
                        BattleWave wave = this.m_CurrentPrevWaves[i];
                        if (wave == null)
                        {
                            continue;
                        }
                        for (int j = 0; j < wave.m_Enemies.Count; j++)
                        {
                            BattleEnemy enemy = wave.m_Enemies[j];
                            hpRate += enemy.HpRate;
                            ++enemyCount;
                        }
                    }

                    // If no enemies are left, enemyCount is 0 and the float division gives NaN, which
                    // compares false, so the wave is ready.
                    if ((hpRate / enemyCount) > (this.m_ActiveParam / 100.0f))
                    {
                        return false;
                    }
                    break;
                }
                case ACTIVE_TYPE.PREV_WAVE_ENEMY_AND_GIMMICK_HP_RATE:
                {
                    float hpRate = 0.0f;
                    int enemyAndGimmickCount = 0;
                    for (int i = 0; i < this.m_CurrentPrevWaves.Count; i++)
                    {
                        BattleWave wave = this.m_CurrentPrevWaves[i];
                        if (wave == null)
                        {
                            continue;
                        }
                        for (int j = 0; j < wave.m_Enemies.Count; j++)
                        {
                            BattleEnemy enemy = wave.m_Enemies[j];
                            hpRate += enemy.HpRate;
                            ++enemyAndGimmickCount;
                        }

                        for (int j = 0; j < wave.Gimmicks.Count; j++)
                        {
                            BattleGimmick gimmick = wave.Gimmicks[j];
                            hpRate += gimmick.HpRate;
                            ++enemyAndGimmickCount;
                        }
                    }

                    // Same average as above, with each gimmick weighted like an enemy.
                    if ((hpRate / enemyAndGimmickCount) > (this.m_ActiveParam / 100.0f))
                    {
                        return false;
                    }
                    break;
                }
                case ACTIVE_TYPE.MANUAL:
                {
                    // Manual waves report ready once the time gate passes, but Update never
                    // activates them itself.
                    return true;
                }
                case ACTIVE_TYPE.ALIVE_PREV_WAVE_ENEMY_AND_GIMMICK_NUM:
                {
                    int num = 0;
                    for (int i = 0; i < this.m_CurrentPrevWaves.Count; i++)
                    {
                        BattleWave wave = this.m_CurrentPrevWaves[i];
                        if (wave == null)
                        {
                            continue;
                        }
                        // Counts through AliveCount instead of list size.
                        num += wave.m_Enemies.AliveCount();
                        num += wave.Gimmicks.AliveCount();
                    }
                    if (num > this.m_ActiveParam)
                    {
                        return false;
                    }
                    break;
                }
                }
            }
            return true;
        }
    }

    public bool IsActive { get { return m_Mode == MODE.ACTIVE || m_Mode == MODE.ACTIVE_END; } }

    /// <summary>
    /// Event waves end as soon as their tracked enemies are gone, whatever the mode; other waves
    /// must also have finished spawning.
    /// </summary>
    public bool IsEnd { get { return (IsEvent || m_Mode == MODE.ACTIVE_END) && m_Enemies.Count == 0; } }

    public bool IsEvent { get { return m_ActiveType == ACTIVE_TYPE.BOSS_EVENT_ALIVE_ENEMY_NUM; } }

    public bool IsManual { get { return m_ActiveType == ACTIVE_TYPE.MANUAL; } }

    public List<BattleGimmick> Gimmicks { get; private set; }

    public int EnemyNum { get; private set; }

    public int AddedEnemyNum { get; private set; }

    public int AliveEnemyNum { get { return m_Enemies.Count; } }

    /// <summary>
    /// True when no spawn parameter is an enemy.
    /// </summary>
    public bool IsGimmickOnly { get { return EnemyNum <= 0; } }

    public void Init(QuestVO vo)
    {
        List<BattleMapEnemyParam> enemy_list = new List<BattleMapEnemyParam>();
        // Parameters are gathered depth-first in child order, the order UpdateAddEnemy later scans
        // them in.
        Init_BattleMapEnemyParam(ref enemy_list, transform, vo);
        EnemyParams = enemy_list.ToArray();

        for (int i = 0; i < EnemyParams.Length; ++i)
        {
            if (EnemyParams[i].IsEnemy)
            {
                EnemyNum++;
            }
        }

        if (m_LoopCount > 0)
        {
            // Example: 4 enemy parameters with m_LoopCount 3 give 12; with m_LoopCount 0 it stays
            // 4.
            EnemyNum *= m_LoopCount;
        }

        // Saved so LoopCountAndEnemyReset can restore the count that SetLoop decrements.
        m_DefaultLoopCount = m_LoopCount;
    }

    private void Init_BattleMapEnemyParam(ref List<BattleMapEnemyParam> enemies, Transform target, QuestVO vo)
    {
        int child_count = target.childCount;
        for (int i = 0; i < child_count; ++i)
        {
            Transform trans = target.GetChild(i);
            BattleMapEnemyParam ret = trans.GetComponent<BattleMapEnemyParam>();
            if (ret != null)
            {
                ret.Init(vo);
                enemies.Add(ret);
            }

            // Recursion stops at children carrying their own BattleWave, so nested waves keep
            // their own parameters; such a child's own parameter component is still collected
            // above.
            BattleWave wave = trans.GetComponent<BattleWave>();
            if (wave == null)
            {
                Init_BattleMapEnemyParam(ref enemies, trans, vo);
            }
        }
    }

    public void Clear()
    {
        // The lists only exist after SetEnableWave, hence the null checks.
        if (m_Enemies != null)
        {
            m_Enemies.Clear();
        }
        if (Gimmicks != null)
        {
            Gimmicks.Clear();
        }
    }

    public void SetEnableWave(BattleWave prevWave, int id)
    {
        WaveId = id;
        m_Mode = MODE.ENABLE;
        // Fresh tracking lists each time the wave is armed.
        m_Enemies = new List<BattleEnemy>();
        Gimmicks = new List<BattleGimmick>();

        if (m_OldPrevWave)
        {
            m_CurrentPrevWaves = new List<BattleWave>();
            m_CurrentPrevWaves.Add(prevWave);
        }
        else if (m_PrevWave)
        {
            m_CurrentPrevWaves = new List<BattleWave>();
            m_CurrentPrevWaves.Add(m_PrevWave);
        }
        else
        {
            // This shares the serialized list itself rather than a copy.
            m_CurrentPrevWaves = m_PrevWaves;
        }
        m_TimeCount = 0.0f;

        // A TIME wave with no delay activates here at once, without SetActive's co-op branch,
        // provided every previous wave is null or already active.
        if (m_CurrentPrevWaves.TrueForAll(x => x == null || x.IsActive))
        {
            if (this.m_ActiveType == ACTIVE_TYPE.TIME && m_ActiveTime <= 0.0f)
            {
                SetActiveFromCoop();
            }
        }
    }

    void Update()
    {
        // Manual waves keep running during battle events and while game delta time is zero; all
        // other waves pause then.
        if (m_Mode == MODE.NON || m_Mode == MODE.ACTIVE_END || ((IsManual == false && SQ_BattleCtrl.Instance.IsEvent) || (IsManual == false && SQ_BattleCtrl.Instance.GameDeltTime <= 0.0f)))
        {
            return;
        }

        // The timer does not advance until every previous wave other than this one has reached
        // ACTIVE_END.
        if (m_CurrentPrevWaves.TrueForAll(x => x == null || x == this || x.m_Mode == MODE.ACTIVE_END) == false)
        {
            return;
        }
        m_TimeCount += SQ_BattleCtrl.Instance.GameDeltTime;

        // Event and manual waves never activate from here; other waves start when IsReady holds.
        if (m_Mode != MODE.ACTIVE)
        {
            if (IsManual == false)
            {
                if (IsEvent == false)
                {
                    if (IsReady)
                    {
                        SetActive();
                    }
                }
            }
        }
        else
        {
            // While active, spawns whatever is scheduled between the last scan and now.
            UpdateAddEnemy(m_OldTimeCount);
        }
    }

    public void AllGimmickSuicide()
    {
        if (!m_SuicideFlg)
        {
            return;
        }

        // Only with an active object and a pillar element other than NON are the gimmicks
        // destroyed.
        if (gameObject.activeInHierarchy && GetElement != Element.NON)
        {
            for (int i = 0; i < Gimmicks.Count; ++i)
            {
                Gimmicks[i].Suicide();
            }
        }
    }

    /// <summary>
    /// 五徳柱召喚時ランダム位置を計算　
    /// </summary>
    /// <param name="a_rootPos"></param>
    /// <param name="a_posOffset"></param>
    public void SetElementPillarRamdomPostion(Vector3 a_rootPos,Vector3 a_posOffset,Vector3 a_scale)
    {
        // With the flag off, the loop moves nothing.
        for (int i = 0; i < EnemyParams.Length; ++i)
        {
            if (!m_RandomPostionFlg)
            {
                continue;
            }

            // Half the scale's x is passed as the clearance size for the area test.
            EnemyParams[i].transform.position = GetRandomPos(a_rootPos,a_posOffset,a_scale.x / 2);
        }
    }

    /// <summary>
    /// 五徳柱召喚時ランダム位置計算処理
    /// </summary>
    /// <param name="a_rootPos"></param>
    /// <param name="a_posOffset"></param>
    /// <param name="a_size"></param>
    /// <returns></returns>
    private Vector3 GetRandomPos(Vector3 a_rootPos, Vector3 a_posOffset, float a_size = 0) {
        // Tests (-99, 0, 0) first, then draws up to 31 random candidates before giving up and
        // returning the root position.
        Vector3 c_retVec3 = Vector3.left*99;
        int c_count = 0;
        while (!SQ_BattleCtrl.Instance.Map.IsInMoveAreaAndOutWall(c_retVec3,a_size)) {
            if (c_count > 30)
            {
                return a_rootPos;
            }
            c_count++;
            float c_x = UnityEngine.Random.Range(0, a_posOffset.x);
            // The offset is mirrored toward the move-area centre, so a root right of centre moves
            // left. Example: area x 0 to 20, root x 15 and a draw of 3 give x 12. The z axis uses
            // the rect's y and height the same way, and the result is clamped into the area with y
            // 0.
            if (a_rootPos.x > SQ_BattleCtrl.Instance.Map.MoveArea.x + SQ_BattleCtrl.Instance.Map.MoveArea.width / 2) {
                c_x *= -1;
            }
            c_x += a_rootPos.x;
            c_x = Mathf.Clamp(c_x, SQ_BattleCtrl.Instance.Map.MoveArea.x, SQ_BattleCtrl.Instance.Map.MoveArea.x + SQ_BattleCtrl.Instance.Map.MoveArea.width);
            float c_z = UnityEngine.Random.Range(0, a_posOffset.z);
            if (a_rootPos.z > SQ_BattleCtrl.Instance.Map.MoveArea.y + SQ_BattleCtrl.Instance.Map.MoveArea.height / 2) {
                c_z *= -1;
            }
            c_z += a_rootPos.z;
            c_z = Mathf.Clamp(c_z, SQ_BattleCtrl.Instance.Map.MoveArea.y, SQ_BattleCtrl.Instance.Map.MoveArea.y + SQ_BattleCtrl.Instance.Map.MoveArea.height);
            c_retVec3 = new Vector3(c_x,0, c_z);
        }
       

        return c_retVec3;
    }

    public void SetActive()
    {
        //協力Nの場合は、MasterからこのWaveを開始することをRPC
        if (SVO.battle_coop_party != null)
        {
            // Non-master clients do nothing here; the wave id is sent as a short.
            if (SVO.battle_coop_party.IsMasterClient)
            {
                //Masterが自分が出現して良い時間帯に入ったらWaveを開始する
                SA.m_PhotonNetworkCtrl.SendStartWave((short)this.WaveId);
            }
        }
        else
        {
            SetActiveFromCoop();
        }
    }

    /// <summary>
    /// 協力でMasterがStartWaveのタイミングで戻ってきた場合はこの関数が呼び出される
    /// </summary>
    public void SetActiveFromCoop()
    {
        // Unit ids are issued only when activating from a mode other than ENABLE, such as
        // LOOP_ENABLE after SetLoop. Enemies take the map's running counter and gimmicks an id
        // from IssueGimmickUnitId.
        if (m_Mode != MODE.ENABLE)
        {
            for (int i = 0; i < EnemyParams.Length; ++i)
            {
                var enemy = EnemyParams[i];
                if (enemy.IsEnemy)
                {
                    enemy.UnitId = SQ_BattleCtrl.Instance.Map.EnemyUnitId;
                    SQ_BattleCtrl.Instance.Map.EnemyUnitId++;
                }
                else
                {
                    enemy.UnitId = SQ_BattleCtrl.Instance.Map.IssueGimmickUnitId();
                }
            }
        }

        for (int i = 0; i < EnemyParams.Length; ++i)
        {
            var enemy = EnemyParams[i];
            // Everything is re-enabled first so a previous run's random selection does not carry
            // over.
            enemy.RandomEnable = true;
        }

        //--------------------------------------------
        // ランダム召喚処理
        //--------------------------------------------
        if (m_RandomAppearList != null)
        {
            // The int overload of Random.Range excludes the upper bound, so the draw is 0 to 99.
            // The first group whose m_Rate exceeds it is kept and every other group disabled.
            // Example: rates 30 then 70 with a draw of 50 keep only the second, a draw of 20 only
            // the first, and 80 neither.
            int Rate = UnityEngine.Random.Range(0, 100);
            bool SpawnFlg = false;

            for (int i = 0; i < m_RandomAppearList.Count; ++i)
            {
                RandomAppearData data = m_RandomAppearList[i];

                if (SpawnFlg == false && Rate < data.m_Rate)
                {
                    SpawnFlg = true;
                }
                else
                {
                    for (int j = 0; j < data.m_Enemy.Count; ++j)
                    {
                        data.m_Enemy[j].RandomEnable = false;
                    }
                }
            }
        }

        m_Mode = MODE.ACTIVE;
        // Spawn times count from this timer value.
        m_ActiveStartTime = m_TimeCount;
        // Passing -1 makes the first window include parameters scheduled at time 0.
        UpdateAddEnemy(-1.0f);
    }

    public void UpdateAddEnemy(float oldTime)
    {
        var enemyParams = EnemyParams;
        oldTime -= m_ActiveStartTime;
        float nowTime = (m_TimeCount - m_ActiveStartTime);

        bool end = true;
        for (int i = 0; i < enemyParams.Length; ++i)
        {
            var enemy = enemyParams[i];

            // A parameter spawns when its time falls after oldTime and at or before nowTime, both
            // relative to activation. Example: activated at 5 s, with the last scan at 5.0 and the
            // timer at 5.1, times in (0, 0.1] spawn.
            if (enemy.RandomEnable && oldTime < enemy.m_Time && enemy.m_Time <= nowTime)
            {
                BattleCharacterBase enemyObj = AddEnemy(enemy);
                if (enemyObj == null)
                {
                    // A null result, including for a parameter that is neither enemy nor gimmick,
                    // is logged with the enemy id.
                    new BaseDebug().LogError("敵配置失敗:" + enemy.m_EnemyId);
                }
            }

            // The wave stays active while any enabled parameter is scheduled later than now.
            if (nowTime < enemy.m_Time && enemy.RandomEnable)
            {
                end = false;
            }
        }

        m_OldTimeCount = m_TimeCount;

        if (end)
        {
            m_Mode = MODE.ACTIVE_END;
            if (m_NextWave != null && m_NextWave.IsActive)
            {
                m_NextWave.SetLoop();
            }
        }
    }

    public void SetLoop()
    {
        // A zero count leaves the wave in ACTIVE_END; otherwise it waits again with a reset timer,
        // so Update rechecks the previous waves and IsReady.
        if (m_LoopCount != 0)
        {
            m_Mode = MODE.LOOP_ENABLE;
            if (m_LoopPrevWave != null && m_LoopPrevWave.Count > 0)
            {
                m_CurrentPrevWaves = m_LoopPrevWave;
            }
            m_TimeCount = 0;
            m_LoopCount--;
        }
    }

    public void End()
    {
        m_Mode = MODE.NON;
    }

    public BattleMapEnemyParam[] EnemyParams { get; private set; }

    #region 敵操作

    #region 敵

    /// <summary>
    /// Live enemies spawned by this run.
    /// </summary>
    private List<BattleEnemy> m_Enemies;
    /// <summary>
    /// Waves that must reach ACTIVE_END before this one times or checks anything; it may be a
    /// serialized list itself.
    /// </summary>
    private List<BattleWave> m_CurrentPrevWaves;
    
    [SerializeField]
    private bool m_IsTutorialTriggerWave = false;

    /// <summary>
    /// Enemies bump AddedEnemyNum before placement, so a failed placement still counts.
    /// </summary>
    private BattleCharacterBase AddEnemy(BattleMapEnemyParam enemy)
    {
        if (enemy.IsEnemy)
        {
            if (enemy.IsEnemy)
            {
                AddedEnemyNum++;
            }

            BattleEnemy enemyObj = SQ_BattleCtrl.Instance.Map.AddEnemy(enemy);
            if (enemyObj != null)
            {
                // Death unsubscribes and drops it from m_Enemies, which feeds IsEnd, AliveEnemyNum
                // and later waves' previous-wave checks.
                enemyObj.OnDeadEvent += OnEnemyDead;
                m_Enemies.Add(enemyObj);
            }
            return enemyObj;
        }
        else if (enemy.IsGimmick)
        {
            BattleGimmick gimmick = SQ_BattleCtrl.Instance.Map.AddGimmick(enemy);
            if (gimmick != null)
            {
                // Gimmicks are removed on their dead-end event, not on death, so a dying gimmick
                // still counts until then.
                gimmick.OnDeadEndEvent += OnGimmickDeadEnd;
                Gimmicks.Add(gimmick);

                var map = SQ_BattleCtrl.Instance.Map.CurrentMapParam;
                // Marked as a clear-condition gimmick only when this wave is the map's
                // clear-condition wave and the condition is GIMMICK_ALIVE or GIMMICK_KILL.
                if (map.m_ClearConditionWaveParam == this && (map.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE || map.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_KILL))
                {
                    gimmick.IsBattleConditionGimmick = true;
                }
                else
                {
                    gimmick.IsBattleConditionGimmick = false;
                }
            }
            return gimmick;
        }
        return null;
    }

    void OnEnemyDead(BattleCharacterBase enemyObj)
    {
        enemyObj.OnDeadEvent -= OnEnemyDead;

        m_Enemies.Remove(enemyObj as BattleEnemy);

        if (SQ_BattleCtrl.Instance.Map.CurrentMapParam != null)
        {
            if (SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.ALL_KILL ||
                SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.BOSS_KILL)
            {
                // Only under kill clear conditions, after all waves have ended and while the
                // battle is in BATTLE_LOOP mode, does an enemy death clear the map.
                if (SQ_BattleCtrl.Instance.Map.IsAllWaveEnd && SQ_BattleCtrl.Instance.m_Mode == SQ_BattleCtrl.MODE.BATTLE_LOOP)
                {
                    SQ_BattleCtrl.Instance.ClearMap(enemyObj);
                }
            }
        }

        //チュートリアルトリガーの処理　最終wave以外で最後の敵を倒して起動
        if (m_IsTutorialTriggerWave && (m_Enemies != null && m_Enemies.Count <= 0)){
            //ここでトリガー起動

            tutorial_battle_mast_VO c_vo = tutorial_battle_mast_Proxy.GetTutorialBattle(SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, SQ_BattleCtrl.Instance.Map.CurrentMapIndex+1, 3);
            // Nothing starts when the lookup, keyed by the current quest, the map index plus one
            // and a fixed 3, finds no entry.
            if (null != c_vo)
            {
                SQ_BattleCtrl.Instance.StartTutorialFromExternal(c_vo);
            }

        }



    }

    #endregion

    #region 仕掛け

    void OnGimmickDeadEnd(BattleCharacterBase enemyObj)
    {
        enemyObj.OnDeadEndEvent -= OnGimmickDeadEnd;

        Gimmicks.Remove(enemyObj as BattleGimmick);
    }

    /// <summary>
    /// クエストループ時にウェーブループカウントを元の値に戻す
    /// </summary>
    public void LoopCountAndEnemyReset()
    {
        // Restores the loop count saved in Init, zeroes the spawn counter, sets NON so Update
        // idles until SetEnableWave, and clears each parameter's appeared flag.
        m_LoopCount = m_DefaultLoopCount;
        AddedEnemyNum = 0;
        this.m_Mode = MODE.NON;
        for (int j = 0; j < EnemyParams.Length; ++j)
        {
            EnemyParams[j].m_AppearedFlg = false;
        }
    }

    #endregion

    #endregion
}
