/*
 * Shows a floating value label that drifts and fades: ShowAt places it in front of a target at
 * full alpha and sets its text, FixedUpdate moves it along its local y axis and lowers alpha each
 * physics step, and Hide stops the animation at zero alpha.
 */
using UnityEngine;

public class CashEffect : MonoBehaviour {
	public bool m_Animate = false;
	public float m_AnimationSpeed = 0.01f;
	
	// Use this for initialization
	void Start () {
		Hide();
	}
	
	void FixedUpdate () {
		if ( m_Animate ){
			transform.Translate( 0.0f , m_AnimationSpeed , 0.0f );
			Color currColor = renderer.material.color;
			// Alpha drops by the same amount the label moves, so at the default 0.01 a label shown
			// at alpha 1 disappears after 100 physics steps.
			Color newColor = new Color( currColor.r , currColor.g , currColor.b , ( currColor.a - m_AnimationSpeed ) );
			renderer.material.color = newColor;
			
			if ( newColor.a <= 0 )
				Hide();
		}
	}
	
	public void ShowAt( Vector3 target , float value ){
		m_Animate = true;
		transform.position = target + new Vector3(0.0f , 0.0f , -8.0f);
		Color currColor = renderer.material.color;
		Color newColor = new Color( currColor.r , currColor.g , currColor.b , 1.0f );
		renderer.material.color = newColor;
		
		string newText = value.ToString() + "$";
		GetComponent<TextMesh>().text = newText;
	}
	
	public void Hide(){
		m_Animate = false;
		Color currColor = renderer.material.color;
		Color newColor = new Color( currColor.r , currColor.g , currColor.b , 0.0f );
		renderer.material.color = newColor;
	}
}
