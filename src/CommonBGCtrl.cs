using UnityEngine;

/// <summary>
/// 共通背景プレハブの部品. 生成して背景レイヤーの一番奥に置くだけで、呼ばれるメンバーはない.
/// </summary>
public class CommonBGCtrl : MonoBehaviour
{
}
