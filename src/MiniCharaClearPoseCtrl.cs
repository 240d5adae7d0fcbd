/// <summary>
/// Picks the mini character's poses: the clear poses play in order ("ui_clear", then "ui_clear_loop" when the
/// skeleton has it) and the last one found is kept; the second form (form != 0) uses the "02_" animations when
/// the skeleton has them.
/// </summary>
public static class MiniCharaClearPoseCtrl
{
	private const string STAND_POSE = "stand";
	private const string FORM_PREFIX = "02_";
	private static readonly string[] CLEAR_POSES = { "ui_clear", "ui_clear_loop" };

	/// <summary>
	/// Returns the clear pose at index and moves index on when the skeleton has the next pose; an unchanged index
	/// means the returned pose is the last one (callers loop it).
	/// </summary>
	public static string GetClearPoseName(SkeletonAnimation a_Anim, ref int a_Index)
	{
		return GetClearPoseNameForResult(a_Anim, 0, ref a_Index);
	}

	public static string GetClearPoseNameForResult(SkeletonAnimation a_Anim, int a_Form, ref int a_Index)
	{
		if (a_Index < 0 || a_Index >= CLEAR_POSES.Length)
		{
			a_Index = 0;
		}
		string name = FormName(a_Anim, CLEAR_POSES[a_Index], a_Form);
		if (a_Index + 1 < CLEAR_POSES.Length && HasAnimation(a_Anim, FormName(a_Anim, CLEAR_POSES[a_Index + 1], a_Form)))
		{
			a_Index++;
		}
		return name;
	}

	public static string GetStandPoseNameForResult(SkeletonAnimation a_Anim, int a_Form)
	{
		return FormName(a_Anim, STAND_POSE, a_Form);
	}

	private static string FormName(SkeletonAnimation a_Anim, string a_Name, int a_Form)
	{
		if (a_Form != 0 && HasAnimation(a_Anim, FORM_PREFIX + a_Name))
		{
			return FORM_PREFIX + a_Name;
		}
		return a_Name;
	}

	private static bool HasAnimation(SkeletonAnimation a_Anim, string a_Name)
	{
		return a_Anim != null && a_Anim.state != null && a_Anim.state.Data.skeletonData.FindAnimation(a_Name) != null;
	}
}
