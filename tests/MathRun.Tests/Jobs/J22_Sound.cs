using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J22_Sound : JobTest
    {
        /// <summary>Game time passes in long frames (the music counts frame times, so a long wait stays quick).</summary>
        void Elapse(float seconds)
        {
            for (; seconds > 0f; seconds -= 1f)
                EngineHost.Step(1f);
            Do("wait 0.04");
        }

        [Fact]
        public void PlaylistMovesOnSwitchesAreRememberedButtonsClickAndCoolDown()
        {
            // Track1 (120 s), Track2 (95 s), Track3 (140 s), then Track1 again.
            Assert.Equal("Track1", Game.Shown("Music plays"));
            Elapse(115f);
            Assert.Equal("Track1", Game.Shown("Music plays"));
            Elapse(10f);
            Assert.Equal("Track2", Game.Shown("Music plays"));
            Elapse(235f);
            Assert.Equal("Track1", Game.Shown("Music plays"));

            // Music off clicks; sounds off is silent from its own click on. Each button cools down 1 s.
            Do("tap Settings");
            Assert.Contains("sound click", Do("tap Music"));
            Assert.Null(Game.Shown("Music plays"));
            Assert.DoesNotContain("sound click", Do("tap Sounds"));
            Assert.Null(Game.Shown("[Sounds]"));
            Assert.StartsWith("?", Do("tap Sounds").Single());
            Do("wait 1");
            Assert.NotNull(Game.Shown("[Sounds]"));

            // Both stay off at the next start, until switched on again.
            Game.Restart(1);
            Do("tap Settings");
            Assert.Null(Game.Shown("Music plays"));
            Assert.Equal("#808080", Game.Shown("SettingsScreen/Music outline"));
            Assert.Equal("#808080", Game.Shown("SettingsScreen/Sounds outline"));
            Assert.DoesNotContain("sound click", Do("tap Music"));
            Assert.Equal("Track1", Game.Shown("Music plays"));
            Assert.Contains("sound click", Do("tap Sounds"));
            Assert.Equal("#FFFFFF", Game.Shown("SettingsScreen/Sounds outline"));

            // The pointer hums while a stroke moves it over the setup grid, and stops when it rests.
            InputLinesPanel grid = PlayerController.playerController.InputPanel;
            AudioSource hum = grid.pointer.GetComponent<AudioSource>();
            Camera camera = (Camera)Build.Get(grid, "_camera");
            Do("tap InputGrid");
            EngineHost.SetMouse(camera.WorldToScreenPoint(grid.GetCirclePosition(0)), true);
            Do("wait 0.1");
            EngineHost.SetMouse(camera.WorldToScreenPoint(grid.GetCirclePosition(2)), true);
            Do("wait 0.04");
            Assert.True(hum.isPlaying);
            Assert.Equal("pointer", Game.Shown("Pointer plays"));
            Do("wait 0.1");
            Assert.False(hum.isPlaying);
        }

        [Fact]
        public void PausedMusicStaysPausedPastTheTrackEndUntilPlay()
        {
            MusicController.instance.Pause();
            Elapse(125f);
            Assert.Null(Game.Shown("Music plays"));
            MusicController.instance.Play();
            Do("wait 0.04");
            Assert.Equal("Track1", Game.Shown("Music plays"));
        }
    }
}
