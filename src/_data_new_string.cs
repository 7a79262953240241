/*
 * Asset type, created as newStringData, with the same layout as the sprite-based character data,
 * but each image is stored as a string instead of a Sprite reference.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "newDataObj", menuName = "newStringData")]
public class _data_new_string : ScriptableObject
{
    public List<string> ModifiableImages;
    public List<string> AdditionalImages;

    [Header("Sprites for main buttons")]
    public List<string> MainButtonImages;
    [Header("Sprites for the secondary buttons")]
    public List<string> SecondaryButtonImages;

    public int CategoryNo;
    [Header("How many in the category")]
    public List<int> Decals;

    [Header("Defaults")]
    public List<int> Defaults;
}
