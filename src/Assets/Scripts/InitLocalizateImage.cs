/*
 * On start, looks up the configured string resource and passes its value to
 * TextureManager.GetTexture, then shows the resulting texture in the RawImage.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{

    public class InitLocalizateImage : MonoBehaviour
    {
        public RawImage RawImage;
        public Resources.StringResources.StringResources StringResource;

        private void Start()
        {
            RawImage.texture = TextureManager.GetTexture(StringResourcesHelper.GetResource(StringResource));
        }
    }
}
