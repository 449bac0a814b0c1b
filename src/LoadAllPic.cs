using System.IO;
using UnityEngine;

/// <summary>Loads the player's saved pictures.</summary>
public class LoadAllPic : MonoBehaviour
{
    /// <summary>The image file of that name in persistentDataPath, as a new texture.</summary>
    public Texture2D loadtopaintformobile(string file)
    {
        var texture = new Texture2D(2, 2);
        texture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/" + file));
        return texture;
    }
}
