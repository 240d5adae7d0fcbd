using UnityEngine;
using JalbeBex;

/// <summary>
/// ハートエフェクト.
/// </summary>
public class EffectHeart : MonoBehaviour
{
	/// <summary>
	/// Empty Unity callbacks; removing them changes no behaviour. The object is destroyed only
	/// through afDestroyMine.
	/// </summary>
	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// 自身を破棄します.
	/// </summary>
	public void afDestroyMine()
	{
		// いま処理してしまう
		UnityEngine.GameObject.Destroy(this.gameObject);
	}
}
