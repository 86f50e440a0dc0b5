/*
 * Keeps a list of Controllable subscribers without null or duplicate entries. The list is created
 * in Awake, so subscribing must wait until this component has awakened.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Controller : InteractiveObject {
	
	protected List<Controllable> m_Subscribers;
	
	void Awake ()
	{
		m_Subscribers = new List<Controllable>();
	}
	
	public void Subscribe (Controllable controllable)
	{
		if(controllable != null && !m_Subscribers.Contains(controllable))
		{
			m_Subscribers.Add(controllable);
		}
	}
	
	public void Unsubscribe (Controllable controllable)
	{
		if(controllable != null && m_Subscribers.Contains(controllable))
		{
			m_Subscribers.Remove(controllable);
		}
	}
}
