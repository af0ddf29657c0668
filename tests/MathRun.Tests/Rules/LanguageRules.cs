using MultyLanguages;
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
    }
}
