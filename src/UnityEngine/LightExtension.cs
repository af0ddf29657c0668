/*
 * Extension method that assigns a color to a light.
 */
using UnityEngine;

namespace UnityEngine {
    internal static class LightExtension {

        public static void SetColor(this Light light, Color color) {
            light.color = color;
        }

    }
}
