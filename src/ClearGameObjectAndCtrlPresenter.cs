/*
 * Destroys the GameObjects that carry the given MonoBehaviours; the list overload also nulls each
 * slot and then empties the caller's list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClearGameObjectAndCtrlPresenter
{
	/// <summary>
	/// ゲームオブジェクトにアタッチしてあるC#クラスの破壊
	/// </summary>
	/// <param name="a_targetList">破壊するオブジェクトリスト</param>
	public static void ClearGameObjectAndCtrl(List<MonoBehaviour> a_targetList)
	{
		for (int i = 0; i < a_targetList.Count; ++i)
		{
			// Unity defers Destroy to the end of the frame. Every element must be non-null,
			// because .gameObject is read from it.
			UnityEngine.Object.Destroy( a_targetList[i].gameObject);
			a_targetList[i] = null;
		}
		a_targetList.Clear();
	}

	/// <summary>
	/// ゲームオブジェクトにアタッチしてあるC#クラスの破壊
	/// </summary>
	/// <param name="a_target">破壊するオブジェクト</param>
	public static void ClearGameObjectAndCtrl(MonoBehaviour a_target)
	{
		UnityEngine.Object.Destroy(a_target.gameObject);
	}

}
