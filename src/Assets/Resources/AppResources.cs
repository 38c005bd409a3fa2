using Assets.Scripts;
using UnityEngine;

namespace Assets.Resources
{
    public static class AppResources
    {
        /// <summary>
        /// The stored choice; with none (Auto), Russian when the system language is Russian, else English.
        /// </summary>
        public static Language GetCurrentLanguage()
        {
            var language = PlayerPrefs.HasKey("Language") ? (Language)PlayerPrefs.GetInt("Language") : Language.Auto;
            if (language == Language.Auto)
                return Application.systemLanguage == SystemLanguage.Russian ? Language.Rus : Language.Eng;
            return language;
        }

        /// <summary>
        /// Colour of a kind of sign; white when no kind is chosen.
        /// </summary>
        public static Color32 GetColorBySignType(SignType signType)
        {
            switch (signType)
            {
                case SignType.Lumen: return new Color32(255, 179, 0, 255);
                case SignType.Loupe: return new Color32(30, 136, 229, 255);
                case SignType.Incline: return new Color32(142, 36, 170, 255);
                case SignType.Touch: return new Color32(67, 160, 71, 255);
                default: return new Color32(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// The pale colour of a kind's button while the kind is not chosen.
        /// </summary>
        public static Color32 GetLightColorBySignType(SignType signType)
        {
            switch (signType)
            {
                case SignType.Lumen: return new Color32(255, 236, 179, 255);
                case SignType.Loupe: return new Color32(187, 222, 251, 255);
                case SignType.Incline: return new Color32(225, 190, 231, 255);
                case SignType.Touch: return new Color32(200, 230, 201, 255);
                default: return new Color32(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// The chosen kind's colour when coloured by kind and a kind is chosen, else the note's colour when
        /// coloured by note, else white.
        /// </summary>
        public static Color GetColorBySignTypeForBanknote(string nominal, bool isInitByNominal, SignType signType, bool isInitBySignType)
        {
            if (isInitBySignType && signType != SignType.NULL)
                return GetColorBySignType(signType);
            if (!isInitByNominal)
                return Color.white;
            switch (nominal)
            {
                case "200": return new Color32(0, 137, 123, 255);
                case "2000": return new Color32(21, 101, 192, 255);
                default: return Color.white;
            }
        }
    }
}
