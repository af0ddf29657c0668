using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J27_Effects : JobTest
    {
        static GameObject Find(string name)
        {
            return EngineHost.SceneObjects().First(go => go.name == name);
        }

        /// <summary>Degrees turned from one angle to another, -180 to 180.</summary>
        static float Turn(float from, float to)
        {
            return ((to - from) % 360f + 540f) % 360f - 180f;
        }

        [Fact]
        public void EffectsFollowTimeTiltScreenTapsAndTheRun()
        {
            // The start room's light box tints the body standing 1 from its centre: one light, half its colour.
            MaterialPropertyBlock tint = new MaterialPropertyBlock();
            Find("Body").GetComponent<Renderer>().GetPropertyBlock(tint);
            Assert.Equal(0f, Vector4.Distance(new Vector4(0.3f, 0.4f, 0.5f, 1f), tint.GetVector("_Color")), 3);

            // The logo grows to its middle key (1.1) step by step, once a second; the present swings
            // to -10 and, balanced at 0.5, back to 5; the play glow blinks on for 0.5 s after 2 s off.
            Transform logo = Find("Logo").transform, present = Find("Present").transform;
            GameObject glow = Find("PlayGlow");
            float beforePeak = 1f, minSwing = 0f, maxSwing = 0f;
            List<int> peaks = new List<int>();
            int glowOn = 0, glowFrames = 0;
            for (int frame = 0; frame < 90; frame++)
            {
                Game.Wait(Example.Game.FrameTime);
                if (logo.localScale.x > 1.099f)
                    peaks.Add(frame);
                else if (peaks.Count == 0)
                    beforePeak = logo.localScale.x;
                float swing = Turn(0f, present.localEulerAngles.z);
                minSwing = System.Math.Min(minSwing, swing);
                maxSwing = System.Math.Max(maxSwing, swing);
                if (glow.activeSelf && glowFrames++ == 0)
                    glowOn = frame;
            }
            Assert.InRange(beforePeak, 1.09f, 1.099f);
            Assert.Equal(new[] { peaks[0], peaks[0] + 30, peaks[0] + 60 }, peaks);
            Assert.Equal(-10f, minSwing, 1);
            Assert.Equal(5f, maxSwing, 1);
            Assert.InRange(glowOn * Example.Game.FrameTime, 1.9f, 2.1f);
            Assert.InRange(glowFrames * Example.Game.FrameTime, 0.45f, 0.6f);

            // At 10 frames a second the clip still loops once a second, and nothing throws.
            UIAnimator animator = logo.GetComponent<UIAnimator>();
            int thrown = 0, restarts = 0;
            Application.logMessageReceived += (text, trace, type) => thrown += type == LogType.Exception ? 1 : 0;
            for (int tick = 0, last = animator.frame; tick < 20; tick++, last = animator.frame)
            {
                EngineHost.Step(0.1f);
                if (animator.frame < last)
                    restarts++;
            }
            Assert.Equal(2, restarts);
            Assert.Equal(0, thrown);

            // The camera's tilt from its start pose follows the device both ways and stays there:
            // 10 degrees (less the back force) tilted right, as much the other way tilted left, none level.
            Transform tilt = Find("Tilt").transform;
            foreach (var (x, angle) in new[] { (1f, 10f * (1f - Example.Game.FrameTime)), (-1f, -10f * (1f - Example.Game.FrameTime)), (0f, 0f) })
            {
                EngineHost.Acceleration = new Vector3(x, 0f, -Mathf.Sqrt(1f - x * x));
                Game.Wait(2 * Example.Game.FrameTime);
                Assert.Equal(angle, Turn(0f, tilt.localEulerAngles.z), 2);
            }

            // The credits switch shows and hides its panel; the login field's caret is moved once
            // shown; a screen taller than 9:16 (9:20) scales the store down (0.8 at 0.3, 1 at 0.5625).
            Do("tap Settings", "tap Credits");
            Assert.Equal("Math Run", Game.Shown("CreditsPanel/Text"));
            Do("tap Credits");
            Assert.Null(Game.Shown("CreditsPanel/Text"));
            Do("tap Back", "tap Login", "wait 0.1");
            Assert.Equal(new Vector3(15f, 20f, 0f), Find("LoginField Input Caret").transform.localPosition);
            EngineHost.SetScreenSize(720, 1600);
            Do("tap Back", "tap Store");
            Assert.Equal(0.8f + 0.2f * (0.45f - 0.3f) / (0.5625f - 0.3f), Find("StoreScreen").transform.localScale.x, 3);
            Do("tap Back");

            // A right answer shows the byte at the room's exit until its clip ends; the stroke's trail
            // fades a second after the finger is lifted.
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Transform exit = BlocksController.blocksController.PlayerBlock.GetComponent<VertexSnap>().GetSnapWithPoint();
            Type(GamePlayDirector.gamePlayDirector.equation.Answer);
            GameObject byteClip = Find("ByteClip");
            TrailRenderer trail = Find("Trail").GetComponent<TrailRenderer>();
            Assert.True(byteClip.activeInHierarchy);
            Assert.True(trail.enabled);
            Assert.InRange(Vector3.Distance(byteClip.transform.position, exit.position), 0f, 1f);
            Do("wait 1.1");
            Assert.False(byteClip.activeInHierarchy);
            Assert.False(trail.enabled);

            // The input grid's lines: 16 quads of LineBuilder. Death lights the body red.
            Assert.Equal(64, Find("InputGrid").GetComponent<MeshFilter>().mesh.vertices.Length);
            WaitUntil(() => Menu == "GameOver");
            Assert.Equal(new Color(1f, 0f, 0f, 1f), Find("Body").GetComponent<MeshRenderer>().material.GetColor("_EmissionColor"));
        }

        [Fact]
        public void TheLogoClipEasesOffItsMiddleKeyAt60FramesASecondAndAClipStartingLateWaitsForItsKey()
        {
            // Two ticks a clip frame: past the middle key (1.1) the logo eases back towards 1.
            UIAnimator animator = Find("Logo").GetComponent<UIAnimator>();
            animator.ResetCountDown();
            for (int tick = 0; tick < 33; tick++)
                EngineHost.Step(1f / 60f);
            Assert.InRange(animator.transform.localScale.x, 1.08f, 1.099f);

            // A clip whose one key is at frame 10 holds still until then, and nothing throws.
            int thrown = 0;
            Application.logMessageReceived += (text, trace, type) => thrown += type == LogType.Exception ? 1 : 0;
            animator.currentUIClip = new UIAnimation(30, 30);
            animator.currentUIClip.AddKey(new AnimationKey(10, Vector3.zero, Quaternion.identity, new Vector3(2f, 2f, 1f), Color.white));
            animator.ResetCountDown();
            Game.Wait(0.5f);
            Assert.Equal(0, thrown);
            Assert.Equal(2f, animator.transform.localScale.x);
        }
    }
}
