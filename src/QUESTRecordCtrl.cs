/*
 * Drives one record row on a result screen: a label, a value that flickers with random numbers
 * while counting, an optional fill gauge and a new-record marker. SetValue stores the final text
 * and halts any flicker, Init starts the per-frame flicker in Update, and Finish stops it, shows
 * the stored text and fires the new-record animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestRecordCtrl : MonoBehaviour
{
	[SerializeField]
	private Animator		m_AnimatorNewRecord;
	[SerializeField]
	private Text			m_TextParam;
	[SerializeField]
	private Text			m_TextValue;
	[SerializeField]
	private Image			m_NewImage;
	[SerializeField]
	private Image			m_GaugeFront;

	bool	m_IsStart = false;
	string	m_FinishText;
	bool	m_IsTime = true;
	

	// -------------------------------------------------
	// パラメータ名設定
	// -------------------------------------------------
	public void	SetParam( string iParam ){
		m_TextParam.text = iParam;
	}


	// -------------------------------------------------
	// 値設定(カウントアップ目標値設定
	// -------------------------------------------------
	public void	SetValue( string iValue ,bool iIsTime ){
		// Halts any flicker in progress so Update leaves the emptied text alone until Init runs
		// again.
		m_IsStart = false;
		m_TextValue.text = string.Empty;
		m_FinishText = iValue;
		
		// 表記フラグ
		m_IsTime = iIsTime;		
	}

	// -------------------------------------------------
	// new表示設定
	// -------------------------------------------------
	public void	SetNewRecord( bool isNewRecord ){

		if( m_NewImage == null ){
			return;
		}

		m_NewImage.gameObject.SetActive( isNewRecord );
	}

	// -------------------------------------------------
	// Gauge設定
	// -------------------------------------------------
	public void	SetGauge( int cur , int max ){
		if( m_GaugeFront == null ){
			return;
		}
		// Casting both to float avoids integer division, so cur 3 and max 4 give 0.75 rather than
		// 0.
		float ratio = (float)cur / (float)max;
		m_GaugeFront.fillAmount = ratio;
	}
	public void	SetGauge( float cur , float max ){
		if( m_GaugeFront == null ){
			return;
		}
		m_GaugeFront.fillAmount = cur/max;
	}

	// -------------------------------------------------
	// カウント開始
	// -------------------------------------------------
	public void	Init(){
		m_IsStart = true;

		JalbeBex.ScenarioTranslator.Me.TranslateGameObject(gameObject);
	}
	public void Finish(){

		m_IsStart = false;
		m_TextValue.text = m_FinishText;


		OpenNewRecordRq();
	}


	void Update(){

		if( m_IsStart == false ){
			return;
		}

		// 表記に合わせたランダム壮大ラベル
		if( m_IsTime == true ){
			// Random.Range with int bounds excludes the maximum, so this yields 0 to 98, and the
			// same number fills all three fields, e.g. 42 shows as "42:42:42".
			int   randVal = Random.Range( 0 , 99 );
			m_TextValue.text = string.Format( "{0}:{0}:{0}" , randVal );
		}else{
			// Non-time values flicker between 0 and 999998, since the upper bound is exclusive.
			int randVal = Random.Range( 0 , 999999 );
			m_TextValue.text = randVal.ToString();
		}
	}


	// -------------------------------------------------
	// new表示演出
	// -------------------------------------------------
	void	OpenNewRecordRq(){

		if( m_AnimatorNewRecord == null ){
			return;
		}

		// The trigger fires whether or not SetNewRecord turned the marker on.
		m_AnimatorNewRecord.SetTrigger( "Open" );
	}
}
