/*
 * Imitates touch input: the left button counts as one contact and the right button as two. Pinch
 * length is the cursor's distance from the screen centre, so moving the cursor outward with the
 * right button held acts as a spread.
 */
using UnityEngine;

public class MouseInputReader : IDeviceInputReader {
	
	public MouseInputReader ()
	{
	}
	
	public bool HasOneContact()
	{
		return Input.GetMouseButton(0);
	}
	
	public bool HasTwoContacts()
	{
		return Input.GetMouseButton(1);
	}
	
	public Vector3 GetFirstContactPosition()
	{
		return Input.mousePosition;
	}	
	
	public float GetPinchLength()
	{
		return Vector3.Distance(new Vector3(Screen.width / 2, Screen.height / 2, 0), Input.mousePosition);
	}
}
