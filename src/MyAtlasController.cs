/*
 * Loads the TutorialAtlasMaterial resource on first access and caches it; if loading yields null,
 * later accesses retry.
 */
using UnityEngine;

using TexturePacker;

public class MyAtlasController{
	private static Material _atlasMaterial;
	
	public static Material atlasMaterial{
		get{
			if(_atlasMaterial == null)
				_atlasMaterial = Resources.Load("TutorialAtlasMaterial") as Material;
		
			return _atlasMaterial;
		}
	}
}
