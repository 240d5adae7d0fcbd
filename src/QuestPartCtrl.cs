/*
 * Shows one part entry: a background sprite, a slide controller for animation, and a button that
 * reports the part number when clicked. Set must run before clicks are handled.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS1591
public class QuestPartCtrl : MonoBehaviour
{
    #pragma warning restore CS1591

    [SerializeField]
    private Image m_ImageBackGround;
    public int PartNo
    {
        get;
        private set;
    }

    [SerializeField]
    private SlideContentCtrl m_SlideCtrl;

    [SerializeField]
    private ButtonCtrl m_ButtonCtrl;

    public void Set(int partNo, Sprite backGroundSprite, System.Action<int> onPartClickCallback)
    {
        PartNo = partNo;

        m_ImageBackGround.sprite = backGroundSprite;

        m_ButtonCtrl.SetOnPointerClickCallback(() =>
       {
            // The lambda captures partNo from this call, so a later Set call installs a new
            // callback with the new number.
            onPartClickCallback(partNo);
       }, null);

    }


    public SlideContentCtrl GetSlideContent()
    {
        return m_SlideCtrl;
    }

#pragma warning disable CS1591
}
#pragma warning restore CS1591
