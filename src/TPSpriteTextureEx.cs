using UnityEngine;

using TexturePacker;

public class TPSpriteTextureEx : TPSpriteTexture {
	/// <summary>
	/// Shown in the inspector because TPFlags is marked serializable.
	/// </summary>
	public TPFlags flags;
  /*
  It's a good idea to use wrapper classes for your sprites like this.
  It allows you define everything is Unity (prefabs, attributes, gui)
  */
}
