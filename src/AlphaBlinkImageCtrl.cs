/*
 * Fades an attached UI Image's alpha up and down without end. Start finds the Image and picks the
 * first step, and each Update adds or subtracts that step. When alpha crosses m_AlphaMax or
 * m_AlphaMin, Update flips direction and recomputes the step from the other phase time.
 */
using UnityEngine;
using UnityEngine.UI;

/* ----------------------------------------------------------
 * 
 * 点滅
 *
 * 作成日：2016/05/23
 * 
 * ----------------------------------------------------------
 */
public class AlphaBlinkImageCtrl : MonoBehaviour {

    [SerializeField] private float m_ToApperTime = 1.0f;
    [SerializeField] private float m_AlphaMax    = 1.0f;
    [SerializeField] private float m_ToDisapperTime = 1.0f;
    [SerializeField] private float m_AlphaMin    = 0.0f;
    
    private bool m_ToApper = true;
    private Image m_Image;
    /// <summary>
    /// Only the alpha channel is nonzero, so adding or subtracting this color changes alpha alone.
    /// Its alpha holds the per-frame step, fixedDeltaTime divided by the phase time; for example
    /// 0.02 / 1.0 = 0.02, which is about 50 frames from 0 to 1.
    /// </summary>
    private Color m_Alpha = new Color( 0, 0, 0, 1 );
	
    /* ----------------------------------------------------------
    * 
    * 
    * ----------------------------------------------------------
    */ 
	void Start () 
	{
        m_Image = this.GetComponent<Image>();
        
        if( m_ToApper )
        {
            m_Alpha.a = Time.fixedDeltaTime / m_ToApperTime;
        }
        else
        {
            m_Alpha.a = Time.fixedDeltaTime / m_ToDisapperTime;
        }
        
	}
	
    /* ----------------------------------------------------------
    * 
    * 
    * ----------------------------------------------------------
    */ 
	void Update () 
	{
        if( m_ToApper )
        {
            m_Image.color += m_Alpha;
            
            if( m_Image.color.a >= m_AlphaMax )
            {
                m_ToApper      = false;
                m_Alpha.a = Time.fixedDeltaTime / m_ToDisapperTime;
            }
            
        }
        else
        {
            m_Image.color -= m_Alpha;
            
            if( m_Image.color.a <= m_AlphaMin )
            {
                m_ToApper      = true;
                m_Alpha.a = Time.fixedDeltaTime / m_ToApperTime;
            }
        
        }
        
	}
    
    
}
