/*
 * Holds three per-axis values that Init applies once to the transform as Euler angles through
 * Transform.Rotate. The setters only change the stored values and Update does nothing, so the
 * object turns only when Init is called.
 */
using UnityEngine;

/* ----------------------------------------------------------
 * 
 * 回転
 *
 * 作成日：2016/05/23
 * 
 * ----------------------------------------------------------
 */
public class RotationObj : MonoBehaviour {

    [SerializeField] private float m_XSpeed;     // X軸の回転速度
    [SerializeField] private float m_YSpeed;     // Y軸の回転速度
    [SerializeField] private float m_ZSpeed;     // Z軸の回転速度
    
    /* ----------------------------------------------------------
    * 
    * 
    * ----------------------------------------------------------
    */ 
    public void SetRotateSpeed( float x, float y, float z )
    {
        m_XSpeed = x;
        m_YSpeed = y;
        m_ZSpeed = z;
    }
    
    /* ----------------------------------------------------------
    * 
    * 
    * ----------------------------------------------------------
    */ 
    public void SetRotateSpeed( Vector3 speed )
    {
        m_XSpeed    = speed.x;
        m_YSpeed    = speed.y;
        m_ZSpeed    = speed.z;
    }
    
    /* ----------------------------------------------------------
    * 
    * 
    * ----------------------------------------------------------
    */     
    public void Init()
    {
         // Rotate works in degrees around local axes and adds to the current rotation, so calling
         // Init twice with m_YSpeed 45 turns the object 90 degrees about Y.
         this.transform.Rotate( m_XSpeed, m_YSpeed, m_ZSpeed );
    }
    
    /* ----------------------------------------------------------
    * 
    * 
    * ----------------------------------------------------------
    */     
    void Update () {
        
    }
}
