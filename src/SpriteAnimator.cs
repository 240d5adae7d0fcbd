/*
 * Frame-counted sprite animation on an Image. Awake builds the frame array either by slicing
 * m_MultipleTexture into a grid of SPRITE_SIZE cells or by copying m_AnimateSpriteList. Update
 * then shows the next frame every ANIMATION_PER_FLAME rendered frames and loops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimator : MonoBehaviour
{
    [SerializeField]
    private Texture2D m_MultipleTexture;

    [SerializeField]
    private Image m_Image;

    [SerializeField]
    private List<Sprite> m_AnimateSpriteList = new List<Sprite>();

    private int m_ElapseTime = 0;

    [SerializeField]
    private Vector2 SPRITE_SIZE = new Vector2(180.0f, 254.0f);

    [SerializeField]
    private int SPRITE_ROW_NUM = 3;

    [SerializeField]
    private int SPRITE_COLUMN_NUM = 5;

    [SerializeField]
    private int ANIMATION_PER_FLAME = 3;

    private Sprite[] m_AnimateSprites;

    void Awake()
    {
        // スプライトシートを使用する場合 
        if (m_MultipleTexture != null)
        {
            // The defaults give 3 x 5 = 15 frames of 180 x 254 pixels.
            m_AnimateSprites = new Sprite[SPRITE_ROW_NUM * SPRITE_COLUMN_NUM];

            for (int i = 0; i < SPRITE_ROW_NUM; ++i)
            {
                for (int j = 0; j < SPRITE_COLUMN_NUM; ++j)
                {
                    // Row-major index: row i = 1, column j = 2 gives index 7 and a rect starting
                    // at (360, 254) in texture pixels, whose origin is the bottom-left corner.
                    int index = j + SPRITE_COLUMN_NUM * i;
                    m_AnimateSprites[index] = Sprite.Create(m_MultipleTexture, new Rect(SPRITE_SIZE.x * j, SPRITE_SIZE.y * i, SPRITE_SIZE.x, SPRITE_SIZE.y), new Vector2(0.5f, 0.5f));
                }
            }
        }
        else
        {
            // リストを使用する場合
            if (m_AnimateSpriteList.Count == 0)
            {
                return;
            }

            m_AnimateSprites = new Sprite[m_AnimateSpriteList.Count];

            for (int i = 0; i < m_AnimateSpriteList.Count; ++i)
            {
                m_AnimateSprites[i] = m_AnimateSpriteList[i];
            }
        }
    }

    private void OnDestroy()
    {
        for (int i = 0; i < m_AnimateSprites.Length; ++i)
        {
            m_AnimateSprites[i] = null;
        }
        m_AnimateSprites = null;

        for (int i = 0; i < m_AnimateSpriteList.Count; ++i)
        {
            m_AnimateSpriteList[i] = null;
        }
        m_AnimateSpriteList.Clear();

        m_Image.sprite = null;
        m_Image = null;
        m_MultipleTexture = null;
    }

    void Update()
    {
        // Counts rendered frames, not seconds, so playback speed follows the frame rate.
        ++m_ElapseTime;

        // スプライトが範囲超えたらリセット
        if (m_ElapseTime / ANIMATION_PER_FLAME >= m_AnimateSprites.Length)
        {
            m_ElapseTime = 0;
        }

        if (m_ElapseTime % ANIMATION_PER_FLAME == 0)
        {
            m_Image.sprite = m_AnimateSprites[(m_ElapseTime / ANIMATION_PER_FLAME)];
        }
    }
}
