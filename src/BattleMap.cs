/*
 * Owns one loaded stage: it instantiates the stage prefab, collects its map params, spawns enemies
 * and gimmicks under itself, and answers clear and lose checks for the current map. Callers run
 * LoadStage, then LoadEnemy, which preloads each distinct enemy and gimmick id and starts the
 * first map; later maps begin with StartMap after ClearMap. Update adds game time only while a map
 * is active and no event runs, and the time-based checks compare against that clock. Spawned
 * characters leave Enemies and Gimmicks through death callbacks handed to their Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトルのステージ。ステージプレハブを読み込み、マップ（ウェーブの束）を順に進め、敵・ギミックを出す。
/// </summary>
public class BattleMap : MonoBehaviour
{
	private GameObject m_Stage;
	private BattleMapParam[] m_MapParams = new BattleMapParam[0];
	private QuestVO m_Quest;
	/// <summary>
	/// Next gimmick unit id; IssueGimmickUnitId wraps it back to the start value on reaching the
	/// end value.
	/// </summary>
	private ushort m_GimmickUnitId = BattleDefine.Define.UNIT_ID_START_GIMMICK;
	/// <summary>
	/// Group AIs keyed by group AI id, shared by every enemy with that id and emptied on each
	/// StartMap.
	/// </summary>
	private Dictionary<int, BattleEnemyGroupAi> m_GroupAis = new Dictionary<int, BattleEnemyGroupAi>();
	private Dictionary<int, bool> m_AreaUsedFlags = new Dictionary<int, bool>();
	private List<BattleGimmick> m_ElementPillars = new List<BattleGimmick>();
	private Dictionary<BattleEnemy, float> m_BossHpBackup = new Dictionary<BattleEnemy, float>();
	private bool m_FieldDisp = true;
	// The scene's enemy template (its body and attack colliders), as SQ_BattleCtrl holds the player's.
	[SerializeField]
	private BattleEnemy m_EnemyPrefab = null;

	public List<BattleEnemy> Enemies { get; private set; }
	public List<BattleGimmick> Gimmicks { get; private set; }
	public List<BattleEnemy> BossEnemies { get; private set; }
	public BattleStageParam BattleStageParam { get; private set; }
	public BattleFieldParam FieldParam { get; private set; }
	public BattleMapParam CurrentMapParam { get; private set; }
	public int CurrentMapIndex { get; private set; }
	public ushort EnemyUnitId { get; set; }
	public float GameTime { get; private set; }
	public int Level { get; private set; }

	public BattleMap()
	{
		Enemies = new List<BattleEnemy>();
		Gimmicks = new List<BattleGimmick>();
		BossEnemies = new List<BattleEnemy>();
		// -1 makes NextMapParam return the first map before any map has started.
		CurrentMapIndex = -1;
		EnemyUnitId = BattleDefine.Define.UNIT_ID_START_ENEMY;
	}

	public int AllMapNum { get { return m_MapParams.Length; } }
	/// <summary>
	/// Example: with three maps and index 1, the next map is element 2; at index 2 it is null.
	/// </summary>
	public BattleMapParam NextMapParam { get { return CurrentMapIndex + 1 < m_MapParams.Length ? m_MapParams[CurrentMapIndex + 1] : null; } }
	public bool IsAllMapEnd { get { return CurrentMapIndex + 1 >= m_MapParams.Length; } }

	public Rect MoveArea
	{
		get
		{
			// A map's own area is used when either side is positive; otherwise the field's area,
			// or an empty Rect when there is no field.
			if (CurrentMapParam != null && (CurrentMapParam.m_MoveArea.width > 0f || CurrentMapParam.m_MoveArea.height > 0f))
			{
				return CurrentMapParam.m_MoveArea;
			}
			return FieldParam != null ? FieldParam.MoveArea : new Rect();
		}
	}

	/// <summary>現在のマップのウェーブが全て終わったか（マップが無ければ終わり）</summary>
	public bool IsAllWaveEnd
	{
		get
		{
			if (CurrentMapParam == null)
			{
				return true;
			}
			switch (CurrentMapParam.m_ClearCondition)
			{
				case BattleDefine.CLEAR_CONDITION.BOSS_KILL:
					// Needs at least one registered boss, and each one dead or destroyed.
					return BossEnemies.Count > 0 && BossEnemies.TrueForAll(x => x == null || x.IsDead);
				case BattleDefine.CLEAR_CONDITION.GIMMICK_KILL:
					// The target wave must be active and every gimmick in it dead or destroyed.
					return CurrentMapParam.m_ClearConditionWaveParam != null && CurrentMapParam.m_ClearConditionWaveParam.IsActive
						&& CurrentMapParam.m_ClearConditionWaveParam.Gimmicks.TrueForAll(x => x == null || x.IsDead);
				case BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE:
					// Cleared by surviving: true once game time reaches a positive limit, so a
					// zero limit never clears this way.
					return CurrentMapParam.LimitTime > 0f && CurrentMapParam.LimitTime <= GameTime;
			}
			// Other conditions: every wave except event and manual ones must have ended; event and
			// manual waves never hold back the clear.
			for (int i = 0; i < CurrentMapParam.WaveParams.Length; ++i)
			{
				BattleWave wave = CurrentMapParam.WaveParams[i];
				if (!wave.IsEvent && !wave.IsManual && !wave.IsEnd)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>負けの条件を満たしたか（守るギミックが壊れた、時間切れ）</summary>
	public bool IsLose
	{
		get
		{
			if (CurrentMapParam == null)
			{
				return false;
			}
			// A protect-type map is lost when its target wave is active and all its gimmicks are
			// dead or gone.
			if (CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE && CurrentMapParam.m_ClearConditionWaveParam != null
				&& CurrentMapParam.m_ClearConditionWaveParam.IsActive && CurrentMapParam.m_ClearConditionWaveParam.Gimmicks.TrueForAll(x => x == null || x.IsDead))
			{
				return true;
			}
			// Uses <=, so a time-limited map is lost on the frame game time reaches the limit.
			return CurrentMapParam.m_FailedCondition == BattleDefine.FAILED_CONDITION.TIME_LIMIT && CurrentMapParam.LimitTime <= GameTime;
		}
	}

	public bool IsBoss { get { return BossEnemies.Count > 0; } }
	public bool IsGimmickWave
	{
		get { return CurrentMapParam != null && (CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE || CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_KILL); }
	}
	public bool IsTimeUpConditionCurrentMap { get { return IsTimeUpCondition(CurrentMapParam); } }
	public bool IsTimeUpConditionAnyMap { get { return System.Array.Exists(m_MapParams, IsTimeUpCondition); } }

	private static bool IsTimeUpCondition(BattleMapParam param)
	{
		return param != null && (param.m_FailedCondition == BattleDefine.FAILED_CONDITION.TIME_LIMIT || param.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE);
	}

	/// <summary>現在のマップでまだ出ていない敵の数</summary>
	public int MapEnemyReadyNum
	{
		get
		{
			int num = 0;
			if (CurrentMapParam != null)
			{
				for (int i = 0; i < CurrentMapParam.WaveParams.Length; ++i)
				{
					// Clamped at zero so a wave that added more than it planned does not lower the
					// total.
					num += Mathf.Max(CurrentMapParam.WaveParams[i].EnemyNum - CurrentMapParam.WaveParams[i].AddedEnemyNum, 0);
				}
			}
			return num;
		}
	}

	/// <summary>イベントウェーブで生きている敵の数</summary>
	public int EventEnemyNum
	{
		get
		{
			int num = 0;
			if (CurrentMapParam != null)
			{
				for (int i = 0; i < CurrentMapParam.WaveParams.Length; ++i)
				{
					if (CurrentMapParam.WaveParams[i].IsEvent && CurrentMapParam.WaveParams[i].IsActive)
					{
						num += CurrentMapParam.WaveParams[i].AliveEnemyNum;
					}
				}
			}
			return num;
		}
	}

	/// <summary>
	/// Region is a flag set; a gimmick counts here whenever the enemy-gimmick bit is set, whatever
	/// else is set.
	/// </summary>
	public List<BattleGimmick> EnemyGimmicks { get { return Gimmicks.FindAll(x => x != null && (x.Region & BattleDefine.REGION.ENEMY_GIMMICK) != 0); } }
	public List<BattleGimmick> PlayerGimmicks { get { return Gimmicks.FindAll(x => x != null && (x.Region & BattleDefine.REGION.PLAYER_GIMMICK) != 0); } }

	public bool FieldDisp
	{
		get { return m_FieldDisp; }
		set
		{
			m_FieldDisp = value;
			// The flag is always stored, but the field object is switched only while a stage and
			// field exist.
			if (m_Stage != null && FieldParam != null)
			{
				FieldParam.gameObject.SetActive(value);
			}
		}
	}

	/// <summary>ステージプレハブ（クエストのマップ名_ステージ番号）を読み込む</summary>
	public IEnumerator LoadStage(MonoBehaviour coroutineRoot, QuestVO quest, int stageNo)
	{
		m_Quest = quest;
		GameObject prefab = null;
		bool isEnd = false;
		// Prefab name is the quest's map enemy name plus a two-digit stage number; for example
		// stage 3 gives the suffix _03.
		ResourceUtil.LoadBattlePrefab(string.Format("{0}_{1:D2}", quest.GetBattleMapEnemyName(), stageNo), (name, obj) => {
			prefab = obj;
			isEnd = true;
		});
		// Polls each frame until the load callback runs, whether or not it found a prefab.
		while (!isEnd)
		{
			yield return null;
		}
		if (prefab == null)
		{
			new BaseDebug().LogError("ステージの読み込みに失敗しました:" + stageNo);
			yield break;
		}
		m_Stage = Instantiate(prefab);
		// False keeps the prefab's local transform relative to this map.
		m_Stage.transform.SetParent(transform, false);
		BattleStageParam = m_Stage.GetComponentInChildren<BattleStageParam>(true);
		FieldParam = m_Stage.GetComponentInChildren<BattleFieldParam>(true);
		// Inactive maps are included; array order follows the hierarchy and is the order
		// NextMapParam walks.
		m_MapParams = m_Stage.GetComponentsInChildren<BattleMapParam>(true);
		for (int i = 0; i < m_MapParams.Length; ++i)
		{
			m_MapParams[i].Init(quest);
		}
		CurrentMapIndex = -1;
		CurrentMapParam = null;
		Level = 0;
	}

	/// <summary>ステージに置かれた敵・ギミックを読み込む</summary>
	public IEnumerator LoadEnemy(MonoBehaviour coroutineRoot)
	{
		BattleEnemyManager manager = SQ_BattleCtrl.Instance.EnemyManager;
		manager.StartPreLoad();
		List<string> loaded = new List<string>();
		foreach (BattleMapEnemyParam param in m_Stage.GetComponentsInChildren<BattleMapEnemyParam>(true))
		{
			// Each id is loaded at most once, however many times it is placed.
			if (string.IsNullOrEmpty(param.m_EnemyId) || loaded.Contains(param.m_EnemyId))
			{
				continue;
			}
			loaded.Add(param.m_EnemyId);
			// When the manager's preload call returns false, the id is loaded by a coroutine that
			// is awaited before the next placement.
			if (param.IsEnemy && !manager.PreLoad(param.m_EnemyId))
			{
				yield return coroutineRoot.StartCoroutine(manager.LoadOne(coroutineRoot, param.m_EnemyId, new BattleBuff()));
			}
			else if (param.IsGimmick && !manager.PreLoadGimmick(param.m_EnemyId, BattleDefine.CACHE_FLAG.STAGE))
			{
				yield return coroutineRoot.StartCoroutine(manager.LoadOneGimmick(coroutineRoot, param.m_EnemyId, BattleDefine.CACHE_FLAG.STAGE));
			}
		}
		manager.EndPreLoad();
		// Starts map 0; with no maps NextMapParam is null and StartMap does nothing.
		StartMap(NextMapParam);
	}

	/// <summary>ステージを消す（isAll で出ている敵も全て）</summary>
	public void Delete(bool isAll)
	{
		// Wave teardown and the UI clear notice happen before any object is destroyed.
		ClearMap();
		if (isAll)
		{
			// Without isAll, spawned enemies and gimmicks stay in the lists and in the scene.
			for (int i = 0; i < Enemies.Count; ++i)
			{
				if (Enemies[i] != null)
				{
					Destroy(Enemies[i].gameObject);
				}
			}
			for (int i = 0; i < Gimmicks.Count; ++i)
			{
				if (Gimmicks[i] != null)
				{
					Destroy(Gimmicks[i].gameObject);
				}
			}
			Enemies.Clear();
			Gimmicks.Clear();
			BossEnemies.Clear();
		}
		if (m_Stage != null)
		{
			Destroy(m_Stage);
			m_Stage = null;
		}
		// Leaves the map empty: AllMapNum is 0 and IsAllMapEnd is true.
		m_MapParams = new BattleMapParam[0];
		CurrentMapIndex = -1;
	}

	public void StartMap(BattleMapParam param)
	{
		if (param == null)
		{
			return;
		}
		// A param not in this stage gives index -1, so NextMapParam would again be map 0.
		CurrentMapIndex = System.Array.IndexOf(m_MapParams, param);
		CurrentMapParam = param;
		// The time limit counts from the start of each map.
		GameTime = 0f;
		m_GroupAis.Clear();
		BattleWave prev = null;
		for (int i = 0; i < param.WaveParams.Length; ++i)
		{
			// Each wave is set up with its predecessor and index, the first with null.
			param.WaveParams[i].SetEnableWave(prev, i);
			prev = param.WaveParams[i];
		}
		foreach (BattleEnemyGroupAi groupAi in m_GroupAis.Values)
		{
			groupAi.TerritoryCtrl.OnStartMap();
		}
		// Enemies still alive from earlier maps are told a new map began.
		for (int i = 0; i < Enemies.Count; ++i)
		{
			Enemies[i].OnStartMap();
		}
		if (BattleUI.Instance != null)
		{
			BattleUI.Instance.OnMapStart(param);
		}
	}

	public void ClearMap()
	{
		if (CurrentMapParam == null)
		{
			return;
		}
		if (BattleUI.Instance != null)
		{
			BattleUI.Instance.OnMapClear(CurrentMapParam);
		}
		for (int i = 0; i < CurrentMapParam.WaveParams.Length; ++i)
		{
			// Per wave: gimmicks kill themselves, then the wave ends, then it is cleared.
			CurrentMapParam.WaveParams[i].AllGimmickSuicide();
			CurrentMapParam.WaveParams[i].End();
			CurrentMapParam.WaveParams[i].Clear();
		}
		CurrentMapParam = null;
		BossEnemies.Clear();
	}

	/// <summary>プレイヤーが進行方向の端に着いたら次のマップへ</summary>
	public bool CheckNextMap()
	{
		BattlePlayer player = SQ_BattleCtrl.Instance.Player;
		if (player == null || NextMapParam == null)
		{
			return false;
		}
		// Example: next area starting at x 20, normal scroll, player at x 20.5 returns true; with
		// reverse scroll the player must be at or below the area's xMax.
		Rect area = NextMapParam.m_MoveArea.width > 0f ? NextMapParam.m_MoveArea : MoveArea;
		return BattleStageParam != null && BattleStageParam.m_ReverseScroll ? player.transform.position.x <= area.xMax : player.transform.position.x >= area.xMin;
	}

	public void ChangeLevel(int level)
	{
		Level = level;
	}

	public void BackupBossHp()
	{
		// Replaces any earlier snapshot; destroyed bosses are skipped.
		m_BossHpBackup.Clear();
		for (int i = 0; i < BossEnemies.Count; ++i)
		{
			if (BossEnemies[i] != null)
			{
				m_BossHpBackup[BossEnemies[i]] = BossEnemies[i].Hp;
			}
		}
	}

	/// <summary>コンティニュー時に制限時間を戻す</summary>
	public void ResetContinue()
	{
		// Only the clock is reset; waves and spawned characters keep their state.
		GameTime = 0f;
	}

	public void ReliveGimmick(BattleGimmick gimmick)
	{
		// Full health is restored first, then the gimmick is put back in Gimmicks if its death
		// callback removed it.
		gimmick.Hp = gimmick.MaxHp;
		if (!Gimmicks.Contains(gimmick))
		{
			Gimmicks.Add(gimmick);
		}
	}

	public ushort IssueGimmickUnitId()
	{
		// The end value itself is never issued: ids run from start to end minus one, then wrap.
		if (m_GimmickUnitId >= BattleDefine.Define.UNIT_ID_END_GIMMICK)
		{
			m_GimmickUnitId = BattleDefine.Define.UNIT_ID_START_GIMMICK;
		}
		return m_GimmickUnitId++;
	}

	private int GetLevel(int lv)
	{
		// Example: placed level 10 with a quest MapAddLv of 5 gives 15; without the quest rarity
		// data the level is unchanged.
		return lv + (m_Quest != null && m_Quest.m_battle_quest_rarity_VO != null ? m_Quest.MapAddLv : 0);
	}

	public BattleEnemy AddEnemy(BattleMapEnemyParam param)
	{
		BattleEnemyGroupAi groupAi = null;
		// Group id 0 means none; an id with no master row also leaves groupAi null.
		if (param.m_GroupAiId > 0 && !m_GroupAis.TryGetValue(param.m_GroupAiId, out groupAi))
		{
			enemy_group_ai_VO vo = enemy_group_ai_Proxy.GetEnemyAiMasterFromID(param.m_GroupAiId);
			if (vo != null)
			{
				groupAi = new BattleEnemyGroupAi();
				groupAi.Init(vo);
				m_GroupAis.Add(param.m_GroupAiId, groupAi);
			}
		}
		// Falls back to a bare object with only a BattleEnemy component when no template is set.
		BattleEnemy enemy = m_EnemyPrefab != null ? Instantiate(m_EnemyPrefab) : new GameObject().AddComponent<BattleEnemy>();
		enemy.name = param.m_EnemyId;
		enemy.transform.SetParent(transform, false);
		BattleBuff buff = new BattleBuff();
		string aiId = string.IsNullOrEmpty(param.m_AiId) ? param.m_EnemyId : param.m_AiId;
		// Enemies.Count is read before Add, so it is the new enemy's position in the list at spawn
		// time.
		enemy.Init(param, param.UnitId, param.IsLeft, param.transform.position, param.m_EnemyId, GetLevel(param.m_Lv), buff, Enemies.Count, groupAi, aiId, param.m_StartMode, OnDeadEndEnemy);
		Enemies.Add(enemy);
		// Bosses are also kept in BossEnemies, which the BOSS_KILL check and IsBoss read.
		if (enemy.IsBossEnemy)
		{
			BossEnemies.Add(enemy);
		}
		return enemy;
	}

	private void OnDeadEndEnemy(BattleCharacterBase chara)
	{
		Enemies.Remove(chara as BattleEnemy);
	}

	public BattleGimmick AddGimmick(BattleMapEnemyParam param)
	{
		// A plain ENEMY region becomes ENEMY_GIMMICK so EnemyGimmicks finds it; other regions pass
		// unchanged.
		return AddGimmick(null, null, param.m_EnemyId, GetLevel(param.m_Lv), param.m_Region == BattleDefine.REGION.ENEMY ? BattleDefine.REGION.ENEMY_GIMMICK : param.m_Region,
			param.transform.position, param.IsLeft, param.m_Angle, param.m_GimmickParam, (int)param.m_StartMode, param.UnitId, param.m_AttackLinkId, param.m_TerritorySuffix);
	}

	public BattleGimmick AddGimmick(List<BattleMapEnemyParam.DropItem> dropItems, BattleCharacterBase parent, string gimmickId, int level, BattleDefine.REGION region, Vector3 position, bool isLeft, Vector3 angle, string gimmickParam, int startMode)
	{
		// For gimmicks spawned at run time: a fresh unit id, no attack link and no territory
		// suffix.
		return AddGimmick(dropItems, parent, gimmickId, level, region, position, isLeft, angle, gimmickParam, startMode, IssueGimmickUnitId(), 0, null);
	}

	private BattleGimmick AddGimmick(List<BattleMapEnemyParam.DropItem> dropItems, BattleCharacterBase parent, string gimmickId, int level, BattleDefine.REGION region, Vector3 position, bool isLeft, Vector3 angle, string gimmickParam, int startMode, ushort unitId, int attackLinkId, string territorySuffix)
	{
		BattleGimmick prefab = SQ_BattleCtrl.Instance.EnemyManager.GetGimmickPrefab(gimmickId);
		// The prefab must already be loaded through the enemy manager, as LoadEnemy does for
		// placed gimmicks; otherwise nothing spawns.
		if (prefab == null)
		{
			new BaseDebug().LogError("ギミックがロードされていません:" + gimmickId);
			return null;
		}
		BattleGimmick gimmick = Instantiate(prefab);
		gimmick.transform.SetParent(transform, false);
		gimmick.transform.localPosition = position;
		gimmick.Init(unitId, parent, gimmickId, level, new BattleBuff(), region, isLeft, angle, gimmickParam, attackLinkId, territorySuffix, (BattleDefine.CHARA_MODE)startMode, OnDeadEndGimmick);
		Gimmicks.Add(gimmick);
		return gimmick;
	}

	private void OnDeadEndGimmick(BattleCharacterBase chara)
	{
		Gimmicks.Remove(chara as BattleGimmick);
	}

	public void ActivateAllEventWave()
	{
		if (CurrentMapParam == null)
		{
			return;
		}
		for (int i = 0; i < CurrentMapParam.WaveParams.Length; ++i)
		{
			// Only event and manual waves are started; other waves are left as they are.
			if (CurrentMapParam.WaveParams[i].IsEvent || CurrentMapParam.WaveParams[i].IsManual)
			{
				CurrentMapParam.WaveParams[i].SetActive();
			}
		}
	}

	/// <summary>名前（GameObject名）のウェーブを開始</summary>
	public void ActivateEventWave(string waveName)
	{
		if (CurrentMapParam == null)
		{
			return;
		}
		for (int i = 0; i < CurrentMapParam.WaveParams.Length; ++i)
		{
			if (CurrentMapParam.WaveParams[i].name == waveName)
			{
				CurrentMapParam.WaveParams[i].SetActive();
			}
		}
	}

	public void DestroyOldElementPillar()
	{
		for (int i = 0; i < m_ElementPillars.Count; ++i)
		{
			if (m_ElementPillars[i] != null)
			{
				m_ElementPillars[i].Suicide();
			}
		}
		m_ElementPillars.Clear();
	}

	/// <summary>属性柱のウェーブを開始し、柱を位置に置く</summary>
	public void ActivateElementPillar(Vector3 rootPos, Vector3 offset, Vector3 scale)
	{
		if (CurrentMapParam == null)
		{
			return;
		}
		for (int i = 0; i < CurrentMapParam.WaveParams.Length; ++i)
		{
			BattleWave wave = CurrentMapParam.WaveParams[i];
			// Starts the first inactive wave that has an element, then stops, so one call places
			// one pillar wave.
			if (wave.GetElement != Element.NON && !wave.IsActive)
			{
				wave.SetElementPillarRamdomPostion(rootPos, offset, scale);
				wave.SetActive();
				m_ElementPillars.AddRange(wave.Gimmicks);
				return;
			}
		}
	}

	/// <summary>フィールドのイベント（協力プレイでは全員へ送る）</summary>
	public void PlayEffect(BattleEffectData effectData)
	{
		// In co-op the event is sent through the network controller instead of being run on this
		// field directly.
		if (SVO.battle_coop_party != null)
		{
			SA.m_PhotonNetworkCtrl.SendMapEvent(effectData);
		}
		else if (FieldParam != null)
		{
			FieldParam.RunEvent(effectData);
		}
	}

	public bool GetAreaUsedFlag(int areaNo)
	{
		bool flag;
		return m_AreaUsedFlags.TryGetValue(areaNo, out flag) && flag;
	}

	public void SetAreaUsedFlag(int areaNo, bool flag)
	{
		m_AreaUsedFlags[areaNo] = flag;
	}

	public bool IsInMoveArea(Vector3 pos)
	{
		Rect area = MoveArea;
		// Rect y is world z. Example: area at 0,0 with size 10 by 5; a point at x 3, z 6 is
		// outside.
		return area.xMin <= pos.x && pos.x <= area.xMax && area.yMin <= pos.z && pos.z <= area.yMax;
	}

	/// <summary>移動範囲内で、壁にかかっていない</summary>
	public bool IsInMoveAreaAndOutWall(Vector3 pos, float size)
	{
		return IsInMoveArea(pos) && SearchUnbreakableWall(pos, size) == null;
	}

	/// <summary>位置（半径 size）に重なる壊れない壁（全無敵のギミックの体）</summary>
	public BattleBodyCollider SearchUnbreakableWall(Vector3 pos, float size)
	{
		for (int i = 0; i < Gimmicks.Count; ++i)
		{
			BattleGimmick gimmick = Gimmicks[i];
			// Only living, fully invulnerable gimmicks with a body collider count as walls.
			if (gimmick == null || gimmick.IsDead || gimmick.BodyCollider == null || !gimmick.IsAllInvalid)
			{
				continue;
			}
			Vector3 diff = pos - gimmick.transform.position;
			// Height is ignored; distance is measured on the ground plane.
			diff.y = 0f;
			// Overlap test of two circles; the first overlapping wall found is returned.
			if (diff.magnitude < size + gimmick.BodyCollider.BodySize)
			{
				return gimmick.BodyCollider;
			}
		}
		return null;
	}

	void Update()
	{
		// The clock stops with no map or during battle events.
		if (SQ_BattleCtrl.Instance == null || CurrentMapParam == null || SQ_BattleCtrl.Instance.IsEvent)
		{
			return;
		}
		GameTime += SQ_BattleCtrl.Instance.GameDeltTime;
		foreach (BattleEnemyGroupAi groupAi in m_GroupAis.Values)
		{
			groupAi.Update();
		}
	}
}
