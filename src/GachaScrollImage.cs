/*
 * Holds the Image used for one scrolling gacha picture and exposes it read-only.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ガチャ画像スクロールオブジェクト
/// </summary>
public class GachaScrollImage : MonoBehaviour
{
    /// <summary>
    /// スクロール画像を格納するImage
    /// </summary>
    [SerializeField, Header("スクロール画像を格納するImage")]
    private Image m_Image;

    public Image Image { get { return m_Image; } }
}
