/*
 * Shows the door open or closed by pointing the mesh's four UVs at the right or left part of its
 * texture; Awake starts it closed and the IsOpen setter swaps UVs only when the value changes.
 */
using UnityEngine;

public class RepairerDoor : BaseClass {
	protected bool m_IsOpen;
	protected Stairs m_OtherStairs;
	
	// Use this for initialization
	void Awake () {
		Close();
	}
	
	protected void Open(){
		// Reading mesh gives this object its own mesh instance, so the UV change does not affect
		// others sharing the mesh.
		Mesh mesh= GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;
		uvs[0] = new Vector2(0.51f, 0f);
		uvs[1] = new Vector2(1f, 1f);
		uvs[2] = new Vector2(1f, 0.0f);
		uvs[3] = new Vector2(0.51f, 1f);
		mesh.uv = uvs;
	}
	
	protected void Close(){
		Mesh mesh= GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;
		uvs[0] = new Vector2(0f, 0f);
		uvs[1] = new Vector2(0.49f, 1f);
		uvs[2] = new Vector2(0.49f, 0.0f);
		uvs[3] = new Vector2(0f, 1f);
		mesh.uv = uvs;
	}
	
	#region Properties
	public bool IsOpen{
		get{
			return m_IsOpen;
		}
		set{
			if ( value != m_IsOpen ){
				m_IsOpen = value;
				if ( m_IsOpen ){
					Open();
				}else{
					Close();
				}
			}
		}
	}
	#endregion Properties
}
