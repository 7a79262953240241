/*
 * Asset type, created from the Create menu as charData, that holds a character's modifiable and
 * extra sprites, the sprites for its main and secondary buttons, a category count, and
 * per-category item counts and default choices.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "dataObj", menuName = "charData")]
public class _data : ScriptableObject
{
    public List<Sprite> ModifiableImages;
    public List<Sprite> AdditionalImages;

    [Header("Sprites for main buttons")]
    public List<Sprite> MainButtonImages;
    [Header("Sprites for the secondary buttons")]
    public List<Sprite> SecondaryButtonImages;

    public int CategoryNo;
    [Header("How many in the category")]
    public List<int> Decals;

    [Header("Defaults")]
    public List<int> Defaults;
}
