/*
 * In LateUpdate, copies the battle camera's X rotation onto this object and keeps its own Y and Z.
 * This happens only when AutoUpdateFlag is AUTO_UPDATE_ROT_X.
 */
using UnityEngine;

/// <summary>
/// カメラの方へ向ける（AUTO_UPDATE_ROT_X ならカメラのX回転に合わせる）
/// </summary>
public class BattleBillboard : MonoBehaviour
{
	public enum AUTO_UPDATE
	{
		NON,
		AUTO_UPDATE_ROT_X,
	}

	public AUTO_UPDATE AutoUpdateFlag { get; set; }

	void LateUpdate()
	{
		if (AutoUpdateFlag != AUTO_UPDATE.AUTO_UPDATE_ROT_X || SQ_BattleCtrl.Instance == null || SQ_BattleCtrl.Instance.BattleCamera == null)
		{
			return;
		}
		Vector3 angle = transform.eulerAngles;
		angle.x = SQ_BattleCtrl.Instance.BattleCamera.transform.eulerAngles.x;
		transform.eulerAngles = angle;
	}
}
