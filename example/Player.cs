/*
 * Drives a loaded SlotScene from text. Do sorts each command into one of five kinds: a wait,
 * `show`, `quit`, typing into an input, or a click on a button named in Scene.Buttons. Show prints
 * the state machine's state, the reels and what is visible or clickable. Buttons may belong to
 * prefabs, so InScene swaps them for their copy under Scene.Root before any on-screen or enabled
 * check. A click runs one Engine.Step first and ClickSeconds of Engine.Run after, so the next
 * command meets the scene 0.2 seconds later.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace MultiSlot.Example
{
    // Typed commands turned into what a player does: clicks on the buttons and toggles of the scene, text typed into
    // its inputs, and time passing.
    public class Player
    {
        /// <summary>
        /// Game time run after each click before Do returns.
        /// </summary>
        public const float ClickSeconds = 0.2f;
        /// <summary>
        /// An object whose world x is at least this far from zero, either way, counts as moved off
        /// the screen.
        /// </summary>
        private const float OffScreen = 5000f;

        public Player(SlotScene scene)
        {
            Scene = scene;
        }

        public SlotScene Scene { get; private set; }

        /// <summary>
        /// The scene is given one second of Engine.Run, as `wait 1` would, before the first
        /// command.
        /// </summary>
        public static Player Start(int gameMechanic, bool cardsOfFate = false)
        {
            var player = new Player(SlotScene.Load(gameMechanic, cardsOfFate));
            Engine.Run(1f);
            return player;
        }

        public string Do(string command)
        {
            command = command.Trim();
            // At most three words, so the third keeps any spaces in the rest of the line: `type
            // message hello there` gives "hello there" as the typed value.
            var words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            // This check comes before any use of words[0], because an empty command splits into no
            // words.
            if (command.Length == 0)
            {
                return "";
            }
            float seconds;
            // Exactly two words and a number in invariant culture with thousands separators
            // allowed: `wait 0.5` runs half a second and `wait 1,000` a thousand. A bad number
            // falls through and is looked up as a button name.
            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out seconds))
            {
                Engine.Run(seconds);
                return "";
            }
            if (command == "show")
            {
                return Show();
            }
            if (command == "quit")
            {
                Application.Quit();
                return "";
            }
            // Only for a known input name with text after it; otherwise the line falls through to
            // the button lookup.
            if (words[0] == "type" && words.Length == 3 && Scene.Inputs.ContainsKey(words[1]))
            {
                Scene.Inputs[words[1]].value = words[2];
                return "";
            }
            // The whole trimmed line is the button name, so names with spaces such as "close menu"
            // or "card 1" work.
            GameObject target;
            if (!Scene.Buttons.TryGetValue(command, out target))
            {
                return "unknown command: " + command;
            }
            // The target is resolved and checked only after this step.
            Engine.Step();
            target = InScene(target);
            if (!OnScreen(target))
            {
                return "not on screen: " + command;
            }
            // The click goes through Unity's SendMessage, so every component on the object with an
            // OnClick method receives it.
            target.SendMessage("OnClick");
            Engine.Run(ClickSeconds);
            return "";
        }

        /// <summary>
        /// Unlike the other methods, this reports buttons by Clickable, which also asks
        /// UIButton.isEnabled, while Do only checks OnScreen before clicking.
        /// </summary>
        public string Show()
        {
            var text = new StringBuilder();
            text.AppendLine("state: " + Scene.Fsm.ActiveStateName);
            text.AppendLine("reels:");
            // Three visible rows per column, top row first by GetVisibleCardByIndex; each cell is
            // two characters wide.
            for (var row = 0; row < 3; row++)
            {
                text.AppendLine("  " + string.Join(" ", Scene.Columns.Select(column => Cell(column, row))));
            }
            // Only active objects (false leaves inactive children out), enabled labels and labels
            // with text.
            var labels = Scene.Root.GetComponentsInChildren<UILabel>(false).Where(label => label.enabled && !string.IsNullOrEmpty(label.text));
            text.AppendLine("labels: " + string.Join(", ", labels.Select(label => label.name + "=" + label.text)));
            text.AppendLine("popups: " + string.Join(", ", Scene.Popups.Where(popup => popup.Value.activeInHierarchy).Select(popup => popup.Key)));
            text.AppendLine("buttons: " + string.Join(", ", Scene.Buttons.Where(button => Clickable(InScene(button.Value))).Select(button => button.Key)));
            text.AppendLine("toggles: " + string.Join(", ", Scene.Root.GetComponentsInChildren<UIToggle>(false).Select(toggle => toggle.name + "=" + (toggle.value ? "on" : "off"))));
            return text.ToString();
        }

        /// <summary>
        /// Looks the name up with the indexer rather than TryGetValue, so the name must be one of
        /// Scene.Buttons.
        /// </summary>
        public bool CanClick(string command)
        {
            return Clickable(InScene(Scene.Buttons[command]));
        }

        /// <summary>
        /// True only when the popup and all its parents are active; its position is not checked.
        /// </summary>
        public bool IsOnScreen(string popup)
        {
            return Scene.Popups[popup].activeInHierarchy;
        }

        public string Label(string name)
        {
            // Includes inactive labels (true), unlike Show; First throws InvalidOperationException
            // when no label has that name.
            var label = Scene.Root.GetComponentsInChildren<UILabel>(true).First(each => each.name == name);
            return label.text;
        }

        private string Cell(SlotColumnView column, int row)
        {
            try
            {
                // The number CardPrefabs gives for the visible card's prefab, right-aligned to two
                // characters: 7 prints as " 7". Any exception, such as no card at that row or an
                // unlisted prefab, prints " ~" instead.
                return Scene.CardPrefabs[column.GetVisibleCardByIndex(row).Prefab].ToString(CultureInfo.InvariantCulture).PadLeft(2);
            }
            catch (Exception)
            {
                return " ~";
            }
        }

        // Shown, and not moved off the screen (as UIBridge.Hide and the wheel's button are).
        private static bool OnScreen(GameObject go)
        {
            return go.activeInHierarchy && Mathf.Abs(go.transform.position.x) < OffScreen;
        }

        // A button of a prefab: its copy in the scene, where there is one.
        private GameObject InScene(GameObject button)
        {
            // Climbs to the topmost transform to learn which hierarchy the button lives in.
            var root = button.transform;
            while (root.parent != null)
            {
                root = root.parent;
            }
            // A button whose root is not one of the scene's prefabs is already the scene object
            // itself.
            if (!Scene.Prefabs.Contains(root.gameObject))
            {
                return button;
            }
            // Matches by name among active UIButtons under Scene.Root, taking the first one found;
            // with no match the prefab's own button is returned.
            return Scene.Root.GetComponentsInChildren<UIButton>(false).Select(each => each.gameObject).FirstOrDefault(each => each.name == button.name) ?? button;
        }

        /// <summary>
        /// Clickable needs the object on screen and, when it has a UIButton, that button's
        /// isEnabled; objects without a UIButton only need to be on screen.
        /// </summary>
        private static bool Clickable(GameObject go)
        {
            var button = go.GetComponent<UIButton>();
            return OnScreen(go) && (button == null || button.isEnabled);
        }
    }
}
