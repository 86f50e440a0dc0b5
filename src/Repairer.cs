/*
 * Drives a non-player technician that leaves its lift, walks along one of up to five configured
 * paths of interactive objects, acts on the inactive object at the end and then retraces the path.
 * UpdateRepairer, called from outside every frame, advances the state held in StateCurrent,
 * m_ObjectToRepairPath, m_TargetIndex and IsGoingBack. NextTarget moves the index along the path
 * and chooses between walking and riding. While walking it raycasts ahead, and a visible character
 * triggers OnDetected, after which the walk becomes an arrest that ends in GameManager.Lose.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// try to catch the thief
/// </summary>
public class Repairer : BaseClass
{
	public RepairerDoor m_Door;
	public float m_Speed;
	/// <summary>
	/// Each non-empty array becomes one path in Awake. Its last object is the one whose inactivity
	/// starts a trip, and the earlier ones are stops on the way, such as lifts or stairs.
	/// </summary>
	public GameObject[] m_PathA;
	public GameObject[] m_PathB;
	public GameObject[] m_PathC;
	public GameObject[] m_PathD;
	public GameObject[] m_PathE;
	public LayerMask m_Mask;
	public float m_DetectionDistance;

	protected IList<IList<InteractiveObject>> m_Paths;
	protected IList<InteractiveObject> m_ObjectToRepairPath;
	/// <summary>
	/// Index of the current stop in m_ObjectToRepairPath. A value of -1 means every stop has been
	/// revisited on the way back and the repairer now heads for its parent's parent position.
	/// </summary>
	protected int m_TargetIndex;
	protected Animator m_Animator;
	protected ParticleSystem m_SleepingEffect;
	protected ExclamationPoint m_ExclamationPoint;
	protected GameObject m_DetectionField;
	/// <summary>
	/// Pairs Hide with Show so the 50-unit depth offset is applied at most once in each direction.
	/// </summary>
	protected bool m_Hidden;
	protected Vector2 m_DetectedTargetPosition;
	/// <summary>
	/// Recorded in OpenDoor from the world z position as the repairer steps out.
	/// </summary>
	public float m_DefaultZ
	{
		get;
		set;
	}

	/// <summary>
	/// When set during an arrest, the game is lost at once instead of after walking to the detected
	/// position.
	/// </summary>
	public bool IsDetectedCharacterInLift
	{
		get;
		set;
	}

	public InteractiveObject ClosestInteractiveObject
	{
		get;
		set;
	}

	public State StateCurrent
	{
		get;
		set;
	}
	protected bool IsGoingBack
	{
		get;
		set;
	}

	/// <summary>
	/// SLEEP makes UpdateRepairer skip all path logic. IN_LIFT covers both lift rides and linked
	/// stairs, where the current target is interacted with every frame instead of being walked to.
	/// </summary>
	public enum State
	{
		IDLE,
		WALK,
		WALK_AND_ARREST,
		USE,
		SLEEP,
		REPAIR,
		IN_LIFT
	};

	public Animator Animator
	{
		get
		{
			return m_Animator;
		}
	}

	#region MonoBehaviour methods

	/// <summary>
	/// Paths are built first. The exclamation point and sleeping particles are looked up through
	/// the parent, and because m_Hidden starts false, the final Hide pushes the repairer back 50
	/// units in depth.
	/// </summary>
	private void Awake()
	{
		m_Paths = new List<IList<InteractiveObject>>();
		InitializePath(m_PathA);
		InitializePath(m_PathB);
		InitializePath(m_PathC);
		InitializePath(m_PathD);
		InitializePath(m_PathE);

		m_Animator = GetComponent<Animator>();

		StateCurrent = State.IDLE;

		// Get ExclamationPoint of the Character
		m_ExclamationPoint = transform.parent.FindChild("ExclamationPointParent").GetComponent<ExclamationPoint>();

		m_SleepingEffect = transform.parent.GetComponentInChildren<ParticleSystem>();
		if (!m_SleepingEffect)
		{
			Debug.LogError("[Repairer] Can't find sleeping effect. Revert to prefab.");
		}
		m_SleepingEffect.enableEmission = false;

		m_DetectionField = transform.FindChild("DetectionLimits").gameObject;
		if (!m_DetectionField)
		{
			Debug.LogError("[Repairer] Can't find DetectionLimits.");
		}
		m_DetectionField.SetActive(false);

		Hide();
	}

	#endregion

	public void UpdateRepairer()
	{
		// While a character is detected only the arrest walk runs; every other state just stops
		// the walk animation, and the path logic is skipped.
		if (GameManager.Instance.IsCharacterDetected())
		{
			if (StateCurrent == State.WALK_AND_ARREST)
			{
				if (IsDetectedCharacterInLift)
				{
					m_Animator.SetFloat("Speed", 0);
					SoundManager.Instance.Play("Sound_Detected_By_Guard");
					GameManager.Instance.Lose("a technician");
				}
				else
				{
					float totalDistance = Mathf.Abs(transform.parent.position.x - m_DetectedTargetPosition.x);

					Vector3 direction = new Vector3(1, 0, 0);
					// Movement is only ever along plus or minus x, so vertical offset to the
					// target is ignored.
					if (transform.parent.position.x > m_DetectedTargetPosition.x)
					{
						direction *= -1;
					}

					// Change the direction of the character
					transform.localScale = new Vector3(direction.x * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

					// Each step is clamped to the remaining gap: a speed of 3 and a deltaTime of
					// 0.02 give a step of 0.06, so a gap of 0.05 is closed exactly and counts as
					// arrival.
					float distance = m_Speed * Time.deltaTime;
					transform.parent.Translate(direction * Mathf.Min(distance, totalDistance));

					if (totalDistance < distance)
					{
						m_Animator.SetFloat("Speed", 0);
						// React
						SoundManager.Instance.Play("Sound_Detected_By_Guard");
						GameManager.Instance.Lose("a technician");
					}
					else
					{
						m_Animator.SetFloat("Speed", 1);
					}
				}
			}
			else
			{
				m_Animator.SetFloat("Speed", 0);
			}
			return;
		}

		if (StateCurrent != State.SLEEP)
		{
			// With no trip under way, the first broken path found starts a new trip from its first
			// stop.
			if (m_ObjectToRepairPath == null)
			{
				m_ObjectToRepairPath = FindBrokenObject();
				if (m_ObjectToRepairPath != null)
				{
					m_TargetIndex = 0;
					StateCurrent = State.WALK;
					IsGoingBack = false;
				}
			}
			else
			{
				if (m_TargetIndex == -1)
				{
					// First, check if the repairer is at the good lift
					float totalDistance = Mathf.Abs(transform.parent.position.x - transform.parent.parent.position.x);

					Vector3 direction = new Vector3(1, 0, 0);
					if (transform.parent.position.x > transform.parent.parent.position.x)
					{
						direction *= -1;
					}

					// Change the direction of the character
					transform.localScale = new Vector3(direction.x * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

					Vector2 hitPosition = Vector2.zero;
					if (TryToDetectPlayer(direction, out hitPosition))
					{
						OnDetected(hitPosition);
					}

					float distance = m_Speed * Time.deltaTime;
					transform.parent.Translate(direction * Mathf.Min(distance, totalDistance));

					// Arrival home sets the state to idle, drops the path and closes the door,
					// which hides the repairer and turns detection off.
					if (totalDistance < distance)
					{
						// just wait
						m_Animator.SetFloat("Speed", 0);
						StateCurrent = State.IDLE;
						m_ObjectToRepairPath = null;
						CloseDoor();
					}
					else
					{
						m_Animator.SetFloat("Speed", 1);
					}
				}
				else
				{
					InteractiveObject target = m_ObjectToRepairPath[m_TargetIndex];
					if (StateCurrent == State.WALK)
					{
						// Called on every walking frame, but OpenDoor returns early once the door
						// is open, so showing the repairer and enabling detection happen once per
						// exit.
						OpenDoor();

						float totalDistance = Mathf.Abs(transform.parent.position.x - target.transform.parent.position.x);

						Vector3 direction = new Vector3(1, 0, 0);
						if (transform.parent.position.x > target.transform.parent.position.x)
						{
							direction *= -1;
						}

						// Change the direction of the character
						transform.localScale = new Vector3(direction.x * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);

						Vector2 hitPosition = Vector2.zero;
						if (TryToDetectPlayer(direction, out hitPosition))
						{
							OnDetected(hitPosition);
						}

						float distance = m_Speed * Time.deltaTime;
						transform.parent.Translate(direction * Mathf.Min(distance, totalDistance));

						if (totalDistance < distance)
						{
							m_Animator.SetFloat("Speed", 0);
							// Arrival switches to USE, so the next frame hands control to the
							// target's Interact.
							StateCurrent = State.USE;
						}
						else
						{
							m_Animator.SetFloat("Speed", 1);
						}
					}
					else if (StateCurrent == State.IN_LIFT)
					{
						// Interact is called every frame while riding.
						target.Interact(this);
					}
					else if (StateCurrent == State.USE)
					{
						m_DetectionField.SetActive(false);
						// At the last stop, a false result from Interact advances the path at
						// once, which turns the repairer back.
						if (m_TargetIndex == m_ObjectToRepairPath.Count - 1)
						{
							if (!target.Interact(this))
							{
								NextTarget();
								return;
							}
						}
						else
						{
							target.Interact(this);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Scans paths in A-to-E order and returns the first one whose last object has m_IsActive
	/// false, or null when all of them are active.
	/// </summary>
	protected IList<InteractiveObject> FindBrokenObject()
	{
		foreach (IList<InteractiveObject> path in m_Paths)
		{
			InteractiveObject lastInteractiveObject = path[path.Count - 1];
			if (!lastInteractiveObject.m_IsActive)
			{
				return path;
			}
		}

		return null;
	}

	/// <summary>
	/// Go to the next object in the repair path.
	/// Or sleep in the last object if unable to patch
	/// </summary>
	public void NextTarget()
	{
		// Trace for a path of LiftA, LiftB, Machine: index 0 to 1 is lift to lift, so IN_LIFT.
		// Index 1 to 2 walks. At 2 the index drops to 1 and IsGoingBack is set, so it walks back.
		// Index 1 to 0 rides. Index 0 to -1 leaves nextTarget null, so the state is WALK and
		// UpdateRepairer's -1 branch takes the repairer home.
		InteractiveObject currentTarget = m_ObjectToRepairPath[m_TargetIndex];
		InteractiveObject nextTarget = null;

		// 2 cases : 
		// - get closer to the object to repair
		if (IsGoingBack)
		{
			m_TargetIndex--;
		}
		// - fix the object
		else if (m_TargetIndex == m_ObjectToRepairPath.Count - 1)
		{
			m_TargetIndex--;
			IsGoingBack = true; 
		}
		else
		{
			m_TargetIndex++;
		}

		if (m_TargetIndex >= 0)
		{
			nextTarget = m_ObjectToRepairPath[m_TargetIndex];
		}

		// if it is the ground floor
		if (currentTarget is Lift && nextTarget is Lift)
		{
			// don't open door since there are no door to activate
			StateCurrent = State.IN_LIFT;
		}
		else if (currentTarget is Stairs &&
			nextTarget is Stairs &&
			(currentTarget as Stairs).OtherStairs == nextTarget)
		{
			// don't open door since there are no door to activate
			StateCurrent = State.IN_LIFT;
		}
		else
		{
			// Walking segments turn the detection field back on after USE switched it off.
			m_DetectionField.SetActive(true);
			StateCurrent = State.WALK;
		}
	}

	/// <summary>
	/// An empty array adds no path. Objects with no InteractiveObject in their children are
	/// skipped, so a path can be shorter than its array.
	/// </summary>
	protected void InitializePath(GameObject[] pathOfGameObjects)
	{
		if (pathOfGameObjects.Length > 0)
		{
			IList<InteractiveObject> path = new List<InteractiveObject>();

			foreach (GameObject gameObject in pathOfGameObjects)
			{
				InteractiveObject interactiveObject = gameObject.GetComponentInChildren<InteractiveObject>();
				if (interactiveObject)
				{
					path.Add(interactiveObject);
				}
			}

			m_Paths.Add(path);
		}
	}

	protected bool TryToDetectPlayer(Vector2 rayCastdirection, out Vector2 hitPosition)
	{
		hitPosition = Vector2.zero;

		// Ray cast in specified direction
		Vector2 origin = transform.position;
		// Hits are examined in the order returned. The first visible character wins, while an
		// opaque interactive object or a closed remote door reached earlier blocks the view and
		// ends the search.
		RaycastHit2D[] results = Physics2D.RaycastAll(origin, rayCastdirection, m_DetectionDistance, m_Mask);

		foreach (RaycastHit2D result in results)
		{
			Character resultCharacter = result.transform.GetComponentInChildren<Character>();
			if (resultCharacter && !resultCharacter.IsHiddenByDoor && !resultCharacter.IsHidden())
			{
				// Any character other than a Cameleon is detected as soon as it is not hidden; a
				// Cameleon must also be out of disguise.
				Cameleon cameleon = resultCharacter as Cameleon;
				if (cameleon == null)
				{
					hitPosition = result.point;
					return true;
				}
				// Check if the cameleon is hidden
				else if (!cameleon.IsDisguised())
				{
					hitPosition = result.point;
					return true;
				}
			}
			else
			{
				InteractiveObject interact = result.transform.GetComponentInChildren<InteractiveObject>();
				if (interact && interact.IsOpaque())
				{
					return false;
				}

				Door_Remote door = result.transform.GetComponentInChildren<Door_Remote>();
				if (door && !door.IsOpen)
				{
					return false;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// SLEEP makes UpdateRepairer skip path logic, and the PickUp flag starts the eating animation.
	/// </summary>
	public void PickUpDonut()
	{
		StateCurrent = State.SLEEP;
		m_Animator.SetFloat("Speed", 0);
		m_Animator.SetBool("PickUp", true);
		SoundManager.Instance.Play("Sound_Guard_Eating");
	}

	/// <summary>
	/// Called at the end of the animation and after the eating sound
	/// </summary>
	private void Sleep()
	{
		// Deactivates the GuardDetection on the detection field, then starts the sleeping
		// particles and swaps the eating sound for the sleeping sound.
		m_DetectionField.GetComponent<GuardDetection>().Deactivate();
		m_SleepingEffect.enableEmission = true;

		// SFX
		SoundManager.Instance.Stop("Sound_Guard_Eating");
		SoundManager.Instance.Play("Sound_Guard_Sleeping");
	}

	public void OnDetected(Vector3 target)
	{
		StateCurrent = State.WALK_AND_ARREST;

		// The stop point lies 2 units short of the hit, along the line from the repairer. At (0,0)
		// with a hit at (5,0) it is (3,0); a hit closer than 2 units gives the repairer's own
		// position.
		m_DetectedTargetPosition = (Vector2)transform.position + ((Vector2)(target - transform.position)).normalized * Mathf.Max(0, (Vector2.Distance((Vector2)target, (Vector2)transform.position) - 2f));

		m_ExclamationPoint.Show();
		GameManager.Instance.LoseByGuard(m_DetectedTargetPosition);
	}

	#region Animation Methods

	protected void OpenDoor()
	{
		if (m_Door.IsOpen)
		{
			return;
		}
		m_Door.IsOpen = true;

		// Stabilize repairer's Z position to avoid bugs during animation.
		m_DefaultZ = transform.position.z;

		// When the character exits the lift, appear in the floor
		Show();

		m_DetectionField.SetActive(true);
	}

	protected void CloseDoor()
	{
		// Mirrors OpenDoor: only the first call after opening hides the repairer and turns
		// detection off.
		if (!m_Door.IsOpen)
		{
			return;
		}
		m_Door.IsOpen = false;

		// When the character enters the lift, disappear from the floor
		Hide();

		m_DetectionField.SetActive(false);
	}
	#endregion

	#region Show/Hide game objects when leaving or popping in any lift
	protected void Hide()
	{
		if (!m_Hidden)
		{
			m_Hidden = true;
			// Moves the repairer 50 units back along local z while it is inside the lift, and Show
			// undoes exactly this amount.
			transform.Translate(new Vector3(0, 0, -50));
		}
	}

	protected void Show()
	{
		if (m_Hidden)
		{
			m_Hidden = false;
			transform.Translate(new Vector3(0, 0, 50));
		}
	}
	#endregion
}
