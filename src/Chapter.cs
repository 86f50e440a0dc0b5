/*
 * Plain data holder for a chapter: its name, icon material and level names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chapter {
	#region Attributes
	public	string				m_Name;
	public  Material			m_Icon;
	public	IList<string>		m_LevelsName;
	#endregion Attributes
}
