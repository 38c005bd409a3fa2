/*
 * Shows the about-app text and handles clicks on links embedded in it. A click is matched to a
 * TextMeshPro link ID, which then opens a mail draft through Mail.SendMail or opens a web page in
 * the browser. The back button and the Escape key both return to the settings scene.
 */
using Assets.Resources.StringResources;
using Assets.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class AboutAppScene : MonoBehaviour, IPointerClickHandler
{
    public Camera CurrentCamera;
    public TextMeshProUGUI AboutAppText;

    // Use this for initialization
    private void Start()
    {
        AboutAppText.text = StringResourcesHelper.GetResource(StringResources.AboutAppDescription);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Returns -1 when the click point hits no link. It uses the camera that registered the
        // press, so the hit test matches where the text is drawn.
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(AboutAppText, eventData.position, eventData.pressEventCamera);
        
        if (linkIndex == -1)
            return;
        
        TMP_LinkInfo linkInfo = AboutAppText.textInfo.linkInfo[linkIndex];
        string linkId = linkInfo.GetLinkID();
        // Link IDs come from the link tags in the resource text. An ID that matches none of the
        // three names below is ignored.
        if (linkId != string.Empty)
        {
            if (linkId == "EmailLink")
            {
                string subject = StringResourcesHelper.GetResource(StringResources.SendEmailAndroidNativeCaption);
                const string email = "contact@banknotes.example";
                string text = StringResourcesHelper.GetResource(StringResources.AppName);
                string imagePath = string.Empty;
                Mail.SendMail(subject, email, text, imagePath);
            }

            if (linkId == "GalrimexLink")
            {
                Application.OpenURL("http://www.banknotes.example/");
            }

            if (linkId == "CBRFLink")
            {
                Application.OpenURL("http://www.centralbank.example/press/PR/?file=22112017_155355ik2017-11-22t15_52_08.htm");
            }
        }
    }
    
    public void OnBackClick()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("SettingsScene");
    }

    private void Update()
    {
        // Input is polled every frame. The Escape key also covers the Android back button.
        if (Input.GetKeyDown(KeyCode.Escape))
            OnBackClick();
    }
}
