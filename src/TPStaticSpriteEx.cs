using UnityEngine;
using TexturePacker;

/// <summary>
/// Adds no members to TPStaticSprite; it only gives a separate component type.
/// </summary>
public class TPStaticSpriteEx : TPStaticSprite {
  /*
  It's a good idea to use wrapper classes for your sprites like this.
  It allows you define everything is Unity (prefabs, attributes, gui)
  */
}
