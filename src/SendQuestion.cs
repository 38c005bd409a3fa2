/*
 * Lets the user type a question and mail it to the support address, then returns to settings. The
 * send button stays disabled while the field is empty.
 */
using Assets.Resources.StringResources;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SendQuestion : MonoBehaviour
{
	
    public InputField TextInputField;
    public Button SendButton;
    private static string _supportEmail = "support@banknotes.example";
    
    // Use this for initialization
    public void Start()
    {
        // Stays disabled until OnTextChanged finds text in the field.
        SendButton.interactable = false;
    }

    public void SendQuestionOnClick()
    {
        // An empty field sends nothing and does not leave the scene.
        if (string.IsNullOrEmpty(TextInputField.text))
            return;
        
        string subject = StringResourcesHelper.GetResource(StringResources.AppName);
        string text = TextInputField.text;
        string imagePath = StringResourcesHelper.GetResource(StringResources.SendEmailAndroidNativeCaption);
        // Goes back to settings only after the mail call returns.
        Mail.SendMail(subject, _supportEmail, text, imagePath);

        OnBackClick();
    }

    public void OnBackClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SettingsScene");
    }
    
    public void OnTextChanged()
    {
        // Re-evaluated on every edit, so clearing the field disables the button again.
        if (string.IsNullOrEmpty(TextInputField.text))
            SendButton.interactable = false;
        else
            SendButton.interactable = true;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            OnBackClick();
    }
}
