/*
 * Drives the game through start.build, which rebuilds the scene with Random seeded at 1 so each
 * run draws the same numbers, and start.step, which runs one frame for one touch string. The tests
 * then read velocities, texture names and Engine.scene directly. Touches are pixels on the 800 x
 * 480 screen: the stick centre, at viewport (0.15, 0.25), is pixel (120, 120), and playerweapons
 * fires on x > 600 with y < 320. Every test calls build first, because the scene lives in static
 * fields.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's jobs, through the start's scene and the stand-in's frames.
public class jobs {

	static GameObject player { get { return start.player; } }

	static Vector3 velocity(GameObject g) { return g.GetComponent<Rigidbody>().velocity; }

	/// <summary>
	/// Runs count frames with the same touches and records the shown object's texture name after
	/// each, so the list keeps frame order.
	/// </summary>
	static List<string> frames(int count, string touches, GameObject shown) {
		return Enumerable.Range(0, count).Select(i => { start.step(touches); return start.texture(shown); }).ToList();
	}

	/// <summary>
	/// Only clones match, since build takes the arrow prefab out of the scene.
	/// </summary>
	static List<GameObject> arrows() { return Engine.scene.Where(g => g.name == "arrow(Clone)").ToList(); }

	[Fact]
	public void walkFollowsTheStickAtMostAtSpeed() {
		start.build(1);
		// 200,120 drags 80 px right of the stick centre; 10 frames are 1/3 s.
		frames(10, "200,120", player);
		Assert.Equal(4.97f, velocity(player).x, 2);
		Assert.Equal(0, velocity(player).z, 3);
		Assert.InRange(player.transform.position.x, 1.4f, 1.6f);
		// 120,240 is 120 px straight above the centre, and the test expects it to move the player
		// along +z.
		frames(10, "120,240", player);
		Assert.Equal(6, velocity(player).z, 3);
		Vector3 at = player.transform.position;
		Assert.Equal(0.5f - at.z / 10000, at.y, 6);
		start.step("");
		Assert.Equal(0, velocity(player).magnitude);
		player.GetComponent<playercontrols>().outerJoy.transform.position = new Vector3(0.15f, 0.25f, 0.1f); // The ring at the knob's depth.
		// 20 px right of the centre.
		start.step("140,120");
		Assert.Equal(0, velocity(player).magnitude);
	}

	[Fact]
	public void walkFramesFollowTheDominantAxisAndSpeed() {
		start.build(1);
		List<string> shown = frames(20, "120,240", player);
		Assert.Equal(new[] { "idleUp", "up1", "up2" }, shown.Distinct().OrderBy(t => t));
		start.step("");
		Assert.Equal("idleUp", start.texture(player));
		// The tap is in the fire area; facing up gives direction 3, so the arrow gets (0, 0, 1)
		// times arrowSpeed 12.
		start.step("700,100");
		Assert.Equal(new Vector3(0, 0, 12), velocity(arrows()[0]));
		start.build(1);
		// 80 px left and 30 px up of the centre.
		frames(10, "40,150", player);
		Assert.Equal("idleLeft", frames(1, "", player)[0]);
		start.build(1);
		int fast = frames(20, "120,240", player).TakeWhile(t => t == "up1").Count();
		start.build(1);
		// 120,160 is only 40 px up, against 120 px before, and the test expects the first walk
		// frame to last longer.
		Assert.True(frames(20, "120,160", player).TakeWhile(t => t == "up1").Count() > fast);
	}

	[Fact]
	public void strikeFreezesShowsTheAttackAndShootsArrowsThatNpcsStop() {
		start.build(1);
		start.step("700,100");
		Assert.Equal("attackRight", start.texture(player));
		Assert.Equal(new Vector3(12, 0, 0), velocity(arrows()[0]));
		// While any touch is held, the touching latch in playerweapons stays set, so seven held
		// frames fire no second arrow.
		Assert.All(frames(7, "200,120 700,100", player), t => Assert.Equal("attackRight", t));
		Assert.Equal(0, velocity(player).magnitude);
		Assert.Single(arrows());
		frames(2, "200,120", player);
		Assert.True(velocity(player).x > 0);
		frames(3, "40,120", player);
		// A frame with no touch clears the latch, so the next tap fires again, now facing left
		// (direction 2, x velocity -12).
		start.step("");
		start.step("700,100");
		GameObject shot = arrows().Last();
		Assert.Equal(-12, velocity(shot).x);
		// 30 frames are 1 s of game time.
		frames(30, "", player);
		Assert.DoesNotContain(shot, Engine.scene);
		Assert.Single(arrows());
	}

	[Fact]
	public void inventoryTapTogglesOnceAndFreezes() {
		start.build(1);
		start.step("50,450");
		Assert.True(start.inventory.activeInHierarchy);
		frames(5, "50,450 200,120", player);
		Assert.True(start.inventory.activeInHierarchy);
		Assert.Equal(0, velocity(player).magnitude);
		// The tap is released first, because the test expects a held press to toggle only once.
		start.step("");
		start.step("50,450");
		Assert.False(start.inventory.activeInHierarchy);
	}

	[Fact]
	public void inventoryTapDoesNothingInsideAnNpcTrigger() {
		start.build(1);
		// The player is 2 units from npc2, within reach of its 3-radius trigger plus the player's
		// 0.5. The empty step lets physics send the trigger messages before the tap.
		player.transform.position = new Vector3(-4, 0.5f, 0);
		start.step("");
		start.step("50,450");
		Assert.False(start.inventory.activeInHierarchy);
		player.transform.position = new Vector3(0, 0.5f, 0);
		start.step("");
		start.step("50,450");
		Assert.True(start.inventory.activeInHierarchy);
	}

	[Fact]
	public void townsfolkWanderOrTurnInPlace() {
		start.build(1);
		GameObject npc = GameObject.Find("npc"), npc2 = GameObject.Find("npc2");
		// Still, or 3 units per second along one axis.
		Vector3[] paces = { new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(-3, 0, 0), new Vector3(0, 0, 3), new Vector3(0, 0, -3) };
		List<Vector3> walked = new List<Vector3>();
		List<string> turned = new List<string>();
		for (int i = 0; i < 300; i++) {
			start.step("");
			walked.Add(velocity(npc));
			turned.Add(start.texture(npc2));
		}
		Assert.All(walked, v => Assert.Contains(v, paces));
		Assert.True(walked.Distinct().Count() > 2);
		Assert.Contains(walked, v => v == new Vector3(0, 0, 0));
		Assert.Equal(new Vector3(-6, 0.5f, 0), npc2.transform.position);
		Assert.True(turned.Distinct().Count() > 1);
		Assert.All(turned, t => Assert.StartsWith("idle", t));
	}

	[Fact]
	public void bumpedNpcStandsStillForTwoSeconds() {
		start.build(1);
		GameObject npc = GameObject.Find("npc");
		// The bodies are 0.8 apart, which is less than 0.5 + 0.5, so they collide. The player is
		// then moved away, and 58 frames are about 1.93 s, just under two seconds.
		npc.transform.position = new Vector3(0.8f, 0.5f, 0);
		start.step("");
		player.transform.position = new Vector3(0, 0.5f, -5);
		for (int i = 0; i < 58; i++) {
			start.step("");
			Assert.Equal(new Vector3(0, 0, 0), velocity(npc));
		}
	}

	[Fact]
	public void keptObjectsHideInTheMenuAndShowInTheNextLevel() {
		start.build(1);
		frames(3, "200,120", player);
		start.step("");
		Vector3 at = player.transform.position;
		start.step("load menu");
		Assert.Contains(player, Engine.scene);
		Assert.False(player.activeInHierarchy);
		// Find returns null for removed and inactive objects alike.
		Assert.Null(GameObject.Find("GUI"));
		Assert.Null(GameObject.Find("npc"));
		start.step("load town");
		Assert.True(player.activeInHierarchy);
		Assert.NotNull(GameObject.Find("GUI/talkbg"));
		Assert.NotNull(GameObject.Find("npc"));
		Assert.Equal(at, player.transform.position);
	}

	// Drags the stick toward the npc until the player stands inside its talk trigger.
	static void walkTo(GameObject npc) {
		// Stops within 3 units, the trigger's radius, or after 300 frames.
		for (int i = 0; i < 300 && Vector3.Distance(npc.transform.position, player.transform.position) > 3; i++) {
			Vector3 d = npc.transform.position - player.transform.position;
			d.Normalize();
			// The drag is 80 px across and 48 px vertically, which is a tenth of 800 and a tenth
			// of 480, so both axes get the same viewport share.
			start.step(string.Format(CultureInfo.InvariantCulture, "{0},{1}", 120 + d.x * 80, 120 + d.z * 48));
		}
		start.step("");
	}

	[Fact]
	public void talkShowsTheLinesStopsBothAndFacesThePlayer() {
		start.build(1);
		GameObject npc = GameObject.Find("npc");
		walkTo(npc);
		// 500,100 is left of the fire area, so it fires no arrow.
		Assert.Contains("talk on \"Hello there!\" \"Nice day.\" \"\" \"\"", start.step("500,100"));
		frames(3, "200,120", player);
		Assert.Equal(0, velocity(npc).magnitude);
		Assert.Equal(0, velocity(player).magnitude);
		Assert.Equal("idleDown", start.texture(npc));
		start.step("");
		Assert.Contains("talk off \"\" \"\" \"\" \"\"", start.step("500,100"));
		player.transform.position = new Vector3(0, 0.5f, -5);
		start.step("");
		start.step("50,450");
		// This is inside npc2's trigger with the inventory open, and the talk box is expected to
		// stay off.
		player.transform.position = GameObject.Find("npc2").transform.position + new Vector3(2, 0, 0);
		start.step("");
		Assert.Contains("inventory on talk off", start.step("500,100"));
	}

	[Fact]
	public void npcFacesTheLargerOffsetOfThePlayer() {
		start.build(1);
		GameObject npc2 = GameObject.Find("npc2");
		// In each case one axis of the offset is three times the other. Each pass opens the talk
		// and then closes it with a second tap.
		foreach (var (x, z, facing) in new[] { (-3f, 1f, "idleLeft"), (3f, -1f, "idleRight"), (1f, 3f, "idleUp"), (-1f, -3f, "idleDown") }) {
			player.transform.position = npc2.transform.position + new Vector3(x, 0, z);
			start.step("");
			start.step("500,100");
			Assert.Equal(facing, start.texture(npc2));
			start.step("");
			start.step("500,100");
		}
	}
}
