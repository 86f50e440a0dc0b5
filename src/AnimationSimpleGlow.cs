using UnityEngine;

public class AnimationSimpleGlow : MonoBehaviour {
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
		// Remaps sine from -1..1 to 0..1 for the first material's alpha; time 0 gives 0.5.
		float glow = ( Mathf.Sin( time ) + 1 ) / 2;
		renderer.materials[0].color = new Color( renderer.materials[0].color.r , renderer.materials[0].color.g , renderer.materials[0].color.b , glow );
	}
}
