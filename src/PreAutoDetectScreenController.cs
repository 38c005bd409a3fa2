/*
 * Loads AutoDetectScene as soon as this scene starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreAutoDetectScreenController:MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        SceneManager.LoadScene("AutoDetectScene");
    }
}
