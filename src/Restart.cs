/*
 * Resets the game for a restart: clears the data of each listed manager, inventory and UI
 * singleton, destroys the object named Global, then loads the Loading scene.
 */
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.resource;
using tangent.tomrun.ui;
using tangent.tomrun.ui.game;
using tangent.tomrun.ui.lobby;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{
    private void Start()
    {
        PopupManager.Instance.DataClear();
        ConfirmPopup.Instance.DataClear();
        GameDataManager.Instance.DataClear();
        UserTaskManager.Instance.DataClear();
        GameUIManager.Instance.DataClear();
        LobbyUIManager.Instance.DataClear();
        UIManager.Instance.DataClear();
        BackButtonHandler.Instance.DataClear();
        ResourceManager.Instance.DataClear();
        Inventory.Instance.DataClear();
        CharacterInventory.Instance.DataClear();
        VehicleInventory.Instance.DataClear();

        Destroy(GameObject.Find("Global"));

        // Loads by name, so a scene named Loading must be in the build settings.
        SceneManager.LoadScene("Loading");
    }
}
