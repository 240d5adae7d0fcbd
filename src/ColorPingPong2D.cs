/*
 * Cycles an Image's color between a start color and an end color on scaled game time, taking
 * m_SetLoopSec seconds each way. With a loop of 2 at time 3, PingPong gives 1, so f is 0.5 and the
 * color sits halfway.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPingPong2D : MonoBehaviour {

    public Image m_Image;

    // 色相変更のスクリプト.
    [SerializeField]
    public Color m_ColorStart = new Color(1.0f, 1.0f, 1.0f, 1);

    [SerializeField]
    public Color m_ColorEnd = new Color(0.8f, 0.8f, 0.8f, 1);

    [SerializeField]
    public float m_SetLoopSec = 2f;


    private void Awake() {
        // This replaces any Image assigned in the Inspector with the Image on this GameObject.
        m_Image = GetComponent<Image>();
    }


    void Update() {
        // m_SetLoopSec秒をループする値を作る.PingPong(経過時間, 繰り返したい長さ).
        float time = Mathf.PingPong(Time.time, m_SetLoopSec);
        // 色相の決定.time / m_SetLoopSecで100分率になる,fの変化量で色相を変更する.
        float f = time / m_SetLoopSec;

        // 色の変更.
        m_Image.color = Color.Lerp(m_ColorStart, m_ColorEnd, f);
    }
}
