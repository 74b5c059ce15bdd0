/*
 * Moves the player with an on-screen virtual joystick and toggles the inventory with a tap in the
 * top-left corner. Update first pins the body's height to its depth. Then, unless a conversation,
 * an open inventory or a strike blocks it, a touch in the lower-left part of the screen becomes a
 * velocity toward that touch. The talking and attacking flags come from messages and coroutines
 * and freeze movement while set, and touching an npc trigger blocks opening the inventory.
 */
using UnityEngine;
using System.Collections;

public class playercontrols : MonoBehaviour {

	public float speed = 6;
	public GUITexture innerJoy;
	public GUITexture outerJoy;

	private Vector3 moveDirection;
	private float normalized = 1;
	private bool attacking;
	private bool invEnabled;
	private GameObject inv;
	private bool canInventory = true;
	private bool isTalking;
	private float distBoost;
	private bool touching;
	
	void Start() {
		// Full speed is reached 0.05 viewport units past the dead distance; with speed 6 this
		// factor is 120.
		distBoost = speed/0.05f;
		inv = GameObject.Find("GUI/inventory");
		// GameObject.Find only returns active objects, so the inventory must be active when the
		// scene starts; it is found first and then hidden.
		inv.SetActive(false);
	}

	void Update ()
	{
		// Height is tied to depth, so z 100 gives y 0.49.
		float height = -(transform.position.z / 10000) + 0.5f; // setting watever height he's at
		Vector3	heightPos = transform.position; // grabbing his current position
		heightPos.y = height; // setting his new height
		transform.position = heightPos;

		if (!isTalking) {
			if (!invEnabled) {
				if (!attacking) {
					if (Input.touchCount <= 1) innerJoy.transform.position = outerJoy.transform.position;
					if (Input.touchCount >= 1) {
						foreach(Touch touch in Input.touches) {
							if (touch.position.x < Screen.width/2 && touch.position.y < Screen.height/3*2) {
								innerJoy.transform.position = Camera.main.ScreenToViewportPoint(touch.position) + new Vector3(0, 0, 0.1f);
								// The x and screen-y offsets of the knob become x and z; the
								// negation below sends the body toward the touch, not away from
								// it.
								Vector3 moveDir = new Vector3(outerJoy.transform.position.x - innerJoy.transform.position.x, 0, outerJoy.transform.position.y - innerJoy.transform.position.y);
								moveDir.Normalize();
								// A drag inside the 0.1 dead distance gives no speed.
								float dist = Mathf.Max(0, Vector3.Distance(outerJoy.transform.position, innerJoy.transform.position) - 0.1f);
								if (distBoost * dist < speed )
									GetComponent<Rigidbody>().velocity = -moveDir * (distBoost * dist);
								else GetComponent<Rigidbody>().velocity = -moveDir * speed;
							} else {
								if (Input.touchCount <= 1) GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
							}
						}
					} else {
						GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
					}
				} else {
					GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
				}
			}
				
			if (Input.touchCount >= 1) {
				foreach (Touch touch in Input.touches) {
					// The touching latch allows one toggle per press; it resets only when no
					// finger is on the screen.
					if (touch.position.x < Screen.width/6 && touch.position.y > Screen.height/6*5 && canInventory && touching == false) {
						touching = true;
						inventoryCheck();
					}
				}
			} else touching = false;
		} else {
			GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		}
	}


	// Attack.
	IEnumerator strike() { // Attacking function.
		attacking = true; // We're attacking.
		yield return new WaitForSeconds(0.25f); // wait for an instant...
		attacking = false; // We're not attacking anymore.
	}

	void inventoryCheck() {
		if(!inv.activeInHierarchy) {
			inv.SetActive(true);
			invEnabled = true;
			GetComponent<Rigidbody>().velocity = new Vector3(0,0,0);
		} else {
			inv.SetActive(false);
			invEnabled = false;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.tag == "npc" && !inv.activeInHierarchy) canInventory = false; // Disable the inventory so we can't abuse npc's
	}
	
	void OnTriggerExit(Collider other) { 
		canInventory = true;
	}

	IEnumerator inventoryFix() { yield return new WaitForSeconds(0.25f); canInventory = true; }

	// Talking state.
	void talking(float state) {
		if (state == 1) isTalking = true; // If we want to talk, we can
		if (state == 0) isTalking = false; // Otherwise we're free.
	}
}
