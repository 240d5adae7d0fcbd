/*
 * Declares an empty MonoBehaviour component that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using SakashoAPI;

public class CharaFatigueDebugCtrl : MonoBehaviour
{

}
