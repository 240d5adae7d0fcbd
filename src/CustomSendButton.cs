/*
 * Declares an empty MonoBehaviour that contains no fields or methods at all.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomSendButton : MonoBehaviour
{
}
