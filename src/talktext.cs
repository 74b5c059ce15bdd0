using UnityEngine;

/// <summary>
/// Talk box text: shows the lines that npctalk sends to the talk background, and empties them all
/// when the box closes.
/// </summary>
public class talktext : MonoBehaviour {

	public GUIText text1, text2, text3, text4;

	void lineOne (string line) { text1.text = line; }
	void lineTwo (string line) { text2.text = line; }
	void lineThree (string line) { text3.text = line; }
	void lineFour (string line) { text4.text = line; }

	void clearStrings () { // Empty every line.
		text1.text = "";
		text2.text = "";
		text3.text = "";
		text4.text = "";
	}
}
