using UnityEngine.UI;

/// <summary>
/// ScrollRect used by the quest lists.
/// </summary>
public class CustomScrollRect : ScrollRect
{
}
