using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One photo of the album: its image, its file and its place in the album; the delete button asks
/// before the photo is removed.
/// </summary>
public class AlbumFotoScript : MonoBehaviour
{
    public Image AlbumFoto;
    public Button DeleteBtn;
    public int Index;
    public string PhotoPath;

    void Awake()
    {
        DeleteBtn.onClick.AddListener(() =>
        {
            DeletePhotoPanelScript.instance.InitializePanel(Index, PhotoPath);
            DeletePhotoPanelScript.instance.TogglePanel(true);
        });
    }

    /// <summary>
    /// The page is named after its file, so each photo of the album can be told apart.
    /// </summary>
    public void InitializeAlbumFoto(Sprite photo, string path, int index)
    {
        AlbumFoto.sprite = photo;
        PhotoPath = path;
        Index = index;
        name = System.IO.Path.GetFileNameWithoutExtension(path);
    }
}
