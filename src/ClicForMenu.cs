/*
 * Plays the intro cinematic at start and loads the Main Menu scene when a click is read or the
 * cinematic reports it was skipped.
 */
using UnityEngine;

public class ClicForMenu : MonoBehaviour {
	#region Attributes
	protected static bool IsCinematicPlayed = false;
	protected MenuMainCinematic m_Cinematic;
	#endregion Attributes
	
	#region Operations
	protected void Awake(){
		// GameObject.Find returns null when no object named CinematiqueIntro exists.
		m_Cinematic = GameObject.Find("CinematiqueIntro").GetComponentInChildren<MenuMainCinematic>();
	}
	
	protected void Start(){
		m_Cinematic.Play();
	}
	
	protected void Update(){
		InputManager inputManager = Singleton<InputManager>.Instance;
		inputManager.UpdateInput();
		if ( inputManager.IsClicking() || m_Cinematic.AnimationSkipped ){
			Application.LoadLevel( "Main Menu" );
		}
	}
	#endregion Operations
}
