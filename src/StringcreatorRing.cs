/*
 * When the component starts, it fills the string-based ring data from the sprite-based ring data.
 * It makes five new lists, one per sprite list, and adds "folder/spriteName" for each sprite in
 * order. Indexes therefore match the source, and running Start again replaces the lists instead of
 * adding to them.
 */
using System.Collections.Generic;
using UnityEngine;

public class StringcreatorRing : MonoBehaviour {

	//puse in Start, pentru debug(se ruleaza in editor, nu consuma memaria)
	//recreeaz automat urile

	public _data_ring OriginalData;
	public _data_ring_string Newdata;

	public string FoldernameForma, FoldernamePietreMici, FoldernamePietreMari, SecButtonsFolder;

	void Start ()
    {
        Newdata.BackSprites = new List<string>();
        Newdata.FrontSprites = new List<string>();
        Newdata.BigStones = new List<string>();
        Newdata.SmallStones = new List<string>();
        Newdata.SecondaryButtons = new List<string>();
        
        // Back and front sprites share the FoldernameForma folder, while each kind of stone has
        // its own folder.
        for (int i = 0; i < OriginalData.BackSprites.Count; i++) 
        {
            Newdata.BackSprites.Add(FoldernameForma + "/" + OriginalData.BackSprites[i].name);
        }

        for (int i = 0; i < OriginalData.FrontSprites.Count; i++) 
        {
            Newdata.FrontSprites.Add(FoldernameForma + "/" + OriginalData.FrontSprites[i].name);
        }

        for (int i = 0; i < OriginalData.SmallStones.Count; i++)
        {
            Newdata.SmallStones.Add(FoldernamePietreMici + "/" + OriginalData.SmallStones[i].name);
        }

        for (int i = 0; i < OriginalData.BigStones.Count; i++)
        {
            Newdata.BigStones.Add(FoldernamePietreMari + "/" + OriginalData.BigStones[i].name);
        }

        for (int i = 0; i < OriginalData.SecondaryButtons.Count; i++)
        {
            Newdata.SecondaryButtons.Add(SecButtonsFolder + "/" + OriginalData.SecondaryButtons[i].name);
        }


    }



}
