/*
 * Registers itself as SA.m_FontManager and subscribes to Font.textureRebuilt for its lifetime.
 * When one of its three serialized fonts rebuilds its texture, it finds the font's type by name
 * and counts the rebuild. It then calls FontTextureChanged on every active Text in the scene that
 * uses that font. Rebuilds of other fonts are ignored, and GetFont maps a TYPE to its font, giving
 * null for MAX.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 文字検出時の文字更新方法を変更するための
/// 既存フォントClass変更ではなく
/// 新規に文字参照を行うClassを作ることにより
/// 既存フォントClassを使用しているダイアログ類に影響しないようにしたクラスです
/// </summary>
public class FontManager : MonoBehaviour
{
    #region SerializeField
    [SerializeField]
    private Font m_FOT_Rodin;
    [SerializeField]
    private Font m_FOT_UDMarugo;
    [SerializeField]
    private Font m_HOT_GFKaisho;
    #endregion

    /// <summary>
    /// 使用するフォントの種類
    /// </summary>
    public enum TYPE
    {
        RODIN,
        UD_MARUGO,
        GF_KAISHO,
        MAX,
    }

    /// <summary>
    /// フォント変更時呼び出しテスト用
    /// </summary>
    private int[] m_FontTextureRebuiltCount = new int[(int)TYPE.MAX];
    private BaseDebug m_BaseDebug = new BaseDebug();

    void Awake()
    {
        SA.m_FontManager = this;
        for (int i = 0; i < m_FontTextureRebuiltCount.Length; ++i)
        {
            m_FontTextureRebuiltCount[i] = 0;
        }

        // Paired with the removal in OnDestroy so the static event stops calling this instance
        // once it is destroyed.
        Font.textureRebuilt += OnFontTextureRebuilt;
    }

    void OnDestroy()
    {
        Font.textureRebuilt -= OnFontTextureRebuilt;
        SA.m_FontManager = null;
    }

    /// <summary>
    /// フォント変更時の処理
    /// </summary>
    /// <param name="changedFont"></param>
    private void OnFontTextureRebuilt(Font changedFont)
    {
        int typeIndex = (int)GetType(changedFont.name);
        // GetType returns MAX for names that match none of the three fonts, which ends the handler
        // here.
        if (typeIndex >= (int)TYPE.MAX)
        {
            return;
        }

        m_FontTextureRebuiltCount[typeIndex]++;
        // FontTextureChanged()を増やしてもフォント更新回数は1回にしかならなかった
        if (m_FontTextureRebuiltCount[typeIndex] >= 1)
        {
            // The count was just incremented, so the test above holds on every rebuild and this
            // scene scan runs each time.
            var texts = FindObjectsOfType(typeof(Text)) as Text[];
            for (int i = 0; i < texts.Length; ++i)
            {
                var textFont = texts[i].font;
                if (textFont == null)
                {
                    continue;
                }

                // Compared by reference, unlike GetType, which matches by name.
                if (textFont == changedFont)
                {
                    texts[i].FontTextureChanged();
                }
            }
        }
    }

    /// <summary>
    /// フォントの取得
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public Font GetFont(TYPE type)
    {
        switch (type)
        {
            case TYPE.RODIN:
                return m_FOT_Rodin;
            case TYPE.UD_MARUGO:
                return m_FOT_UDMarugo;
            case TYPE.GF_KAISHO:
                return m_HOT_GFKaisho;
            default:
                return null;
        }
    }

    /// <summary>
    /// フォントの種類の取得
    /// </summary>
    /// <param name="fontName"></param>
    /// <returns></returns>
    private TYPE GetType(string fontName)
    {
        // Checked in the order Rodin, UD Marugo, GF Kaisho, and the first matching name wins.
        if (fontName == m_FOT_Rodin.name)
        {
            return TYPE.RODIN;
        }
        if (fontName == m_FOT_UDMarugo.name)
        {
            return TYPE.UD_MARUGO;
        }
        if (fontName == m_HOT_GFKaisho.name)
        {
            return TYPE.GF_KAISHO;
        }

        return TYPE.MAX;
    }
}
