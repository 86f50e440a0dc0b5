/*
 * A plane that flies along a Bézier curve built from Node0, Node1 and onward under the sibling
 * Path object. A controller trigger makes it usable. Interacting walks the character to it and
 * fills a timer, then hides the character, starts GameManager's alternative win and sets
 * m_IsFlying. From then on FixedUpdate moves it along the curve, turning at most one degree per
 * step, and calls Win once the end is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Plane : Controllable
{
  protected BezierCurve m_Curve;
  protected bool m_IsFlying;
  protected float m_DistanceElapsed;

  // Use this for initialization
  private void Awake()
  {
    Transform path = transform.parent.FindChild("Path");
    
    IList<Vector2> nodes = new List<Vector2>();
    
    uint i = 0;
    Transform node = null;
    // Nodes are read in order until the first missing index, so a gap in the numbering ends the
    // path there; positions lose z when stored as Vector2.
    do
    {
      node = path.transform.FindChild("Node" + i);
      if (node)
      {
        nodes.Add(node.position);
        ++i;
      }
    }
    while (node);
    m_Curve = new BezierCurve(nodes);
    m_DistanceElapsed = 0;
  }

  private void Start()
  {
    InitializeInteractiveObject();
    Subscribe();
  }

  protected override bool IsCompatible(Character character)
  {
    return true;
  }

  protected override bool HasNeededTools(Character character)
  {
    return true;
  }

  public override Material GetActionIcon(Character character)
  {
    return Core.Instance.GetActionIcon(Core.ActionType.PLANE_IN);
  }

  public override void UpdateActionIcon(Character character)
  {
    SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.PLANE_IN));
  }

  public override bool Interact(Character character)
  {
    CharacterControl characterControl = GetCharacterControl(character);
    if (characterControl.IsWaitingForOrder())
    {
      characterControl.OnDoubleClick(transform.position);
      characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
      characterControl.SetNextMovement(CharacterControl.Movement.CRACK_PANEL_BOARD);
      m_TimerCurrent = 0;
    }
    else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.CRACK_PANEL_BOARD)
    {
      if (m_TimerCurrent == 0)
      {
        character.ShowTimer();
        character.Animator.SetBool("BackUsing", true);
        HideActionIcon();
      }
      m_TimerCurrent += Time.deltaTime;
      if (m_TimerCurrent < m_TimerMax)
      {
        character.UpdateTimer(m_TimerCurrent, m_TimerMax);
      }
      else
      {
        m_IsActive = false;
        character.Animator.SetBool("BackUsing", false);
        m_IsFlying = true;
        character.Hide();
        Singleton<GameManager>.Instance.StartAlternativeWin();
        Singleton<SoundManager>.Instance.Stop("Sound_Boucle_Boing_Ready");
        Singleton<SoundManager>.Instance.Play("Sound_Decollage_Boing");
        m_TimerCurrent = 0;
        return false;
      }
    }
    return true;
  }

  public override void OnControllerTrigger()
  {
    // Sets m_IsActive so the plane can be used; Interact stops the ready loop at takeoff.
    m_IsActive = true;
    // Start a Sound loop
    Singleton<SoundManager>.Instance.Play("Sound_Boucle_Boing_Ready");
  }

  protected override void FixedUpdate()
  {
    UpdateActionIconScale();

    // Flying needs both flags. At 0.2 units per fixed step, a 40-unit path takes 200 physics
    // steps.
    if (Singleton<GameManager>.Instance.IsPlayingAlternativeWin()
      && m_IsFlying)
    {
      Move(0.2f);
      if (HasReachedPathEnd())
      {
		Singleton<SoundManager>.Instance.Stop("Sound_Decollage_Boing");
        Singleton<GameManager>.Instance.Win();
      }
    }
  }

  public void Move(float speed)
  {
    float pathLength = m_Curve.Length();
    // The curve parameter is distance over length, from 0 to 1, and the heading is taken before
    // moving.
    Vector2 direction = m_Curve.GetDerivative(m_DistanceElapsed / pathLength);
    LookAtNextTarget(direction);
    // Clamping to exactly pathLength is what lets HasReachedPathEnd compare floats with ==.
    m_DistanceElapsed = Mathf.Min(m_DistanceElapsed + speed, pathLength);
    Vector2 position = m_Curve.GetVertex(m_DistanceElapsed / pathLength);
    transform.position = new Vector3(position.x, position.y, transform.position.z);
  }

  protected void LookAtNextTarget(Vector2 direction)
  {
    float rotationSpeed = 1.0f;
    // Vector2.Angle is unsigned, so the sign of the cross product's z restores the turn direction.
    // The turn is capped at rotationSpeed degrees: a 30 degree gap turns by 1.
    float angle = Vector2.Angle(transform.right, direction);
    if(Vector3.Cross(transform.right, direction).z < 0) angle *= -1.0f;
    float rotationSense = Mathf.Min(Mathf.Abs(angle), rotationSpeed) * Mathf.Sign(angle) * -1;
    Vector2 newDirection = Quaternion.AngleAxis(rotationSense, Vector3.back) * transform.right;
    // Resetting to identity makes FromToRotation start from world right, so the result is an
    // absolute rotation to the new heading.
    transform.rotation = Quaternion.identity;
    transform.rotation = Quaternion.FromToRotation(transform.right, newDirection);
  }
  
  public bool IsLookingAtTarget(Vector2 direction)
  {
    float minimumDotProduct = 0.95f;
    // For a unit direction, 0.95 accepts headings within about 18 degrees.
    return Vector2.Dot(transform.right , direction) > minimumDotProduct;
  }

  public bool HasReachedPathEnd()
  {
    return m_DistanceElapsed == m_Curve.Length();
  }
}
