/*
 * Turns a string into vertical text by putting a newline after every character except the last, so
 * "abc" becomes a, b and c on three lines.
 */
using UnityEngine;
using UnityEngine.UI;


public class TextUtil : MonoBehaviour {
    public static string ToVerticalText(string text) {
        string outText = string.Empty;
        int textCnt = 0;
        char textUtc;
        foreach (char dashChar in text) {
            textUtc = dashChar;
            if (textCnt + 1 < text.Length) {
                outText += textUtc + "\n";
            } else {
                outText += textUtc;
            }
            textCnt++;
        }

        return outText;
    }
}
