/*
 * Loads BanknotesScreen, either from a button click or when Escape is pressed in any frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToBanknotesScreen : MonoBehaviour
{
    public void GoToBanknotesScreenOnClick()
    {
        SceneManager.LoadScene("BanknotesScreen");
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            SceneManager.LoadScene("BanknotesScreen");
    }
}
