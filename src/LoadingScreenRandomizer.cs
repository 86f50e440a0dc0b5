using UnityEngine;

public class LoadingScreenRandomizer : MonoBehaviour {
	protected int m_LoadScreenIndex;
	protected Transform m_LoadScreenSelected;
	
	// Use this for initialization
	void Start () {
		// Integer Range excludes 4, picking 0 to 3, so at least four children are needed.
		m_LoadScreenIndex = Random.Range( 0 , 4 );
		Debug.Log( "Ranged : " + m_LoadScreenIndex );
		m_LoadScreenSelected = transform.GetChild( m_LoadScreenIndex );
		renderer.material = m_LoadScreenSelected.renderer.material;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
