/*
 * Parses a Vector3 from text such as (1.5, -2, 3): it keeps only digits, dots, commas and minus
 * signs, then reads the first three comma-separated pieces.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace UnityEngine {
    public static class Vector3Extension {
        public static Vector3 Parse(string toParse) {
            char[] allowedSymbols = new char[] {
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
            string backedStr = string.Empty;
            for (int i = 0; i < toParse.Length; i++) {
                if (ArrayExtension.ExistsInArray<char>(allowedSymbols, toParse[i])) {
                    backedStr += toParse[i];
                }
            }
            // Empty pieces are kept, so (1,,3) gives a y of 0, and fewer than three pieces throws
            // an index-out-of-range exception.
            string[] backedSplitted = backedStr.Split(',');
            // Components that fail to parse stay 0.
            Vector3 backedVector3 = new Vector3();
            // The parse reads '.' as the decimal point whatever the device's culture, as commas
            // split the values.
            float.TryParse(backedSplitted[0], NumberStyles.Float, CultureInfo.InvariantCulture, out backedVector3.x);
            float.TryParse(backedSplitted[1], NumberStyles.Float, CultureInfo.InvariantCulture, out backedVector3.y);
            float.TryParse(backedSplitted[2], NumberStyles.Float, CultureInfo.InvariantCulture, out backedVector3.z);
            return backedVector3;
        }

        /// <summary>
        /// Only builds a Vector3 from the three floats; nothing is turned into text.
        /// </summary>
        public static Vector3 Serialize(float x, float y, float z) {
            return new Vector3(x, y, z);
        }
    }
}
