using UnityEngine;

/// <summary>
/// Bow: keeps the facing that playeranimation reports, and a tap in the bottom-right screen area
/// strikes and fires an arrow that way.
/// </summary>
public class playerweapons : MonoBehaviour {

	public GameObject arrow;
	public float arrowSpeed = 12;
	private int direction = 1; // Which direction we're facing.
	private bool touching;

	void Update () {
		if (Input.touchCount >= 1) {
			foreach (Touch touch in Input.touches) {
				// The touching latch makes one held press strike once.
				if (touch.position.x > Screen.width/4*3 && touch.position.y < Screen.height/3*2 && !touching) {
					touching = true;
					SendMessage("strike"); // Freeze the player and show the attack frame.
					GameObject shot = (GameObject)Instantiate(arrow); // Fire an arrow...
					shot.transform.position = transform.position;
					Vector3 aim = new Vector3(1, 0, 0); // Right.
					if (direction == 2) aim = new Vector3(-1, 0, 0); // Left.
					if (direction == 3) aim = new Vector3(0, 0, 1); // Up.
					if (direction == 4) aim = new Vector3(0, 0, -1); // Down.
					shot.GetComponent<Rigidbody>().velocity = aim * arrowSpeed; // ...the way we face.
				}
			}
		} else touching = false;
	}

	// Facing from playeranimation: 1 right, 2 left, 3 up, 4 down.
	public void getDir(int dir) {
		direction = dir;
	}
}
