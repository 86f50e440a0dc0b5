/*
 * Shows a sound toggle on the pause screen. Its first child's renderer carries two materials, and
 * setting IsSoundOn makes one fully opaque and the other fully transparent. Awake seeds the state
 * from SoundManager.IsMusicOn through the property, so the materials match from the start, and
 * callers hit-test it with IsClicked.
 */
using UnityEngine;

public class PauseScreenButtonSound : BaseClass
{
    // Member Data
    protected bool m_IsSoundOn;
    protected Renderer m_Icon;

    // Member Methods
      public PauseScreenButtonSound()
    {}

    protected void    Awake()
    {
        m_Icon = transform.GetChild(0).renderer;
        IsSoundOn = SoundManager.IsMusicOn;
    }

    public bool IsClicked(Vector2 contact) { return collider2D.OverlapPoint(contact); }

    public bool IsSoundOn
    {
        get { return m_IsSoundOn; }
        set {
            m_IsSoundOn = value;
            ChangeMaterial();
        }
    }

    protected void ChangeMaterial()
    {
        // Material 0 is visible while sound is on and material 1 while it is off; only the alpha
        // changes.
        if (!m_IsSoundOn) {
            ChangeMaterialVisibility(m_Icon.renderer.materials[0], 0.0f);
            ChangeMaterialVisibility(m_Icon.renderer.materials[1], 1.0f);
        }
        else
        {
            ChangeMaterialVisibility(m_Icon.renderer.materials[0], 1.0f);
            ChangeMaterialVisibility(m_Icon.renderer.materials[1], 0.0f);
        }
    }

    protected void ChangeMaterialVisibility(Material material, float alpha) {
        Color color = material.color;
        color.a = alpha;
        material.color = color;
    }
}
