/*
 * Passes any character found on the entering collider's object or its children to
 * GameManager.OnCharacterReachVan.
 */
using UnityEngine;

public class Van : BaseClass
{
	void OnTriggerEnter2D(Collider2D other)
    {
        Character character = other.gameObject.GetComponentInChildren<Character>();
        if (character)
        {
            GameManager.Instance.OnCharacterReachVan(character);
        }
    }
}
