/*
 * Plays the battle's countdown and time-up banners. Show writes the mode to the integer "Id"
 * parameter of m_Anim, or for a failed time-up starts a Spine animation instead, and plays a
 * sound; repeating the current mode does nothing. Update watches the Animator on this object and,
 * once it settles in a state named "EndLoop", invokes the completion callback stored by Init or
 * Reset, then clears it so it fires once.
 */
using System.Collections;
using UnityEngine;

public class BattleUITimeUp : MonoBehaviour
{
    /// <summary>
    /// Each member's int value is what Show writes to the Animator's Id parameter, so reordering
    /// members changes which state plays.
    /// </summary>
    public enum SHOW_MODE
    {
        TIME_UP,
        COUNT_1,
        COUNT_2,
        COUNT_3,
        TIME_UP_FAILED,
        NON
    }
    [SerializeField]
	public Animator m_Anim;
	[SerializeField]
    public SkeletonAnimation m_TimeUpAnim;

    [SerializeField]
    public SHOW_MODE m_Mode = SHOW_MODE.NON;
    System.Action m_Complete;
    /// <summary>
    /// This object's own Animator, which can differ from m_Anim; completion is detected on this
    /// one.
    /// </summary>
    Animator m_Animator;

    [SerializeField]
    private float m_TimeCountAnimOffset = 0.9f;

    public float TimeCountAnimOffset { get { return m_TimeCountAnimOffset; } }

    [SerializeField]
    private int m_TimeCountNum = 4;

    public int TimeCountNum { get { return m_TimeCountNum; } }

    public void Awake()
    {
        if (SQ_BattleCtrl.Instance == null)
        {
            new BaseDebug().LogError("BattleUITimeUp : SQ_BattleCtrl is null !:");
            Destroy(base.gameObject);
            return;
        }
        m_Animator = base.gameObject.GetComponent<Animator>();
    }

    // 初期化
    public IEnumerator Init(System.Action iComplete)
    {
        m_Complete = iComplete;
        // Only stores the callback; the coroutine ends on its first step.
        yield break;
    }

    public void Reset(System.Action iComplete)
    {
        m_Anim.SetInteger("Id", (int)SHOW_MODE.NON);
        m_Mode = SHOW_MODE.NON;
        m_TimeUpAnim.gameObject.SetActive(false);
        m_Complete = iComplete;
    }

    // 表示
    public void Show(SHOW_MODE mode)
    {
        // 前回と同じなら変更しない
        if (m_Mode == mode)
        {
            return;
        }
        m_Mode = mode;

        // 時間終了の際は特殊演出
        if (mode == SHOW_MODE.TIME_UP)
        {
            m_Anim.SetInteger("Id", (int)mode);
            SQ_BattleCtrl.Instance.SoundManager.PlaySe2D("se004_b");
        }
        else if(mode == SHOW_MODE.TIME_UP_FAILED)
        {
            // A failed time-up sends the Animator back to NON and plays the Spine animation from
            // its start instead.
            m_Anim.SetInteger("Id", (int)SHOW_MODE.NON);
            m_TimeUpAnim.gameObject.SetActive(true);
            m_TimeUpAnim.Reset();
            SQ_BattleCtrl.Instance.SoundManager.PlaySe2D("se004_b");
        }
        else
        {
            SQ_BattleCtrl.Instance.SoundManager.PlaySe2D("se004_a");
            m_Anim.SetInteger("Id", (int)mode);
        }
    }

    // 更新処理
    void Update()
    {
        // Skipped mid-transition, so EndLoop counts only once the Animator has fully entered it.
        if ((m_Animator.IsInTransition(0)))
        {
            return;
        }
        if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("EndLoop"))
        {
            if (m_Complete != null)
                m_Complete();
            // Cleared after the call, so the callback runs at most once until Init or Reset
            // supplies another.
            m_Complete = null;
        }
    }
}
