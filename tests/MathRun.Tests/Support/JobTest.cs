using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace MathRun.Tests
{
    /// <summary>
    /// Base of the job tests: each test gets a fresh play session of the example's scenes on a new
    /// device (seeded draws), and drives it as a player would.
    /// </summary>
    public abstract class JobTest
    {
        protected readonly Game Game = new Game();

        protected JobTest()
        {
            Game.Start(seed: 1);
        }

        /// <summary>A text of the language file in the current language, filled in.</summary>
        protected internal static string Text(string id, params object[] args)
        {
            return string.Format(MultyLanguages.MultyLanguageSystem.GetLanguageItem(id).text, args);
        }

        /// <summary>Runs the commands in turn; all the lines they printed.</summary>
        protected List<string> Do(params string[] commands)
        {
            return commands.SelectMany(c => Game.Run(c)).ToList();
        }

        protected void WaitUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            Assert.True(Game.WaitUntil(condition, maxSeconds), "waited " + maxSeconds + " s in vain");
        }

        protected string Menu
        {
            get { return Game.Shown("menu"); }
        }

        /// <summary>Draws the strokes of the number's digits.</summary>
        protected List<string> Type(int number)
        {
            return number.ToString().SelectMany(d => Game.Draw(Strokes.Digits[d - '0'])).ToList();
        }

        /// <summary>The first game of a new player is the tutorial: Play, Escape once the first lesson
        /// shows, agree to skip, close the closing banner. A normal run goes on, no equation shown yet.</summary>
        protected void PlayAndSkipTutorial()
        {
            Do("tap Play");
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Do("key escape", "tap Yes", "tap CenterBanner");
            WaitUntil(() => Game.Shown("BottomBanner") == null);
        }

        /// <summary>Runs on room by room from the one the player is in, answering each room's equation
        /// and turning forward in turn rooms, until the player is in a room that is reached; that room.</summary>
        protected Block PlayUntil(Func<Block, bool> reached)
        {
            BlocksController blocks = BlocksController.blocksController;
            for (Block last = null; ; )
            {
                WaitUntil(() => blocks.PlayerBlock != last);
                last = blocks.PlayerBlock;
                if (reached(last))
                    return last;
                if (last is TurnBlock)
                {
                    WaitUntil(() => Game.Shown("[Forward]") != null);
                    Do("tap Forward");
                }
                else if (!(last is SpeedTubeBlock))
                    Type(GamePlayDirector.gamePlayDirector.equation.Answer);
            }
        }
    }
}
