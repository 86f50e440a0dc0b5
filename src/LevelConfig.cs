/*
 * Holds one level's data: its index, scene, display name and icon material, a money amount with
 * two thresholds as its conditions, and the lists of allowed items and characters.
 */
using System.Collections.Generic;
using UnityEngine;

public struct LevelConfig 
{
    // Level Informations
    public int              m_Index;
    public string           m_Scene;
    public string           m_Name;
    public Material         m_Icon;

    // Conditions
    public uint             m_Money;
    public uint             m_ThresholdFirst;
    public uint             m_ThresholdSecond;

    // Restrictions
    public IList<Item>      m_ItemsAllowed;
    public IList<Item>      m_CharactersAllowed;
}
