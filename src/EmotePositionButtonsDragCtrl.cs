using UnityEngine;

/// <summary>
/// OnMouseDown and OnMouseDrag need a collider to receive mouse events.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class EmotePositionButtonsDragCtrl : MonoBehaviour
{
    /// <summary>
    /// Objet déplaçable devant d'autres objet
    /// Movable object front of others objets
    /// </summary>
    private Vector3 m_ScreenPoint;
    private Vector3 m_Offset;

    /// <summary>
    /// Protocole visant a récupéré les info sur l'object
    /// Protovall for object info
    /// </summary>
    void OnMouseDown()
    {
        // The object's screen depth is kept so the cursor is projected back onto the same plane
        // while dragging.
        m_ScreenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
        // The offset keeps the grab point under the cursor instead of snapping the pivot to it.
        m_Offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_ScreenPoint.z));
    }

    /// <summary>
    /// Protocole visant a déplacé l'object dans la viewport en temps réel
    /// Protocole to move the object in the viewport
    /// </summary>
    void OnMouseDrag()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_ScreenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + m_Offset;
        transform.position = curPosition;
    }
}
