/*
 * Raises a UnityEvent over and over for as long as the pointer stays pressed on this object, and
 * stops on release or when the pointer leaves it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// 長押しボタンを実装するクラスです
/// </summary>
public class EmotePositionButtonLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    //長押しと判定する時間
    [SerializeField, Tooltip("How long must pointer be down on this object to trigger a long press")]
    private float m_HoldTime = 0.1f;

    //長押し時に呼ばれるメソッド
    [SerializeField]
    private UnityEvent m_OnLongPress = new UnityEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        // OnLongPress is looked up by name. With the default 0.1 s, the first call comes 0.1 s
        // after the press and then about ten per second.
        InvokeRepeating("OnLongPress", m_HoldTime, m_HoldTime);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CancelInvoke("OnLongPress");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        CancelInvoke("OnLongPress");
    }

    private void OnLongPress()
    {
        m_OnLongPress.Invoke();
    }
}
