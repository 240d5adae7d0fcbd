/*
 * At startup, logs whether txt1 holds "New Text" twice joined by a literal backslash-n, and
 * whether txt2 holds them joined by a real newline.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {

	public Text txt1;
	public Text txt2;
		
	void Start() {
		string strtxt1 = txt1.text;
		string strtxt2 = txt2.text;

		string t1 = "New Text\\nNew Text";
		string t2 = "New Text\nNew Text";

		bool isTxt1EqTxt1 = strtxt1 == t1;
		bool isTxt2EqTxt2 = strtxt2 == t2;

		Debug.LogFormat("{0}, {1}", isTxt1EqTxt1, isTxt2EqTxt2);
	}
	

	void Update() {
		
	}
}
