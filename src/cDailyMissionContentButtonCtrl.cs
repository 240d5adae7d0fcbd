/*
 * A ButtonCtrl subclass that lets callers replace the inherited normal and pressed colors, and
 * holds two public debug fields; clicks go straight to the base handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class cDailyMissionContentButtonCtrl : ButtonCtrl {

    public string m_DebugAchievement_id = string.Empty;
    public int m_DebugAchievement_value = -1;
    
    public void SetOriginColor(Color color)
    {
        m_OrgColor = color;
    }
    public void SetDownColor(Color color)
    {
		m_DownColor = color;
    }
    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
    }
}
