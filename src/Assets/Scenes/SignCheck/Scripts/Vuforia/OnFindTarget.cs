using UnityEngine;

namespace Assets.Scenes.SignCheck.Scripts.Vuforia
{
    public class OnFindTarget : MonoBehaviour
    {
    }
}
