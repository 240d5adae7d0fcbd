using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Transform / GameObject / List の拡張.
/// </summary>
public static class UnityObjectExtension
{
	public static void SetLocalPosition(this Transform transform, float x, float y, float z)
	{
		transform.localPosition = new Vector3(x, y, z);
	}

	public static void SetLocalPositionX(this Transform transform, float x)
	{
		// localPosition is a struct copy, so it is read, changed and assigned back. Writing .x on
		// it directly does not compile.
		Vector3 pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
	}

	public static void SetLocalScale(this Transform transform, float x, float y, float z)
	{
		transform.localScale = new Vector3(x, y, z);
	}

	public static void SetLocalScaleX(this Transform transform, float x)
	{
		Vector3 scale = transform.localScale;
		scale.x = x;
		transform.localScale = scale;
	}

	public static void SetLocalScaleY(this Transform transform, float y)
	{
		Vector3 scale = transform.localScale;
		scale.y = y;
		transform.localScale = scale;
	}

	public static void SetLocalScaleZ(this Transform transform, float z)
	{
		Vector3 scale = transform.localScale;
		scale.z = z;
		transform.localScale = scale;
	}

	/// <summary>
	/// 親を変えて、位置・回転・拡大率を初期値に戻す.
	/// </summary>
	public static void SetParentAndReset(this Transform transform, Transform parent)
	{
		// worldPositionStays false keeps the local values, which are then reset to zero, identity
		// and one.
		transform.SetParent(parent, false);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 子の GameObject を全て破棄する.
	/// </summary>
	public static void DestroyChildren(this GameObject gameObject)
	{
		// Destroy takes effect at the end of the frame, so the children being enumerated stay in
		// place during the loop.
		foreach (Transform child in gameObject.transform) {
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// 2つの要素を入れ替える.
	/// </summary>
	public static void Swap<T>(this List<T> list, int index1, int index2)
	{
		// If an index is out of range, the list throws before anything is written.
		T tmp = list[index1];
		list[index1] = list[index2];
		list[index2] = tmp;
	}
}
