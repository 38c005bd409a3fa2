/*
 * Holds the front and angled banknote positions as static fields shared across the app.
 */
namespace Assets.Scenes.SignCheck.Scripts
{
    public class BanknotePositions
    {
        public static BanknotePosition FrontBanknote;
        public static BanknotePosition AngleBanknote;
    }
}
