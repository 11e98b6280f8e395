/*
 * Runs AIHandler by sending it Start, FixedUpdate and trigger messages on a vehicle built by
 * Vehicle, and checks its control outputs, waypoint progress, obstacle flags, stuck recovery and
 * debug view. Vehicle first resets the static clock, player and mission state, so each test starts
 * at time 0 with no player. Most tests assign Motorcycle_Controller.playerCar before stepping,
 * because the first test shows the vehicle gives no throttle without one. The vehicle sits at the
 * origin facing +Z, so a waypoint's x sign tells which side it lies on.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AITests
{
	/// <summary>An AI vehicle at the origin facing +Z, its waypoints in group 0 of a new spawner.</summary>
	static AIHandler Vehicle(bool aggressive, bool car, params Vector3[] waypoints)
	{
		Time.time = 0;
		Time.fixedDeltaTime = 0.02f;
		Motorcycle_Controller.playerCar = null;
		MissionStarter.self = null;
		SimpleTrafficSpawner spawner = Scene.Add<SimpleTrafficSpawner>("spawner");
		Transform group = new GameObject("group").transform;
		group.parent = spawner.transform;
		foreach (Vector3 p in waypoints) Scene.Add<Transform>("waypoint", p).transform.parent = group;

		GameObject go = new GameObject("ai");
		// The object stays inactive while its parts are added and wired, so Awake on activation
		// already sees NavAgent and the controller; Start is then sent by hand.
		go.SetActive(false);
		go.AddComponent<Rigidbody>();
		AIHandler ai = go.AddComponent<AIHandler>();
		ai.NavAgent = go.AddComponent<NavMeshAgent>();
		// Only one of CarControlScript and bikeScript is set, and that choice decides whether a
		// test reads car inputs or the bike's AI_ fields.
		if (car) ai.CarControlScript = go.AddComponent<CarControl>();
		else ai.bikeScript = go.AddComponent<BikeControl>();
		ai.aggressiveDriving = aggressive;
		go.SetActive(true);
		go.SendMessage("Start");
		return ai;
	}

	static Collider Obstacle(string tag, Vector3 position, float yaw = 0)
	{
		Collider c = Scene.Add<Collider>("obstacle", position);
		c.tag = tag;
		c.transform.eulerAngles = new Vector3(0, yaw, 0);
		return c;
	}

	[Fact]
	public void Drives_toward_its_waypoint_once_there_is_a_player()
	{
		// (10, 0, 10) lies 45 degrees right of the +Z heading, the bearing behind the expected
		// steer of 0.125.
		AIHandler ai = Vehicle(false, true, new Vector3(10, 0, 10));
		// With no player yet, two steps must leave the throttle at zero.
		Scene.Steps(ai.gameObject, 2);
		Assert.Equal(0, ai.CarControlScript.motorInput);

		Motorcycle_Controller.playerCar = new GameObject("player");
		Scene.Steps(ai.gameObject, 2);
		Assert.Equal(0.125f, ai.CarControlScript.steerInput, 3);
		Assert.Equal(1, ai.CarControlScript.motorInput);
		Assert.Equal(1, ai.CarControlScript.gearInput);
		Assert.Equal(0, ai.CarControlScript.brakeInput);
	}

	[Fact]
	public void Drives_a_bike_through_its_AI_inputs()
	{
		AIHandler ai = Vehicle(false, false, new Vector3(5, 0, 10));
		Motorcycle_Controller.playerCar = new GameObject("player");
		Scene.Steps(ai.gameObject, 2);
		Assert.Equal(1, ai.bikeScript.AI_STEER);
		Assert.Equal(1, ai.bikeScript.AI_ACCEL);
		// (5, 0, 10) lies about 26.6 degrees right, which gives full right steer, and the brake
		// input follows WantedAngle scaled by 0.284 rather than a fixed value.
		Assert.Equal(ai.WantedAngle * 0.284f, ai.bikeScript.AI_BRAKE, 4);
	}

	[Fact]
	public void Aggressive_driving_follows_path_corners_and_advances_near_a_corner()
	{
		AIHandler ai = Vehicle(true, true, new Vector3(10, 0, 10), new Vector3(10, 0, 30));
		Motorcycle_Controller.playerCar = new GameObject("player");
		ai.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(10, 0, 10), ai.StoredPath.corners[1]);

		// A path that bends left: the vehicle steers for the corner, not the waypoint on its right.
		ai.StoredPath.corners = new[] { Vector3.zero, new Vector3(-10, 0, 10), new Vector3(-20, 0, 10) };
		ai.SendMessage("FixedUpdate");
		Assert.Equal(-1, ai.CarControlScript.steerInput);

		// Every 7th step within 32 units of the corner moves on to the next waypoint.
		Scene.Steps(ai.gameObject, 4);
		Assert.Equal(0, ai.currentWaypoint);
		ai.SendMessage("FixedUpdate");
		Assert.Equal(1, ai.currentWaypoint);
		// The step after the advance re-targets the path at waypoint 1, (10, 0, 30).
		ai.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(10, 0, 30), ai.StoredDestination);

		// overrideTarget takes precedence over the waypoint list on the next step.
		ai.overrideTarget = Scene.Add<MissionTarget>("target", new Vector3(-30, 0, 0));
		ai.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(-30, 0, 0), ai.StoredDestination);
	}

	[Fact]
	public void Keeps_vehicle_triggers_once_and_drops_them_on_exit()
	{
		AIHandler ai = Vehicle(false, true, new Vector3(0, 0, 50));
		Collider car = Obstacle("AIVehicle", new Vector3(0, 0, 3));
		// Two enters by the same collider plus an untagged one must leave a single entry.
		ai.SendMessage("OnTriggerEnter", car);
		ai.SendMessage("OnTriggerEnter", car);
		ai.SendMessage("OnTriggerEnter", Obstacle("Untagged", new Vector3(0, 0, 2)));
		Assert.Equal(new List<Collider> { car }, ai.colls);
		ai.SendMessage("OnTriggerExit", car);
		Assert.Empty(ai.colls);
	}

	/// <summary>
	/// Rows give the obstacle's local (x, z), negative x on the left and positive z ahead; the last
	/// row shows an AIVehicle behind raises no flag, while CarTriggers do raise the behind flags.
	/// </summary>
	[Theory]
	[InlineData("AIVehicle", 0, 3, "front")]
	[InlineData("AIVehicle", -2, 1, "front left")]
	[InlineData("CarTriggers", 2, 1, "front right")]
	[InlineData("CarTriggers", 0, -3, "behind")]
	[InlineData("CarTriggers", -2, -3, "behindLeft")]
	[InlineData("CarTriggers", 2, -3, "behindRight")]
	[InlineData("AIVehicle", 0, -3, "")]
	public void Flags_where_an_obstacle_stands(string tag, float x, float z, string flags)
	{
		AIHandler ai = Vehicle(false, true, new Vector3(0, 0, 50));
		ai.transform.position = new Vector3(100, 0, 100);
		ai.transform.eulerAngles = new Vector3(0, 90, 0);
		// Local (x, z) of a vehicle facing +X is world (z, -x) from it.
		ai.OnTriggerEnter(Obstacle(tag, new Vector3(100 + z, 0, 100 - x)));
		// ProcessTriggers is called directly, so no FixedUpdate runs between storing the collider
		// and reading the flags.
		ai.ProcessTriggers();
		// Set flags are joined in a fixed order, so front plus left reads "front left".
		string seen = (ai.obstacleInFront ? " front" : "") + (ai.obastacleLeft ? " left" : "") + (ai.obstacleRight ? " right" : "")
			+ (ai.obstacleBehind ? " behind" : "") + (ai.obstacleBehindLeft ? " behindLeft" : "") + (ai.obstacleBehindRight ? " behindRight" : "");
		Assert.Equal(flags, seen.Trim());
	}

	/// <summary>
	/// Each row puts the obstacle 30 ahead at side offset x; straight ahead or on the left gives
	/// steer +0.44, and on the right gives -0.44.
	/// </summary>
	[Theory]
	[InlineData(0, 0.44f)]
	[InlineData(-2, 0.44f)]
	[InlineData(2, -0.44f)]
	public void Brakes_and_turns_away_from_a_head_on_obstacle_after_the_first_two_seconds(float x, float steer)
	{
		AIHandler ai = Vehicle(false, true, new Vector3(0, 0, 100));
		Motorcycle_Controller.playerCar = new GameObject("player");
		// Yaw 180 turns the obstacle to face the vehicle, the head-on case.
		ai.OnTriggerEnter(Obstacle("AIVehicle", new Vector3(x, 0, 30), 180));
		// With fixedDeltaTime 0.02, 100 steps make the two seconds in the name, so at i == 50 (51
		// steps, 1.02 s) there is no braking yet; the 110 steps move the vehicle 11 units, leaving
		// the obstacle 19 ahead.
		for (int i = 0; i < 110; i++) {
			ai.transform.position += new Vector3(0, 0, 0.1f);
			ai.SendMessage("FixedUpdate");
			if (i == 50) Assert.Equal(0, ai.CarControlScript.brakeInput);
		}
		Assert.True(ai.obstacleInFront && ai.thinksHeadOn);
		Assert.Equal(steer, ai.CarControlScript.steerInput, 4);
		Assert.True(ai.CarControlScript.brakeInput > 0);
	}

	[Fact]
	public void Recovers_a_stuck_vehicle_and_resets_it_when_stuck_again_soon()
	{
		AIHandler ai = Vehicle(true, true, new Vector3(0, 0, -50));
		Scene.Add<MissionStarter>("missions");
		Motorcycle_Controller.playerCar = new GameObject("player");
		ai.transform.position = new Vector3(5, 0, 0);
		// A high waypoint index lets the later reset to 0 be seen.
		ai.currentWaypoint = 3;

		// The vehicle does not move from time 10 to 13, and those three seconds are enough to
		// count it as stuck.
		Time.time = 10;
		ai.SendMessage("FixedUpdate");
		Time.time = 13;
		ai.SendMessage("FixedUpdate");
		// Stuck facing away from its corner: turned round where it stands.
		Assert.Equal(-1, ai.transform.forward.z, 3);
		Assert.Equal(new Vector3(5, 0, 0), ai.transform.position);

		// Stuck again three seconds after the turn, it is reset fully: moved to the origin and
		// sent back to waypoint 0.
		Time.time = 16;
		ai.SendMessage("FixedUpdate");
		Assert.Equal(Vector3.zero, ai.transform.position);
		Assert.Equal(0, ai.currentWaypoint);
	}

	[Fact]
	public void Points_a_stuck_vehicle_at_its_corner_but_not_while_a_mission_is_evaluated()
	{
		AIHandler ai = Vehicle(true, true, new Vector3(20, 0, 50));
		MissionStarter missions = Scene.Add<MissionStarter>("missions");
		// While doingEval is set, the stuck turn is held back, so two steps leave the heading at
		// 0.
		missions.doingEval = true;
		Motorcycle_Controller.playerCar = new GameObject("player");
		Time.time = 10;
		Scene.Steps(ai.gameObject, 2);
		Assert.Equal(0, ai.transform.eulerAngles.y, 3);

		missions.doingEval = false;
		ai.SendMessage("FixedUpdate");
		// atan2(20, 50) is about 21.8 degrees, the bearing of waypoint (20, 0, 50) from the
		// origin.
		Assert.Equal(Mathf.Atan2(20, 50) * Mathf.Rad2Deg, ai.transform.eulerAngles.y, 3);
	}

	[Theory]
	[InlineData(100, 0, 0)]
	[InlineData(-10, -100, -11.6f)]
	public void Aggressive_driving_swings_round_only_for_a_corner_more_than_114_degrees_off(float x, float z, float turn)
	{
		AIHandler ai = Vehicle(true, true, new Vector3(x, 0, z));
		// Vehicle's Start ran before this Motorcycle_Controller existed, so Start is sent again
		// after adding it.
		ai.gameObject.AddComponent<Motorcycle_Controller>();
		ai.SendMessage("Start");
		Motorcycle_Controller.playerCar = new GameObject("player");
		Scene.Steps(ai.gameObject, 2);
		Assert.Equal((360 + turn) % 360, ai.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void Debug_view_logs_path_updates_and_moves_the_beacons()
	{
		AIHandler ai = Vehicle(true, true, new Vector3(0, 0, 20));
		// Nothing links these beacons to the AI but their names; beacon 4 should end at corners[1]
		// and beacon 5 at corners[2].
		Transform beacon4 = new GameObject("x_BEACON4").transform;
		Transform beacon5 = new GameObject("x_BEACON5").transform;
		Motorcycle_Controller.playerCar = new GameObject("player");
		ai.NavGPS = ai.gameObject.AddComponent<AIGPSHandler>();
		ai.doDebug();
		// Only the first debug step is captured, the one where the path update gives init as its
		// reason.
		List<string> log = Scene.Logged(() => ai.SendMessage("FixedUpdate"));
		ai.StoredPath.corners = new[] { Vector3.zero, new Vector3(3, 0, 10), new Vector3(6, 0, 20) };
		ai.SendMessage("FixedUpdate");
		Assert.Contains("Log: Update: Reason == init", log);
		Assert.Equal(new Vector3(3, 0, 10), beacon4.position);
		Assert.Equal(new Vector3(6, 0, 20), beacon5.position);
		Assert.True(ai.NavGPS.DrawLines);
		Assert.Equal(new Vector3(0, 0, 20), ai.NavGPS.Destination);
	}

	[Fact]
	public void Switching_the_AI_off_bounces_the_vehicle()
	{
		AIHandler ai = Vehicle(false, true, new Vector3(0, 0, 50));
		ai.CarDamageScript = ai.gameObject.AddComponent<CarDamage>();
		ai.enabled = false;
		// With a CarDamage present, disabling the AI sets an upward velocity of 5 on the vehicle's
		// body.
		Assert.Equal(5, ai.rigidbody.velocity.y);
	}
}
