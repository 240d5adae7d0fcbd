/*
 * Draws a centred crosshair of two thin images across a rect sized like the main canvas prefab.
 * Update polls the screen size every frame, and on a change it schedules UpdateGrid, which repeats
 * the layout done in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmotePositionLinesRenderCtrl : MonoBehaviour
{
    [SerializeField]
    private Image[] m_Lines;
    [SerializeField]
    private GameObject m_MainCanvasPrefab;
    private RectTransform m_RectTransform;
    private Vector2 m_ScreenSize;
    [SerializeField]
    private float m_InvokeTime = 0.1f;

    void Start()
    {
        m_RectTransform = GetComponent<RectTransform>();

        // Default Line Render
        m_ScreenSize = new Vector2(Screen.width, Screen.height);

        m_RectTransform.sizeDelta = m_MainCanvasPrefab.GetComponent<RectTransform>().sizeDelta;
        // m_Lines[0] is the vertical line, 2 units wide and full height. m_Lines[1] is the
        // horizontal line, full width and 2 units tall.
        m_Lines[0].rectTransform.sizeDelta = new Vector2(2, m_RectTransform.sizeDelta.y);
        m_Lines[1].rectTransform.sizeDelta = new Vector2(m_RectTransform.sizeDelta.x, 2);

        // Both lines sit half the width and half the height from the pivot, e.g. at (960, 540) for
        // a 1920×1080 size.
        m_Lines[0].rectTransform.localPosition = new Vector3(m_RectTransform.sizeDelta.x / 2, m_RectTransform.sizeDelta.y / 2, 0);
        m_Lines[1].rectTransform.localPosition = new Vector3(m_RectTransform.sizeDelta.x / 2, m_RectTransform.sizeDelta.y / 2, 0);
    }

    void Update()
    {
        if (IsAspectChanged())
        {
            // UpdateGrid runs m_InvokeTime seconds later, so it reads the prefab's size after that
            // delay. Each further change within the delay schedules another call.
            Invoke("UpdateGrid", m_InvokeTime);
        }
    }

    private bool IsAspectChanged()
    {
        Vector2 aspect = new Vector2(Screen.width, Screen.height);
        if (aspect != m_ScreenSize)
        {
            m_ScreenSize = aspect;
            return true;
        }
        return false;
    }

    /// <summary>
    /// m_Line change of size if the size of the canvas prefab is different
    /// </summary>
    public void UpdateGrid()
    {
        m_RectTransform.sizeDelta = m_MainCanvasPrefab.GetComponent<RectTransform>().sizeDelta;
        m_Lines[0].rectTransform.sizeDelta = new Vector2(2, m_RectTransform.sizeDelta.y);
        m_Lines[1].rectTransform.sizeDelta = new Vector2(m_RectTransform.sizeDelta.x, 2);
        m_Lines[0].rectTransform.localPosition = new Vector3(m_RectTransform.sizeDelta.x / 2, m_RectTransform.sizeDelta.y / 2, 0);
        m_Lines[1].rectTransform.localPosition = new Vector3(m_RectTransform.sizeDelta.x / 2, m_RectTransform.sizeDelta.y / 2, 0);
    }
}
