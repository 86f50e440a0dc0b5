using UnityEngine;

using TexturePacker; 

public class AnimationApiTest : MonoBehaviour {
	public TPSpriteAnimation anim;
	
	// Use this for initialization
	void Start () {
		// Jumps to frame 4 and stops there when the scene starts.
		anim.GoToAndStop(4);
	}
}
