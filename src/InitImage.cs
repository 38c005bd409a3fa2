/*
 * On start, loads the texture at ImagePath through TextureManager and shows it in the RawImage.
 * Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitImage : MonoBehaviour
{
    public RawImage RawImage;
    public string ImagePath;

    private void Start()
    {
        RawImage.texture = Assets.Scripts.TextureManager.GetTexture(ImagePath);
    }

    private void Update()
    {
    }
}
