using UnityEngine;
using TexturePacker;

/// <summary>
/// Unlike TPMeshTextureEx, this does not require a TPHelper component.
/// </summary>
public class TPMeshTextureNoHelperEx : TPMeshTexture {
  /*
  It's a good idea to use wrapper classes for your sprites like this.
  It allows you define everything is Unity (prefabs, attributes, gui)
  */
}
