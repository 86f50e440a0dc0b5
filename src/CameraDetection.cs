/*
 * Watches a cone-shaped field of view and raises the game's alarm when a character crosses it. On
 * each physics step while the game runs, the child markers "R" and "L" give the cone edges.
 * DetectPlayer casts player-mask rays along both edges and across the far side. UpdateFovMesh then
 * clips the edges against the ground mask and reshapes the triangle drawn on m_Field. The clipped
 * ends and lengths are state that UpdateFOV writes and the other methods read, and a controller
 * toggles the camera through OnControllerTrigger.
 */
using UnityEngine;

public class CameraDetection : Controllable
{
	// FOR VIEW DETECTION PART II
	protected Vector2 m_Origin;
	protected Vector2 m_R;
	protected Vector2 m_L;
	protected Vector2 m_Rend;
	protected Vector2 m_Lend;
	protected float m_RLength;
	protected float m_LLength;

	public LayerMask m_PlayerMask;

	public LayerMask m_GroundMask;

	public bool m_IsRotating = false;
	public float m_RotatingSpeed = 1;
	protected bool m_RotatingRight = true;

	/// <summary>
	/// Sweep limits in degrees, compared with the local z rotation mapped into -180..180.
	/// </summary>
	public float m_MinAngle = 0;
	public float m_MaxAngle = 0;

	public GameObject m_Field = null;
	protected Mesh m_FovMesh = null;

	// Use this for initialization
	void Start ()
	{
		// For example, limits of 40 and -20 become -20 and 40, so the sweep still works but an
		// error is logged.
		if (this.m_MinAngle > this.m_MaxAngle)
		{
			Debug.LogError ("[CAMERA] Limit angles of rotation switched");

			float temp = this.m_MinAngle;
			this.m_MinAngle = this.m_MaxAngle;
			this.m_MaxAngle = temp;
		}

		// The cone ends must be computed before CreateFovMesh, which builds its vertices from
		// m_Lend and m_Rend; they start from the markers.
		m_R = this.transform.FindChild("R").position;
		m_L = this.transform.FindChild("L").position;
		this.UpdateFOV ();

		// Subscription
		if (this.m_ControllerGameObject != null) {
			this.Subscribe ();
		}

		this.CreateFovMesh ();
	}

    void FixedUpdate()
    {
        if (!Singleton<GameManager>.Instance.IsRunning() && !Singleton<GameManager>.Instance.IsInObservationMode()) return;

        m_Origin = this.transform.position;

        // The markers are read again every step because they turn with the camera as it rotates.
        m_R = this.transform.FindChild("R").position;
        m_L = this.transform.FindChild("L").position;

        if (m_IsActive)
        {

            // DetectPlayer runs before UpdateFovMesh, so its rays use the ends and lengths from
            // the previous step (or from Start), while the edge directions come from the markers
            // just read.
            DetectPlayer();

            this.UpdateFovMesh();

            if (m_IsRotating)
            {
                this.Rotate();
            }

        }
    }

	protected void CreateFovMesh() {
		Vector3 offset = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		offset *= -1f;
		offset.z += 0.001f;
		offset = Vector3.zero;

		Vector3[] vertices = new Vector3[]
		{
			this.transform.position + offset,
			new Vector3 (m_Lend.x, m_Lend.y, 0) + offset,
			new Vector3 (m_Rend.x, m_Rend.y, 0) + offset
		};

		Vector2[] uv = new Vector2[]
		{
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1)
		};

		Vector3[] normals = new Vector3[]
		{
			Vector3.forward,
			Vector3.forward,
			Vector3.forward
		};

		// Vertex order 0, 2, 1 (origin, right end, left end) sets the triangle's winding, which
		// decides which side is its front face.
		int[] triangles = new int[]
		{
			0, 2, 1
		};

		m_FovMesh = new Mesh ();
		m_FovMesh.vertices = vertices;
		m_FovMesh.normals = normals;
		m_FovMesh.uv = uv;
		m_FovMesh.triangles = triangles;

		// The mesh is kept in m_FovMesh so UpdateFovMesh can move its vertices each step instead
		// of building a new one.
		this.m_Field.GetComponent<MeshFilter>().mesh = this.m_FovMesh;
	}

	private void UpdateFovMesh() {

		this.UpdateFOV ();
		
		Vector3 offset = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		offset *= -1f;
		offset.z += 0.001f;
		offset = Vector3.zero;

		// Mesh.vertices returns a copy, so the edited array must be assigned back below for the
		// change to show.
		Vector3[] vertices = this.m_FovMesh.vertices;

		// Origin
		vertices [0] = this.transform.position + offset;
		
		// Left max range
		vertices [1] = new Vector3 (m_Lend.x, m_Lend.y, 0) + offset;

		// Right max range
		vertices [2] = new Vector3 (m_Rend.x, m_Rend.y, 0) + offset;

		this.m_FovMesh.vertices = vertices;
	}

	private void UpdateFOV() {
		this.m_Origin = this.transform.position;
		
		RaycastHit2D hit;
		Vector2 r_dir = m_R - m_Origin;
		Vector2 l_dir = m_L - m_Origin;
		
		Debug.DrawRay(m_Origin, l_dir, Color.green);
		Debug.DrawRay(m_Origin, r_dir, Color.red);

		// The ground ray has no length limit, so ground beyond the marker still becomes the end.
		// For example, a marker 5 units out with ground 8 units away gives an end 8 units out;
		// only when nothing is hit does the marker itself serve.
		hit = Physics2D.Raycast (m_Origin, r_dir, Mathf.Infinity, m_GroundMask);
		if (hit) {
			m_Rend = hit.point;
		} else {
			m_Rend = m_R;
		}

		hit = Physics2D.Raycast (m_Origin, l_dir, Mathf.Infinity, m_GroundMask);
		if (hit) {
			m_Lend = hit.point;
		} else {
			m_Lend = m_L;
		}

		m_RLength = Vector2.Distance (m_Origin, m_Rend);
		m_LLength = Vector2.Distance (m_Origin, m_Lend);
	}

    void OnCharacterDetect(RaycastHit2D hit)
    {

        Character character = hit.collider.transform.GetComponentInChildren<Character>();
        Cameleon cameleon = character as Cameleon;
        // A disguised Cameleon passes unseen; any other hit, including one with no Character
        // found, sets off the alarm.
        if (cameleon && cameleon.IsDisguised()) return;

        Singleton<GameManager>.Instance.Alarm("a Camera");
    }

	void DetectPlayer () {
		this.m_Origin = this.transform.position;

		Vector2 r_dir = m_R - m_Origin;
		Vector2 l_dir = m_L - m_Origin;

		Debug.DrawRay(m_Origin, l_dir, Color.green);
		Debug.DrawRay(m_Origin, r_dir, Color.red);
		Debug.DrawRay (m_Lend + new Vector2 (0, 0.1f), m_Rend - m_Lend, Color.blue);

		RaycastHit2D hit;
		// Each of the three rays can call OnCharacterDetect, so one step may raise the alarm up to
		// three times.
		hit = Physics2D.Raycast (m_Origin, r_dir, m_RLength, m_PlayerMask);
        if (hit) OnCharacterDetect(hit);

        hit = Physics2D.Raycast(m_Origin, l_dir, m_LLength, m_PlayerMask);
        if (hit) OnCharacterDetect(hit);

        // The third ray spans the far side from the left end to the right end, lifted 0.1 units,
        // to catch a character standing between the two clipped edges.
        hit = Physics2D.Raycast(m_Lend + new Vector2(0, 0.1f), m_Rend - m_Lend, Vector2.Distance(m_Rend, m_Lend), m_PlayerMask);
		if (hit) OnCharacterDetect (hit);
	}

	private void Deactivate()
	{

		Debug.Log ("[CAMERA] Camera Deactivated");

		// Clearing m_IsActive makes FixedUpdate skip detection, mesh updates and rotation; hiding
		// the renderer removes the drawn cone.
		m_IsActive = false;
		this.m_Field.GetComponent<MeshRenderer> ().enabled = false;
	}

	private void Activate()
	{
		Debug.Log ("[CAMERA] Camera Activated");

		m_IsActive = true;
		this.m_Field.GetComponent<MeshRenderer> ().enabled = true;
	}

	public override void OnControllerTrigger()
	{
		Debug.Log ("[CAMERA] Controller Triggered");

		if (m_IsActive == true) {
			this.Deactivate();
		} 
		else 
		{
			this.Activate();
		}
	}

	private void Rotate() {
		float zAngle = this.transform.localEulerAngles.z; // Angles.z
		// Euler angles run from 0 to 360; a turn below zero reads as negative, like the limits.
		if (zAngle > 180) {
			zAngle -= 360;
		}

		// Check if we reach limit
		if (zAngle < m_MinAngle || zAngle > m_MaxAngle) {
			m_RotatingRight = !m_RotatingRight;
		}

		// Then rotate
		if (m_RotatingRight) {
			// Each step turns m_RotatingSpeed / 10 degrees about z, positive while m_RotatingRight
			// and negative otherwise.
			this.transform.Rotate(new Vector3 (0,0,1), m_RotatingSpeed / 10);
		} 
		else {
			this.transform.Rotate(new Vector3 (0,0,1), -m_RotatingSpeed / 10);
		}
	
	}
}
