/*
 * Loads the FirstScene scene, either from a UI click handler or when Escape (the back button on
 * Android) is pressed in any frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scenes.AutoDetectScreen.Scripts
{
    public class GoToFirstScreen : MonoBehaviour
    {
        public void GoToFirstSceneOnClick()
        {
            SceneManager.LoadScene("FirstScene");
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SceneManager.LoadScene("FirstScene");
            }
        }
    }
}
