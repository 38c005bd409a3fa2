/*
 * Click handler that loads the PreRotateScreenScene scene in place of the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoDetectOnClick : MonoBehaviour
{
    public void OpenAutoDetectScene()
    {
        SceneManager.LoadScene("PreRotateScreenScene");
    }
}
