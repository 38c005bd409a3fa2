namespace Assets.Scenes.SignCheck.Scripts.Cascades
{
    public class DetectorResult
    {
    }
}
