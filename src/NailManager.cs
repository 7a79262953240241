/*
 * Sets up the nail-painting scene: Awake copies the saved nail choices into LocalSave, hooks up
 * the reset and hand-switch buttons, then calls LoadScene. LoadScene restores the secondary-button
 * state and the fixed dressup and makeup layers, using saved indices or per-group defaults. It
 * then calls LoadSceneDynamic, which shows each nail's painted texture for each hand, taken from
 * the in-memory lists or from PNG files in persistent storage. Those two texture lists are the
 * shared state: ResetScene and Shuffle fill or clear them, SaveLocalData writes or deletes their
 * files, and VerifyForReset enables Reset only while an entry is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class NailManager : MonoBehaviour {

	/// <summary>
	/// Set only when it is still null, so a later NailManager's Awake leaves it pointing at the
	/// first one.
	/// </summary>
	public static NailManager instance;

	[Header("DATA")]
	public _data_new_string NailData;
	public _data_new_string DressupData;
	public _data_new_string MakeupData;

	[Header("Images")]
	public List<Image> DressupStatic;
	public List<Image> MakeupStatic;
	public List<Image> NailsActiveLeft;
	/// <summary>
	/// Entry i pairs with NailsActiveLeft[i] and the file NailsLeft{i}.png. A null entry makes
	/// LoadSceneDynamic fall back to that file and makes SaveLocalData delete it.
	/// </summary>
	public List<Texture2D> NailsLeftDrawTextures;
	public List<Image> NailsActiveRight;
	public List<Texture2D> NailsRightDrawTextures;

	[Header("Saves")]
	public List<int> LocalSave;

	[Header("ResetBtn")]
	public Button Reset;

	[Header("Hands")]
	public GameObject LeftHand;
	public GameObject RightHand;
	public Sprite LeftHandBtn;
	public Sprite RightHandBtn;
	public Button ChangeHandBtn;

	void Awake () {
		
		if (instance == null) {
			instance = this;
		}

		LocalSave = new List<int> ();

		// LocalSave is a separate list filled from DataManager Data[CharIndex.Nails], so changes to it
		// do not write back into that array.
		for (int i = 0; i < DataManager.instance.Data [(int)CharIndex.Nails].Length; i++) {
			LocalSave.Add (DataManager.instance.Data [(int)CharIndex.Nails] [i]);
		}

		Reset.onClick.AddListener (delegate () {
			ResetScene ();
		});

		ChangeHandBtn.onClick.AddListener (delegate () {
			ChangeHands ();
		});

		LoadScene ();
	}

	public void LoadScene (bool isReset = false) {

		// Secondary
		if (MainButtonsController.CurrentMainIndex >= 1) {
			// With the right hand shown and main index 3, the value comes from LocalSave[5]. Any
			// other index k reads LocalSave[k-1], so main index 1 reads LocalSave[0].
			if (RightHand.activeSelf && MainButtonsController.CurrentMainIndex == 3) {
				SecondaryButtonsController.instance.CurrentSecondaryIndex = LocalSave [MainButtonsController.CurrentMainIndex + 2];
			} else {
				SecondaryButtonsController.instance.CurrentSecondaryIndex = LocalSave [MainButtonsController.CurrentMainIndex - 1];
			}
			if (SecondaryButtonsController.instance.CurrentSecondaryIndex == -1) {
				SecondaryButtonsController.instance.Glow.gameObject.SetActive (false);
			} else {
				SecondaryButtonsController.instance.Glow.gameObject.SetActive (true);
			}
		}

		// Suport
		int counter = 0;
		for (int i = 0; i < DataManager.instance.Data [(int)CharIndex.Bride].Length; i++) {
			counter += DressupData.Decals [i];
			// A null slot skips loading, but counter has already advanced, so later groups keep
			// their correct offsets.
			if (DressupStatic [i] != null) {
				if (DataManager.instance.Data [(int)CharIndex.Bride] [i] == -1) {
					if (DressupData.Defaults [i] == 1) {
						DressupStatic [i].gameObject.SetActive (true);
						// With no saved choice, the default is the last image of the group:
						// counter + Decals[i+1] - 1. Decals must therefore hold one more entry
						// than Data[CharIndex.Bride]. With Decals {0,3,4} and i = 0 this is 0 + 3 - 1 = 2.
						DressupStatic [i].sprite = Resources.Load<Sprite> (MakeupData.AdditionalImages [counter + DressupData.Decals [i + 1] - 1]);
					}
				} else {
					DressupStatic [i].gameObject.SetActive (true);
					// The saved choice is added to the group start: with Decals {0,3,4}, i = 1 and
					// a saved 2, counter is 3 and image 5 is loaded.
					DressupStatic [i].sprite = Resources.Load<Sprite> (MakeupData.AdditionalImages [counter + DataManager.instance.Data [(int)CharIndex.Bride][i]]);
				}
			}
		}

		//Modificabile
		counter = 0;
		string path = Application.persistentDataPath + "/Makeup";
		for (int i = 0; i < DataManager.instance.Data [(int)CharIndex.Mireasa].Length; i ++) {
			counter += MakeupData.Decals [i];
			// Groups 0 to 2 are picked from ModifiableImages like the dressup groups. Every other
			// group is a drawn layer restored from Makeup{i}.png, and with no file the layer is
			// left untouched.
			if (i != 0 && i != 1 && i != 2) {

				if (File.Exists (path + i + ".png")) {
					byte[] bytes = File.ReadAllBytes (path + i + ".png");
					// The 2x2 size is a placeholder; LoadImage resizes the texture to the PNG's
					// dimensions.
					Texture2D New = new Texture2D (2, 2, TextureFormat.BGRA32, false);
					New.LoadImage (bytes);
					// A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
					MakeupStatic [i].sprite = Sprite.Create (New, new Rect (0, 0, New.width, New.height), Vector2.zero);
					MakeupStatic [i].gameObject.SetActive (true);
				}
			} else {
				if (DataManager.instance.Data [(int)CharIndex.Mireasa] [i] == -1) {
					if (MakeupData.Defaults [i] == 1) {
						MakeupStatic [i].gameObject.SetActive (true);
						MakeupStatic [i].sprite = Resources.Load<Sprite> (MakeupData.ModifiableImages [counter + MakeupData.Decals [i+1] - 1]);
					}
				} else {
					MakeupStatic [i].gameObject.SetActive (true);
					MakeupStatic [i].sprite = Resources.Load<Sprite> (MakeupData.ModifiableImages [counter + DataManager.instance.Data [(int)CharIndex.Mireasa][i]]);
				}
			}
		}

		// Draw

		LoadSceneDynamic (isReset);
	}

	/// <summary>
	/// For each nail, a texture already in memory wins over the file on disk, and with neither the
	/// image is hidden. isReset hides every nail but leaves the lists and files alone. isShuffle
	/// limits the reload to the hand that is shown.
	/// </summary>
	public void LoadSceneDynamic (bool isReset = false, bool isShuffle = false) {

		bool shouldLoadLeft = true;
		bool shouldLoadRight = true;
		string path = string.Empty;

		if (isShuffle) {
			shouldLoadLeft = LeftHand.activeSelf;
			shouldLoadRight = !shouldLoadLeft;
		}

		if(shouldLoadLeft) {

			path = Application.persistentDataPath + "/NailsLeft";

			for(int i = 0; i < NailsLeftDrawTextures.Count; i++) {
				
				if (!isReset) {
					if (NailsLeftDrawTextures[i] != null) {
						NailsActiveLeft [i].sprite = Sprite.Create (NailsLeftDrawTextures [i], new Rect (0, 0, NailsLeftDrawTextures [i].width, NailsLeftDrawTextures [i].height), Vector2.zero);
						NailsActiveLeft [i].gameObject.SetActive (true);
					} else if (File.Exists (path + i + ".png")) {
						byte[] bytes = File.ReadAllBytes (path + i + ".png");
						Texture2D New = new Texture2D (2, 2, TextureFormat.BGRA32, false);
						New.LoadImage (bytes);
						NailsActiveLeft [i].sprite = Sprite.Create (New, new Rect (0, 0, New.width, New.height), Vector2.zero);
						NailsActiveLeft [i].gameObject.SetActive (true);
						// Caching the loaded texture lets later reloads, SaveLocalData and
						// VerifyForReset see it without reading the file again.
						NailsLeftDrawTextures [i] = New;
					} else {
						NailsActiveLeft [i].sprite = null;
						NailsActiveLeft [i].gameObject.SetActive (false);
					}
				} else {
					// Only the image is cleared here; the PNG stays on disk until SaveLocalData
					// runs with the entry set to null.
					NailsActiveLeft [i].sprite = null;
					NailsActiveLeft [i].gameObject.SetActive (false);
				}
			}
		}

		if (shouldLoadRight) {

			path = Application.persistentDataPath + "/NailsRight";

			for (int i = 0; i < NailsRightDrawTextures.Count; i++) {

				if (!isReset) {
					if (NailsRightDrawTextures [i] != null) {
						NailsActiveRight [i].sprite = Sprite.Create (NailsRightDrawTextures [i], new Rect (0, 0, NailsRightDrawTextures [i].width, NailsRightDrawTextures [i].height), Vector2.zero);
						NailsActiveRight [i].gameObject.SetActive (true);
					} else if (File.Exists (path + i + ".png")) {
						byte[] bytes = File.ReadAllBytes (path + i + ".png");
						Texture2D New = new Texture2D (2, 2, TextureFormat.BGRA32, false);
						New.LoadImage (bytes);
						NailsActiveRight [i].sprite = Sprite.Create (New, new Rect (0, 0, New.width, New.height), Vector2.zero);
						NailsActiveRight [i].gameObject.SetActive (true);
						NailsRightDrawTextures [i] = New;
					} else {
						NailsActiveRight [i].sprite = null;
						NailsActiveRight [i].gameObject.SetActive (false);
					}
				} else {
					NailsActiveRight [i].sprite = null;
					NailsActiveRight [i].gameObject.SetActive (false);
				}
			}
		}

		// Runs after every reload so the Reset button matches the current list contents.
		VerifyForReset ();
	}

	/// <summary>
	/// Clearing the lists first means the reload in AnimateReset and VerifyForReset find no
	/// textures. Files remain until SaveLocalData deletes them.
	/// </summary>
	public void ResetScene () {

		for (int i = 0; i < NailsLeftDrawTextures.Count; i++) {
			NailsLeftDrawTextures [i] = null;
		}

		for (int i = 0; i < NailsRightDrawTextures.Count; i++) {
			NailsRightDrawTextures [i] = null;
		}

		SwipeTrail.instance.ResetDraw ();
		StartCoroutine (AnimateReset ());
	}

	public void ChangeHands () {
		if (LeftHand.activeSelf) {
			LeftHand.SetActive (false);
			RightHand.SetActive (true);
			ChangeHandBtn.GetComponent<Image> ().sprite = RightHandBtn;
			// A negative x scale mirrors the placers' parent for the right hand; the else branch
			// restores scale 1.
			SecondaryBtnController.instance.DummyNailPlacers [0].transform.parent.localScale = new Vector3 (-1, 1, 1);
		} else {
			LeftHand.SetActive (true);
			RightHand.SetActive (false);
			ChangeHandBtn.GetComponent<Image> ().sprite = LeftHandBtn;
			SecondaryBtnController.instance.DummyNailPlacers [0].transform.parent.localScale = new Vector3 (1, 1, 1);
		}
		// Rebinds drawing to the matching nail image of the hand now shown.
		PrepareNailForDraw ();
	}

	/// <summary>
	/// Returns early when no category is selected or the category has no saved choice.
	/// </summary>
	public void PrepareNailForDraw () {
		if (ButtonsDetails.instance.CurrentCategoryIndex < 0) {
			return;
		}
		if (LocalSave [ButtonsDetails.instance.CurrentCategoryIndex] == -1) {
			return;
		}

		int counter = 0;
		// The loop is inclusive, so counter already includes Decals[category]. With Decals
		// {0,3,4}, category 1 and a saved 2, the index is 0 + 3 + 2 = 5.
		for (int i = 0; i <= ButtonsDetails.instance.CurrentCategoryIndex; i++) {
			counter += NailData.Decals [i];
		}
		// Always true here, because a -1 value returned above.
		if (LocalSave [ButtonsDetails.instance.CurrentCategoryIndex] != -1) {
			counter += LocalSave [ButtonsDetails.instance.CurrentCategoryIndex];
		}
		Sprite nailForDraw = Resources.Load<Sprite> (NailData.ModifiableImages [counter]);
		if(LeftHand.activeSelf) {
			SwipeTrail.instance.InitializeDraw (nailForDraw.texture, NailsActiveLeft [ButtonsDetails.instance.CurrentCategoryIndex], MainBtnController.instance.MainButtons [ButtonsDetails.instance.CurrentCategoryIndex].Varf, 20, true);
		} else {
			SwipeTrail.instance.InitializeDraw (nailForDraw.texture, NailsActiveRight [ButtonsDetails.instance.CurrentCategoryIndex], MainBtnController.instance.MainButtons [ButtonsDetails.instance.CurrentCategoryIndex].Varf, 20, true);
		}
	}

	/// <summary>
	/// Each non-null texture is encoded and overwrites its PNG. Each null entry deletes its file,
	/// so a reset only persists once this runs.
	/// </summary>
	public void SaveLocalData () {
		
		for (int i = 0; i < NailsLeftDrawTextures.Count; i++) {
			if (NailsLeftDrawTextures [i] == null) {
				if (File.Exists (Application.persistentDataPath + "/NailsLeft" + i + ".png")) {
					File.Delete (Application.persistentDataPath + "/NailsLeft" + i + ".png");
				}
			} else {
				byte[] bytes = NailsLeftDrawTextures [i].EncodeToPNG ();
				File.WriteAllBytes (Application.persistentDataPath + "/NailsLeft" + i + ".png", bytes);
			}
		}

		for (int i = 0; i < NailsRightDrawTextures.Count; i++) {
			if (NailsRightDrawTextures [i] == null) {
				if (File.Exists (Application.persistentDataPath + "/NailsRight" + i + ".png")) {
					File.Delete (Application.persistentDataPath + "/NailsRight" + i + ".png");
				}
			} else {
				byte[] bytes = NailsRightDrawTextures [i].EncodeToPNG ();
				File.WriteAllBytes (Application.persistentDataPath + "/NailsRight" + i + ".png", bytes);
			}
		}
	}

	/// <summary>
	/// The one-second wait lets the black fade cover the screen before the scene is rebuilt with
	/// isReset, and the fade is lifted afterwards.
	/// </summary>
	IEnumerator AnimateReset () {
		BannerControl.HideBannerAd ();
		TranzitieScript.ToggleBlackFadeTranzition (true);
		yield return new WaitForSeconds (1f);
		LoadScene (true);
		PrepareNailForDraw ();
		TranzitieScript.ToggleBlackFadeTranzition (false);
	}

	/// <summary>
	/// Reset is enabled when at least one entry in either hand's list is non-null.
	/// </summary>
	public void VerifyForReset () {
		bool interactable = false;

		if(!interactable) {
			for(int i = 0; i < NailsLeftDrawTextures.Count; i++) {
				if(NailsLeftDrawTextures[i] != null) {
					interactable = true;
					break;
				}
			}
		}

		if (!interactable) {
			for (int i = 0; i < NailsRightDrawTextures.Count; i++) {
				if (NailsRightDrawTextures [i] != null) {
					interactable = true;
					break;
				}
			}
		}

		Reset.interactable = interactable;
	}

	/// <summary>
	/// Does nothing while the current particle system is still playing, so shuffles cannot overlap.
	/// </summary>
	public void Shuffle () {

		if (ParticleManager.instance.currentParticleSystem.isPlaying) {
			return;
		}

		int tempCounter = 0, tempIndex = 0;
		for (int i = 0; i < NailsLeftDrawTextures.Count; i++) {
			// tempCounter accumulates Decals[0..i], the start of nail i's group. With Decals
			// {0,3,4}, i = 1 and tempIndex 2, image 3 + 2 = 5 is used.
			tempCounter += NailData.Decals [i];
			tempIndex = UnityEngine.Random.Range (0, NailData.CategoryNo);
			// Redraws until GetStatus returns false, so each nail needs at least one index in [0,
			// CategoryNo) for which it does.
			while(IAPDataManager.instance.GetStatus(tempIndex + 1, i, -1)) {
				tempIndex = UnityEngine.Random.Range (0, NailData.CategoryNo);
			}
			if (LeftHand.activeSelf) {
				// Only the visible hand's list is filled; the other hand keeps its textures.
				NailsLeftDrawTextures [i] = Resources.Load<Sprite> (NailData.ModifiableImages [tempIndex + tempCounter]).texture;
			} else {
				NailsRightDrawTextures [i] = Resources.Load<Sprite> (NailData.ModifiableImages [tempIndex + tempCounter]).texture;
			}
		}
		// With isShuffle true, only the shown hand is rebuilt from the new textures, which also
		// makes the Reset button interactable.
		LoadSceneDynamic (false, true);
		PrepareNailForDraw ();
		AudioManager.instance.PlayClip ("particule");
		if(LeftHand.activeSelf) {
			// Particle set 0 goes with the left hand and set 1 with the right.
			ParticleManager.SpawnParticles (0);
		} else {
			ParticleManager.SpawnParticles (1);
		}
	}
}
