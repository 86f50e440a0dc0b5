using UnityEngine;

public class Atlases : MonoBehaviour {
	#if USE_TK2D==false && !USE_EXTERNAL_ATLAS
	public const string EXAMPLE 	= "TutorialAtlas";
	public const string EXAMPLE2 	= "Example";
	#endif
}
