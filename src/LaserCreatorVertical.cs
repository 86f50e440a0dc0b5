/*
 * Does the same job as the horizontal laser but casts along the y axis, up or down per m_FacingUp.
 * Each frame it re-reads LBeam, finds the first wall on m_WallMask within 300 units, and falls
 * back to m_DefaultLength otherwise. The length ratio, though measured vertically, is applied to
 * localScale.x.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LaserCreatorVertical : MonoBehaviour {
	
	public LayerMask m_WallMask;
	public bool m_FacingUp = true;
	public float m_DefaultLength = 10.0f;
	
	protected Vector2 m_L;
	protected Vector2 m_R;
	protected Vector2 m_LPrevious;
	protected Vector2 m_RPrevious;
	protected float m_LengthCurrent;
	protected float m_BeamLength;
	protected float m_LengthPrevious;
	
	
	void Start () {

		m_LPrevious = (Vector2)transform.FindChild("LBeam").position;
		m_RPrevious = (Vector2)transform.FindChild("RBeam").position;
		
		m_LengthPrevious = Vector2.Distance(m_LPrevious, m_RPrevious);

		FacingDirection();

		UpdatePositions();
		
	}
	
	// Update is called once per frame
	void Update () {

		FacingDirection();

		UpdatePositions();

		AdjustBeam();
		
	}

	void UpdatePositions()
	{
		m_L = (Vector2)transform.FindChild("LBeam").position;
		RaycastHit2D hit;
		if (m_FacingUp)
		{
			// The ray reaches at most 300 units; beyond that the default length applies.
			hit = Physics2D.Raycast(m_L, new Vector2(0, 1), 300, m_WallMask.value);
		}
		else
		{
			hit = Physics2D.Raycast(m_L, new Vector2(0, -1), 300, m_WallMask.value);
		}

		if(hit)
		{
			m_R = hit.point;
			
			// A hit at the beam origin would give zero length, so the end is pushed 1 unit up or
			// down.
			if(m_R == m_L)
			{
				if(m_FacingUp)
				{
					m_R += new Vector2(0,1.0f);
				}
				else
				{
					m_R -= new Vector2(0,1.0f);
				}
			}
		}
		else
		{
			if(m_FacingUp)
			{
				m_R = m_L + new Vector2(0, m_DefaultLength);
			}
			else
			{
				m_R = m_L - new Vector2(0, m_DefaultLength);
			}
		}
		
		
		m_LengthCurrent = Vector2.Distance(m_R, m_L);
		AdjustBeam();
		
		
		m_RPrevious = m_R;
		m_LPrevious = m_L;
		
		m_LengthPrevious = m_LengthCurrent;
		
		
	}


	void AdjustBeam()
	{
		Vector3 scale = transform.localScale;

		// Same ratio rule: a previous length of 10, a new length of 5 and scale.x of 4 give 4 × 5
		// / 10 = 2.
		scale.x = m_LengthCurrent * scale.x / m_LengthPrevious;

		// A zero scale could never grow again through the ratio, so it is reset to 1.
		if(scale.x == 0)
			scale.x = 1;

		Vector3 position = transform.position;

		transform.localScale = scale;
		transform.position = position;
	}

	void FacingDirection()
	{
		if (m_FacingUp)
		{
			// The beam is flipped 180° about z when its vertical order disagrees with m_FacingUp.
			if (m_L.y > m_R.y)
			{
				transform.Rotate(0f, 0f, 180f);
			}
		}
		else
		{
			if (m_L.y < m_R.y)
			{
				transform.Rotate(0f, 0f, 180f);
			}
		}
	}
}
