/*
 * Shows the three-line login bonus message in an adventure-style message window. One of the Set
 * methods first fills m_Messages with text-master strings or reward names. MessageOpen then joins
 * the lines with <br>, parses them into base and ruby text with colours, and pushes each line to
 * the window. UpdateTextSending is polled until the window reports the text fully sent, which
 * clears isPlay and opens the go-next mark. Init or mfClearMessageAll empties the line buffers
 * between messages, because MessageOpen overwrites a ruby slot only when its line has ruby.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>ログインボーナス用のメッセージを表示させるクラス</summary>
public class LoginBonusMessageCtrl : MonoBehaviour {
	/// <summary>メインUIルート</summary>
	[SerializeField] private AdventureMessageWindowCtrl m_AdventureMessageWindowCtrl;
	/// <summary>メッセージ送り印</summary>
	[SerializeField] public GoNextCtrl m_GoNextCtrl;
	/// <summary>背景</summary>
	[SerializeField] private Image m_Background;
	/// <summary>メッセージウィンドウ</summary>
	[SerializeField] private GameObject m_MessageWindowParent;
	/// <summary>Iphone用メッセージウィンドウの外枠フレーム</summary>
	[SerializeField]
	[Header( "IphoneX用メッセージの外枠素材" )]
	private GameObject m_IphoneXBottomFrame;

	/// <summary>メッセージの行数</summary>
	private const int MESSAGE_LINE_CNT = 3;

	/// <summary>
	/// Per-line text, set by the Set methods and then overwritten by MessageOpen with the formatted
	/// base text of each parsed line.
	/// </summary>
	private string[] m_Messages = new string[MESSAGE_LINE_CNT];

	/// <summary>
	/// Per-line ruby text; MessageOpen writes a slot only for lines that have ruby, so an older
	/// entry stays until Init or mfClearMessageAll clears it.
	/// </summary>
	private string[] m_Rubys = new string[MESSAGE_LINE_CNT];

	/// <summary>
	/// Shared by MessageOpen and GetTextLineByAdventureMessageFormat; each resets Length to 0
	/// before use.
	/// </summary>
	private StringBuilder m_StringBuilder = new StringBuilder();

	private ScriptCommandMessageAction m_AdvScriptMessage = new ScriptCommandMessageAction();

	/// <summary>
	/// Colours gathered from the sub-texts of the most recently formatted list, handed to the
	/// window with each line.
	/// </summary>
	private List<TextAlphaSendCtrl.TextColorParameter> m_TextColors = new List<TextAlphaSendCtrl.TextColorParameter>();
	/// <summary>
	/// Set only by SetMessage; when non-empty, MessageOpen applies it as the talker name after the
	/// lines are set.
	/// </summary>
	private string m_TalkerName = string.Empty;

	/// <summary>
	/// True from MessageOpen until UpdateTextSending sees the text sending finish.
	/// </summary>
	public bool isPlay { get; private set; }

	//=========================================================================
	// private モデルが解放された時の処理
	//=========================================================================

	/// <summary>モデルが解放された時の処理</summary>
	private void OnDestroy() {
		m_Background.sprite = null;
		m_Background = null;
	}

	//=========================================================================
	// public 初期化
	//=========================================================================

	/// <summary>初期化</summary>
	public void Init() {
		// Hides the window, the go-next mark and the background, then blanks all three lines both
		// here and in the window so no earlier message can show.
		m_MessageWindowParent.SetActive( false );
		m_GoNextCtrl.mfCloseRq();
		m_Background.enabled = false;
		// The iPhone X frame may be unassigned, so it is only hidden when present.
		if( m_IphoneXBottomFrame ) {
			m_IphoneXBottomFrame.SetActive( false );
		}
		this.isPlay = false;
		for( int line = 0; line < MESSAGE_LINE_CNT; ++line ) {
			m_Messages[line] = string.Empty;
			m_Rubys[line] = string.Empty;
			m_AdventureMessageWindowCtrl.mfSetMessage( line, string.Empty, string.Empty, null );
		}
		m_TextColors.Clear();
	}

	/// <summary>復帰キャンペーン用のメッセージをセット</summary>
	public void SetComebackMessage() {
		//主人公ネーム取得
		m_AdventureMessageWindowCtrl.mfSetTalkName( ScriptCommandConst.Talker.chara, SVO.on_view_chara.m_chara_mast_VO.chara_name );

		// The talker name is set directly on the window above rather than through m_TalkerName, so
		// MessageOpen leaves it unless SetMessage later supplies a name.
		m_Messages[0] = text_mast_Proxy.Get_string( "COMEBACK_CAMPAING_MESSAGE_ONE" );
		m_Messages[1] = text_mast_Proxy.Get_string( "COMEBACK_CAMPAING_MESSAGE_TWO" );
		m_Messages[2]= text_mast_Proxy.Get_string( "COMEBACK_CAMPAING_MESSAGE_THREE" );
	}

	public void FirstSetMessage() {
		//主人公ネーム取得
		m_AdventureMessageWindowCtrl.mfSetTalkName( ScriptCommandConst.Talker.chara, SVO.on_view_chara.m_chara_mast_VO.chara_name );

		m_Messages[0] = text_mast_Proxy.Get_string( "LOGIN_BONUS_MESSAGE_ONE" );
		m_Messages[1] = SetItemName( SVO.user_data.loginBonusVo.loginBonusSheet );
		m_Messages[2]= _setNextItemName( SVO.user_data.loginBonusVo.loginBonusSheet );
	}

	public void NextSetMessage() {
		// Describes the next sheet: only the middle line lists rewards, taken from the next
		// sheet's progress day, and the talker name is left as it was.
		m_Messages[0] = text_mast_Proxy.Get_string( "NEXT_LOGIN_BONUS_MESSAGE_ONE" );
		m_Messages[1] = SetItemName( SVO.user_data.loginBonusVo.nextLoginBonusSheet );
		m_Messages[2] = text_mast_Proxy.Get_string( "NEXT_LOGIN_BONUS_MESSAGE_THREE" );
	}

	public void CampaignSetMessage() {
		m_Messages[0] = text_mast_Proxy.Get_string( "CAMPAING_MESSAGE_ONE" );
		m_Messages[1] = text_mast_Proxy.Get_string( "CAMPAING_MESSAGE_TWO" );
		m_Messages[2]= text_mast_Proxy.Get_string( "CAMPAING_MESSAGE_THREE" );
	}

	//=========================================================================
	// public 外部から色々操作できるメソッド
	//=========================================================================

	//=========================================================================
	/// <summary>メッセージをセット</summary>
	/// <param name="message1"> 1行目 </param>
	/// <param name="message2"> 2行目 </param>
	/// <param name="message3"> 3行目 </param>
	//=========================================================================
	public void SetMessage( string message1, string message2, string message3, string name = null ) {
		// Any line may be empty; MessageOpen hides a line whose formatted text is empty.
		m_Messages[0] = message1;
		m_Messages[1] = message2;
		m_Messages[2] = message3;
		// With the default null name, MessageOpen does not change the talker name the window
		// already shows.
		m_TalkerName = name;
	}

	/// <summary>メッセージをクリアする。</summary>
	public void mfClearMessageAll() {
		// Clears the window's text as well as the local line buffers and colours.
		m_AdventureMessageWindowCtrl.mfClearMessageAll();
		for( int line = 0; line < MESSAGE_LINE_CNT; ++line ) {
			m_Messages[line] = string.Empty;
			m_Rubys[line] = string.Empty;
		}
		m_TextColors.Clear();
	}

	/// <summary>メッセージを表示開始させる</summary>
	public void MessageOpen() {
		m_MessageWindowParent.SetActive( true );
		m_Background.enabled = true;
		this.isPlay = true;
		// The lines are joined with <br> so the parser splits them back into separate text lines,
		// e.g. "A<br>B<br>C" gives three lines.
		m_StringBuilder.Length = 0;
		m_StringBuilder.Append(m_Messages[0]);
		m_StringBuilder.Append( "<br>" );
		m_StringBuilder.Append(m_Messages[1]);
		m_StringBuilder.Append( "<br>" );
		m_StringBuilder.Append(m_Messages[2]);
		m_AdvScriptMessage.SetMessage( m_StringBuilder.ToString() );

		// The formatter below reuses m_StringBuilder, which works because the joined text has
		// already been handed to the parser.
		for( int line = 0; line < m_AdvScriptMessage._TextLineList.Count; ++line ) {
			m_Messages[line] = this.GetTextLineByAdventureMessageFormat( m_AdvScriptMessage._TextLineList[line]._BaseList );
			if( m_AdvScriptMessage._TextLineList[line]._tIsRuby ) {
				m_Rubys[line] = this.GetTextLineByAdventureMessageFormat( m_AdvScriptMessage._TextLineList[line]._RubyList );
			}

			// An empty line is deactivated in the window rather than shown blank.
			bool isLineShow = !string.IsNullOrEmpty( m_Messages[line] );
			m_AdventureMessageWindowCtrl.mfSetMessageActive( line, isLineShow, isLineShow );
			// m_TextColors is rebuilt by each formatter call, so it holds the colours of the last
			// list formatted: the ruby parts when the line has ruby, otherwise the base parts.
			m_AdventureMessageWindowCtrl.mfSetMessage( line, m_Messages[line], m_Rubys[line], m_TextColors );
		}

		if(!m_TalkerName.IsNullOrNullStringOrEmpty() )
		{
			m_AdventureMessageWindowCtrl.mfSetTalkName( ScriptCommandConst.Talker.chara, m_TalkerName );
		}
	}

	/// <summary>
	/// Concatenates the text of the non-null sub-texts into one line and, as a side effect,
	/// replaces m_TextColors with the colours of those sub-texts that have one.
	/// </summary>
	private string GetTextLineByAdventureMessageFormat( List<ScriptCommandMessageAction.SubText> subTexts ) {
		m_TextColors.Clear();
		m_StringBuilder.Length = 0;
		for( int subText = 0; subText < subTexts.Count; ++subText ) {
			if( subTexts[subText] == null ) {
				continue;
			}
			m_StringBuilder.Append( subTexts[subText].Text );
			if( subTexts[subText].TextColor != null ) {
				m_TextColors.Add( subTexts[subText].TextColor );
			}
		}
		return m_StringBuilder.ToString();
	}

	/// <summary>テキストの送りを更新する</summary>
	/// <param name="isSkip"> スキップのフラグ </param>
	public void UpdateTextSending( bool isSkip = false ) {
		bool isEnded = false;

		// TextSending advances the window's text display; isSkip is passed straight through and
		// the call returns true once sending has ended.
		isEnded = m_AdventureMessageWindowCtrl.TextSending( isSkip );

		if( isEnded ) {
			this.isPlay = false;
			// Opening the go-next mark signals that the message can be advanced.
			m_GoNextCtrl.mfOpenRq();
		}
	}

	/// <summary>
	/// Picks the reward list for the sheet's current progress day, e.g. "day3" uses item_info_day3,
	/// and formats the joined names with LOGIN_BONUS_ITEM_NAME_FORMAT. An unrecognised progress
	/// keeps the empty list, so the format receives an empty string.
	/// </summary>
	private string SetItemName( LoginBonusSheetVO loginBonusSheet ) {
		List<loginBonusRewardItemVO> list = new List<loginBonusRewardItemVO>();
		switch( loginBonusSheet.progress ) {
		case "day1":
			list = loginBonusSheet.item_info_day1;
			break;
		case "day2":
			list = loginBonusSheet.item_info_day2;
			break;
		case "day3":
			list = loginBonusSheet.item_info_day3;
			break;
		case "day4":
			list = loginBonusSheet.item_info_day4;
			break;
		case "day5":
			list = loginBonusSheet.item_info_day5;
			break;
		case "day6":
			list = loginBonusSheet.item_info_day6;
			break;
		case "day7":
			list = loginBonusSheet.item_info_day7;
			break;
		}
		return string.Format( text_mast_Proxy.Get_string( "LOGIN_BONUS_ITEM_NAME_FORMAT" ), _getItemNames( list ) );
	}

	/// <summary>
	/// Works like SetItemName but one day ahead: "day1" lists item_info_day2. On "day7" there is no
	/// following day, so a separate text is returned, and an unrecognised progress formats an empty
	/// name list.
	/// </summary>
	private string _setNextItemName( LoginBonusSheetVO _loginBonusSheet ) {
		List<loginBonusRewardItemVO> list = new List<loginBonusRewardItemVO>();
		switch( _loginBonusSheet.progress ) {
		case "day1":
			list = _loginBonusSheet.item_info_day2;
			break;

		case "day2":
			list = _loginBonusSheet.item_info_day3;
			break;

		case "day3":
			list = _loginBonusSheet.item_info_day4;
			break;

		case "day4":
			list = _loginBonusSheet.item_info_day5;
			break;

		case "day5":
			list = _loginBonusSheet.item_info_day6;
			break;

		case "day6":
			list = _loginBonusSheet.item_info_day7;
			break;

		case "day7":
			return text_mast_Proxy.Get_string( "LOGIN_BONUS_MESSAGE_THREE_B" );

		default:
			break;
		}

		return string.Format( text_mast_Proxy.Get_string( "LOGIN_BONUS_MESSAGE_THREE_A" ), _getItemNames( list ) );
	}

	/// <summary>
	/// Builds reward descriptions separated by 、. Items, accessories and characters use their
	/// master name with the count, and coins use a per-coin text. Other Etc rewards add only the
	/// separator. Once the text would exceed 30 characters, the LOGIN_BONUS_GET_ITEM_PLUS text is
	/// appended and the loop stops. An empty list gives an empty string.
	/// </summary>
	private string _getItemNames( List<loginBonusRewardItemVO> _rewardList ) {
		string names = string.Empty;

		for( int i = 0; i < _rewardList.Count; i++ ) {
			string getText = string.Empty;
			// The separator is added before the length check, so a cut-off list ends with 、
			// followed by the plus text.
			if( i != 0 ) {
				names += "、";
			}

			switch( OutGameUtility.GetIconType( _rewardList[i].id ) ) {
			case IconType.Item:
				item_mast_VO itemMaster = item_mast_Proxy.GetItemMasterFromID( _rewardList[i].id );
				getText += string.Format( text_mast_Proxy.Get_string( "MESSAGE_ITEMS_COUNT" ), itemMaster.name, _rewardList[i].cnt );
				break;

			case IconType.Accessory:
				accessory_mast_VO accessoryMaster = accessory_mast_Proxy.Get_accessory_mast_VO_From_accessory_id( _rewardList[i].id );
				getText += string.Format( text_mast_Proxy.Get_string( "MESSAGE_ITEMS_COUNT" ), accessoryMaster.accessory_name, _rewardList[i].cnt );
				break;

			case IconType.Character:
				chara_mast_VO charaMaster = chara_mast_Proxy.Get_chara_mast_VO_From_chara_id( _rewardList[i].id );
				getText += string.Format( text_mast_Proxy.Get_string( "MESSAGE_ITEMS_COUNT" ), charaMaster.chara_name, _rewardList[i].cnt );
				break;

			case IconType.Etc:
				// ゴールドコイン
				if( _rewardList[i].reward_type == OutGameConst.gold_coin ) {
					getText += string.Format( text_mast_Proxy.Get_string( "GOLD_COIN_PLUS" ), _rewardList[i].cnt );
				}
				// シルバーコイン
				else if( _rewardList[i].reward_type == OutGameConst.silver_coin ) {
					getText += string.Format( text_mast_Proxy.Get_string( "SILVER_COIN_PLUS" ), _rewardList[i].cnt );
				}
				// カッパーコイン
				else if( _rewardList[i].reward_type == OutGameConst.copper_coin ) {
					getText += string.Format( text_mast_Proxy.Get_string( "COPPER_COIN_PLUS" ), _rewardList[i].cnt );
				}

				break;
			}

			int length = names.Length + getText.Length;
			// Example: names is 21 characters after the separator and the next entry is 12, so 33
			// > 30 and the plus text goes in its place. If the first entry alone is over 30
			// characters, only the plus text is returned.
			if( length > 30 ) {
				names += text_mast_Proxy.Get_string( "LOGIN_BONUS_GET_ITEM_PLUS" );
				break;
			}

			names += getText;
		}
		return names;
	}
}
