/*
 * Keeps the Stairs found under this object at Awake and records, for each character, the single
 * stairs it was last reported near. It hit-tests clicks against the stairs colliders and places a
 * character below a target stairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class StairsGroup : BaseClass
{
	protected List<Stairs> m_Stairs;
	protected Dictionary<Character, Stairs> m_CharactersNearStairs;

	// Use this for initialization
	void Awake ()
	{
		m_Stairs = new List<Stairs>();
		Stairs[] stairs = GetComponentsInChildren<Stairs>();
		foreach (Stairs s in stairs)
		{
			m_Stairs.Add(s);
		}

		m_CharactersNearStairs = new Dictionary<Character, Stairs>();
	}

	public void AddCharacterNearStairs(Character character, Stairs stairs)
	{
		if (!m_CharactersNearStairs.ContainsKey(character))
		{
			m_CharactersNearStairs.Add(character, stairs);
		}
		else
		{
			// A repeated add overwrites, so each character maps to at most one stairs.
			m_CharactersNearStairs[character] = stairs;
		}
	}

	public void RemoveCharacterNearStairs(Character character, Stairs stairs)
	{
		// Removes only if the recorded stairs match, so leaving one stairs cannot erase an entry
		// already replaced by another.
		if (m_CharactersNearStairs.ContainsKey(character) &&
		    m_CharactersNearStairs[character] == stairs)
		{
			m_CharactersNearStairs.Remove(character);
		}
	}

	public bool StairsClicked(Vector2 contact)
	{
		return FindClickedStairs(contact) != null;
	}

	public bool IsNearStairs(Character character)
	{
		return m_CharactersNearStairs.ContainsKey(character);
	}

	public Stairs FindClickedStairs(Vector2 contact)
	{
		foreach (Stairs stairs in m_Stairs)
		{
			// Returns the first overlapping stairs in child order, or null when none is hit.
			if (stairs.collider2D.OverlapPoint(contact))
			{
				return stairs;
			}
		}
		
		return null;
	}
	
	public bool AreClickedStairsNotClosestStairs(Stairs clickedStairs, Character character)
	{
		// The indexer throws KeyNotFoundException for a character with no entry, so call this only
		// after IsNearStairs is true.
		return m_CharactersNearStairs[character] != clickedStairs;
	}

	public void UseStairs(Character character, Stairs target)
	{
		character.transform.parent.transform.position = target.transform.position - new Vector3(0.0f, 1.0f, 0.0f) * target.transform.localScale.y * 0.5f;
	}
};
