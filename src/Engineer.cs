/*
 * Marks a character as the engineer type, both in m_CharacterType at Start and through GetType.
 */
using UnityEngine;

public class Engineer : Character
{
	#region MonoBehaviour methods

	private void Start()
	{
		m_CharacterType = (int)Core.CharacterType.ENGINEER;
	}

	private void Update()
	{
	}

	#endregion

	#region Character methods

	public override Core.CharacterType GetType()
	{
		return Core.CharacterType.ENGINEER;
	}

	#endregion
}
