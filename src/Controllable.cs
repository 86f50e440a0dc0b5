/*
 * Base for objects driven by a Controller component rather than by characters. Subscribe and
 * Unsubscribe register this object with the Controller found on m_ControllerGameObject, and
 * subclasses act in OnControllerTrigger. A missing Controller is logged only on Subscribe.
 */
using UnityEngine;

public abstract class Controllable : InteractiveObject {
	
	public GameObject m_ControllerGameObject;
	
	public void Subscribe ()
	{
		Controller controller = m_ControllerGameObject.GetComponent<Controller>();
		
		if(controller != null)
		{
			controller.Subscribe(this);
		}
		else
		{
			Debug.LogError("[Controllable] No controller assigned");
		}
	}
	
	public void Unsubscribe ()
	{
		Controller controller = m_ControllerGameObject.GetComponent<Controller>();
		
		if(controller != null)
		{
			controller.Unsubscribe(this);
		}
	}
	
	public abstract void OnControllerTrigger ();
	
	/// <summary>
	/// Every character-facing override refuses: not compatible, no tools, no icon, and Interact
	/// returns false.
	/// </summary>
	protected override bool IsCompatible (Character character)
	{
		return false;
	}
	
	protected override bool HasNeededTools (Character character)
	{
		return false;
	}
	
	public override Material GetActionIcon (Character character)
	{
		return null;
	}
	
	public override void UpdateActionIcon (Character character)
	{
	}
	
	public override bool Interact (Character character)
	{
		return false;
	}
}
