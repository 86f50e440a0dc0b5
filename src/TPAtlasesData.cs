/*
 * TPFlags is a serializable name, amount and unit record; TPAtlasesData keeps a static map from
 * atlas name to path.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TPFlags {
	public string	name;
	public int 		amount;
	public IngredientUnit unit;			
}

[ExecuteInEditMode]
public class TPAtlasesData {
	public static Dictionary<string, string> registerAtlases = new Dictionary<string, string>();
	
	public static void AddAtlasInfo( string atlas, string path ) {
		// Dictionary.Add throws if the atlas name is already registered.
		registerAtlases.Add( atlas, path );
	}
	
	public static string getAtlasPath( string AtlasName )  {
		if( registerAtlases.ContainsKey( AtlasName ) )
			return registerAtlases[ AtlasName ];
		// Unknown names give an empty string rather than an exception.
		return string.Empty;
	}
}
