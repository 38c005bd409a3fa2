/*
 * Button handler that stores the current scene in DataTransferer.BackScene, so the back action can
 * return to it, and then loads SettingsScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts
{
    public class GoToSettingsScene : MonoBehaviour
    {
        public Scenes CurrentScene;

        public void GoToSettingsSceneOnClick()
        {
            DataTransferer.BackScene = CurrentScene;
            SceneManager.LoadScene("SettingsScene");
        }
    }
}
