/*
 * Switches a laser light's renderer between two materials whenever SetActive changes its flag;
 * Hide disables the whole object.
 */
using UnityEngine;


public class LaserLight : MonoBehaviour {
	
	public Material m_InactiveMaterial;
	public Material m_ActiveMaterial;
	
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
	
	protected void UpdateMaterial() {
		
		// The material is reassigned on every call, even when the flag has not changed.
		if (m_IsActive) {
			this.renderer.material = m_ActiveMaterial;
		} else {
			this.renderer.material = m_InactiveMaterial;
		}
	}
	
	public void Hide() {
		this.gameObject.SetActive(false);
	}
}
