/*
 * Makes an object pulse by scaling its x and y between 95% and 105% of their starting size over a
 * repeating two-second cycle, with z held at 1.
 */
using UnityEngine;

public class PulsingButton : BaseClass
{
    // Attributes
    protected Vector3 m_ScaleMin;
    protected Vector3 m_ScaleMax;
    protected float m_ScalePercentageMax;

    protected float m_AnimationCurrent;
    protected float m_AnimationDuration;
    protected float m_AnimationDurationHalf;

    // Methods

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        m_ScalePercentageMax = 0.05f;
        // Both bounds force z to 1; an x scale of 2 gives a range of 1.9 to 2.1.
        m_ScaleMin = new Vector3(0, 0, 1.0f) + (Vector3)((Vector2)transform.localScale * (1.0f - m_ScalePercentageMax));
        m_ScaleMax = new Vector3(0, 0, 1.0f) + (Vector3)((Vector2)transform.localScale * (1.0f + m_ScalePercentageMax));

        m_AnimationCurrent = 0.0f;
        m_AnimationDurationHalf = 1.0f;
        m_AnimationDuration = m_AnimationDurationHalf * 2.0f;
    }

    // Update is called once per frame
    void Update()
    {
        m_AnimationCurrent += Time.deltaTime;
        if (m_AnimationCurrent >= m_AnimationDuration)
        {
            m_AnimationCurrent -= m_AnimationDuration;
        }

        // The ratio falls from 1 to 0 and back over each cycle: 1 (max) at 0 s, 0 (min) at 1 s,
        // and 1 again at 2 s.
        float ratio = Mathf.Abs((m_AnimationCurrent - m_AnimationDurationHalf) / m_AnimationDurationHalf);

        transform.localScale = Vector3.Lerp(m_ScaleMin, m_ScaleMax, ratio);
    }
}
