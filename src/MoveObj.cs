/*
 * Moves the object by m_MovePower every frame and wraps it across the main camera's view. Leaving
 * more than 0.4 viewport widths or heights past one edge puts it 0.4 past the opposite edge.
 */
using UnityEngine;

/* ----------------------------------------------------------
 * 
 * 動く
 *
 * 作成日：2016/05/23
 * 
 * ----------------------------------------------------------
 */
public class MoveObj : MonoBehaviour {

    [SerializeField] private Vector3 m_MovePower = Vector3.zero;
    
    public void SetMovePower( float x, float y, float z )
    {
        m_MovePower = new Vector3( x, y, z );
    }
    
    public void SetMovePower( Vector3 power )
    {
        m_MovePower = power;
    }
	// Update is called once per frame
	void Update () {
        // Translate uses local space and is not scaled by deltaTime, so the speed depends on the
        // frame rate.
        this.transform.Translate( m_MovePower );
        
        Vector3 sp = Camera.main.WorldToViewportPoint(this.transform.position);
        
        // For example, viewport x -0.41 jumps to 1.4, keeping y and depth.
        if( sp.x < -0.4f  )
        {
            this.transform.position = Camera.main.ViewportToWorldPoint(new Vector3( 1.4f, sp.y, sp.z ) );
        }
        
        
        if( sp.x > 1.4f  )
        {
            this.transform.position = Camera.main.ViewportToWorldPoint(new Vector3( -0.4f, sp.y, sp.z ) );
        }
        
        
        
        if( sp.y < -0.4f  )
        {
            this.transform.position = Camera.main.ViewportToWorldPoint(new Vector3( sp.x, 1.4f, sp.z ) );
        }
        
        
        
        if( sp.y > 1.4f  )
        {
            this.transform.position = Camera.main.ViewportToWorldPoint(new Vector3( sp.x, -0.4f, sp.z ) );
        }
	}
}
