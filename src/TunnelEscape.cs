using UnityEngine;

public class TunnelEscape : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        
	}
	
	// Update is called once per frame
	void Update () 
	{
    
	}

    /// <summary>
    /// Any 2D trigger entering this one wins the level, whatever object it is.
    /// </summary>
    void OnTriggerEnter2D()
    {
        Singleton<GameManager>.Instance.Win();
    }
}
