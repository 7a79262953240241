// Stand-in for the CaptureAndSave plug-in (device gallery): the picture is written as a PNG into a "Gallery"
// folder beside the save files.
using System.IO;
using UnityEngine;

namespace CaptureAndSaveLib
{
    public class CaptureAndSave : MonoBehaviour
    {
        public void SaveTextureToGallery(Texture2D texture)
        {
            string folder = Path.Combine(Application.persistentDataPath, "Gallery");
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "Photo" + Directory.GetFiles(folder).Length + ".png");
            File.WriteAllBytes(file, texture.EncodeToPNG());
            Engine.Notes.Add("saved to the gallery: " + Path.GetFileName(file));
        }
    }
}
