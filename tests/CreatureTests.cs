/*
 * These tests open level 1 and drive the creature and the townspeople through Game's helpers. Do
 * feeds input and waiting commands, Engine.Step advances single frames, and the assertions read
 * positions, component states and the output lines. Several checks read the sound lines that
 * AudioSource writes, so they depend on timing measured in steps and seconds. The player is often
 * moved to (1000, 50, 1000) so that no person is close to it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CreatureTests : Game {
	/// <summary>How far the creature goes in a second, along its way.</summary>
	static float Moved () {
		float way = 0;
		for (int i = 0; i < 30; i++) {
			var from = Player.position;
			Engine.Step ();
			way += (Player.position - from).magnitude;
		}
		return way;
	}

	[Fact]
	public void TheAxesMoveTheCreatureAlongTheCameraAndSprintSpeedsItUp () {
		Open (1);
		Do ("axis Vertical 1");
		var view = Camera.main.transform.forward;
		var from = Player.position;
		// The third argument of Assert.Equal counts decimal places, not a tolerance. Both values
		// are rounded to one decimal, so this passes only for a result of 5.95 up to just under
		// 6.05.
		Assert.Equal (6, Moved (), 1);
		var way = Player.position - from;
		// This projects the horizontal displacement onto the camera's forward x and z. A result
		// between 5.8 and 6, out of a path of about 6, means nearly all of the walk followed the
		// view.
		Assert.InRange (way.x * view.x + way.z * view.z, 5.8f, 6);
		float yaw = Player.eulerAngles.y;
		Do ("axis Horizontal 1");
		// The horizontal axis turns the creature by 1 to 40 degrees here, and the next line shows
		// that the speed stays at 6.
		Assert.InRange (Player.eulerAngles.y - yaw, 1, 40);
		Assert.Equal (6, Moved (), 1);
		Do ("enter Sprint");
		// Sprint raises the speed by half, from 6 to 9, and releasing it brings back 6.
		Assert.Equal (9, Moved (), 1);
		Do ("exit Sprint");
		Assert.Equal (6, Moved (), 1);
	}

	[Fact]
	public void TheMouseTurnsTheCameraWithinItsLimitsAndItFollows () {
		Open (1);
		var camera = Camera.main.GetComponent<TPCamera> ();
		// The camera has no parent, so it follows through its own script rather than through the
		// hierarchy.
		Assert.Null (camera.transform.parent);
		float yaw = camera.mouseX;
		Assert.Equal (Player.eulerAngles.y, yaw, 1);
		Do ("axis Mouse X 1", "wait 4");
		// Four seconds of full Mouse X add 242 degrees. The expected value takes away 360, so the
		// stored angle wraps once it passes its bound.
		Assert.Equal (yaw + 242 - 360, camera.mouseX, 1);
		Do ("axis Mouse X 0", "axis Mouse Y 1", "wait 2");
		// A positive Mouse Y drives mouseY down to the minimum limit and holds it there.
		Assert.Equal (camera.Y_MinLimit, camera.mouseY);
		Do ("axis Vertical 1", "wait 1");
		// After a second of walking, the camera is still exactly distance away from the point
		// height above the player. This is checked to two decimals.
		Assert.Equal (camera.distance, (camera.transform.position - Player.position - Vector3.up * camera.height).magnitude, 2);
	}

	[Fact]
	public void AnAttackTurnsItsHitSphereOnAndOffAndIgnoresPressesUntilOver () {
		Open (1);
		Player.position = new Vector3 (1000, 50, 1000);
		var hit = Get<SphereCollider> ("Hit 1");
		// Between the press and the first 0.1 s, the attack plays its sound at once but leaves Hit
		// 1 off.
		Do ("click Attack1");
		Assert.Contains ("sound: Attack 1", lines);
		Assert.False (hit.enabled);
		Do ("wait 0.1");
		Assert.True (hit.enabled);
		// Attack2 is pressed during the first attack, so it gives no sound, and by 0.4 s Hit 1 is
		// off again.
		Do ("click Attack2", "wait 0.3");
		Assert.False (hit.enabled);
		Assert.DoesNotContain ("sound: Attack 2", lines);
		// At 0.6 s after the first press, Attack2 is accepted, and its own sphere is on 0.1 s
		// later.
		Do ("wait 0.2", "click Attack2", "wait 0.1");
		Assert.Contains ("sound: Attack 2", lines);
		Assert.True (Get<SphereCollider> ("Hit 2").enabled);
	}

	[Fact]
	public void FootstepsPlayWhileMovingAtMostOneAFifthOfASecond () {
		Open (1);
		// Standing still for a second gives no footstep.
		Do ("wait 1", "axis Vertical 1");
		Assert.DoesNotContain ("sound: Step", lines);
		var steps = new List<int> ();
		for (int frame = 0; frame < 60; frame++) {
			int count = lines.Count;
			Engine.Step ();
			if (lines.Skip (count).Contains ("sound: Step")) steps.Add (frame);
		}
		Assert.InRange (steps.Count, 8, 11);
		// Over 60 steps there are 8 to 11 footsteps. Each gap between neighbouring footsteps is 6
		// to 9 steps, so two never fall within the same fifth of a second.
		Assert.All (steps.Zip (steps.Skip (1)), s => Assert.InRange (s.Second - s.First, 6, 9));
		Player.position = new Vector3 (0, -50, 0);
		Do ("wait 1");
		int end = lines.Count;
		Do ("wait 2");
		// After the creature is moved to y -50 and a second has passed, the next two seconds hold
		// no footstep.
		Assert.DoesNotContain ("sound: Step", lines.Skip (end));
	}

	[Fact]
	public void PeopleTakeALookWalkAndFleeCrying () {
		Open (1);
		var people = Tagged ("Enemy");
		foreach (var look in people.Select (p => p.GetComponentInChildren<EnemyActivator> ())) {
			int body = System.Array.FindIndex (look.bodies, b => b.activeSelf);
			// Each person shows exactly one body and at most one of a hat or the ponytail.
			Assert.Single (look.bodies, b => b.activeSelf);
			Assert.InRange (look.hats.Count (h => h.activeSelf) + (look.ponnyTail.activeSelf ? 1 : 0), 0, 1);
			Assert.Equal (body == 1 || body == 2, look.ponnyTail.activeSelf || look.hats [3].activeSelf || look.hats [4].activeSelf);
		}
		Player.position = new Vector3 (1000, 50, 1000);
		var spawned = people.Select (p => p.transform.position).ToArray ();
		Do ("wait 12");
		// With the creature far off, between 5 and 20 people have wandered more than 3 units from
		// where they spawned after 12 seconds.
		Assert.InRange (people.Where ((p, i) => (p.transform.position - spawned [i]).magnitude > 3).Count (), 5, 20);
		var near = people [0];
		var bodies = near.GetComponentInChildren<EnemyActivator> ().bodies;
		Player.position = near.transform.position + new Vector3 (3, 0, 0);
		int mark = lines.Count;
		Do ("wait 1.1");
		// Within 1.1 s of the creature coming 3 units away, the person's speed is in the 4 to 7
		// fleeing range.
		Assert.InRange (near.GetComponent<NavMeshAgent> ().speed, 4, 7);
		Assert.Contains (bodies [1].activeSelf || bodies [2].activeSelf ? "sound: Help Female" : "sound: Help Male", lines.Skip (mark));
	}

	[Fact]
	public void AKilledPersonBleedsStopsAndIsPutAwayForReuse () {
		Open (1);
		var person = Kill ();
		// The blood appears 2 units above the person, and the capsule collider is turned off so
		// that the body cannot be hit again.
		Assert.Equal (person.transform.position + new Vector3 (0, 2, 0), Find ("Blood").transform.position);
		Assert.False (person.GetComponent<CapsuleCollider> ().enabled);
		var still = person.transform.position;
		Do ("wait 1");
		Assert.Null (Find ("Blood"));
		// The dead person does not move.
		Assert.Equal (still, person.transform.position);
		Do ("wait 2");
		Assert.False (person.activeSelf);
		Do ("wait 5");
		// After 8 seconds in all, the same object is active again with its collider on, which
		// means it was reused rather than replaced.
		Assert.True (person.GetComponent<CapsuleCollider> ().enabled);
		var agent = person.GetComponent<NavMeshAgent> ();
		// Zeroing the speed shows that the reused person flees again within 0.2 s of the creature
		// coming close.
		agent.speed = 0;
		Player.position = person.transform.position + new Vector3 (3, 0, 0);
		Do ("wait 0.2");
		Assert.InRange (agent.speed, 4, 7);
	}
}
