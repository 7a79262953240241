/*
 * Asset type, created as ringDataString, with the same lists as the sprite-based ring data, but
 * each entry is stored as a string instead of a Sprite.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu (fileName = "ringDataObj", menuName = "ringDataString")]
public class _data_ring_string : ScriptableObject
{
    [Header("Resources")]
    public List<string> FrontSprites;
    public List<string> BackSprites;
    public List<string> BigStones;
    public List<string> SmallStones;
    [Header("Buttons")]
    public List<string> SecondaryButtons;
}
