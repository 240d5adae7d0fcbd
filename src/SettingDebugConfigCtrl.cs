using UnityEngine;

/// <summary>
/// 設定画面のデバッグ用の欄（製品では隠す）
/// </summary>
public class SettingDebugConfigCtrl : MonoBehaviour
{
}
