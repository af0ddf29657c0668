// Stand-in for the GAF animation player's clip, written from SplashScreen and ByteActor: it draws
// nothing, but plays for the number of frames the scene sets, then stops and raises on_stop_play.
using System;
using UnityEngine;

namespace GAFInternal.Core
{
    public interface IGAFMovieClip
    {
    }
}

namespace GAF.Core
{
    public class GAFMovieClip : MonoBehaviour, GAFInternal.Core.IGAFMovieClip
    {
        // Frames the clip lasts, set by the scene.
        [SerializeField]
        private int _framesCount = 1;

        private int _currentFrame = 0;
        private bool _playing = false;

        public event Action<GAFInternal.Core.IGAFMovieClip> on_stop_play = delegate { };

        void OnEnable()
        {
            gotoAndPlay(0);
        }

        public void gotoAndPlay(int frame)
        {
            _currentFrame = frame;
            _playing = true;
        }

        void Update()
        {
            if (!_playing)
                return;
            _currentFrame++;
            if (_currentFrame >= _framesCount)
            {
                _playing = false;
                on_stop_play(this);
            }
        }
    }
}
