/*
 * A character whose action icons change while climbing: every nearby object refreshes its icon,
 * but trampoline bottoms and stairs are then hidden again.
 */
using UnityEngine;

public class Chacker : Character
{
  protected ChackerControl m_CharacterControl;

  // Use this for initialization
  private void Start()
  {
    m_CharacterType = (int)(CharacterTypes.CHACKER);
    // Cached for the IsClimbing check below, so a ChackerControl must sit on the same object.
    m_CharacterControl = transform.GetComponent<ChackerControl>();
  }

  // Update is called once per frame
  void Update()
  {
  }

  public override Core.CharacterType GetType()
  {
    return Core.CharacterType.CHACKER;
  }

  public override void UpdateSurroundingObjectsActionIcons()
  {
    if (m_CharacterControl.IsClimbing())
    {
      foreach (InteractiveObject surroundingObject in m_SurroundingInteractiveObjects)
      {
        surroundingObject.UpdateActionIcon(this);
        // Refreshing first and hiding afterwards leaves these two types hidden whatever
        // UpdateActionIcon set.
        if (surroundingObject is Trampoline_Bottom || surroundingObject is Stairs)
        {
          surroundingObject.HideActionIcon();
        }
      }
    }
    else
    {
      foreach (InteractiveObject surroundingObject in m_SurroundingInteractiveObjects)
      {
        surroundingObject.UpdateActionIcon(this);
      }
    }
  }
}
