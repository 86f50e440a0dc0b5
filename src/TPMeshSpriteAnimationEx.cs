using UnityEngine;

using TexturePacker;

/// <summary>
/// Unity adds TPMeshTextureNoHelperEx alongside, since this component requires it.
/// </summary>
[RequireComponent( typeof( TPMeshTextureNoHelperEx ) )]
public class TPMeshSpriteAnimationEx : TPMeshSpriteAnimation {
  /*
  It's a good idea to use wrapper classes for your sprites like this.
  It allows you define everything is Unity (prefabs, attributes, gui)
  */
}
