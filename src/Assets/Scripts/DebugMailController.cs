/*
 * Opens a debug form and, on Send, hides it and emails the typed message followed by the logger's
 * text to the typed address.
 */
using UnityEngine;

public class DebugMailController : MonoBehaviour
{
    [SerializeField]
    protected UIInput mail;

    [SerializeField]
    protected UIInput message;

    [SerializeField]
    protected GameObject view;

    public void Show()
    {
        view.SetActive(true);
    }

    public void Send()
    {
        view.SetActive(false);

        var m = message.value + Logger.GetText();
        EMail.Send(m, mail.value, "Log");
    }
}
