/*
 * Asset type, created as ringData, that holds a ring's front and back sprites, big and small stone
 * sprites, and secondary button sprites.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "dataObj", menuName = "ringData")]
public class _data_ring : ScriptableObject
{
    [Header("Resources")]
    public List<Sprite> FrontSprites;
    public List<Sprite> BackSprites;
    public List<Sprite> BigStones;
    public List<Sprite> SmallStones;
    [Header("Buttons")]
    public List<Sprite> SecondaryButtons;
}
