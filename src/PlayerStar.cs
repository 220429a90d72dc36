using UnityEngine;

public class PlayerStar : MonoBehaviour
{
    Renderer _playerImageRenderer;
    void Start()
    {
        _playerImageRenderer = transform.Find("PlayerPic").GetComponent<Renderer>();
    }

    public void SetPlayer(AssemblyCSharp.Player player)
    {
        // The file is read as raw ARGB32 bytes, the format it is written in, not as a PNG or JPG,
        // so it must hold exactly 1024*1024*4 bytes or LoadRawTextureData throws.
        string path = AssemblyCSharp.FileHelpers.GetT2DImagePath(player.HeadshotPhoto);
        byte[] fileData = System.IO.File.ReadAllBytes(path);
        Texture2D tex = new Texture2D(1024, 1024, TextureFormat.ARGB32, false);
        tex.LoadRawTextureData(fileData);
        tex.Apply();
        _playerImageRenderer.material.mainTexture = tex;
    }
}
