/*
 * Sets the Text to its resource in the current language once, at Start; later language changes
 * don't update it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{

    public class InitLocalizateText : MonoBehaviour
    {
        public Text Text;
        public Resources.StringResources.StringResources StringResource;

        private void Start()
        {
            Text.text = StringResourcesHelper.GetResource(StringResource);
        }
    }
}
