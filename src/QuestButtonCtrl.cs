/*
 * Wraps one quest category button. It forwards clicks to a settable action, swaps the button
 * sprite and shows at most one cleared mark. It drives the selected look through the animator's
 * Active flag, and Selected also decides whether the button stays clickable. IsActive reports when
 * the animator has settled in its active loop.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuestButtonCtrl : MonoBehaviour
{
    private const int INDEX_MARK_EASY = 0;
    private const int INDEX_MARK_HARD = 1;
    private const int INDEX_MARK_EASY_AND_HARD = 2;

    [SerializeField]
    private ButtonCtrl m_Button;
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private GameObject m_Back;
    [SerializeField]
    private GameObject m_Active;
    [SerializeField]
    private GameObject[] m_ClearedMarks;

    private Action m_Callback;
    
    public void SetSprite(Sprite sprite)
    {
        m_Button.SetImageSprite(sprite);
    }

    public void SetClearedMarks(bool isAllClearedEasy, bool isAllClearedHard)
    {
        if (m_ClearedMarks == null) return;
        for (int i = 0; i < m_ClearedMarks.Length; i++)
        {
            if (m_ClearedMarks[i] == null) continue;
            m_ClearedMarks[i].SetActive(false);
        }

        // All marks are hidden first, and the combined mark takes precedence over the single ones.
        // If both easy and hard are cleared, only the index 2 mark shows. Easy alone shows the
        // index 0 mark, and neither shows no mark.
        if (isAllClearedEasy && isAllClearedHard)
        {
            if (m_ClearedMarks[INDEX_MARK_EASY_AND_HARD] == null) return;
            m_ClearedMarks[INDEX_MARK_EASY_AND_HARD].SetActive(true);
            return;
        }
        if (isAllClearedEasy)
        {
            if (m_ClearedMarks[INDEX_MARK_EASY] == null) return;
            m_ClearedMarks[INDEX_MARK_EASY].SetActive(true);
            return;
        }
        if (isAllClearedHard)
        {
            if (m_ClearedMarks[INDEX_MARK_HARD] == null) return;
            m_ClearedMarks[INDEX_MARK_HARD].SetActive(true);
            return;
        }
    }

    public void SetCallback(Action icallback)
    {
        m_Callback = icallback;
        m_Button.SetOnPointerClickCallback(OnClickButton);
    }

    private void OnClickButton()
    {
        // A click before SetCallback, or with a null action, does nothing.
        if (m_Callback != null)
        {
            m_Callback();
        }
    }

    public void Selected(bool iEnable, bool buttonCtrlEnable = false)
    {
        m_Animator.SetBool("Active", iEnable);
        // By default a selected button is disabled so it can't be pressed again, and an unselected
        // button is enabled. Passing true keeps the button enabled in both cases.
        if (buttonCtrlEnable)
        {
            m_Button.enabled = buttonCtrlEnable;
        }
        else
        {
            m_Button.enabled = !iEnable;
        }
    }

    public bool IsActive()
    {
        // 遷移中(アニメーション中)
        if (m_Animator.IsInTransition(0)) return false;
        // 状態
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("ActiveLoop")) return true;
        return false;
    }
}
