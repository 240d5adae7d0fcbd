using UnityEngine;

/// <summary>
/// Debug menu component; SA holds its reference. No member of it is called.
/// </summary>
public class SetRequestCtrl : MonoBehaviour
{
}
