/*
 * Runs the message window for a gift presentation. One of the SetMessage methods stores up to
 * three strings, and MessageOpen puts them into slots 0 to 2 of the adventure message window. The
 * caller then advances the typing effect with UpdateTextSending every frame. isPlay stays true
 * from MessageOpen until the window reports its last character. The single button skips the typing
 * while isPlay is set, and otherwise runs the callback given to SetCallback. The treasure box is
 * driven separately, reading the first entry of the gift response's return_gift list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// キャラ=>プレゼント演出時に表示するメッセージを表示するクラス
/// </summary>
public class GiftingMessageCtrl : MonoBehaviour
{
	#region フィールド

	/// <summary>ボタン制御クラス</summary>
	[SerializeField]
	public ButtonCtrl m_ButtonCtrl;

	/// <summary>メッセージ演出を呼び出すクラス</summary>
	[SerializeField]
	private AdventureMessageWindowCtrl m_AdventureMessageWindowCtrl;

	/// <summary>次へ表示の制御クラス</summary>
	[SerializeField]
	public GoNextCtrl m_GoNextCtrl;

	/// <summary>背景</summary>
	[SerializeField]
	private Image m_Background;

	[SerializeField]
	private GameObject m_MessageWindowParent;

	/// <summary>宝箱制御クラス</summary>
	[SerializeField]
	private DropItemCtrl m_DropItemCtrl;

	/// <summary>iPhoneXの下タッチ要素余白枠</summary>
	[Space(5)][Header("IPhoneX対応用")]
	[SerializeField]
	private GameObject m_IPhoneXBottomFrame;

	#endregion

	/// <summary>ボタンを押した際に呼び出すコールバック</summary>
	private Action m_ClickCallback;

	/// <summary>メッセージ１：宝箱演出周りの表示メッセージ</summary>
	private string m_Message1 = string.Empty;

	/// <summary>メッセージ２：宝箱演出後の表示メッセージ</summary>
	private string m_Message2 = string.Empty;

	/// <summary>メッセージ３ : 宝箱演出後、キャラが話すメッセージ</summary>
	private string m_Message3 = string.Empty;

	#region プロパティ

	/// <summary>宝箱制御クラス</summary>
	public DropItemCtrl dropItemCtrl
	{
		get { return m_DropItemCtrl; }
	}

	/// <summary>
	/// 文章送り演出中かどうか
	/// </summary>
	public bool isPlay { get; private set; }

	/// <summary>
	/// 宝箱読み込み完了かどうか
	/// </summary>
	public bool isLoadComplete
	{
		get
		{
			// Returns false instead of throwing when no DropItemCtrl is assigned.
			if (m_DropItemCtrl != null) {
				return m_DropItemCtrl.IsLoadComplete;
			}

			return false;
		}
	}
	#endregion

	#region 初期化
	/// <summary>
	/// 初期化関数
	/// </summary>
	private void Awake()
	{
		// コールバックを登録
		m_ButtonCtrl.SetOnPointerClickCallback(OnClick);

		// 宝箱をDisableに
		SetActiveGiftItemDisplay( false );
		
		m_IPhoneXBottomFrame.SetActive( false );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( bool isBackground = false )
	{
		// The window, the button and the background are switched together, so Init(false) leaves
		// nothing visible or clickable. Clearing isPlay sends the next click to the callback
		// instead of to a skip.
		m_MessageWindowParent.SetActive( isBackground );

		m_ButtonCtrl.gameObject.SetActive( isBackground );

		m_Background.enabled = isBackground;

		// 次へボタンを隠す
		m_GoNextCtrl.mfCloseRq();

		isPlay = false;
	}

	/// <summary>
	/// ボタンを押した際に呼び出す関数のセット
	/// </summary>
	public void SetCallback( Action action )
	{
		m_ClickCallback = action;
	}
	#endregion

	#region メッセージのセット

	/// <summary>
	/// 宝箱演出＆キャラが話すメッセージのセット
	/// 「\\」の位置でメッセージを分割する
	/// </summary>
	public void SetMessages( string message, string message2 = "", string message3 = "")
	{
		// 発言者名をセット
		m_AdventureMessageWindowCtrl.mfSetTalkName( ScriptCommandConst.Talker.chara, SVO.on_view_chara.m_chara_mast_VO.chara_name );

		// Only the first parameter is split; message3 is stored unchanged.
		SplitMessage( message );

		m_Message3 = message3;
	}

	/// <summary>
	/// 「messageを宝箱演出前に表示させるメッセージ」「messageの\\以下を表示させるメッセージ」に分解
	/// </summary>
	private void SplitMessage( string message )
	{
		m_Message1 = string.Empty;
		m_Message2 = string.Empty;

		char[] chars = message.ToCharArray();

		bool isSub = false;
		// A backslash that is not the last character marks the split, and it is skipped together
		// with the character after it, like a literal \n pair. For example, A,B,\,n,C,D gives
		// message 1 "AB" and message 2 "CD". A backslash in the last position is kept as ordinary
		// text.
		for( int i = 0; i < chars.Length; i++ ) {
			// 改行で区切る
			if( i < chars.Length - 1 && chars[i] == '\\' ) {
				isSub = true;
				i += 2;
			}

			// Skipping two characters can step past the end when the pair closes the string, so
			// the index is checked again before reading.
			if( i >= chars.Length ) {
				continue;
			}

			// 後半部
			if( isSub ) {
				m_Message2 += chars[i];
			}
			// 前半部
			else {
				m_Message1 += chars[i];
			}
		}
	}

	/// <summary>
	/// プレゼント演出専用のメッセージ登録関数
	/// </summary>
	public void SetMessageGifting( string message, string message2 = "" )
	{
		// 発言者名をクリア
		m_AdventureMessageWindowCtrl.mfSetTalkName( ScriptCommandConst.Talker.monologue, null );

		// メッセージ登録
		m_Message1 = message;
		m_Message2 = message2;
		m_Message3 = string.Empty;
	}

	/// <summary>
	/// レベルアップ演出専用のメッセージ登録関数
	/// </summary>
	public void SetMessageLevelup( string beforeLevel, string afterLevel )
	{
		// 発言者名をクリア
		m_AdventureMessageWindowCtrl.mfSetTalkName( ScriptCommandConst.Talker.monologue, null );

		var message = string.Format( text_mast_Proxy.Get_string( "CHARACTER_GIFT_LEVELUP_TEXT_ONE" ),
									 beforeLevel, afterLevel );
		var message2 = text_mast_Proxy.Get_string( "CHARACTER_GIFT_LEVELUP_TEXT_TWO" );

		// メッセージ登録
		m_Message1 = message;
		m_Message2 = message2;
		m_Message3 = string.Empty;
	}

	/// <summary>
	/// Messageを表示して、表示アニメーションを始める
	/// </summary>
	public void MessageOpen()
	{
		// メッセージをクリア
		m_AdventureMessageWindowCtrl.mfClearMessageAll();

		// メッセージウィンドウ表示
		m_MessageWindowParent.SetActive( true );

		// 背景表示
		m_Background.enabled = true;

		isPlay = true;

		// A slot is activated only when its string is non-empty, so text set by SetMessageGifting
		// with one argument shows only slot 0.
		var bFlag1 = !string.IsNullOrEmpty( m_Message1 );
		var bFlag2 = !string.IsNullOrEmpty( m_Message2 );
		var bFlag3 = !string.IsNullOrEmpty( m_Message3 );

		// 宝箱演出前メッセージ
		m_AdventureMessageWindowCtrl.mfSetMessageActive( 0, bFlag1, bFlag1 );
		m_AdventureMessageWindowCtrl.mfSetMessage( 0, m_Message1, string.Empty );

		// 演出終了後メッセージ
		m_AdventureMessageWindowCtrl.mfSetMessageActive( 1, bFlag2, bFlag2 );
		m_AdventureMessageWindowCtrl.mfSetMessage( 1, m_Message2, string.Empty );

		// キャラが別に話すメッセージ
		m_AdventureMessageWindowCtrl.mfSetMessageActive( 2, bFlag3, bFlag3 );
		m_AdventureMessageWindowCtrl.mfSetMessage( 2, m_Message3, string.Empty );
	}
	#endregion

	#region 1文字ずつ送る演出

	/// <summary>
	/// 文章送る演出を1フレーム分進める
	/// </summary>
	public void UpdateTextSending( bool isSkip = false )
	{
		var isLast = false;

		// isSkip asks the window to finish at once, as OnClick does while isPlay is set. A true
		// result means the last character is shown.
		isLast = m_AdventureMessageWindowCtrl.TextSending( isSkip );

		// 文章送りが終わっていたら
		if( isLast ) {
			isPlay = false;

			// 次へボタン表示
			m_GoNextCtrl.mfOpenRq();
		}
	}

	#endregion

	#region 宝箱演出

	/// <summary>
	/// 宝箱演出のアクティブ化非アクティブ化の切り替え
	/// </summary>
	public void SetActiveGiftItemDisplay( bool isActive )
	{
		if( isActive ) {
			m_DropItemCtrl.gameObject.SetActive( true );

			// The count is read with .Value from the first return_gift entry, so that entry must
			// carry a count when the box is shown.
			var count = SVO.m_GiftingResponseVo.return_gift[0].m_RewardCount.Value;

			m_DropItemCtrl.Init( SVO.m_GiftingResponseVo.return_gift[0], count );

			m_DropItemCtrl.Reset();
		}
		else {
			// Awake goes through this branch, so the box starts with no reward, a count of 1, and
			// inactive.
			m_DropItemCtrl.Init( null, 1 );

			m_DropItemCtrl.Hide();

			m_DropItemCtrl.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// 宝箱から報酬を取得する演出
	/// </summary>
	public void BoxOpenItemAnimation()
	{
		if( m_DropItemCtrl != null )
		{
			// A box_rarity of 3 selects the rare opening sound and any other value the normal one.
			// The sound starts before Open.
			if( ( SVO.m_GiftingResponseVo.return_gift[0].box_rarity) == 3 )
			{
				// プレゼント報酬最高ランク
				SA.m_SoundManagerCtrl.PlaySE( OutGameConst.treasureBoxOpenSE_Rare, 1, 1  );
			}
			else
			{
				// プレゼント報酬通常
				SA.m_SoundManagerCtrl.PlaySE( OutGameConst.treasureBoxOpenSE_Normal, 1, 1  );
			}
			
			m_DropItemCtrl.Open();
		}
	}
	#endregion

	#region イベント
	/// <summary>
	/// ボタンを押した際に呼び出される関数
	/// </summary>
	private void OnClick()
	{
		// 文字送り演出中なら
		if (isPlay) {
			// 演出を終わらせる
			UpdateTextSending(true);
		}
		// 演出が終わっていたら
		else {
			// メッセージを消して通常表示に戻るコールバック
			m_ClickCallback.Invoke();
		}
	}
	#endregion

	public bool IsMessageWindowParentActive()
	{
		// Reports the object's own active flag, not whether it is visible through its parents.
		return m_MessageWindowParent.activeSelf;
	}
}
