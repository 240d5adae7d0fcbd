/*
 * Unity component for the help screen content; its Awake performs no work.
 */
using UnityEngine;

/// <summary>
/// ヘルプ画面の内容コントローラ[タイトル,本文,小見出し]
/// </summary>
public class HelpContentCtrl : MonoBehaviour
{
    private void Awake()
    {
    }
}
