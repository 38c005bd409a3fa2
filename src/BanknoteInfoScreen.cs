/*
 * Fills the banknote texts from the database record chosen by the nominal and modification in
 * DataTransferer.TransferObject. It returns to the AllSignsScreen scene on the back call or on
 * Escape.
 */
using Assets.Scripts;
using Assets.Scripts.Db;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BanknoteInfoScreen : MonoBehaviour
{
    public Text Name;
    public Text FullName;
    public Text Subtitle ;
    public Text TextInformation;
    public GameObject ScrollView;
    public GameObject DescriptionContent;
    // Use this for initialization
    void Start ()
    {
        // Both keys are strings stored earlier, for instance by OnFindTarget. The record's four
        // fields map one-to-one onto the four Text elements.
        BanknoteInfo banknoteInfo = BanknoteDbHelper.GetBanknoteInfo(DataTransferer.TransferObject.Nominal, DataTransferer.TransferObject.Modification);

        Name.text = banknoteInfo.modification_name;
        FullName.text = banknoteInfo.modification_fullname;
        Subtitle.text = banknoteInfo.modification_param;
        TextInformation.text = banknoteInfo.modification_description;

    }

    // Update is called once per frame
    void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackCall();
        }
	}
    public void OnBackCall()
    {
        SceneManager.LoadScene("AllSignsScreen");
        
    }
}
