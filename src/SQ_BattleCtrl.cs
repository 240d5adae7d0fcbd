/*
 * Drives one battle scene as a per-frame state machine. Run sets up the singleton and frame
 * pacing, then Update walks m_Mode through loading, an optional adventure scene, the wave-in
 * intro, battle, stage changes, clear, game over with continue, and finalize. A second switch on
 * m_PauseMode drives the pause and retire menus. Long steps run as coroutines started from an INIT
 * state; each sets the next mode itself when done, so most LOOP states only wait. Players, bullets
 * and effects live in lists here, while enemies and gimmicks come from BattleMap, and other
 * components reach them through the static Instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// バトルの統括
/// </summary>
public class SQ_BattleCtrl : MonoBehaviour
{
	/// <summary>
	/// Set in Run after tearing down any previous instance's objects, and cleared in OnDestroy only
	/// while it still points at this controller.
	/// </summary>
	public static SQ_BattleCtrl Instance { get; private set; }

	#region EditorValiable

	/// <summary>
	/// BGM id of the current stage, recorded near the end of CoroutineLoad. It is null when a boss
	/// or defense stage is entered for the first time. PlayAdvFromExternal passes it to the
	/// adventure player as the music to restore.
	/// </summary>
	private string m_StageBgmID = null;

	/// <summary>
	/// 戦闘モード
	/// </summary>
	[SerializeField]
	public MODE m_Mode = MODE.NONE;

	/// <summary>
	/// 戦闘モード経過時間
	/// </summary>
	private float m_ModeTime = 0.0f;

	/// <summary>
	/// ポーズモード
	/// </summary>
	[SerializeField]
	public PAUSE_MODE m_PauseMode = PAUSE_MODE.NONE;

	/// <summary>
	/// 全体キャンバス
	/// </summary>
	[SerializeField]
	private Canvas m_Canvas;
	public Canvas Canvas { get { return m_Canvas; } }

	/// <summary>
	/// バトルのCanvasのScaler
	/// </summary>
	[SerializeField]
	private CanvasScaler m_CanvasScaler;
	public CanvasScaler CanvasScaler { get { return m_CanvasScaler; } }

	/// <summary>
	/// UIのルートトランスフォーム
	/// </summary>
	/// <value>The UIT parent.</value>
	[SerializeField]
	private Transform m_UIParent;
	public Transform UIParent { get { return m_UIParent; } }

	/// <summary>
	/// UIのダイアログのルートトランスフォーム
	/// </summary>
	/// <value>The UIT parent.</value>
	[SerializeField]
	private Transform m_UIDialogParent;
	public Transform UIDialogParent { get { return m_UIDialogParent; } }

	/// <summary>
	/// UIのLoadingのルートトランスフォーム
	/// </summary>
	/// <value>The UIT parent.</value>
	[SerializeField]
	private Transform m_UILoadingParent;
	public Transform UILoadingParent { get { return m_UILoadingParent; } }

	/// <summary>
	/// バトルUI
	/// </summary>
	private BattleUI m_BattleUI = null;

	/// <summary>
	/// Holds one loading panel per coop player, or a single panel in solo play. It is created
	/// lazily in CoroutineLoad and reused on every later stage load; this client's entry is chosen
	/// by myLoadinIndex.
	/// </summary>
	private List<BattleUILoading> m_BattleUILoading = null;

	public List<BattleUILoading> BattleUILoading { get { return m_BattleUILoading; } }

	/// <summary>
	/// 時間切れ
	/// </summary>
	private BattleUITimeUp m_TimeUp = null;
	
	/// <summary>
	/// ゲームクリア
	/// </summary>
	private BattleUIGameClear m_GameClear = null;

	/// <summary>
	/// ゲームオーバー
	/// </summary>
	private BattleUIGameOver m_GameOver = null;

	/// <summary>
	/// クリアからリタイヤしたか
	/// </summary>
	private bool m_Retired = false;

	/// <summary>
	/// コンティニューダイアログを開いたか
	/// </summary>
	private bool IsContinueOpened { get; set; }

	/// <summary>
	/// ポーズメニュー
	/// </summary>
	private QuestInfoDialogCtrl m_PauseMenuCtrl = null;

	private BattleUIRetire m_PauseRetire = null;

	/// <summary>
	/// 全プレイヤー
	/// </summary>
	private List<BattlePlayer> m_AllPlayers = null;

	/// <summary>
	/// 背景にいるプレイヤー
	/// </summary>
	private List<BattlePlayer> m_BackGroundPlayers = null;

	/// <summary>
	/// フィールドにいるプレイヤー
	/// </summary>
	private List<BattlePlayer> m_FieldPlayers = null;

	[SerializeField]
	private BattlePlayer m_PlayerPrefab;

	public BattlePlayer PlayerPrefab { get { return m_PlayerPrefab; } }

	/// <summary>
	/// プレイヤー
	/// </summary>
	private BattlePlayer m_Player = null;

	/// <summary>
	/// フレンド
	/// </summary>
	private BattlePlayer m_Friend = null;
	/// <summary>
	/// Party slots get unit ids 0 to 2 from their slot index in CoroutineLoad, so 4 marks the
	/// helper character. DeleteFriend removes players by this id.
	/// </summary>
	ushort FRIEND_UNIT_ID = 4;

	/// <summary>
	/// コープモードの他プレイヤー・NPCをまとめてるリスト
	/// </summary>
	private List<BattlePlayer> m_CoopNpcPlayers = null;

	/// <summary>
	/// バレット
	/// </summary>
	private List<BattleBullet> m_Bullets = null;

	/// <summary>
	/// イフェクト
	/// </summary>
	private List<BattleEffectBase> m_Effects = null;

	/// <summary>
	/// カメラ
	/// </summary>
	[SerializeField]
	private BattleCamera m_Camera = null;

	/// <summary>
	/// ステージ
	/// </summary>
	[SerializeField]
	private BattleMap m_Map = null;

	/// <summary>
	/// 背景 3D
	/// </summary>
	[SerializeField]
	private GameObject m_BgCanvas = null;
	public GameObject BgCanvasGameObject { get { return m_BgCanvas; } }
	public Canvas BgCanvas { get { return m_BgCanvas.GetComponent<Canvas>(); } }
	/// <summary>
	/// Plane distance and sorting order of the background canvas, captured once in Run before
	/// anything else can change them.
	/// </summary>
	public float BgCanvasDefaultDistance { get; private set; }
	public int BgCanvasDefaultOrder { get; private set; }

	/// <summary>
	/// 背景 フェード用UI
	/// </summary>
	[SerializeField]
	private BattleUIScreenFade m_BgFade = null;

	/// <summary>
	/// エフェクトコントローラー
	/// </summary>
	private BattleEffectManager m_EffectManager = null;

	/// <summary>
	/// エフェクトデフォルトの親
	/// </summary>
	[SerializeField]
	private Transform m_EffectPoolParent = null;
	public Transform EffectParent { get { return m_EffectPoolParent; } }

	/// <summary>
	/// 必殺技演出イフェクト
	/// </summary>
	[SerializeField]
	private BattleAnimeEffect m_AnimeEffectPrefab = null;
	public BattleAnimeEffect AnimeEffectPrefab { get { return m_AnimeEffectPrefab; } }

	/// <summary>
	/// サウンド
	/// </summary>
	[SerializeField]
	private BattleSoundManager m_SoundManager = null;
	public BattleSoundManager SoundManager { get { return m_SoundManager; } }

	/// <summary>
	///  敵
	/// </summary>
	private BattleEnemyManager m_EnemyManager = null;
	public BattleEnemyManager EnemyManager { get { return m_EnemyManager; } }

	/// <summary>
	/// アドベンチャーコントローラー
	/// </summary>
	private BattleAdventureCtrl m_AdventureCtrl = null;

	/// <summary>
	/// チュートリアルコントローラー
	/// </summary>
	private BattleTutorialCtrl m_TutorialCtrl;
	public BattleTutorialCtrl TutorialCtrl { get { return m_TutorialCtrl; } }

	/// <summary>
	/// シェーダーコントローラー
	/// </summary>
	[SerializeField]
	private BattleShaderManager m_ShaderManager = null;
	public BattleShaderManager ShaderManager { get { return m_ShaderManager; } }

	/// <summary>
	/// デバッグ用
	/// </summary>
	private BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// タイムスケール
	/// </summary>
	private BattleTimeScaleCtrl m_GameTimeScaleCtrl = new BattleTimeScaleCtrl();
	public BattleTimeScaleCtrl GameTimeScaleCtrl { get { return m_GameTimeScaleCtrl; } }

	/// <summary>
	/// API通信用
	/// </summary>
	private BaseProxy m_BaseProxy = null;

	/// <summary>
	/// ADVスキップフラグ
	/// </summary>
	private bool m_AdvSkipFlg = false;

#endregion

#region ValiableDefine

	/// <summary>
	/// ステージナンバー
	/// </summary>
	private int m_StageNo = -1;
	// 到達済みの最大ステージ
	private int m_ReachStageNoMax = -1;
	/// <summary>
	/// 落下によるステージ戻り判定
	/// </summary>
	private bool m_BackStageByFall = false;
	// 追加ロードしたシーン名
	private string m_AdditiveSceneName;

	/// <summary>
	/// Pending adventure request. ADV_INIT reads it, and ADV_LOOP runs OnFinishedCallback and then
	/// drops it. A null RestoreBgm leaves music stopped after the scene.
	/// </summary>
	private class RequestAdvParam
	{
		public AdventureConst.enBattleScenario ScenarioType { get; set; }
		public string RestoreBgm { get; set; }
		public Action OnFinishedCallback { get; set; }
		public bool IsOverlay { get; set; }
	}
	RequestAdvParam m_RequestAdvParam = null;
	/// <summary>
	/// m_IsEnableAdvFromExternal opens a window (the boss entrance and the first gimmick intro) in
	/// which PlayAdvFromExternal is honoured. m_IsPlayingAdvFromExternal stays true until
	/// CoroutineWaveIn sees the adventure finished and releases it.
	/// </summary>
	bool m_IsEnableAdvFromExternal = false;
	bool m_IsPlayingAdvFromExternal = false;

	/// <summary>
	/// 入場時ワイプ
	/// </summary>
	public BattleUI.WipeType OpenWipeType { get; private set; }
	/// <summary>
	/// 退場時ワイプ
	/// </summary>
	public BattleUI.WipeType CloseWipeType { get; private set; }

	/// <summary>
	/// Auto speed. The numeric value feeds DefaultTimeScale, and OnAuto cycles by adding 1, so
	/// member order matters. OFF is an alias with the same value as NON.
	/// </summary>
	public enum AUTO_MODE
	{
		NON,
		SPEED_1,
		SPEED_2,
		// オートなし（NON と同じ）
		OFF = NON,
	}

	/// <summary>
	/// Backing field. OnDestroy saves it to PlayerPrefsEx under BattleAutoModeKey, and Run restores
	/// it from there.
	/// </summary>
	private AUTO_MODE m_CurrentAutoMode = AUTO_MODE.NON;

	/// <summary>
	/// ユーザー操作でオートを起動したか
	/// </summary>
	private bool m_IsUseAuto = false;

	/// <summary>
	/// In coop the getter always reports NON and the setter ignores writes, so auto never runs
	/// there. Setting any value other than NON also latches m_IsUseAuto, which SetResult reports;
	/// nothing in this class sets it back to false.
	/// </summary>
	public AUTO_MODE AutoMode
	{
		get
		{
			if (IsCoop)
			{
				return AUTO_MODE.NON;
			}
			return m_CurrentAutoMode;
		}
		private set
		{
			if (IsCoop)
			{
				return;
			}
			m_CurrentAutoMode = value;
			if (value != AUTO_MODE.NON)
			{
				m_IsUseAuto = true;
			}
		}
	}

	/// <summary>
	/// ゲーム内定数の取得
	/// </summary>
	public float GameConstPowerRate { get; private set; }
	/// <summary>
	/// These game constants are filled from game_const_mast_Proxy in the START state. Until then
	/// they hold their default values, so damage and input code must not read them before START has
	/// run.
	/// </summary>
	public float GameConstAtkRate { get; private set; }
	public float GameConstPlayerDefRate { get; private set; }
	public float GameConstEnemyDefRate { get; private set; }
	public float GameConstCtrRate { get; private set; }
	public float GameConstDamageRate { get; private set; }
	public float GameConstRevisionRate { get; private set; }
	public int GameConstCriticalRoolNum { get; private set; }
	public float GameConstCriticalDamageBaseRate { get; private set; }
	public float GameConstCriticalDamageStatusRate { get; private set; }
	public int GameConstMinDamage { get; private set; }
	public int GameConstMaxDamage { get; private set; }
	public int GameConstMaxLimitStartDamage { get; private set; }
	public int GameMaxDamageOnceValue { get; private set; }
	public int GameMaxDamageOnceDeclineLine { get; private set; }
	public float ExtinctionWhenDeadSize { get; private set; }	 
	public float GameConstRandDamageRateMin { get; private set; }
	public float GameConstRandDamageRateMax { get; private set; }
	public float GameConstSuperArmerHitStop { get; private set; }
	public float GameConstPinchHpRate { get; private set; }
	public float GameConstPreInputTime { get; private set; }
	/// <summary>
	/// Pre-input window stretched by the auto speed. For example, 0.2 with SPEED_2 (scale 2) gives
	/// 0.4.
	/// </summary>
	public float ScaledPreInputTime{ get {
			return DefaultTimeScale * GameConstPreInputTime;
		}}
	public float GameConstJustInputTimeStart { get; private set; }
	public float GameConstJustInputTimeEnd { get; private set; }
	public float GameConstComboTime { get; private set; }
	public float GameConstPlayerAutoGorillaProba { get; private set; }
	public float GameConstPlayerAutoNoTargetHpRate { get; private set; }
	public float GameConstPlayerAutoMoveLimitTime { get; private set; }
	public int GameConstEnemyMaxNum { get; private set; }
	public int GameConstDamageNumberMaxNum { get; private set; }
	public int GameConstNoEffectMaxNum { get; private set; }
	public int GameConstArmoredMaxNum { get; private set; }
	public int GameConstSuperSkillAddGaugeAttackHit { get; private set; }
	public int GameConstSuperSkillAddGaugeKill { get; private set; }
	public int GameConstSuperSkillAddGaugeDamage { get; private set; }
	public int GameConstMapEffectAreaMaxNum { get; private set; }
	public int GameConstGurenganCannonAreaMaxNum { get; private set; }
	public int GameConstHighAttack { get; private set; }

	/// <summary>
	/// クエストマスター
	/// </summary>
	battle_quest_mast_VO QuestMast { get { return SVO.battle_quest.m_battle_quest_mast_VO; } }
	/// <summary>
	/// 難易度マスター
	/// </summary>
	battle_quest_dificality_mast_VO DifficalityMast { get { return SVO.battle_quest.m_battle_quest_dificality_VO; } }
	/// <summary>
	/// レア度マスター
	/// </summary>
	public battle_quest_rarity_mast_VO RarityMast { get { return SVO.battle_quest.m_battle_quest_rarity_VO; } }

	/// <summary>
	/// Coop is detected only by SVO.battle_coop_party being set. Many branches below choose between
	/// solo and coop behaviour on this flag.
	/// </summary>
	public bool IsCoop { get { return SVO.battle_coop_party != null; } }

#endregion

#region TimeScale


	/// <summary>
	/// 戦闘中のキャラ用DeltaTime
	/// </summary>
	public float GameDeltTime { get { return (Time.smoothDeltaTime * GameTimeScaleCtrl.GameTimeScale); } }

	/// <summary>
	/// ゲーム内タイムスケールを掛けないDeltaTime
	/// </summary>
	public float GameDeltTimeNoScale { get { return Time.smoothDeltaTime; } }

	/// <summary>
	/// Uses the unscaled delta, so it keeps advancing while Time.timeScale is 0, as after
	/// CoroutineMissionFailed.
	/// </summary>
	public float GameDeltTimeNoPause { get { return Time.unscaledDeltaTime; } }

	public float GameTimeScale { get { return GameTimeScaleCtrl.GameTimeScale; } }

	/// <summary>
	/// Write-only switch that sets NoGameTimeScale on every player in m_AllPlayers (background
	/// players included), every enemy, every gimmick and every bullet at once.
	/// </summary>
	public bool ResetNoTimeScale {
		set {
			for (int i = 0; i < m_AllPlayers.Count; ++i) {
				var player = m_AllPlayers [i];
				player.NoGameTimeScale = value;
			}
			for (int i = 0; i < m_Map.Enemies.Count; ++i) {
				var enemy = m_Map.Enemies [i];
				enemy.NoGameTimeScale = value;
			}
			for(int i  = 0; i < m_Map.Gimmicks.Count; ++i)
			{
				var gimmick = m_Map.Gimmicks[i];
				gimmick.NoGameTimeScale = value;
			}
			for (int i = 0; i < m_Bullets.Count; ++i) {
				var bullet = m_Bullets [i];
				bullet.NoGameTimeScale = value;
			}
		}
	}

	/// <summary>
	/// NON and SPEED_1 both give 1. Any other value gives 1 + (value - 1), so SPEED_2 (2) gives 2.
	/// The result sets Time.timeScale and the 0.2 / scale cap on Time.maximumDeltaTime.
	/// </summary>
	public float DefaultTimeScale {
		get{ 
			switch (AutoMode) {
			case AUTO_MODE.NON:		return 1.0f;
			case AUTO_MODE.SPEED_1:	return 1.0f;
			}
			return (1.0f + ((int)AutoMode - 1));
		}
	}
#endregion

#region BattleField

	/// <summary>
	/// プレイヤー
	/// </summary>
	public BattlePlayer Player { get { return m_Player; } }

	/// <summary>
	/// フレンド
	/// </summary>
	public BattlePlayer Friend { get { return m_Friend; } }

	/// <summary>
	/// 全プレイヤー
	/// </summary>
	public List<BattlePlayer> AllPlayer { get { return m_AllPlayers; } }

	/// <summary>
	/// 背景にいるプレイヤー
	/// </summary>
	public List<BattlePlayer> BackGroundPlayers { get { return m_BackGroundPlayers; } }

	/// <summary>
	/// フィールドにいるプレイヤー
	/// </summary>
	public List<BattlePlayer> FieldPlayers { get { return m_FieldPlayers; } }

	/// <summary>
	/// 敵
	/// </summary>
	public List<BattleEnemy> Enemies { get { return m_Map.Enemies; } }

	/// <summary>
	/// 生存中の敵の数
	/// </summary>
	public int EnemyNum {
		// Counts only enemies that are not IsDead. The result is -1 when the enemy list is
		// missing, which is distinct from zero enemies.
		get {
			if (Enemies != null) {
				int count = 0;
				for (int i = 0; i < Enemies.Count; ++i) {
					var enemy = Enemies [i];
					if (!enemy.IsDead) {
						count++;
					}
				}
				return count;
			}
			return -1;
		}
	}

	/// <summary>
	/// バレット
	/// </summary>
	public List<BattleBullet> Bullets { get { return m_Bullets; } }

	/// <summary>
	/// イフェクト
	/// </summary>
	public List<BattleEffectBase> Effects { get { return m_Effects; } }

	/// <summary>
	/// イベント中か
	/// </summary>
	public bool IsEvent {
		// A tutorial pause always counts as an event. In BATTLE_LOOP, NEXT_MAP_GUID_LOOP and the
		// two STAGE_OUT_GUID modes, the empty branch falls through to false. In every other mode
		// the result is true, unless this is coop and a game-over mode is active. So in a coop
		// game over the combo timer and game time keep running.
		get {
			if (IsTutorialPause) {
				return true;
			}
			if(m_Mode == MODE.BATTLE_LOOP || m_Mode == MODE.NEXT_MAP_GUID_LOOP || m_Mode == MODE.STAGE_OUT_GUID_WAIT || m_Mode == MODE.STAGE_OUT_GUID_LOOP) {
			}
			else if (!IsCoop || !IsGameOver) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// チュートリアルバトルか
	/// </summary>
	public bool IsTutotialBattle { get; private set; }

	/// <summary>
	/// ゲーム終了中
	/// </summary>
	public bool IsGameOver {
		// Covers the GAME_OVER_* and GAME_OVER_FAILED_* states but not the four
		// GAME_OVER_CLOSE_TO_* dialog transitions.
		get {
			return	m_Mode == MODE.GAME_OVER_FAILED_END_INIT ||
					m_Mode == MODE.GAME_OVER_FAILED_END_LOOP ||
					m_Mode == MODE.GAME_OVER_FAILED_INIT ||
					m_Mode == MODE.GAME_OVER_FAILED_INPUT_WAIT ||
					m_Mode == MODE.GAME_OVER_FAILED_LOOP ||
					m_Mode == MODE.GAME_OVER_INIT ||
					m_Mode == MODE.GAME_OVER_LOAD_WAIT ||
					m_Mode == MODE.GAME_OVER_LOOP;
		}
	}

	/// <summary>
	/// ポーズ中か
	/// </summary>
	public bool IsPause {
		get {
			return !(m_PauseMode == PAUSE_MODE.NONE);
		}
	}

	/// <summary>
	/// チュートリアルポーズ中か
	/// </summary>
	public bool IsTutorialPause { get; set; }

	public bool IsTutorialAttackDisable { get; set; }

	/// <summary>
	/// キャラ入れ替え禁止中か
	/// </summary>
	public bool IsDisableChange { get; set; }

	/// <summary>
	/// コンボ数を時間で割った値（0～1）
	/// </summary>
	public float ComboTimeRate { get { return m_ComboTime / Instance.GameConstComboTime; } }
	/// <summary>
	/// コンボ数
	/// </summary>
	public int ComboNum { get { return m_ComboNum; } }
	/// <summary>
	/// コンボ時間
	/// </summary>
	public float ComboTime { get { return m_ComboTime; } }

	/// <summary>
	/// コンボによるダメージ増幅倍率を返す
	/// </summary>
	public float ComboDamageAddRate {
		// Step function on the combo count. At 150 or more it adds 0.07; from 100 to 149 it adds
		// 0.05; below 100 it adds nothing. For example, a combo of 120 gives 0.05.
		get {
			if (m_ComboNum >= 150) {
				return 0.07f;
			} else if (m_ComboNum >= 100) {
				return 0.05f;
			} else {
				return 0.0f;
			}
		}
	}

	/// <summary>
	/// コンボ数
	/// </summary>
	private int m_ComboNum = 0;

	/// <summary>
	/// コンボ時間
	/// </summary>
	private float m_ComboTime = 0;

	/// <summary>
	/// 戦闘経過時間
	/// </summary>
	private float m_GameTime = 0.0f;

	/// <summary>
	/// ゲーム時間
	/// </summary>
	public float GameTime { get { return m_GameTime; } }

	/// <summary>
	/// 現在のカメラ情報を返す
	/// </summary>
	public BattleCamera BattleCamera { get { return m_Camera; } }

	/// <summary>
	/// 現在のマップ情報を返す
	/// </summary>
	public BattleMap Map { get { return m_Map; } }

	public BattleUIScreenFade BgFade { get { return m_BgFade; } }

	/// <summary>
	/// 最初のステージか
	/// </summary>
	public bool IsFirstStage { get { return m_StageNo <= 1; } }

	/// <summary>
	/// 全ステージ終了済みか
	/// </summary>
	public bool IsAllStageEnd {
		// True only when the current map's waves are done, every map is done, and m_StageNo has
		// reached the quest's map_num.
		get {
			// 現在演出中のWaveも終了
			// 現在のMapも終了しており
			return Map.IsAllWaveEnd && m_Map.IsAllMapEnd
				// 現在読み込んでいるMapが最終Mapで
				&& m_StageNo >= RarityMast.map_num;
		}
	}

	/// <summary>
	/// A stage counts as new until its wave-in finishes and raises m_ReachStageNoMax. For example,
	/// after falling back from stage 3 to stage 2 with a maximum of 3, stage 2 is not new, so its
	/// entrance show and adventure scenes are skipped.
	/// </summary>
	private bool IsNewEntryStage { get { return (m_ReachStageNoMax < m_StageNo); } }

	/// <summary>
	/// True only while an additive navigation scene name is stored. LoadNavMesh currently always
	/// stores an empty name.
	/// </summary>
	public bool HasNavMesh { get { return !string.IsNullOrEmpty(m_AdditiveSceneName); } }

	public BattleEffectManager EffectManager { get { return m_EffectManager; } }

	#endregion

	#region SwitchField
	/// <summary>
	/// 切り替えに関する処理中か
	/// </summary>
	public bool IsSwitching { get; private set; }
	/// <summary>
	/// 切り替えによって隠れていくやつ
	/// </summary>
	public BattlePlayer SwitchOutPlayer { get; private set;}
	#endregion
	#region CacheField
	/// <summary>
	/// BattleMasterDataを管理する辞書 同一の経路のリソースは一度しか読まないようにする
	/// </summary>
	public Dictionary<string, BattleMasterData> BattleMasterChash { get; set; }
	/// <summary>
	/// FindTargets()の結果を格納するリストを都度使いまわす
	/// </summary>
	public List<BattleCollisionUtil.FindTargetsResult> BattleFindTargetsCache { get; set; }
#endregion

#region DebugField

	/// <summary>
	/// Each debug property forwards to the debug menu when one exists. Otherwise it returns a
	/// neutral default: false, NON, or 1.0 for the vibration and animation speed multipliers.
	/// </summary>
	public bool DebugEnable{ get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugEnable;
			}
			return false;
		} }
	public bool DebugSuperMode { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugSuperMode;
			}
			return false;
		}}
	public bool DebugSlashNoStop { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugSlashNoStop;
			}
			return false;
		} }
	public BattleDebugMenuCtrl.DEBUG_ENEMY_AI DebugEnemyAi { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugEnemyAi;
			}
			return BattleDebugMenuCtrl.DEBUG_ENEMY_AI.NON;
		} }
	public BattleDefine.REGION DebugInvalid { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugInvalid;
			}
			return BattleDefine.REGION.NON;
		}}
	public bool DebugGaugeMax { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugGaugeMax;
			}
			return false;
		} }
	public float DebugCameraVib { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugCameraVib;
			}
			return 1.0f;
		} }
	public float DebugCharaVib { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugCharaVib;
			}
			return 1.0f;
		} }
	public float DebugCharaAnimSpeed { get {
			if (SA.m_BattleDebugMenuCtrl != null) {
				return SA.m_BattleDebugMenuCtrl.DebugCharaAnimSpeed;
			}
			return 1.0f;
		} }
	#endregion

	/// <summary>
	/// アドベンチャー再生用待機
	/// </summary>
	WaitForSeconds m_WaitOneSeconds = new WaitForSeconds (1.0f);
	
	/// <summary>
	/// Runs the battle only if no mode has been set yet, so a controller already past NONE is not
	/// restarted. The battle start is logged when the log manager exists.
	/// </summary>
	void Start()
	{
		if (m_Mode == MODE.NONE)
		{
			Run();
		}

		if (SA.m_HadoopLogManager != null) {
			SA.m_HadoopLogManager.Add("BATTLE_START");
		}
	}

	/// <summary>
	/// Destroys everything the battle created and drops the controller references. Run calls it on
	/// a previous instance, and OnDestroy calls it on this one. The map is told to delete its
	/// content, but the m_Map reference itself is kept.
	/// </summary>
	void AllDestroyGameObjectAndCtrl()
	{
		m_BaseDebug.Log("AllDestroyGameObjectAndCtrl");

		//バトルで作成したゲームオブジェクト系の破棄
		m_Canvas = null;
		m_CanvasScaler = null;
		m_UIParent = null;
		m_UIDialogParent = null;
		m_UILoadingParent = null;
		if (m_BattleUI != null) {
			Destroy (m_BattleUI.gameObject);
			m_BattleUI = null;
		}
		if (m_BattleUILoading != null) {
			for (int i = 0; i < m_BattleUILoading.Count; ++i) {
				var b = m_BattleUILoading [i];
				if (b != null) {
					Destroy (b.gameObject);
				}
			}
			m_BattleUILoading = null;
		}
		if (m_GameOver != null) {
			Destroy (m_GameOver.gameObject);
			m_GameOver = null;
		}
		if (m_Map != null) {
			m_Map.Delete(false);
		}
		if (m_AllPlayers != null) {
			for (int i = 0; i < m_AllPlayers.Count; ++i) {
				var p = m_AllPlayers [i];
				if (p != null) {
					Destroy (p.gameObject);
				}
			}
			m_Player = null;
			m_AllPlayers = null;
		}
		if (m_Bullets != null) {
			for (int i = 0; i < m_Bullets.Count; ++i) {
				var b = m_Bullets [i];
				if (b != null) {
					Destroy (b.gameObject);
				}
			}
			m_Bullets = null;
		}
		if (m_PauseMenuCtrl != null) {
			Destroy (m_PauseMenuCtrl.gameObject);
			m_PauseMenuCtrl = null;
		}
		if (m_PauseRetire != null) {
			Destroy (m_PauseRetire.gameObject);
			m_PauseRetire = null;
		}
		if (m_TimeUp != null) {
			Destroy (m_TimeUp.gameObject);
			m_TimeUp = null;
		}
		if (m_GameClear != null) {
			Destroy (m_GameClear.gameObject);
			m_GameClear = null;
		}

		if (m_Camera != null) {
			// The camera's target camera is moved to the scene root before it is released, so the
			// loop below, which destroys every child of this object, does not take it along.
			m_Camera.TargetCamera.transform.SetParent(null, false);
			m_Camera.Release ();
			m_Camera = null;
		}

		// Children are copied into a list first and destroyed afterwards, so the loop runs over a
		// fixed snapshot of this object's children.
		List<GameObject> gos  = new List<GameObject> ();
		for (int i = 0, imax = transform.childCount; i < imax; i ++) gos.Add (transform.GetChild (i).gameObject);
		for (int i = 0; i < gos.Count; ++i) {
			var go = gos [i];
			Destroy (go);
		}
		gos = null;

		if (m_EffectManager != null) {
			m_EffectManager = null;
		}

		if (m_SoundManager != null) {
			m_SoundManager = null;
		}

		if (m_EnemyManager != null) {
			m_EnemyManager = null;
		}

		if (m_AdventureCtrl != null) {
			m_AdventureCtrl = null;
		}

		if (m_TutorialCtrl != null) {
			m_TutorialCtrl = null;
		}

		// The additive navigation scene is unloaded by name, and the name is cleared so HasNavMesh
		// turns false.
		if (HasNavMesh) {
			SceneManager.UnloadScene (m_AdditiveSceneName);
			m_AdditiveSceneName = string.Empty;
		}

		m_BaseDebug.Log("AllDestroyGameObjectAndCtrl End");
    }

    /// <summary>
    /// Saves the auto mode; in coop the getter yields NON, so NON is saved. Only when this is still
    /// the singleton does it restore the frame pacing that Run changed and clear Instance. It then
    /// removes this scene's back-key callbacks, tears everything down and unloads the battle UI
    /// prefabs. ModeChange(FINISH) also calls it directly.
    /// </summary>
    void OnDestroy()
    {
		m_BaseDebug.Log("SQ_BattleCtrl Destroy");

		// 自動周回モードの保存
		PlayerPrefsEx.SetInt("BattleAutoModeKey", (int)AutoMode);

		if (Instance == this)
		{
			// Restores vSync, the target frame rate from SVO, and a delta cap of 1/3 second in
			// place of the battle values set in Run.
			QualitySettings.vSyncCount = SVO.m_vSyncCount;
			Application.targetFrameRate = SVO.m_FPS;
			Time.maximumDeltaTime = 1.0f / 3.0f;

			Instance = null;
		}

		// 戦闘シーンのみ登録された戻るキーを消去する、
		// ロビー等にもどるときは、このシーンにはもどらないので、そのまま残ってしまい
		// 戻るキーを押したときにこのシーンで登録された機能が呼び出せれてしまう
		SA.m_AndroidBackKeyCtrl.CallbackCleanupByAdditiveSceneCount () ;

		// オブジェクト及びリソース開放
		AllDestroyGameObjectAndCtrl ();

		// バトルで使用したUIのunload
		ResourceUtil.UnLoadBattlePrefab("BattleUI");
		ResourceUtil.UnLoadBattlePrefab("BattleUILoading");

		m_PlayerPrefab = null;

		// Clears the campaign flag read by the pause menu, so it does not carry over into a later
		// battle.
		SVO.is_battle_actpoint_campaign = false;	// フラグの初期化 
    }

	/// <summary>
	/// 次ステージをロード
	/// </summary>
	void ModeChangeBattleLoop()
	{
		// Picks where to resume after a continue or a death that is not fatal. It returns to
		// battle while a map is active, goes to the next-map guide if more maps remain, and to the
		// stage-exit guide if more stages remain. Otherwise the mode is left unchanged.
		if (Map.CurrentMapParam != null) {
			ModeChange (MODE.BATTLE_LOOP);
		}
		else if (!m_Map.IsAllMapEnd) {
			ModeChange (MODE.NEXT_MAP_GUID_LOOP);
		}
		else if (m_StageNo < RarityMast.map_num) {
			ModeChange (MODE.STAGE_OUT_GUID_INIT);
		}
	}

    /// <summary>
    /// モード変更
    /// </summary>
    /// <param name="mode"></param>
    public void ModeChange(MODE mode)
    {
		// START only: records a breadcrumb with chapter, quest and, for each party slot and the
		// helper, the character id plus the first accessory id. The accessory reads "null" when
		// there is no slot, and a whole entry reads "null" when the character is absent. Every
		// other mode is logged by name.
		if (mode == MODE.START) {
			if (SVO.battle_quest != null && SVO.battle_party != null) {

				//指定したキャラだとわかるようにキャラIDとアクセサリーIDをパック
				string leader = string.Format ("leader:{0}+{1}", SVO.battle_party.leader_chara_id, 
					SVO.battle_party.leader_chara.slot.Count > 0 ?  SVO.battle_party.leader_chara.slot [0].accessory_id : "null");
				string sub1 = "null";
				if (SVO.battle_party.sub1_chara != null) {
					sub1 = string.Format ("sub1:{0}+{1}", SVO.battle_party.sub1_chara_id,
					SVO.battle_party.sub1_chara.slot.Count > 0 ? SVO.battle_party.sub1_chara.slot [0].accessory_id : "null");
				}
				string sub2 = "null";
				if (SVO.battle_party.sub2_chara != null) {
					sub2 = string.Format ("sub2:{0}+{1}", SVO.battle_party.sub2_chara_id,
					SVO.battle_party.sub2_chara.slot.Count > 0 ? SVO.battle_party.sub2_chara.slot [0].accessory_id : "null");
				}
				string friend = "null";
				if (SVO.battle_helper != null && SVO.battle_helper.m_HelperChara != null) {
					friend = string.Format ("friend:{0}+{1}", SVO.battle_helper.m_HelperChara.chara_id,
					SVO.battle_helper.m_HelperChara.slot.Count > 0 ? SVO.battle_helper.m_HelperChara.slot [0].accessory_id : "null");
				}
				var breadCrumbStr = string.Format("stage:{0}-{1}\n{2}\n{3}\n{4}\n{5}",
					SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id,
					leader, sub1, sub2, friend);
				m_BaseDebug.Log (breadCrumbStr);
				Crittercism.LeaveBreadcrumb (breadCrumbStr);

				var joystickNames = Input.GetJoystickNames ();
				if (joystickNames != null && joystickNames.Length > 0) {
					m_BaseDebug.Log (joystickNames [0]);
				}
			}
		} else {
			m_BaseDebug.Log (mode);
			Crittercism.LeaveBreadcrumb ("BattleMode:" + mode.ToString ());
		}
		// Every change resets m_ModeTime, so timers that read it, such as the 1.3 second
		// CONTINUE_LOOP delay, restart on each transition.
		m_Mode = mode;
        m_ModeTime = 0.0f;
		if (null != SA.m_SQManager) { 
			SA.m_SQManager.SetCurrentSQMode(mode.ToString());
		}
		// FINISH runs the whole teardown right here, before Update's FINISH case starts polling
		// the loading screen on later frames. Time.timeScale is put back to 1 for the next scene.
		if (mode == MODE.FINISH) {
			
			OnDestroy();

			if (null != SA.m_BattleDebugParam) {
				GameObject.Destroy (SA.m_BattleDebugParam.gameObject);
			}
			Time.timeScale = 1.0f;
		}
    }

	/// <summary>
	/// ポーズモード変更
	/// </summary>
	/// <param name="mode"></param>
	public void PauseModeChange(PAUSE_MODE mode)
	{
		// Only stores the mode. The pause switch at the end of Update acts on it.
		m_PauseMode = mode;
	}

	/// <summary>
    /// バトルメイン
    /// </summary>
    void Update()
    {
        // m_ModeTime advances every frame without the game time scale. Combo decay and m_GameTime
        // use the game-scaled delta and stop during events, so intros and solo game-over screens
        // neither break a combo nor add to the clear time.
        m_ModeTime += GameDeltTimeNoScale;

        // イベント中はコンボが切れない
		if (!IsEvent)
		{
			m_ComboTime -= GameDeltTime;
			// When the combo timer runs out, ResetCombo zeroes both the count and the time.
			if (m_ComboTime <= 0)
			{
				m_ComboTime = 0;
				ResetCombo();
			}

			m_GameTime += GameDeltTime;
		}

		// The background fade and the time scale layers advance without the game time scale, so
		// they keep progressing while SYSTEM_PAUSE holds the game scale at 0.
		m_BgFade.UpdateManual(GameDeltTimeNoScale);
		m_GameTimeScaleCtrl.Update(GameDeltTimeNoScale);

        switch (m_Mode)
        {
		case MODE.START:					// 最初ので最初のみ
			m_BaseDebug.Log ("開始");
			// The back-key stack is cleared only when the battle was not loaded additively. The
			// pause callback is pushed in either case.
			if (!SVO.m_IsSceneAdditive) {
				SA.m_AndroidBackKeyCtrl.ClearBackKeyCallback ();
			}
			SA.m_AndroidBackKeyCtrl.PushBackKeyCallback (OnAndroidBackKeyOrApplicationPause);
			// The stage counter starts at 1 with the reached maximum at 0, so stage 1 counts as
			// new on first entry.
			m_StageNo = 1;
			m_ReachStageNoMax = 0;
			m_BackStageByFall = false;

			GameConstPowerRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_POWER_RATE");
			GameConstAtkRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_ATK_RATE");
			GameConstPlayerDefRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_PLAYER_DEF_RATE");
			GameConstEnemyDefRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_ENEMY_DEF_RATE");
			// Stored as a reciprocal so callers multiply instead of divide. For example, a
			// PARAM_TECH_UNIT of 100 gives 0.01.
			GameConstCtrRate = 1.0f/game_const_mast_Proxy.Get_float ("PARAM_TECH_UNIT");
			GameConstDamageRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_DAMAGE_RATE");
			GameConstRevisionRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_REVISION_RATE");
			GameConstCriticalRoolNum = game_const_mast_Proxy.Get_int ("BATTLE_DAMAGE_CRITICAL_ROOL_NUM");
			GameConstCriticalDamageBaseRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_CRITICAL_DAMAGE_BASE_RATE");
			GameConstCriticalDamageStatusRate = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_CRITICAL_DAMAGE_STATUS_RATE");
			GameConstMinDamage = game_const_mast_Proxy.Get_int ("BATTLE_DAMAGE_MIN_DAMAGE");
			GameConstMaxDamage = game_const_mast_Proxy.Get_int ("BATTLE_DAMAGE_MAX_DAMAGE");
			GameMaxDamageOnceDeclineLine = game_const_mast_Proxy.Get_int ("DAMAGE_LIMITBREAK_DECLINELINE_c00500");
			GameMaxDamageOnceValue = game_const_mast_Proxy.Get_int ("DAMAGE_LIMITBREAK_MAXLINE_c00500");
			ExtinctionWhenDeadSize = game_const_mast_Proxy.Get_float("EXTINCTION_WHEN_DEAD_SIZE");
			GameConstMaxLimitStartDamage = game_const_mast_Proxy.Get_int ("BATTLE_DAMAGE_MAX_LIMIT_START_DAMAGE");
			GameConstRandDamageRateMin = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_RAND_RATE_MIN");
			GameConstRandDamageRateMax = game_const_mast_Proxy.Get_float ("BATTLE_DAMAGE_RAND_RATE_MAX");
			GameConstSuperArmerHitStop = game_const_mast_Proxy.Get_float ("BATTLE_SUPER_ARMER_HIT_STOP");
			GameConstPinchHpRate = game_const_mast_Proxy.Get_float ("BATTLE_PINCH_HP_RATE");
			GameConstPreInputTime = game_const_mast_Proxy.Get_float ("BATTLE_PRE_INPUT_TIME");
			GameConstJustInputTimeStart = game_const_mast_Proxy.Get_float("BATTLE_JUST_INPUT_TIME_START");
			GameConstJustInputTimeEnd = game_const_mast_Proxy.Get_float("BATTLE_JUST_INPUT_TIME_END");
			GameConstComboTime = game_const_mast_Proxy.Get_float("BATTLE_COMBO_TIME");
			GameConstPlayerAutoGorillaProba = game_const_mast_Proxy.Get_float ("BATTLE_PLAYER_AUTO_GORILLA_PROBA");
			GameConstPlayerAutoNoTargetHpRate = game_const_mast_Proxy.Get_float ("BATTLE_PLAYER_AUTO_NO_TARGET_HP_RATE");
			GameConstPlayerAutoMoveLimitTime = game_const_mast_Proxy.Get_float ("BATTLE_PLAYER_AUTO_MOVE_LIMIT_TIME");
			GameConstEnemyMaxNum = game_const_mast_Proxy.Get_int ("ENEMY_MAX_NUM");
			GameConstDamageNumberMaxNum = game_const_mast_Proxy.Get_int ("DAMAGE_NUMBER_MAX_NUM");
			GameConstArmoredMaxNum = game_const_mast_Proxy.Get_int ("ARMORED_MAX_NUM");
			GameConstNoEffectMaxNum = game_const_mast_Proxy.Get_int ("NO_EFFECT_MAX_NUM");
			GameConstSuperSkillAddGaugeAttackHit = game_const_mast_Proxy.Get_int ("SUPER_SKILL_ADD_GAUGE_ATTACK_HIT");
			GameConstSuperSkillAddGaugeKill = game_const_mast_Proxy.Get_int ("SUPER_SKILL_ADD_GAUGE_KILL");
			GameConstSuperSkillAddGaugeDamage = game_const_mast_Proxy.Get_int ("SUPER_SKILL_ADD_GAUGE_DAMAGE");
			GameConstMapEffectAreaMaxNum = game_const_mast_Proxy.Get_int ("MAP_EFFECT_AREA_MAX_NUM");
			GameConstGurenganCannonAreaMaxNum = game_const_mast_Proxy.Get_int ("GURENGAN_CANNON_AREA_MAX_NUM");
			GameConstHighAttack = game_const_mast_Proxy.Get_int ("BATTLE_HIGH_ATTACK");
			// The target-search cache is pre-sized to the enemy limit. CoroutineLoad clears it on
			// every stage load.
			BattleFindTargetsCache = new List<BattleCollisionUtil.FindTargetsResult>(GameConstEnemyMaxNum);

			// Time scale layers are initialised before LOAD_INIT, whose coroutine immediately sets
			// SYSTEM_PAUSE to 0.
			m_GameTimeScaleCtrl.Init();
			ModeChange(MODE.LOAD_INIT);
			break;

		case MODE.LOAD_INIT:		// キャラ読み込み状態のみ可能
			// LOAD_INIT is entered again after every stage exit or fall. The coroutine is started
			// once, LOAD_LOOP idles, and CoroutineLoad itself chooses ADV_INIT or WAVE_IN_INIT at
			// its end.
			StartCoroutine(CoroutineLoad());
			ModeChange(MODE.LOAD_LOOP);
			break;

		case MODE.LOAD_LOOP:
			break;
			
		case MODE.ADV_INIT:
			// Requires m_RequestAdvParam to have been filled beforehand, either by CoroutineLoad
			// or by CoroutineClearCommon.
			var scenarioName = AdventureConst.mfGetMainScenarioName(QuestMast, m_RequestAdvParam.ScenarioType);
			var bgm = m_RequestAdvParam.RestoreBgm;
			var isOverlay = m_RequestAdvParam.IsOverlay;
			m_AdventureCtrl.Play(scenarioName, bgm, isOverlay);
			ModeChange(MODE.ADV_WAIT);
			break;

		case MODE.ADV_WAIT:
			if (m_AdventureCtrl.IsStarted)
			{
				ModeChange(MODE.ADV_LOOP);
			}
			break;

		case MODE.ADV_LOOP:
			if (m_AdventureCtrl.IsFinished())
			{
				m_AdventureCtrl.Release();
				// The callback chooses the next mode (wave-in or finalize). The request is dropped
				// only after the callback has run.
				m_RequestAdvParam.OnFinishedCallback();
				m_RequestAdvParam = null;
			}
			break;

        case MODE.WAVE_IN_INIT:		// ウェーブイン状態のみ可能
			StartCoroutine(CoroutineWaveIn());
			ModeChange(MODE.WAVE_IN_LOOP);
            break;

		case MODE.WAVE_IN_LOOP:		// なし
			break;

		case MODE.WAVE_OUT_LOOP:		// なし
			break;

		case MODE.STAGE_FALL_OUT_INIT:
			StartCoroutine(CoroutineStageFallOut());
			ModeChange(MODE.STAGE_FALL_OUT_LOOP);
			break;

		case MODE.STAGE_FALL_OUT_LOOP:
			break;

        case MODE.BATTLE_LOOP:      // 戦闘状態のみ可能
			// Battle frame order: body collisions first, then the off-field update of background
			// players, then the time-limit display, then the off-screen enemy guides, and finally
			// the end-of-map checks.
			UpdateCharacterCollision ();

			//プレイヤー
			for (int i = 0; i < m_BackGroundPlayers.Count; ++i) {
				var player = m_BackGroundPlayers [i];
				player.UpdateBackGround ();
			}

			if (Instance.Map.CurrentMapParam != null) {
				if (Instance.Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE || Instance.Map.CurrentMapParam.m_FailedCondition == BattleDefine.FAILED_CONDITION.TIME_LIMIT) {
					// Countdown example: with timeLeft 2.4 and TimeCountAnimOffset 0.5, countNum
					// is 2.9, which truncates to SHOW_MODE 2. Values below 1 or at TimeCountNum
					// and above show nothing until time runs out. Then defense maps show TIME_UP
					// and other maps show TIME_UP_FAILED. Show is called again on every frame that
					// falls in these ranges.
					var timeLeft = Instance.Map.CurrentMapParam.LimitTime - Instance.Map.GameTime;
					var countNum = Mathf.Max (timeLeft + m_TimeUp.TimeCountAnimOffset, 0.0f);
					if (1 <= countNum && countNum < m_TimeUp.TimeCountNum) {
						m_TimeUp.Show ((BattleUITimeUp.SHOW_MODE)((int)countNum));
					} else if (timeLeft <= 0.0f) {
						if (Instance.Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE) {
							m_TimeUp.Show (BattleUITimeUp.SHOW_MODE.TIME_UP);
						} else {
							m_TimeUp.Show (BattleUITimeUp.SHOW_MODE.TIME_UP_FAILED);
						}
					}
				}
			}

			// The guide lists are rebuilt each frame from living enemies that IsOutScreen reports
			// as off screen, split by x against the camera. An enemy exactly at the camera's x
			// goes into neither list.
			m_LeftEnemyPosList.Clear();
			m_RightEnemyPosList.Clear();
			//敵
			for (int i = 0; i < Enemies.Count; ++i) {
				var enemy = Enemies [i];
				if(enemy.IsDead){
					continue;
				}
				if(!BattleCamera.IsOutScreen(enemy))
				{
					continue;
				}
				if(Instance.BattleCamera.transform.position.x < enemy.transform.position.x){
					m_RightEnemyPosList.Add(enemy.transform.position);
				}
				if(enemy.transform.position.x < Instance.BattleCamera.transform.position.x)
				{
					m_LeftEnemyPosList.Add(enemy.transform.position);
				}
			}
			m_BattleUI.SetEnemyGuide(m_RightEnemyPosList,m_LeftEnemyPosList);

			// If all waves are done, ClearMap runs. If the map is lost, CoroutineTimeUp switches
			// to PLAYER_DEAD_END before its first yield, so it is not started again next frame.
			// Otherwise the first falling PLAYER-type field player sends the stage back one;
			// BackStage replaces the wait mode set just before with STAGE_FALL_OUT_INIT.
			if (Map.IsAllWaveEnd)
			{
				ClearMap(null);
				break;
			}
			else if (Map.IsLose) {
				StartCoroutine (CoroutineTimeUp ());
				break;
			}
			else {
				for (int i = 0; i < FieldPlayers.Count; ++i) {
					var player = FieldPlayers [i];
					if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER
						&& player.IsFall) {
						ModeChange (MODE.STAGE_OUT_GUID_LOOP_COOP_WAIT);
						BackStage ();
						break;
					}
				}
			}
			break;

		case MODE.NEXT_MAP_GUID_LOOP:		// ガイド
			// Only a solo game or the coop master checks guide progress; other clients leave this
			// mode through the network. Paused frames skip the check.
			if (SVO.battle_coop_party != null && SVO.battle_coop_party.IsMasterClient == false) {
				break;
			}
			if (IsPause) {
				break;
			}
			UpdateCharacterCollision ();

			//プレイヤー
			for (int i = 0; i < m_BackGroundPlayers.Count; ++i) {
				var player = m_BackGroundPlayers [i];
				player.UpdateBackGround ();
			}

			// When the next map is reached, the mode parks in NEXT_MAP_GUID_LOOP_COOP_WAIT and a
			// start-map message is sent. The public StartNextMap later moves on to BATTLE_LOOP.
			if (m_Map.CheckNextMap ()) {
				ModeChange (MODE.NEXT_MAP_GUID_LOOP_COOP_WAIT);
				SA.m_PhotonNetworkCtrl.SendStartMap (0);
			} else {
				break;
			}
			break;

		case MODE.NEXT_MAP_GUID_LOOP_COOP_WAIT:
			break;

		case MODE.STAGE_OUT_GUID_INIT:		// ガイド
			StartCoroutine (CoroutineWaveOutGuid ());
			ModeChange (MODE.STAGE_OUT_GUID_WAIT);
			break;

		case MODE.STAGE_OUT_GUID_WAIT:
			// Collisions still run during the one-second guide shown by CoroutineWaveOutGuid.
			UpdateCharacterCollision ();
			break;

		case MODE.STAGE_OUT_GUID_LOOP:
			if (SVO.battle_coop_party != null && SVO.battle_coop_party.IsMasterClient == false)
			{
				break;
			}

			if (IsPause)
			{
				break;
			}

			UpdateCharacterCollision ();

			//プレイヤー
			for (int i = 0; i < m_BackGroundPlayers.Count; ++i) {
				var player = m_BackGroundPlayers [i];
				player.UpdateBackGround ();
			}

			//次のMapへ
			if (m_Map.IsAllMapEnd && !IsSwitching) {
				for (int i = 0; i < FieldPlayers.Count; ++i) {
					var player = FieldPlayers [i];

					if (player.IsNpc) {
						continue;
					}

					bool isReachRight = player.IsCommon && !Map.BattleStageParam.m_ReverseScroll
						&& m_Map.MoveArea.xMax - 1.5f <= player.transform.position.x;
					bool isReachLeft = Map.BattleStageParam.m_ReverseScroll
						&& m_Map.MoveArea.xMin + 1.5f >= player.transform.position.x;
					if (!isReachRight && !isReachLeft) {
						continue;
					}
					ModeChange (MODE.STAGE_OUT_GUID_LOOP_COOP_WAIT);
					SA.m_PhotonNetworkCtrl.SendClearStage(0);
					break;
				}
			}
			break;

		case MODE.STAGE_OUT_GUID_LOOP_COOP_WAIT:
			break;

		case MODE.RETIRE_INIT:              // リタイヤ
			// Marks the retire, so GAME_OVER_LOAD_WAIT goes straight to the failure path instead
			// of offering a continue.
			m_Retired = true;
			ModeChange (MODE.GAME_OVER_INIT);
			break;

        case MODE.RETIRE_LOOP:
			break;

		case MODE.CLEAR:           // 最後の敵死亡
			//シェーダーリセットの前にヒット処理をさせて透明化解除を行っておきたいため
			UpdateCharacterCollision ();
			break;
            
		case MODE.GAME_OVER_INIT:          //プレイヤー死亡直後
			// Waits for any common dialog to close and silences the go-guide sound. It then
			// requests the game-over UI only if none exists, wiring its buttons once; that
			// instance is kept until CONTINUE_CLOSE_WAIT destroys it.
			if(!SA.m_CommonDialogCtrl.IsClose())
			{
				break;
			}

			SoundManager.StopSE("se048");

			if (m_GameOver == null) {
				ResourceUtil.LoadBattlePrefab ("BattleUIGameOVer", (iName, aObj) => {
					m_GameOver = Instantiate (aObj).GetComponent<BattleUIGameOver> ();
					m_GameOver.m_GameOverReturnButton.SetOnPointerClickCallback(OnGameOverReturn);
					m_GameOver.m_GameOverContinueSilver.SetOnPointerClickCallback (OnGameOverContinueSilver);
					m_GameOver.m_GameOverContinueGold.SetOnPointerClickCallback (OnGameOverContinueGold);
					m_GameOver.m_GameOverFailedClose.SetOnPointerClickCallback (OnGameOverFailedClose);
					m_GameOver.m_GameOverFailedCloseScreen.SetOnPointerClickCallback (OnGameOverFailedClose);

					m_GameOver.transform.SetParent (UIParent, false);
				});
			}
			ModeChange (MODE.GAME_OVER_LOAD_WAIT);
			break;

		case MODE.GAME_OVER_LOAD_WAIT:
			// Waits for the asynchronous instantiate.
			if (m_GameOver == null) {
				break;
			}

			bool isUnlimitedContinue = SVO.battle_quest.UnlimitedContinue;
			// Remaining continues equal the limit minus those used; for example, 3 - 3 = 0 leads
			// to failure unless continues are unlimited. A retire always leads to failure.
			int continueLimitNumber = SVO.battle_quest.ContinueLimitNum - SVO.m_QuestRegisterBattleVO.m_QuestContinue;
			
			if (m_Retired || (!isUnlimitedContinue && continueLimitNumber == 0))
			{
				ModeChange (MODE.GAME_OVER_FAILED_INIT);
				break;
			}
			else
			{
				m_GameOver.ShowGameOver (BattleUIGameOver.SHOW_MODE.OPEN);
				ModeChange (MODE.GAME_OVER_LOOP);

				// The defeat voice plays only on the first opening of the continue screen after a
				// defeat. IsContinueOpened is cleared again once a continue goes through.
				if (IsContinueOpened == false)
				{
					// 敗北後コンテニューダイアログが開いたときのみ、負けボイスを流す
					var voiceKey = Player.m_BattleVoice.GetRandomVoice("NeedContinue");
					if(!string.IsNullOrEmpty(voiceKey)){
						Instance.SoundManager.PlayVoice2D (voiceKey, 1.0f, 1.0f);
					}
					IsContinueOpened = true;
				}
			}
			break;

		case MODE.GAME_OVER_LOOP:
		case MODE.GAME_OVER_FAILED_LOOP:
			// While the game-over screen is up, the last waves can still end. In that case the map
			// is cleared, and on the final stage the game-over UI closes and the clear sequence
			// runs with no last enemy to focus on.
			if (Map.IsAllWaveEnd)
			{
				if (Map.CurrentMapParam != null) {
					m_Map.ClearMap();
					m_BaseDebug.Log("MAP END:" + m_StageNo);
				}

				if (m_Map.IsAllMapEnd && m_StageNo >= RarityMast.map_num)
				{
					m_GameOver.ShowGameOver (BattleUIGameOver.SHOW_MODE.CLOSE);
					ModeChange (MODE.CLEAR);
					StartCoroutine (CoroutineLastEnemyDestroy (null));
				}
			}
			break;

		case MODE.GAME_OVER_CLOSE_TO_SHOP_DIALOG:
		case MODE.GAME_OVER_CLOSE_TO_CONTINUE_GOLD_CONFIRM_DIALOG:
		case MODE.GAME_OVER_CLOSE_TO_CONTINUE_SILVER_CONFIRM_DIALOG:
		case MODE.GAME_OVER_CLOSE_TO_ESCAPE_CONFIRM_DIALOG:
			// Each of these four transition modes waits for the game-over UI's close animation,
			// then switches to the matching dialog mode.
			if( m_GameOver.IsCloseEnd ) {
				switch(m_Mode) {
				case MODE.GAME_OVER_CLOSE_TO_SHOP_DIALOG:
					ModeChange (MODE.SHOP_DIALOG_INIT);
					break;
				case MODE.GAME_OVER_CLOSE_TO_CONTINUE_GOLD_CONFIRM_DIALOG:
					ModeChange (MODE.CONTINUE_GOLD_CONFIRM_DIALOG);
					break;
				case MODE.GAME_OVER_CLOSE_TO_CONTINUE_SILVER_CONFIRM_DIALOG:
					ModeChange (MODE.CONTINUE_SILVER_CONFIRM_DIALOG);
					break;
				case MODE.GAME_OVER_CLOSE_TO_ESCAPE_CONFIRM_DIALOG:
					ModeChange (MODE.ESCAPE_CONFIRM_DIALOG);
					break;
				default:
					break;
				}
			}
			break;

		case MODE.GAME_OVER_FAILED_INIT:        // 失敗した
			// Starts the failure presentation. CoroutineMissionFailed moves on to
			// GAME_OVER_FAILED_INPUT_WAIT by itself.
			StartCoroutine(CoroutineMissionFailed());
			ModeChange(MODE.GAME_OVER_FAILED_LOOP);
			break;

		case MODE.GAME_OVER_FAILED_END_INIT:
			StartCoroutine(CoroutineMissionFailedEnd());
			ModeChange(MODE.GAME_OVER_FAILED_END_LOOP);
			break;

		case MODE.GAME_OVER_FAILED_END_LOOP:
			break;


        case MODE.CONTINUE_INIT:			// 課金でコンティニュー
			// Reached only after the continue API succeeds. The game-over UI is closed first, and
			// the reset waits for the close to finish.
			m_GameOver.ShowGameOver(BattleUIGameOver.SHOW_MODE.CLOSE);
			ModeChange(MODE.CONTINUE_CLOSE_WAIT);
			break;

		case MODE.CONTINUE_CLOSE_WAIT:
			if (!m_GameOver.IsCloseEnd) {
				break;
			}
			#region resetStatus
			// Continue reset: the game-over UI is destroyed and the continue count raised, which
			// SetResult and the continue limit both read. Players and NPCs get full charge,
			// including every non-null skill, and UI input is restored. The face and switch
			// buttons are re-pointed at the current players.
			Destroy(m_GameOver.gameObject);
			m_GameOver = null;
			IsContinueOpened = false;
			SVO.m_QuestRegisterBattleVO.m_QuestContinue++;
			for (int i = 0; i < m_AllPlayers.Count; ++i) {
				var player = m_AllPlayers [i];
				if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER || player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.NPC) {
					player.ChargeMax ();
					for (int j = 0; j < player.Skills.Length; ++j) {
						var skill = player.Skills [j];
						if (skill == null) {
							continue;
						}
						skill.ChargeMax ();
					}
				}
			}

			m_BattleUI.UICanvasGroup.blocksRaycasts = true; 

			m_BattleUI.CharacterFace.Reset (m_Player);
			for (int i = 0; i < m_BackGroundPlayers.Count; ++i) {
				if (m_BackGroundPlayers [i] != null) {
					m_BattleUI.CharacterSwitchButtons [i].Reset (m_BackGroundPlayers [i]);
				}
			}

			if (m_BattleUI.CurrentGuidGoType == BattleUI.GuidGoType.Open) {
				// se048 was stopped in GAME_OVER_INIT, so it is restarted here only if the go
				// guide is still open.
				SoundManager.PlaySe2D("se048", 1.0f, 1.0f);
			}
			// Releases the SYSTEM_PAUSE layer, which CoroutineTimeUp may have set to 0.
			Instance.GameTimeScaleCtrl.Set (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 1.0f, -1.0f);

			if (m_TimeUp != null) {
				m_TimeUp.Reset (OnCompleteTimeUpAnim);
			}

			Map.ResetContinue ();

			// Only the controlled player enters CONTINUE mode. NPCs are released after the delay
			// below.
			for (int i = 0; i < m_FieldPlayers.Count; ++i) {
				var player = m_FieldPlayers [i];
				if (player == m_Player) {
					player.ModeChange (BattleDefine.CHARA_MODE.CONTINUE);
				}
			}
			ModeChange (MODE.CONTINUE_LOOP);
			#endregion

			break;

		case MODE.CONTINUE_LOOP:
			// 1.3 seconds after the continue, with m_ModeTime reset by ModeChange, defense maps
			// revive their protected gimmicks and recharge any blocks. NPC field players then
			// return to WAIT, and ModeChangeBattleLoop chooses where to resume.
			if (m_ModeTime > 1.3f ) {

				if (Map.CurrentMapParam != null && Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE) {
					for (int i = 0; i < Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks.Count; ++i) {
						var gimmick = Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks [i];
						var block = gimmick as BattleGimmickBlock;
						if (block != null) {
							block.ChargeMax ();
						}
						Map.ReliveGimmick (gimmick);
					}
				}
				for (int i = 0; i < m_FieldPlayers.Count; ++i) {
					var player = m_FieldPlayers [i];
					if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.NPC) {
						player.ModeChange (BattleDefine.CHARA_MODE.WAIT);
					}
				}
				ModeChangeBattleLoop ();
			}
			break;

		case MODE.GOLD_SHOP_LIST_API_INIT:
			// Every defeat enters here, from CoroutinePlayerDead or CoroutineTimeUp. The gold shop
			// list is fetched before the game-over UI so continue costs are current. A status code
			// of 1 goes to HandleError, which restarts from the INIT mode after its dialog. On
			// success, the flow waits for the loading indicator to close, then goes to
			// GAME_OVER_INIT.
			if(!SA.m_CommonDialogCtrl.IsClose()) {
				break;
			}
			m_BaseDebug.Log("GOLD_SHOP_LIST_API_INIT");
			m_BaseProxy = GoldShopProxy.List();
			SA.m_APILoadingCtrl.OpenRq();
			ModeChange (MODE.GOLD_SHOP_LIST_API_LOOP);
			break;
		case MODE.GOLD_SHOP_LIST_API_LOOP:
			if( !m_BaseProxy.m_callback_task_finish) {
				break;
			}	
			SA.m_APILoadingCtrl.CloseRq();
			if( m_BaseProxy.GetStatusCode() == 1 ) {
				HandleError(m_BaseProxy.GetErrorCode(), MODE.GOLD_SHOP_LIST_API_INIT);
				break;
			}
			m_BaseProxy = null;
			ModeChange (MODE.GOLD_SHOP_LIST_API_CLOSE_LOOP);
			break;
		case MODE.GOLD_SHOP_LIST_API_CLOSE_LOOP:
			if( !SA.m_APILoadingCtrl.IsClose()) {
				break;
			}
			ModeChange (MODE.GAME_OVER_INIT);
			break;

		case MODE.CONTINUE_GAME_API_GOLD_INIT:
		case MODE.CONTINUE_GAME_API_SILVER_INIT:
			if(!SA.m_CommonDialogCtrl.IsClose()) {
				break;
			}
			m_BaseDebug.Log("CONTINUE_GAME_API");
			// Gold or silver is read from the current mode before ModeChange overwrites it. The
			// LOOP case below maps back to the matching INIT mode the same way for retries.
			m_BaseProxy = GoldShopProxy.ContinueGame(MODE.CONTINUE_GAME_API_GOLD_INIT == m_Mode);
			SA.m_APILoadingCtrl.OpenRq();
			ModeChange ( MODE.CONTINUE_GAME_API_GOLD_INIT == m_Mode ? MODE.CONTINUE_GAME_API_GOLD_LOOP:MODE.CONTINUE_GAME_API_SILVER_LOOP);
			break;
		case MODE.CONTINUE_GAME_API_GOLD_LOOP:
		case MODE.CONTINUE_GAME_API_SILVER_LOOP:
			if( !m_BaseProxy.m_callback_task_finish) {
				break;
			}	
			SA.m_APILoadingCtrl.CloseRq();
			if( m_BaseProxy.GetStatusCode() == 1 ) {
				HandleError(m_BaseProxy.GetErrorCode(), MODE.CONTINUE_GAME_API_GOLD_LOOP == m_Mode ? MODE.CONTINUE_GAME_API_GOLD_INIT : MODE.CONTINUE_GAME_API_SILVER_INIT);
				break;
			}
			m_BaseProxy = null;
			ModeChange (MODE.CONTINUE_INIT);
			break;

		case MODE.SHOP_DIALOG_INIT:
			// Shown when gold is short. No returns to the game-over screen, and Yes opens the
			// purchase list.
			SA.m_CommonDialogCtrl.OpenRq(
				1,
				text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_GOLD_HEAD"),
				text_mast_Proxy.Get_string("BATTLE_TEXT_SHORT_GOLD_TITLE") + text_mast_Proxy.Get_string("BATTLE_TEXT_SHORT_GOLD_DESC"),
				true,
				text_mast_Proxy.Get_string("TEXT_NO"),		// left text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CANCEL);
					ModeChange ( MODE.GAME_OVER_INIT );
				},
				false,
				" ",		// left text 2
				()=>{},
				true,
				text_mast_Proxy.Get_string("TEXT_YES"),		// right text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.SUB_MENU);
					ModeChange ( MODE.SHOP_IAP_DIALOG_INIT );		
				},false);
			SA.m_CommonDialogCtrl.SetLeftButtonImage(CommonDialogCtrl.DialogButtonImageType.TWO_BUTTON);
			ModeChange (MODE.SHOP_DIALOG_LOOP);
			break;
		case MODE.SHOP_DIALOG_LOOP:
			break;

		case MODE.SHOP_IAP_DIALOG_INIT:
			// OpenIapList loads the shop scene additively, and the shop's close callback returns
			// to GAME_OVER_INIT.
			OpenIapList ();
			ModeChange (MODE.SHOP_IAP_DIALOG_LOOP);
			break;

		case MODE.SHOP_IAP_DIALOG_LOOP:
			break;

		case MODE.CONTINUE_GOLD_CONFIRM_DIALOG:
			// Gold continue confirmation with the cost filled into the text. Yes starts the
			// continue API and No returns to the game-over screen. Only this dialog also shows the
			// commercial-law button.
			SA.m_CommonDialogCtrl.OpenRq(
				1,
				text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_GOLD_HEAD"),
				string.Format(text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_GOLD_CONFIRM"), SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.CONTINUE_GAME)) + "\n" + text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_CONFIRM"),
				true,
				text_mast_Proxy.Get_string("TEXT_NO"),		// left text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CANCEL);
					ModeChange ( MODE.GAME_OVER_INIT );
				},
				false,
				" ",		// left text 2
				()=>{},
				true,
				text_mast_Proxy.Get_string("TEXT_YES"),		// right text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.DECIDE);
					ModeChange ( MODE.CONTINUE_GAME_API_GOLD_INIT );
				},false);
			SA.m_CommonDialogCtrl.SetLeftButtonImage(CommonDialogCtrl.DialogButtonImageType.TWO_BUTTON);
			SA.m_CommonDialogCtrl.EnableMessageRichText(true);
			SA.m_CommonDialogCtrl.SetActiveCommercialLawButton(true);
			ModeChange (MODE.CONTINUE_CONFIRM_WAIT);
			break;

		case MODE.CONTINUE_SILVER_CONFIRM_DIALOG:
			// Silver variant of the confirmation, priced with GetCostSilver.
			SA.m_CommonDialogCtrl.OpenRq(
				1,
				text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_SILVER_HEAD"),
				string.Format(text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_SILVER_CONFIRM"), SVO.gold_shop.GetCostSilver(GoldShopListVO.CATEGORY.CONTINUE_GAME)) + "\n" + text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_CONFIRM"),
				true,
				text_mast_Proxy.Get_string("TEXT_NO"),		// left text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CANCEL);
					ModeChange ( MODE.GAME_OVER_INIT );
				},
				false,
				" ",		// left text 2
				()=>{},
				true,
				text_mast_Proxy.Get_string("TEXT_YES"),		// right text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.DECIDE);
					ModeChange ( MODE.CONTINUE_GAME_API_SILVER_INIT );
				},false);
			SA.m_CommonDialogCtrl.SetLeftButtonImage(CommonDialogCtrl.DialogButtonImageType.TWO_BUTTON);
			SA.m_CommonDialogCtrl.EnableMessageRichText(true);
			ModeChange (MODE.CONTINUE_CONFIRM_WAIT);
			break;

		case MODE.ESCAPE_CONFIRM_DIALOG:
			// Three choices: No returns to the game-over screen, Yes gives up into the failure
			// sequence, and the centre button restarts the battle through RETRY_INIT.
			SA.m_CommonDialogCtrl.OpenRq(
				1,
				text_mast_Proxy.Get_string("BATTLE_TEXT_ESCAPE_HEAD"),
				text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_ESCAPE_CONFIRM") + "\n" + text_mast_Proxy.Get_string("BATTLE_TEXT_CONTINUE_CONFIRM"),
				true,
				text_mast_Proxy.Get_string("TEXT_NO"),		// left text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CANCEL);
					ModeChange ( MODE.GAME_OVER_INIT );
				},
				true,
				text_mast_Proxy.Get_string("TEXT_YES"),		// right text
				()=>{
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.SUB_MENU);
					ModeChange ( MODE.GAME_OVER_FAILED_INIT );
				},
				true,
				text_mast_Proxy.Get_string("TEXT_BATTLE_RETRY"),   // center text
				() => {									// retry
					SA.m_CommonDialogCtrl.CloseRq();
					ModeChange ( MODE.RETRY_INIT );
				});
			SA.m_CommonDialogCtrl.SetLeftButtonImage(CommonDialogCtrl.DialogButtonImageType.TWO_BUTTON);
			ModeChange (MODE.CONTINUE_CONFIRM_WAIT);
			break;

		// Idles until one of the dialog callbacks above changes the mode.
		case MODE.CONTINUE_CONFIRM_WAIT:
			break;

		case MODE.FINALIZE:
			// Players are pre-finalised and mini characters returned before the sound manager is
			// told to finalise. FINALIZE_WAIT then polls it.
			ResetMiniCharaAndCache ();
			m_SoundManager.FinalizeBattle ();
			ModeChange (MODE.FINALIZE_WAIT);
			break;

		case MODE.FINALIZE_WAIT:
			if (m_SoundManager.IsFinalized == false) {
				break;
			}

#region MOD
			// チュートリアル終わってたらいつも通りイベント画面へ
			if( SVO.user_data.IsFinishedTutorial (TutorialManager.CATEGORY.BATTLE)) {
				SA.m_CommonCanvasCtrl.SetFade2DOut();
				SA.m_ChangeViewLoadingCtrl.OpenRq();
			}else {
				uint tipsId = 1;
				if( SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress == 7 ) {
					tipsId = 2;
				}else if( SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress == 8 ) {
					tipsId = 3;
				}else if( SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress == 9 ) {
					tipsId = 4;
				}
				if( SA.m_TipLoadingCtrl != null ) {
					SA.m_TipLoadingCtrl.SetTipsIdForTutorial( tipsId ); // チュートリアル用のtipsを設定
				}

				if( SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress == 10 ||
					AdventureConst.mfGetMainScenarioName(SVO.battle_quest.m_battle_quest_mast_VO,AdventureConst.enBattleScenario.After) != null ) {
					// チュートリアル10のあと、または戦闘後ADVがある場合は通常遷移
					SA.m_CommonCanvasCtrl.SetFade2DOut();
					SA.m_ChangeViewLoadingCtrl.OpenRq();
				}else if( SA.m_TipLoadingCtrl != null ) {
					SA.m_TipLoadingCtrl.OpenRqExceptSetTips();
				}
			}
#endregion

			ModeChange (MODE.FINISH);
			break;

		case MODE.FINISH:
			// Waits for whichever loading screen FINALIZE_WAIT opened to report open, using the
			// same three-way condition, then loads the quest result scene.
			if( SVO.user_data.IsFinishedTutorial (TutorialManager.CATEGORY.BATTLE)) {
				if( !SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
			}else if( SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress == 10 ||
				AdventureConst.mfGetMainScenarioName(SVO.battle_quest.m_battle_quest_mast_VO,AdventureConst.enBattleScenario.After) != null ) {
				if( SA.m_ChangeViewLoadingCtrl != null && !SA.m_ChangeViewLoadingCtrl.IsOpen()) {
					break;
				}
			}else {
				if( SA.m_TipLoadingCtrl != null && !SA.m_TipLoadingCtrl.IsOpen()) {
					break;
				}
				SA.m_SoundManagerCtrl.PlayBGM( OutGameConst.TUTORIAL_LOADING_BGM_NAME, 1.0f,false);		
			}


			SA.m_SQManager.LoadAsync(SQManager.SQ.QUEST_RESULT);
			ModeChange (MODE.FINISH_END);
			break;

		case MODE.RETRY_INIT:					// リトライボタンによる戦闘終了
			// Retry: the flag makes the next CoroutineLoad skip the first-map adventure scene.
			// Music is stopped, the forced pause layer is reset to 1 with every other layer
			// cleared, and the scene manager reloads the battle.
			SVO.m_BattleRetriedFlg = true;
			SA.m_SoundManagerCtrl.StopAllBGM ();
			ResetMiniCharaAndCache ();
			GameTimeScaleCtrl.SetAndAllClear (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE_FORCE, 1.0f, -1.0f);
			SA.m_SQManager.ReLoadForBattleRetry ();
			ModeChange (MODE.RETRY_WAIT);
			break;
		case MODE.RETRY_WAIT:
			break;
		default:   
			break;
		}

		// Pause switch, run after the mode switch on every frame.
		switch (m_PauseMode)
		{
		case PAUSE_MODE.PAUSE_CLOSE_LOOP:
			// Tutorial battles use the common dialog as their pause screen; other battles use the
			// pause menu. The state holds on frames where IsClose() reports true.
			if (SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress > 0 ) { 
				if (SA.m_CommonDialogCtrl.IsClose()) {
					break;
				}
			} else {
				if (m_PauseMenuCtrl.IsClose ()) {
					break;
				}
			}
			// Outside coop this releases the SYSTEM_PAUSE_FORCE layer that WaitForPauseLoading set
			// to 0; coop never froze it.
			if (!IsCoop) {
				Instance.GameTimeScaleCtrl.Set (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE_FORCE, 1.0f, -1.0f);
			}
			PauseModeChange (PAUSE_MODE.NONE);
			BattleUI.Instance.UICanvasGroup.blocksRaycasts = true;
			break;

		case PAUSE_MODE.PAUSE_CLOSE_LOOP_TO_RETIRE:
			if (m_PauseMenuCtrl.IsClose()) {
				break;
			}
			PauseModeChange(PAUSE_MODE.RETIRE_INIT);
			break;

		case PAUSE_MODE.RETIRE_INIT:
			// The retire panel prefab is loaded once and kept inactive until RETIRE_LOAD embeds it
			// in the dialog.
			if (m_PauseRetire == null) {
				ResourceUtil.LoadBattlePrefab ("BattleUIRetire", (iName, aObj) => {
					m_PauseRetire = Instantiate (aObj).GetComponent<BattleUIRetire>();
					m_PauseRetire.gameObject.SetActive(false);
				});
			}
			PauseModeChange(PAUSE_MODE.RETIRE_LOAD);
			break;

		case PAUSE_MODE.RETIRE_LOAD:
			if (m_PauseRetire == null) {
				break;
			}

			// The loaded retire panel is passed as the dialog's extra content and opened with
			// unscaled animation, so the dialog animates while the game is frozen. No returns to
			// the pause menu and Yes confirms the retire.
			SA.m_CommonDialogCtrl.OpenRq (
				1,text_mast_Proxy.Get_string ("BATTLE_TEXT_PAUSE_RETIRE_TITLE"),null,
				true,
				text_mast_Proxy.Get_string("TEXT_NO"),
				() => {
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CANCEL);
					PauseModeChange(PAUSE_MODE.RETIRE_CLOSE_LOOP_TO_PAUSE);
				},
				false,
				" ",
				() => {},
				true,
				text_mast_Proxy.Get_string("TEXT_YES"),
				() => {
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.SUB_MENU);
					PauseModeChange(PAUSE_MODE.RETIRE_CLOSE_LOOP);
				},
				false,
				false,
				UnityEngine.AnimatorUpdateMode.UnscaledTime,
				m_PauseRetire.gameObject
				);
			SA.m_CommonDialogCtrl.SetLeftButtonImage(CommonDialogCtrl.DialogButtonImageType.TWO_BUTTON);
			PauseModeChange (PAUSE_MODE.RETIRE_LOOP);
			m_PauseRetire.gameObject.SetActive(true);
			m_PauseRetire.Init ();
			break;

		case PAUSE_MODE.RETIRE_LOOP:
			break;

		case PAUSE_MODE.RETIRE_CLOSE_LOOP:
			if (!SA.m_CommonDialogCtrl.IsClose ()) {
				break;
			}

			// The retire panel is hidden and moved back under the battle UI. The result is
			// recorded as abort, and RETIRE_INIT then leads through GAME_OVER_INIT to the failure
			// path because m_Retired is set.
			m_PauseRetire.gameObject.SetActive(false);
			m_PauseRetire.transform.SetParent(m_BattleUI.transform, false);
			SetResult ("abort");
			ModeChange (MODE.RETIRE_INIT);
			PauseModeChange (PAUSE_MODE.NONE);
			break;

		case PAUSE_MODE.RETIRE_CLOSE_LOOP_TO_PAUSE:
			if (!SA.m_CommonDialogCtrl.IsClose ()) {
				break;
			}

			// When the pause menu already exists, WaitForPauseLoading reaches PAUSE_LOOP without
			// yielding, so OnPauseMenu reopens it within this frame.
			m_PauseRetire.gameObject.SetActive(false);
			m_PauseRetire.transform.SetParent(m_BattleUI.transform, false);
			OnPauseMenu();
			break;
		}
	}

    //バトルカメラの更新処理
	void LateUpdate()
	{
		// Runs after every Update. The camera moves first, then positions that must see the new
		// camera are applied, then the UI follows the camera.
		if (BattleCamera == null) {
			return;
		}

		BattleCamera.UpdateManual ();

		// カメラより後で実行する必要があるもの
		UpdateCharacterAfterPos ();

		if (m_BattleUI != null) {
			m_BattleUI.LateUpdateAfterCamera();
		}
	}
	/// <summary>
	/// 戦闘中のみ
	/// null消す
	/// 当たり判定の処理をまとめる
	/// </summary>
	void UpdateCharacterCollision()
	{

		// Destroyed players and enemies are removed in place, with i stepped back so no entry is
		// skipped. Each frame, players are tested against every enemy and gimmick; each pair of
		// enemies is tested once (j starts at i + 1); players are never tested against each other.
		// Every collider is bracketed by StartCollision and EndCollision, and colliders with
		// CharaCollisionEnableSelf off start no tests of their own.
		for (int i = 0; i < FieldPlayers.Count; ++i)
		{
			var player = FieldPlayers[i];

			if(player == null)
			{
				FieldPlayers.RemoveAt(i);
				--i;
				continue;
			}

			player.BodyCollider.StartCollision();
		}

		for (int i = 0; i < Map.Enemies.Count; ++i)
		{
			var enemy = Map.Enemies[i];

			if(enemy == null)
			{
				Map.Enemies.RemoveAt(i);
				--i;
				continue;
			}

			enemy.BodyCollider.StartCollision();
		}

		for (int i = 0; i < FieldPlayers.Count; ++i)
		{
			if(FieldPlayers[i].BodyCollider.CharaCollisionEnableSelf == false)
			{
				continue;
			}

			for (int j = 0; j < Map.Enemies.Count; ++j)
			{
				FieldPlayers[i].BodyCollider.SetCollision(Map.Enemies[j]);
			}

			for(int j=0; j<Map.Gimmicks.Count; ++j)
			{
				FieldPlayers[i].BodyCollider.SetCollision(Map.Gimmicks[j]);
			}
		}

		for (int i = 0; i < Map.Enemies.Count; ++i)
		{
			if(Map.Enemies[i].BodyCollider.CharaCollisionEnableSelf == false)
			{
				continue;
			}
			for (int j = i + 1; j < Map.Enemies.Count; ++j)
			{
				Map.Enemies[i].BodyCollider.SetCollision(Map.Enemies[j]);
			}

			for(int j=0; j<Map.Gimmicks.Count; ++j)
			{
				Map.Enemies[i].BodyCollider.SetCollision(Map.Gimmicks[j]);
			}
		}

		for (int i = 0; i < FieldPlayers.Count; ++i)
		{
			var player = FieldPlayers[i];
			player.BodyCollider.EndCollision();
		}

		for (int i = 0; i < Map.Enemies.Count; ++i)
		{
			var enemy = Map.Enemies[i];
			enemy.BodyCollider.EndCollision();
		}
	}

	/// <summary>
	/// 一部のキャラの動作位置を一番最後に設定
	/// </summary>
	void UpdateCharacterAfterPos()
	{
		// Skipped before loading completes and after FINISH. This relies on the MODE order: NONE
		// through LOAD_LOOP are 0 to 5.
		if (m_Mode <= MODE.LOAD_LOOP || m_Mode == MODE.FINISH) {
			return;
		}

		//キャラクター
		for (int i = 0; i < FieldPlayers.Count; ++i)
		{
			var player = FieldPlayers[i];
			player.UpdateAfterPos();
		}

		for (int i = 0; i < Map.Enemies.Count; ++i)
		{
			var enemy = Map.Enemies[i];
			enemy.UpdateAfterPos();
		}

		for (int i = 0; i < Map.Gimmicks.Count; ++i)
		{
			var gimmick = Map.Gimmicks[i];
			gimmick.UpdateAfterPos();
		}

		// Background players are updated only while their GameObject is active.
		for (int i = 0; i < m_BackGroundPlayers.Count; ++i)
		{
			var player = m_BackGroundPlayers[i];
			if(player.gameObject.activeSelf){
				player.UpdateAfterPos();
			}
		}

		for(int i = 0; i < m_Bullets.Count; ++i)
		{
			var bullet = m_Bullets [i];
			bullet.UpdateAfterPos ();
		}
	}

	/// <summary>
	/// Cleared and refilled on each BATTLE_LOOP frame instead of being reallocated, then handed to
	/// the battle UI's enemy guide.
	/// </summary>
	List<Vector3> m_LeftEnemyPosList = new List<Vector3>();
	List<Vector3> m_RightEnemyPosList = new List<Vector3>();

	public void StartNextMap()
	{
		// Starts the map prepared by the guide. The UI shows the map number counted from 1, and
		// the start-wave tutorial for that map index is looked up.
		m_Map.StartMap(m_Map.NextMapParam);
		m_BattleUI.ShowMapNum(m_Map.CurrentMapIndex + 1, m_Map.AllMapNum);
		m_BattleUI.HideGuidGo(Map.BattleStageParam.m_ReverseScroll);

		// 新しいウェーブの開始だから普通にチュートリアル更新タイミング
		var tutorial_mast = tutorial_battle_mast_Proxy.GetTutorialBattle (SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, m_Map.CurrentMapIndex + 1, (int)tutorial_battle_mast_Proxy.playTimingIds.PLAYTIMING_ON_START_WAVE);
		if (tutorial_mast != null) {
			StartCoroutine (m_TutorialCtrl.CoPlayTutorial (tutorial_mast));
		}

		ModeChange (MODE.BATTLE_LOOP);
	}

	/// <summary>
	/// Mapを消してMap終了
	/// </summary>
	public void ClearMap(BattleCharacterBase lastEnemy)
	{
		// CLEAR_MAP_INIT is set first. The current map may already have been cleared, for example
		// by OnLastEnemyDestroy, which is only logged. After that, the next guide, the stage exit,
		// or the final clear is chosen by the remaining maps and stages.
		ModeChange (MODE.CLEAR_MAP_INIT);

		if (Map.CurrentMapParam != null) {
			m_Map.ClearMap ();
			m_BaseDebug.Log ("MAP END:" + m_StageNo);
		} else {
			m_BaseDebug.Log ("MAP ALREADY ENDED :" + m_StageNo);
		}

		// 現在のWaveを終了したので、イベント等
		// Mapは切り替わる可能性があることに注意！！

		// まだMapがあるならその準備とステージ移動
		if (!m_Map.IsAllMapEnd) {
			m_BattleUI.ShowGuidGo(Map.BattleStageParam.m_ReverseScroll);
			ModeChange (MODE.NEXT_MAP_GUID_LOOP);
		}
		else if (m_StageNo < RarityMast.map_num) {
			ModeChange (MODE.STAGE_OUT_GUID_INIT);
		}
		// WAVE MAP 共に最終の場合は戦闘終了
		else {
			ModeChange (MODE.CLEAR);
			StartCoroutine (CoroutineLastEnemyDestroy (lastEnemy));
		}
	}

    /// <summary>
    ///  次のステージに行く
    /// </summary>
    public void ClearStage()
    {
		//次のステージに行くとき
		if (Map.BattleStageParam.m_NextStageNo >= 0) {
			// A non-negative m_NextStageNo jumps to that stage; otherwise the stage number goes up
			// by one. Going past map_num ends the battle with the clear sequence, and otherwise
			// the party walks out and the next stage loads.
			m_StageNo = Map.BattleStageParam.m_NextStageNo;
		} else {
			m_StageNo++;
		}
		m_BackStageByFall = false;

		if (m_StageNo > RarityMast.map_num) {
			ModeChange (MODE.CLEAR);
			StartCoroutine (CoroutineClear ());
		} else {
			StartCoroutine (CoroutineWaveOut ());
			ModeChange (MODE.WAVE_OUT_LOOP);
		}
    }

    /// <summary>
    /// 前のステージに行く
    /// </summary>
    public void BackStage()
    {
		// Boss HP is backed up and the stage number lowered before the fall-out coroutine reloads
		// it. m_BackStageByFall makes the wave-in use the fall entrance.
		m_Map.BackupBossHp ();
		BattleUI.Instance.CloseDeadEndBossHp ();
		m_StageNo--;
		m_BackStageByFall = true;
		ModeChange (MODE.STAGE_FALL_OUT_INIT);
	}

	/// <summary>
	/// 雑魚を出さずにMap終了
	/// </summary>
	public void LoseMap()
	{
		// Ends the map as a loss through the same path as a time-up.
		StartCoroutine (CoroutineTimeUp ());
	}

	/// <summary>
	/// バトル開始
	/// </summary>
	public void Run()
	{
		// Any previous controller's objects are torn down before this one becomes Instance.
		m_BaseDebug.on = true;

		m_BaseDebug.Log ("SQ_BattleCtrl Run");

		if( Instance != null ) {
			Instance.AllDestroyGameObjectAndCtrl ();
		}
		Instance = this;



		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = SVO.m_BattleFPS;
		// Caps a single frame's delta relative to the auto speed; for example, 0.2 / 2 gives 0.1
		// at SPEED_2.
		UnityEngine.Time.maximumDeltaTime = 0.2f / DefaultTimeScale;

		// 保存されたオートモードが不正な値の場合はオフにする
		int autoMode = PlayerPrefsEx.GetInt ("BattleAutoModeKey", (int)AUTO_MODE.NON);
		// A saved value that is not a defined AUTO_MODE falls back to NON. The AutoMode setter
		// still ignores the restored value in coop.
		if (!Enum.IsDefined (typeof(AUTO_MODE), autoMode)) {
			autoMode = (int)AUTO_MODE.NON;
		}
		AutoMode = (AUTO_MODE)autoMode;

		#region CreateRegisterVO
		// A fresh quest result record is created for every run, with "failure" as its result until
		// SetResult overwrites it.
		SVO.m_QuestRegisterBattleVO = new QuestRegisterBattleVO(new List<bool>(new bool[3]),new List<Dictionary<string, object>>(),"failure",0,
			new List<Dictionary<string, object>>(), null, 0,
			0, 0, 0, 0, 0, false, 0, null, null,null,null);
		#endregion

		#region InitAfterActivityAdvFlg
		// Adventure scenes are skipped for the whole battle only when the quest was already
		// cleared with adventure scenes and the setting is 1.
		int advFlgUi = PlayerPrefs.GetInt ("SETTING_ADV_EVENT_SWITCH", 0);
		// 既に一回クリアしているクエストで
		// ADVイベントスキップ設定がONの場合は
		// 常に ADVイベントを飛ばす
		if( SVO.battle_quest != null && 
			OutGameUtility.IsClearedQuestWithADV( SVO.battle_quest.chapter_id , SVO.battle_quest.quest_id , SVO.battle_quest.part_no ) && 
			advFlgUi == 1 ) {
			m_AdvSkipFlg = true;
		}
		#endregion

		// Captured before loading so the original background canvas values stay available.
		BgCanvasDefaultDistance = BgCanvas.planeDistance;
		BgCanvasDefaultOrder = BgCanvas.sortingOrder;

		ModeChange(MODE.START);
	}

	/// <summary>
	/// 終了したか
	/// </summary>
	public bool IsFinish()
	{
		return ( m_Mode == MODE.FINISH );
	}

	//ロード作業
	IEnumerator CoroutineLoad()
	{
		// Loads or reloads a stage; it runs on first entry and again after every stage exit or
		// fall. Objects that survive across stages (UI, managers, players) are created only when
		// missing. Bullets, effects, the map and its enemies are rebuilt each time. Progress is
		// published on this client's loading panel and, in coop, sent to the others, before the
		// battle UI and sounds are prepared and the next mode is chosen.
		BgCanvasGameObject.gameObject.SetActive(false);

		// チュートリアル用パーティの設定
		if (SVO.battle_quest != null)
		{
			string questId = string.Format("{0}-{1}", SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id);
			tutorial_party_mast_VO tutorial_party = tutorial_party_mast_Proxy.GetTutorialPartyByStageId(questId);
			// A tutorial party defined for this quest replaces the party and helper; without a
			// fourth character the helper is cleared.
			if (tutorial_party != null)
			{
				SVO.battle_party = new PartyVO(tutorial_party);
				if (!tutorial_party.chara4_id.IsNullOrNullStringOrEmpty())
				{
					SVO.battle_helper = new HelperVO(tutorial_party);
				}
				else
				{
					SVO.battle_helper = null;
				}
			}
		}

		// The first stage shows the tips loading screen and closes the view loading screen. Later
		// stages open the view loading screen instead.
		if (IsFirstStage) {
			if( SA.m_TipLoadingCtrl != null ) {
				if( SVO.user_data.IsFinishedTutorial (TutorialManager.CATEGORY.BATTLE)) {
					SA.m_TipLoadingCtrl.OpenRq(true); // Tips表示しておく
				}else {
					SA.m_TipLoadingCtrl.OpenRqExceptSetTips();
				}
			}
			SA.m_ChangeViewLoadingCtrl.CloseRq(); 
		}else {
			SA.m_ChangeViewLoadingCtrl.OpenRq();
		}


		if (HasNavMesh) {
			SceneManager.UnloadScene (m_AdditiveSceneName);
			m_AdditiveSceneName = string.Empty;
		}

		int myLoadinIndex = 0;

		// The panels are created through an async callback, so the coroutine polls until the list
		// exists. In coop each panel is placed 150 units higher per player index, and
		// myLoadinIndex picks this client's panel.
		if (m_BattleUILoading == null) {
			//ローディング
			ResourceUtil.LoadBattlePrefab ("BattleUILoading", (sName, prefab) => {
				m_BattleUILoading = new List<BattleUILoading>();

				if(SVO.battle_coop_party != null){
					var playerList = SVO.battle_coop_party.PlayerList;
					for(int i=0; i<playerList.Count; ++i){
						var uiLoadinger = Instantiate(prefab).GetComponent<BattleUILoading>();
						uiLoadinger.transform.SetParent(m_UILoadingParent, false);
						uiLoadinger.transform.localPosition += new Vector3(0.0f,150*i,0.0f);
						uiLoadinger.Init(playerList[i].user_name);
						uiLoadinger.gameObject.SetActive(false);
						m_BattleUILoading.Add(uiLoadinger);
						if(playerList[i].self){
							myLoadinIndex = i;
						}
					}
				}
				else{
					var uiLoadinger = Instantiate(prefab).GetComponent<BattleUILoading>();
					uiLoadinger.transform.SetParent(m_UILoadingParent, false);
					uiLoadinger.Init(null);
					uiLoadinger.gameObject.SetActive(false);
					m_BattleUILoading.Add(uiLoadinger);
				}
			});
			while (m_BattleUILoading == null) {
				yield return null;
			}
		}
		else {
			for (int i = 0; i < m_BattleUILoading.Count; ++i) {
				var uiLoadinger = m_BattleUILoading [i];
				uiLoadinger.gameObject.SetActive(false);
				uiLoadinger.LoadingRate = 0.0f;
			}
		}
		// Assumes myLoadinIndex is inside the panel list; in solo play it stays 0.
		m_BattleUILoading [myLoadinIndex].LoadingRate = 0.0f;

		bool isFirstLoad = false;

		// Game time is frozen and all other layers are cleared while loading. CoroutineWaveIn's
		// closing steps release the freeze.
		GameTimeScaleCtrl.SetAndAllClear(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 0.0f, -1.0f, true);

		// First load only: the battle UI is created, the tutorial manager is added when this quest
		// has tutorial steps, and the screen is forced behind a closed wipe.
		if (m_BattleUI == null) {
			//キャラゲージ
			ResourceUtil.LoadBattlePrefab ("BattleUI", (sName, prefab) => {
				m_BattleUI = Instantiate(prefab).GetComponent<BattleUI>();
				prefab = null;
			});
			while (m_BattleUI == null) {
				yield return null;
			}
			m_BattleUI.transform.SetParent(m_UIParent, false);

			// チュートリアルコントローラ
			if( tutorial_battle_mast_Proxy.HasTutorialBattle( SVO.battle_quest.chapter_id , SVO.battle_quest.quest_id ) ) {
				PrefabHolder.InstantiatePrefabTo<TutorialManager>( UnityEngine.Resources.Load<GameObject>("Tutorial/TutorialManager") , m_BattleUI.LeftButtonPanel.transform );
			}

			// Tutorial quests lock auto off and disable its button.
			if (SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress > 0)
			{
				m_BattleUI.AutoButton.SetInteractive(false);
				AutoMode = AUTO_MODE.NON;
			}

			m_BattleUI.Fade (false, 0, false, false);
			m_BattleUI.PlayWipeAnimation (BattleUI.WipeType.ForceClose);

			isFirstLoad = true;
		}

		// T0 = 0.1
		m_BattleUILoading [myLoadinIndex].LoadingRate = 0.1f;
		if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.SendLoadingRate (m_BattleUILoading [myLoadinIndex].LoadingRate);
		}

		// 敵マネージャー
		if (m_EnemyManager == null) {
			// The enemy and effect managers are created once and reused across stage reloads.
			m_EnemyManager = new BattleEnemyManager ();
			m_EnemyManager.Init ();
		}

		// エフェクトコントローラー
		if (m_EffectManager == null) {
			m_EffectManager = new BattleEffectManager ();
			m_EffectManager.Init (m_EffectPoolParent);
		}

		// バレットなど生成オブジェクト
		if (m_Bullets != null) {
			// Bullets left from the previous stage are destroyed and the list is emptied.
			for (int i = 0; i < m_Bullets.Count; ++i) {
				if (m_Bullets [i] != null) {
					GameObject.Destroy (m_Bullets [i].gameObject);
				}
				m_Bullets [i] = null;
			}
			m_Bullets.Clear ();
		}
		else {
			m_Bullets = new List<BattleBullet>();
		}

		// エフェクトイフェクト
		if (m_Effects != null) {
			for (int i = 0; i < m_Effects.Count; ++i) {
				// Only effects still parented under the default pool parent are destroyed. Effects
				// attached elsewhere are just dropped from the list.
				if (m_Effects [i] != null && m_Effects [i].transform.parent == EffectParent) {
					m_Effects [i].DestroySelf (false);
				}
				m_Effects [i] = null;
			}
			m_Effects.Clear ();
		}
		else {
			m_Effects = new List<BattleEffectBase>();
		}

		// アドベンチャー、チュートリアルコントローラー
		if (m_AdventureCtrl == null) {
			// The adventure and tutorial controllers are added to this GameObject only once.
			m_AdventureCtrl = gameObject.AddComponent<BattleAdventureCtrl>();
		}
		if (m_TutorialCtrl == null) {
			m_TutorialCtrl = gameObject.AddComponent<BattleTutorialCtrl>();
		}

		if( tutorial_battle_mast_Proxy.HasTutorialBattle( SVO.battle_quest.chapter_id , SVO.battle_quest.quest_id ) ) {
			IsTutotialBattle = true;
		}
		else {
			IsTutotialBattle = false;
		}

		if (SVO.battle_party != null) {
			// Party players are created only on the first load and kept for later stages.
			if (m_AllPlayers == null) {
				m_AllPlayers = new List<BattlePlayer>();
				m_BackGroundPlayers = new List<BattlePlayer>();
				m_FieldPlayers = new List<BattlePlayer>();

				// スポットのキャラ読み込み
				for (int i = 0; i < 3; i++)
				{
					// Up to three slots are read. The first non-null slot becomes the controlled
					// field player; the others start inactive in the background. backGroundIndex
					// is the slot index minus one.
					CharaVO charaVo = SVO.battle_party.GetByInex(i);
					if (charaVo == null)
					{
						continue;
					}

					BattlePlayer player = Instantiate(m_PlayerPrefab);
					player.transform.SetParent(transform, false);

					int backGroundIndex = i - 1;
					yield return StartCoroutine(player.Init(this, BattleCharacterBase.CHARACTER_TYPE.PLAYER, (ushort)i, charaVo, SVO.battle_party.leader_chara, SVO.battle_helper != null ? SVO.battle_helper.m_HelperChara : null, null, m_BattleUI, backGroundIndex, SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id,null));

					if (m_Player == null) {
						m_Player = player;
						m_Player.SetStartPlayer();
						m_FieldPlayers.Add(m_Player);
					}
					else {
						player.SetActive(false);
						player.BattleUiMiniHp.Close();
						m_BackGroundPlayers.Add(player);
					}
					player.OnSwitchInEndEvent += OnSwitchInPlayer;
					player.OnSwitchOutEndEvent += OnSwitchOutPlayer;
					player.OnDeadEvent += OnDeadPlayer;

                    m_AllPlayers.Add(player);

                    // クエストリザルト用にキャラIDを格納する
                    SVO.m_QuestRegisterBattleVO.AddParty(charaVo.chara_id, 0);

					// T1 = 0.3
					m_BattleUILoading [myLoadinIndex].LoadingRate = 0.1f + 0.3f * i / 3.0f;
				}
			}

			// フレンドの読み込み
			uint friendAppearMap = SVO.battle_quest.FriendAppearMap;
			// The helper joins only from FriendAppearMap onward, and only once; later loads keep
			// the existing m_Friend.
			if (m_StageNo >= friendAppearMap && SVO.battle_helper != null)
			{
				if (m_Friend == null)
				{
					bool isEndFriend = false;
					LoadFriend(SVO.battle_helper,(comp)=>{
						isEndFriend = true;
					});
					while(!isEndFriend){
						yield return null;
					}

					// T2 = 0.45
					m_BattleUILoading[myLoadinIndex].LoadingRate = 0.45f;

					if (SVO.battle_coop_party != null) {
						SA.m_PhotonNetworkCtrl.SendLoadingRate(m_BattleUILoading[myLoadinIndex].LoadingRate);
					}
				}
			}
		}
		// コープ
		else if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.UpdatePlayerPhaseEverywhere(11);
			//プレイヤー読み込み

			if (m_AllPlayers == null) {
				m_AllPlayers = new List<BattlePlayer>();
				m_BackGroundPlayers = new List<BattlePlayer>();
				m_CoopNpcPlayers = new List<BattlePlayer>();
				m_FieldPlayers = new List<BattlePlayer>();

				var playerVoList = SVO.battle_coop_party.PlayerList;
				for (int i = 0; i < playerVoList.Count; ++i) {
					CharaVO charaVo = playerVoList[i].chara;
					BattlePlayer player = Instantiate(m_PlayerPrefab);
					player.transform.SetParent(transform, false);
					ushort unitId = (ushort)i;

					// The local player is found by reference equality with the coop party's own
					// character. It gets the battle UI as input, while everyone else gets
					// BattleInputDummy. All coop players start on the field.
					if(charaVo == SVO.battle_coop_party.player.chara) {
						//メインプレイヤー
						BattleCharacterBase.CHARACTER_TYPE charaType = BattleCharacterBase.CHARACTER_TYPE.PLAYER;

						yield return StartCoroutine(player.Init(this, charaType, unitId , charaVo, playerVoList[0].chara, null, null, m_BattleUI, -1,SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id,null));
						m_Player = player;
                        // リザルトに送るキャラIDを格納
                        SVO.m_QuestRegisterBattleVO.AddParty(charaVo.chara_id, 0);
					}
					else{
						//サブプレイヤー
						BattleCharacterBase.CHARACTER_TYPE charaType;
						if(playerVoList[i].npc == false){
							charaType = BattleCharacterBase.CHARACTER_TYPE.PHOTON_PLAYER;
						}
						else{
							charaType = BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC;
						}
						yield return StartCoroutine(player.Init(this, charaType, unitId, charaVo , playerVoList [0].chara , null, playerVoList [i].user_name, new BattleInputDummy (), -1,SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id,null));
						player.name = player.name + "(" + playerVoList [i].user_name + ")";
						m_CoopNpcPlayers.Add (player);
					}

					player.OnSwitchInEndEvent += OnSwitchInPlayer;
					player.OnSwitchOutEndEvent += OnSwitchOutPlayer;
					player.OnDeadEvent += OnDeadPlayer;

					m_AllPlayers.Add (player);
					m_FieldPlayers.Add(player);

					// T1 = 0.4
					m_BattleUILoading[myLoadinIndex].LoadingRate = 0.1f + 0.3f * (i+1) / SVO.battle_coop_party.PlayerNum;
					if (SVO.battle_coop_party != null) {
						SA.m_PhotonNetworkCtrl.SendLoadingRate(m_BattleUILoading[myLoadinIndex].LoadingRate);
					}
				}
			}
			// Waits until the synchronisation cores for every coop player exist, then attaches
			// them to the characters.
			yield return StartCoroutine (SA.m_PhotonNetworkCtrl.IsCreatedPlayerCores (SVO.battle_coop_party.PlayerNum));
			SA.m_PhotonNetworkCtrl.AttachCoopCoreToBattleCharacter (m_AllPlayers);
		}

		//キャラクターロードで呼び起こしたエフェクトは読み込めるようにキャラロード終わったらエフェクトのロードをする
		for (int player_idx = 0; player_idx < m_AllPlayers.Count; ++player_idx) {
			var player = m_AllPlayers [player_idx];
			yield return StartCoroutine (m_EffectManager.LoadPlayer (this, player, BattleDefine.CACHE_FLAG.PLAYER));
			player.PostInitAfterEffect ();
		}

		// T = 0.5
		m_BattleUILoading [myLoadinIndex].LoadingRate = 0.5f;
		if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.SendLoadingRate (m_BattleUILoading [myLoadinIndex].LoadingRate);
		}

		// キャラクターのサウンド読み込み
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			var player = m_AllPlayers [i];
			m_SoundManager.Load (player);
		}

		// ステージ読み込み
		m_Map.Delete (true);
        yield return StartCoroutine(m_Map.LoadStage(this, SVO.battle_quest, m_StageNo));
		yield return StartCoroutine (LoadNavMesh ());

		// 敵読み込み
		yield return StartCoroutine(m_Map.LoadEnemy(this));

		// ワイプ方向
		var defaultMove = Map.BattleStageParam.m_ReverseScroll ?  BattleUI.WipeType.Right : BattleUI.WipeType.Left;
		// The opening wipe follows the scroll direction, and the closing wipe mirrors it.
		OpenWipeType =defaultMove;
		CloseWipeType = Map.BattleStageParam.m_ReverseScroll ?  BattleUI.WipeType.CloseLeft : BattleUI.WipeType.CloseRight;

		// Boss戦ならボスの同期コアを割り当てる
		if (SVO.battle_coop_party != null && m_Map.IsBoss) {
			// In coop boss maps, this waits until one boss core exists per boss, then attaches
			// them in order.
			yield return StartCoroutine (SA.m_PhotonNetworkCtrl.IsCreatedBossCores (m_Map.BossEnemies.Count));
			for(int i=0; i<m_Map.BossEnemies.Count; ++i){
				SA.m_PhotonNetworkCtrl.AttachBossCoreToEnemy (m_Map.BossEnemies [i]);
			}
		}

		//ラウンド表示
		m_BattleUI.ShowMapNum(m_Map.CurrentMapIndex + 1, m_Map.AllMapNum);
		// Break-field stages re-apply their current level after loading.
		if (Map.BattleStageParam.m_BreakFieldBattle) {
			Map.ChangeLevel (Map.Level);
		}

		// T2 = 0.7
		m_BattleUILoading[myLoadinIndex].LoadingRate = 0.7f;
		if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.SendLoadingRate(m_BattleUILoading[myLoadinIndex].LoadingRate);
		}

		//時間切れ表示
		if (m_Map.IsTimeUpConditionAnyMap) {
			// The time-up UI is created on the first map that needs it and otherwise reset with
			// the same completion callback.
			if (m_TimeUp == null) {
				ResourceUtil.LoadBattlePrefab ("BattleUITimeUp", (sName, prefab) => {
					m_TimeUp = Instantiate(prefab).GetComponent<BattleUITimeUp>();
				});
				while (m_TimeUp == null) {
					yield return null;
				}
				m_TimeUp.transform.SetParent(m_UIParent, false);

				yield return StartCoroutine(m_TimeUp.Init(OnCompleteTimeUpAnim));
			}
			else {
				m_TimeUp.Reset(OnCompleteTimeUpAnim);
			}
		}

		// 開始演出のカットインエフェクトのロード
		bool isEnd = false;
		// Shared cut-in effects are preloaded one after another; each load waits for its callback
		// before the next starts.
		m_EffectManager.LoadOne("RoundCall", (BattleEffectBase) => {
			isEnd = true;
		});
		while (!isEnd) {
			yield return null;
		}
        // 開始演出のエフェクトのロード
        isEnd = false;
		m_EffectManager.LoadOne("Focus_line", (BattleEffectBase) => {
			isEnd = true;
		});
		while (!isEnd) {
			yield return null;
		}

		// ガードエフェクト
		isEnd = false;
		m_EffectManager.LoadOne("SpineGuard", (BattleEffectBase) => {
			isEnd = true;
		});
		while (!isEnd) {
			yield return null;
		}

		// クリティカル演出のエフェクトのロード
		isEnd = false;
		m_EffectManager.LoadOne("CriticalHit", (BattleEffectBase) => {
			isEnd = true;
		});
		while (!isEnd) {
			yield return null;
		}

        // 必殺技ガイドエフェクトのロード 
        isEnd = false;
        m_EffectManager.LoadOne("GrabGuide", (BattleEffectBase) => {
            isEnd = true;
        });
        while (!isEnd) {
            yield return null;
        }
        if (m_Map.IsBoss) {
			// ボス演出のエフェクトのロード
			isEnd = false;
			m_EffectManager.LoadOne("CutInBossAppear", (BattleEffectBase) => {
				isEnd = true;
			});
			while (!isEnd) {
				yield return null;
			}

			isEnd = false;
			m_EffectManager.LoadOne("GuardBreak", (BattleEffectBase) => {
				isEnd = true;
			});
			while (!isEnd) {
				yield return null;
			}
		}

		// Expects CurrentMapParam to be set once LoadStage has finished.
		if (Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE
			|| Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_KILL) {
			// 防衛演出
			isEnd = false;
			m_EffectManager.LoadOne("DefenseAppear", (BattleEffectBase) => {
				isEnd = true;
			});
			while (!isEnd) {
				yield return null;
			}
		}

		// ドロップ演出のロード
		isEnd = false;
		m_EffectManager.LoadOne("Drop", (BattleEffectBase) => {
			isEnd = true;
		});
		while (!isEnd) {
			yield return null;
		}

		if (Map.CurrentMapParam.IsRareEnemyAppear) {
			isEnd = false;
			m_EffectManager.LoadOne ("RareEnemyAppear", (BattleEffectBase) => {
				isEnd = true;
			});
			while (!isEnd) {
				yield return null;
			}
		}

		// 開始位置を決める
		Vector3 cameraInitialPos = Vector3.zero;
		// On reverse-scroll stages each start x is mirrored inside MoveArea. With MoveArea
		// spanning 0 to 20, a start x of 3 becomes 17. StartPos needs one entry per field player,
		// and the camera starts at the first player's position.
		bool isLeft = Map.BattleStageParam.m_ReverseScroll ? true : false;
		for (int i = 0; i < FieldPlayers.Count; ++i) {
			float tmpx = m_Map.FieldParam.StartPos [i].x - m_Map.FieldParam.MoveArea.x;
			Vector3 startPos;
			if (!Map.BattleStageParam.m_ReverseScroll) {
				startPos = m_Map.FieldParam.StartPos [i];
			}
			else {
				startPos = new Vector3(m_Map.FieldParam.MoveArea.xMax - tmpx,m_Map.FieldParam.StartPos [i].y,m_Map.FieldParam.StartPos [i].z);
			}
			FieldPlayers [i].transform.position = startPos;
			FieldPlayers[i].InitialStagePos = startPos;
			FieldPlayers[i].IsLeft = isLeft;

			if (!FieldPlayers [i].IsDead) {
				FieldPlayers [i].ModeChange (BattleDefine.CHARA_MODE.START);
			}

			if (i == 0) {
				cameraInitialPos = startPos;
			}
		}

		//プレイヤーでNavMesh使っている場合はその時点でセットアップする
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			if (HasNavMesh) {
				m_AllPlayers [i].InitNavMeshAgent ();
			}
		}

		// ターゲット検索キャッシュのクリア
		BattleFindTargetsCache.Clear();
		// メモリ解放
		yield return MemUtil.Collect(this);

		// カメラ初期化
		m_Camera.Init(cameraInitialPos, Map.BattleStageParam.m_ReverseScroll);
		m_Camera.LookTarget = m_Player;

		// The UI is initialised and the pause and auto buttons wired only on the first load, so
		// callbacks are not registered twice.
		if (isFirstLoad) {
			// UIの初期化
			m_BattleUI.Init(m_Player, null, QuestMast.quest_name);
			m_BattleUI.PauseButton.SetOnPointerClickCallback(OnPauseMenu);
			m_BattleUI.AutoButton.SetOnPointerClickCallback(OnAuto);
			yield return StartCoroutine(m_BattleUI.LoadBattleExtraUI());
		}

		m_BattleUI.ResetAllLastTime();
		if (EffectManager.IsExistScreenCaptureEffect) {
			m_BattleUI.ScreenCaptureEffect.Init();
		}

		// SEロード
		{
			// Waits for all three sound groups (common SE, battle SE and voice) to report loaded.
			bool isEndCmnSe = false;
			bool isEndBtlSe = false;
			bool isEndVoice = false;
			m_SoundManager.LoadStart(() => {
				isEndCmnSe = true;
			}, () => {
				isEndBtlSe = true;
			}, () => {
				isEndVoice = true;
			});
			while (!isEndCmnSe || !isEndBtlSe || !isEndVoice) {
				yield return null;
			}
		}


		// T3 = 0.9
		m_BattleUILoading[myLoadinIndex].LoadingRate = 0.9f;
		if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.SendLoadingRate(m_BattleUILoading[myLoadinIndex].LoadingRate);
		}

		// 外部音源読み込み
		if (!SA.m_SoundManagerCtrl.IsLoadSoundData(Adx2Const.CATEGORY.BGM, "external_bgm")) {
			bool isEnd1 = false;
			SA.m_SoundManagerCtrl.LoadAsync(Adx2Const.CATEGORY.BGM, "external_bgm", "external_bgm.acb", "external_bgm.awb", false, () => {
				isEnd1 = true;
			});
			while (!isEnd1) {
				yield return null;
			}
		}

		// T3完了
		m_BattleUILoading [myLoadinIndex].LoadingRate = 1.0f;
		// NPC players send no progress, so their panels, at sub-player index minus one, are marked
		// complete here.
		if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.SendLoadingRate (m_BattleUILoading [myLoadinIndex].LoadingRate);
			// NPCは自分でローディング率を送らないので、ここで完了にしておく
			for (int i = 0; i < SVO.battle_coop_party.sub_players.Count; ++i) {
				if (SVO.battle_coop_party.sub_players [i].npc) {
					m_BattleUILoading [ SVO.battle_coop_party.sub_players [i].index -1 ].LoadingRate = 1.0f;
				}
			}
		}

		// Coop barrier at phase 12. NPC sub-players are advanced locally. timeout adds
		// Time.fixedDeltaTime once per frame; with a fixedDeltaTime of 0.02, the 60 limit takes
		// 3000 frames. After that, anyone still below 12 is turned into an NPC and forced to 12 so
		// loading can continue.
		if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.UpdatePlayerPhaseEverywhere(12);
			for(int i=0; i<SVO.battle_coop_party.sub_players.Count; ++i){
				if (SVO.battle_coop_party.sub_players[i].npc) {
					SVO.battle_coop_party.sub_players[i].phase = 12;
				}
			}
			isEnd = false;
			float timeout = 0.0f;
			// 全員のフェーズが12になるまで待機する
			// タイムアウトしたら遅れている人のフェーズを12にしてNPCになってもらう
			while (!isEnd) {
				if (timeout > 60.0f) {
					for (int i=0; i < SVO.battle_coop_party.sub_players.Count; ++i) {
						if (SVO.battle_coop_party.sub_players [i].phase < 12) {
							SVO.battle_coop_party.sub_players[i].npc = true;
							SVO.battle_coop_party.sub_players [i].phase = 12;
						}
					}
				}
				timeout += Time.fixedDeltaTime;
				yield return null;
				isEnd = SVO.battle_coop_party.sub_players.TrueForAll (x => { return x.phase >= 12; });
			}
		}

		for (int i = 0; i < m_BattleUILoading.Count; ++i) {
			var uiLoadinger = m_BattleUILoading[i];
			uiLoadinger.gameObject.SetActive(false);
		}
		bool isAdv = false;

		// BossMapとFirstMap
		if (!m_AdvSkipFlg) {
			if (!IsCoop && IsLastMap () && IsNewEntryStage && AdventureConst.mfIsExistMainScenario (QuestMast, AdventureConst.enBattleScenario.BossMap)) {
				m_RequestAdvParam = new RequestAdvParam () {
					ScenarioType = AdventureConst.enBattleScenario.BossMap,
					OnFinishedCallback = ChangeWaveInInitMode,
					IsOverlay = false
				};
				isAdv = true;
			} else if (!IsCoop && m_Map.CurrentMapIndex == 0 && IsNewEntryStage && AdventureConst.mfIsExistMainScenario (QuestMast, AdventureConst.enBattleScenario.FirstMap)) {
				m_RequestAdvParam = new RequestAdvParam () {
					ScenarioType = AdventureConst.enBattleScenario.FirstMap,
					OnFinishedCallback = ChangeWaveInInitMode,
					IsOverlay = false
				};
				isAdv = true;
			}
		}
		// リトライ状態では演出飛ばし
		if (SVO.m_BattleRetriedFlg && Map != null && Map.CurrentMapIndex == 0) {
			isAdv = false;
			SVO.m_BattleRetriedFlg = false;
		}

		// Boss and defense maps entered for the first time stop all BGM, because CoroutineWaveIn
		// starts the stage music after its cut-in. Other cases start the music now, or hand it to
		// the adventure scene to restore afterwards.
		if (Map.IsBoss || Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE) {
			if (IsNewEntryStage) {
				m_StageBgmID = null;
				if(m_RequestAdvParam != null) {
					m_RequestAdvParam.RestoreBgm = null;
				}
				SA.m_SoundManagerCtrl.StopAllBGM();
			} else if (isAdv) {
				m_StageBgmID = Map.BattleStageParam.m_BgmId;
				m_RequestAdvParam.RestoreBgm = m_StageBgmID;
			} else {
				m_StageBgmID = Map.BattleStageParam.m_BgmId;
				SA.m_SoundManagerCtrl.PlayBGM (Map.BattleStageParam.m_BgmId, 1.0f, Map.BattleStageParam.m_ReplayBgm);
			}
		} else if (isAdv) {
			m_StageBgmID = Map.BattleStageParam.m_BgmId;
			m_RequestAdvParam.RestoreBgm = m_StageBgmID;
		} else {
			m_StageBgmID = Map.BattleStageParam.m_BgmId;
			SA.m_SoundManagerCtrl.PlayBGM (Map.BattleStageParam.m_BgmId, 1.0f, Map.BattleStageParam.m_ReplayBgm);
		}

		// 開始位置を設定後にADVを始める
		ModeChange (isAdv ? MODE.ADV_INIT : MODE.WAVE_IN_INIT);

        if( SA.m_TipLoadingCtrl != null ) {
            SA.m_TipLoadingCtrl.CloseRq();
        }
		SA.m_ChangeViewLoadingCtrl.CloseRq(); 
	}

	public void LoadFriend(HelperVO battle_helper,Action<BattlePlayer> onComp)
	{
		// Starts the helper load. onComp runs once the helper is in m_AllPlayers and
		// m_FieldPlayers, so those lists must already exist.
		StartCoroutine (CoroutineLoadFriend (SVO.battle_helper,onComp));
	}

	IEnumerator CoroutineLoadFriend(HelperVO battle_helper,Action<BattlePlayer> onComp)
	{
		BattlePlayer player = Instantiate (m_PlayerPrefab);
		player.transform.SetParent (transform, false);

		// The helper becomes an NPC with unit id 4 and dummy input, and its name gets the helper
		// user name appended.
		yield return StartCoroutine (player.Init (this, BattleCharacterBase.CHARACTER_TYPE.NPC, FRIEND_UNIT_ID, battle_helper.m_HelperChara,SVO.battle_party.leader_chara, battle_helper.m_HelperChara, battle_helper.user_name, new BattleInputDummy(), -1, SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id,null));

		player.name = player.name + "(" + battle_helper.user_name + ")";

		m_Friend = player;

		m_AllPlayers.Add (player);
		m_FieldPlayers.Add (player);

		onComp (player);
	}

	void DeleteFriend()
	{
		// After each removal, i is reset to -1 so the scan restarts from the first entry.
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			var player = m_AllPlayers [i];
			if (player.UnitId == FRIEND_UNIT_ID) {
				GameObject.Destroy (player.gameObject);
				player = null;

				m_AllPlayers.RemoveAt (i);
				i = -1;
			}
		}

		for (int i = 0; i < m_FieldPlayers.Count; ++i) {
			var player = m_FieldPlayers [i];
			if (player.UnitId == FRIEND_UNIT_ID) {
				GameObject.Destroy (player.gameObject);
				player = null;
				m_FieldPlayers.RemoveAt (i);
				i = -1;
			}
		}
	}

	void ModeChangeFriendAndPhotonNpc(BattleDefine.CHARA_MODE mode, bool? isLeft = null)
	{
		// Only living players flagged IsNpc are changed. When isLeft is given it sets their facing
		// first.
		for (int i = 0; i < m_FieldPlayers.Count; ++i) {
			var player = m_FieldPlayers [i];
			if (player.IsNpc && !player.IsDead) {
				if (isLeft != null) {
					player.IsLeft = (bool)isLeft;
				}
				player.ModeChange (mode);
			}
		}
	}

	void ReleaseThrowChildFieldPlayer()
	{
		// Called before walking out, falling out, or clearing.
		for (int i = 0; i < m_FieldPlayers.Count; ++i) {
			var player = m_FieldPlayers [i];

			player.ReleaseThrowChild ();
		}
	}

	public IEnumerator LoadNavMesh()
	{
		// NavMeshシーンの読み込みは現在無効にしている
		bool navMeshEnable = !string.IsNullOrEmpty (Map.BattleStageParam.m_NavMeshName);
		navMeshEnable = false;

		bool isFinishedLoadScene = false;
		if (navMeshEnable) {
			ResourceUtil.LoadNavMeshScene (Map.BattleStageParam.m_NavMeshName, (sceneName) => {
				SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
				m_AdditiveSceneName = sceneName;
				isFinishedLoadScene = true;
			});
		} else {
			m_AdditiveSceneName = string.Empty;
			isFinishedLoadScene = true;
		}

		while (!isFinishedLoadScene) {
			yield return null;
		}
		yield return new WaitForEndOfFrame ();
	}
	/// <summary>
	/// Wave入場演出
	/// </summary>
	IEnumerator CoroutineWaveIn()
	{
		// Chooses one of four entrances: boss, gimmick, first wave, or plain. Boss, gimmick and
		// first-wave entrances apply only to a newly entered stage, and the last stage counts for
		// the closing display. Plain waves take the first Fade call and block UI input.
		bool isBossWave = Map.IsBoss && IsNewEntryStage;
		bool isGimmickWave = Map.IsGimmickWave && IsNewEntryStage;
		bool isFirstWave = m_StageNo == 1 && IsNewEntryStage;
		bool isLastWave = IsLastMap();
		if (!isBossWave && !isGimmickWave && !isFirstWave && !isLastWave) {
			m_BattleUI.Fade (true, 0.0f, false, false);
			m_BattleUI.UICanvasGroup.blocksRaycasts = false;
		} else {
			m_BattleUI.Fade (false, 0.0f, true, false);
		}

		// Every character is flagged NoGameTimeScale before SYSTEM_PAUSE drops to 0; the end of
		// this coroutine clears the flags.
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			var player = m_AllPlayers [i];
			if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC
				|| player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.NPC) {
				player.NoGameTimeScale = true;
			}
		}
		m_Player.NoGameTimeScale = true;
		for (int i = 0; i < Enemies.Count; ++i) {
			var enemy = Enemies [i];
			enemy.NoGameTimeScale = true;
		}
		for(int i = 0; i < Map.Gimmicks.Count; ++i)
		{
			var gimmick = Map.Gimmicks[i];
			gimmick.NoGameTimeScale = true;
		}
		Instance.GameTimeScaleCtrl.Set (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 0.0f, -1.0f);
		
		// Wait One Frame カメラ位置が全キャラ読み込み終わった後の位置になっているため
		yield return null;

		bool needShowCondition = true;

		if (isBossWave) {

			m_BattleUI.PlayWipeAnimation (OpenWipeType);
			m_Player.ModeChange (BattleDefine.CHARA_MODE.START_WAVE_IN);
			yield return new WaitForSeconds (0.2f);

			// ADVスキップ時はボスを定位置に配置して待機させる
			if(m_AdvSkipFlg == true)
			{
				for(int i = 0; i < Map.BossEnemies.Count; ++i)
				{
					var boss = Map.BossEnemies[i];
					boss.transform.position = boss.EnemyParam.transform.position;
					boss.ModeChange(BattleDefine.CHARA_MODE.WAIT);
				}
			}
			ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.START_WAVE_IN);

			// Rare-enemy maps insert their cut-in and jingle, which takes 2.3 seconds instead of
			// 1.3.
			if (Map.CurrentMapParam.IsRareEnemyAppear == true) {
				yield return new WaitForSeconds (0.45f);
				BattleUtili.ShowCutInEffect ("RareEnemyAppear", "rare_enemy_Appear");
				Instance.SoundManager.PlaySe2D ("jingle004016");
				yield return new WaitForSeconds (1.85f);
			} else {
				yield return new WaitForSeconds (1.3f);
			}


			if (m_AdvSkipFlg == false) {
				// ボスの中心位置
				Vector3 pos = Vector3.zero;
				for (int i = 0; i < Map.BossEnemies.Count; ++i) {
					var boss = Map.BossEnemies [i];
					Vector3 bossPos = boss.transform.position;
					bossPos.y = boss.BodyHeight;
					bossPos.x += boss.AppearOffsetX;
					pos += bossPos;
				}
				pos /= (float)Map.BossEnemies.Count;

				// カメラを戻す場所
				Vector3 defaultCameraPos = m_Camera.transform.position;

				// ボスカメラ演出
				m_Camera.LookTarget = null;
				m_Camera.MoveTo (pos, 1.0f, 1.5f);


				// ボスの登場演出をはじめる
				for (int i = 0; i < Map.BossEnemies.Count; ++i) {
					var boss = Map.BossEnemies [i];
					if (boss.IsAnotherBossAppear) {
						boss.ModeChange (BattleDefine.CHARA_MODE.BOSS_APPEAR2_START);
					} else {
						boss.ModeChange (BattleDefine.CHARA_MODE.BOSS_APPEAR_START);
					}
				}

				// External adventure scenes are accepted while the first boss is still in its
				// entrance. A finished one is released on the next frame.
				m_IsEnableAdvFromExternal = true;
				while (Map.BossEnemies [0].IsBossAppear) {
					yield return null;
					if (m_IsPlayingAdvFromExternal && m_AdventureCtrl.IsFinished()) {
						m_AdventureCtrl.Release();
						m_IsPlayingAdvFromExternal = false;
					}
				}
				m_IsEnableAdvFromExternal = false;
				// Restores ignoreParentGroups on the left button panel after the adventure window
				// closes.
				if (BattleUI.Instance.LeftButtonPanel != null && BattleUI.Instance.LeftButtonPanel.ignoreParentGroups == false ) {
					BattleUI.Instance.LeftButtonPanel.ignoreParentGroups = true;
				}

				// BGM_Change
				var frontCutin = BattleUtili.ShowCutInEffect ("CutInBossAppear", null, true
					, (obj) => {
					}
				);
				BattleEffectBossNameCutIn frontCutinBossName = frontCutin as BattleEffectBossNameCutIn;

				Instance.SoundManager.PlaySe2D ("jingle004014");

				// Cut-in timeline measured from m_ModeTime: se087 at 1.45 s, boss names set at
				// 1.75 s, the name plate closes at 2.967 s, bosses return at 3.13 s, and the
				// cut-in is destroyed and stage music starts at 3.667 s.
				float beginTime = m_ModeTime;
				while (m_ModeTime - beginTime < 1.45f) {
					yield return null;
				}
				// カットイン時に音を出す
				Instance.SoundManager.PlaySe2D ("se087");

				//カットイン時、アニメーションが始まる時間に次の処理に移りたい
				while (m_ModeTime - beginTime < 1.75f) {
					yield return null;
				}

				for (int i = 0; i < Map.BossEnemies.Count; ++i) {
					var boss = Map.BossEnemies [i];
					frontCutinBossName.SetBossNameText (boss.CharaName, boss.NameRuby);
				}
				frontCutinBossName.Open ();
				while (m_ModeTime - beginTime < 2.967f) {
					yield return null;
				}
				frontCutinBossName.Close ();
				while (m_ModeTime - beginTime < 3.13f) {
					yield return null;
				}

				// ボスの登場演出を戻す
				for (int i = 0; i < Map.BossEnemies.Count; ++i) {
					var boss = Map.BossEnemies [i];
					if (boss.IsAnotherBossAppear) {
						boss.ModeChange (BattleDefine.CHARA_MODE.BOSS_APPEAR2_BACK);
					} else {
						boss.ModeChange (BattleDefine.CHARA_MODE.BOSS_APPEAR_BACK);
					}
				}

				while (m_ModeTime - beginTime < 3.667f) {
					yield return null;
				}

				GameObject.Destroy (frontCutin.gameObject);

				SA.m_SoundManagerCtrl.PlayBGM (Map.BattleStageParam.m_BgmId, 1.0f, Map.BattleStageParam.m_ReplayBgm);
				// BGM_Change

				// カメラを戻す
				m_Camera.MoveTo (defaultCameraPos, 1.0f, 1.5f);
				yield return new WaitForSeconds (1.5f);
				m_Camera.LookTarget = m_Player;
				for (int i = 0; i < Map.BossEnemies.Count; ++i) {
					var boss = Map.BossEnemies [i];
					boss.ModeChange (BattleDefine.CHARA_MODE.WAIT);
				}
			}
			else {
				SA.m_SoundManagerCtrl.PlayBGM (Map.BattleStageParam.m_BgmId, 1.0f, Map.BattleStageParam.m_ReplayBgm);
				yield return new WaitForSeconds (1.5f);
			}

			// The start call is skipped only on defense maps beyond stage 1.
			if (m_StageNo == 1 || Map.CurrentMapParam.m_ClearCondition != BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE) {
				m_Player.ModeChange (BattleDefine.CHARA_MODE.START_CALL);
				ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.START_CALL);
			}
		}
		else if (isGimmickWave) {
			m_BattleUI.PlayWipeAnimation (OpenWipeType);

			m_Player.ModeChange (BattleDefine.CHARA_MODE.START_WAVE_IN);
			yield return new WaitForSeconds (0.2f);

			ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.START_WAVE_IN);
			yield return new WaitForSeconds (1.3f);

			// ギミックの中心位置
			Vector3 pos = Vector3.zero;
			// The camera targets the defended gimmicks' average position at a fixed height of 0.5
			// while lensing and zooming in. This needs at least one gimmick in the clear
			// condition.
			for (int i = 0; i < Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks.Count; ++i) {
				var gimmick = Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks [i];
				Vector3 gimmickPos = gimmick.transform.position;
				gimmickPos.y = 0.5f;
				pos += gimmickPos;
			}
			pos /= (float)Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks.Count;

			// カメラを戻す場所
			Vector3 defaultCameraPos = m_Camera.transform.position;

			// ギミックカメラ演出
			m_Camera.LookTarget = null;
			m_Camera.MoveTo (pos, 1.0f, 1.5f);
			m_Camera.LensTo (m_Camera.DefaultLens, 1.0f, 1.5f);
			m_Camera.ZoomTo (16.0f, 1.0f, 1.8f);
			yield return m_WaitOneSeconds;

			// 最初のステージのギミックカメラ演出後に一度だけステージギミック会話を再生する
			if (m_StageNo == 1) {
				m_IsEnableAdvFromExternal = true;

				if (m_AdvSkipFlg == true) {
					m_IsEnableAdvFromExternal = false;
				} else if (AdventureConst.mfIsExistMainScenario (SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.FirstGimmick)) {
					Instance.PlayAdvFromExternal (AdventureConst.mfGetMainScenarioName (SVO.battle_quest.m_battle_quest_mast_VO, AdventureConst.enBattleScenario.FirstGimmick));
				}

				while (m_IsPlayingAdvFromExternal) {
					if (m_AdventureCtrl.IsFinished()) {
						m_AdventureCtrl.Release();
						m_IsPlayingAdvFromExternal = false;
						break;
					}
					yield return null;
				}
				m_IsEnableAdvFromExternal = false;
				if (BattleUI.Instance.LeftButtonPanel != null && BattleUI.Instance.LeftButtonPanel.ignoreParentGroups == false ) {
					BattleUI.Instance.LeftButtonPanel.ignoreParentGroups = true;
				}
			}

			// BGM_Change 防衛ステージは防衛対象のカットインを挟む
			if (Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE)
			{
				var frontCutin = BattleUtili.ShowCutInEffect ("DefenseAppear", null, true
					, (obj) => {
					}
				);
				BattleEffectDefenseNameCutIn frontCutinBossName = frontCutin as BattleEffectDefenseNameCutIn;

				Instance.SoundManager.PlaySe2D ("jingle004015");

				var gimmick = Instance.Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks[0];
				frontCutinBossName.SetDefenseNameText (gimmick.CharaName, gimmick.NameRuby);

				yield return new WaitForSeconds (2.0f);
				frontCutinBossName.Open ();
				Instance.SoundManager.PlaySe2D ("se282");

				yield return new WaitForSeconds (1.3f);
				frontCutinBossName.Close ();

				yield return new WaitForSeconds (0.367f);

				// Effect消えるので、BGM戻す
				GameObject.Destroy (frontCutin.gameObject);
				frontCutinBossName = null;

				SA.m_SoundManagerCtrl.PlayBGM (Map.BattleStageParam.m_BgmId, 1.0f, Map.BattleStageParam.m_ReplayBgm);
				// BGM_Change
			}

			// カメラを戻す
			const float waitTime = 1.5f;
			m_Camera.MoveTo (defaultCameraPos, 1.0f, 1.5f);
			m_Camera.LensTo (m_Camera.DefaultLens, 1.0f, 1.5f);
			m_Camera.ZoomTo (m_Camera.DefaultZoom, 1.0f, 1.5f);

			yield return new WaitForSeconds (waitTime);
			m_Camera.LookTarget = m_Player;
			m_Player.ModeChange (BattleDefine.CHARA_MODE.START_CALL);
			ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.START_CALL);

		}
		else if (isFirstWave) {
			// First wave: after the wipe, the controlled player enters and any on-entry tutorial
			// runs before companions follow.
			m_BattleUI.PlayWipeAnimation (OpenWipeType);

			yield return new WaitForSeconds (0.5f);

			m_Player.ModeChange (BattleDefine.CHARA_MODE.START_WAVE_IN);
			yield return new WaitForSeconds (0.2f);

			// FirstMap
			// チュートリアルの先取り実行
			tutorial_battle_mast_VO tutorial_on_entry_player = tutorial_battle_mast_Proxy.GetTutorialBattle (SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, m_Map.CurrentMapIndex + 1 , (int)tutorial_battle_mast_Proxy.playTimingIds.PLAYTIMING_ON_ENTRY_PLAYER);
			if (tutorial_on_entry_player != null) {
				yield return StartCoroutine (m_TutorialCtrl.CoPlayTutorial (tutorial_on_entry_player));
			}

			ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.START_WAVE_IN);
			yield return new WaitForSeconds (1.3f);
			m_Player.ModeChange (BattleDefine.CHARA_MODE.START_CALL);
			ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.START_CALL);
		}
		else {
			m_BattleUI.PlayWipeAnimation (OpenWipeType);

			// A stage re-entered after a fall uses the fall entrance for the player and the NPCs.
			if (m_BackStageByFall) {
				m_Player.ModeChange (BattleDefine.CHARA_MODE.FALL_WAVE_IN);
			}
			else {
				m_Player.ModeChange (BattleDefine.CHARA_MODE.START_WAVE_IN);
			}
			yield return new WaitForSeconds (0.2f);

			// チュートリアルの先取り実行
			tutorial_battle_mast_VO tutorial_on_entry_player = tutorial_battle_mast_Proxy.GetTutorialBattle (SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, m_Map.CurrentMapIndex + 1 , (int)tutorial_battle_mast_Proxy.playTimingIds.PLAYTIMING_ON_ENTRY_PLAYER);
			if (tutorial_on_entry_player != null) {
				yield return StartCoroutine (m_TutorialCtrl.CoPlayTutorial (tutorial_on_entry_player));
			}

			if (m_BackStageByFall) {
				ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.FALL_WAVE_IN);
			}
			else {
				ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.START_WAVE_IN);
			}
			yield return new WaitForSeconds (1.3f);

			if (Map.IsBoss) {
				for (int i = 0; i < Map.BossEnemies.Count; ++i) {
					var boss = Map.BossEnemies [i];
					boss.ModeChange (BattleDefine.CHARA_MODE.WAIT);
				}
			}
		}
		// Coop barrier at phase 20, with the same frame-counted 60 timeout as the loading barrier.
		// Here completion needs a phase of exactly 20.
		if (SVO.battle_coop_party != null) {
			SA.m_PhotonNetworkCtrl.UpdatePlayerPhaseEverywhere(20);
			for(int i=0; i<SVO.battle_coop_party.sub_players.Count; ++i){
				if (SVO.battle_coop_party.sub_players[i].npc) {
					SVO.battle_coop_party.sub_players[i].phase = 20;
				}
			}
			bool isEnd = false;
			float timeout = 0.0f;
			while (!isEnd) {
				if (timeout > 60.0f) {
					for (int i=0; i < SVO.battle_coop_party.sub_players.Count; ++i) {
						if (SVO.battle_coop_party.sub_players [i].phase < 20) {
							SVO.battle_coop_party.sub_players[i].npc = true;
							SVO.battle_coop_party.sub_players [i].phase = 20;
						}
					}
				}
				timeout += Time.fixedDeltaTime;
				yield return null;
				isEnd = SVO.battle_coop_party.sub_players.TrueForAll (x => { return x.phase == 20; });
			}
		}

		bool isUIWait = false;
		// The round call is timed with its sound effects: boss waves take 1.4 seconds and first
		// waves 1.4 seconds. Gimmick and last waves wait 1.4 seconds without a call.
		if (isBossWave) {

			if (needShowCondition == true) {
				m_BattleUI.ShowBattleCondition ();
			}
			BattleUtili.ShowCutInEffect ("RoundCall", "boss_round_call");
			SoundManager.PlaySe2D ("se004_a");
			yield return new WaitForSeconds (0.3f);
			SoundManager.PlaySe2D ("se004_a");
			yield return new WaitForSeconds (0.3f);
			SoundManager.PlaySe2D ("se004_b");
			yield return new WaitForSeconds (0.8f);
			isUIWait = true;

		}
		else if (isFirstWave) {
			if (needShowCondition == true) {
				m_BattleUI.ShowBattleCondition ();
			}
			
			// FirstMapの場合はRoundの再生に合わせてミッション表示
			BattleUtili.ShowCutInEffect ("RoundCall", "round_call");
			SoundManager.PlaySe2D ("se004_a");
			yield return new WaitForSeconds (0.3f);
			SoundManager.PlaySe2D ("se004_a");
			yield return new WaitForSeconds (0.3f);
			SoundManager.PlaySe2D ("se004_a");
			yield return new WaitForSeconds (0.3f);
			SoundManager.PlaySe2D ("se004_a");
			yield return new WaitForSeconds (0.3f);
			SoundManager.PlaySe2D ("se004_b");
			yield return new WaitForSeconds (0.2f);
			isUIWait = true;
		}
		else if (isGimmickWave || isLastWave) {
			if (needShowCondition == true) {
				m_BattleUI.ShowBattleCondition ();
			}
			// GimmickMapの場合はいい感じに待機
			yield return new WaitForSeconds (1.4f);
			isUIWait = true;
		}

		m_BattleUI.Fade (true, 1.0f, false, false);

		if (isUIWait) {
			yield return m_WaitOneSeconds;
		}

		// The stage is recorded as reached only here, at the end of its intro.
		if (IsNewEntryStage) {
			m_ReachStageNoMax = m_StageNo;
		}
		// Releases the loading freeze and applies the auto speed to Time.timeScale and the delta
		// cap.
		Instance.GameTimeScaleCtrl.Set (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 1.0f, -1.0f);
		Time.timeScale = DefaultTimeScale;

		// Entering a wave with auto already on counts as using auto for the result.
		if (AutoMode != AUTO_MODE.NON)
		{
			m_IsUseAuto = true;
		}
		UnityEngine.Time.maximumDeltaTime = 0.2f / DefaultTimeScale;

		m_Player.ModeChange (BattleDefine.CHARA_MODE.WAIT);
		ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.WAIT);

		// 全員に適用
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			var player = m_AllPlayers [i];
			player.NoGameTimeScale = false;
		}
		for (int i = 0; i < Enemies.Count; ++i) {
			var enemy = Enemies [i];
			enemy.NoGameTimeScale = false;
		}
		for(int i = 0; i < Map.Gimmicks.Count; ++i)
		{
			var gimmick = Map.Gimmicks[i];
			gimmick.NoGameTimeScale = false;
		}

		// ステージ開始時のチュートリアル
		tutorial_battle_mast_VO tutorial_on_start_wave = tutorial_battle_mast_Proxy.GetTutorialBattle (SVO.battle_quest.chapter_id, SVO.battle_quest.quest_id, m_Map.CurrentMapIndex + 1 , (int)tutorial_battle_mast_Proxy.playTimingIds.PLAYTIMING_ON_START_WAVE );
		if (tutorial_on_start_wave != null) {
			StartCoroutine(m_TutorialCtrl.CoPlayTutorial(tutorial_on_start_wave));
		}

		ModeChange(MODE.BATTLE_LOOP);
	}

	/// <summary>
	/// Wave退場処理 案内
	/// </summary>
	IEnumerator CoroutineWaveOutGuid()
	{
		// After the go guide has shown for one second, the mode moves on only if it is still the
		// waiting mode; a death or other change during that second keeps it from resuming.
		m_BattleUI.ShowGuidGo(Map.BattleStageParam.m_ReverseScroll);
		yield return m_WaitOneSeconds;

		if (m_Mode == MODE.STAGE_OUT_GUID_WAIT) {
			ModeChange (MODE.STAGE_OUT_GUID_LOOP);
		}
	}

    /// <summary>
    /// Wave退場処理
    /// </summary>
    IEnumerator CoroutineWaveOut()
    {
		// Input is blocked, the party walks out toward the scroll direction while the wipe closes,
		// and after one second the stage buffs are dropped and the next stage loads with the
		// m_StageNo that ClearStage set.
		BattleCamera.ResetZoom(0.2f);
		BattleCamera.ResetOnStage();

		m_BattleUI.UICanvasGroup.blocksRaycasts = false;

		// 退場方向はスクロール方向に合わせる
		bool isLeft = Map.BattleStageParam.m_ReverseScroll;
		ReleaseThrowChildFieldPlayer ();
		m_Player.IsLeft = isLeft;
		m_Player.ModeChange(BattleDefine.CHARA_MODE.WAVE_OUT);
		ModeChangeFriendAndPhotonNpc (BattleDefine.CHARA_MODE.WAVE_OUT, isLeft);

		m_BattleUI.PlayWipeAnimation(CloseWipeType, false);
		yield return m_WaitOneSeconds;

		m_BattleUI.HideGuidGo(Map.BattleStageParam.m_ReverseScroll);
		OnStagetOut ();
		ModeChange (MODE.LOAD_INIT);
    }

	IEnumerator CoroutineStageFallOut()
	{
		// Waits for the controlled player's fall to finish before closing the wipe and reloading
		// the stage lowered by BackStage.
		while (!Player.IsFallEnd) {
			yield return null;
		}
		m_BattleUI.PlayWipeAnimation (CloseWipeType,false);
		yield return m_WaitOneSeconds;

		BattleCamera.ResetZoom (0.2f);
		BattleCamera.ResetOnStage ();

		ReleaseThrowChildFieldPlayer ();
		OnStagetOut ();
		ModeChange (MODE.LOAD_INIT);
	}

	/// <summary>
	/// ステージ退場時に次ステージへ持ち越さないバフを外す
	/// </summary>
	void OnStagetOut()
	{
		// Removes only buffs with the NEXT_STAGE_DELETE_BUFF id; other buffs persist across
		// stages.
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			var player = m_AllPlayers [i];
			if (player.Buff != null) {
				player.Buff.DetachBuff (BattleDefine.BUFF_ID.NEXT_STAGE_DELETE_BUFF);
			}
		}
	}

	/// <summary>
	/// Decides game over in order: a lost map ends the game; in coop, only the local player's death
	/// ends it; switching disabled ends it; a target still alive continues; otherwise the game
	/// continues only while some background player is alive. Losing a force-lose map counts as a
	/// clear: result clear, then the force-lose clear sequence.
	/// </summary>
	IEnumerator CoroutinePlayerDead(BattleCharacterBase target)
	{
		// ゲームオーバーか判定
		bool isGameOver = true;
		if (Map.IsLose) {
			isGameOver = true;
		}
		else if (IsCoop) {
			isGameOver = m_Player.IsDead;
		}
		else if (IsDisableChange) {
			// 切り替えボタン禁止中
			isGameOver = true;
		}
		else if (target != null && !target.IsDead ) {
			isGameOver = false;
		}
		else {
			// 控えに生存者がいるか
			for (int i = 0; i < m_BackGroundPlayers.Count; ++i) {
				var player = m_BackGroundPlayers [i];
				if (!player.IsDead) {
					isGameOver = false;
					break;
				}
			}
		}

		if (isGameOver) {
			ModeChange(MODE.PLAYER_DEAD_END);
			m_BattleUI.UICanvasGroup.blocksRaycasts = false;
		}
		else {
			ModeChange(MODE.BATTLE_LOOP_DEAD);
		}

		if (isGameOver && Map.CurrentMapParam != null && Map.CurrentMapParam.m_ForceLoseBattle) {
			SetResult ("clear");
		}

		// The game-over decision is already applied to the mode before this waits for the death
		// presentation.
		yield return StartCoroutine(CoroutinePlayerBreak(target, isGameOver));

		if (isGameOver) {
			if (Map.CurrentMapParam != null && Map.CurrentMapParam.m_ForceLoseBattle) {
				ModeChange (MODE.CLEAR);
				StartCoroutine (CoroutineForceLoseClear ());
			} else {
				// A normal defeat goes through the gold shop refresh into the game-over screen.
				ModeChange (MODE.GOLD_SHOP_LIST_API_INIT);
			}
		} else {
			ModeChangeBattleLoop ();
		}
	}

	/// <summary>
	/// Solo only: for the controlled player's death or any game over, the camera zooms to 80% in
	/// slow motion at a quarter of the auto speed. Gimmicks hold the shot for 0.5 seconds and
	/// others for 0.25. The camera and time are then restored.
	/// </summary>
	IEnumerator CoroutinePlayerBreak(BattleCharacterBase target, bool isGameOver)
	{
		if (!IsCoop)
		{
			if (target == m_Player || isGameOver) {
				// ズーム
				m_Camera.LookTarget = target;
				while (target.IsCutIn || target.IsHitStop) {
					yield return null;
				}
				Time.timeScale = 0.25f * DefaultTimeScale;
				Vector3 offset = m_Camera.LookOffset;
				m_Camera.LookOffset = new Vector3(0.0f,1.0f,0.0f);
				m_Camera.ZoomTo (m_Camera.DefaultZoom * 0.8f, 0.05f);
				if (target.CharacterType == BattleCharacterBase.CHARACTER_TYPE.GIMMICK) {
					yield return new WaitForSeconds (0.5f);
				} else {
					yield return new WaitForSeconds (0.25f);
				}
				m_Camera.ZoomTo (m_Camera.DefaultZoom, 0.4f);
				yield return new WaitForSeconds (0.1f);
				m_Camera.LookOffset = offset;
				m_Camera.LookTarget = m_Player;
				Time.timeScale = DefaultTimeScale;
				UnityEngine.Time.maximumDeltaTime = 0.2f / DefaultTimeScale;
			}
		}

		// Gimmicks wait a fixed 2 seconds. Others wait until their death animation ends, or until
		// a surviving target leaves its damage state.
		if (target as BattleGimmick != null)
		{
			yield return new WaitForSeconds(2.0f);
		}
		else {
			while (target != null && ((target.IsDead && !target.IsDeadEnd) || (!target.IsDead && target.IsDamage))) {
				yield return null;
			}
		}
	}

	/// <summary>
	/// Freezes game time through SYSTEM_PAUSE and blocks UI input. After one second it enters the
	/// same shop-refresh path as a defeat.
	/// </summary>
	IEnumerator CoroutineTimeUp()
	{
		ModeChange(MODE.PLAYER_DEAD_END);
		m_BattleUI.UICanvasGroup.blocksRaycasts = false;

		Instance.GameTimeScaleCtrl.SetAndAllClear (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 0.0f, -1.0f, false);
	
		yield return m_WaitOneSeconds;
		ModeChange(MODE.GOLD_SHOP_LIST_API_INIT);

		yield break;
	}

	/// <summary>
	/// The result is recorded as clear before the show starts. The game scale is set to 0.25 with
	/// Time.timeScale at 1, so any auto speed is dropped, and BGM fades out over 2 seconds.
	/// </summary>
	IEnumerator CoroutineLastEnemyDestroy(BattleCharacterBase enemy)
	{
		// 結果画面反映
		SetResult ("clear");

		// 少し間をいれる
		yield return null;

		// 全キャラのゲーム内タイムスケールを有効にする
		for (int i = 0; i < Enemies.Count; ++i) {
			Enemies [i].NoGameTimeScale = false;
		}
		for (int i = 0; i < FieldPlayers.Count; ++i) {
			FieldPlayers [i].NoGameTimeScale = false;
		}

		m_BattleUI.Fade (false, 0.0f, false, false);

		Instance.GameTimeScaleCtrl.SetAndAllClear (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 0.25f, -1.0f, false);

		Time.timeScale = 1.0f;
		SoundManager.PlaySe2D ("se003");
		SA.m_SoundManagerCtrl.SetFadeCategoryVolume (Adx2Const.CATEGORY.BGM,0.0f,2.0f);

		// With a last enemy, all enemies freeze for 0.375 seconds and the camera closes to 80% on
		// that enemy for 2.5 seconds. FinishAtHighPlace lifts the look offset to the enemy's
		// height and is consumed afterwards.
		m_Player.SetHitStop(0.375f, Vector3.zero);
		{
			BattleEffectBase focusLine;
			// 最後の敵がいる場合は敵にカメラを寄せる
			if (enemy != null)
			{
				for (int i = 0; i < Enemies.Count; ++i)
				{
					var e = Enemies[i];
					e.SetHitStop(0.375f, new Vector3(0,0,0));
				}

				focusLine = BattleUtili.ShowCutInEffect ("Focus_line", null, true, (obj) => {
					OnComleteEffect(obj);
					obj.DestroySelf(false);
				});

				Vector3 offset = m_Camera.LookOffset;
				m_Camera.LookTarget = enemy;
				if(m_Camera.FinishAtHighPlace)
				{
					m_Camera.LookOffset = new Vector3(0.0f,enemy.transform.position.y,0.0f);
				}
				else{
					 m_Camera.LookOffset = new Vector3(0.0f,1.0f,0.0f);
				}
				m_Camera.ZoomTo(m_Camera.DefaultZoom * 0.8f, 0.2f);
				yield return new WaitForSeconds(2.5f);

				if(m_Camera.FinishAtHighPlace)
				{
					m_Camera.ResetLookOffset();
				}
				else{
					m_Camera.LookOffset = offset;
				}
				m_Camera.LookTarget = m_Player;
				m_Camera.ZoomTo(m_Camera.DefaultZoom, 0.4f);

				m_Camera.FinishAtHighPlace = false;
			}
			else{
				focusLine = BattleUtili.ShowCutInEffect ("Focus_line", null, true, (obj) => {
					OnComleteEffect(obj);
					obj.DestroySelf(false);
				});
			
				yield return new WaitForSeconds(2.5f);
			}

			// BGM_Change
			// stop
			SA.m_SoundManagerCtrl.StopAllBGM ();

			// Music stops and game time returns to normal. After one more second the volume is
			// reset and the clear sequence starts.
			Instance.GameTimeScaleCtrl.Set (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 1.0f, -1.0f);
			focusLine.SetEnd();
		}
		m_Camera.LookTarget = m_Player;
		yield return m_WaitOneSeconds;
		SA.m_SoundManagerCtrl.ResetSubVolume ();

		Instance.GameTimeScaleCtrl.Set (BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE, 1.0f, -1.0f);
		ModeChange(MODE.CLEAR);
		StartCoroutine (CoroutineClear ());
	}

    /// <summary>
    /// クリア演出
    /// </summary>
    /// <returns></returns>
    IEnumerator CoroutineClear()
    {
		// Plays the clear jingle and requests the clear UI if needed. It sets living controlled
		// players and NPCs to CLEAR while the UI loads, then waits for the UI's open animation to
		// finish.
		SA.m_SoundManagerCtrl.PlayBGM("bgm004003", 1.0f, false);

		if (m_GameClear == null) {
			ResourceUtil.LoadBattlePrefab ("BattleUIGameClear", (sName, prefab) => {
				m_GameClear = Instantiate(prefab).GetComponent<BattleUIGameClear>();
				m_GameClear.transform.SetParent(UIParent, false);
			});
		}

		// 生存している操作キャラとNPCをクリア状態にする
		ReleaseThrowChildFieldPlayer ();
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			var player = m_AllPlayers [i];
			if (player.IsDead) {
				continue;
			}
			if (player == m_Player || player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_NPC || player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.NPC) {
				player.ModeChange (BattleDefine.CHARA_MODE.CLEAR);
			}
		}

		while (m_GameClear == null) {
			yield return null;
		}
        m_GameClear.Open();
        while (!m_GameClear.IsFinish()) {
            yield return null;
        }

		CoroutineClearCommon (false);
	}

	IEnumerator CoroutineForceLoseClear()
	{
		// Force-lose clear skips the normal clear animation: it closes the wipe and ends the clear
		// UI immediately.
		m_BattleUI.PlayWipeAnimation (CloseWipeType,false);
		yield return m_WaitOneSeconds;

		if (m_GameClear == null) {
			ResourceUtil.LoadBattlePrefab ("BattleUIGameClear", (sName, prefab) => {
				m_GameClear = Instantiate(prefab).GetComponent<BattleUIGameClear>();
				m_GameClear.transform.SetParent(UIParent, false);
			});
		}
		while (m_GameClear == null) {
			yield return null;
		}
		m_GameClear.ForceEnd();
		while (!m_GameClear.IsFinish()) {
			yield return null;
		}

		CoroutineClearCommon (true);
		yield break;
	}

	/// <summary>
	/// Not a coroutine despite the name. Skipped adventure scenes go straight to finalize.
	/// Otherwise a clear adventure scene plays first if the quest has one, overlaid for force-lose
	/// clears.
	/// </summary>
	void CoroutineClearCommon(bool isForceLoseClear)
	{
		SA.m_SoundManagerCtrl.StopAllBGM();
		SA.m_SoundManagerCtrl.ResetSubVolume (Adx2Const.CATEGORY.BGM);

		// ADV演出OR結果へ
		if (m_AdvSkipFlg == true) {
			ModeChange (MODE.FINALIZE);
		} else if (AdventureConst.mfIsExistMainScenario (QuestMast, AdventureConst.enBattleScenario.Clear)) {
			m_RequestAdvParam = new RequestAdvParam () {
				ScenarioType = AdventureConst.enBattleScenario.Clear,
				RestoreBgm = null,
				OnFinishedCallback = ChangeFinalizeMode,
				IsOverlay = isForceLoseClear
			};
			ModeChange (MODE.ADV_INIT);
		} else {
			ModeChange (MODE.FINALIZE);
		}
	}

	/// <summary>
	/// 失敗演出
	/// </summary>
	/// <returns></returns>
	IEnumerator CoroutineMissionFailed()
	{
		// BGM
		SA.m_SoundManagerCtrl.PlayBGM("bgm004009", 1.0f, false);

		// ゲームオーバー時の負けセリフを流す
		var voiceKey = Player.m_BattleVoice.GetRandomVoice("Retire");
		// The retire voice plays only when the character has one. The result is recorded as abort
		// for a retire and failure otherwise. Time.timeScale is then set to 0, and the failure
		// animation must finish before the close button is accepted.
		if(!string.IsNullOrEmpty(voiceKey)){
			Instance.SoundManager.PlayVoice2D (voiceKey, 1.0f, 1.0f);
		}
		m_GameOver.ShowGameOver(BattleUIGameOver.SHOW_MODE.FAILED_CLOSE);

		SetResult(m_Retired?"abort":"failure");

		Time.timeScale = 0.0f;
		m_GameOver.ShowMissionFailed();
		while (!m_GameOver.IsFinishedFailedAnim()) {
			yield return null;
		}
		ModeChange(MODE.GAME_OVER_FAILED_INPUT_WAIT);
	}

    /// <summary>
    /// 完全に失敗を
    /// </summary>
    IEnumerator CoroutineMissionFailedEnd()
	{
		// Closes with a wipe and finalises once the wipe animation ends.
		m_GameOver.ShowMissionFailedEnd();

		m_BattleUI.PlayWipeAnimation (CloseWipeType,true);

		while (!m_BattleUI.IsEndWipeAnimation) {
			yield return null;
		}
		ModeChange(MODE.FINALIZE);
	}

	/// <summary>
	/// ユニットIDからキャラクター参照
	/// </summary>
	/// <param name="unitId">Unit identifier.</param>
	public BattleCharacterBase GetCharacterByUnitId(short unitId)
	{
		// Unit ids are banded: below 100 they index FieldPlayers directly; below 2000 they match
		// an enemy's UnitId; anything else matches a gimmick. For example, 1 is the second field
		// player and 150 is looked up among enemies.
		if (unitId < 100) {
			return FieldPlayers [unitId];
		} else if (unitId < 2000) {
			return Enemies.Find ((x) => {
				return x.UnitId == unitId;
			});
		} else {
			return Map.Gimmicks.Find((x) => {
				return x.UnitId == unitId;
			});
		}
	}

	/// <summary>
	///  back groundキャラクターを対象をもとめる
	/// </summary>
	public BattlePlayer GetSwitchCharacter(int index)
	{
		// Returns null for an index past the background list.
		if(m_BackGroundPlayers.Count<=index){
			return null;
		}
		return m_BackGroundPlayers [index];
	}

    /// <summary>
    /// プレイヤーのサポートキャラと交代
    /// </summary>
    /// <param name="index"></param>
	public int SwitchPlayer(int index)
    {
		// 自動切替えによる生存ﾁｪｯｸ
		if (index < 0)
		{
			// A negative index means automatic replacement: the first living background player is
			// chosen, or -1 is returned when none is alive. An explicit index must be a valid
			// background slot and is not checked for death.
			for(int i=0;i<m_BackGroundPlayers.Count;++i){
				if(!m_BackGroundPlayers[i].IsDead)
				{
					index=i;
					break;
				}
			}
		}

		// 生存が確認できない場合は切り替え処理を終了させる
		if(index < 0)
		{
			return -1;
		}

		// The players swap places: the outgoing player takes the background slot, and the incoming
		// one becomes m_Player and field entry 0. The camera loses its target until
		// OnSwitchInPlayer runs. IsSwitching blocks the stage exit check meanwhile.
		SwitchOutPlayer = m_Player;
        m_Player = m_BackGroundPlayers[index];
        m_BackGroundPlayers[index] = SwitchOutPlayer;
        m_Player.IsLeft = SwitchOutPlayer.IsLeft;

        //見える隠れるに関する処理と同期の取りかた
		BattleCamera.LookTarget = null; //見えなくなるので参照されないように
        SwitchOutPlayer.SwitchBackGround(false, index, SwitchOutPlayer.MotionCenterPos);
		m_Player.SwitchBackGround(true, index, SwitchOutPlayer.MotionCenterPos);

		IsSwitching = true;
		m_FieldPlayers [0] = m_Player;

		// UIも変更
		BattleUI.Instance.SwitchReset (m_Player, SwitchOutPlayer, index);

		return index;
    }

	/// <summary>
	/// リトライする前提でプレイヤー強制切り替え
	/// </summary>
	public void SwitchPlayerForRetry(int index) {
		// Completes a switch immediately by running both end callbacks, then hides the outgoing
		// player's mini HP and resets its facing.
		SwitchPlayer (index);
		OnSwitchOutPlayer (SwitchOutPlayer);
		OnSwitchInPlayer (m_Player);

		if (SwitchOutPlayer.BattleUiMiniHp != null) {
			SwitchOutPlayer.BattleUiMiniHp.Close ();
		}
		SwitchOutPlayer.IsLeft = false;
	}

	void OnSwitchOutPlayer(BattleCharacterBase player)
	{
	}

	/// <summary>
	/// Clears the switching state and points the camera at the new controlled player.
	/// </summary>
	void OnSwitchInPlayer(BattleCharacterBase player)
	{
		IsSwitching = false;
		BattleCamera.LookTarget = m_Player;
	}

	/// <summary>
	/// Deaths and losses both run the same game-over decision.
	/// </summary>
	void OnDeadPlayer(BattleCharacterBase player)
	{
		StartCoroutine(CoroutinePlayerDead(player));
	}

	public void OnLosePlayer(BattleCharacterBase player)
	{
		StartCoroutine(CoroutinePlayerDead(player));
	}

	public void OnBreakPlayer(BattleCharacterBase player)
	{
		// Plays the break presentation without the game-over decision.
		StartCoroutine(CoroutinePlayerBreak(player, false));
	}

	public void OnLastEnemyDestroy(BattleCharacterBase player)
	{
		// The map is cleared here, so ClearMap is not used, and the finish show focuses on the
		// given character.
		m_Map.ClearMap ();
		ModeChange(MODE.CLEAR);
		StartCoroutine(CoroutineLastEnemyDestroy(player));
	}

	/// <summary>
	/// Ignored during events (unless paused by a tutorial), before any game time has passed, and
	/// while the controlled player is dead. Pressing while the menu is open and looping closes it;
	/// otherwise the menu opens.
	/// </summary>
	public void OnPauseMenu()
	{
		// イベント中はポーズを死守
		if (!IsTutorialPause && IsEvent)
		{
			return;
		}
		// 開始演出以前はポーズを死守
		if (m_GameTime <= 0) {
			return;
		}
		// プレイヤー死んだらポーズさせない
		if (m_Player.IsDead) {
			return;
		}

		if (m_PauseMenuCtrl != null &&
			m_PauseMenuCtrl.IsOpen() &&
			m_PauseMode == PAUSE_MODE.PAUSE_LOOP) {
			OnPauseMenuReturn ();
		}
		else {
			StartCoroutine(WaitForPauseLoading());
		}
	}

	private void OnAndroidBackKeyOrApplicationPause()
	{
		// バトル作成前は無視
		// バトルポーズ中は無視
		// 操作不能は無視
		if (IsPause || m_BattleUI == null || !m_BattleUI.IsAlphaFade || Player == null || Player.IsSuperSkill ) {
			return;
		}

		OnPauseMenu ();
	}		

	private void OnApplicationPause( bool appPause )
	{
		// The flag is not checked, so both suspend and resume route here.
		OnAndroidBackKeyOrApplicationPause ();
	}

	public void OnPauseMenuReturn()
	{
		// イベント中はポーズを死守
		if (!IsTutorialPause && IsEvent)
		{
			return;
		}

		// Restarts the go-guide loop that WaitForPauseLoading stopped, moves the tutorial panel
		// back under the battle UI, and lets the pause switch finish closing.
		if (m_BattleUI.CurrentGuidGoType == BattleUI.GuidGoType.Open) {
			SoundManager.PlaySe2D("se048", 1.0f, 1.0f);
		}
		if (m_PauseMenuCtrl != null) {
			m_PauseMenuCtrl.CloseRq (null);
		}

		// チュートリアルのオブジェクトを元の親に戻す
		if (BattleUI.Instance.LeftButtonPanel != null) {
			BattleUI.Instance.LeftButtonPanel.transform.SetParent (m_BattleUI.UICanvasGroup.transform, false);
		}

		PauseModeChange(PAUSE_MODE.PAUSE_CLOSE_LOOP);
	}

	public void OnPauseMenuRetire()
	{
		// イベント中はポーズを死守
		if (IsEvent)
		{
			return;
		}

		m_PauseMenuCtrl.CloseRq(null);

		// チュートリアルのオブジェクトを元の親に戻す
		if (BattleUI.Instance.LeftButtonPanel != null) {
			BattleUI.Instance.LeftButtonPanel.transform.SetParent (m_BattleUI.UICanvasGroup.transform, false);
		}

		PauseModeChange(PAUSE_MODE.PAUSE_CLOSE_LOOP_TO_RETIRE);
	}

	public void OnAuto()
	{

		if (SA.m_HadoopLogManager != null) {
			// Logs the mode before it changes. Modes cycle NON, SPEED_1, SPEED_2 and back to NON;
			// in coop the setter ignores the change. Time.timeScale changes only when not paused,
			// while the delta cap always updates.
			SA.m_HadoopLogManager.Add ("BATTLE_CLICK_AUTO", "type_id", ((int)AutoMode).ToString());
		}

		if (AutoMode == AUTO_MODE.SPEED_2)
		{
			AutoMode = AUTO_MODE.NON;
		}
		else
		{
			AutoMode = AutoMode + 1;
		}

        SoundManager.PlaySe2D("se274", 1.0f, 1.0f);
        if (m_PauseMode == PAUSE_MODE.NONE)
        {
            Time.timeScale = DefaultTimeScale;
        }
		UnityEngine.Time.maximumDeltaTime = 0.2f / DefaultTimeScale;

		m_BattleUI.OnChangeAutoMode(AutoMode);
	}

	public void OnGameOverReturn()
	{
		// Each game-over button acts only in GAME_OVER_LOOP, which guards against taps while the
		// screen animates.
		if (m_Mode == MODE.GAME_OVER_LOOP) {
			SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CLOSE_WINDOW);
			m_GameOver.ShowGameOver (BattleUIGameOver.SHOW_MODE.FAILED_CLOSE);
			ModeChange (MODE.GAME_OVER_CLOSE_TO_ESCAPE_CONFIRM_DIALOG);
		}
	}

	public void OnGameOverContinueSilver()
	{
		if (m_Mode == MODE.GAME_OVER_LOOP) {
			SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.SUB_MENU);
			m_GameOver.ShowGameOver (BattleUIGameOver.SHOW_MODE.FAILED_CLOSE);
			ModeChange (MODE.GAME_OVER_CLOSE_TO_CONTINUE_SILVER_CONFIRM_DIALOG);
		}
	}
	public void OnGameOverContinueGold()
	{

		if (m_Mode == MODE.GAME_OVER_LOOP) {
			// With too little gold, this shows either an error dialog or the shop offer, depending
			// on the OBT flag; otherwise it shows the gold confirmation.
			if (SVO.user_data.gold_coin < SVO.gold_shop.GetCost(GoldShopListVO.CATEGORY.CONTINUE_GAME)) {
				SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.SUB_MENU);
				m_GameOver.ShowGameOver (BattleUIGameOver.SHOW_MODE.FAILED_CLOSE);
				if (SVO.common_defines.is_obt_progress) {
					SA.m_CommonDialogCtrl.OpenShopOBTError(() => { ModeChange(MODE.GAME_OVER_INIT); });
				} else {
					ModeChange (MODE.GAME_OVER_CLOSE_TO_SHOP_DIALOG);
				}
			} else {
				SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.SUB_MENU);
				m_GameOver.ShowGameOver (BattleUIGameOver.SHOW_MODE.FAILED_CLOSE);
				ModeChange (MODE.GAME_OVER_CLOSE_TO_CONTINUE_GOLD_CONFIRM_DIALOG);
			}
		}
	}

	public void OnGameOverFailedClose()
	{
		// Accepted only after the failure animation, in GAME_OVER_FAILED_INPUT_WAIT.
		if (m_Mode == MODE.GAME_OVER_FAILED_INPUT_WAIT) {
			SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CLOSE_WINDOW);
			ModeChange(MODE.GAME_OVER_FAILED_END_INIT);
		}
	}

	public void ResetCombo()
	{
		// Zeroing the time as well keeps ComboTimeRate at 0 after a reset.
		m_ComboTime = 0;
		m_ComboNum = 0;
	}

	public void AddCombo(int count)
	{
		// A non-positive count with no running combo is ignored. Any other call refills the timer
		// to the full combo time, but only positive counts notify the UI and raise the recorded
		// maximum. ComboTimeRate is the remaining share, so 1.5 of 3 gives 0.5.
		if( m_ComboNum <= 0 && count <= 0 ) {
			return;
		}
		m_ComboNum += count;
		m_ComboTime = Instance.GameConstComboTime;

		if (count > 0)
		{
			m_BattleUI.Combo.OnAddCombo();
			SVO.m_QuestRegisterBattleVO.m_MaxCombo = Mathf.Max(m_ComboNum, SVO.m_QuestRegisterBattleVO.m_MaxCombo);
		}
	}

	bool IsLastMap() {

		// Exact match, so stage numbers beyond map_num are not the last map.
		return m_StageNo == RarityMast.map_num;
	}
	void SetResult(string result)
	{
		// Fills the quest result record: party, damage, time, score, HP, form, rank and missions.
		// It is called for clear, failure and abort.
		SVO.m_QuestRegisterBattleVO.m_QuestResult = result;

		int totalSuperSkillCount = 0;
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			var player = m_AllPlayers [i];
			if (player.CharacterType != BattleCharacterBase.CHARACTER_TYPE.PLAYER) {
				continue;
			}

			SVO.m_QuestRegisterBattleVO.AddParty (player.Id, player.SuperSkillCount);
			totalSuperSkillCount += player.SuperSkillCount;
		}

		// mvpキャラ
		if (IsCoop) {
			// Coop MVP is the player with the highest TotalDamage; ties keep the earliest entry.
			SVO.m_QuestRegisterBattleVO.m_MvpCharaId = m_AllPlayers [0].Id;
			var maxGain = m_AllPlayers [0].TotalDamage;
			for (int i = 0; i < m_AllPlayers.Count; ++i) {
				var player = m_AllPlayers [i];
				if (player.TotalDamage > maxGain) {
					SVO.m_QuestRegisterBattleVO.m_MvpCharaId = player.Id;
					maxGain = player.TotalDamage;
				}
			}
		}
		else {
			// 与ダメージと被ダメージ
			float totalGaveDamage = 0.0f;
			float totalReceiveDamage = 0.0f;
			for (int i = 0; i < m_AllPlayers.Count; ++i) {
				var player = m_AllPlayers [i];
				totalGaveDamage += player.TotalDamage;
				if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER) {
					// Damage received counts missing HP plus a full MaxHp per continue used. With
					// MaxHp 1000, HP 400 and 2 continues, that gives 600 + 2000 = 2600.
					totalReceiveDamage += (player.MaxHp - player.Hp);
					if (SVO.m_QuestRegisterBattleVO.m_QuestContinue > 0) {
						totalReceiveDamage += SVO.m_QuestRegisterBattleVO.m_QuestContinue * player.MaxHp;
					}
				}
			}
			SVO.m_QuestRegisterBattleVO.m_GaveDamage = totalGaveDamage;
			SVO.m_QuestRegisterBattleVO.m_ReceiveDamage = totalReceiveDamage;
		}

		// クリアタイム
		SVO.m_QuestRegisterBattleVO.m_ClearTime = (long)(m_GameTime * 1000);

		// スコア
		int totalMaxHp = 0;
		int totalNowHp = 0;
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			if (m_AllPlayers [i].CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER || m_AllPlayers[i].CharacterType == BattleCharacterBase.CHARACTER_TYPE.PHOTON_PLAYER) {
				totalMaxHp += (int)m_AllPlayers [i].MaxHp;
				totalNowHp += (int)m_AllPlayers [i].Hp;
			}
		}
		// HP score scales remaining HP to 100000; 600 of 1000 gives 60000. PLAYER and remote
		// player types both count.
		int hpScore = 100000 * totalNowHp / totalMaxHp;

		// クリアタイム
		var limitTime = (float)RarityMast.aim_time * 1.5f;
		int timeScore = (int)(300000.0f * (limitTime - SVO.m_QuestRegisterBattleVO.m_ClearTime) / limitTime);
		timeScore = Math.Max(timeScore, 0);
		SVO.m_QuestRegisterBattleVO.m_Score = hpScore + timeScore;

		// 到達ウェーブ数
		SVO.m_QuestRegisterBattleVO.m_ReachWaveNum = Mathf.Min(m_Map.CurrentMapIndex + 1, m_Map.AllMapNum);
		SVO.m_QuestRegisterBattleVO.m_IsUseAutoMode = m_IsUseAuto;
		SVO.m_QuestRegisterBattleVO.m_CurrentAutoMode = (int)AutoMode;

		// HP
		SVO.m_QuestRegisterBattleVO.m_PartyRestHP = new Dictionary<string, int>();
		SVO.m_QuestRegisterBattleVO.m_PartyUseCount = new Dictionary<string, int>();
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			BattlePlayer player = m_AllPlayers [i];
			if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER) {
				SVO.m_QuestRegisterBattleVO.m_PartyRestHP [player.Id] = (int)player.Hp;
				// Use counts are stored only for characters activated at least once.
				if (player.ActiveCount > 0) {
					SVO.m_QuestRegisterBattleVO.m_PartyUseCount [player.Id] = (int)player.ActiveCount;
				}
			}
		}

		// MaxHpを設定
		SVO.m_QuestRegisterBattleVO.m_PartyMaxHP = new Dictionary<string, int>();
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			BattlePlayer player = m_AllPlayers [i];
			if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER) {
				SVO.m_QuestRegisterBattleVO.m_PartyMaxHP [player.Id] = (int)player.MaxHp;
			}
		}

		// フォーム
        SVO.m_QuestRegisterBattleVO.m_PartyCharaForm = new Dictionary<string, int>();
		for (int i = 0; i < m_AllPlayers.Count; ++i) {
			BattlePlayer player = m_AllPlayers [i];
			if (player.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER) {
				// A player holding the form-change buff is reported in the brought-out form.
				if (player.Buff.IsBuff (BattleDefine.BUFF_ID.FORM_CHANGE)) {
					SVO.m_QuestRegisterBattleVO.m_PartyCharaForm [player.Id] = (int)BattleDefine.FORM.BRING_OUT;
				} else {
					SVO.m_QuestRegisterBattleVO.m_PartyCharaForm [player.Id] = (int)BattleDefine.FORM.NORMAL;
				}
			}
		}

		// 評価
		SVO.m_QuestRegisterBattleVO.m_ClearRank = EvaluationCtrl.CalcEvaluation(
			SVO.m_QuestRegisterBattleVO.m_ReceiveDamage,
			SVO.m_QuestRegisterBattleVO.GetTotalMaxHp(),
			SVO.m_QuestRegisterBattleVO.m_ClearTime,
			(float)RarityMast.aim_time,
			(int)RarityMast.evaluation_type);

		//　ミッション
		if (result == "clear")
		{
			List<battle_quest_mission_reward_mast_VO> missionList = battle_quest_mission_reward_mast_Proxy.Get_VO_list_From_id(DifficalityMast.chapter_id, DifficalityMast.quest_id, DifficalityMast.dificality);
			int missionID = 0;
			for (int i = 0; i < missionList.Count; ++i)
			{
				battle_quest_mission_reward_mast_VO mast_VO = missionList[i];
				battle_quest_mission_mast_VO mast_mission_VO = battle_quest_mission_mast_Proxy.Get_VO_From_id(mast_VO.mission_type_id);

				switch (mast_mission_VO.mission_type)
				{
					// クリアせよ
					case "Sub":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = true;
						break;

					// パーティーの全員が生存し、コンティニューを１回も使わずにクリアせよ
					//		パーティー生存
					//		コンティニュー使用なし
					case "Sur":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = true;
						for (int j = 0; j < m_AllPlayers.Count; j++)
						{
							if (m_AllPlayers[j].CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER && m_AllPlayers[j].IsDead)
							{
								SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = false;
								break;
							}
						}
						if (SVO.m_QuestRegisterBattleVO.m_QuestContinue > 0)
						{
							SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = false;
						}
						break;

					// 制限時間以内にクリアせよ
					//		制限時間内に完走
					case "Wit":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = SVO.m_QuestRegisterBattleVO.m_ClearTime / 1000 <= mast_mission_VO.mission_param;
						break;

					// SPを１度も使わずにクリアせよ
					//		SP発動回数0
					case "Nsp":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = totalSuperSkillCount == 0;
						break;

					// パーティーの被ダメージを0に抑えてクリアせよ
					//		パーティー被ダメージ0
					case "Nda":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = SVO.m_QuestRegisterBattleVO.m_ReceiveDamage == 0;
						break;

					// 評価S以上でクリアせよ
					//		評価S
					case "Sra":
						if (SVO.m_QuestRegisterBattleVO.m_ClearRank == 3)
						{
							SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = true;
						}
						else
						{
							SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = false;
						}
						break;

					// いずれかのキャラのSPを発動せよ
					//		SP発動回数1以上
					case "Usp":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = totalSuperSkillCount > 0;
						break;

					// キャラ切替ボタンを一度以上使ってクリアせよ
					//		キャラ切替使用回数1以上
					case "Uch":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = SVO.m_QuestRegisterBattleVO.m_UseSwitchButtonCount > 0;
						break;

					// キャラ切替ボタンを一度も使わずにクリアせよ
					//		キャラ切替使用回数0
					case "Nch":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = SVO.m_QuestRegisterBattleVO.m_UseSwitchButtonCount <= 0;
						break;

					// 最大コンボ数が指定数以上でクリアせよ
					case "Cmb":
						SVO.m_QuestRegisterBattleVO.m_MissionClear[missionID] = SVO.m_QuestRegisterBattleVO.m_MaxCombo >= mast_mission_VO.mission_param;
						break;
				}
				++missionID;
			}
		}

		// Hadoopに送る
		if (SA.m_HadoopLogManager != null) {
			SA.m_HadoopLogManager.Add ("BATTLE_AUTO", 
				"chapter_id", SVO.battle_quest.chapter_id,
				"quest_id", SVO.battle_quest.quest_id,
				"difficulty", SVO.battle_quest.difficulty.ToString(),
				"auto", AutoMode.ToString());
		}
	}


	// 弾
	public void AddBullet(BattleBullet bullet)
	{
		// Tracked bullets unregister themselves when they end.
		bullet.OnDeadEndEvent += OnDeadEndBullet;
		m_Bullets.Add (bullet);
	}

	void OnDeadEndBullet(BattleCharacterBase bullet_)
	{
		bullet_.OnDeadEndEvent -= OnDeadEndBullet;
		BattleBullet bullet = bullet_ as BattleBullet;
		m_Bullets.Remove (bullet);
		// Pooled bullets are hidden and returned under their root parent; unpooled ones are
		// destroyed.
		if (bullet.PoolNum > 0)
		{
			bullet.gameObject.SetActive(false);
			bullet.transform.SetParent(bullet_.RootParent.transform, false);
		}
		else {
			GameObject.Destroy (bullet.gameObject);
		}
	}

	// エフェクト
	public void AddEffect(BattleEffectBase effect)
	{
		// Effects leave the list once they complete.
		effect.OnCompleteEvent += OnComleteEffect;
		m_Effects.Add (effect);
	}

	void OnComleteEffect(BattleEffectBase effect)
	{
		effect.OnCompleteEvent -= OnComleteEffect;
		m_Effects.Remove (effect);
	}

	#region　Mod エラー処理へ飛ばす
	private void HandleError( string responceCode, MODE next ) {
		// The mode parks in ERROR_DIALOG_LOOP, which Update ignores. The dialog's callback then
		// switches to next, which callers set to the INIT mode so the request runs again.
		ModeChange ( MODE.ERROR_DIALOG_LOOP );
		SA.m_APIErrorDialogCtrl.OpenErrorDialog( responceCode, (errorType ) => {
			ModeChange ( next );
		}, string.Empty,true);
	}
	#endregion

	#region PausingProcess
	IEnumerator WaitForPauseLoading()
	{
		// Solo play freezes game time through the forced pause layer and blocks battle UI input.
		if (!IsCoop)
		{
			Instance.GameTimeScaleCtrl.Set(BattleTimeScaleCtrl.TIME_SCALE_LAYER.SYSTEM_PAUSE_FORCE, 0.0f, -1.0f);
		}
		BattleUI.Instance.UICanvasGroup.blocksRaycasts = false;

		//チュートリアル用簡略化
		if (SVO.battle_quest.m_battle_quest_mast_VO.tutorial_progress > 0) {

            // Tutorial battles use a one-button common dialog whose resume button closes the
            // pause.
            SA.m_CommonDialogCtrl.OpenRq (
				1,string.Empty,
				text_mast_Proxy.Get_string("BATTLE_TEXT_TUTORIAL_PAUSE"),
				false,string.Empty,
				null,
				true,
				text_mast_Proxy.Get_string("QUEST_INFO_RESUME_BUTTON_TEXT"),
				() => {
					SA.m_CommonDialogCtrl.CloseRq();
					SA.m_SoundManagerCtrl.PlayCommonSE((uint)SoundManagerCtrl.CommonSE.CANCEL);
					OnPauseMenuReturn();
				},false,string.Empty,null,false,true,UnityEngine.AnimatorUpdateMode.UnscaledTime,null);
			SA.m_CommonDialogCtrl.SetCenterButtonImage(CommonDialogCtrl.DialogButtonImageType.ONE_BUTTON);

		} else {
			// The pause menu is loaded and wired once, with PAUSE_LOAD marking the wait. Later
			// opens refresh its time and reactivate it.
			if (m_PauseMenuCtrl == null) {
				PauseModeChange (PAUSE_MODE.PAUSE_LOAD);
				ResourceUtil.LoadUIPrefab("QuestInfo/QuestInfoDialogPrefab", (aObj) => {
					m_PauseMenuCtrl = Instantiate(aObj).GetComponent<QuestInfoDialogCtrl>();
					m_PauseMenuCtrl.transform.SetParent(m_UIDialogParent, false);

					m_PauseMenuCtrl.SetupForBattle(true);
					m_PauseMenuCtrl.SetDisplay(SVO.battle_quest, SVO.is_battle_actpoint_campaign, OnPauseMenuReturn, OnPauseMenuRetire);
				});
				while (m_PauseMenuCtrl == null) {
					yield return null;
				}
			}
			else {
				m_PauseMenuCtrl.SetTime();
				m_PauseMenuCtrl.gameObject.SetActive(true);
			}
			m_PauseMenuCtrl.OpenRq ();

			// チュートリアルのオブジェクトを親を変更
			if (BattleUI.Instance.LeftButtonPanel != null) {
				// The tutorial panel is moved into the menu just after the touch mask, so it draws
				// above the mask.
				BattleUI.Instance.LeftButtonPanel.transform.SetParent (m_PauseMenuCtrl.transform , false);
				BattleUI.Instance.LeftButtonPanel.transform.SetSiblingIndex (m_PauseMenuCtrl.GetTouchMaskObjIndex() + 1);
			}
		}
	
		SoundManager.StopSE("se048");

		// Reaching PAUSE_LOOP lets a second press of the pause button close the menu.
		PauseModeChange(PAUSE_MODE.PAUSE_LOOP);
    }
	#endregion


	/// <summary>
	/// ミニキャラキャッシュリセット
	/// </summary>
	void ResetMiniCharaAndCache()
	{
		if (m_AllPlayers != null) {
			for (int i = 0; i < m_AllPlayers.Count; ++i) {
				BattlePlayer player = m_AllPlayers [i];
				player.PreFinalize ();
			}
		}
		// Mini characters are returned after every player has been pre-finalised.
		MiniCharaManagerCtrl.Instance.ReturnAll ();
	}
	/// <summary>
	/// タイムアップ演出完了時のコールバック
	/// </summary>
	void OnCompleteTimeUpAnim()
	{
		if(Map.CurrentMapParam == null){
			return;
		}
	}

	/// <summary>
	/// ウェーブインモードへ
	/// </summary>
	void ChangeWaveInInitMode()
	{
		// The wipe is forced closed after the adventure scene, so the wave-in's open wipe starts
		// from a closed screen.
		ModeChange(MODE.WAVE_IN_INIT);
		m_BattleUI.PlayWipeAnimation (BattleUI.WipeType.ForceClose);
	}

	/// <summary>
	/// 処理終了モードへ
	/// </summary>
	void ChangeFinalizeMode()
	{
		ModeChange (MODE.FINALIZE);
	}

	#region External Advへ
	/// <summary>
	/// シーン外から強制的にADVを再生する　最大同時再生数は1
	/// </summary>
	/// <param name="scenarioName">ADVのシナリオ</param>
	public void PlayAdvFromExternal(string scenarioName)
	{
		if (m_IsEnableAdvFromExternal)
		{
			// Plays overlaid with the stage BGM as the music to restore. Requests outside the
			// enabled window are ignored.
			var bgm = m_StageBgmID;
			m_AdventureCtrl.Play(scenarioName, bgm, true);
			m_IsPlayingAdvFromExternal = true;
		}
	}

	/// <summary>
	/// シーン外からのアドベンチャー再生が終了済みか
	/// </summary>
	public bool IsFinishedAdvFromExternal()
	{
		// True only inside the window once no external adventure scene is still playing.
		return m_IsEnableAdvFromExternal && !m_IsPlayingAdvFromExternal;
	}
	#endregion

	#region External Tutorialへ
	/// <summary>
	/// Start trigger tutorial
	/// SceenEvent等からチュートリアルバトル再生
	/// </summary>
	/// <param name="tutorial_mast">Tutorial mast.</param>
	public void StartTutorialFromExternal( tutorial_battle_mast_VO tutorial_mast ) {
		StartCoroutine(m_TutorialCtrl.CoPlayTutorial( tutorial_mast ));
	}			
	#endregion

	/// <summary>
	/// The close callback is set only after the shop scene finishes loading.
	/// </summary>
	void OpenIapList() {
		// 購入一覧を開き、閉じた時のコールバックを指定
		SA.m_SQManager.LoadAsyncAdditive(SQManager.SQ.SHOP_DIALOG, ()=>{
			SQ_ShopDialogCtrl.Instance.SetCallbackClose(()=>{ModeChange( MODE.GAME_OVER_INIT );});
		} );
	}
	#region DamageNumber
	/// <summary>
	/// ダメージテキストのUI階層にBattleFadeパネルを入れる(true) 入れない(false) 
	/// </summary>
	/// <param name="isOnTop">If set to <c>true</c> is on top.</param>
	public void SetDamageNumberOnTop( bool isOnTop = true ) {
		// Does nothing before the battle UI exists.
		if( m_BattleUI == null ) {
			return;
		}
		m_BattleUI.SetDamageNumberParentOntoTopFade( isOnTop );
	}
	#endregion

	/// <summary>
	/// 戦闘モード
	/// </summary>
	public enum MODE
	{
		/// <summary>
		/// Numeric order is relied on: UpdateCharacterAfterPos treats every value up to LOAD_LOOP
		/// (5) as not yet loaded.
		/// </summary>
		NONE = 0,
		EDITOR_START = 1,
		EDITOR_START_LOAD_LOOP = 2,
		START = 3,
		LOAD_INIT = 4,
		LOAD_LOOP = 5,
		ADV_INIT = 6,
		ADV_WAIT = 7,
		ADV_LOOP = 8,
		WAVE_IN_INIT = 9,
		WAVE_IN_LOOP = 10,
		NEXT_MAP_GUID_LOOP = 11,
		NEXT_MAP_GUID_LOOP_COOP_WAIT = 12,
		STAGE_OUT_GUID_INIT = 13,
		STAGE_OUT_GUID_WAIT = 14,
		STAGE_OUT_GUID_LOOP = 15,
		STAGE_OUT_GUID_LOOP_COOP_WAIT = 16,
		WAVE_OUT_LOOP = 17,
		STAGE_FALL_OUT_INIT = 18,
		STAGE_FALL_OUT_LOOP = 19,
		BATTLE_LOOP = 20,
		BATTLE_LOOP_DEAD = 21,
		CLEAR_MAP_INIT = 22,
		RETIRE_INIT = 23,
		RETIRE_LOOP = 24,
		CLEAR = 25,
		PLAYER_DEAD_END = 26,
		GAME_OVER_INIT = 27,
		GAME_OVER_LOAD_WAIT = 28,
		GAME_OVER_LOOP = 29,
		GAME_OVER_CLOSE_TO_SHOP_DIALOG = 30,
		GAME_OVER_CLOSE_TO_CONTINUE_GOLD_CONFIRM_DIALOG = 31,
		GAME_OVER_CLOSE_TO_CONTINUE_SILVER_CONFIRM_DIALOG = 32,
		GAME_OVER_CLOSE_TO_ESCAPE_CONFIRM_DIALOG = 33,
		GAME_OVER_FAILED_INIT = 34,
		GAME_OVER_FAILED_LOOP = 35,
		GAME_OVER_FAILED_INPUT_WAIT = 36,
		GAME_OVER_FAILED_END_INIT = 37,
		GAME_OVER_FAILED_END_LOOP = 38,
		CONTINUE_INIT = 39,
		CONTINUE_CLOSE_WAIT = 40,
		CONTINUE_LOOP = 41,
		GOLD_SHOP_LIST_API_INIT = 42,
		GOLD_SHOP_LIST_API_LOOP = 43,
		GOLD_SHOP_LIST_API_CLOSE_LOOP = 44,
		CONTINUE_GAME_API_GOLD_INIT = 45,
		CONTINUE_GAME_API_SILVER_INIT = 46,
		CONTINUE_GAME_API_GOLD_LOOP = 47,
		CONTINUE_GAME_API_SILVER_LOOP = 48,
		SHOP_DIALOG_INIT = 49,
		SHOP_DIALOG_LOOP = 50,
		SHOP_IAP_DIALOG_INIT = 51,
		SHOP_IAP_DIALOG_LOOP = 52,
		CONTINUE_GOLD_CONFIRM_DIALOG = 53,
		CONTINUE_SILVER_CONFIRM_DIALOG = 54,
		ESCAPE_CONFIRM_DIALOG = 55,
		CONTINUE_CONFIRM_WAIT = 56,
		ERROR_DIALOG_LOOP = 57,
		FINALIZE = 58,
		FINALIZE_WAIT = 59,
		FINISH = 60,
		FINISH_END = 61,
		RETRY_INIT = 62,
		RETRY_WAIT = 63,
	}

	/// <summary>
	/// ポーズモード
	/// </summary>
	public enum PAUSE_MODE
	{
		/// <summary>
		/// Any value other than NONE makes IsPause true, including the retire states.
		/// </summary>
		NONE = 0,
		PAUSE_INIT = 1,
		PAUSE_LOAD = 2,
		PAUSE_LOOP = 3,
		PAUSE_CLOSE_LOOP = 4,
		CLOSE_LOOP = 5,
		PAUSE_CLOSE_LOOP_TO_RETIRE = 6,
		RETIRE_INIT = 7,
		RETIRE_LOAD = 8,
		RETIRE_LOOP = 9,
		RETIRE_CLOSE_LOOP = 10,
		RETIRE_CLOSE_LOOP_TO_PAUSE = 11,
	}
}
