/*
 * Drives the example level through Program.Run with xunit facts, and each fact starts from a fresh
 * level because the constructor calls Program.Load, which runs again for every fact. Play sends
 * Console output into a buffer and returns everything its commands printed. Screen keeps only the
 * last "screen:" line, which lists the boxes drawn after the final command. Engine, GUI and
 * Console are static and shared, so parallel test runs are switched off. The facts read objects
 * and components straight from Engine.objects to check pickups, battery drain, doors, the enemy
 * trigger, the sliding door and reach.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	public GameTests() {
		Program.Load();
	}

	static string Play(params string[] lines) {
		var output = new StringWriter();
		// Each Play swaps in a fresh writer, so its result holds only what its own commands
		// printed.
		Console.SetOut(output);
		foreach (var line in lines) {
			Program.Run(line);
		}
		return output.ToString();
	}

	static string Screen(params string[] lines) {
		// Trim drops a trailing \r from Windows line ends; every Run prints a screen line, so Last
		// finds one whenever lines is not empty.
		return Play(lines).Split('\n').Last(l => l.StartsWith("screen:")).Trim();
	}

	static GameObject Get(string name) {
		// Destroyed objects leave Engine.objects at the end of a frame, so a null here is how the
		// tests see an object destroyed.
		return Engine.objects.FirstOrDefault(o => o.name == name);
	}

	static PlayerScript Player => Get("Player").GetComponent<PlayerScript>();
	static float Intensity => Get("Flashlight Light").GetComponent<Light>().intensity;

	[Fact]
	public void FlashlightIsTakenShownAndHidden() {
		Assert.Equal("screen: Got a flashlight", Screen("click Flashlight"));
		Assert.Equal(100, Player.battery);
		Assert.True(Get("Hand Flashlight").activeSelf && Get("Flashlight Light").activeSelf && Get("Show").activeSelf);
		Assert.Null(Get("General Light"));
		Assert.Null(Get("Chucky"));
		var flashlight = Get("Flashlight").transform;
		Assert.Equal("Show", flashlight.parent.name);
		Assert.Equal(0.3f, flashlight.localScale.x, 4);
		Play("wait 1");
		Assert.NotEqual(0, flashlight.localEulerAngles.y);
		// At 4.1 s in all after the pickup, the shown flashlight is expected gone and Show hidden.
		Play("wait 3.1");
		Assert.Null(Get("Flashlight"));
		Assert.False(Get("Show").activeSelf);
	}

	[Fact]
	public void BatteryDrainsAndTheLightFollows() {
		// Times since the pickup add up to 2.1, 4.1 and 9.1 s.
		Play("click Flashlight", "wait 2.1");
		Assert.Equal(98, Player.battery);
		Assert.Equal(7.84f, Intensity, 4);
		Assert.Equal("screen: Battery 98%", Screen("wait 2"));
		Assert.Equal("screen: Battery 96%", Screen("wait 5"));
		Assert.Equal(7.68f, Intensity, 4);
		Player.battery = 2;
		Assert.Equal("screen: Battery 0%", Screen("wait 10"));
		Assert.Equal(0, Intensity);
		// "Battery 1" is an object's full name, so Run does not read the 1 as reach; a battery is
		// still expected to be taken with the charge at 0.
		Assert.Equal("screen: Got a battery", Screen("click Battery 1"));
	}

	[Fact]
	public void BatteryNeedsTheFlashlightAndTheReadoutCapsAt100() {
		Assert.Equal("screen: You do not have a flashlight", Screen("click Battery 1"));
		Assert.Equal("Battery", Get("Battery 1").tag);
		Assert.Null(Get("Battery 1").transform.parent);
		Assert.Equal("screen: Got a battery", Screen("click Flashlight", "wait 2.1", "click Battery 1"));
		// The charge may pass 100 while the readout shows at most 100, and at 108 the expected
		// intensity is the same 7.84 seen at 98.
		Assert.Equal(110, Player.battery);
		Assert.Equal("screen: Battery 100%", Screen("wait 9"));
		Assert.Equal(108, Player.battery);
		Assert.Equal(7.84f, Intensity, 4);
	}

	[Fact]
	public void PlainDoorOpensToItsStopAngle() {
		Assert.Contains("sound: Open", Play("click Door"));
		Assert.Equal("DoorOpen", Get("Door").tag);
		Play("wait 1");
		// Load leaves Door at a y angle of 0; after one second it is expected between 165 and 185
		// degrees.
		Assert.InRange(Get("Door").transform.localEulerAngles.y, 165, 185);
	}

	[Fact]
	public void DoorTurnedBetween0And90LogsAnError() {
		// 45 lies inside the 0 to 90 range that the fact's name calls invalid.
		Get("Door").transform.localEulerAngles = new Vector3(0, 45, 0);
		Assert.Contains("error: rotacion invalido", Play("click Door"));
	}

	[Fact]
	public void LockedDoorOpensOnlyWithItsKey() {
		var output = Play("click DoorKeyRed");
		Assert.Contains("sound: Locked", output);
		Assert.Contains("screen: The door is closed", output);
		Assert.Equal("Door", Get("DoorKeyRed").tag);
		Play("click KeyRed");
		Assert.Contains("The door is closed", Play("click DoorKeyBlue"));
		Assert.Contains("sound: Open", Play("click DoorKeyRed", "wait 1"));
		// DoorKeyRed starts at 270 from Load and is expected between 125 and 145 after a second.
		Assert.InRange(Get("DoorKeyRed").transform.localEulerAngles.y, 125, 145);
		Assert.Equal("Door", Get("DoorKeyBlue").tag);
	}

	[Fact]
	public void NewPickupCancelsTheEarlierHide() {
		Assert.Equal("screen: Got a key", Screen("click Paper"));
		Assert.Equal(0.2f, Get("Paper").transform.localScale.x, 4);
		// KeyRed is clicked 3 s after the paper; at 5 s the paper is expected destroyed while Show
		// stays active and holds KeyRed.
		Play("wait 3", "click KeyRed", "wait 2");
		Assert.Null(Get("Paper"));
		Assert.True(Get("Show").activeSelf);
		Assert.Equal("Show", Get("KeyRed").transform.parent.name);
	}

	[Fact]
	public void EachMessageStaysFourSeconds() {
		Play("click Flashlight", "wait 3", "click Battery 1");
		// The battery message, shown at 3 s, is still there at 5 s and gives way to the readout at
		// 7.1 s, 4.1 s after it appeared.
		Assert.Equal("screen: Got a battery", Screen("wait 2"));
		Assert.Equal("screen: Battery 100%", Screen("wait 2.1"));
	}

	[Fact]
	public void ExitSlidesUpAndEndsTheReadout() {
		// Exit is clicked 4.1 s after the flashlight pickup; the readout is expected at 6 s, the
		// screen empty at 9.1 s, and Exit raised to a y between 4.2 and 4.3.
		Play("click Flashlight", "wait 4.1", "click Exit");
		Assert.Equal("DoorOpen", Get("Exit").tag);
		Assert.Equal("screen: Battery 98%", Screen("wait 1.9"));
		Assert.Equal("screen:", Screen("wait 3.1"));
		Assert.InRange(Get("Exit").transform.localPosition.y, 4.2f, 4.3f);
	}

	[Fact]
	public void TouchingTheEnemyEndsTheGame() {
		Play("touch Slenderman Model");
		Assert.True(Get("Game Over Camera").activeSelf);
		Assert.False(Get("Main Camera").activeSelf);
		// After the game ends, a click is expected to show nothing and leave the flashlight in
		// place.
		Assert.Equal("screen:", Screen("click Flashlight"));
		Assert.Equal("Flashlight", Get("Flashlight").tag);
	}

	[Fact]
	public void EnemyAppearsThenLeaves() {
		Assert.False(Get("Enemy Trigger").GetComponent<Renderer>().enabled || Get("Spawn").GetComponent<Renderer>().enabled || Get("Spawn 1").GetComponent<Renderer>().enabled);
		Assert.Contains("sound: Terror Music", Play("enter Enemy Trigger"));
		var enemy = Get("Slenderman Model");
		Assert.True(enemy.activeSelf);
		Assert.Equal(Get("Spawn").transform.position, enemy.transform.position);
		Assert.False(Get("Player").GetComponent<AudioSource>().isPlaying);
		// The first enter is expected to lower probability from 100 to 45.
		Assert.Equal(45, Get("Enemy Trigger").GetComponent<StartEnemig>().probability);
		Play("wait 5");
		Assert.False(Get("Terror Music").GetComponent<AudioSource>().isPlaying);
		Assert.True(enemy.GetComponent<AudioSource>().isPlaying);
		Play("wait 25");
		Assert.False(enemy.activeSelf);
		// After 30 s in all, the enemy is expected hidden again at its Load spot, x = -3.
		Assert.Equal(new Vector3(-3, 0, 0), enemy.transform.position);
		Assert.False(enemy.GetComponent<AudioSource>().isPlaying);
		Assert.True(Get("Player").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void EnemyDoesNotComeTwiceAndAMissUnder8RestoresTheChance() {
		var trigger = Get("Enemy Trigger").GetComponent<StartEnemig>();
		Play("enter Enemy Trigger");
		trigger.probability = 100;
		// With probability put back to 100, a second enter is still expected to bring no terror
		// music.
		Assert.DoesNotContain("Terror Music", Play("enter Enemy Trigger"));
		Assert.Equal(100, trigger.probability);
		Play("wait 31");
		// After 31 s, -1 is set, and one more enter is expected to restore 100 without showing the
		// enemy.
		trigger.probability = -1;
		Play("enter Enemy Trigger");
		Assert.Equal(100, trigger.probability);
		Assert.False(Get("Slenderman Model").activeSelf);
	}

	[Fact]
	public void TriggerSlidesTheDoor() {
		Assert.Contains("animation: SF_Door open", Play("enter Door Trigger"));
		Assert.Contains("animation: SF_Door close", Play("leave Door Trigger"));
		Assert.Equal("close", Get("SF_Door").GetComponent<Animation>().played);
	}

	[Fact]
	public void OnlyObjectsWithinReachReact() {
		// No object is named "Flashlight 2", so Run reads the 2 as reach and stands the player 2
		// units away; nothing is expected to react there, while 0.9 gets the flashlight.
		Assert.Equal("screen:", Screen("click Flashlight 2"));
		Assert.Equal("Flashlight", Get("Flashlight").tag);
		Assert.Equal("screen: Got a flashlight", Screen("click Flashlight 0.9"));
	}
}
