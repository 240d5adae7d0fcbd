using UnityEngine;

/// <summary>
/// ガチャ演出リザルトのキャラアイコン（GachaRenditionResultIconStruct が持つだけの簡易コントローラ）.
/// </summary>
public class GachaRenditionResultCharaIconCtrl : MonoBehaviour
{
}
