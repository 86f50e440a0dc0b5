/*
 * A plain data holder for a shop item. It stores display texts, cost, icon and picture materials,
 * an animation object, uniqueness and stacking flags, a tag, and Users. Users is a bit mask of the
 * character types that may use the item.
 */
using UnityEngine;

public class Item
{
	protected string m_Name;
	protected string m_Description;
	protected string m_DescriptionOther;
	protected int m_Users;
	/// <summary>
	/// Cost is unsigned, and the shop compares it directly against the current money to decide
	/// whether an item is affordable.
	/// </summary>
	protected uint m_Cost;
	protected Material m_Icon;
	protected Material m_Picture;
	/// <summary>
	/// One animation object is shared per item; ItemDescription reparents and activates it when the
	/// item is shown.
	/// </summary>
	protected GameObject m_Animation;
	protected bool m_IsUnique;
	protected bool m_IsStackable;
	protected uint m_StackMaximum;
	protected bool m_IsInGameClickable;
	protected int m_Tag;
	
	public Item ()
	{
	}
	
	public bool IsCompatible( Core.CharacterType characterType )
	{
		// This is true when any bit of the character type's value is also set in m_Users. For
		// example, Users 5 (binary 101) with a type value of 4 gives 4, so the item is compatible;
		// with a type value of 2 it gives 0, so it is not. A Users of 0 matches no type, which
		// ItemDescription handles separately.
		return ( ( m_Users & (int)characterType ) != 0 );
	}

	public string Name
	{
		set { m_Name = value; }
		get { return m_Name; }
	}
	
	public string Description
	{
		set { m_Description = value; }
		get { return m_Description; }
	}

	public string DescriptionOther
	{
		set { m_DescriptionOther = value; }
		get { return m_DescriptionOther; }
	}
	
	public int Users
	{
		set { m_Users = value; }
		get { return m_Users; }
	}
	
	public uint Cost
	{
		set { m_Cost = value; }
		get { return m_Cost; }
	}
	
	public Material Icon
	{
		set { m_Icon = value; }
		get { return m_Icon; }
	}

	public Material Picture
	{
		set { m_Picture = value; }
		get { return m_Picture; }
	}
	
	public GameObject Anim
	{
		set { m_Animation = value; }
		get { return m_Animation; }
	}
	
	public bool IsUnique
	{
		set { m_IsUnique = value; }
		get { return m_IsUnique; }
	}
	
	public bool IsStackable
	{
		set { m_IsStackable = value; }
		get { return m_IsStackable; }
	}
	
	public uint StackMaximum
	{
		set { m_StackMaximum = value; }
		get { return m_StackMaximum; }
	}
	
	public bool IsInGameClickable
	{
		set { m_IsInGameClickable = value; }
		get { return m_IsInGameClickable; }
	}
	
	public int Tag
	{
		set { m_Tag = value; }
		get { return m_Tag; }
	}
}
