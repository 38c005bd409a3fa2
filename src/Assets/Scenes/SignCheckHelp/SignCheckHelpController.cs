/*
 * Help screen shown before the sign check: it keeps the "don't show again" choice in PlayerPrefs
 * and opens the camera check scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scenes.SignCheckHelp
{
    /// <summary>
    /// Подсказка перед проверкой признака: "больше не показывать" и переход к проверке.
    /// </summary>
    public class SignCheckHelpController : MonoBehaviour
    {
        public Toggle NotShowToggle;

        private void Start()
        {
            // The stored value is applied before the listener is added, so this initial value is
            // not written back.
            NotShowToggle.isOn = PlayerPrefs.GetInt("NotShowSignHelp") == 1;
            NotShowToggle.onValueChanged.AddListener(OnNotShowChanged);
        }

        public void OnNotShowChanged(bool isOn)
        {
            PlayerPrefs.SetInt("NotShowSignHelp", isOn ? 1 : 0);
        }

        public void OnContinueClick()
        {
            // The scene name comes from SignCheckHelper.
            SceneManager.LoadScene(SignCheckHelper.GetSignCheckSceneName());
        }
    }
}
