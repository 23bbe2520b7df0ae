/*
 * Opens the game menu popup when the menu button is clicked.
 */
using Dranera.Unity.Actions;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public void ButtonClick()
    {
        PopupsManager.Instance.menuPopup.Show();
    }
}
