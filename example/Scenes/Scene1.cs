// Scene 1: the game. Each area of the scene is built in its own file; this part holds what the
// areas share and builds them in order (the order the scripts get their messages in).
using UnityEngine;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        // The UI root, the menu's screens and the windows' root, for the areas that add to them.
        static Transform Canvas, Windows;
        static Animator MenuAnimator;
        static MathRunServer Server;

        public static void Build()
        {
            TextFont = new Font { name = "Main" };
            BuildCore();
            BuildUi();
            // The server starts after the windows, so that the saved user's login at start finds its banner.
            Server = Obj("MathRunServer").Add<MathRunServer>();
            BuildGameplay();
            BuildStore();
            BuildSocial();
            BuildSettings();
            BuildTutorial();
            BuildEffects();
        }
    }
}
