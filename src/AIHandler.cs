/*
 * Drives an AI car or bike each physics step by turning a navigation-mesh path into steering,
 * throttle, brake and handbrake values, which UpdateCarController writes into either the
 * CarControl or the BikeControl inputs. FixedUpdate picks the next one or two path corners,
 * recalculates the path whenever updateReason is anything but dontupdate, and blends the angles to
 * those corners into WantedAngle. Colliders gathered by the trigger callbacks are sorted by
 * ProcessTriggers into front, side and rear flags that add braking and evasive steering. For
 * aggressive drivers a stuck watcher calls RecoverVehicle, which also forces the next path update.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIHandler : MonoBehaviour
{
	
	public bool aggressiveDriving;
	public bool playerTeam;
	/// <summary>
	/// When set, its position replaces the SimpleTrafficSpawner waypoint as the destination; if its
	/// _targetController is null, a close vehicle may also be turned straight toward it.
	/// </summary>
	public MissionTarget overrideTarget;
	
	public int GroupID {get; set;}
	
	public NavMeshAgent NavAgent; //Reference for the NavMeshAgent
	public AIGPSHandler NavGPS; //Optional GPS System for the ai
	public AITypes AIBehaviour; //The current vehicle's AI behaviour
	public CarControl CarControlScript;
	public CarDamage CarDamageScript;
	public BikeControl bikeScript;
	public TextMesh PositionLabelMesh;
	
	public int LastWaypointID {get; set;}
	/* The unique identification number that this AI Vehicle will take */
	public int AIID { get; set; }
	[HideInInspector]
	public NavMeshPath StoredPath;
	public int TotalPointsVisited = 0;
	
	bool IsReversing = false;
	public float reverseAngle = 0;
	/// <summary>
	/// Destination last sent to CalculatePath, and the aim point whenever no usable path corner
	/// exists.
	/// </summary>
	public Vector3 StoredDestination = Vector3.zero;
	public Vector3 AfterDestination = Vector3.zero;
	
	float lastStuckCheckTime = 0f;
	float lastRestoredTime;
	float AccelerationMultiplier = 1f;
	
	/* Has this vehicle been destroyed? */
	public bool IsVehicleDestroyed {get; set;}
	bool FireActive = false;
	bool SmokeActive = false;
	private Vector3 InitialPosition;
	private Vector3 InitialRotation;
	private Vector3 _startPos;
	private bool gotStartPos;
	
	public reasonType updateReason;
	Vector3 lastStuckCheckPosition = Vector3.zero;
	Vector3 nextPlusOne;
	
	Transform _transform;
	
	public bool onMesh;
	public bool lastOnMehsh;
	public bool lastOnMesh;
	public bool gotValidCorners;
	
	/// <summary>
	/// Counts down while above -1; any value above -1 makes the vehicle reverse with reverseAngle
	/// as its steering.
	/// </summary>
	public float _reverseTime = -1;
	/// <summary>
	/// Seconds since reversing ended, held at -1 while reversing; braking stays suppressed until
	/// this passes 1.
	/// </summary>
	public float _timeSinceReverse = -1;
	
	public float artificialTurnForce = 200;
	Motorcycle_Controller _myController;
	Vector3 lastPosition = Vector3.zero;
	
	/// <summary>
	/// Overlapping vehicles and car triggers, kept by the trigger callbacks and read by
	/// ProcessTriggers each step.
	/// </summary>
	public List<Collider> colls = new List<Collider>();
	
	public bool thinksHeadOn;
	
	/// <summary>
	/// The starting pose stored here is what RecoverVehicle restores.
	/// </summary>
	void Start()
	{
		_transform = transform;
		//Init
		TotalPointsVisited = 0;
		IsReversing = false;
		StoredDestination = Vector3.zero;
		IsVehicleDestroyed = false;
		lastStuckCheckTime = 0f;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		InitialPosition = transform.position;
		InitialRotation = transform.localEulerAngles;
		if(aggressiveDriving){ _myController = GetComponent<Motorcycle_Controller>(); }
		StoredPath = new NavMeshPath();
	}
	
	private void OnDisable()
	{
		if(CarDamageScript != null){
			CarDamageScript.DoBounce();
		}
	}
	
	/// <summary>
	/// With ResetPosition it returns to the start point and initial waypoint; doPoint aims it along
	/// forwardOverride, otherwise it faces the initial rotation turned 180 degrees. Clearing colls
	/// drops stale obstacles, recover makes the next FixedUpdate recalculate the path, and
	/// lastRestoredTime lets the stuck watcher escalate to a full reset if it stalls again within 6
	/// seconds.
	/// </summary>
	public void RecoverVehicle(bool ResetPosition = false, bool doPoint=false, Vector3 forwardOverride = default(Vector3))
	{
		if (ResetPosition)
		{
			transform.position = InitialPosition;
			currentWaypoint = initialWaypoint;
		}
		if(doPoint){
			transform.forward = forwardOverride;
		} else {
			transform.localEulerAngles = InitialRotation + new Vector3(0, 180, 0);
		}
		colls = new List<Collider>();
		updateReason = reasonType.recover;
		lastRestoredTime = Time.time;
	}
	
	public int initialWaypoint;
	public int currentWaypoint;
	
	public int currentGroup;
	bool freeEverything;
	
	public float WantedAngle;
	public float WantedSpeed;
	public float WantedHandbrake;
	public float WantedBrake;
	public float dotAngleBetweenWaypoints;
	public float dotAngleToPoint1;
	
	NavMeshHit nullHit;
	
	int fixedFrameCount;
	
	void FixedUpdate()
	{
		fixedFrameCount++;
		// Nothing runs until a player vehicle exists.
		if (Motorcycle_Controller.playerCar == null){
			return;
		}
		// Constraints are released, and the start position recorded, on the first active step
		// only.
		if(!freeEverything){
			freeEverything = true;
			rigidbody.constraints = RigidbodyConstraints.None;
		}
		if(!gotStartPos){
			gotStartPos = true;
			_startPos = transform.position;
			NavAgent.autoRepath = true;
		}
		
		// Aggressive drivers rebuild inputs from zero each step; others keep half of last step's
		// values, so an input no longer set fades out, e.g. 1, then 0.5, then 0.25.
		if(aggressiveDriving){
			WantedAngle = 0;
			WantedSpeed = 0;
			WantedHandbrake = 0;
			WantedBrake = 0;
		} else {
			WantedAngle *= 0.5f;
			WantedSpeed *= 0.5f;
			WantedHandbrake *= 0.5f;
			WantedBrake *= 0.5f;
		}
		
		// While the override timer runs, all inputs are zeroed and sent straight to the
		// controller, skipping steering and obstacle logic.
		if(reverseOverrideTimer > 0){
			reverseOverrideTimer -= Time.fixedDeltaTime;
			WantedAngle = 0;
			WantedBrake = 0;
			WantedHandbrake = 0;
			WantedSpeed = 0;
			UpdateCarController();
			return;
		}
		
		bool _isOnRoad = false;
		float _trueSpeed = 0;
		IsReversing = false;
		if(CarControlScript != null){
			_isOnRoad = CarControlScript.isOnRoad();
		} else {
			_isOnRoad = bikeScript.isOnRoad();
		}
		
		
		Vector3 activeCorner = StoredDestination;
		Vector3 activePlusOne = AfterDestination;
		
		
		bool _isCornerOne = false;
		bool _isCornerTwo = false;
		
		bool _pathReady = !(NavAgent.pathPending) && NavAgent.pathStatus == NavMeshPathStatus.PathComplete;
		int _areaMask = ~0;
		
		lastOnMesh = onMesh;
		onMesh = true;
		if(aggressiveDriving){
			// Only aggressive drivers check for navmesh within 1 unit, on any area; others always
			// count as on it.
			onMesh = NavMesh.SamplePosition(_transform.position,out nullHit, 1, _areaMask);
		}
		
		// Corner 0 is the path start, so corner 1 is the next target and corner 2 the one after.
		// With both, the car aims at 1 and looks ahead to 2; with only 1, it looks ahead to
		// StoredDestination; otherwise it falls back to the stored destinations.
		if(aggressiveDriving && _pathReady && StoredPath != null && StoredPath.corners.Length > 0 && onMesh){
			for(int w = 0; w < StoredPath.corners.Length; w++){
				if(w == 1){
					_isCornerOne = true;
					if(debugMode){ Debug.Log("StoredA " + StoredPath.corners[w]); }
				}
				if(w == 2){
					_isCornerTwo = true;
					if(debugMode){ Debug.Log("StoredB " + StoredPath.corners[w]); }
				}
			}
			
			if(_isCornerOne && _isCornerTwo){
				activeCorner = StoredPath.corners[1];
				activePlusOne = StoredPath.corners[2];
			} else if(_isCornerOne && !_isCornerTwo){
				activeCorner = StoredPath.corners[1];
				activePlusOne = StoredDestination;
			} else {
				activeCorner = StoredDestination;
				activePlusOne = AfterDestination;
			}
		}
		
		
		// Squared distances: aggressive drivers count as close within 32 units (1024), others
		// within 5 (25); very close is 5 units for both.
		float _distToTarget = (activeCorner - _transform.position).sqrMagnitude;
		
		float _distCheck = aggressiveDriving ? (32.0f * 32.0f) : (5.0f * 5.0f);
		
		bool _closeToDest = _distToTarget < _distCheck;
		bool _veryCloseToDest = _distToTarget < (5.0f * 5.0f);
		bool _turnToFixedTarget = false;
		if(_closeToDest){
			if(overrideTarget != null && overrideTarget._targetController == null){
				_turnToFixedTarget = true;
			}
		}
		
		// Every seventh step spent close requests a path update that also advances
		// currentWaypoint.
		if(_closeToDest && fixedFrameCount % 7 == 0){ updateReason = reasonType.nearCorner; }
		
		// The reason is cleared here, so a request from RecoverVehicle or from the lines below is
		// consumed once, on the next step.
		if(updateReason != reasonType.dontupdate){
			reasonType wasReason = updateReason;
			updateReason = reasonType.dontupdate;
			if(debugMode){ Debug.Log("Update: Reason == " + wasReason); }
			bool wasCorner = wasReason == reasonType.nearCorner;
			StoredDestination = overrideTarget != null ? overrideTarget.transform.position : SimpleTrafficSpawner.posForWaypoint(currentGroup, currentWaypoint);
			NavAgent.CalculatePath(StoredDestination, StoredPath);
			if(NavGPS != null){ NavGPS.DrawLines = true; }
			if(NavGPS != null && debugMode){ NavGPS.SetDestination(StoredDestination); }
			if(wasCorner){
				currentWaypoint++;
			}
		}
		
		// A ready path sets completed, which makes the following step recalculate again; crossing
		// on or off the navmesh warps the agent to the body so paths start from the vehicle.
		if(_pathReady && aggressiveDriving){
			updateReason = reasonType.completed;
			if(onMesh != lastOnMesh){
				NavAgent.Warp(_transform.position);
				if(debugMode){ Debug.Log("SWITCH"); }
			}
		}
		
		float wantedAng = relativeAngleToPoint(activeCorner);
		WantedAngle = wantedAng;
		
		// Near a corner the steer blends both corners: beyond 5 units the near corner weighs 0.8,
		// within 5 units the next corner does, so the car turns into the following leg early.
		if(_isCornerOne && _isCornerTwo && _closeToDest){
			float combinedW1 = 0.5f;
			float combinedW2 = 0.5f;
			if(_veryCloseToDest){
				combinedW1 = 0.2f;
				combinedW2 = 0.8f;
			} else {
				combinedW1 = 0.8f;
				combinedW2 = 0.2f;
			}
			float angle2 = relativeAngleToPoint(activePlusOne);
			WantedAngle = (wantedAng * combinedW1) + (angle2 * combinedW2);
			if(doBeacon){
				Debug.Log("Combined TURN " + combinedW1 + " | " + combinedW2);			
			}
		}
		
		if(aggressiveDriving){
			// Scaling by 8 saturates at an eighth of a turn: 45 degrees right gives 0.125 × 8 = 1,
			// full lock.
			WantedAngle = Mathf.Clamp(WantedAngle * 8.0f, -1.0f, 1.0f);
		}
		
		if(aggressiveDriving){
			// One minus a dot product gives 0 when aligned, 1 at right angles and 2 when opposite;
			// the first compares heading with the leg after the active corner, the second with the
			// direction to that corner.
			Vector3 wayA_Dir = (activePlusOne - activeCorner).normalized;
			wayA_Dir.y = 0;
			Vector3 myc_Dir = transform.forward;
			myc_Dir.y = 0;
			
			Vector3 wayB_Dir = (activeCorner - _transform.position).normalized;
			wayB_Dir.y = 0;
			
			dotAngleBetweenWaypoints = 1.0f - Vector3.Dot(wayA_Dir,myc_Dir);
			dotAngleToPoint1 = 1.0f - Vector3.Dot(myc_Dir,wayB_Dir);
		}
		
		if(doBeacon){
			GameObject.Find("x_BEACON4").transform.position = activeCorner;
			GameObject.Find("x_BEACON5").transform.position = activePlusOne;
		}
		
		// Braking returns 2 seconds after reversing ends, since _timeSinceReverse restarts from -1
		// and must exceed 1.
		if(_reverseTime > -1){
			_reverseTime -= Time.fixedDeltaTime;
			if(_reverseTime <= -1){
				_reverseTime = -1;
			}
		}
		if(_reverseTime == -1){
			_timeSinceReverse += Time.fixedDeltaTime;
		} else {
			_timeSinceReverse = -1;
		}
		
		bool canReverse = _reverseTime > -1;
		bool canStopForReverse = _timeSinceReverse > 1;
		
		ProcessTriggers();
		
		float _hardSteer = 0.44f;
		float _easySteer = 0.08f;
		float _avoidBrake = 0.4f;
		
		bool isBehind = obstacleBehind || obstacleBehindLeft || obstacleBehindRight;
		bool _isForward = obastacleLeft || obstacleRight || obstacleInFront;
		
		
		
		// Squared distance moved per step time, not units per second: 0.2 units in a 0.02 second
		// step gives 0.04 / 0.02 = 2. It becomes the avoidance brake and feeds curve braking.
		_trueSpeed = (lastPosition - _transform.position).sqrMagnitude / Time.fixedDeltaTime;
		
		float _speedInv = transform.InverseTransformVector(rigidbody.velocity).z;
		
		// Head-on means the first detected obstacle's yaw differs from ours by more than 45
		// degrees.
		bool _headOn = Mathf.Abs(headOnAngleSet) > 45;
		thinksHeadOn = _headOn;
		
		_avoidBrake = _trueSpeed;
		
		if(aggressiveDriving){
			_hardSteer *= 2;
			_easySteer *= 2;
		}
		
		// Side checks act only when the other side is clear; obstacles on both sides leave the
		// inputs unchanged. Head-on hits steer away from the blocked side.
		if(!canReverse){
			if(obstacleInFront && !obastacleLeft && !obstacleRight){
				WantedBrake = _avoidBrake;
				if(_headOn){
					WantedAngle = _hardSteer;
				}
			} else if(obastacleLeft || obstacleRight){
				if(obastacleLeft && !obstacleRight){
					if(_headOn){
						WantedAngle = _hardSteer;
						WantedBrake = _avoidBrake;
					} else {
						WantedBrake = _avoidBrake;
					}
				} else if(obstacleRight && !obastacleLeft){
					if(_headOn){
						WantedAngle = -_hardSteer;
						WantedBrake = _avoidBrake;
					} else {
						WantedBrake = _avoidBrake;
					}
				}
			} else if(obstacleBehindLeft){
				WantedAngle += _easySteer;
			} else if(obstacleBehindRight){
				WantedAngle += -_easySteer;
			}
		} else {
			// Unless the vehicle is destroyed, this 0.84 is replaced below by the negated agent
			// speed.
			IsReversing = true;
			WantedBrake = 0;
			WantedHandbrake = 0;
			WantedSpeed = 0.84f;
			WantedAngle = reverseAngle;
		}
		
		bool _forceTurn = false;
		
		if(aggressiveDriving){
			float curveAngleBrake = 0;
			
			// Distance and speed are inverted with a floor of 1 and mapped through the curves:
			// with the default curves, 10 units gives 1 - 0.1 = 0.9 and a speed value of 4 gives
			// 0.75, so a right-angle corner brakes 1 × 0.9 × 0.75 = 0.675, clamped to 0.44, and
			// forces a turn.
			float distToTarget = Mathf.Sqrt(_distToTarget);
			if(distToTarget < 1){ distToTarget = 1; }
			distToTarget = 1 / distToTarget;
			
			float velA = _trueSpeed;
			if(velA < 1){velA = 1;}
			float velToTarget = 1 / velA;
			
			distToTarget = xdistanceBrakeMultiplier.Evaluate(distToTarget);
			velToTarget = xspeedBrakeMultiplier.Evaluate(velToTarget);
			
			if(_isCornerOne && _isCornerTwo && _closeToDest){
				curveAngleBrake += dotAngleBetweenWaypoints * distToTarget * velToTarget;
				if(doBeacon){
					Debug.Log("B-SHARP: " + curveAngleBrake + "( " + dotAngleBetweenWaypoints + " " + distToTarget + " " + velToTarget);
				}
			}
			if(_isCornerOne && !_isCornerTwo && _closeToDest){
				curveAngleBrake += dotAngleToPoint1 * distToTarget * velToTarget;
				if(doBeacon){
					Debug.Log("B-POINT " + curveAngleBrake + "( " + dotAngleBetweenWaypoints + " " + distToTarget + " " + velToTarget);
				}
			}
			
			if(curveAngleBrake > 0){
				WantedBrake = Mathf.Clamp(curveAngleBrake,0,0.44f);
				if(curveAngleBrake > 0.1f || _veryCloseToDest){
					_forceTurn = true;
				}
				if(doBeacon){
					Debug.Log("final value : " + WantedBrake + " " + (_veryCloseToDest ? "+HB" : string.Empty) + (_turnToFixedTarget ? "NF" : string.Empty) + "    " + WantedHandbrake);
				}
			}
		} else {
			// Other drivers brake lightly while steering beyond 0.2 of a turn (72 degrees): 0.4 of
			// the speed value, capped at 0.14.
			bool reallyTurning = false;
			if(bikeScript != null && Mathf.Abs(WantedAngle) > 0.2f){
				reallyTurning = true;
			}
			if(!aggressiveDriving && Mathf.Abs(WantedAngle) > 0.2f){
				reallyTurning = true;
			}
			if(reallyTurning){
				WantedBrake = Mathf.Clamp(Mathf.Abs(_trueSpeed * 0.4f),0,0.14f);
			}
		}
		
		if(aggressiveDriving && Mathf.Abs(wantedAng) > 114.0f / 360.0f){
			_forceTurn = true;
		}
		
		// Forced turning rotates the body directly: with a 0.02 second step, a 0.25 offset and
		// force 200, yaw grows 0.02 × 0.25 × 200 × 6 = 6 degrees per step. A fixed target alone
		// does this only within 20 units.
		if(aggressiveDriving && _myController != null){
			if(_turnToFixedTarget || _forceTurn){
				float distCurr = (StoredDestination - _transform.position).sqrMagnitude;
				if(distCurr < (20.0f * 20.0f) || _forceTurn){
					float angleToDest = relativeAngleToPoint(StoredDestination);
					if(doBeacon){
						Debug.Log("TWIZZLING");					
					}
					_transform.localEulerAngles += (Vector3.up * Time.fixedDeltaTime * angleToDest * artificialTurnForce * 6);
				}
			}
		}
		
		if(!canStopForReverse && WantedBrake > 0){
			WantedBrake = 0; 
		}	
		
		if(!IsVehicleDestroyed){
			WantedSpeed = 1.0f * NavAgent.speed;
			if(IsReversing){
				WantedSpeed *= -1;
			}
		}
		
		//stuckWatcher:
		
		if(aggressiveDriving && MissionStarter.self != null && !MissionStarter.self.doingEval && Time.time > lastStuckCheckTime + 2.4f){
			// A squared move under 2 (about 1.4 units) in 2.4 seconds means stuck: a recent
			// recovery escalates to a full reset, a heading more than about 75 degrees off the
			// corner gets turned around, otherwise it is aimed at the corner.
			lastStuckCheckTime = Time.time;
			
			float dist_sqrMagnitude_In = (lastStuckCheckPosition - transform.position).sqrMagnitude;
			
			if(dist_sqrMagnitude_In < 2)
			{
				if(Time.time < lastRestoredTime + 6.0f){
					RecoverVehicle(true);
				}
				else if(dotAngleToPoint1 > 0.74f){
					RecoverVehicle(false, true, transform.forward*-1);
				}
				else
				{
					transform.LookAt(activeCorner);
					RecoverVehicle(false,true, transform.forward);
				}
			}
			
			lastStuckCheckPosition = transform.position;
		}
		
		lastAutoMove = NavAgent.updatePosition;
		// Feeds the next step's speed value.
		lastPosition = _transform.position;
		lastPositionSet = true;
		UpdateCarController();
	}
	
	private bool lastPositionSet;
	private bool lastAutoMove;
	
	/// <summary>
	/// Wraps each component into -180..180, e.g. yaw 350 to 10 gives -340, corrected to 20.
	/// </summary>
	Vector3 EulerAnglesBetween(Quaternion From, Quaternion To) {
    // Get difference in rotation
    Vector3 a = To.eulerAngles - From.eulerAngles;
    a.x += a.x > 180 ? -360 : a.x < -180 ? 360 : 0;
    a.y += a.y > 180 ? -360 : a.y < -180 ? 360 : 0;
    a.z += a.z > 180 ? -360 : a.z < -180 ? 360 : 0;
    return a;
}
	
	/// <summary>
	/// Bikes take a brake equal to the larger of 0.2 × corner sharpness and 0.284 × steer,
	/// replacing FixedUpdate's value; steer is scaled by 20, so 0.05 already gives full lock.
	/// </summary>
	private void UpdateCarController()
	{
		if(CarControlScript != null){
			CarControlScript.gearInput = 1;
			CarControlScript.motorInput = Mathf.Clamp(WantedSpeed, -1, 1);
			CarControlScript.steerInput = Mathf.Clamp(WantedAngle, -1, 1);
			CarControlScript.brakeInput = Mathf.Clamp01(WantedBrake);
			CarControlScript.handbrakeInput = Mathf.Clamp01(WantedHandbrake);
		} else {
			float _dotBetweenWaypoints = dotAngleBetweenWaypoints * 0.2f;
			float _relativeAngle = Mathf.Abs(WantedAngle) * 0.284f;
			if(_dotBetweenWaypoints > _relativeAngle){
				WantedBrake = _dotBetweenWaypoints;
			} else {
				WantedBrake = _relativeAngle;
			}
			// Past 60 degrees the handbrake is set only on even rendered frames, pulsing it.
			if(dotAngleBetweenWaypoints > 0.5 && Time.frameCount % 2 == 0){
				WantedHandbrake = 1;
			}
			bikeScript.AI_STEER = Mathf.Clamp(WantedAngle * 20, -1, 1);
			bikeScript.AI_ACCEL = Mathf.Clamp(WantedSpeed * 0.4f, -1, 1);
			bikeScript.AI_BRAKE = Mathf.Clamp01(WantedBrake);
			bikeScript.AI_HANDBRAKE = Mathf.Clamp01(WantedHandbrake);
		}
	}
	
	public bool doBeacon;
	bool debugMode;
	
	public bool obstacleInFront;
	public bool obastacleLeft;
	public bool obstacleRight;
	public bool obstacleBehind;
	public bool obstacleBehindLeft;
	public bool obstacleBehindRight;
	
	public bool headOnAngle;
	public float headOnAngleSet;
	/// <summary>
	/// Default curves map x in 0..1 to 1 - x.
	/// </summary>
	public AnimationCurve xspeedBrakeMultiplier = AnimationCurve.Linear(0,1,1,0);
	public AnimationCurve xdistanceBrakeMultiplier = AnimationCurve.Linear(0,1,1,0);
	
	/// <summary>
	/// Maps an angle into -180..180: 370 becomes 10, 200 becomes -160.
	/// </summary>
	float fixAngle(float inAngle){
		while (inAngle > 360)
			inAngle -= 360;
		while (inAngle < 0)
			inAngle += 360;
		if (inAngle > 180)
			inAngle -= 360;
		return inAngle;
	}
	
	/// <summary>
	/// Signed heading error in fractions of a full turn, positive to the right: a point 90 degrees
	/// right gives 90 / 360 = 0.25.
	/// </summary>
	float relativeAngleToPoint(Vector3 inPoint){
		Vector3 targetDir = inPoint - _transform.position;
		float finalOut = Mathf.Atan2(targetDir.x, targetDir.z) * 180 / Mathf.PI;
		finalOut -= _transform.eulerAngles.y;
		return fixAngle(finalOut) / 360;
	}
	
	public void doDebug(){
		debugMode = true;
		doBeacon = true;
	}
	
	float reverseOverrideTimer = 0;
	
	/// <summary>
	/// Rebuilds the flags each step in local space: z above -0.2 is ahead, x beyond 0.64 is a side.
	/// Front is set only while no side flag exists yet, so list order matters; headOnAngleSet keeps
	/// the first non-zero yaw difference.
	/// </summary>
	public void ProcessTriggers(){
		obstacleInFront = false;
		obastacleLeft = false;
		obstacleRight = false;
		obstacleBehind = false;
		obstacleBehindLeft = false; 
		obstacleBehindRight = false;
		headOnAngle = false;
		headOnAngleSet = 0;
		
		foreach(Collider coll in colls){
			// Destroyed objects compare equal to null and are skipped.
			if(coll == null){
				continue;
			}
			Vector3 localPos = transform.InverseTransformPoint(coll.transform.position);
			if(localPos.z > -0.2f){		
				if(!obastacleLeft && !obstacleRight){
					obstacleInFront = true;
					if(headOnAngleSet == 0){
						headOnAngleSet = roughAngleDelta(coll);
					}
				}
				if(localPos.x < -0.64f){
					obastacleLeft = true;
					if(headOnAngleSet == 0){
						headOnAngleSet = roughAngleDelta(coll);
					}
				}
				if(localPos.x > 0.64f){
					obstacleRight = true;
					if(headOnAngleSet == 0){
						headOnAngleSet = roughAngleDelta(coll);
					}
				}
			} else {
				if(coll.CompareTag("CarTriggers")){
					if(localPos.x < -0.64f){
						obstacleBehindLeft = true;
					}
					if(localPos.x > 0.64f){
						obstacleBehindRight = true;
					}
					if(!obstacleBehindLeft && !obstacleBehindRight){
						obstacleBehind = true;
					}
				}
			}
		}
	}
	
	float roughAngleDelta(Collider inCollider){
		return fixAngle(inCollider.transform.eulerAngles.y - _transform.eulerAngles.y);
	}
	
	/// <summary>
	/// Only AIVehicle and CarTriggers tags are tracked, each collider once.
	/// </summary>
	public void OnTriggerEnter(Collider coll){
		if(coll.CompareTag("AIVehicle") || coll.CompareTag("CarTriggers")){
			if(!colls.Contains(coll)){
				colls.Add(coll);
			}
		}
	}
	
	public void OnTriggerExit(Collider coll){
		if(coll.CompareTag("AIVehicle") || coll.CompareTag("CarTriggers")){
			colls.Remove(coll);
		}
	}
	
	public enum AITypes
	{
		ChasePlayer, //The vehicle will follow and chase the player
		FleePlayer, //the vehicle will run from the player
		SequencePath, //The vehicle will follow a predefined path successively
		RandomPath, //The vehicle will follow a predefined path by a random order,
		RaceMode //Follows a predefined path, and once it finished, it will follow the next, and so on
	}
	
	/// <summary>
	/// Any value but dontupdate makes the next FixedUpdate recalculate the path; nearCorner also
	/// advances currentWaypoint.
	/// </summary>
	public enum reasonType{
		init,
		nearCorner,
		recover,
		completed,
		targetMoved,
		dontupdate
	}
}
