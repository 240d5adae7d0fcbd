using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and edits the scale of the emote player, stepping it by the selected increment or setting
/// it from typed text.
/// </summary>
public class EmotePlayerScaleButtonsCtrl : MonoBehaviour
{
    [SerializeField]
    private EmotePlayer m_Emote;
    [SerializeField]
    private InputField m_Scale;
    [SerializeField]
    private Button[] m_ScaleFactor;

    /// <summary>
    /// Step used by ScaleUp and Scaledown; only 0.05 and 0.1 can be set through SelectValue.
    /// </summary>
    private float m_ScaleValue = 0.05f;
    private Color m_BaseColor = Color.white;

    void Start()
    {
        SelectedValueButtonColor();
    }

    void Update()
    {
        // The field is refreshed every frame only while it is not being edited, so typing is not
        // overwritten mid-entry.
        if(!m_Scale.isFocused)
        {
            // Rounded to two places for display, e.g. 1.1500001 shows as 1.15.
            m_Scale.text = Math.Round(m_Emote.scale, 2).ToString();
        }
        SelectedValueButtonColor();
    }

    /// <summary>
    /// Agrandie la taille de l'objet
    /// Big size
    /// </summary>
    public void ScaleUp()
    {
        // No upper or lower bound is applied, so repeated presses can reach zero or negative
        // scale.
        m_Emote.scale += m_ScaleValue;
    }
    /// <summary>
    /// Réduit la taille de l'objet
    /// Small size
    /// </summary>
    public void Scaledown()
    {
        m_Emote.scale -= m_ScaleValue;
    }

    /// <summary>
    /// Défini la couleur des boutons
    /// Define the button colors
    /// </summary>
    public void SelectedValueButtonColor()
    {
        for (int i = 0; i < m_ScaleFactor.Length; i++)
        {
            // A button is marked when its object name matches the step's float text, so names must
            // read exactly "0.05" or "0.1".
            if (m_ScaleFactor[i].name.ToString() == m_ScaleValue.ToString())
            {
                m_ScaleFactor[i].image.color = Color.red;
            }
            else
            {
                m_ScaleFactor[i].image.color = m_BaseColor;
            }
        }
    }

    /// <summary>
    /// Sélectionne la valeur
    /// Select a value
    /// </summary>
    /// <param name="value"></param>
    public void SelectValue(string value)
    {
        switch (value)
        {
            case "0.05":
                m_ScaleValue = 0.05f;
                break;
            case "0.1":
                m_ScaleValue = 0.1f;
                break;
            // Unknown strings leave the current step unchanged.
            default:
                Debug.LogWarning("Invalid value\n異常な値です");
                break;
        }
    }

    public void EndEdit()
    {
        float scale;
        // Text that does not parse leaves the scale as it was; Update then restores the displayed
        // value once focus is lost.
        if (float.TryParse(m_Scale.text, out scale))
        {
            m_Emote.scale = scale;
        }
    }
}
