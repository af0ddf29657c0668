/*
 * Drives a reflection probe from the graphics quality. Only at VeryHigh is the probe enabled and
 * refreshed every frame, with its texture fed into the "_Cube" property of the newest spawned
 * block's renderer. On each spawn, the previous block's renderer gets back the "_Cube" texture
 * cached from it, and the new block's own texture is cached before it is overridden. Quality
 * changes arrive through PlatformDependecy.OnQualityChange, and Start applies the current level
 * once.
 */
using UnityEngine;

public class ReflectonProbesQuality : MonoBehaviour
{
      private MeshRenderer targetMesh;

      private ReflectionProbe probe;

      private bool useProbes = false;
      private Texture cachedTexture;

      void OnEnable() 
      {
            if (probe == null) 
            {
                  // Looks for the probe on this object first and only then in its children.
                  probe = GetComponent<ReflectionProbe>() == null ? GetComponentInChildren<ReflectionProbe>() : GetComponent<ReflectionProbe>();
            }

            PlatformDependecy.OnQualityChange += OnQualityChange;
            BlocksController.onBlockSpawn += OnNewBlock;
      }

      void OnDisable()
      {
            PlatformDependecy.OnQualityChange -= OnQualityChange;
            BlocksController.onBlockSpawn -= OnNewBlock;
      }

      void Start()
      {
            OnQualityChange(PlatformDependecy.platform.Quality);
      }

      private void OnQualityChange(PlatformDependecy.GraphicsQuality quality)
      {
            if (quality == PlatformDependecy.GraphicsQuality.VeryHigh)
            {
                  probe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.EveryFrame;
                  probe.enabled = true;
                  useProbes = true;
            }
            else 
            {
                  probe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.ViaScripting;
                  probe.enabled = false;
                  useProbes = false;
            }
      }

      void Update()
      {
            if (useProbes && targetMesh != null) 
            {  
                  // Runs every frame because the probe may re-render each frame at VeryHigh.
                  SetCubemap(targetMesh, probe.texture);
            }
      }

      private void SetCubemap(MeshRenderer renderer, Texture texture) 
      {
            // A fresh, empty block replaces the renderer's whole property block, so any other
            // per-renderer overrides on that mesh are cleared too.
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            block.SetTexture("_Cube", texture);
            renderer.SetPropertyBlock(block);
      }

      private void OnNewBlock(Block oldBlock, Block newBlock) 
      {
            if (oldBlock != null) 
            {
                  // Hands the old block back the texture read from it when it became the target.
                  SetCubemap(oldBlock.GetComponentInChildren<MeshRenderer>(), cachedTexture);
            }

            targetMesh = newBlock.GetComponentInChildren<MeshRenderer>();
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            targetMesh.GetPropertyBlock(block);

            // Read before Update starts overriding it, so it holds the block's own "_Cube" value
            // for restoring later.
            cachedTexture = block.GetTexture("_Cube");

      }
}
