using UnityEngine;

public class Cinematic : MonoBehaviour {
	public GameObject[] m_Pages;
	protected int m_CurrentPage;
	protected GameObject m_Indication;
	
	// Awake, so that the Indication is known before a Start shows the cinematic.
	void Awake ()
	{
		foreach ( GameObject page in m_Pages ){
			page.SetActive( false );
			page.transform.localPosition= Vector3.zero;
		}
		// Needs at least one page; only the first stays visible.
		m_Pages[0].SetActive( true );
		m_Indication= transform.FindChild("Indication").gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		ScaleToCamera();
	}

	public bool ShowNextPage(){
		// On the last page this hides it and destroys the cinematic; false means nothing is left.
		if ( m_Pages.Length - 1 == m_CurrentPage ){
			m_Pages[m_CurrentPage].SetActive( false );
			Destroy( gameObject );
			return false;
		}else{
			m_Pages[m_CurrentPage].SetActive( false );
			m_CurrentPage++;
			m_Pages[m_CurrentPage].SetActive( true );
			return true;
		}
	}
	
	public void Show(){
		transform.position= Camera.main.transform.position + new Vector3( 0.0f , 0.0f , 1.0f );
		// Sits 90% of the half-height below centre, near the bottom edge, 0.1 further along
		// negative z.
		m_Indication.transform.position = transform.position - new Vector3( 0.0f , Camera.main.orthographicSize * 0.9f , 0.1f );
	}
	
	/// <summary>
	/// Runs every frame so pages follow the camera, slightly oversized at 105% width and 102.5%
	/// height.
	/// </summary>
	protected void ScaleToCamera(){
		// ---- calculate new width and height
		float newWidth = CameraManager.ConvertScreenWidthPercentageIntoScale( 1.05f );
		float newHeight = CameraManager.ConvertScreenHeightPercentageIntoScale( 1.025f );
		// ---- [end]
		
		// ---- resize cinematic
		foreach ( GameObject page in m_Pages ){
			page.transform.localScale = new Vector3( newWidth , newHeight , 1.0f );
		}
		// ---- [end]
	}
}
