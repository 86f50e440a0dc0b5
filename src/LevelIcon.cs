/*
 * Wraps a level icon: it caches its Animator and the renderer of its "LevelIcon" child, mirrors
 * IsLocked and IsHidden into the Animator bools "Lock" and "Hide", and swaps the icon material in
 * SetIcon.
 */
using UnityEngine;

public class LevelIcon : BaseClass
{
	protected Animator m_Animator;
	protected Renderer m_LevelIcon;
	protected bool m_IsLocked;
	protected bool m_IsHidden;

	void Awake()
	{
		m_Animator = GetComponent<Animator>();
		m_LevelIcon = transform.FindChild( "LevelIcon" ).renderer;
	}
	
	public bool IsClicked( Vector2 contact )
	{
		// Only the collider is tested, so a locked or hidden icon still reports clicks.
		return collider2D.OverlapPoint( contact );
	}
	
	public bool IsLocked
	{
		set
		{
			m_IsLocked = value;
			m_Animator.SetBool( "Lock", m_IsLocked );
		}
		
		get { return m_IsLocked; }
	}
	
	public bool IsHidden
	{
		set
		{
			m_IsHidden = value;
			
			// Both branches pass the new value through, so "Hide" always equals m_IsHidden.
			if( m_IsHidden == false )
			{
				m_Animator.SetBool( "Hide", false );
			}
			else
			{
				m_Animator.SetBool( "Hide", true );
			}
		}
		
		get { return m_IsHidden; }
	}
	
	public void SetIcon( Material material )
	{
		m_LevelIcon.material = material;
	}
}
