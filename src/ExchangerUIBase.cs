/*
 * Forwards open and close requests, and the checks for whether opening or closing has finished, to
 * the BasicAnimationCtrl on the same object. The RequireComponent attribute guarantees that
 * component exists, and Awake caches it.
 */
using UnityEngine;

[RequireComponent( typeof(BasicAnimationCtrl))]
public class ExchangerUIBase : MonoBehaviour
{
    private BasicAnimationCtrl m_BasicAnimationCtrl = null;
    /*----------------------------------------------------------------*/
    void Awake()
    {
        // Cached here, so none of the forwarding methods may be called before Awake has run.
        m_BasicAnimationCtrl = GetComponent<BasicAnimationCtrl>();
    }
    /*----------------------------------------------------------------*/
    void AllDestroyGameObjectAndCtrl()
    {
        // 今は無し
    }
    /*----------------------------------------------------------------*/
    void OnDestroy()
    {
        AllDestroyGameObjectAndCtrl();
    }
    /*----------------------------------------------------------------*/
    public void OpenRq()
    {
        m_BasicAnimationCtrl.OpenRq();
    }
    /*----------------------------------------------------------------*/
    public bool IsOpen()
    {
        return m_BasicAnimationCtrl.IsOpen();
    }
    /*----------------------------------------------------------------*/
    public void CloseRq()
    {
        m_BasicAnimationCtrl.CloseRq();
    }
    /*----------------------------------------------------------------*/
    public bool IsClose()
    {
        return m_BasicAnimationCtrl.IsClose();
    }
}
