using System.Linq;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J21_Languages : JobTest
    {
        static Font PromptFont()
        {
            return EngineHost.SceneObjects().First(go => go.name == "Prompt").GetComponent<LocalizedText>().font;
        }

        [Fact]
        public void TheFirstStartFollowsTheSystemLanguageAndAChosenOneChangesTextsAndFonts()
        {
            // A device set to Russian: the texts of the language file come in Russian.
            Game.Start(1, SystemLanguage.Russian);
            Do("tap Settings");
            Assert.Equal("Версия 1.0", Game.Shown("SettingsScreen/Version"));

            // Chinese, chosen: its font; the texts it lacks fall back to English.
            Do("tap Chinese", "tap Back", "tap Login");
            Assert.Equal("Log in or register to get into the leaderboard", Game.Shown("LoginScreen/Prompt"));
            Assert.Equal("Main_CJK", PromptFont().name);

            // The next start keeps the choice, not the system's language.
            Game.Restart(1);
            Do("tap Login");
            Assert.Equal("Main_CJK", PromptFont().name);
            Do("tap Back", "tap Settings", "tap Russian", "tap Back", "tap Login");
            Assert.Equal("Войдите или зарегистрируйтесь, чтобы попасть в таблицу лидеров", Game.Shown("LoginScreen/Prompt"));
            Assert.Equal("Main", PromptFont().name);
        }
    }
}
