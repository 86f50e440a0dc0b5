/*
 * Gives lazy access to one T per type: the first read of Instance searches the scene and caches
 * the result in a static field per T. If none is found, it logs an error and returns null.
 */
using UnityEngine;

public class Singleton<T> : BaseClass where T : BaseClass 
{
    protected static T m_Instance = null;
 
    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = (T) FindObjectOfType(typeof(T));
				
				if(m_Instance == null)
				{
					Debug.LogError("An instance of " + typeof(T) + " is needed in " + 
						"the scene, but there is none."); 
				}
            }
 
            return m_Instance;
        }
    }
}
