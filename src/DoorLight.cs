/*
 * Sets a door light's look through its renderer: SetActive picks the material and SetOpen shows or
 * hides the renderer, each from its own flag.
 */
using UnityEngine;


public class DoorLight : MonoBehaviour {

	public Material m_OpenMaterial;
	public Material m_ClosedMaterial;

	protected bool m_IsActive;
	protected bool m_IsOpen;


	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
	}

	public void SetActive(bool state) {
		m_IsActive = state;

		UpdateMaterial();
	}

	public void SetOpen(bool state) {
		m_IsOpen = state;

		UpdateRenderer();
	}

	protected void UpdateMaterial() {

		// When active the renderer shows m_ClosedMaterial; when inactive it shows m_OpenMaterial.
		if (m_IsActive) {
			this.renderer.material = m_ClosedMaterial;
		} else {
			this.renderer.material = m_OpenMaterial;
		}
	}

	protected void UpdateRenderer() {

		if (m_IsOpen) {
			this.renderer.enabled = false;
		} else {
			this.renderer.enabled = true;
		}
	}

	public void Hide() {
		// Turns off the whole object, unlike SetOpen, which only hides the renderer.
		this.gameObject.SetActive(false);
	}
}
