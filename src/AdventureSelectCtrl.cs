/*
 * Builds a row of choice buttons from an array of labels under a shared base object and reports
 * which one the player picked. mfSelectSetup clones the node prefab once per label and binds each
 * clone's click to OnPointerClickCallback with its array index. A click plays a sound, destroys
 * the clones through mfSelectClean, hides the base and then passes the index to the stored action.
 * m_SelectNodes holds the live clones from setup until cleanup.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public class AdventureSelectCtrl : MonoBehaviour
{
    [ SerializeField ]
    protected GameObject m_objSelectBase;        
    [ SerializeField ]
    protected GameObject m_obj_SelectCaseNode;
    protected System.Action<int> m_selectAction;
    protected List<GameObject> m_SelectNodes = new List<GameObject>();

    protected virtual void OnDestroy()
    {
        mfSelectClean();
        
        m_obj_SelectCaseNode = null;
    }

    public virtual void mfSelectClean()
    {
        for(int i=0; i<m_SelectNodes.Count; i++)
        {
            // Clones that Unity has already destroyed compare equal to null, so they are skipped
            // before the list is emptied.
            if( m_SelectNodes[i]==null )
                continue;
                
            Object.Destroy( m_SelectNodes[i] );
        }
        m_SelectNodes.Clear();
    }
    
    public virtual void mfSetVisible( bool visible )
    {
        m_objSelectBase.SetActive( visible );
    }

    public void mfSelectSetup(string[] selectValueArray, System.Action<int> selectAction, bool randomize = false )
    {
        m_selectAction = selectAction;
        
        GameObject       pObj = null;
        AdventureSelectNode cNode;
        
        for( int i=0; i<selectValueArray.Length; i++ )
        {
            pObj  = Instantiate(m_obj_SelectCaseNode);
            
            cNode = pObj.GetComponent<AdventureSelectNode>();
            cNode.SetOnPointerClickCallback( OnPointerClickCallback, i );            
            
            cNode._iCaseNo    = i;
            cNode._txtName.text = selectValueArray[i];
            m_SelectNodes.Add(pObj);
        }
        
        // Each callback's index was fixed before this shuffle, so only the display order changes:
        // the node made for label 2 still reports 2 wherever it lands.
        if (randomize) {
            // shuffle nodes
            var n = m_SelectNodes.Count;
            while ( n > 1 ) {
                n--;
                var k = Random.Range(0, n+1);
                var value = m_SelectNodes[k];
                m_SelectNodes[k] = m_SelectNodes[n];
                m_SelectNodes[n] = value;
            }
        }
        
        for(int i=0; i<m_SelectNodes.Count;i++)
        {
            m_SelectNodes[i].transform.SetParent( m_objSelectBase.transform, false );
        }
        
        m_objSelectBase.SetActive(true);
        this.gameObject.SetActive(true);
    }

    //
    // Event
    //
    protected virtual void OnPointerClickCallback(int iSelectNo)
    {
        SA.m_SoundManagerCtrl.PlayCommonSE( 0 );
        mfSelectClean();
        
        m_objSelectBase.SetActive(false);
        m_selectAction( iSelectNo );
        return;
    }
}
