/*
 * Choice list that also shows a heading built from a quest type and a quest name above the
 * choices. Init must run before mfSelectSetup, because it loads the heading format string that
 * string.Format uses. Cleanup and visibility changes also clear or toggle the heading object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AdventureSelectRequestCtrl : AdventureSelectCtrl
{
    [ SerializeField ]
    private GameObject m_RequestNameObject;
    [ SerializeField ]
    private Text m_RequestTypeNameText;
    [ SerializeField ]
    private Text m_RequestQuestNameText;

    private string m_TypeNameTextBase;

    public void Init()
    {
        m_TypeNameTextBase = text_mast_Proxy.Get_string("REQUEST_QUEST_SELECT");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        m_obj_SelectCaseNode = null;
    }

    public override void mfSelectClean()
    {
        m_RequestTypeNameText.text = string.Empty;
        m_RequestQuestNameText.text = string.Empty;
        m_RequestNameObject.SetActive(false);

        base.mfSelectClean();
    }
    
    public override void mfSetVisible( bool visible )
    {
        m_RequestNameObject.SetActive(visible);
        base.mfSetVisible( visible );
    }

    /// <summary>
    /// Unlike the base setup, each node is parented as soon as it is created and the nodes are
    /// never shuffled, so the display order matches the array.
    /// </summary>
    public void mfSelectSetup(string questTypeName, string questName, string[] selectValueArray, System.Action<int> selectAction)
    {

        m_RequestTypeNameText.text = string.Format(m_TypeNameTextBase, questTypeName);
        m_RequestQuestNameText.text = questName;
        m_RequestNameObject.SetActive(true);        

        m_selectAction = selectAction;

        GameObject pObj = null;
        AdventureSelectNode cNode;

        for (int i = 0; i < selectValueArray.Length; i++)
        {
            pObj = Instantiate(m_obj_SelectCaseNode);
            // ベースの子にすることで、ベースのactiveを反映する
            pObj.transform.SetParent(m_objSelectBase.transform, false);

            cNode = pObj.GetComponent<AdventureSelectNode>();
            cNode.SetOnPointerClickCallback(OnPointerClickCallback, i);

            cNode._iCaseNo = i;
            cNode._txtName.text = selectValueArray[i];
            m_SelectNodes.Add(pObj);
        }

        m_objSelectBase.SetActive(true);
        this.gameObject.SetActive(true);
    }

    //
    // Event
    //
    protected override void OnPointerClickCallback(int iSelectNo)
    {
        // Clearing here and then in the base call runs the overridden cleanup twice, and the
        // second pass finds the list already empty.
        mfSelectClean();
        base.OnPointerClickCallback(iSelectNo);
    }
}
