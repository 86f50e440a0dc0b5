/*
 * Marks a character as the thief type, both in m_CharacterType at Start and through GetType.
 */
using UnityEngine;

public class Thief : Character
{
	#region MonoBehaviour methods

	private void Start()
	{
		m_CharacterType = (int)Core.CharacterType.THIEF;
	}

	private void Update()
	{
	}

	#endregion

	#region Character methods

	public override Core.CharacterType GetType()
	{
		return Core.CharacterType.THIEF;
	}

	#endregion
}
