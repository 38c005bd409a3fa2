using System.Collections.Generic;

namespace Assets.Scripts
{
    /// <summary>
    /// What one screen hands the next: static, so it survives scene loads.
    /// </summary>
    public static class DataTransferer
    {
        public static TransferObject TransferObject = new TransferObject();

        /// <summary>
        /// The screen that opened settings; null when none did.
        /// </summary>
        public static Scenes? BackScene;

        /// <summary>
        /// Id of the sign the sign info screen shows.
        /// </summary>
        public static long SignInfoObject;

        public static bool IsActionActivated;

        public static bool IsDescriptionActivated;
    }

    /// <summary>
    /// The note being looked at: nominal, modification year, side ("1" front, "2" back), light code and
    /// the selected kind of sign.
    /// </summary>
    public class TransferObject
    {
        public string Nominal;
        public string Modification;
        public string Side;
        public string Light;
        public List<SignType> Types;
        public SignType SelectedSignType;
    }
}
