/*
 * Counts, per character index 1 to 4, how many rooms currently contain that character, and toggles
 * the character's layer bit in the outside light's culling mask. Entering a room removes the bit.
 * Leaving the last room adds it back. Start finds both lights by object name and logs an error if
 * either is missing.
 */
using UnityEngine;

public class LightManager : Singleton<LightManager>
{
	/// <summary>
	/// Slot 0 is unused; valid character indices are 1 to 4.
	/// </summary>
	protected int[] m_RoomsContainingCharacter = new int[5];	//NOTE Just for Clarity it starts at 1
	protected Light m_InsideLight;
	protected Light m_OutsideLight;

    #region MonoBehaviour Functions

    void Start ()
	{
		GameObject lightObject = GameObject.Find ("Outside Light");
		if (!lightObject) {
			Debug.LogError ("Outside Light not found. Make sure its name is \"Outside Light\"");
		} else {
			m_OutsideLight = lightObject.light;
		}

		lightObject = GameObject.Find ("Inside Light");
		if (!lightObject) {
			Debug.LogError ("Inside Light not found. Make sure its name is \"Inside Light\"");
		} else {
			m_InsideLight = lightObject.light;
		}
	}
	
	void Update ()
	{

	}
    #endregion

	public void FromInsideToOutside(int character, int Layer)
	{
		// Invalid character
		if (character <= 0 || character >= 5)
			return;

		m_RoomsContainingCharacter[character]--;
		if(m_RoomsContainingCharacter[character] == 0)	//Plus aucune room avec le perso 
		{
			Debug.Log ("[" + Layer.ToString() + "] From Inside to Outside");
			AddToOutsideCullingMask(Layer);
		}

	}

	public void FromOutsideToInside(int character, int Layer)
	{
		// Only -1 is filtered here; other indices index the array directly.
		if(character == -1) //Layer Outside
			return;


		m_RoomsContainingCharacter[character]++;
		Debug.Log ("[" + Layer.ToString() + "] From Outside to Inside");
		RemoveFromOutsideCullingMask(Layer);
	}

	 void AddToOutsideCullingMask(int Layer)
	{
		// Layer & 31 keeps the shift in 0 to 31; layer 9 sets bit 1 << 9 = 512.
		Singleton<LightManager>.Instance.m_OutsideLight.cullingMask |= (1 << (Layer & 31));
	}

	void AddToInsideCullingMask(int Layer)
	{
		m_InsideLight.cullingMask |= (1 << (Layer & 31));
	}
	
	void RemoveFromOutsideCullingMask(int Layer)
	{
		m_OutsideLight.cullingMask &= ~(1 << (Layer & 31));
	}

	void RemoveFromInsideCullingMask(int Layer)
	{
		m_InsideLight.cullingMask &= ~(1 << (Layer & 31));
	}
}
