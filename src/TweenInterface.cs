using UnityEngine;
using System;

/// <summary>
/// 子の補間（TweenMove）を、グループ番号でまとめて再生する
/// </summary>
public static class TweenInterface
{
	/// <summary>root 以下の groupId の補間を全て再生し、全部終わったら onComplete</summary>
	public static void PlayGroup(GameObject root, int groupId, Action onComplete)
	{
		TweenMove[] tweens = Array.FindAll(root.GetComponentsInChildren<TweenMove>(true), x => x.GroupId == groupId);
		int rest = tweens.Length;
		// With no matching tweens nothing would ever count down, so onComplete is called at once
		// here.
		if (rest == 0)
		{
			if (onComplete != null)
			{
				onComplete();
			}
			return;
		}
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].Play(() => {
				// rest is shared by every callback, so onComplete runs once, when the last tween
				// finishes.
				rest--;
				if (rest == 0 && onComplete != null)
				{
					onComplete();
				}
			});
		}
	}
}
