/*
 * Parses a quaternion from text such as (0.1, 0.2, 0.3, 1.0): it keeps only digits, dots, commas
 * and minus signs, splits on commas and reads x, y, z and w with the invariant culture.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Globalization;

namespace UnityEngine {
    public static class QuatarnionExtension {
        public static Quaternion Parse(string quaternion_str) {
            string str = string.Empty;
            char[] charList = {
                '.',
                ',',
                '0',
                '1',
                '2',
                '3',
                '4',
                '5',
                '6',
                '7',
                '8',
                '9',
                '-'
            };
            foreach (char c in quaternion_str) {
                if (charList.Contains(c)) {
                    // Any other character, letters and spaces included, is dropped.
                    str += c;
                }
            }
            // Empty pieces are dropped; if fewer than four pieces remain, an index-out-of-range
            // exception is thrown.
            string[] splitted = str.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            Quaternion outputQuaternion = Quaternion.identity;
            // A piece that fails to parse gives 0 for that component.
            outputQuaternion.x = float.TryParse(splitted[0], NumberStyles.Float, CultureInfo.InvariantCulture, out outputQuaternion.x) ? outputQuaternion.x : 0;
            outputQuaternion.y = float.TryParse(splitted[1], NumberStyles.Float, CultureInfo.InvariantCulture, out outputQuaternion.y) ? outputQuaternion.y : 0;
            outputQuaternion.z = float.TryParse(splitted[2], NumberStyles.Float, CultureInfo.InvariantCulture, out outputQuaternion.z) ? outputQuaternion.z : 0;
            outputQuaternion.w = float.TryParse(splitted[3], NumberStyles.Float, CultureInfo.InvariantCulture, out outputQuaternion.w) ? outputQuaternion.w : 0;
            return outputQuaternion;
        }
    }
}
