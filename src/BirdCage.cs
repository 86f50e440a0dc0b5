/*
 * Caches the MoneyBag child on Awake and, when the controller fires, makes its body non-kinematic
 * so physics moves it.
 */
using UnityEngine;

public class BirdCage : Controllable{

	protected GameObject m_MoneyBag;

	void Awake(){

		m_MoneyBag = transform.FindChild("MoneyBag").gameObject;
	}

	// Use this for initialization
	void Start () {

		Subscribe();

	}
	
	public override void OnControllerTrigger()
	{
		m_MoneyBag.rigidbody2D.isKinematic = false;
	}
}
