/*
 * Shows a two-state light by pointing the mesh UVs at the left (red) or right (green) half of its
 * texture; each controller trigger flips LightOn, starting from red.
 */
using UnityEngine;

public class AirportLight : Controllable
{
  protected bool m_LightOn;

  // Use this for initialization
  private void Awake()
  {
    SetLightRed();
  }

  private void Start()
  {
    InitializeInteractiveObject();
    Subscribe();
  }

  public override void OnControllerTrigger()
  {
    LightOn = !LightOn;
  }

  public void SetLightGreen()
  {
    // Needs a mesh with at least four UVs; red uses u from 0 to 0.5 and green from 0.5 to 1, with
    // the same corner order.
    Mesh mesh = GetComponent<MeshFilter>().mesh;
    Vector2[] uv = mesh.uv;
    uv[0] = new Vector2(0.5f, 0.0f);
    uv[1] = new Vector2(1.0f, 1.0f);
    uv[2] = new Vector2(1.0f, 0.0f);
    uv[3] = new Vector2(0.5f, 1.0f);
    mesh.uv = uv;
  }

  public void SetLightRed()
  {
    Mesh mesh = GetComponent<MeshFilter>().mesh;
    Vector2[] uv = mesh.uv;
    uv[0] = new Vector2(0.0f, 0.0f);
    uv[1] = new Vector2(0.5f, 1.0f);
    uv[2] = new Vector2(0.5f, 0.0f);
    uv[3] = new Vector2(0.0f, 1.0f);
    mesh.uv = uv;
  }

  public bool LightOn
  {
    set
    {
      m_LightOn = value;
      if(m_LightOn)
        SetLightGreen();
      else
        SetLightRed();
    }
    get
    {
      return m_LightOn;
    }
  }
}
