/*
 * Drives the battle game-over dialog. ShowGameOver with OPEN fills the continue message,
 * dropped-box counts, coin balances and button labels from the shared SVO battle state, then shows
 * the dialog and fires the window animator's Open trigger. CLOSE and FAILED_CLOSE only fire the
 * Close or Failed trigger. A second animator plays the mission-failed sequence, started by
 * ShowMissionFailed and moved on by ShowMissionFailedEnd. Callers poll IsCloseEnd,
 * IsFinishedFailedAnim and IsFailedEndEnd, which read animator layer 0, to learn when each
 * animation has settled.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バトルゲームオーバー
/// </summary>
public class BattleUIGameOver : BaseDialogCtrl
{
	/// <summary>
	/// Picks which window animator trigger ShowGameOver fires; only OPEN also rebuilds the dialog
	/// contents.
	/// </summary>
	public enum SHOW_MODE
	{
		OPEN = 0,
		CLOSE,
		FAILED_CLOSE,
	};

	//リタイアボタンの手前に表示しているキャプション
	[SerializeField]
	private Text m_DialogCaption;

	//ゲームオーバーのタイトル
	[SerializeField]
	private Text m_GameOverTitle;

	//ゲームオーバーの説明文
	[SerializeField]
	private Text m_Description;

	//ゴールド宝箱の数
	[SerializeField]
	private Text m_GoldBoxNum;

	//ブロンズ宝箱の数
	[SerializeField]
	private Text m_BronzeBoxNum;

	//ゴールドコイン
	[SerializeField]
	private Text m_GoldCoinNum;

	//シルバーコイン
	[SerializeField]
	private Text m_SilverCoinNum;

	//リタイアボタンのテキスト
	[SerializeField]
	private Text m_ReturnButtonText;

	//シルバーコンティニューボタンのテキスト
	[SerializeField]
	private Text m_ContinueSilverButtonText;

	/// <summary>
	/// Label on the grayed-out silver placeholder; ShowGameOver gives it the same string as the
	/// live silver button.
	/// </summary>
	[SerializeField]
	private Text m_DisableContinueSilverButtonText;

	//ゴールドコンティニューボタンのテキスト
	[SerializeField]
	private Text m_ContinueGoldButtonText;

	//リタイアボタン
	[SerializeField]
	public ButtonCtrl m_GameOverReturnButton;

	//コンティニュー(シルバー)ボタン
	[SerializeField]
	public ButtonCtrl m_GameOverContinueSilver;

	[SerializeField]
	public ButtonCtrl m_GameOverContinueGold;

	[SerializeField]
	public ButtonCtrl m_GameOverFailedClose;

	[SerializeField]
	public SimpleButtonCtrl m_GameOverFailedCloseScreen;

	// ゲームオーバーウィンドウのアニメーター
	[SerializeField]
	private Animator	m_GameOverWindowAnim;

	[SerializeField]
	private Animator	m_GameOverFailedAnim;

	/// <summary>
	/// Shown in place of the silver continue button when a silver continue is not allowed.
	/// </summary>
	[SerializeField]
	private GameObject	m_GrayOutSilverButton;

	[SerializeField]
	private Image m_BlackImage;

	//iPhoneX専用ブラック
	[SerializeField]
	private GameObject	m_IPhoneXBlack;

	[SerializeField]
	private RectTransform m_FailedBackRectTransform;

	protected override void Awake()
	{
		base.Awake();

		if( SQ_BattleCtrl.Instance == null )
		{
			new BaseDebug().LogError( "BattleUIGameOver : SQ_BattleCtrl is null !:" );
			Destroy( this.gameObject );
			return;
		}
	}

	/// <summary>
	/// 閉じるアニメが終了したか
	/// </summary>
	public bool IsCloseEnd
	{
		get
		{
			// While layer 0 is blending between states, the state is not settled, so a transition
			// always counts as not finished.
			if (this.m_GameOverWindowAnim.IsInTransition( 0 ))
				return false;

			AnimatorStateInfo state = this.m_GameOverWindowAnim.GetCurrentAnimatorStateInfo( 0 );
			return state.IsName( "CloseLoop" ) || state.IsName( "StartLoop" );
		}
	}

	public bool IsFailedEndEnd
	{
		get
		{
			// True only once the failed animator rests, outside any transition, in its EndLoop
			// state.
			if( m_GameOverFailedAnim.IsInTransition( 0 ))
				return false;

			AnimatorStateInfo state = m_GameOverFailedAnim.GetCurrentAnimatorStateInfo( 0 );
			return state.IsName( "EndLoop" );
		}
	}

	/// <summary>
	/// ゲームオーバー表示
	/// </summary>
	public void ShowGameOver( SHOW_MODE mode )
	{
		if( mode == SHOW_MODE.OPEN )
		{
			bool is_infinity = SVO.battle_quest.UnlimitedContinue;
			// Continues left; for example, a limit of 3 with 1 used gives 2. It is ignored for the
			// limit check when UnlimitedContinue is set.
			int remain = SVO.battle_quest.ContinueLimitNum - SVO.m_QuestRegisterBattleVO.m_QuestContinue;

			string gameoverMessage = string.Empty;

			// Limited and used up: only the end message is shown, formatted with the remaining
			// count, which is 0 here.
			if( is_infinity == false && remain == 0 )
			{
				gameoverMessage = string.Format( text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_TITLE2_END" ), ( SVO.battle_quest.ContinueLimitNum - SVO.m_QuestRegisterBattleVO.m_QuestContinue ) );
			}
			else
			{
				// Otherwise show the continue prices, silver as format argument 0 and gold as 1,
				// followed by a second line.
				int needGold   = SVO.gold_shop.GetCost( GoldShopListVO.CATEGORY.CONTINUE_GAME );
				int needSilver = SVO.gold_shop.GetCostSilver( GoldShopListVO.CATEGORY.CONTINUE_GAME );
				gameoverMessage = string.Format( text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_TITLE3" ), needSilver, needGold ) + "\n" + text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_TITLE2" );
			}
			// With continues left, the count line goes in front, and unlimited quests pass 0 as
			// the count. For a limit of 3 with 1 used, the title reads TITLE1 with 2, then the
			// price line, then TITLE2.
			if( remain > 0 )
			{
				int count = is_infinity ? 0 : SVO.battle_quest.ContinueLimitNum - SVO.m_QuestRegisterBattleVO.m_QuestContinue;
				gameoverMessage = string.Format( text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_TITLE1" ), count ) + "\n" + gameoverMessage;	
			}

			m_DialogCaption.text = text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_CAPTION" );

			m_GameOverTitle.text = gameoverMessage;
			m_Description.text = text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_DESC" );

			int goldBox   = 0;
			int bronzeBox = 0;
			// Counts the boxes dropped so far; a drop flagged as both gold and bronze is counted
			// as gold only.
			for( int i = 0; i < SVO.m_QuestRegisterBattleVO.m_Drop.Count; ++i )
			{
				DropVO drop = SVO.m_QuestRegisterBattleVO.m_Drop[i];
				if(  drop.IsGold ) { ++goldBox; }
				else if( drop.IsBronze ) { ++bronzeBox; }
			}

			m_GoldBoxNum.text   = "×" + goldBox;
			m_BronzeBoxNum.text = "×" + bronzeBox;

			m_GoldCoinNum.text   = SVO.user_data.gold_coin.ToStringNumberDigit( 6 );
			m_SilverCoinNum.text = SVO.user_data.silver_coin.ToStringNumberDigit( 6 );

			m_ReturnButtonText.text         = text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_BUTTON_RETIRE" );
			m_ContinueSilverButtonText.text = text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_BUTTON_CONTINUE_SILVER" );
			m_DisableContinueSilverButtonText.text = text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_BUTTON_CONTINUE_SILVER" );
			m_ContinueGoldButtonText.text   = text_mast_Proxy.Get_string( "BATTLE_TEXT_CONTINUE_BUTTON_CONTINUE_GOLD" );

			if( mode == SHOW_MODE.OPEN ) this.gameObject.SetActive( true );


			// Silver continue is blocked when limited continues are used up or the silver price
			// exceeds the player's silver coins. In that case the real button is hidden and the
			// gray placeholder is shown.
			if( ( is_infinity == false && remain == 0 ) || SVO.gold_shop.GetCostSilver( GoldShopListVO.CATEGORY.CONTINUE_GAME ) > SVO.user_data.silver_coin )
			{
				m_GrayOutSilverButton.SetActive( true );
				m_GameOverContinueSilver.gameObject.SetActive( false );
			}

		}

		// Runs for every mode after any content setup; each mode fires its own window trigger, and
		// only OPEN plays a sound effect.
		if( mode == SHOW_MODE.OPEN )
		{
			SA.m_SoundManagerCtrl.PlayCommonSE( 5 );
			m_GameOverWindowAnim.SetTrigger( "Open" );
		}
		else if( mode == SHOW_MODE.CLOSE )
		{
			m_GameOverWindowAnim.SetTrigger( "Close" );
		}
		else if( mode == SHOW_MODE.FAILED_CLOSE )
		{
			m_GameOverWindowAnim.SetTrigger( "Failed" );
		}
	}

	public void ShowMissionFailed()
	{
		m_GameOverFailedAnim.SetTrigger( "Open" );
	}

	/// <summary>
	/// Done only when layer 0 is outside a transition, in the Failed state, and that state has
	/// played through at least once (normalized time 1.0 or more).
	/// </summary>
	public bool IsFinishedFailedAnim()
	{
		if( m_GameOverFailedAnim.IsInTransition( 0 ) ) return false;
		
		AnimatorStateInfo state = m_GameOverFailedAnim.GetCurrentAnimatorStateInfo( 0 );
		if( state.IsName( "Failed" ) == false ) return false;
		if( state.normalizedTime < 1.0f ) return false;
		return true;
	}
	

	public void ShowMissionFailedEnd()
	{
		m_GameOverFailedAnim.SetTrigger( "End" );
	}
}
