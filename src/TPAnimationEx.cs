using UnityEngine;
using TexturePacker;

/// <summary>
/// Unlike its siblings, this derives from MonoBehaviour and adds no members.
/// </summary>
public class TPAnimationEx : MonoBehaviour {
  /*
  It's a good idea to use wrapper classes for your sprites like this.
  It allows you define everything is Unity (prefabs, attributes, gui)
  */
}
