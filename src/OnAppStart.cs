/*
 * Copies the database to local storage once per process. The static flag stops later loads of this
 * scene from repeating the copy, and it is set only after the copy returns.
 */
using Assets.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using ScreenOrientation = UnityEngine.ScreenOrientation;

public class OnAppStart : MonoBehaviour
{
    public static bool IsStartAlready = false;

    void Start()
    {
        if (IsStartAlready)
        {
            return;
        }

        DbConnection.CopyDbToLocal();

        IsStartAlready = true;
    }
}
