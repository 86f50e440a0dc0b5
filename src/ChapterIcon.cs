/*
 * Caches the "Lock" and "Chapter" child objects and the Animator in Awake, holds one Chapter, and
 * drives the Animator's "Lock" and "Select" booleans from the IsLocked and IsSelected setters.
 * Chapter should be assigned before IsLocked is set, because unlocking copies the chapter's name
 * and icon material into the "Chapter" child. IsClicked only reports a hit for an unlocked icon
 * that has a chapter.
 */
using UnityEngine;

public class ChapterIcon : BaseClass
{
	protected GameObject m_LockGameObject;
	protected GameObject m_ChapterGameObject;
	protected Animator m_Animator;
	
	protected bool m_IsLocked;
	protected bool m_IsSelected;

	protected Chapter m_Chapter;
	
	void Awake ()
	{
		// The setters below use these cached references, so they must not run before Awake has
		// found the children.
		m_LockGameObject = transform.FindChild( "Lock" ).gameObject;
		m_ChapterGameObject = transform.FindChild( "Chapter" ).gameObject;
		m_Animator = GetComponent<Animator>();
	}
	
	public bool IsClicked( Vector2 contact )
	{
		// A missing chapter or a locked icon never counts as clicked, even when the point overlaps
		// the 2D collider.
		return ( m_Chapter != null && IsLocked == false ) && collider2D.OverlapPoint( contact );
	}
	
	public Chapter Chapter
	{
		set
		{
			if( m_Chapter != value )
			{
				m_Chapter = value;
			}
		}
		
		get { return m_Chapter; }
	}
	
	public bool IsLocked
	{
		set
		{
			m_IsLocked = value;
			
			// Without a chapter the else branch runs for both values, so an empty slot always
			// shows as locked.
			if( m_Chapter != null && m_IsLocked == false )
			{
				m_Animator.SetBool( "Lock", false );
				
				m_ChapterGameObject.transform.FindChild( "Chapter_Name" ).GetComponent<TextMesh>().text = m_Chapter.m_Name;
				m_ChapterGameObject.transform.FindChild( "Chapter_Icon" ).renderer.material = m_Chapter.m_Icon;
			}
			else
			{
				m_Animator.SetBool( "Lock", true );
			}
		}
		
		get { return m_IsLocked; }
	}
	
	public bool IsSelected
	{
		set
		{
			m_IsSelected = value;
			
			// With no chapter assigned the else branch runs for both values, so "Select" is set
			// true even when value is false.
			if( m_Chapter != null && m_IsSelected == false )
			{
				m_Animator.SetBool( "Select", false );
			}
			else
			{
				m_Animator.SetBool( "Select", true );
			}
		}
		
		get { return m_IsSelected; }
	}
}
