using UnityEngine;

/// <summary>
/// Keeps its children alive across scene loads and hides them only while the menu scene is showing.
/// </summary>
public class permanentobjectmanager : MonoBehaviour {

	void Start () {
		DontDestroyOnLoad(this.gameObject); // Don't destroy this object ever.
	}

	/// <summary>
	/// Runs after every scene load, so children are re-enabled whenever leaving the menu.
	/// </summary>
	void OnLevelWasLoaded () {
		if (Application.loadedLevelName == "menu") { // If we're on the menu...
			for(int i = 0; i < this.transform.childCount; i++) { // Find all the children and disable them.
				this.transform.GetChild(i).gameObject.SetActive(false);
			}
		} else {
			for(int i = 0; i < this.transform.childCount; i++) { // Otherwise, turn 'em back on.
				this.transform.GetChild(i).gameObject.SetActive(true);
			}
		}
	}
}
