/*
 * Keeps the movement step chosen from buttons whose names are the allowed values. It highlights
 * the matching button in red every frame and passes each accepted choice on to the position
 * controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmotePositionPosValueCtrl : MonoBehaviour
{
    [SerializeField]
    private Button[] m_ValueButtons;
    [SerializeField]
    protected EmotePositionButtonsCtrl m_PositionButtons;

    //Apparence
    private Color m_BaseColor = Color.white;


    public float ActiveValue { get; set; }

    void Start()
    {
        ActiveValue = m_PositionButtons.GetDeplacementValue();
        SelectedValueButtonColor();
    }

    void Update() { SelectedValueButtonColor(); }

    public void SelectedValueButtonColor()
    {
        for (int i = 0; i < m_ValueButtons.Length; i++)
        {
            // Matching compares text, so button "1" is highlighted when ActiveValue is 1, but a
            // button named "1.0" never is.
            if (m_ValueButtons[i].name.ToString() == ActiveValue.ToString())
            {
                m_ValueButtons[i].image.color = Color.red;
            }
            else
            {
                m_ValueButtons[i].image.color = m_BaseColor;
            }
        }
    }

    public void SelectButton(int value)
    {
        if (ValueExist(value))
        {
            ActiveValue = value;
            m_PositionButtons.SetDeplacementValue(value);
        }
    }

    public bool ValueExist(int value)
    {
        bool IsValue = false;
        for (int i = 0; i < m_ValueButtons.Length; i++)
        {
            if (m_ValueButtons[i].name == value.ToString())
            {
                IsValue = true;
            }

            // The warning is logged once, at the last button, when no name has matched. An empty
            // array returns false without logging.
            if (i == m_ValueButtons.Length - 1)
            {
                if (!IsValue)
                {
                    Debug.Log("異常な値です");
                }
            }
        }
        return IsValue;
    }
}
