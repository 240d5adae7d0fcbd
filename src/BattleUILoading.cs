/*
 * Shows a loading gauge that copies LoadingRate every frame, next to the user name and an animated
 * row of dots.
 */
using UnityEngine;
using UnityEngine.UI;
public class BattleUILoading : MonoBehaviour
{
	[SerializeField]
	private Image m_Gauge;
	[SerializeField]
	private Text m_UserName;
	[SerializeField]
	private Text m_AnimeDot;

	private float m_Time;

	public float LoadingRate { get; set; }

	public void Init( string userName )
	{
		m_UserName.text = userName;
		m_Gauge.fillAmount = 0f;
	}

	void Update()
	{
		m_Gauge.fillAmount = LoadingRate;

		float nowTime = Time.time;
		// Dots follow the seconds since m_Time: past 1s one dot, past 2s two, past 3s three, and
		// the timer restarts.
		if( nowTime - m_Time > 3f )
		{
			m_AnimeDot.text = "...";
			m_Time = nowTime;
		}
		else if( nowTime - m_Time > 2f )
		{
			m_AnimeDot.text = "..";
		}
		else if( nowTime - m_Time > 1f )
		{
			m_AnimeDot.text = ".";
		}

	}
}
