using UnityEngine;

/// <summary>
/// Base for position controls; the move methods are empty here and are meant to be overridden.
/// </summary>
public class EmotePositionButtonsCtrl : MonoBehaviour
{
    /// <summary>
    /// Movement step shared with EmotePositionPosValueCtrl through the getter and setter.
    /// </summary>
    private float m_DeplacementValue = 1;

    private void Update() { KeyboardMove(); }

    /// <summary>
    /// Déplace l'éléments à gauche
    /// Move the object to the left
    /// </summary>
    public virtual void EmoteMoveLeft()
    {
    }
    /// <summary>
    /// Déplace l'éléments à droite
    /// Move the object to the right
    /// </summary>
    public virtual void EmoteMoveRight()
    {
    }
    /// <summary>
    /// Déplace l'éléments vers le haut
    /// Move the object up
    /// </summary>
    public virtual void EmoteMoveUp()
    {
    }
    /// <summary>
    /// Déplace l'éléments vers le bas
    /// Move the object down
    /// </summary>
    public virtual void EmoteMoveDown()
    {
    }

    /// <summary>
    /// Déplacement avec le clavier
    /// Move with the Keyboard
    /// </summary>
    public void KeyboardMove()
    {
        // Keys are polled with GetKey every frame, so holding a key moves once per frame and
        // opposite keys can both fire.
        if (Input.GetKey(KeyCode.UpArrow)) { EmoteMoveUp(); }
        if (Input.GetKey(KeyCode.DownArrow)) { EmoteMoveDown(); }
        if (Input.GetKey(KeyCode.LeftArrow)) { EmoteMoveLeft(); }
        if (Input.GetKey(KeyCode.RightArrow)) { EmoteMoveRight(); }
    }

    /// <summary>
    /// Défini la valeur de déplacement
    /// Define the Movement Value
    /// </summary>
    /// <param name="p_DeplacementValue"></param>
    public void SetDeplacementValue(float p_DeplacementValue)
    { m_DeplacementValue = p_DeplacementValue; }

    /// <summary>
    /// Renvoie la valeur de déplacement
    /// Return the movement value
    /// </summary>
    /// <returns></returns>
    public float GetDeplacementValue()
    { return m_DeplacementValue; }
}
