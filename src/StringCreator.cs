/*
 * When the component starts, it rebuilds the string-based data asset from the sprite-based one.
 * Each sprite list becomes a list of "folder/spriteName" strings, and the other code loads those
 * strings with Resources.Load. CategoryNo, Decals and Defaults are copied across unchanged. Each
 * list is built in the same order as its source, so an index means the same item in both.
 */
using System.Collections.Generic;
using UnityEngine;

//asta creaza lista din data creator (dupa numaru de culori si nr de categorii - sa mearga singur) 
//_data_new_string == numele clasei in care ma duc


public class StringCreator : MonoBehaviour {

    //getez main button path + secondaryButton path
    public string ModifFolder, AddFolder, MainButtonFolder, SecButtonFolder;



	public _data_new_string data;
	public _data OriginalData;

    void Start()
    {
		// A new list replaces the old one, so running Start again rebuilds the list instead of
		// adding duplicates.
		data.ModifiableImages = new List<string>();
		for (int i = 0; i < OriginalData.ModifiableImages.Count; i++)
		{
            data.ModifiableImages.Add(ModifFolder + "/" + OriginalData.ModifiableImages[i].name);
		}
        
        data.AdditionalImages = new List<string>();
		for (int i = 0; i < OriginalData.AdditionalImages.Count; i++)
		{
            // An empty slot becomes string.Empty, which keeps later indexes aligned.
            // SecondaryButtonDelegate checks MainButtonImages for string.Empty before loading a
            // sprite.
            if(OriginalData.AdditionalImages[i] == null)
            {
                data.AdditionalImages.Add(string.Empty);
            }
            else
            {
                data.AdditionalImages.Add(AddFolder + "/" + OriginalData.AdditionalImages[i].name);
            }
        }
        
        data.MainButtonImages = new List<string>();
		for (int i = 0; i < OriginalData.MainButtonImages.Count; i++)
		{
            if(OriginalData.MainButtonImages[i] == null)
            {
                data.MainButtonImages.Add(string.Empty);
            }
            else
            {
                data.MainButtonImages.Add(MainButtonFolder + "/" + OriginalData.MainButtonImages[i].name);
            }
        }
        
        data.SecondaryButtonImages = new List<string>();
		for (int i = 0; i < OriginalData.SecondaryButtonImages.Count; i++)
		{
            data.SecondaryButtonImages.Add(SecButtonFolder + "/" + OriginalData.SecondaryButtonImages[i].name);
		}
        
        data.CategoryNo = OriginalData.CategoryNo;
        
        data.Decals = new List<int>();
		for (int i = 0; i < OriginalData.Decals.Count; i++)
		{
            data.Decals.Add(OriginalData.Decals[i]);
		}
        
        data.Defaults = new List<int>();
		for (int i = 0; i < OriginalData.Defaults.Count; i++)
		{
            data.Defaults.Add(OriginalData.Defaults[i]);
		}

    }





}
