using System.Collections.Generic;

using UnityEngine;

public class BezierCurve
{
	protected Vector2[] m_ControlPoints;

	public BezierCurve(IList<Vector2> controlPoints)
	{
		// Points are copied into an own array, so later changes to the caller's list do not alter
		// the curve.
		m_ControlPoints = new Vector2[controlPoints.Count];
		for (int index = 0; index < controlPoints.Count; index++)
		{
			m_ControlPoints[index] = controlPoints[index];
		}
	}

	protected float Bernstein(float t, int controlPointIndex, int n)
	{
		// Binomial coefficient times t^i(1-t)^(n-i). The int factorial overflows beyond 12, so
		// curves must keep to 13 control points or fewer.
		return Factorial(n) / (Factorial(controlPointIndex) * Factorial(n - controlPointIndex)) * Mathf.Pow(t, controlPointIndex) * Mathf.Pow(1f - t, n - controlPointIndex);
	}

	/// <summary>
	/// Get vertex of the bezier curve for the interpolation factor t.
	/// 0 gives first control point where 1 gives the last control point
	/// </summary>
	public Vector2 GetVertex(float t)
	{
		Vector2 position = Vector2.zero;
		for (int controlPointIndex = 0; controlPointIndex < m_ControlPoints.Length; controlPointIndex++)
		{
			// Degree is the point count minus one; with 3 points the curve is quadratic.
			position += m_ControlPoints[controlPointIndex] * Bernstein(t, controlPointIndex, m_ControlPoints.Length - 1);
		}
		return position;
	}

	/// <summary>
	/// Gets the derivative of the bezier curve for the interpolation factor 
	/// </summary>
	public Vector2 GetDerivative(float t)
	{
		Vector2 derivative = Vector2.zero;
		for (int controlPointIndex = 0; controlPointIndex < m_ControlPoints.Length - 1; controlPointIndex++)
		{
			derivative += (m_ControlPoints[controlPointIndex + 1] - m_ControlPoints[controlPointIndex]) * Bernstein(t, controlPointIndex, m_ControlPoints.Length - 2);
		}
		// Scaling by the point count rather than the degree has no effect, because the result is
		// normalised.
		derivative *= m_ControlPoints.Length;

		// Only the direction is returned; a zero derivative yields a zero vector.
		return derivative.normalized;
	}

	/// <summary>
	/// Gets the tangent of the bezier curve for the interpolation factor 
	/// </summary>
	public Vector2 GetTangent(float t)
	{
		// Forward crossed with the direction turns it 90 degrees in the XY plane, giving the side
		// normal used by GetSideVertices.
		return Vector3.Cross(Vector3.forward, GetDerivative(t));
	}

	/// <summary>
	/// Gets the length of the bezier curve approximating with each control points distance
	/// </summary>
	public float Length()
	{
		// Sums the control polygon's edges, which is never shorter than the true curve.
		float length = 0;
		for (int controlPointIndex = 1; controlPointIndex < m_ControlPoints.Length; controlPointIndex++)
		{
			length += Vector2.Distance(m_ControlPoints[controlPointIndex - 1], m_ControlPoints[controlPointIndex]);
		}
		return length;
	}

	protected int Factorial(int n)
	{
		int value = 1;
		for (; n > 1; n--)
		{
			value *= n;
		}
		return value;
	}

	/// <summary>
	/// Get vertex of both side at a specific point given by the interpolation
	/// factor t. The width is given by the specified value halfWidth.
	/// 0 gives first control point where 1 gives the last control point
	/// </summary>
	public void GetSideVertices(float t, float halfWidth, ref Vector2 leftSide, ref Vector2 rightSide)
	{
		// The left and right vertices are offset from the curve point along this normal by
		// halfWidth each.
		Vector3 tangent = GetTangent(t);
		Vector3 position = GetVertex(t);
		leftSide = position + tangent * halfWidth;
		rightSide = position - tangent * halfWidth;
	}
}
