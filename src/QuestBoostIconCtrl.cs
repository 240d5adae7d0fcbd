/*
 * Shows one of two child objects for a boost icon: SetOn shows the selected object when isSelected
 * is true and the active object otherwise, and SetOff hides both.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クエストブーストアイコン
/// </summary>
public class QuestBoostIconCtrl : MonoBehaviour
{
    [SerializeField] GameObject m_ActiveObject;
    [SerializeField] GameObject m_SelectedObject;

    /// <summary>
    /// ON
    /// </summary>
    public void SetOn(bool isSelected)
    {
        m_ActiveObject.SetActive(!isSelected);
        m_SelectedObject.SetActive(isSelected);
    }
    
    /// <summary>
    /// OFF
    /// </summary>
    public void SetOff()
    {
        m_ActiveObject.SetActive(false);
        m_SelectedObject.SetActive(false);
    }
}
