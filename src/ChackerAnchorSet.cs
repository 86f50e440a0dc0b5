/*
 * Exposes a vertical range and a facing flag for a set of anchors; Awake reads the range from the
 * world y of the HeightMax and HeightMin children, and the getters return those stored values.
 */
using UnityEngine;

public class ChackerAnchorSet : BaseClass {
	public float m_HeightMin;
	public float m_HeightMax;
	public bool m_FacingRight;
	protected Transform[] m_Anchors;
	
	// Use this for initialization
	void Awake ()
	{
		m_HeightMax= transform.FindChild("HeightMax").position.y;
		m_HeightMin= transform.FindChild("HeightMin").position.y;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	/// <summary>
	/// Both bounds start at the first anchor's y, so an empty array leaves the previous values
	/// unchanged.
	/// </summary>
	private void UpdateHeights(){
		if ( m_Anchors.Length > 0 ){
			m_HeightMin= m_Anchors[0].position.y;
			m_HeightMax= m_Anchors[0].position.y;
		}
		foreach ( Transform anchor in m_Anchors ){
			if ( anchor.position.y < m_HeightMin )
				m_HeightMin= anchor.position.y;
			if ( anchor.position.y > m_HeightMax )
				m_HeightMax= anchor.position.y;
		}
	}

	public float GetHeightMin(){
		return m_HeightMin;
	}

	public float GetHeightMax(){
		return m_HeightMax;
	}

	public bool GetFacingRight(){
		return m_FacingRight;
	}
}
