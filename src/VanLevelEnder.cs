/*
 * A getaway van that ends the level. A character starts it by holding the action for m_TimerMax
 * seconds; the character is then hidden and the van is flagged as flying. While the game runs,
 * each FixedUpdate moves the van 0.1 distance units along a Bézier curve built in Awake. The same
 * step turns the van up to one degree toward the curve's direction. GameManager.Win is called once
 * the van is at the end of the path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CommandElements;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class VanLevelEnder : InteractiveObject
{
    // Protected members
    protected BezierCurve m_Curve;
    protected bool m_IsFlying;
    protected float m_DistanceElapsed;

    // Private members
    private void Awake()
    {
        // The path is a sibling named "Path" under the van's parent.
        Transform path = transform.parent.FindChild("Path");

        IList<Vector2> generatingVertices = new List<Vector2>();

        uint index = 0;
        Transform nodeTransform = null;
        // Nodes are read as Node0, Node1, … in order, and the first missing number ends the list.
        // With Node0, Node1 and Node3, only two points are used.
        do
        {
            nodeTransform = path.transform.FindChild("Node" + index);
            if (nodeTransform)
            {
                // The 3D position is narrowed to Vector2, so node depth plays no part in the
                // curve.
                generatingVertices.Add(nodeTransform.position);
                ++index;
            }
        }
        while (nodeTransform);

        m_Curve = new BezierCurve(generatingVertices);

        m_DistanceElapsed = 0.0f;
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
        return Core.Instance.GetActionIcon(Core.ActionType.VAN_IN);
    }

    public override void UpdateActionIcon(Character character)
    {
        SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.VAN_IN));
    }

    public override bool Interact(Character character)
    {
        CharacterControl charControl = GetCharacterControl(character);

        if (charControl.IsWaitingForOrder())
        {
            charControl.OnDoubleClick(transform.position);
            charControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
            // This van reuses the CRACK_PANEL_BOARD movement as its starting action.
            charControl.SetNextMovement(CharacterControl.Movement.CRACK_PANEL_BOARD);
            m_TimerCurrent = 0.0f;
        }
        else if (charControl.GetCurrentMovement() == CharacterControl.Movement.CRACK_PANEL_BOARD)
        {
            if (m_TimerCurrent == 0.0f)
            {
                character.ShowTimer();
                character.Animator.SetBool("BackUsing", true);
                SoundManager.Instance.Play("Sound_Demarrage_Van");
                // The action icon goes away as soon as the start begins, not when it ends.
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

                // From here on FixedUpdate drives the van; Interact has nothing further to do.
                m_IsFlying = true;

                // The character is hidden to show it is inside the van.
                character.Hide();

                m_TimerCurrent = 0.0f;
                return false;
            }
        }
        return true;
    }

    protected override void FixedUpdate()
    {
        UpdateActionIconScale();

        if (GameManager.Instance.IsRunning() &&
            m_IsFlying)
        {
            // The speed is per fixed step, so the van covers 0.1 units per physics tick whatever
            // the frame rate.
            Move(0.1f);

            if (HasReachedPathEnd())
            {
                GameManager.Instance.Win();
            }
        }
    }
    /// <summary>
    /// Distance along the curve is turned into the curve parameter by dividing by its length.
    /// Example: with a length of 20 and 5 units covered, t is 0.25, and after the step the van is
    /// at 5.1/20 = 0.255. The direction is taken at the old position before moving.
    /// </summary>
    public void Move(float speed)
    {
        float length = m_Curve.Length();
        Vector2 derivative = m_Curve.GetDerivative(m_DistanceElapsed / length);
        LookAtNextTarget(derivative);

        // The clamp holds the distance exactly at the length at the end, which is what
        // HasReachedPathEnd compares against.
        m_DistanceElapsed = Mathf.Min(m_DistanceElapsed + speed, length);
        Vector2 vertex = m_Curve.GetVertex(m_DistanceElapsed / length);
        transform.position = new Vector3(vertex.x, vertex.y, transform.position.z);
    }
    /// <summary>
    /// Turns the van's right axis at most angleSpeed degrees per call toward direction.
    /// Vector2.Angle gives only 0 to 180, so the sign of the cross product's z tells which side the
    /// target is on.
    /// </summary>
    protected void LookAtNextTarget(Vector2 direction)
    {
        float angleSpeed = 1.0f;
        float realAngle = Vector2.Angle(transform.right, direction);

        if (Vector3.Cross(transform.right, direction).z < 0.0f)
        {
            realAngle *= -1.0f;
        }

        // Example: realAngle 30 gives correctAngle −1. Rotating −1 degree about Vector3.back is a
        // 1 degree counter-clockwise turn, toward a target lying counter-clockwise. A 0.4 degree
        // gap is closed in one step.
        float correctAngle = Mathf.Min(Mathf.Abs(realAngle), angleSpeed) * Mathf.Sign(realAngle) * -1.0f;

        Vector2 newOrientation = Quaternion.AngleAxis(correctAngle, Vector3.back) * transform.right;
        
        // Resetting first makes transform.right equal to world right, so FromToRotation below
        // yields the absolute rotation for the new orientation rather than a change stacked on the
        // old one.
        transform.rotation = Quaternion.identity;
        transform.rotation = Quaternion.FromToRotation(transform.right, newOrientation);
    }

    public bool IsLookingAtTarget(Vector2 direction)
    {
        // For a unit direction, 0.95 means within about 18 degrees of the van's facing.
        return Vector2.Dot(transform.right, direction) > 0.95f;
    }

    public bool HasReachedPathEnd()
    {
        // Exact float equality holds because Move clamps m_DistanceElapsed to the value returned
        // by Length.
        return m_DistanceElapsed == m_Curve.Length();
    }
}
