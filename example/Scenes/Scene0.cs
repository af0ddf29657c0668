// Scene 0: the splash screen (its clip starts the load of scene 1 when it stops) and StartUp.
using GAF.Core;
using UnityEngine;
using static Example.Build;

namespace Example
{
    static class Scene0
    {
        /// <summary>Frames of the splash clip (2 s at the host's frame rate).</summary>
        const int SplashFrames = 60;

        public static void Build()
        {
            GameObject clip = Obj("SplashClip");
            clip.Add<GAFMovieClip>("_framesCount", SplashFrames);
            clip.SetActive(false);
            Obj("SplashScreen").Add<SplashScreen>("_splashScreenObject", clip);
            Obj("StartUp").Add<StartUp>();
        }
    }
}
