/*
 * Floating mini HP display for one battle character. Init binds the gauge and buff display to the
 * character and sets the name and level text. Show starts a countdown of m_ShowTime seconds, and
 * UpdateManual hides the gauge and level once it runs out, while it keeps updating buffs.
 * UpdatePos places the panel over the character, so Init must have run first to give the gauge its
 * character.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ミニHp（敵が時間になったら常時表示するやつ）
/// </summary>
public class BattleUIMiniHp : MonoBehaviour
{
	[SerializeField]
	public BattleUICharacterHp		m_HpGauge;

	[SerializeField]
	public BattleUIBuff				m_Buff;

	//名前テキスト
	[SerializeField]
	public Text				m_PlayerName;

	//レベルの文字
	[SerializeField]
	public Text				m_Lv;

	//レベルの値
	[SerializeField]
	public Text				m_LvNum;

	//表示時間
	[SerializeField]
	public float			m_ShowTime;


	private float m_ViewTime;
	private Vector3            m_DispOffset;

	void OnDestroy()
	{
		m_HpGauge = null;
		m_Buff = null;
		m_PlayerName = null;
		m_Lv = null;
		m_LvNum = null;
	}

	public void Init( BattleCharacterBase character )
	{
		m_HpGauge.Init( character );
		m_HpGauge.gameObject.SetActive( false );
		m_Lv.gameObject.SetActive( false );
		m_LvNum.gameObject.SetActive( false );

		m_Buff.Init( character );

		if( !string.IsNullOrEmpty( character.MiniHpName ) )
		{
			m_PlayerName.text = character.MiniHpName;
		}
		else
		{
			m_PlayerName.gameObject.SetActive( false );
		}

		// Only enemies with a positive level show a level; the Lv label is placed left of the
		// number, offset by the number's preferred width.
		if( character as BattleEnemy != null && character.Level > 0 )
		{
			m_LvNum.text = character.Level.ToString();
			m_Lv.text = text_mast_Proxy.Get_string( "BATTLE_TEXT_MINI_HP_LV" );
			m_Lv.transform.localPosition = m_LvNum.transform.localPosition + new Vector3( -m_LvNum.preferredWidth, 0, 0 );
		}
		else
		{
			m_Lv.text = string.Empty;
			m_LvNum.text = string.Empty;
		}
	}


	public void Show( Vector3 dispOffset )
	{
		// Each call restarts the full display time and stores the offset that UpdatePos adds above
		// the character.
		m_ViewTime = m_ShowTime;
		m_DispOffset = dispOffset;
		m_HpGauge.gameObject.SetActive( true );
		m_Lv.gameObject.SetActive( true );
		m_LvNum.gameObject.SetActive( true );
	}

	public void Open()
	{
		m_Buff.Show();
	}

	public void Close()
	{
		m_HpGauge.gameObject.SetActive( false );
		m_Lv.gameObject.SetActive( false );
		m_LvNum.gameObject.SetActive( false );
		m_Buff.Close();
	}

	public void UpdatePos()
	{
		//アクティブでないオブジェクトの処理をcamera.WorldToScreenPoint()に渡してエラー()
		if ( this.gameObject.activeSelf == false ) return;

		if( SQ_BattleCtrl.Instance.BattleCamera )
		{
			// The target point is the character position plus the Show offset plus MiniHpHeight
			// upward, converted into the parent RectTransform's local space.
			Vector2 local_position = CameraUtil.WorldPosToCanvasLocalPosForBattle(
										SQ_BattleCtrl.Instance.BattleCamera.TargetCamera,
										SQ_BattleCtrl.Instance.CanvasScaler,
										m_HpGauge.Character.transform.position + m_DispOffset + new Vector3( 0, m_HpGauge.Character.MiniHpHeight, 0 ),
										this.transform.parent.GetComponent<RectTransform>()
										);

			transform.localPosition = local_position;
		}
	}

	//MiniHPのバフ表示ON/OFF
	public void ShowBuffIcon( bool isShow )
	{
		m_Buff.SetActiveIcon( isShow );
	}

	public void UpdateManual()
	{
		m_ViewTime -= Time.deltaTime;
		// Hides once the countdown drops below zero; the countdown keeps falling after that, so
		// only another Show brings the display back.
		if( 0 > m_ViewTime )
		{
			m_HpGauge.gameObject.SetActive( false );
			m_Lv.gameObject.SetActive( false );
			m_LvNum.gameObject.SetActive( false );
		}

		m_Buff.UpdateManual();

	}

}
