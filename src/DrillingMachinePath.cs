/*
 * One drill route: a Bezier curve from the machine's start position through child nodes Node0,
 * Node1 and so on, an end zone under the last node that serves as the click target, and a ribbon
 * mesh drawn along the curve. Highlighting shows the end zone and drives the path's "Highlight"
 * animator flag. Move first turns the machine toward the curve's tangent, at most one degree per
 * call, and advances m_DistanceElapsed only once it faces that way. HasReachedPathEnd relies on
 * Move clamping that distance to the curve length.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrillingMachinePath
{
	protected GameObject m_EndZone;

	protected BezierCurve m_Curve;
	protected bool m_IsHighlighted;
	protected float m_DistanceElapsed;

	protected Transform m_PathMesh;
	protected Animator m_Animator;

	/// <summary>
	/// Control points are world positions taken at construction: the start first, then the nodes in
	/// index order up to the first missing one.
	/// </summary>
	public DrillingMachinePath(Transform path, Transform start)
	{
		IList<Vector2> controlPoints = new List<Vector2>();
		controlPoints.Add(start.position);

		uint i = 0;
		Transform node = null;
		do
		{
			node = path.transform.FindChild("Node" + i);

			if (node)
			{
				controlPoints.Add(node.position);

				i++;
			}
		} while (node);

		m_EndZone = path.transform.FindChild("Node" + (i - 1)).FindChild("EndZone").gameObject;
		// The end zone starts hidden to match m_IsHighlighted being false.
		m_EndZone.SetActive(false);

		m_Curve = new BezierCurve(controlPoints);
		m_DistanceElapsed = 0.0f;

		m_Animator = path.transform.GetComponent<Animator>();

		m_PathMesh = path.transform.FindChild("PathMesh");
		GeneratePathMesh(start.position);
	}

	public bool IsEndZoneClicked(Vector2 contact)
	{
		return m_EndZone.collider2D.OverlapPoint(contact);
	}

	/// <summary>
	/// The fraction of length travelled is passed as the curve parameter; with length 20 and 5
	/// travelled, the tangent and point come from parameter 0.25.
	/// </summary>
	public void Move(DrillingMachine drillingMachine, float speed)
	{
		float curveLength = m_Curve.Length();
		Vector2 derivative = m_Curve.GetDerivative(m_DistanceElapsed / curveLength);

		LookAtNextTarget(drillingMachine, derivative);

		if (IsLookingAtTarget(drillingMachine, derivative))
		{
			m_DistanceElapsed = Mathf.Min(m_DistanceElapsed + speed, curveLength);
			Vector2 vertex = m_Curve.GetVertex(m_DistanceElapsed / curveLength);
			drillingMachine.transform.position = new Vector3(vertex.x, vertex.y, drillingMachine.transform.position.z);
		}
	}

	protected void LookAtNextTarget(DrillingMachine drillingMachine, Vector2 direction)
	{
		float speed = 1.0f;

		// Clockwise with negative angle and counter-clockwise with positive angle
		float angle = Vector2.Angle(drillingMachine.transform.right, direction);
		if (Vector3.Cross(drillingMachine.transform.right, direction).z < 0.0f)
			angle *= -1.0f;

		// We choose the appropriate rotation angle
		float rotationAngle = Mathf.Min(Mathf.Abs(angle), speed) * Mathf.Sign(angle) * -1.0f;
		// Example: a target 30 degrees counter-clockwise gives angle 30 and rotationAngle -1;
		// rotating -1 degree about Vector3.back turns the right axis 1 degree counter-clockwise.
		Vector2 nextTarget = Quaternion.AngleAxis(rotationAngle, Vector3.back) * drillingMachine.transform.right;

		// We reset the quaternion to have exact angles and directions
		drillingMachine.transform.rotation = Quaternion.identity;
		drillingMachine.transform.rotation = Quaternion.FromToRotation(drillingMachine.transform.right, nextTarget);
	}

	public bool IsLookingAtTarget(DrillingMachine drillingMachine, Vector2 direction)
	{
		// The direction is used as given, not normalized, so the 0.95 threshold also depends on
		// its length.
		return (Vector2.Dot(drillingMachine.transform.right, direction) > 0.95f);
	}

	public bool HasReachedPathEnd(DrillingMachine drillingMachine)
	{
		// Exact equality is reachable because Move clamps the distance to Length().
		return (m_DistanceElapsed == m_Curve.Length());
	}

	public void SetCharacterToEndPosition(Character character)
	{
		Vector3 endPosition = m_EndZone.transform.FindChild("EndPosition").position;
		// The character keeps its own depth.
		character.transform.parent.position = new Vector3(endPosition.x, endPosition.y, character.transform.parent.position.z);
	}

	/// <summary>
	/// Builds a strip of 20 segments: 21 left/right vertex pairs from GetSideVertices, each made
	/// relative to start. u grows by length/20 per pair and v is 0 on the left and 1 on the right.
	/// Each segment has two triangles, giving (42-2)*3 = 120 indices. Normals stay zero.
	/// </summary>
	protected void GeneratePathMesh(Vector3 start)
	{
		Mesh mesh = new Mesh();

		float length = m_Curve.Length();
		int resolution = 20;
		float deltaT = 1.0f / resolution;

		int vertexCount = (resolution + 1) * 2;
		Vector3[] vertices = new Vector3[vertexCount];
		Vector3[] normals = new Vector3[vertexCount];
		Vector2[] uv = new Vector2[vertexCount];
		uv[0] = new Vector2(0.0f, 0.0f);
		uv[1] = new Vector2(0.0f, 1.0f);

		Vector2 leftBorderVertex = new Vector2();
		Vector2 rightBorderVertex = new Vector2();

		m_Curve.GetSideVertices(0.0f, 0.5f, ref leftBorderVertex, ref rightBorderVertex);
		vertices[0] = leftBorderVertex - (Vector2)start;
		vertices[1] = rightBorderVertex - (Vector2)start;

		float deltaDistance = m_Curve.Length() * deltaT;
		for (int i = 1; i <= resolution; i++)
		{
			m_Curve.GetSideVertices(i * deltaT, 0.5f, ref leftBorderVertex, ref rightBorderVertex);
			vertices[i * 2] = leftBorderVertex - (Vector2)start;
			vertices[i * 2 + 1] = rightBorderVertex - (Vector2)start;

			uv[i * 2] = new Vector2(uv[(i - 1) * 2].x + deltaDistance, 0.0f);
			uv[i * 2 + 1] = new Vector2(uv[(i - 1) * 2 + 1].x + deltaDistance, 1.0f);
		}

		int trianglesCount = (vertexCount - 2) * 3;
		int[] triangles = new int[trianglesCount];
		int index = 0;
		for (int i = 1; i <= resolution; i++)
		{
			triangles[index++] = (i - 1) * 2;
			triangles[index++] = (i - 1) * 2 + 1;
			triangles[index++] = i * 2 + 1;

			triangles[index++] = (i - 1) * 2;
			triangles[index++] = i * 2 + 1;
			triangles[index++] = i * 2;
		}

		mesh.name = "PathMesh";
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;

		m_PathMesh.GetComponent<MeshFilter>().mesh = mesh;
	}

	public bool IsHighlighted
	{
		get
		{
			return m_IsHighlighted;
		}
		set
		{
			// The end zone and the animator are touched only when the value actually changes.
			if (value != m_IsHighlighted)
			{
				m_IsHighlighted = value;

				m_EndZone.SetActive(m_IsHighlighted);
				m_Animator.SetBool("Highlight", m_IsHighlighted);
			}
		}
	}
}
