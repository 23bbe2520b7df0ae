using Dranera.Unity.Actions;
using Dranera.Unity.DebugTools;
using UnityEngine;
using Dranera.Unity.Utilities;

public class MenuController : MonoBehaviour
{
    public void ButtonClick()
    {
        PopupsManager.Instance.menuPopup.Show();
    }
}
