/*
 * Plays the flick sound effect when the parent ScrollRect scrolls fast, but only while
 * m_OnScrollSE is set. The first OnScroll starts a 0.8 second warm-up during which scrolls are
 * ignored. After that, each accepted scroll opens a 0.1 second window in which further scrolls are
 * dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollSECtrl : MonoBehaviour
{
    bool m_OnScrollSE;
    bool m_IsFirst;
    bool m_IsFirst2;
    bool m_IsScroll;
    ScrollRect ParentScrollRect;

    const float SOUNDCRITERION = 100.0f; // SE再生の境界値

    public void Start()
    {
        ParentScrollRect = GetComponentInParent<ScrollRect>();
    }

    /// <summary>
    ///[Error]ParentScrollRectがnullなのを回避
    /// 一番初めに実行した時に取得し忘れているらしいので、初回は一定時間待ってから再生する
    /// </summary>
    public void OnScroll()
    {
        if (!m_OnScrollSE)
        {
            return;
        }
        // Both flags are needed: m_IsFirst makes the warm-up coroutine start once, and m_IsFirst2
        // becomes true only when it finishes.
        if (!m_IsFirst || !m_IsFirst2)
        {
            if (!m_IsFirst)
            {
                m_IsFirst = true;
                StartCoroutine(CoOnScrollFirst());
            }
            return;
        }

        float velocity = 0;                                                //速度
        if (ParentScrollRect != null) { velocity = Mathf.Abs(ParentScrollRect.velocity.y); }         //速度

        if (!m_IsScroll)
        {
            m_IsScroll = true;

            // Only vertical speed counts: a velocity of (0, -150) gives 150, which reaches the 100
            // threshold and plays the sound.
            if (velocity >= SOUNDCRITERION) //速度が基準値を越えていたら音を再生する
            {
                SA.m_SoundManagerCtrl.PlayCommonSE((int)SoundManagerCtrl.BtID.FLICK);
            }
            StartCoroutine(CoOnScroll());
        }
    }

    IEnumerator CoOnScrollFirst()
    {
        yield return new WaitForSeconds(0.8f);
        m_IsFirst2 = true;

    }

    IEnumerator CoOnScroll()
    {
        yield return new WaitForSeconds(0.1f);
        m_IsScroll = false;
    }
}
