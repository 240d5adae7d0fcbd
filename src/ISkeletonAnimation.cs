/*
 * Spine skeleton animation contract: three bone-update events that each pass the SkeletonRenderer,
 * a LateUpdate entry point, and the Skeleton itself.
 */
using UnityEngine;

public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);

public interface ISkeletonAnimation {
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;

	void LateUpdate();

	Spine.Skeleton Skeleton { get; }
}
