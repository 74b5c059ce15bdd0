using UnityEngine;

/// <summary>
/// Talk trigger: a tap in the right-centre screen area while the player is inside the trigger opens
/// or closes the dialogue box with up to four lines.
/// </summary>
public class npctalk : MonoBehaviour {

	public string line1;
	public string line2;
	public string line3;
	public string line4;
	
	private GameObject talkGUI;
	private bool talkState;
	private GameObject inv;
	private bool touching;
	
	void Start () {
		talkGUI = GameObject.Find("GUI/talkbg"); // Find the talk background.
		inv = GameObject.Find("GUI/inventory"); // Find the inventory.
	}
	
	void OnTriggerStay (Collider other) {
		if (Input.touchCount >= 1) {
			foreach (Touch touch in Input.touches) {
				// The touching latch makes one held press toggle once; it clears only when no
				// finger is down.
				if (touch.position.x > Screen.width/2 && touch.position.x < Screen.width/4*3 && touch.position.y < Screen.height/3*2 && !touching) {
					if (other.name == "Player") { // If the player has hit it...
						touching = true;
						// Found again because the inventory object may have been switched on or
						// off since Start, and Find returns null for an inactive object.
						inv = GameObject.Find("GUI/inventory"); // Re-reference the inventory.
						if (inv == null) { // If the inventory isn't enabled, then we can talk.
							SendMessageUpwards("findPlayerDirection", SendMessageOptions.DontRequireReceiver);
							if (transform.parent.GetComponent<Rigidbody>() != null && transform.parent.GetComponent<Rigidbody>().isKinematic == false) transform.parent.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0); // Stop the npc from moving.
							if (talkState == false) { // If the player isn't in convo with an npc...
								talkState = true; // The player is in convo.
								talkGUI.GetComponent<GUITexture>().enabled = true;// Turn the background & text on.
								SendMessageUpwards("talking", 1, SendMessageOptions.DontRequireReceiver); // Tell the npc state to talk.
								other.BroadcastMessage("talking", 1, SendMessageOptions.DontRequireReceiver); // Tell the player state to talk, if it's not on already.
								// Empty lines are skipped, so the box keeps whatever that slot
								// last held unless clearStrings ran.
								if (line1.Length > 0) talkGUI.BroadcastMessage("lineOne", line1, SendMessageOptions.DontRequireReceiver); // If we have a line for talking, tell it to display it on the sign.
								if (line2.Length > 0) talkGUI.BroadcastMessage("lineTwo", line2, SendMessageOptions.DontRequireReceiver);
								if (line3.Length > 0) talkGUI.BroadcastMessage("lineThree", line3, SendMessageOptions.DontRequireReceiver);
								if (line4.Length > 0) talkGUI.BroadcastMessage("lineFour", line4, SendMessageOptions.DontRequireReceiver);
							} else { // On exit...
								talkState = false; // They're a free man.
								talkGUI.GetComponent<GUITexture>().enabled = false; // Kill the graphics.
								SendMessageUpwards("talking", 0, SendMessageOptions.DontRequireReceiver); // Npc state is free.
								other.BroadcastMessage("talking", 0, SendMessageOptions.DontRequireReceiver); // Player state is free.
								talkGUI.BroadcastMessage("clearStrings", SendMessageOptions.DontRequireReceiver); // Clear the text.
								SendMessageUpwards("merchantStop", SendMessageOptions.DontRequireReceiver); // Shut down the merchant.
							}
						}
					}
				}
			}
		} else touching = false;
	}
}
