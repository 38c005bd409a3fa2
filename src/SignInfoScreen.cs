using UnityEngine;

public class SignInfoScreen : MonoBehaviour
{
    public void UpdateScreen()
    {
    }
}
