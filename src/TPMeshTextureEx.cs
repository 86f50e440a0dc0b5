using UnityEngine;
using TexturePacker;

/// <summary>
/// Unity adds TPHelper alongside, since this component requires it.
/// </summary>
[RequireComponent( typeof( TPHelper ) )]
public class TPMeshTextureEx : TPMeshTexture {
  /*
  It's a good idea to use wrapper classes for your sprites like this.
  It allows you define everything is Unity (prefabs, attributes, gui)
  */
}
