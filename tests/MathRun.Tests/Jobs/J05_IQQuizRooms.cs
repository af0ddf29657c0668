/*
 * Plays until the player enters an IQ quiz room, then checks the top banner's two lines and the
 * bottom banner. It also checks that typing the answer adds a point and opens the room's door.
 */
using System.Linq;
using MultyLanguages;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J05_IQQuizRooms : JobTest
    {
        [Fact]
        public void AnIQRoomShowsTheQuizTitleAndInstructionAndItsAnswerOpensTheDoor()
        {
            PlayAndSkipTutorial();
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;
            Block room = PlayUntil(b => b is IQBlock);
            int score = director.GetScore();
            Do("wait 0.1");

            // The title over one of the puzzle types' instructions; the puzzle below.
            string[] top = Game.Shown("TopBanner").Split('\n');
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("iq_quiz_title").text, top[0]);
            // The second line must be the text of some iq_quiz_ item other than the title; which
            // puzzle type appears is not fixed.
            Assert.Contains(top[1], MultyLanguageSystem.all_language_items.Where(i => i.Key.StartsWith("iq_quiz_") && i.Key != "iq_quiz_title").Select(i => i.Value.text));
            Assert.Equal(director.equation.EquationLine, Game.Shown("BottomBanner"));

            Type(director.equation.Answer);
            Assert.Equal(score + 1, director.GetScore());
            Assert.Equal(string.Format(MultyLanguageSystem.GetLanguageItem("onScore_total").text, score + 1), Game.Shown("TopBanner"));
            // A disabled door collider is how the test sees the door as open.
            Assert.False(room.GetDoor.GetComponent<Collider>().enabled);
        }
    }
}
