/*
 * Declares an empty MonoBehaviour; the class body contains no members.
 */
using SakashoAPI;
using UnityEngine;
using UnityEngine.UI;

public class DebugMenuCtrl : MonoBehaviour
{
}
