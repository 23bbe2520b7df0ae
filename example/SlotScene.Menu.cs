using UnityEngine;

namespace MultiSlot.Example
{
    // The menu's pages as `show` names them, its background (a click on it closes the menu) and the debug log mail.
    public partial class SlotScene
    {
        private void MenuPages(GameObject view, GameObject support, GameObject paytable, GameObject rules)
        {
            Buttons["close menu"] = view;
            Popups["Support"] = support;
            Popups["PayTable"] = paytable;
            Popups["GameRules"] = rules;
        }

        private void BuildDebugMail(GameObject go)
        {
            var view = Child(go, "DebugMailView", false);
            Popups["DebugMail"] = view;
            var debugMail = Add<DebugMailController>(go, "view", view, "mail", Input(view, "address", ""), "message", Input(view, "message", ""));
            Button(go, "debug mail", debugMail.Show);
            Button(view, "send log", debugMail.Send);
        }
    }
}
