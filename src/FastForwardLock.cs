using UnityEngine;

public class FastForwardLock : BaseClass {
	
	// Use this for initialization
	void Start () {
		// Starts hidden; only Show makes the renderer visible again.
		Hide();
	}
	
	// Update is called once per frame
	void Update () {}
	
	public void Show(){
		renderer.enabled = true;
	}
	
	public void Hide(){
		renderer.enabled = false;
	}
}
