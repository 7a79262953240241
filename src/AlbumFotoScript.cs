using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One photo of the album.
/// </summary>
public class AlbumFotoScript : MonoBehaviour
{
    public Image AlbumFoto;
    public int Index;

    public void InitializeAlbumFoto(Sprite photo, string path, int index)
    {
    }
}
