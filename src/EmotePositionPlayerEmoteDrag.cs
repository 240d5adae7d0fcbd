/*
 * Drags the emote player's coordinates, an image's local position, or both, depending on which
 * position panels are active. OnMouseDown records the offset between cursor and target, and
 * OnMouseDrag reapplies it so the grabbed point stays under the cursor.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Collider))]
public class EmotePositionPlayerEmoteDrag : MonoBehaviour
{
    [SerializeField]
    private EmotePlayer m_Emote;
    [SerializeField]
    private RectTransform m_EmoteImagePrefab;
    [SerializeField]
    private GameObject m_ImagePosPanel;
    [SerializeField]
    private GameObject m_PlayerPosPanel;

    private Vector2 m_OffsetPlayer;
    private Vector2 m_OffsetImage;
    private bool m_IsDragable;

    void OnMouseDown()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hit = Physics.RaycastAll(ray);

        // Dragging is allowed only when the ray hits a single collider.
        m_IsDragable = (hit.Length > 1) ? false : true;

        if (m_IsDragable)
        {
            if (m_PlayerPosPanel.activeSelf)
            {
                // Player coordinates run the other way vertically, hence the negated y. For
                // example, coord (100,-50) with the mouse at (300,200) gives an offset of
                // (-200,150), and moving the mouse to (310,190) then gives (110,-40).
                m_OffsetPlayer = m_Emote.coord - new Vector2(Input.mousePosition.x, -Input.mousePosition.y);
            }
            if (m_ImagePosPanel.activeSelf)
            {
                m_OffsetImage = new Vector2(m_EmoteImagePrefab.localPosition.x, m_EmoteImagePrefab.localPosition.y) - new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            }
        }
    }

    void OnMouseDrag()
    {
        if (m_IsDragable)
        {
            if (m_PlayerPosPanel.activeSelf)
            {
                Vector2 currentMousePos = new Vector2(Input.mousePosition.x, -Input.mousePosition.y);

                m_Emote.coord = currentMousePos + m_OffsetPlayer;
            }
            if (m_ImagePosPanel.activeSelf)
            {
                Vector2 currentMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                m_EmoteImagePrefab.localPosition = currentMousePos + m_OffsetImage;
            }
        }
    }
}
