// Stand-in for spine-unity (the Unity components of the Spine runtime; in the version the game uses they
// sit in the global namespace): SkeletonDataAsset reads the skeleton JSON, SkeletonRenderer builds the
// skeleton and draws nothing, SkeletonAnimation runs its AnimationState in the component's Update by
// Time.deltaTime x timeScale. With no data asset the skeleton is empty and every animation set on it
// runs AnimationState.DefaultDuration.
using System;
using System.IO;
using Spine;
using UnityEngine;

// BattleUI.cs imports Spine.Unity; nothing it uses lives there in this spine-unity version.
namespace Spine.Unity { }

public class SkeletonDataAsset : ScriptableObject
{
	public TextAsset skeletonJSON;
	public float scale = 0.01f;
	SkeletonData skeletonData;

	public SkeletonData GetSkeletonData(bool quiet)
	{
		if (skeletonData != null) return skeletonData;
		if (skeletonJSON == null)
		{
			if (!quiet) Debug.LogError("Skeleton JSON file not set for SkeletonData asset: " + name);
			return null;
		}
		try
		{
			skeletonData = SkeletonData.ReadJson(new StringReader(skeletonJSON.text), scale);
			skeletonData.name = name;
		}
		catch (Exception e)
		{
			if (!quiet) Debug.LogError("Error reading skeleton JSON file for SkeletonData asset: " + name + "\n" + e.Message);
		}
		return skeletonData;
	}
}

// As spine-unity's, it draws through the mesh renderer and filter it requires on its object.
[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public class SkeletonRenderer : MonoBehaviour
{
	public SkeletonDataAsset skeletonDataAsset;
	public string initialSkinName;
	[NonSerialized] public Skeleton skeleton;

	public virtual void Awake()
	{
		Reset();
	}

	// Builds a fresh skeleton in its setup pose, with the initial skin when the data has it.
	public virtual void Reset()
	{
		SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : null;
		skeleton = new Skeleton(data ?? new SkeletonData());
		if (!string.IsNullOrEmpty(initialSkinName) && skeleton.Data.FindSkin(initialSkinName) != null) skeleton.SetSkin(initialSkinName);
	}

	public virtual void LateUpdate()
	{
	}
}

public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation
{
	public float timeScale = 1;
	public bool loop;
	[NonSerialized] public Spine.AnimationState state;
	[SerializeField] string _animationName;

	public event UpdateBonesDelegate UpdateLocal;
	public event UpdateBonesDelegate UpdateWorld;
	public event UpdateBonesDelegate UpdateComplete;

	public Skeleton Skeleton { get { return skeleton; } }

	public string AnimationName
	{
		get
		{
			TrackEntry entry = state == null ? null : state.GetCurrent(0);
			return state == null ? _animationName : entry == null ? null : entry.Animation.Name;
		}
		set
		{
			if (_animationName == value) return;
			_animationName = value;
			if (state == null) return;
			if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
			else state.SetAnimation(0, value, loop);
		}
	}

	// A new skeleton and a new state (handlers on the old state stay behind), playing AnimationName.
	public override void Reset()
	{
		base.Reset();
		state = new Spine.AnimationState(new AnimationStateData(skeleton.Data));
		if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
	}

	public virtual void Update()
	{
		if (state == null) return;
		state.Update(Time.deltaTime * timeScale);
		if (UpdateLocal != null) UpdateLocal(this);
		skeleton.UpdateWorldTransform();
		if (UpdateWorld != null) { UpdateWorld(this); skeleton.UpdateWorldTransform(); }
		if (UpdateComplete != null) UpdateComplete(this);
	}
}

public class SkeletonUtilityBone : MonoBehaviour
{
	public string boneName;
}

public static class SkeletonExtensions
{
	public static void SetColor(this Skeleton skeleton, Color color)
	{
		skeleton.r = color.r; skeleton.g = color.g; skeleton.b = color.b; skeleton.a = color.a;
	}
}
