/*
 * Cycles an Image through m_Sprites, switching every m_SwitchTime seconds. It does nothing without
 * a target image or with fewer than two sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteSwitch : MonoBehaviour
{
    // スプライト切り替え間隔(秒)
    [SerializeField]
    private float m_SwitchTime = 1f;

    [SerializeField]
    private Image m_TargetImage;

    [SerializeField]
    private Sprite[] m_Sprites;

    private float m_ElapsedTime;
    private int m_Index;

    void OnDestroy()
    {
        m_TargetImage = null;
        for (int i = 0; i < m_Sprites.Length; ++i)
        {
            m_Sprites[i] = null;
        }
    }

    void Update()
    {
        if (m_TargetImage == null)
            return;

        if (m_Sprites.Length <= 1)
            return;

        m_ElapsedTime += Time.deltaTime;

        // スプライト切り変え
        while (m_ElapsedTime >= m_SwitchTime)
        {
            m_ElapsedTime -= m_SwitchTime;
            m_Index = (m_Index + 1) % m_Sprites.Length;
            m_TargetImage.sprite = m_Sprites[m_Index];
        }
    }
}
