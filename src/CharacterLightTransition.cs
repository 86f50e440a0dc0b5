/*
 * Lights an object with a room's spotlight while it stays inside this trigger, and tells
 * LightManager when objects on other layers enter or leave. Entering adds the object's layer to
 * the spotlight's culling mask and exiting removes it.
 */
using UnityEngine;
using Common;

public class CharacterLightTransition : MonoBehaviour {


    public Light m_RoomSpotLight;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter2D( Collider2D other ) {
        int characterNumber = GetCharacterNumberFromCollider2D(other);

        // Objects on this trigger's own layer are ignored.
        if (other.gameObject.layer != gameObject.layer ) {
            AddToCullingMask(other.gameObject.layer);
            Singleton<LightManager>.Instance.FromOutsideToInside(characterNumber, other.gameObject.layer);
        }
    }

    void OnTriggerExit2D( Collider2D other ) {
        int characterNumber = GetCharacterNumberFromCollider2D(other);

        if (other.gameObject.layer != gameObject.layer) {
            RemoveFromCullingMask(other.gameObject.layer);
            Singleton<LightManager>.Instance.FromInsideToOutside(characterNumber, other.gameObject.layer);
        }
    }

    void AddToCullingMask( int Layer ) {
        // Sets the bit for the layer: layer 9 adds 1 << 9 = 512 to the mask.
        m_RoomSpotLight.cullingMask |= 1 << Layer;
    }

    /// <summary>
    /// Clears the same bit again, leaving other layers' bits as they are.
    /// </summary>
    void RemoveFromCullingMask( int Layer ) {
        m_RoomSpotLight.cullingMask &= ~(1 << Layer);
    }

    /// <summary>
    /// Character1 to Character4 map to 1 to 4 and GuardMixte to 5; other layers give -1, which is
    /// still passed on to LightManager.
    /// </summary>
    int GetCharacterNumberFromCollider2D( Collider2D other ) {
        if (other.gameObject.layer == LayerMask.NameToLayer("Character1")) {
            return 1;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Character2")) {
            return 2;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Character3")) {
            return 3;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("Character4")) {
            return 4;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("GuardMixte")) {
            return 5;
        }
        return -1;
    }
}
