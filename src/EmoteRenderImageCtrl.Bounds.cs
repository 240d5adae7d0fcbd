/*
 * Reads the image's world-space corners to give the bounds used for moving it.
 */
using UnityEngine;

public partial class EmoteRenderImageCtrl
{
    /// <summary>
    /// 画像の範囲の四隅のうち、左下を maxPosition、右上を minPosition に返す（ワールド座標）.
    /// Move はこの二つが画面を覆い続ける間だけ動かす.
    /// </summary>
    private void GetMaxMinPosition(out Vector2 minPosition, out Vector2 maxPosition)
    {
        // GetWorldCorners fills the corners clockwise from bottom-left, so index 2 is top-right.
        Vector3[] corners = new Vector3[4];
        m_ImageRectTransform.GetWorldCorners(corners);
        maxPosition = corners[0];
        minPosition = corners[2];
    }
}
