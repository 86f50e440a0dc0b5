using UnityEngine;

public class Cinematic_End : BaseClass {
	public Cinematic m_Cinematic;
	
	// Start, not Awake: Show places the Indication, which the cinematic finds in its Awake.
	void Start () {
		m_Cinematic.Show();
	}
	
	// Update is called once per frame
	void Update () {
		InputManager inputManager = Singleton<InputManager>.Instance;
		inputManager.UpdateInput();
		if ( inputManager.IsClicking() ){
			// False means the last page closed and the cinematic was destroyed.
			if ( ! m_Cinematic.ShowNextPage() ){
				Application.LoadLevel( "Main Menu" );
			}
		}
	}
}
