using UnityEngine;
using UnityEngine.UI;
using SakashoLibrary.Web;


/// <summary>
/// Empty component; it has no fields or behaviour.
/// </summary>
public class SendPresentDebugCtrl : MonoBehaviour 
{
}
