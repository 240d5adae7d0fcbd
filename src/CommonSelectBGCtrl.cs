/*
 * Shows a background sprite in m_BGImage. Init either starts an async ResourceUtil.LoadBackground
 * that reports to LoadCompleteCallback, or marks loading done at once for a null or empty id.
 * Callers can poll m_IsLoadCompleted, and OnDestroy releases the image through MemUtil.
 */
using UnityEngine;
using UnityEngine.UI;

/* ----------------------------------------------------------
 * 
 * 概要  ：　共通のセレクトトップ移動背景
 *
 * 作成日：　2016/05/17
 * 
 * ----------------------------------------------------------
 */
public class CommonSelectBGCtrl : MonoBehaviour {

	/* ----------------------------------------------------------
	 *	エンジン定義関数
	 * ----------------------------------------------------------
	 */  
	void Awake () {
		
    }
    
    /* ----------------------------------------------------------
	 *	
	 * ----------------------------------------------------------
	 */    
    public bool m_IsLoadCompleted { get; private set; }
    
    /* ----------------------------------------------------------
	 *	エンジン定義関数
	 * ----------------------------------------------------------
	 */  
    private void OnDestroy()
    {
        MemUtil.SafeDestroyImage( ref m_BGImage );   
    }
    
    /* ----------------------------------------------------------
	 *	
	 * ----------------------------------------------------------
	 */    
    public void Init(string a_BackGroundId)
    {
        if( string.IsNullOrEmpty(a_BackGroundId) == false )
        {
            ResourceUtil.LoadBackground( a_BackGroundId, LoadCompleteCallback, true );
        }
        else
        {
            // No id means there is no background to wait for.
            m_IsLoadCompleted = true;
        }
    }
    
    /* ----------------------------------------------------------
	 *	
	 * ----------------------------------------------------------
	 */    
    public void LoadCompleteCallback( Sprite sprite )
    {   
        // If the image is gone when the load finishes, the sprite is dropped and m_IsLoadCompleted
        // stays false, so pollers keep waiting.
        if( m_BGImage == null )
        {
            return;
        }
        
        m_BGImage.sprite    = sprite;        
        m_IsLoadCompleted   = true;
    }
    
    
    [SerializeField] public Image m_BGImage;    
}
