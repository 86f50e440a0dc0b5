/*
 * An Engineer drives this digger along one of several curved routes, painting a drilled trail into
 * a ground mask as it goes. Interact is called repeatedly and steps through IDLE,
 * WAITING_FOR_TARGET, MOVING and back to IDLE. In IDLE the character walks to the machine and
 * fills a timer; when the timer is full, every path is highlighted and the character's parent is
 * hidden. IsClicked, called in WAITING_FOR_TARGET, stores the clicked path in m_SelectedPath, and
 * the next Interact call reads it. In MOVING the machine follows that path and carries the
 * character with it, then drops the character at the path's end position.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrillingMachine : InteractiveObject
{
	/// <summary>
	/// The states advance only in declaration order and wrap from MOVING back to IDLE.
	/// </summary>
	protected enum State
	{
		IDLE,
		WAITING_FOR_TARGET,
		MOVING
	}
	protected State m_StateCurrent;

	protected IList<DrillingMachinePath> m_Paths;
	protected DrillingMachinePath m_SelectedPath;

	protected Renderer m_DrilledGroundRenderer;
	protected Bounds m_DrilledGroundBounds;

	protected ParticleSystem m_Smoke;

	protected bool m_IsVisible;
	protected Animator m_Animator;

	private void Awake()
	{
		m_StateCurrent = State.IDLE;

		// Awake needs a child named "Smoke" and a sibling "Paths" under the parent; either missing
		// throws here.
		m_Smoke = transform.FindChild("Smoke").particleSystem;

		m_Paths = new List<DrillingMachinePath>();
		// Paths must be numbered without gaps from "Path0"; the loop stops at the first missing
		// index, so Path0, Path1, Path3 yields only two paths.
		Transform paths = transform.parent.FindChild("Paths");
		uint i = 0;
		Transform path = null;
		do
		{
			path = paths.transform.FindChild("Path" + i);

			if (path)
			{
				DrillingMachinePath drillingMachinePath = new DrillingMachinePath(path, transform);
				m_Paths.Add(drillingMachinePath);

				i++;
			}
		} while (path);

		InitializeDrilledGround();

		m_IsVisible = true;
		m_Animator = GetComponent<Animator>();
	}

	/// <summary>
	/// The result depends on state: the icon hit-test in IDLE, a path end zone in
	/// WAITING_FOR_TARGET, and always false while MOVING.
	/// </summary>
	public override bool IsClicked(Vector2 contact)
	{
		if (m_StateCurrent == State.IDLE)
		{
			return m_Icon.activeSelf && m_Icon.GetComponentInChildren<Collider2D>().OverlapPoint(contact);
		}
		else if (m_StateCurrent == State.WAITING_FOR_TARGET)
		{
			// This hit-test also records the choice: a miss stores null, so Interact keeps
			// waiting.
			m_SelectedPath = FindClickedPath(contact);
			return (m_SelectedPath != null);
		}
		return false;
	}

	protected override bool IsCompatible(Character character)
	{
		return character is Engineer;
	}

	protected override bool HasNeededTools(Character character)
	{
		return true;
	}

	public override Material GetActionIcon(Character character)
	{
		return Core.Instance.GetActionIcon(Core.ActionType.DRILL_IN);
	}

	public override void UpdateActionIcon(Character character)
	{
		SetActionIcon(Core.Instance.GetActionIcon(Core.ActionType.DRILL_IN));
	}

	/// <summary>
	/// Returns false only when the timer completes and when the path end is reached; every other
	/// call returns true.
	/// </summary>
	public override bool Interact(Character character)
	{
		SoundManager soundManager = SoundManager.Instance;
		CharacterControl characterControl = GetCharacterControl(character);

		if (m_StateCurrent == State.IDLE)
		{
			// This first call only orders the walk; the next movement, SET_TRAMPOLINE, selects the
			// timer branch on later calls.
			if (characterControl.IsWaitingForOrder())
			{
				characterControl.OnDoubleClick(transform.position);

				characterControl.SetLastInteractionPosition(transform.position);
				characterControl.SetCurrentMovement(CharacterControl.Movement.WALK_TO_OTHER_MOVEMENT);
				characterControl.SetNextMovement(CharacterControl.Movement.SET_TRAMPOLINE);
				m_TimerCurrent = 0.0f;
			}
			else if (characterControl.GetCurrentMovement() == CharacterControl.Movement.SET_TRAMPOLINE)
			{
				// An exact zero occurs only on the first timer frame after the reset above, so the
				// timer display and the animation start once.
				if (m_TimerCurrent == 0.0f)
				{
					character.ShowTimer();
					character.Animator.SetBool("BackUsing", true);
				}

				m_TimerCurrent += Time.deltaTime;

				if (m_TimerCurrent < m_TimerMax)
				{
					character.UpdateTimer(m_TimerCurrent, m_TimerMax);
					// The start-up sound begins once a quarter of the timer has passed; with
					// m_TimerMax 4 that is after 1 second, and the IsPlaying check keeps it from
					// restarting each frame.
					if (m_TimerCurrent >= m_TimerMax * 0.25f && !soundManager.IsPlaying("Sound_Demarrage_Foreuse"))
						soundManager.Play("Sound_Demarrage_Foreuse");
				}
				else
				{
					foreach(DrillingMachinePath drillingMachinePath in m_Paths)
					{
						drillingMachinePath.IsHighlighted = true;
					}

					character.Animator.SetBool("BackUsing", false);
					
					// The character is hidden while inside the machine and reactivated at the path
					// end.
					character.transform.parent.gameObject.SetActive(false);

					m_Smoke.Play();

					m_StateCurrent = State.WAITING_FOR_TARGET;

					return false;
				}
			}
		}
		else if (m_StateCurrent == State.WAITING_FOR_TARGET)
		{
			// m_SelectedPath is set only by IsClicked, so nothing happens here until a path end
			// zone has been clicked.
			if (m_SelectedPath != null)
			{
				foreach(DrillingMachinePath drillingMachinePath in m_Paths)
				{
					drillingMachinePath.IsHighlighted = false;
				}

				m_Animator.SetBool("Run", true);
				// This stops the movement loop that Update starts while the machine waits for a
				// target.
				soundManager.Stop("Sound_Boucle_Deplacement_Foreuse");
				soundManager.Play("Sound_Forage");

				// Fast forward stays locked for the whole trip and is unlocked only when the path
				// end is reached.
				GameManager.Instance.LockFastForward();

				m_StateCurrent = State.MOVING;
			}
		}
		else
		{
			// The distance per call scales with both frame time and time scale; Move may spend the
			// call turning instead of advancing.
			m_SelectedPath.Move(this, 5.0f * Time.timeScale * Time.deltaTime);

			UpdateDrilledGround();

			// The hidden character's parent follows the machine in x and y but keeps its own
			// depth.
			character.transform.parent.position = new Vector3(transform.position.x, transform.position.y, character.transform.parent.position.z);

			if (m_SelectedPath.HasReachedPathEnd(this))
			{
				soundManager.Stop("Sound_Forage");

				m_SelectedPath.SetCharacterToEndPosition(character);
				character.transform.parent.gameObject.SetActive(true);

				characterControl.SetCurrentMovement(CharacterControl.Movement.IDLE);

				// Clearing m_IsActive and returning to IDLE ends the use; m_SelectedPath is left
				// set.
				m_IsActive = false;

				m_Animator.SetBool("Run", false);

				GameManager.Instance.UnLockFastForward();

				m_StateCurrent = State.IDLE;

				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// The first path in list order whose end zone contains the point wins, or null if none does.
	/// </summary>
	protected DrillingMachinePath FindClickedPath(Vector2 contact)
	{
		foreach(DrillingMachinePath drillingMachinePath in m_Paths)
		{
			if (drillingMachinePath.IsEndZoneClicked(contact))
				return drillingMachinePath;
		}

		return null;
	}

	/// <summary>
	/// Clears the whole "_Mask" texture to alpha 0 and caches the ground bounds once, so later
	/// painting uses the bounds from Awake. SetPixels and Apply require a readable texture.
	/// </summary>
	protected void InitializeDrilledGround()
	{
		m_DrilledGroundRenderer = transform.parent.FindChild("DrilledGround").renderer;
		m_DrilledGroundBounds = m_DrilledGroundRenderer.bounds;

		Texture2D mask = m_DrilledGroundRenderer.material.GetTexture("_Mask") as Texture2D;
		int resolution = mask.width * mask.height;

		Color transparent = new Color (0.0f, 0.0f, 0.0f, 0.0f);
		Color[] pixels = new Color[resolution];
		
		for (int i = 0; i < resolution; i++)
			pixels[i] = transparent;
		
		mask.SetPixels(pixels);
		mask.Apply();
		
		m_DrilledGroundRenderer.material.SetTexture("_Mask", mask);
	}

	/// <summary>
	/// Marks every mask texel within a circle around the machine as opaque. The circle is first cut
	/// down to a texel rectangle clamped to the ground bounds. Example: 10x10 bounds from (0,0) on
	/// a 100x100 mask give 0.1 units per texel; a local x scale of 5 gives radius 1; the machine at
	/// (5,5) scans texels 40..60 on both axes.
	/// </summary>
	protected void UpdateDrilledGround()
	{
		Texture2D mask = m_DrilledGroundRenderer.material.GetTexture("_Mask") as Texture2D;

		Vector2 center = m_DrilledGroundBounds.center;
		Vector2 minCorner = center - (Vector2)m_DrilledGroundBounds.extents;
		Vector2 maxCorner = center + (Vector2)m_DrilledGroundBounds.extents;
		Vector2 boundsSize = maxCorner - minCorner;

		boundsSize.x /= mask.width;
		boundsSize.y /= mask.height;

		// The hole radius follows the machine's local x scale.
		float radius = transform.localScale.x * 0.2f;
		Vector2 holePosition = transform.position;

		Vector2 minPixel = Vector2.zero;
		Vector2 maxPixel = Vector2.zero;
		minPixel.x = Mathf.Max(minCorner.x, holePosition.x - radius);
		minPixel.y = Mathf.Max(minCorner.y, holePosition.y - radius);
		maxPixel.x = Mathf.Min(maxCorner.x, holePosition.x + radius);
		maxPixel.y = Mathf.Min(maxCorner.y, holePosition.y + radius);

		// This converts world positions to texel indices: the offset from the minimum corner,
		// divided by the bounds size, times the texture size, truncated.
		minPixel.x = (int)((minPixel.x - minCorner.x) / m_DrilledGroundBounds.size.x * mask.width);
		minPixel.y = (int)((minPixel.y - minCorner.y) / m_DrilledGroundBounds.size.y * mask.height);
		maxPixel.x = (int)((maxPixel.x - minCorner.x) / m_DrilledGroundBounds.size.x * mask.width);
		maxPixel.y = (int)((maxPixel.y - minCorner.y) / m_DrilledGroundBounds.size.y * mask.height);

		for (int y = (int)minPixel.y; y <= maxPixel.y; y++)
		{
			for (int x = (int)minPixel.x; x <= maxPixel.x; x++)
			{
				Vector2 grassPosition = minCorner + new Vector2(x * boundsSize.x, y * boundsSize.y);
				float sqrDistance = Vector2.SqrMagnitude(grassPosition - holePosition);

				if (sqrDistance <= radius * radius)
				{
					Color color = mask.GetPixel(x, y);

					float distance = Mathf.Sqrt(sqrDistance);
					float alpha = 1.0f;
					
					// Alpha is only raised, never lowered, so earlier trail stays drilled.
					if (color.a < alpha)
					{
						color.a = alpha;
						mask.SetPixel(x, y, color);
					}
				}
			}
		}

		mask.Apply();

		m_DrilledGroundRenderer.material.SetTexture("_Mask", mask);
	}

	/// <summary>
	/// Once the timer completes, the machine can no longer be cancelled until it returns to IDLE.
	/// </summary>
	public override bool IsCancellable()
	{
		return (m_StateCurrent == State.IDLE);
	}

	/// <summary>
	/// The path highlights are toggled only when a glowing version exists.
	/// </summary>
	public override void ShowPreparationGlow()
	{
		if (m_GlowingVersion)
		{
			m_GlowingVersion.SetActive(true);

			foreach(DrillingMachinePath drillingMachinePath in m_Paths)
			{
				drillingMachinePath.IsHighlighted = true;
			}
		}
	}
	
	public override void HidePreparationGlow()
	{
		if (m_GlowingVersion)
		{
			m_GlowingVersion.SetActive(false);

			foreach(DrillingMachinePath drillingMachinePath in m_Paths)
			{
				drillingMachinePath.IsHighlighted = false;
			}
		}
	}

	public bool IsVisible
	{
		get
		{
			return m_IsVisible;
		}
		set
		{
			// Acts only on a change of value; hiding also disables this object's own 2D collider
			// so it can't be hit.
			if (m_IsVisible != value)
			{
				m_IsVisible = value;

				if (m_IsVisible)
				{
					m_Animator.SetBool("Hide", false);
					collider2D.enabled = true;
				}
				else
				{
					m_Animator.SetBool("Hide", true);
					collider2D.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// While waiting for a target, this chains the movement loop onto the start-up sound once that
	/// sound is close to finishing, unless the loop is already playing.
	/// </summary>
	protected void Update()
	{
		if (m_StateCurrent == State.WAITING_FOR_TARGET)
		{
			SoundManager soundManager = SoundManager.Instance;

			if (!soundManager.IsPlaying("Sound_Boucle_Deplacement_Foreuse")
			    && soundManager.IsPlaying("Sound_Demarrage_Foreuse")
			    && soundManager.IsCloseToFinish("Sound_Demarrage_Foreuse"))
			{
				soundManager.Play("Sound_Boucle_Deplacement_Foreuse");
			}
		}
	}

	/// <summary>
	/// Only the start-up sound is stopped here.
	/// </summary>
	public override void StopSounds()
	{
		SoundManager soundManager = SoundManager.Instance;
		soundManager.Stop("Sound_Demarrage_Foreuse");
	}
}
