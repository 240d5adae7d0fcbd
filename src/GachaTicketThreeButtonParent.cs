using UnityEngine;

/// <summary>
/// ガチャ券が連続で出てくるモードの挙動を管理するクラス
/// </summary>
public class GachaTicketThreeButtonParent : MonoBehaviour
{
    /// <summary>
    /// ボタンの親オブジェクト
    /// </summary>
    [SerializeField, Header("ボタンの親オブジェクト")]
    private Transform m_ParentTransform;

    /// <summary>
    /// ボタンの親のTrasnform
    /// </summary>
    public Transform ParentTransform { get { return m_ParentTransform; } }
}
