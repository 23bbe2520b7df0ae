/*
 * Runs the localization manager through a language switch on a fresh data folder. It checks plain
 * texts, formatted texts, missing keys and the Localize event. It then starts the managers twice
 * more on the same folder to see whether the chosen language comes back. The test expects the
 * saved language when the first flag of TestManagers.Load is true, and English again when it is
 * false.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace MultiSlot.Tests
{
    public class LocalizationTests
    {
        [Fact]
        public void A_second_language_changes_the_texts_and_is_kept_for_the_next_start()
        {
            Engine.Reset();
            var data = TestManagers.NewData();
            TestManagers.Load(true, false);
            var localization = LocalizationManager.Instance;
            // Collects every language the Localize event reports, so the switch can be checked to
            // raise it exactly once.
            var raised = new List<Language>();
            localization.Localize += (sender, e) => raised.Add(e.Language);

            Assert.Equal(Language.English, localization.CurrentLanguage);
            Assert.Equal("Ruby Potion", localization.GetTranslationText("Ruby Potion"));
            Assert.Equal("Bonus 500", localization.GetTranslation("Bonus {0}").GetFormatedText(500));
            // A key with no translation comes back unchanged, in English as well as after the
            // switch.
            Assert.Equal("No such text", localization.GetTranslationText("No such text"));

            localization.SetLanguage(Language.Russian);
            Assert.Equal(new[] { Language.Russian }, raised);
            Assert.Equal("Рубиновое зелье", localization.GetTranslationText("Ruby Potion"));
            Assert.Equal("Бонус 500", localization.GetTranslation("Bonus {0}").GetFormatedText(500));
            Assert.Equal("No such text", localization.GetTranslationText("No such text"));

            // The data folder is set again after each reset so that both later starts read the
            // folder the first run wrote to.
            Application.Quit();
            Engine.Reset();
            Application.persistentDataPath = data;
            TestManagers.Load(true, false);
            Assert.Equal(Language.Russian, LocalizationManager.Instance.CurrentLanguage);
            Engine.Reset();
            Application.persistentDataPath = data;
            TestManagers.Load(false, false);
            Assert.Equal(Language.English, LocalizationManager.Instance.CurrentLanguage);
        }
    }
}
