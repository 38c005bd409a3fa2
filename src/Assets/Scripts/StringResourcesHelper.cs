using Assets.Resources;
using Assets.Resources.StringResources;

namespace Assets.Scripts
{
    public static class StringResourcesHelper
    {
        /// <summary>
        /// The text of the resource in the current language.
        /// </summary>
        public static string GetResource(StringResources res)
        {
            return AppResources.GetCurrentLanguage() == Language.Eng
                ? StringResourcesEng.GetResource(res)
                : StringResourcesRus.GetResource(res);
        }
    }
}
