/******************************
 * 画面の範囲内に収めるためのクラス
 * iPhone X 対応用のスクリプトだけどGalaxyでも効力あり。
 * ********************************/
using UnityEngine;
using System.Linq;

public class SetCanvasBounds : MonoBehaviour
{
    /// <summary>
    /// Every panel in this array receives the same anchors in ApplySafeArea.
    /// </summary>
    public RectTransform[] panel; // 親
	Rect lastSafeArea = new Rect(0, 0, 0, 0);

	/// <summary>
	/// Awake
	/// </summary>
	void Awake ()
	{
	}

    /// <summary>
    /// 画面全体をセーフエリアとして取得
    /// </summary>
    /// <returns></returns>
    Rect GetSafeArea()
    {
        // Always the full screen, so anchors derived from it span 0 to 1.
        float safeAreaPOSjx = 0;
        float safeAreaPOSjy = 0;
        float safeAreaSizejx = Screen.width;
        float safeAreaSizejy = Screen.height;

        return new Rect(safeAreaPOSjx , safeAreaPOSjy, safeAreaSizejx, safeAreaSizejy);
    }

    void ApplySafeArea(Rect area)
	{

		Vector2 anchorMin = new Vector2(0, 0);
		Vector2 anchorMax = new Vector2(0, 0);

		// Converts the pixel rect to normalized anchors. Area (0, 100, 1080, 1720) on a 1080x1920
		// screen gives anchorMin (0, 0.052) and anchorMax (1, 0.948).
		anchorMin = area.position;
		anchorMax = area.position + area.size;
		anchorMin.x /= Screen.width;
		anchorMin.y /= Screen.height;
		anchorMax.x /= Screen.width;
		anchorMax.y /= Screen.height;

		panel.ToList<RectTransform>().ForEach((e) => e.anchorMin = anchorMin );
		panel.ToList<RectTransform>().ForEach((e) => e.anchorMax = anchorMax );

		// Keeps the rect that was last applied.
		lastSafeArea = area;
	}

}
