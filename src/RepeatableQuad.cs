/*
 * Sets the quad's UVs to span 0 to the size divided by m_RepeatabilityDivisor, so the texture
 * tiles once every divisor world units: 16 wide with divisor 8 gives u up to 2, two tiles.
 */
using UnityEngine;

public class RepeatableQuad : BaseClass {
	
	public float m_RepeatabilityDivisor = 8.0f;
	
	void Awake()
	{
		Bounds bounds = renderer.bounds;
		
		float width  = bounds.size.x / m_RepeatabilityDivisor;
		float height = bounds.size.y / m_RepeatabilityDivisor;
		
		Mesh mesh		= GetComponent<MeshFilter>().mesh;
			
		Vector2[] UVs	= mesh.uv;
			
		UVs[0] = new Vector2(0.0f, 0.0f);
		UVs[1] = new Vector2(width, height);
		UVs[2] = new Vector2(width, 0);
		UVs[3] = new Vector2(0, height);
			
		mesh.uv = UVs;
	}
}
