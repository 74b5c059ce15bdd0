/*
 * Drives the player's sprite by swapping the renderer's main texture every frame based on the
 * rigidbody's velocity. Update picks a facing from whichever velocity axis is larger and reports
 * each change of facing to weaponScript. It then steps a four-frame walk cycle whose speed follows
 * how fast the body moves, and shows the idle sprite for the last facing when the body stops. The
 * strike coroutine shows an attack sprite for a quarter second and sets the attacking flag, so
 * Update leaves the texture and facing alone until it ends.
 */
using UnityEngine;
using System.Collections;

public class playeranimation : MonoBehaviour {

	public playerweapons weaponScript;
	public Texture idleLeft, idleRight, idleUp, idleDown;
	public Texture left1, left2, right1, right2, up1, up2, down1, down2;
	public Texture attackLeft, attackRight, attackUp, attackDown;
	/// <summary>
	/// Facing codes, also passed to weaponScript.getDir: 1 right, 2 left, 3 up, 4 down; the player
	/// starts facing right.
	/// </summary>
	private int direction = 1; // Which direction we're facing.
	private float counter; // Animation counter.
	private float frameRate = 7; // How fast we do the animation.
	private bool attacking; // If we're attacking.
	
	// Update is called once per frame
	void Update () {
		// The cycle advances at 1.2 times the body's speed, so at speed 6 the counter gains 7.2
		// per second and one full four-step cycle takes about 0.56 seconds; standing still freezes
		// the counter.
		counter += Time.deltaTime * (GetComponent<Rigidbody>().velocity.magnitude * 1.2f);

		if(!attacking) { // If we're not attacking...
			float velocityX = GetComponent<Rigidbody>().velocity.x;
			if(velocityX < 0) velocityX *= -1;
			float velocityZ = GetComponent<Rigidbody>().velocity.z;
			if(velocityZ < 0) velocityZ *= -1;

			// A facing changes only when its axis moves faster than 0.1 and strictly outpaces the
			// other axis, e.g. velocity (-3, 0, 1) gives left, while equal speeds on both axes
			// keep the old facing. Each test also requires the facing to differ, so getDir is
			// called only on an actual change.
			if (GetComponent<Rigidbody>().velocity.x < -0.1f && velocityX > velocityZ && direction != 2) { 
				direction = 2; // Keep your direction left.
				weaponScript.getDir(direction);
			} 
			if (GetComponent<Rigidbody>().velocity.x > 0.1f && velocityX > velocityZ && direction != 1) {
				direction = 1; // Keep your direction right.
				weaponScript.getDir(direction);
			} 
			if (GetComponent<Rigidbody>().velocity.z < -0.1f && velocityX < velocityZ && direction != 4) { 
				direction = 4; // Keep your direction down.
				weaponScript.getDir(direction);
			}  
			if (GetComponent<Rigidbody>().velocity.z > 0.1f && velocityX < velocityZ && direction != 3) {
				direction = 3; // Keep your direction up.
				weaponScript.getDir(direction);
			}
			
			if (direction == 1) { // If we're running to the right...
				// Frames step only above 0.25 along the facing axis; between 0.1 and 0.25 the
				// facing can turn while the texture stays as it was.
				if(GetComponent<Rigidbody>().velocity.x > 0.25f) {
					// These tests have no upper bounds, so later ones overwrite earlier ones and
					// the highest threshold passed wins: counter 2.5 ends on right2 and 3.5 on
					// idleRight. That gives right1, idleRight, right2, idleRight before the reset
					// past 4, and the other facings follow the same pattern.
					if(counter > 0 && GetComponent<Renderer>().material.mainTexture != right1) { // Right.
					GetComponent<Renderer>().material.mainTexture = right1;
					}
					
					if(counter > 1 && GetComponent<Renderer>().material.mainTexture != idleRight) { // IdleRight.
						GetComponent<Renderer>().material.mainTexture = idleRight;
					}
					
					if(counter > 2  && GetComponent<Renderer>().material.mainTexture != right2) { // Right2.
						GetComponent<Renderer>().material.mainTexture = right2;
					}
					
					if(counter > 3 && GetComponent<Renderer>().material.mainTexture != idleRight) { // IdleRight.
						GetComponent<Renderer>().material.mainTexture = idleRight;
					}
					
					if(counter > 4) {
						counter = 0;
					}
				}
			}

			if (direction == 2) { // If we're running to the left...
				if(GetComponent<Rigidbody>().velocity.x < -0.25f) {
					if(counter > 0 && GetComponent<Renderer>().material.mainTexture != left1) { // Left.
						GetComponent<Renderer>().material.mainTexture = left1;
					}
					
					if(counter > 1 && GetComponent<Renderer>().material.mainTexture != idleLeft) { // IdleLeft.
						GetComponent<Renderer>().material.mainTexture = idleLeft;
					}
					
					if(counter > 2 && GetComponent<Renderer>().material.mainTexture != left2) { // Left2.
						GetComponent<Renderer>().material.mainTexture = left2;
					}
					
					if(counter > 3 && GetComponent<Renderer>().material.mainTexture != idleLeft) { // IdleLeft.
						GetComponent<Renderer>().material.mainTexture = idleLeft;
					}
					
					if(counter > 4) {
						counter = 0;
					}
				}
			}	
				
			if (direction == 3) { // If we're running up...
				if(GetComponent<Rigidbody>().velocity.z > 0.25f) {
					if(counter > 0  && GetComponent<Renderer>().material.mainTexture != up1) { // Up1.
						GetComponent<Renderer>().material.mainTexture = up1;
					}
					
					if(counter > 1 && GetComponent<Renderer>().material.mainTexture != idleUp) { // IdleUp.
						GetComponent<Renderer>().material.mainTexture = idleUp;
					}
					
					if(counter > 2 && GetComponent<Renderer>().material.mainTexture != up2) { // Up2.
						GetComponent<Renderer>().material.mainTexture = up2;
					}
					
					if(counter > 3 && GetComponent<Renderer>().material.mainTexture != idleUp) { // IdleUp.
						GetComponent<Renderer>().material.mainTexture = idleUp;
					}
					
					if(counter > 4) {
						counter = 0;
					}
				}
			}
			
			if (direction == 4) { // If we're running down...
				if(GetComponent<Rigidbody>().velocity.z < -0.25f) {
					if(counter > 0 && GetComponent<Renderer>().material.mainTexture != down1) { // Down1.
						GetComponent<Renderer>().material.mainTexture = down1;
					}
					
					if(counter > 1 && GetComponent<Renderer>().material.mainTexture != idleDown) { // IdleDown.
						GetComponent<Renderer>().material.mainTexture = idleDown;
					}	
					
					if(counter > 2 && GetComponent<Renderer>().material.mainTexture != down2) {// Down2.
						GetComponent<Renderer>().material.mainTexture = down2;
					}
					
					if(counter > 3 && GetComponent<Renderer>().material.mainTexture != idleDown) { // IdleDown.
						GetComponent<Renderer>().material.mainTexture = idleDown;
					}	
					
					if(counter > 4) {
						counter = 0;
					}
				}
			}
				
			// This needs an exact zero on both axes; a slow drift below 0.25 leaves whatever walk
			// frame was last shown.
			if(GetComponent<Rigidbody>().velocity.x == 0 && GetComponent<Rigidbody>().velocity.z == 0) { // If we're standing still...
				if (direction == 1) { GetComponent<Renderer>().material.mainTexture = idleRight; } // Set to right idle.
				if (direction == 2) { GetComponent<Renderer>().material.mainTexture = idleLeft; } // Set to left idle.
				if (direction == 3) { GetComponent<Renderer>().material.mainTexture = idleUp; } // Set to up idle.
				if (direction == 4) { GetComponent<Renderer>().material.mainTexture = idleDown; } // Set to down idle.
			} 
		}
	}
	
	/// <summary>
	/// When run as a coroutine, it sets the attack sprite for the current facing and keeps
	/// attacking true for 0.25 seconds. During that time Update skips all facing and frame changes,
	/// so the attack sprite stays visible.
	/// </summary>
	IEnumerator strike() { // If we're attacking...
		attacking = true;
		if (direction == 1) { GetComponent<Renderer>().material.mainTexture = attackRight; } // Right attack.
		if (direction == 2) { GetComponent<Renderer>().material.mainTexture = attackLeft; } // Left attack.
		if (direction == 3) { GetComponent<Renderer>().material.mainTexture = attackUp; } // Up attack.
		if (direction == 4) { GetComponent<Renderer>().material.mainTexture = attackDown; } // Down attack.
		
		yield return new WaitForSeconds(0.25f);
		attacking = false;
	}
}
