/*
 * Reports how many contacts are down, the first contact's position and the pinch length.
 */
using UnityEngine;

public interface IDeviceInputReader
{
    bool HasOneContact();
    bool HasTwoContacts();

    Vector3 GetFirstContactPosition();
    float   GetPinchLength();
}
