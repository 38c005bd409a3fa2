using UnityEngine;

public class HelpsController : MonoBehaviour
{
    public void InitHelpImages()
    {
    }
}
