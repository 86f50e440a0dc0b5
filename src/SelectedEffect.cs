using UnityEngine;

public class SelectedEffect : BaseClass 
{

	public float m_RotationSpeed = 1.0f;

    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
        // Degrees per frame, so the spin speed depends on frame rate.
        transform.Rotate (0,0, m_RotationSpeed);
    } 
}
