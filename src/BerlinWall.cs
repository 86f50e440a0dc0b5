/*
 * Plays the wall's fall animation, smoke and sound once a collider named ColliderForBerlinWall
 * enters.
 */
using UnityEngine;

public class BerlinWall : BaseClass
{
  public BerlinWall()
  {

  }

  void OnTriggerEnter2D(Collider2D other)
  {
    if (other.name == "ColliderForBerlinWall" && !animation.isPlaying)
    {
      animation.Play("BerlinWall");
	  transform.parent.FindChild("Smoke").particleSystem.Play();
	  Singleton<SoundManager>.Instance.Play("Sound_Berlin_Wall_Fall");
    }
  }

  public void EndAnimation()
  {
    // Disabling the collider keeps the wall from triggering again.
    GetComponent<BoxCollider2D>().enabled = false;
	transform.parent.FindChild("Smoke").particleSystem.Stop();
  }
}
