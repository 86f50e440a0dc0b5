/*
 * Reads device touches: exactly one or exactly two touches count as contacts, so three or more
 * count as neither. Pinch length is half the distance between the two touches, 100 for touches 200
 * pixels apart.
 */
using UnityEngine;

public class TouchScreenInputReader : IDeviceInputReader {
	
	public TouchScreenInputReader()
	{
	}
	
	public bool HasOneContact()
	{
		return Input.touchCount == 1;
	}
	
	public bool HasTwoContacts()
	{
		return	Input.touchCount == 2; 
	}
	
	public Vector3 GetFirstContactPosition()
	{
		return	Input.GetTouch(0).position;
	}
	
	public float GetPinchLength()
	{
		Touch	firstTouch	= Input.GetTouch(0);
		Touch	secondTouch	= Input.GetTouch(1);
		
		return	Vector3.Distance(firstTouch.position, secondTouch.position) * 0.5f;
	}
}
