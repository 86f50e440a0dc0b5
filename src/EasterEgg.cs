using UnityEngine;

public class EasterEgg : MonoBehaviour
{
  // Use this for initialization
  private void Start()
  {
  }

  // Update is called once per frame
  private void Update()
  {
  }

  /// <summary>
  /// True when the world point lies inside this object's 2D collider.
  /// </summary>
  public bool ClickedOn(Vector2 target)
  {
    return collider2D.OverlapPoint(target);
  }

  public void Play()
  {
  }
}
