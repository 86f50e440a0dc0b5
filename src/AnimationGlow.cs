using UnityEngine;

public class AnimationGlow : MonoBehaviour {
	protected float m_StartTime;

	// Use this for initialization
	void Awake () {
		m_StartTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		Glow( Time.time );
	}

	protected void Glow( float time ){
		// Remaps sine from -1..1 to 0..1 for the second material's alpha; time 0 gives 0.5.
		float glow = ( Mathf.Sin( time ) + 1 ) / 2;
		renderer.materials[1].color = new Color( renderer.materials[1].color.r , renderer.materials[1].color.g , renderer.materials[1].color.b , glow );
	}
}
