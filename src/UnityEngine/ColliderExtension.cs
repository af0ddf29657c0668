/*
 * Converts the hit object's layer number into a LayerMask value.
 */
using UnityEngine;

namespace UnityEngine {
    internal static class ColliderExtension {

        public static LayerMask GetLayerMask(this RaycastHit hit) {
            return hit.collider.gameObject.layer;
        }

    }
}
