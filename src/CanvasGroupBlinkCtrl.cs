/*
 * Pulses the alpha of the CanvasGroup on this object as |sin(2π·t/period)|, so it rises and falls
 * twice per period. For example, with a 2-second period, t = 0.5 gives rate 0.25 and alpha 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ̓CanvasGroupvXNǧ_Å𐧌䂷R\[X
/// </summary>
[RequireComponent( typeof( CanvasGroup ) )]
public class CanvasGroupBlinkCtrl : MonoBehaviour
{
//================================================
// enum
//================================================

	private enum BlinkType	// &ԃfBXvCύX^Cv
	{
		AbsSinCurve,		// ϗʂ̃V[J[u = sin( x )
	}
	
	
//================================================
// InspectorField
//================================================
	
	[SerializeField]
	[Header("明滅タイプ")] private BlinkType m_BlinkType = BlinkType.AbsSinCurve;	// Ŏ
	[SerializeField]
	[Header("明滅周期(秒)")] private float m_BlinkTime = 0.0f;										// Ō
	
//================================================
// Slot
//================================================
	
	private CanvasGroup				m_CanvasGroup	= null;	// L[v̓CanvasGroup
	private float					m_ElapsedTime	= 0.0f;	// o(b)


	private void Awake()
	{
		m_CanvasGroup	= gameObject.GetComponent<CanvasGroup>();
	}
	
	private void Update()
	{
		if( m_CanvasGroup != null )
		{
			// Ԃ̍Xgp
			m_ElapsedTime	+= Time.deltaTime;
			
			// Subtracting instead of zeroing keeps the leftover time, so the phase does not drift
			// between frames.
			if( m_ElapsedTime >= m_BlinkTime )
			{// ԉߎ_Zbg
				m_ElapsedTime	-= m_BlinkTime;
			}

			// `
			float	rate	= m_ElapsedTime / m_BlinkTime;
			float	alpha	= 1.0f;
			
			if( m_BlinkType == BlinkType.AbsSinCurve )
			{
				alpha	= Mathf.Abs( Mathf.Sin( rate * 2 * Mathf.PI ) );
			}
			
			m_CanvasGroup.alpha	= alpha;
		}
	}

}
