/*
 * Builds a debug picker with two panels: one lists main and diff timeline labels, and the other
 * lists animation master entries. A switch button keeps exactly one panel visible at a time. Init
 * first destroys the previous clones through RefleshList. It then clones a template button for
 * each entry into that template's parent and wires each clone to a callback supplied by the
 * caller. Timeline clicks also copy the chosen label into a text field, while animation clicks
 * pass the entry's face value. Awake must run before the switch button works, because it registers
 * the toggle and selects timeline mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugEmoteAnimSelectCtrl : MonoBehaviour
{
    [SerializeField]
    private GameObject m_PlayTimelineUI;
    [SerializeField]
    private ButtonCtrl m_MainTimelineButton;
    [SerializeField]
    private ButtonCtrl m_DiffTimelineButton;
    [SerializeField]
    private Text m_MainTimelineLabelText;
    [SerializeField]
    private Text m_DiffTimelineLabelText;

    [SerializeField]
    private GameObject m_PlayAnimMastUI;
    [SerializeField]
    private ButtonCtrl m_AnimMastButton;

    [SerializeField]
    public ButtonCtrl m_SwitchAnimButton;
    [SerializeField]
    public ButtonCtrl m_PlayAnimationButton;
    [SerializeField] public ButtonCtrl m_CloseButton;

    /// <summary>
    /// Set only when the matching list passed to Init is non-null; click handlers read these fields
    /// when clicked rather than capturing the arguments.
    /// </summary>
    private Action<string> m_MainTimelineSelectCallback;
    private Action<string> m_DiffTimelineSelectCallback;
    private Action<int> m_AnimMastSelectCallback;

    /// <summary>
    /// True selects the timeline panel and false the animation master panel; Awake sets it true and
    /// OnSwitchModeButton flips it.
    /// </summary>
    private bool                m_PlayTimelineMode;

    /// <summary>
    /// Holds the clones made by Init so that RefleshList can destroy them before the next rebuild.
    /// </summary>
    private List<ButtonCtrl>    m_MainTimelineButtons = new List<ButtonCtrl>();
    private List<ButtonCtrl>    m_DiffTimelineButtons = new List<ButtonCtrl>();
    private List<ButtonCtrl>    m_AnimMastButtons     = new List<ButtonCtrl>();

    void Awake()
    {
        m_SwitchAnimButton.SetOnPointerClickCallback(this.OnSwitchModeButton);
        // Starting in timeline mode means the first switch click shows the animation master panel.
        this.m_PlayTimelineMode = true;

        m_PlayTimelineUI.SetActive(this.m_PlayTimelineMode);
        m_PlayAnimMastUI.SetActive(!this.m_PlayTimelineMode);
    }

    public void Init(List<string> a_mainTimelineLabels, List<string> a_diffTimelineLabels,
        List<chara_anime_mast_VO> a_animMastVos,
        Action<string> a_mainTimelineSelectCallback, Action<string> a_diffTimelineSelectCallback, Action<int> a_animMastSelectCallback)
    {
        // Clearing the old clones first keeps repeated Init calls from stacking duplicate buttons;
        // a section whose list is null stays empty.
        this.RefleshList();

        if (a_mainTimelineLabels != null)
        {
            this.m_MainTimelineSelectCallback = a_mainTimelineSelectCallback;
            for (int i = 0; i < a_mainTimelineLabels.Count; i++)
            {
                GameObject t_mainTimelineButtonObj = UnityEngine.Object.Instantiate(this.m_MainTimelineButton.gameObject);
                // Passing false for worldPositionStays keeps the clone's layout values relative to
                // the new parent, so it lines up like the template.
                t_mainTimelineButtonObj.transform.SetParent(m_MainTimelineButton.transform.parent, false);
                t_mainTimelineButtonObj.name = a_mainTimelineLabels[i];
                t_mainTimelineButtonObj.GetComponentInChildren<Text>().text = a_mainTimelineLabels[i];
                
                ButtonCtrl t_mainTimelineButtonCtrl = t_mainTimelineButtonObj.GetComponent<ButtonCtrl>();
                m_MainTimelineButtons.Add(t_mainTimelineButtonCtrl);
                // Copied into a local variable because every lambda would otherwise share the loop
                // variable i and read its final value, Count, when clicked, which is out of range.
                string delegateData = a_mainTimelineLabels[i];
                t_mainTimelineButtonCtrl.SetOnPointerClickCallback(() =>
                {
                    this.m_MainTimelineLabelText.text = delegateData;
                    this.m_MainTimelineSelectCallback(delegateData);
                });
            }
        }

        if (a_diffTimelineLabels != null)
        {
            this.m_DiffTimelineSelectCallback = a_diffTimelineSelectCallback;
            for (int i = 0; i < a_diffTimelineLabels.Count; i++)
            {
                GameObject t_diffTimelineButtonObj = UnityEngine.Object.Instantiate(this.m_DiffTimelineButton.gameObject);
                t_diffTimelineButtonObj.transform.SetParent(m_DiffTimelineButton.transform.parent, false);
                t_diffTimelineButtonObj.name = a_diffTimelineLabels[i];
                t_diffTimelineButtonObj.GetComponentInChildren<Text>().text = a_diffTimelineLabels[i];
                
                ButtonCtrl t_diffTimelineButtonCtrl = t_diffTimelineButtonObj.GetComponent<ButtonCtrl>();
                m_DiffTimelineButtons.Add(t_diffTimelineButtonCtrl);
                string delegateData = a_diffTimelineLabels[i];
                t_diffTimelineButtonObj.GetComponent<ButtonCtrl>().SetOnPointerClickCallback(() =>
                {
                    this.m_DiffTimelineLabelText.text = delegateData;
                    this.m_DiffTimelineSelectCallback(delegateData);
                });
            }
        }

        if (a_animMastVos != null)
        {
            this.m_AnimMastSelectCallback = a_animMastSelectCallback;
            for (int i = 0; i < a_animMastVos.Count; i++)
            {
                GameObject t_animMastButtonObj = UnityEngine.Object.Instantiate(this.m_AnimMastButton.gameObject);
                t_animMastButtonObj.transform.SetParent(m_AnimMastButton.transform.parent, false);
                // The button is labelled with the entry's name but reports its face number, which
                // is cast from uint to int on click.
                t_animMastButtonObj.name = a_animMastVos[i].name;
                t_animMastButtonObj.GetComponentInChildren<Text>().text = a_animMastVos[i].name;

                ButtonCtrl t_animMastButtonCtrl = t_animMastButtonObj.GetComponent<ButtonCtrl>();
                m_AnimMastButtons.Add(t_animMastButtonCtrl);
                uint delegateData = a_animMastVos[i].face;
                t_animMastButtonObj.GetComponent<ButtonCtrl>().SetOnPointerClickCallback(() =>
                {
                    this.m_AnimMastSelectCallback((int)delegateData);
                });
            }
        }
    }

    private void RefleshList()
    {
        for(int i = 0; i < m_MainTimelineButtons.Count; i++)
        {
            // Unity's overloaded null check also treats already destroyed objects as null; Destroy
            // itself takes effect at the end of the frame, so the objects linger briefly after
            // Clear.
            if(m_MainTimelineButtons[i] != null)
            {
                Destroy(m_MainTimelineButtons[i].gameObject);
                m_MainTimelineButtons[i] = null;
            }
        }
        m_MainTimelineButtons.Clear();

        for(int i = 0; i < m_DiffTimelineButtons.Count; i++)
        {
            if(m_DiffTimelineButtons[i] != null)
            {
                Destroy(m_DiffTimelineButtons[i].gameObject);
                m_DiffTimelineButtons[i] = null;
            }
        }
        m_DiffTimelineButtons.Clear();

        for (int i = 0; i < m_AnimMastButtons.Count; i++)
        {
            if (m_AnimMastButtons[i] != null)
            {
                Destroy(m_AnimMastButtons[i].gameObject);
                m_AnimMastButtons[i] = null;
            }
        }
        m_AnimMastButtons.Clear();
    }

    private void OnSwitchModeButton()
    {
        // Flipping the flag and then setting both panels from it keeps exactly one of them active.
        this.m_PlayTimelineMode = !this.m_PlayTimelineMode;

        m_PlayTimelineUI.SetActive(this.m_PlayTimelineMode);
        m_PlayAnimMastUI.SetActive(!this.m_PlayTimelineMode);
    }

    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
