using UnityEngine;
using System.Collections.Generic;


public class BaseClass : MonoBehaviour
{
    public I GetInterfaceComponent<I>() where I : class
    {
        return GetComponent(typeof(I)) as I;
    }

    /// <summary>
    /// Scans every MonoBehaviour in the scene and lists each one that implements the interface; this
    /// is costly and best kept out of per-frame code.
    /// </summary>
    public static List<I> FindObjectsOfInterface<I>() where I : class
    {
        MonoBehaviour[] monoBehaviours = FindObjectsOfType<MonoBehaviour>();
        List<I> list = new List<I>();

        foreach (MonoBehaviour behaviour in monoBehaviours)
        {
            I component = behaviour as I;
            if (component != null)
                list.Add(component);
        }

        return list;
    }
}
