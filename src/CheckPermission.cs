/*
 * Gates entry to the "Loading" scene on the Android phone-state permission. On start it checks the
 * grant and loads the scene at once if the permission is held or the platform is not Android.
 * Otherwise it opens an ASK popup whose callback sends the system request. A denial of either kind
 * opens an End popup whose callback quits the app.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CheckPermission : MonoBehaviour
{
    public PermissionPopup permissionPopup;

    private const string READ_PHONE_STATE = "android.permission.READ_PHONE_STATE";

    private void Start()
    {
        CallPermission();
    }

    private void CallPermission()
    {
        // Non-Android platforms always pass this check, so only Android builds can reach the popup
        // path.
        if (CheckPermissionProcess(READ_PHONE_STATE) == false)
        {
            permissionPopup.Open(PermissionPopup.OpenType.ASK, () =>
            {
                ShowPermissionPopup();
            });
        }
        else
            LoadNextScene();
    }

    private bool CheckPermissionProcess(string permission)
    {
        // android만 
        if (Application.platform != RuntimePlatform.Android)
            return true;

        return AndroidPermissionsManager.IsPermissionGranted(permission);
    }

    private void ShowPermissionPopup()
    {
        // Both denial callbacks do the same thing: whichever one the system reports, the End
        // popup's callback calls Application.Quit.
        AndroidPermissionsManager.RequestPermission(new[] { READ_PHONE_STATE },
                new AndroidPermissionCallback(
                    grantedPermission =>
                    {
                        LoadNextScene();
                    },
                    deniedPermission =>
                    {
                        permissionPopup.Open(PermissionPopup.OpenType.End, () =>
                        {
                            Application.Quit();
                        });
                    },
                    deniedPermissionAndDontAskAgain =>
                    {
                        permissionPopup.Open(PermissionPopup.OpenType.End, () =>
                        {
                            Application.Quit();
                        });
                    })
                );
    }

    private void LoadNextScene()
    {
        SceneManager.LoadScene("Loading");
    }
}
