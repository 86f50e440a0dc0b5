/*
 * Caches the Animators of the children "Dollar0" to "Dollar2" and sets their "Highlight" bool by
 * index; only indices 0 to 2 are valid.
 */
using UnityEngine;

public class LevelEndDollars : BaseClass
{
	protected Animator[] m_Dollars;

	void Awake()
	{
		m_Dollars = new Animator[3];

		for( int i = 0; i < 3; i++ )
		{
			m_Dollars[i] = transform.FindChild( "Dollar" + i ).GetComponent<Animator>();
		}
	}

	public void AnimDollar( int dollarIndex )
	{
		m_Dollars[dollarIndex].SetBool( "Highlight", true );
	}

	public void HideDollar( int dollarIndex )
	{
		m_Dollars[dollarIndex].SetBool( "Highlight", false );
	}
}
