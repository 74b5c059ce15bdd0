using UnityEngine;

/// <summary>
/// Wandering townsfolk: picks a random walk direction on a timer, swaps walk sprites by velocity,
/// and freezes while talking or being pushed by the player.
/// </summary>
public class npcbehavior : MonoBehaviour {

	public bool canMove = true;
	public Texture idleLeft, idleRight, idleUp, idleDown;
	public Texture left1, left2, right1, right2, up1, up2, down1, down2;
	public float speed = 3;
	private float counter; // Animation counter.
	private int randDir; // Which direction the npcs will go.
	private float randTime; // How long before changing direction.
	private int direction; // Which direction the npcs are facing.
	private bool beingPushed; // Is the npc being pushed by the player?
	private bool isTalking; // Is the npc currently being talked to?
	private GameObject target;

	void Start () {
		target = GameObject.Find("Player");
		
		if (canMove == false) {
			GetComponent<Rigidbody>().drag = 150;
		} else {
			GetComponent<Rigidbody>().drag = 0;
		}
	}

	// Update is called once per frame
	void Update () {
		// Depth sort by ground position: e.g. z = 2000 gives y = 0.3, z = -2000 gives y = 0.7, so
		// characters lower on screen sit higher and draw in front.
		float height = -(transform.position.z / 10000) + 0.5f; // setting watever height he's at
		Vector3	heightPos = transform.position; // grabbing his current position
		heightPos.y = height; // setting his new height
		transform.position = heightPos;

		// At six units per second the four-frame cycle below takes about two thirds of a second
		// before wrapping to zero.
		counter += Time.deltaTime * 6; // setting up the animation counter.
		randTime -= Time.deltaTime; // Count down for npc direction change.
		
		// These checks are independent, so diagonal motion runs both an x and a z block in one
		// frame and the later one wins both direction and texture.
		if (GetComponent<Rigidbody>().velocity.x > 0.5f) {	// If the character is moving to the right...
			direction = 1; // He's facing right.
			// Each frame range only assigns when the texture differs, so the material is not reset
			// every frame.
			if(counter > 0 && counter < 1 && GetComponent<Renderer>().material.mainTexture != right1) { // Right.
				GetComponent<Renderer>().material.mainTexture = right1;
			}

			if(counter > 1 && counter < 2 && GetComponent<Renderer>().material.mainTexture != idleRight) { // IdleRight.
				GetComponent<Renderer>().material.mainTexture = idleRight;
			}

			if(counter > 2 && counter < 3 && GetComponent<Renderer>().material.mainTexture != right2) { // Right2.
				GetComponent<Renderer>().material.mainTexture = right2;
			}

			if(counter > 3 && counter < 4 && GetComponent<Renderer>().material.mainTexture != idleRight) { // IdleRight.
				GetComponent<Renderer>().material.mainTexture = idleRight;
			}

			if(counter > 4) {
				counter = 0;
			}
		}
		
		if (GetComponent<Rigidbody>().velocity.x < -0.5f) {	// If the character is moving to the left...
			direction = 2; // He's facing left.
			if(counter > 0 && counter < 1 && GetComponent<Renderer>().material.mainTexture != left1) { // Left.
				GetComponent<Renderer>().material.mainTexture = left1;
			}

			if(counter > 1 && counter < 2 && GetComponent<Renderer>().material.mainTexture != idleLeft) { // IdleLeft.
				GetComponent<Renderer>().material.mainTexture = idleLeft;
			}

			if(counter > 2 && counter < 3 && GetComponent<Renderer>().material.mainTexture != left2) { // Left2.
				GetComponent<Renderer>().material.mainTexture = left2;
			}

			if(counter > 3 && counter < 4 && GetComponent<Renderer>().material.mainTexture != idleLeft) { // IdleLeft.
				GetComponent<Renderer>().material.mainTexture = idleLeft;
			}
			
			if(counter > 4) {
				counter = 0;
			}
		}
		
		if (GetComponent<Rigidbody>().velocity.z > 0.5f) { // If the character is moving up...
			direction = 3; // Facing up.
			if(counter > 0 && counter < 1 && GetComponent<Renderer>().material.mainTexture != up1) { // up1.
				GetComponent<Renderer>().material.mainTexture = up1;
			}
			
			if(counter > 1 && counter < 2 && GetComponent<Renderer>().material.mainTexture != idleUp) { // IdleUp.
				GetComponent<Renderer>().material.mainTexture = idleUp;
			}
			
			if(counter > 2 && counter < 3 && GetComponent<Renderer>().material.mainTexture != up2) { // Up2.
				GetComponent<Renderer>().material.mainTexture = up2;
			}
			
			if(counter > 3 && counter < 4 && GetComponent<Renderer>().material.mainTexture != idleUp) { // IdleUp.
				GetComponent<Renderer>().material.mainTexture = idleUp;
			}
			
			if(counter > 4) {
				counter = 0;
			}
		}
		
		if (GetComponent<Rigidbody>().velocity.z < -0.5f) { // If the character is moving down...
			direction = 4; // Facing down.
			if(counter > 0 && counter < 1 && GetComponent<Renderer>().material.mainTexture != down1) { // Down1.
				GetComponent<Renderer>().material.mainTexture = down1;
			}
			
			if(counter > 1 && counter < 2 && GetComponent<Renderer>().material.mainTexture != idleDown) { // IdleDown.
				GetComponent<Renderer>().material.mainTexture = idleDown;
			}
			
			if(counter > 2 && counter < 3 && GetComponent<Renderer>().material.mainTexture != down2) {// Down2.
				GetComponent<Renderer>().material.mainTexture = down2;
			}
			
			if(counter > 3 && counter < 4 && GetComponent<Renderer>().material.mainTexture != idleDown) { // IdleDown.
				GetComponent<Renderer>().material.mainTexture = idleDown;
			}
			
			if(counter > 4) {
				counter = 0;
			}
		}

		// Exact zero only; any tiny drift keeps the last walk frame showing instead of idle.
		if (GetComponent<Rigidbody>().velocity == new Vector3(0, 0, 0)) { // If the npc is standing still...
			if (direction == 1) { GetComponent<Renderer>().material.mainTexture = idleRight; } // Set the graphic to the idle sprite.
			if (direction == 2) { GetComponent<Renderer>().material.mainTexture = idleLeft; } // Set the graphic to the idle sprite.
			if (direction == 3) { GetComponent<Renderer>().material.mainTexture = idleUp; } // Set the graphic to the idle sprite.
			if (direction == 4) { GetComponent<Renderer>().material.mainTexture = idleDown; } // Set the graphic to the idle sprite.
		}
		
		if (canMove) { // If the npc is able to move...
			if (!isTalking) { // And if the npc isn't talking to the player...
				// A new timer can be as short as zero seconds, so direction may change almost at
				// once.
				if (randTime < 0) { // If the direction timer runs out...
					randTime = Random.Range(0, 3.5f); // Set a new timer.
					// The integer overload excludes the maximum, giving 1 to 8; values 5 to 8 mean
					// standing still, so roughly half of all picks are pauses.
					randDir = Random.Range(1, 9); // Set a new direction for the npc.
				} else GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0); // If he's still waiting, don't move.
			} // If the npc is talking, don't do anything.
		
			if (!beingPushed && !isTalking) { // If the player isn't trying to move the npc...
				GetComponent<Rigidbody>().drag = 0; // Release drag on the npc.
				if (randTime > 0) { // And also if you're still waiting...
					if (randDir == 1) GetComponent<Rigidbody>().velocity = new Vector3(-speed, 0, 0); // Go left.
					if (randDir == 2) GetComponent<Rigidbody>().velocity = new Vector3(speed, 0, 0); // Go right.
					if (randDir == 3) GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed); // Go up.
					if (randDir == 4) GetComponent<Rigidbody>().velocity = new Vector3(0, 0, -speed); // Go down.
					if (randDir >= 5 && randDir <= 8) GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0); // Stand still.
				}
			} else GetComponent<Rigidbody>().drag = 100; // If the player is pushing you, drag the npc down... a bit.
		}
		
		// Stationary npcs only turn in place: Random.Range(1, 5) gives a facing of 1 to 4 every 1
		// to 3 seconds.
		if (canMove == false) { // The npc can't move...
			if (!isTalking) { // And they're not being talked to...
				if (randTime < 0) {
					randTime = Random.Range(1, 4);
					direction = Random.Range(1, 5);
				}
			}
		}
	}

	void OnCollisionEnter(Collision other) {
		if (other.collider.tag == "Player") { // If the player has collided with the npc...
			beingPushed = true; // Tell the npc they're being pushed.
			// Pausing two seconds with randDir 5 holds the npc still after bumping the player.
			randTime = 2; // Set a wait time...
			randDir = 5; // Stand still when you collide with the player.
		}
		
		if (other.collider.name == "arrow(Clone)") { // If they're hit by an arrow...
			Destroy(other.gameObject); // Kill the arrow...
		}
	}
	
	void OnCollisionExit(Collision other) { beingPushed = false; } // If they're not being pushed, they're not being pushed.
	
	/// <summary>
	/// Called by message with 1 or 0; any other value leaves the state unchanged.
	/// </summary>
	void talking(float state) { // Talking state.
		if (state == 1) isTalking = true; // Set to true when you're talking.
		if (state == 0) isTalking = false; // Set to false when you're not.
	}
	
	/// <summary>
	/// Chooses a facing toward the player; each test needs over half a unit of offset, and the
	/// larger offset decides, e.g. the player 3 to the left and 1 above faces left.
	/// </summary>
	void findPlayerDirection() { // Set the npc's direction to the player's direction.
		float dirX = target.transform.position.x - transform.position.x;
		float dirZ = target.transform.position.z - transform.position.z;
		
		if (dirX < -0.5f && -dirX > Mathf.Abs(dirZ)) { direction = 2; } // Left.
		if (dirX > 0.5f && dirX > Mathf.Abs(dirZ)) { direction = 1; } // Right.
		if (dirZ < -0.5f && -dirZ > Mathf.Abs(dirX)) { direction = 4; } // Down.
		if (dirZ > 0.5f && dirZ > Mathf.Abs(dirX)) { direction = 3; } // Up.
	}
}
