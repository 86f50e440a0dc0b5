/*
 * Enumerates four texture identifiers, one for play and three share variants.
 */
using UnityEngine;

public enum MyTextures
{
    play,
    t_share,
    f_share,
    b_share
}
