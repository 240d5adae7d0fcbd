/*
 * When m_DestroySelf is set, Start schedules destruction of the whole GameObject m_DestroyTime
 * seconds later, 5 by default.
 */
using UnityEngine;

/* ----------------------------------------------------------
 * 
 * エフェクトのクリエイター
 * 
 * ----------------------------------------------------------
 */
public class UIEffectCtrl : MonoBehaviour {

    /* ----------------------------------------------------------
    *	変数
    * ----------------------------------------------------------
    */
    [SerializeField] bool     m_DestroySelf   = false;
    [SerializeField] float    m_DestroyTime   = 5.0f;
    
    /* ----------------------------------------------------------
    *	エンジン定義関数
    * ----------------------------------------------------------
    */
    void Start() {
       // The flag is read only in Start, so changing it later has no effect.
       if( m_DestroySelf == true )
        {
            Destroy( this.gameObject, m_DestroyTime );
        } 
    }
}
