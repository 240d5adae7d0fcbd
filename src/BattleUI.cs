/*
 * Runs the battle HUD as a scene singleton and also serves as the battle's IBattleInput source.
 * Awake registers Instance and sets up fixed texts. Init must run before the rest of the frame
 * logic: it binds the face, switch and skill buttons to the current party and fills fixed pools of
 * damage numbers, "no effect" icons and armored icons. Update returns early until those pools
 * exist. After that it drives the time display, the click guard and the manual fades. Input
 * getters prefer AI or command overrides written through their setters, and LateUpdate clears
 * those overrides, so each override lasts only one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class BattleUI : MonoBehaviour, IBattleInput
{
	// ガイド表示状態
	public enum GuidGoType
	{
		Close = 0,
		Open,
		Opening,
	}
	private GuidGoType m_GuidGoType;
	/// <summary> ガイド表示状態取得 /// </summary>
	public GuidGoType CurrentGuidGoType { get { return m_GuidGoType; } }

	/// <summary>
	/// Set in Awake and cleared in OnDestroy only when it still points at this component.
	/// </summary>
	public static BattleUI Instance;

	/// <summary>
	/// Its object's alpha is driven by m_FadeColor, and Fade sets its blocksRaycasts. Update waits
	/// for its alpha to reach 1 before re-linking the left panel.
	/// </summary>
	[SerializeField] CanvasGroup m_CanvasGroup;	// 全体のやつ
	/// <summary> 全UI逆補映像グループ取得 /// </summary>
	public CanvasGroup UICanvasGroup { get { return m_CanvasGroup; } }

	/// <summary>
	/// ShowLeftPanel toggles ignoreParentGroups so this panel stays visible while m_CanvasGroup
	/// fades. Update undoes it once the fade is complete.
	/// </summary>
	[SerializeField] CanvasGroup m_LeftButtonPanel;
	/// <summary> 左ボタンオブジェグループ取得 /// </summary>
	public CanvasGroup LeftButtonPanel { get { return m_LeftButtonPanel; } }

	[SerializeField] BattleWoodenDummyUICtrl m_BattleWoodenDummyUICtrl;

	[SerializeField] GameObject m_BattleExtraUIRect; 

	[SerializeField] BattleUIScreenFade m_Screenfade; // 画面フェード
	/// <summary> 画面フェード取得 /// </summary>
	public BattleUIScreenFade Screenfade { get { return m_Screenfade; } }

	[SerializeField] BattleUIScreenCaptureEffect m_ScreenCaptureEffect; // 画面フェード	

	/// <summary> 画面フェード取得 /// </summary>
	public BattleUIScreenCaptureEffect ScreenCaptureEffect { get { return m_ScreenCaptureEffect; } }

	[SerializeField] Animator m_WipeAnimator;

	[SerializeField] BattleStickController m_StickController;
	/// <summary> スティック取得 /// </summary>
	public BattleStickController StickController { get { return m_StickController; } }

	[SerializeField] ScaleButton2D m_AttackButton;
	/// <summary> 攻撃ボタン取得 /// </summary>
	public ScaleButton2D AttackButton { get { return m_AttackButton; } }

	/// <summary>
	/// Indexed by the player's skill slot, so there must be at least as many buttons as
	/// player.Skills.Length.
	/// </summary>
	[SerializeField] BattleUISkillButton[] m_SkillButton;
	/// <summary> スキルボタン群取得 /// </summary>
	public BattleUISkillButton[] SkillButtons { get { return m_SkillButton; } }

    [SerializeField] BattleUISuperSkillButton m_SuperSkilllButton; // 必殺ボタン
	/// <summary> 必殺ボタン取得 /// </summary>
	public BattleUISuperSkillButton SuperSkilllButton { get { return m_SuperSkilllButton; } }

	[SerializeField] BattleUIComboRing m_ComboRing; // コンボリング
	/// <summary> コンボリング取得 /// </summary>
	public BattleUIComboRing ComboRing { get { return m_ComboRing; } }

	[SerializeField] GameObject m_SwitchGroup;
	[SerializeField] BattleUICharacterFace m_CharacterFace;
	/// <summary> キャラクター顔取得 /// </summary>
	public BattleUICharacterFace CharacterFace { get { return m_CharacterFace; } }

	[SerializeField] BattleUICharacterSwitchButton[] m_CharacterSwitchButton;
	/// <summary> 入れ替えボタン取得 /// </summary>
	public BattleUICharacterSwitchButton[] CharacterSwitchButtons { get { return m_CharacterSwitchButton; } }

    [SerializeField] GameObject m_BattleCondition; // 右上のマップ条件表示
	[SerializeField] Animator m_BattleConditionAnim;
	[SerializeField] UnityEngine.UI.Text m_ConditionText;
	
	/// <summary>
	/// Each side's guide has Open, Close and ForceClose triggers. ShowGuidGo and HideGuidGo pick a
	/// side from the reverse-scroll flag: left when it is set, right when it is not.
	/// </summary>
	[SerializeField] Animator m_BattleGuideGoRight;
	[SerializeField] Animator m_BattleGuideGoLeft;
	/// <summary>
	/// Enemy guides are hidden by setting their local Y scale to 0, not by deactivating them.
	/// </summary>
	[SerializeField] RectTransform[] m_RightSideEnemyGuides;
	[SerializeField] RectTransform[] m_LeftSideEnemyGuides;
	
	[SerializeField] BattleUIComboCount m_Combo;
	/// <summary> コンボ取得 /// </summary>
	public BattleUIComboCount Combo { get { return m_Combo; } }
    [SerializeField] UnityEngine.UI.Text m_NomalDropNum; // ドロップ数
    [SerializeField] UnityEngine.UI.Text m_GoldDropNum; // ドロップ数
	/// <summary> 通常ドロップ数表示位置 取得 /// </summary>
	public Vector3 NomalDropPos { get; private set; }
	/// <summary> レアドロップ数表示位置 取得 /// </summary>
	public Vector3 GoldDropPos { get; private set; }

	[SerializeField] GameObject m_WaveGroup; // 右上のWave表示
	[SerializeField] UnityEngine.UI.Text m_WaveText;
	[SerializeField] UnityEngine.UI.Text m_WaveNum;
	[SerializeField] UnityEngine.UI.Text m_WaveNumEffect;
	[SerializeField] Animator m_WaveAnimator;
	
	[SerializeField] GameObject m_GameTimeGroup; // 右上の制限時間表示
	[SerializeField] UnityEngine.UI.Text m_GameTimeText;
	[SerializeField] UnityEngine.UI.Text m_GameTime;

	[SerializeField] GameObject m_EnemyNumGroup; // 右上の敵数表示
	[SerializeField] UnityEngine.UI.Text m_EnemyNumText;
	[SerializeField] UnityEngine.UI.Text m_EnemyNum;
	/// <summary>
	/// Format pattern read once in Awake. OnChangeEnemyNum fills it with EnemyNum plus
	/// Map.MapEnemyReadyNum.
	/// </summary>
	string m_EnemyNumFormat;

	[SerializeField] GameObject m_EnemyDataGroup; // 上の敵ステータス
	[SerializeField] UnityEngine.UI.Image m_EnemyHpBase;
	/// <summary>
	/// Index 1 is used for PLAYER_GIMMICK targets and index 0 for everything else, so this array
	/// and m_EnemyNameColors need at least two entries.
	/// </summary>
	[SerializeField] Sprite[] m_EnemyHpBaseSprites;
	[SerializeField] BattleUICharacterHp m_EnemyHp;
	[SerializeField] UnityEngine.UI.Text m_EnemyName;
	[SerializeField] Color[] m_EnemyNameColors;
	[SerializeField] UnityEngine.UI.Text m_EnemyLvText;
	[SerializeField] UnityEngine.UI.Text m_EnemyLv;
	[SerializeField] SkeletonAnimation m_EnemyHpBreak;

	/// <summary>
	/// The character currently shown in the top gauge, or null. Update hides the gauge when this
	/// character is dead and its color alpha has reached 0.
	/// </summary>
	BattleCharacterBase m_ShowDataEnemy;
	/// <summary> ボス探索済み敵情報取得 /// </summary>
	public BattleCharacterBase ShowDataEnemy { get { return m_ShowDataEnemy; } }

	[SerializeField] ButtonCtrl m_PauseButton; // ポース
	/// <summary> ポーズボタン取得 /// </summary>
	public ButtonCtrl PauseButton { get { return m_PauseButton; } }

	[SerializeField] ButtonCtrl m_AutoButton; // オートボタン
	/// <summary> オートボタン取得 /// </summary>
	public ButtonCtrl AutoButton { get { return m_AutoButton; } }

	[SerializeField] Image m_AutoButtonImage; // オートボタン
	[SerializeField] Sprite[] m_AutoButtonSprites;
	[SerializeField] Animator m_AutoButtonAnim; // 2倍・OFF

	[SerializeField] Text m_BossNameOverlay;
	public Text BossNameOverlay { get{ return m_BossNameOverlay; }}

	[SerializeField] Text m_BossNameRubyOverlay;
	public Text BossNameRubyOverlay { get{ return m_BossNameRubyOverlay; }}

	[SerializeField] Animator m_BossNameAnimator;
	public Animator BossNameAnimator { 
		get { return m_BossNameAnimator; } 
	}

	[SerializeField] Text m_DefenseNameOverlay;
	public Text DefenseNameOverlay { get{ return m_DefenseNameOverlay; }}

	[SerializeField] Text m_DefenseNameRubyOverlay;
	public Text DefenseNameRubyOverlay { get{ return m_DefenseNameRubyOverlay; }}
	
	[SerializeField] Text m_DefenseNameEffectOverlay;
	public Text DefenseNameEffectOverlay { get{ return m_DefenseNameEffectOverlay; }}

	[SerializeField] Animator m_DefenseNameAnimator;
	public Animator DefenseNameAnimator { get{ return m_DefenseNameAnimator; }}
	
	/// <summary>
	/// Fades m_CanvasGroup's object. It is advanced by hand in Update with the no-pause delta time.
	/// </summary>
	BattleEventObjectColor m_FadeColor;

	[SerializeField] GameObject m_ClickGuard;

	/// <summary>
	/// The three prefabs below feed ring-buffer pools created in Init. When every entry is in use,
	/// the next request reuses the slot the index points at, even if that entry is still showing.
	/// </summary>
	[SerializeField] BattleUIDamageNumber m_DamageNumberPrefab; // ダメージオブジェグ
	[SerializeField] BattleUINoEffect m_NoEffectPrefab; // ダメージオブジェグ
    [SerializeField] BattleUINoEffect m_ArmoredPrefab; // ダメージオブジェグ
	[SerializeField] GameObject m_DamageNumberParent;
	[SerializeField] float m_DamageNumberOffset;
	List<BattleUIDamageNumber> m_DamageNumbers;
	int m_DamageNumberIndex;
	/// <summary>
	/// Reset to 0 in each Update and raised by 0.02 for each damage number shown. The numbers shown
	/// between two Updates are staggered: the third one gets 0.04.
	/// </summary>
	float m_DamageNumberDelayTime;
	List<BattleUINoEffect> m_NoEffects;
	int m_NoEffectsIndex;
    List<BattleUINoEffect> m_ArmoredList;
	int m_ArmoredIndex;
	[SerializeField] BattleUIMiniHp m_MiniHpPrefab; // ダメージオブジェグ
	[SerializeField] GameObject m_MiniHpParent;
    [SerializeField] Transform m_DropEffectRoot; // ドロップエフェクト
	/// <summary> ドロップエフェクトルート取得 /// </summary>
	public Transform DropEffectRoot { get { return m_DropEffectRoot; } }
	[SerializeField] BattleUIGaugeUp m_BattleUIGaugeUp;
	/// <summary> ゲージUI取得 /// </summary>
	public BattleUIGaugeUp BattleUIGaugeUp { get { return m_BattleUIGaugeUp; } }

	List<BattleExtraUICtrl>	m_ExtraUICtrl = new List<BattleExtraUICtrl>();

	/// <summary>
	/// A null value means no override. Setters of the matching input properties fill these, and
	/// LateUpdate clears them all every frame.
	/// </summary>
	Vector2? m_AiStickInput;
	bool? m_AiIsAttackButtonPress;
	bool? m_AiIsAttackButtonPressNow;
	float? m_AiAttackButtonPressTime;
	int? m_AiSkillButtonPressIndex;

	Canvas m_Canvas;
	BaseDebug m_BaseDebug = new BaseDebug();

	/// <summary>
	/// Without a battle controller the object destroys itself and logs an error, except in the
	/// scene named "BattleEdit". If an instance already exists, the older one is destroyed and this
	/// one takes over.
	/// </summary>
	public void Awake()
	{
		// バトル以外にある場合は削除
		if (SQ_BattleCtrl.Instance == null) 
		{
			if (SceneManager.GetActiveScene().name != "BattleEdit") {
				m_BaseDebug.LogError("BattleUI : SQ_BattleCtrl is null !");
			}
			Destroy(this.gameObject);
			return;
		}

		if (Instance != null)
		{
			m_BaseDebug.LogError("BattleUI is Already Created :" + Instance.name);
			Destroy(Instance.gameObject);
		}

		// Both goal guides start closed, whatever state their animators load in.
		m_BattleGuideGoRight.SetTrigger("ForceClose");
		m_BattleGuideGoLeft.SetTrigger("ForceClose");

		Instance = this;
		m_EnemyDataGroup.SetActive(false);
		m_EnemyHpBreak.gameObject.SetActive(false);
		m_FadeColor = new BattleEventObjectColor();
		m_FadeColor.Init(m_CanvasGroup.gameObject);

		m_GameTimeText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_UI_TIME_LIMIT");
		m_WaveText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_UI_WAVE");
		m_EnemyNumText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_UI_ENEMY_NUM");
		m_EnemyNumFormat = text_mast_Proxy.Get_string("BATTLE_TEXT_UI_ENEMY_NUM_VALUE");
		m_EnemyLvText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_UI_ENEMY_LV");

		m_EnemyHp.Init(null);
	}

	/// <summary>
	/// Call after Awake, with the controlled player. It binds the UI to the party and sets up the
	/// popup pools. Skill buttons and popup pools are rebuilt on every call.
	/// </summary>
	public void Init (BattlePlayer player, string areaName, string questName)
	{
		// In co-op, buttons follow SVO.battle_coop_party.PlayerList, and the same index is used
		// into FieldPlayers. The self entry is skipped once per button. With [A, self, B] and two
		// buttons, button 0 gets A and button 1 gets B. With [self, A], button 0 gets A and button
		// 1 is hidden.
		if(SQ_BattleCtrl.Instance.IsCoop)
		{
			m_CharacterFace.Init(player);

			int partyPlayerIndex = 0;
			for(int i = 0; i < m_CharacterSwitchButton.Length; ++i)
			{
				BattleUICharacterSwitchButton button = m_CharacterSwitchButton[i];
				List<CoopPlayerVO> playerList = SVO.battle_coop_party.PlayerList;

				// 自分自身は飛ばす
				if(partyPlayerIndex < playerList.Count &&  playerList[partyPlayerIndex].self)
				{
					++partyPlayerIndex;
				}

				//PlayerListが短い(っていうか自分一人ならcount==1)
				if(playerList.Count <= partyPlayerIndex)
				{
					button.gameObject.SetActive(false);
				}
				else
				{
					button.Init(SQ_BattleCtrl.Instance.FieldPlayers[partyPlayerIndex] , playerList[partyPlayerIndex]);
				}
				++ partyPlayerIndex;
			}
		}
		else
		{
			m_CharacterFace.Init(player);
			// In solo play, button i shows GetSwitchCharacter(i). A null result hides the button.
			int index = 0;
			for(int i=0;i<m_CharacterSwitchButton.Length;++i)
			{
				BattleUICharacterSwitchButton button = m_CharacterSwitchButton[i];
				BattlePlayer backgroundPlayer = SQ_BattleCtrl.Instance.GetSwitchCharacter(index);

				if(backgroundPlayer == null)
				{
					button.gameObject.SetActive(false);
				}
				else
				{
					button.Init(backgroundPlayer , null);
				}
				index++;
			}
		}		

		m_SuperSkilllButton.Init(player);

		for(int i=0;i<player.Skills.Length;++i)
		{
			// Init is called even for an empty slot, whose button is only hidden.
			bool isActive = (player.Skills[i]!=null);
			m_SkillButton[i].gameObject.SetActive(isActive);
			m_SkillButton[i].Init(player.Skills[i]);
		}

		// Brings the auto button's look in line with the controller's current mode.
		OnChangeAutoMode(SQ_BattleCtrl.Instance.AutoMode);

		// 同時表示する分新規生成
		m_DamageNumbers = new List<BattleUIDamageNumber>();
		// The pool sizes come from the controller's game constants. Each entry is parented without
		// keeping world position and starts inactive until a Show call uses it.
		for (int i=0; i<SQ_BattleCtrl.Instance.GameConstDamageNumberMaxNum; ++i)
		{
			var dmgNum = Instantiate(m_DamageNumberPrefab);
			dmgNum.transform.SetParent(m_DamageNumberParent.transform, false);
			dmgNum.Init();
			dmgNum.gameObject.SetActive(false);
			m_DamageNumbers.Add(dmgNum);
		}

		// 無効表示
		m_NoEffects = new List<BattleUINoEffect>();
		for (int i = 0; i < SQ_BattleCtrl.Instance.GameConstNoEffectMaxNum; ++i) {
			var dmgNum = Instantiate(m_NoEffectPrefab);
			dmgNum.transform.SetParent(m_DamageNumberParent.transform, false);
			dmgNum.Init();
			dmgNum.gameObject.SetActive(false);
			m_NoEffects.Add(dmgNum);
		}

		m_ArmoredList = new List<BattleUINoEffect>();
		for (int i = 0; i < SQ_BattleCtrl.Instance.GameConstArmoredMaxNum; ++i) {
			var dmgNum = Instantiate(m_ArmoredPrefab);
			dmgNum.transform.SetParent(m_DamageNumberParent.transform, false);
			dmgNum.gameObject.SetActive(false);
			m_ArmoredList.Add(dmgNum);
		}

		m_Combo.Init();
		m_BattleUIGaugeUp.Init();

		// Shows the drop counts already in the drop list.
		OnAddDrop();

		// ドロップ数表示位置取得
		{
			// Each drop counter's parent is projected to screen space through the battle camera.
			// The point is then mapped into this RectTransform's local space and exposed as
			// NomalDropPos or GoldDropPos.
			Vector2 dropPos = RectTransformUtility.WorldToScreenPoint( SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, m_NomalDropNum.transform.parent.position );
			RectTransformUtility.ScreenPointToLocalPointInRectangle( GetComponent<RectTransform>(), dropPos, SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, out dropPos );
			NomalDropPos = dropPos;
			dropPos = RectTransformUtility.WorldToScreenPoint( SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, m_GoldDropNum.transform.parent.position );
			RectTransformUtility.ScreenPointToLocalPointInRectangle( GetComponent<RectTransform>(), dropPos, SQ_BattleCtrl.Instance.BattleCamera.TargetCamera, out dropPos );
			GoldDropPos = dropPos;
		}

		// Cached for GetCanvasPlaneDistance, which falls back to 1 while this is null.
		m_Canvas = GetComponentInParent<Canvas>();

		// IsEnableInputStick gates every stick read, and IsEnableChangeButton gates every
		// switch-button query.
		IsEnableInputStick = true;
		IsEnableAttackButton = true;
		IsEnableSkillButton = true;
		IsEnableSuperSkillButton = true;
		IsEnableChangeButton = true;
	}

	/// <summary>
	/// After a character swap, refreshes the face with the incoming player and switch button
	/// [index] with the outgoing one. Skill buttons for empty slots are hidden, and only filled
	/// slots are Reset.
	/// </summary>
	public void SwitchReset(BattlePlayer inPlayer , BattlePlayer outPlayer , int index)
	{
		m_CharacterFace.Reset(inPlayer);
		m_CharacterSwitchButton[index].Reset(outPlayer);
		for (int i = 0; i < inPlayer.Skills.Length; ++i) {
			m_SkillButton[i].gameObject.SetActive(inPlayer.Skills[i] != null);
		}
		m_SuperSkilllButton.Reset(inPlayer);
		for(int i=0;i<inPlayer.Skills.Length;++i) {
			bool isActive = (inPlayer.Skills[i]!=null);
			m_SkillButton[i].gameObject.SetActive(isActive);
			if(isActive) {
				m_SkillButton[i].Reset(inPlayer.Skills[i]);
			}
		}
	}

	/// <summary>
	/// Refreshes every switch button whose Player is this same object (reference equality), for
	/// example after a background character's state changes.
	/// </summary>
	public void BackGroundConditionChange(BattlePlayer player)
	{
		for(int i=0;i<m_CharacterSwitchButton.Length;++i)
		{
			if(m_CharacterSwitchButton[i].Player==player)
			{
				m_CharacterSwitchButton[i].Reset (player);
			}
		}
	}
	
	/// <summary>
	/// Because Awake destroys an older instance only after registering the new one, the old
	/// object's OnDestroy finds Instance already pointing elsewhere and leaves it alone.
	/// </summary>
	public void OnDestroy()
	{
		m_BaseDebug.Log("BattleUI OnDestroy");

		if (Instance == this)
		{
			Instance = null;
		}

		// DontDestroyOnLoad続行回避
		transform.SetParent (null, false);

		for (int i=0; i<m_EnemyHpBaseSprites.Length; ++i) {
			m_EnemyHpBaseSprites[i] = null;
		}
		m_EnemyHpBaseSprites = null;

		m_ShowDataEnemy = null;
		m_DamageNumberPrefab = null;
		m_NoEffectPrefab = null;
		m_MiniHpPrefab = null;
        m_ArmoredPrefab = null;
        // Drop effects under the root and any extra character UI are destroyed together with the
        // HUD.
        m_DropEffectRoot.gameObject.DestroyChildren();

        DestroyExtraUI();

		m_Combo = null;
		
		m_BaseDebug.Log("BattleUI OnDestroy End");
	}

	/// <summary>
	/// Returns early until Init has built the damage number pool.
	/// </summary>
	void Update()
	{
		if (m_DamageNumbers == null) {
			return;
		}

		// While the shown enemy is dead, the gauge stays visible only as long as the enemy's own
		// fade color is still visible.
		if( m_ShowDataEnemy != null && m_ShowDataEnemy.IsDead && m_ShowDataEnemy.AnimEventObjectColor != null) {
			m_EnemyDataGroup.gameObject.SetActive( m_ShowDataEnemy.AnimEventObjectColor.Current.a > 0.0f );
		}

		if( m_BattleWoodenDummyUICtrl != null ) {
			m_BattleWoodenDummyUICtrl.DisplayUpdate();
		}

		BattleExtraUIUpdate();

		// 時間切れ
		if( SQ_BattleCtrl.Instance != null && SQ_BattleCtrl.Instance.Map.IsTimeUpConditionCurrentMap &&
			m_GameTime != null && SQ_BattleCtrl.Instance.GameDeltTime > 0 ) {

			// Countdown mode. The remaining time is LimitTime minus Map.GameTime, rounded up to
			// whole seconds. For a limit of 60 and 12.3 elapsed, rest is 47.7, becomes 48.7 and
			// shows "00:48". A negative rest is clamped to 0.
			if (SQ_BattleCtrl.Instance.Map.CurrentMapParam != null &&
				(SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE ||
				SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_FailedCondition == BattleDefine.FAILED_CONDITION.TIME_LIMIT)) {
				 
					float rest = (float)SQ_BattleCtrl.Instance.Map.CurrentMapParam.LimitTime
						- SQ_BattleCtrl.Instance.Map.GameTime;

					if(rest - (int)rest > 0){rest ++;}
					if (rest < 0) {
						rest = 0;
					}
					int m = (int)rest/60;
					int s = (int)rest%60;

					m_GameTime.text = m.ToString("D2") + ":" + s.ToString("D2");
					// In the last seconds the text is tinted, and the tint fades toward white
					// within each second. At rest 10.75, f is 0.75 and the blended channels are
					// 0.3 + 0.7 * 0.25 = 0.475. GIMMICK_ALIVE maps tint toward blue, and the
					// time-limit failure tints toward red.
					if (rest < 11.0f) {
						float f = rest - (int)rest;
						if (SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE)
						{
							m_GameTime.color = new Color(0.3f + 0.7f * (1.0f - f), 0.3f + 0.7f * (1.0f - f), 1);                               
						} else {
							m_GameTime.color = new Color(1, 0.3f + 0.7f * (1.0f - f), 0.3f + 0.7f * (1.0f - f));
						}
					}
			}
			else {
				// Otherwise shows the controller's GameTime truncated to mm:ss.
				float restTime = SQ_BattleCtrl.Instance.GameTime;
				int resetM = (int)restTime / 60;
				int resetS = (int)restTime % 60;
				m_GameTime.text = resetM.ToString("D2") + ":" + resetS.ToString("D2");
			}
		}

		// The click guard follows the player's death state. SetActive is called only when the
		// state actually changes.
		if( SQ_BattleCtrl.Instance.Player != null ) {

			if( !m_ClickGuard.activeSelf && SQ_BattleCtrl.Instance.Player.IsDead ) {
				m_ClickGuard.SetActive( true );
			} else if( m_ClickGuard.activeSelf && !SQ_BattleCtrl.Instance.Player.IsDead ) {
				m_ClickGuard.SetActive( false );
			}
		}

		m_DamageNumberDelayTime = 0.0f;

		m_FadeColor.UpdateManual(SQ_BattleCtrl.Instance.GameDeltTimeNoPause);
		m_Screenfade.UpdateManual(SQ_BattleCtrl.Instance.GameDeltTimeNoScale);

		// 左ボタン群コンテナの連動パネル元設定が終わってる場合
		if (m_LeftButtonPanel != null && m_LeftButtonPanel.ignoreParentGroups) {
			// フェード機能が完全に終わった
			if (m_CanvasGroup.alpha >= 1.0f) {
				m_LeftButtonPanel.ignoreParentGroups = false;
				// 親を戻す
				m_PauseButton.transform.SetParent (m_LeftButtonPanel.transform);
			}
		}
	}

	/// <summary>
	/// The current attack press time, including any AI override, is saved first. A read in the next
	/// frame therefore sees this frame's hold time.
	/// </summary>
	void LateUpdate()
	{
		AttackButtonLastHoldTime = AttackButtonPressTime;

		m_AiStickInput = null;	// AIまたはコマンド入力の更新方法が変わったら高確率で壊れるかもしれません
		m_AiIsAttackButtonPress = null;
		m_AiIsAttackButtonPressNow = null;
		m_AiAttackButtonPressTime = null;
		m_AiSkillButtonPressIndex = null;
	}

	/// <summary>
	/// Forwards to the active damage numbers only. It does nothing before Init.
	/// </summary>
	public void LateUpdateAfterCamera ()
	{
		if (m_DamageNumbers == null) {
			return;
		}

		for (int i=0; i<m_DamageNumbers.Count; ++i)
		{
			if (m_DamageNumbers[i].gameObject.activeSelf)
			{
				m_DamageNumbers[i].LateUpdateAfterCamera();
			}
		}
	}

	/// <summary>
	/// ドロップを加算表示する
	/// </summary>
	public void OnAddDrop()
	{
		int nGold = 0;
		int nBronze = 0;

		for( int i = 0; i < SVO.m_QuestRegisterBattleVO.m_Drop.Count; ++i ) {
			var drop = SVO.m_QuestRegisterBattleVO.m_Drop[ i ];
			if( drop.IsGold ) {
				nGold++;
			}
			else if( drop.IsBronze ) {
				nBronze++;
			}
		}

		if( m_GoldDropNum != null ){
			m_GoldDropNum.text = nGold.ToString( "D2" );
		}
		if( m_NomalDropNum != null ){
			m_NomalDropNum.text = nBronze.ToString( "D2" );
		}
	}

	public void OnMapStart(BattleMapParam param)
	{
		// 右上のデータがWAVE以外非表示になった時用の調整
		Vector3 pos = m_WaveGroup.transform.localPosition;

		// 制限時間表示
        bool isActive = SQ_BattleCtrl.Instance.Map.IsTimeUpConditionCurrentMap;
		m_GameTimeGroup.SetActive(isActive);
		if (isActive)
		{
			pos.y += -48.0f;
			m_GameTimeGroup.transform.localPosition = pos;
		}

		// 残敵数表示
		isActive = param.IsEnemyNumView;
		m_EnemyNumGroup.SetActive(isActive);
		if (isActive)
		{
			pos.y += -48.0f;
			m_EnemyNumGroup.transform.localPosition = pos;
			OnChangeEnemyNum();
		}

		// 敵ゲージ表示判定
		if (SQ_BattleCtrl.Instance.Map.IsBoss)
		{
			ShowBossHp(SQ_BattleCtrl.Instance.Map.BossEnemies[0]);
		}
		else if (	param.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE ||
					param.m_ClearCondition == BattleDefine.CLEAR_CONDITION.GIMMICK_KILL ) 
		{
			// 破壊ギミックのHP砦表示
			ShowBossHp( param.m_ClearConditionWaveParam.Gimmicks[0] );
		}
	}

	public void OnMapClear(BattleMapParam param)
	{
		CloseDeadEndBossHp();
	}

	public void OnChangeEnemyNum()
	{
		// The count is written only while the row is visible, so calls on maps without the row do
		// nothing.
		if (m_EnemyNumGroup.activeSelf)
		{
			m_EnemyNum.text = string.Format(m_EnemyNumFormat, SQ_BattleCtrl.Instance.EnemyNum + SQ_BattleCtrl.Instance.Map.MapEnemyReadyNum);
		}
	}

	/// <summary> 
	/// フェード状態判定 
	/// </summary>
	public bool IsAlphaFade { get { return m_CanvasGroup.blocksRaycasts; } }

	/// <summary>
	/// 右下のボタンパネルを全体のフェードに連動するか
	/// </summary>
	void ShowLeftPanel( bool flg = true ) {
		if( m_LeftButtonPanel == null ) { return; }
		m_LeftButtonPanel.ignoreParentGroups = flg;
		m_LeftButtonPanel.alpha = 1.0f;
	}

	/// <summary>
	/// リトライ時にUIを初期状態にリセットする
	/// </summary>
	public void ResetForRetry() {
		m_CharacterFace.Reset( SQ_BattleCtrl.Instance.Player );
		if( m_CharacterSwitchButton != null ) {
			// Switch buttons are indexed by the BackGroundPlayers count, so there must be at least
			// that many buttons.
			for( int i = 0; i < SQ_BattleCtrl.Instance.BackGroundPlayers.Count; ++i ) {
				m_CharacterSwitchButton[ i ].Reset( SQ_BattleCtrl.Instance.BackGroundPlayers[ i ] );
			}
		}
		for( int i = 0; i < SQ_BattleCtrl.Instance.Player.Skills.Length; ++i ) {
			m_SkillButton[ i ].gameObject.SetActive( SQ_BattleCtrl.Instance.Player.Skills[ i ] != null );
		}
		m_SuperSkilllButton.Reset( SQ_BattleCtrl.Instance.Player );
		for( int i = 0; i < SQ_BattleCtrl.Instance.Player.Skills.Length; ++i ) {
			var is_active = ( SQ_BattleCtrl.Instance.Player.Skills[ i ] != null );
			m_SkillButton[ i ].gameObject.SetActive( is_active );
			if( is_active ) {
				m_SkillButton[ i ].Reset( SQ_BattleCtrl.Instance.Player.Skills[ i ] );
			}
		}

		// ドロップ初期化
		int nZero = 0;
		if( m_GoldDropNum != null ){
			m_GoldDropNum.text = nZero.ToString( "D2" );
		}
		if( m_NomalDropNum != null ){
			m_NomalDropNum.text = nZero.ToString( "D2" );
		}
		if( SVO.m_QuestRegisterBattleVO != null && SVO.m_QuestRegisterBattleVO.m_Drop != null ) {
			SVO.m_QuestRegisterBattleVO.m_Drop.Clear();
		}

		Screenfade.Reset();
		CloseDeadEndBossHp();
		HideGuidGo(SQ_BattleCtrl.Instance.Map.BattleStageParam.m_ReverseScroll);
	}

	/// <summary>
	/// フェードイン、フェードアウト
	/// </summary>
	public void Fade(bool isIn, float time, bool isShowLeftPanelOnly = false, bool isBeforeAdv = false)
	{
		// 左パネルコンテナを独立
		if( isShowLeftPanelOnly ) {
			ShowLeftPanel( true );
			// フェードから外れている間に切断すると面倒臭いことが起こるので親を残しておく(ロード画面では親を変えない)
			m_PauseButton.transform.SetParent (m_CanvasGroup.transform);

		} else if( isBeforeAdv ) {
			ShowLeftPanel( false );
		}


		m_Combo.OnFade(isIn);
		m_BattleUIGaugeUp.OnFade(isIn);

		m_CanvasGroup.blocksRaycasts = isIn;
		m_FadeColor.ColorToUpdate(isIn? Color.white: new Color(1, 1, 1, 0), time, 1.0f);
	}

	/// <summary>
	/// The direction aliases share values with the open and close members, so the switch in
	/// PlayWipeAnimation covers them too.
	/// </summary>
	public enum WipeType
	{
		OpenLeftToRight = 0,
		OpenRightToLeft,
		CloseLeftToRight,
		CloseRightToLeft,

		ForceClose,

		// 進行方向で呼ぶ名前
		Left = OpenLeftToRight,
		Right = OpenRightToLeft,
		CloseRight = CloseLeftToRight,
		CloseLeft = CloseRightToLeft,
	}
	/// <summary>
	/// Each value fires the animator trigger of the same name. With isUnscaleTime the animator uses
	/// unscaled time, so the wipe keeps playing while Time.timeScale is 0.
	/// </summary>
	public void PlayWipeAnimation(WipeType wipeType , bool isUnscaleTime = false)
	{
		switch(wipeType)
		{
			case WipeType.OpenLeftToRight:
				m_WipeAnimator.SetTrigger("OpenLeftToRight");
				break;
			case WipeType.OpenRightToLeft:
				m_WipeAnimator.SetTrigger("OpenRightToLeft");
				break;
			case WipeType.CloseLeftToRight:
				m_WipeAnimator.SetTrigger("CloseLeftToRight");
				break;
			case WipeType.CloseRightToLeft:
				m_WipeAnimator.SetTrigger("CloseRightToLeft");
				break;
			case WipeType.ForceClose:
				m_WipeAnimator.SetTrigger("ForceClose");
				break;
		}
		m_WipeAnimator.updateMode = isUnscaleTime ? AnimatorUpdateMode.UnscaledTime : AnimatorUpdateMode.Normal;
	}

	/// <summary>
	/// True only when layer 0 is not in a transition and sits in the state named "Closed".
	/// </summary>
	public bool IsEndWipeAnimation
	{
		get {
			if(m_WipeAnimator.IsInTransition(0))
			{
				return false;
			}
			return m_WipeAnimator.GetCurrentAnimatorStateInfo(0).IsName("Closed");
		}
	}

	/// <summary>
	/// バトルマップ条件表示
	/// </summary>
	public void ShowBattleCondition()
	{
		switch (SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearCondition)
		{
			case BattleDefine.CLEAR_CONDITION.ALL_KILL:
				m_ConditionText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_ALL_KILL");
				break; 
			case BattleDefine.CLEAR_CONDITION.BOSS_KILL:
				if (SQ_BattleCtrl.Instance.Map.BossEnemies.Count == 1) {
					BattleEnemy boss = SQ_BattleCtrl.Instance.Map.BossEnemies[0];
					m_ConditionText.text = string.Format( text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_BOSS_KILL"), boss.CharaName, boss.Level );
				} else {
					m_ConditionText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_BOSSES_KILL");
				}
				break;

			case BattleDefine.CLEAR_CONDITION.GIMMICK_KILL:
				if( SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks.Count > 0 ) {
					string gimmickName = string.Format( "<color=#725fe8>{0}</color>", SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks[0].CharaName );
					if( SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_FailedCondition == BattleDefine.FAILED_CONDITION.TIME_LIMIT ) {
						int limitTime = (int)SQ_BattleCtrl.Instance.Map.CurrentMapParam.LimitTime;
						m_ConditionText.text = string.Format( text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_GIMMICK_KILL_INTIME"), limitTime, gimmickName );
					} else {
						m_ConditionText.text = string.Format( text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_GIMMICK_KILL"), gimmickName );
					}
				} else {
					m_ConditionText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_GIMMICKS_KILL");
				}
				break;

			case BattleDefine.CLEAR_CONDITION.GIMMICK_ALIVE:
				if( SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks.Count > 0 ) {
					string gimmickName = string.Format( "<color=#725fe8>{0}</color>", SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_ClearConditionWaveParam.Gimmicks[0].CharaName );
					if( SQ_BattleCtrl.Instance.Map.CurrentMapParam.m_FailedCondition == BattleDefine.FAILED_CONDITION.TIME_LIMIT ) {
						int limitTime = (int)SQ_BattleCtrl.Instance.Map.CurrentMapParam.LimitTime;
						m_ConditionText.text = string.Format( text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_TARGET_ALIVE_INTIME"), limitTime, gimmickName );
					} else {
						m_ConditionText.text = string.Format( text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_TARGET_ALIVE"), gimmickName );
					}
				} else {
					m_ConditionText.text = text_mast_Proxy.Get_string("BATTLE_TEXT_MAP_CONDITION_TARGETS_ALIVE");
				}
				break;
		}

		
		m_BattleConditionAnim.SetTrigger("Open");


	}

	/// <summary>
	/// 右上のWave数設定
	/// </summary>
	public void ShowMapNum(int currentNum, int maxNum)
	{
		m_WaveNum.text = string.Format("<size=32>{0}</size>/{1}" , currentNum , maxNum);
		m_WaveNumEffect.text = currentNum.ToString();
	}

	/// <summary>
	/// ゴールガイド表示
	/// </summary>
	public void ShowGuidGo(bool isReverseScroll)
	{
		m_GuidGoType = GuidGoType.Opening;
		StartCoroutine(CoGuideGoNextIcon (0.5f , true , isReverseScroll));
		ClearEnemyGuide();
	}

	/// <summary>
	/// ゴールガイド非表示
	/// </summary>
	public void HideGuidGo(bool isReverseScroll)
	{
		m_GuidGoType = GuidGoType.Close;
		StartCoroutine(CoGuideGoNextIcon (0 , false , isReverseScroll));
	}

	/// <summary>
	/// 順次ガイド表示　実処理
	/// 事前に一旦消して参照して置く
	/// </summary>
	IEnumerator CoGuideGoNextIcon(float delayTime , bool isOpen , bool isReverseScroll)
	{
		if(delayTime > 0)
		{
			yield return new WaitForSeconds(delayTime);
		}
		if(isOpen)
		{
			if(m_GuidGoType == GuidGoType.Opening)
			{
				m_GuidGoType = GuidGoType.Open;
				if( !SQ_BattleCtrl.Instance.IsPause ){
					SQ_BattleCtrl.Instance.SoundManager.PlaySe2D( "se048", 1.0f, 1.0f );
				}
				if(!isReverseScroll)
				{
					m_BattleGuideGoRight.SetTrigger("Open");
					m_BattleGuideGoRight.ResetTrigger("Close");
				}
				else
				{
					m_BattleGuideGoLeft.SetTrigger("Open");
					m_BattleGuideGoLeft.ResetTrigger("Close");
				}
			}
		}
		else
		{
			SQ_BattleCtrl.Instance.SoundManager.StopSE("se048");
			if(!isReverseScroll)
			{
				m_BattleGuideGoRight.SetTrigger("Close");
				m_BattleGuideGoRight.ResetTrigger("Open");
			}
			else
			{
				m_BattleGuideGoLeft.SetTrigger("Close");
				m_BattleGuideGoLeft.ResetTrigger("Open");
			}
		}
		yield break;
	}

	/// <summary>
	/// ガイゴ非表示
	/// </summary>
	public void ClearEnemyGuide()
	{
		for(int i=0;i<m_LeftSideEnemyGuides.Length;++i)
		{
			m_LeftSideEnemyGuides[i].SetLocalScaleY(0);
		}
		for(int i=0;i<m_RightSideEnemyGuides.Length;++i)
		{
			m_RightSideEnemyGuides[i].SetLocalScaleY(0);
		}
	}

	/// <summary>
	/// ガイド表示
	/// </summary>
	public void SetEnemyGuide(List<Vector3> rightEnemyPos3DList , List<Vector3> leftEnemyPos3DList)
	{
		SetEnemyGuideOnceSide(m_RightSideEnemyGuides , true , rightEnemyPos3DList);
		SetEnemyGuideOnceSide(m_LeftSideEnemyGuides , false , leftEnemyPos3DList);
	}

	/// <summary>
	/// Guide i is placed at enemy i's screen height in this rect's local space, with x at 0.
	/// Positions beyond the number of guides are ignored, and unused guides are hidden. With 2
	/// positions and 4 guides, guides 0 and 1 show and 2 and 3 hide.
	/// </summary>
	void SetEnemyGuideOnceSide(RectTransform[] guides , bool isRight , List<Vector3> enemyPos3DList)
	{
		int i = 0;
		RectTransform m_Base = GetComponent<RectTransform>();

		for(;i<enemyPos3DList.Count;++i)
		{
			if(i>=guides.Length)
			{
				break;
			}
			Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(SQ_BattleCtrl.Instance.BattleCamera.TargetCamera , enemyPos3DList[i]);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Base ,screenPoint , SQ_BattleCtrl.Instance.BattleCamera.TargetCamera , out screenPoint);
			RectTransform guide = guides[i];
			guide.SetLocalScaleY(1);
			guide.anchoredPosition = new Vector2(0 ,screenPoint.y);
		}
		for(;i<guides.Length;++i)
		{
			guides[i].SetLocalScaleY(0);
		}
	}

	/// <summary>
	/// ダメージ数表示
	/// </summary>
	public void ShowDamageNumber(BattleAttackData attackData, BattleDamageUtili.DamageResult res, BattleCharacterBase characterBase, Vector3 dispPos)
	{
		var target = m_DamageNumbers[m_DamageNumberIndex];
		Vector3 pos = dispPos + new Vector3(0, m_DamageNumberOffset, 0);
		if (attackData.IsHeal) {
			pos = characterBase.transform.position + new Vector3(0, characterBase.MiniHpHeight, 0);
		}

		// If any active number is within sqrt(0.1), about 0.32 units, of the new spot, the new
		// number is pushed 0.1275 to 0.25 units in a random XY direction. Only the first overlap
		// found is checked.
		for (int i = 0; i < m_DamageNumbers.Count; ++i) {
			var numBefore = m_DamageNumbers[i];
			if (numBefore.gameObject.activeSelf) {
				if ((numBefore.BattlePos - pos).sqrMagnitude < 0.1f) {
					float radian = Random.Range(0.0f, Mathf.PI * 2.0f);
					float length = Random.Range(0.1275f, 0.25f);
					pos.x += Mathf.Cos(radian) * length;
					pos.y += Mathf.Sin(radian) * length;
					break;
				}
			}
		}

		target.gameObject.SetActive(true);
		target.Reset(attackData, res, pos, characterBase, m_DamageNumberDelayTime);

		m_DamageNumberDelayTime += 0.02f;

		++m_DamageNumberIndex;
		if (m_DamageNumberIndex >= m_DamageNumbers.Count)
		{
			m_DamageNumberIndex = 0;
		}

		// Damage to a character flagged IsShowBossHp brings up its gauge.
		if( characterBase != null && characterBase.IsShowBossHp ) {
			// ダメージを受けたら表示する
			ShowBossHp( characterBase );
		}

	}

	/// <summary>
	/// 無効アイコン表示
	/// </summary>
	public void ShowNoEffect(BattleAttackData attackData, BattleCharacterBase characterBase, float delay)
	{
		// Ring buffer like the damage numbers. After the last slot the index wraps to 0.
		var target = m_NoEffects[m_NoEffectsIndex];

		target.gameObject.SetActive(true);
		target.Reset(attackData, characterBase, delay);

		++m_NoEffectsIndex;
		if (m_NoEffectsIndex >= m_NoEffects.Count) {
			m_NoEffectsIndex = 0;
		}
	}

	/// <summary>
	/// 無効アイコン表示
	/// </summary>
	public void ShowArmored(BattleAttackData attackData, BattleCharacterBase characterBase, float delay = 0f)
	{
		// Same ring-buffer reuse as ShowNoEffect, using the armored pool.
		var target = m_ArmoredList[m_ArmoredIndex];

		target.gameObject.SetActive(true);
		target.Reset(attackData, characterBase, delay);

		++m_ArmoredIndex;
		if (m_ArmoredIndex >= m_ArmoredList.Count) {
			m_ArmoredIndex = 0;
		}
	}

	/// <summary>
	/// Replaces whatever gauge is shown. It also re-skins the gauge base and name color for
	/// player-side gimmicks.
	/// </summary>
	public void ShowBossHp(BattleCharacterBase characterBase)
	{
		m_ShowDataEnemy = characterBase;
		m_EnemyDataGroup.SetActive(true);
		m_EnemyName.text = characterBase.CharaName;
		m_EnemyLv.text = characterBase.Level.ToString();
		m_EnemyHp.Reset(characterBase);

		int index = m_ShowDataEnemy.Region == BattleDefine.REGION.PLAYER_GIMMICK ? 1 : 0;
		m_EnemyHpBase.sprite = m_EnemyHpBaseSprites[ index ];
		m_EnemyName.color = m_EnemyNameColors[ index ];
	}

	/// <summary>
	/// Plays the break animation from the start over the gauge.
	/// </summary>
	public void ShowBossHpBreak()
	{
		m_EnemyHpBreak.gameObject.SetActive(true);
		m_EnemyHpBreak.Reset();
	}

	/// <summary>
	/// ボス用ゲージ終了
	/// </summary>
	public void CloseDeadEndBossHp()
	{
		m_EnemyDataGroup.gameObject.SetActive(false);
		m_ShowDataEnemy = null;
		m_EnemyHp.Reset(null);
	}

	/// <summary>
	/// 小型ゲージ生成
	/// </summary>
	public BattleUIMiniHp CreateMiniHp(BattleCharacterBase characterBase)
	{
		var target = Instantiate(m_MiniHpPrefab);
		target.transform.SetParent(m_MiniHpParent.transform, false);
		target.Init(characterBase);

		return target;
	}

	///<summary>
	///右下のAutoボタンの状態に応じてボタンの見た目を変更する
	///</summary>
	public void OnChangeAutoMode( SQ_BattleCtrl.AUTO_MODE mode ) {
		m_AutoButtonAnim.SetInteger( "Auto", (int)mode );
		switch( mode ) {
		case SQ_BattleCtrl.AUTO_MODE.NON:
			m_AutoButtonImage.sprite = m_AutoButtonSprites[0];			
			break;
		case SQ_BattleCtrl.AUTO_MODE.SPEED_1:
			m_AutoButtonImage.sprite = m_AutoButtonSprites[1];			
			break;
		case SQ_BattleCtrl.AUTO_MODE.SPEED_2:
			m_AutoButtonImage.sprite = m_AutoButtonSprites[2];			
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// BattleExtraUIの読み込み
	/// </summary>
	public IEnumerator LoadBattleExtraUI()
	{
		DestroyExtraUI();
		string[] haveExtraUICharacterList = game_const_mast_Proxy.Get_StringArray( "HAVE_ONLY_UI_CHARALIST", ',' );
		int loadCount = 0;
		for( int i = 0; i < SQ_BattleCtrl.Instance.AllPlayer.Count; ++i ){
			BattlePlayer playerData = SQ_BattleCtrl.Instance.AllPlayer[i];
			if( playerData == null ){ continue; }
			if( playerData.CharacterType == BattleCharacterBase.CHARACTER_TYPE.PLAYER ){
				if( System.Array.IndexOf( haveExtraUICharacterList, playerData.Id ) >= 0 ){
                    loadCount++;
                    // Captured for the load callback, which may run after this loop has moved on.
                    BattlePlayer LinkCharaData = playerData;
	                ResourceUtil.LoadBattleExtraUIPrefab( playerData.Id, ( GameObject aObj )=>{
						if( aObj == null ){
							m_BaseDebug.LogError( playerData.Id + " ExtraUI load Error!" );
							return;
						}
						BattleExtraUICtrl extraUI = Instantiate( aObj ).GetComponent<BattleExtraUICtrl>();
						if( m_BattleExtraUIRect != null ){
	                        extraUI.gameObject.transform.SetParent( m_BattleExtraUIRect.transform );
						}else{
							m_BaseDebug.LogWarning( "BattleUI BattleExtraUIRect is null" );
						}
						extraUI.Init( LinkCharaData );

						extraUI.gameObject.SetActive( true );
						m_ExtraUICtrl.Add( extraUI );
					});
				}
			}
		}

		// ロード待ち
		if( m_ExtraUICtrl.Count < loadCount ){
			yield return null;
		}
		for( int i = 0; i < m_ExtraUICtrl.Count; ++i ){
			if( m_ExtraUICtrl[ i ] == null ) {
				yield return null;
			}
		}
	}

	void BattleExtraUIUpdate()
	{
		for( int i = 0; i < m_ExtraUICtrl.Count; ++i ) {
			if( m_ExtraUICtrl[ i ] != null ) {
				m_ExtraUICtrl[ i ].DisplayUpdate();
			}
		}
	}

	/// <summary>
	/// Destroys every extra UI object and empties the list, so LoadBattleExtraUI can rebuild it.
	/// </summary>
	void DestroyExtraUI()
	{
		for( int i = 0; i < m_ExtraUICtrl.Count; ++i ) {
			if( m_ExtraUICtrl[ i ] == null ){ continue; }
			Destroy( m_ExtraUICtrl[ i ].gameObject );
			m_ExtraUICtrl[ i ] = null;
		}
		m_ExtraUICtrl.Clear();
	}

    public void SetAttackButtonGrayout(bool isGray)
    {
        AttackButton.SetGrayout(isGray);
    }

	public bool IsEnableInputStick { get; set; }
	public bool IsEnableAttackButton { get; set; }
	public bool IsEnableSkillButton { get; set; }
	public bool IsEnableSuperSkillButton { get; set; }
	public bool IsEnableChangeButton { get; set; }

	public bool StopCount { get; set; }


	/// <summary>
	/// 999 is the "no recent press" value used by all the Reset helpers. The fixed counts of 4
	/// skill slots and 2 switch slots are safe because out-of-range indices return early.
	/// </summary>
	public void ResetAllLastTime()
	{
		ResetLastFlick();
		ResetLastStickPress();
		ResetAttackButtonLastPress();
		for(int i=0;i<4;++i)
		{
			ResetSkillButtonLastPress(i);
		}
		for(int i=0;i<2;++i)
		{
			ResetCharacterSwitchButtonLastPress(i);
		}
		ResetSuperSkillButtonLastPress();
	}



	/// <summary>
	/// Order: the disable flag, then this frame's AI override, then the real stick. The setter's
	/// override lasts only until LateUpdate.
	/// </summary>
	public Vector2 StickInput
	{
		get {

			if( !IsEnableInputStick ) {
				return Vector2.zero;
			}

			if(m_AiStickInput != null)
			{
				return m_AiStickInput.Value;
			}
			return m_StickController.InputVector;
		}
		set {
			m_AiStickInput = value;
		}
	}

	public bool IsStickInput
	{
		get {

			if( !IsEnableInputStick ) {
				return false;
			}

			// The threshold 0.025 is a length of about 0.158. (0.1, 0.1) has a squared length of
			// 0.02 and does not count.
			return StickInput.sqrMagnitude > 0.025f;
		}
	}

	/// <summary>
	/// Same test, but it ignores any AI override.
	/// </summary>
	public bool IsStickInputWithoutAi
	{
		get {

			if( !IsEnableInputStick ) {
				return false;
			}

			return m_StickController.InputVector.sqrMagnitude > 0.025f;
		}
	}

	public bool IsAnyInput
	{
		// Only skill buttons 0 and 1 count toward this.
		get {
			return IsStickInput || IsAttackButtonPress ||
					IsSkillButtonPress(0) || IsSkillButtonPress(1);
		}
	}

	public Vector2 FlickInput
	{
		get {

			if( !IsEnableInputStick ) {
				return Vector2.zero;
			}

			return m_StickController.FlickVector;
		}
	}

	/// <summary>
	/// Returns the 999 "never" value while the stick is disabled, matching ResetLastFlick.
	/// </summary>
	public float LastFlickTime
	{
		get {

			if( !IsEnableInputStick ) {
				return 999.0f;
			}

			return m_StickController.LastFlickTime;
		}
		set {
			m_StickController.LastFlickTime = value;
		}
	}

	public void ResetLastFlick()
	{
		LastFlickTime = 999.0f;
	}

	public bool IsStickPress
	{
		get {
			return m_StickController.IsPress;
		}
		// Writes are ignored, and the value always comes from the stick controller.
		set {
		}
	}

	public float LastStickPressTime
	{
		get {
			return m_StickController.LastPressTime;
		}
		set {
			m_StickController.LastPressTime = value;
		}
	}

	public void ResetLastStickPress()
	{
		LastStickPressTime = 999.0f;
	}

	public bool IsAttackButtonPressNow
	{
		get {
			// An AI override for this frame wins over the real button.
			if(m_AiIsAttackButtonPressNow != null)
			{
				return m_AiIsAttackButtonPressNow.Value;
			}
			return m_AttackButton.IsPressNow;
		}
		set {
			m_AiIsAttackButtonPressNow = value;
		}
	}

	public bool IsAttackButtonPress
	{
		get {
			if(m_AiIsAttackButtonPress != null)
			{
				return m_AiIsAttackButtonPress.Value;
			}
			return m_AttackButton.IsPress;
		}
		set {
			m_AiIsAttackButtonPress = value;
		}
	}

	public float AttackButtonPressTime
	{
		get {
			if(m_AiAttackButtonPressTime != null)
			{
				return m_AiAttackButtonPressTime.Value;
			}
			return m_AttackButton.PressTime;
		}
		set {
			m_AiAttackButtonPressTime = value;
		}
	}


	float m_AttackButtonLastHoldTime;
	public float AttackButtonLastHoldTime
	{
		get {
			return m_AttackButtonLastHoldTime;
		}set {
			m_AttackButtonLastHoldTime = value;
		}
	}

	public float AttackButtonLastPressTime
	{
		get {
			return m_AttackButton.LastPressTime;
		}
		set {
			m_AttackButton.LastPressTime = value;
		}
	}

	public void ResetAttackButtonLastPress()
	{
		AttackButtonLastPressTime = 999.0f;
	}

	public int AttackButtonRepeatNum
	{
		get {
			return m_AttackButton.RepeatNum;
		}
	}

	/// <summary>
	/// Returns the position of the first button held this frame. It returns -1 when none is held or
	/// when switching is disabled.
	/// </summary>
	public int CharacterSwitchButtonPressIndex
	{
		get{
			if( !IsEnableChangeButton ) {
				return -1;
			}

			int index = 0;
			for(int i=0;i<m_CharacterSwitchButton.Length;++i)
			{
				BattleUICharacterSwitchButton button = m_CharacterSwitchButton[i];
				if(button.IsPressNow)
				{
					return index ;
				}
				index++;
			}
			return -1;
		}
	}

	/// <summary>
	/// These switch-button queries return false, 999 or nothing for indices beyond the array and
	/// for empty slots.
	/// </summary>
	public bool IsCharacterSwitchButtonPressNow(int index)
	{
		if( !IsEnableChangeButton ) {
			return false;
		}

		if(m_CharacterSwitchButton.Length <= index 
			|| m_CharacterSwitchButton[index] == null)
		{
			return false;
		}
		return m_CharacterSwitchButton[index].IsPressNow;
	}
	public bool IsCharacterSwitchButtonPress(int index)
	{
		if( !IsEnableChangeButton ) {
			return false;
		}

		if(m_CharacterSwitchButton.Length <= index 
			|| m_CharacterSwitchButton[index] == null)
		{
			return false;
		}
		return m_CharacterSwitchButton[index].IsPress;
	}
	public float CharacterSwitchLastPressTime(int index)
	{
		if( !IsEnableChangeButton ) {
			return 999.0f;
		}

		if(m_CharacterSwitchButton.Length <= index 
			|| m_CharacterSwitchButton[index] == null)
		{
			return 999.0f;
		}
		return m_CharacterSwitchButton[index].LastPressTime;
	}
	public void ResetCharacterSwitchButtonLastPress(int index)
	{
		if( !IsEnableChangeButton ) {
			return;
		}

		if(m_CharacterSwitchButton.Length <= index 
			|| m_CharacterSwitchButton[index] == null)
		{
			return;
		}
		m_CharacterSwitchButton[index].ResetLastInput();
	}

	public bool IsSkillButtonPressNow(int index)
	{
		// An AI-selected index reports pressed before any bounds check.
		if(m_AiSkillButtonPressIndex != null && index == m_AiSkillButtonPressIndex.Value)
		{
			return true;
		}
		if(m_SkillButton.Length <= index)
		{
			return false;
		}
		return m_SkillButton[index].IsPressNow;
	}

	public bool IsSkillButtonPress(int index)
	{
		if(m_AiSkillButtonPressIndex != null && index == m_AiSkillButtonPressIndex.Value)
		{
			return true;
		}
		if(m_SkillButton.Length <= index)
		{
			return false;
		}
		return m_SkillButton[index].IsPress;
	}

	public float SkillButtonLastPressTime(int index)
	{
		// An AI-selected skill reports a last-press time of 0, as if pressed just now.
		// Out-of-range indices report 999.
		if(m_AiSkillButtonPressIndex != null && index == m_AiSkillButtonPressIndex.Value)
		{
			return 0;
		}
		if(m_SkillButton.Length <= index)
		{
			return 999.0f;
		}
		return m_SkillButton[index].LastPressTime;
	}

	public void ResetSkillButtonLastPress(int index)
	{
		if(m_SkillButton.Length <= index)
		{
			return;
		}
		m_SkillButton[index].ResetLastInput();
	}

	/// <summary>
	/// Out-of-range indices are ignored. The selection lasts until LateUpdate.
	/// </summary>
	public void SetSkillButton(int index)
	{
		if(m_SkillButton.Length <= index)
		{
			return;
		}
		m_AiSkillButtonPressIndex = index;
	}

	/// <summary>
	/// The super skill has no enable flag or AI override here. Its state comes straight from the
	/// button.
	/// </summary>
	public bool IsSuperSkillButtonPress {
		get {
			return m_SuperSkilllButton.IsPress;
		}
	}
	public float SuperSkillButtonLastPressTime
	{
		get {
			return m_SuperSkilllButton.LastPressTime;
		}
		set {
			m_SuperSkilllButton.LastPressTime = value;
		}
	}

	public void ResetSuperSkillButtonLastPress()
	{
		SuperSkillButtonLastPressTime = 999.0f;
	}

	public float GetCanvasPlaneDistance()
	{
		if( m_Canvas != null ) {
			return m_Canvas.planeDistance;
		}

		return 1.0f;
	}
	
	/// <summary>
	/// In uGUI later siblings draw over earlier ones. true places the damage numbers just after the
	/// screen fade so they draw above it. false puts them back just after the mini HP gauges.
	/// </summary>
	public void SetDamageNumberParentOntoTopFade( bool ontoTopFlg = true ) {
        if (m_DamageNumberParent.gameObject == null || m_Screenfade.gameObject == null || m_MiniHpParent.gameObject == null)
            return;

		if( ontoTopFlg ) {
			// フェードの真上に設定する
			m_DamageNumberParent.transform.SetSiblingIndex( m_Screenfade.gameObject.transform.GetSiblingIndex() + 1 );
		} else {
            // ゲージの直下に戻す
            m_DamageNumberParent.transform.SetSiblingIndex(m_MiniHpParent.gameObject.transform.GetSiblingIndex() + 1);
		}

	}
}
