/*
 * Shows the pointer's trail and particle effects once the mouse button has been held past 0.05 s
 * of InputController.ClickTimer, keeps them for fadeTime after release, then hides them. Start
 * caches each trail's original time and hooks the mouse down, hold and up events, which OnDestroy
 * unhooks. Update runs the fade countdown and drives the optional PointerSounds.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

    public class Pointer : MonoBehaviour
    {
        PointerSounds pointerSounds;

        private bool trailRenderersEnabled;
        private bool particleSystemsEnabled;

        private Vector3 m_currentPosition;
        private Vector3 m_lastFramePosition;
        private Vector3 m_velocity;

        private float fadeTimer;

        private List<TrailRenderer> trailRenderers = new List<TrailRenderer>();
        private List<float> trailRenderersTime = new List<float>();
        private List<ParticleSystem> particleSystems = new List<ParticleSystem>();

        private float fadeTime = 1f;

        void Start()
        {
            // Looks on this object first and falls back to children; a null result is allowed and
            // is checked in Update.
            pointerSounds = GetComponent<PointerSounds>() == null ? GetComponentInChildren<PointerSounds>() : GetComponent<PointerSounds>();
          
			trailRenderers.AddRange(GetComponentsInChildren<TrailRenderer>().ToList());
			
			for(int i = 0;i < trailRenderers.Count; i++)
			{
				trailRenderersTime.Add(trailRenderers[i].time);
			}
			particleSystems.AddRange(GetComponentsInChildren<ParticleSystem>().ToList());

            SetEnablePartcileSystems(false);
            SetEnableTrailRenderers(false);


            InputController.OnMouseButtonDown += onClickStart;
            InputController.OnMouseButtonUp += onClickEnd;
            InputController.OnMouseButtonHold += onClickHold;
            
            fadeTimer = fadeTime;
        }

        void OnDestroy()
        {
            InputController.OnMouseButtonDown -= onClickStart;
            InputController.OnMouseButtonUp -= onClickEnd;
            InputController.OnMouseButtonHold -= onClickHold;
        }

        void Update()
        {
            m_currentPosition = transform.position;
            m_velocity = m_currentPosition - m_lastFramePosition;
            m_lastFramePosition = m_currentPosition;

            // Holding sets fadeTimer to float.MaxValue, so it does not run out while the button is
            // held. Release sets it back to fadeTime (1 s), which counts down in unscaled time.
            // Once it reaches 0 or less, the effects are switched off every frame until a hold or
            // release resets it.
            if ((trailRenderersEnabled || particleSystemsEnabled) && fadeTimer > 0f)
            {
            	// Uses unscaled time, so effects fade while the game is paused too.
            	fadeTimer -= Time.unscaledDeltaTime;
            }
            else if (fadeTimer <= 0f)
            {
				SetEnableTrailRenderers(false);
            	SetEnablePartcileSystems(false);
            }
            
            if (pointerSounds != null)
                pointerSounds.UpdateSound();
        }

        private void onClickStart()
        {
            // Pressing hides any effects left from the previous press at once.
            SetEnableTrailRenderers(false);
            SetEnablePartcileSystems(false);
        }

        private void onClickHold()
        {
            if (InputController.ClickTimer > 0.05f)
            {
                // Re-enables both when either one is off.
                if (!trailRenderersEnabled || !particleSystemsEnabled)
                {
                    fadeTimer = float.MaxValue;
        			SetEnableTrailRenderers(true);
                    SetEnablePartcileSystems(true);
                }
            }
        }

        private void onClickEnd()
        {
            fadeTimer = fadeTime;
        }

     
        private void SetEnableTrailRenderers(bool enable)
        {
			for(int i = 0; i < trailRenderers.Count; i++)
			{
				// A time of 0 clears the visible trail; enabling restores the time cached in
				// Start.
				trailRenderers[i].time = enable ? trailRenderersTime[i] : 0;
                trailRenderers[i].enabled = enable;
			}
			trailRenderersEnabled = enable;
        }

        private void SetEnablePartcileSystems(bool enable)
        {
			foreach(var ps in particleSystems)
			{
				ps.enableEmission = enable;
			}
			particleSystemsEnabled = enable;
        }
    }
