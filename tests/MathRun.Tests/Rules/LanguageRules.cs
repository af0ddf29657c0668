using Example;
using MultyLanguages;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class LanguageRules
    {
        [Fact]
        public void TextsFollowTheLanguageAndAnUnknownNameChangesNothing()
        {
            RulesKit.Fresh();
            RulesKit.LoadLanguages();
            Assert.Equal("English", MultyLanguageSystem.languages[0]);
            Assert.Equal("Version", (string)MultyLanguageSystem.GetLanguageItem("Version"));

            MultyLanguageSystem.SetLanguage("Russian");
            Assert.Equal("Версия", (string)MultyLanguageSystem.GetLanguageItem("Version"));

            // An unknown name leaves the language as it is.
            MultyLanguageSystem.SetLanguage("Klingon");
            Assert.Equal(2, MultyLanguageSystem.GetCurrentLanguageId());
        }

        [Fact]
        public void AFontWithNoFontOfItsOwnForTheLanguageStaysItself()
        {
            RulesKit.Fresh();
            Font main = new Font { name = "Main" };
            GameObject localization = new GameObject("Localization");
            localization.SetActive(false);
            localization.Add<Localization>("languageFonts", new object[] { new object[] { "_originFont", main, "_fallbackFonts", new object[0] } });
            localization.SetActive(true);
            Localization.SetLanguage("Russian");
            Assert.Same(main, Localization.GetFont("Main"));
        }
    }
}
