using UnityEngine;

namespace Assets.Scenes.SignCheck.Scripts.Vuforia
{
    public class ImageTargetPositionChecker : MonoBehaviour
    {
        public string Name;
    }
}
