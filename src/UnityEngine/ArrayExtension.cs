/*
 * Array helpers that return new arrays instead of resizing: add an item, append a range, and
 * remove the first match or an index. They also offer lookups by Equals, element-wise comparison
 * and an in-place shuffle.
 */
using UnityEngine;

namespace UnityEngine {
    public static class ArrayExtension {
        public static bool ExistsInArray<T>(this T[] array, T obj) {
            if (array == null)
                return false;
            for (int i = 0; i < array.Length; i++)
                if (array[i].Equals(obj))
                    return true;
            return false;
        }

        public static T[] AddToArray<T>(this T[] array, T obj) {
            if (array == null) {
                array = new T[] { obj };
                return array;
            }
            // Copies into a new array one element longer; the input is left unchanged.
            T[] prearray = array;
            array = new T[prearray.Length + 1];
            prearray.CopyTo(array, 0);
            array[prearray.Length] = obj;
            return array;
        }

        public static T[] AddRangeToArray<T>(this T[] array, T[] range) {
            if (array == null) {
                // With a null array the range itself is returned, not a copy.
                array = range;
                return array;
            }
            T[] prearray = array;
            array = new T[prearray.Length + range.Length];
            prearray.CopyTo(array, 0);
            range.CopyTo(array, prearray.Length);
            return array;
        }

        /// <summary>
        /// Removes the first matching element; later matches are kept.
        /// </summary>
        public static T[] RemoveFromArray<T>(T[] array, T obj) {
            if (array == null)
                return array;
            T[] temp = array;
            int k = 0;
            for (int i = 0; i < temp.Length; i++) {
                // Example removing a from [a, b, a]: the match at 0 allocates a length-2 array and
                // restarts the loop; index 0 is skipped, then k < i copies b and the later a,
                // giving [b, a]. With no match, the same array comes back.
                if (!temp[i].Equals(obj) || k < i) {
                    array[k] = temp[i];
                    k++;
                } else if (array.Length == temp.Length) {
                    array = new T[temp.Length - 1];
                    k = 0;
                    i = -1;
                }
            }return array;
        }

        public static T[] RemoveAt<T>(T[] array, int index) {
            // An out-of-range index returns the input unchanged.
            if (array == null || index < 0 || index >= array.Length)
                return array;
            T[] temp = array;
            array = new T[temp.Length - 1];

            int k = 0;
            for (int i = 0; i < temp.Length; i++) {
                if (i != index) {
                    array[k] = temp[i];
                    k++;
                }
            }
            return array;
        }

        public static T FindInArray<T>(T[] array, T obj) {
            if (array == null)
                return default(T);
            foreach (T t in array)
                if (t.Equals(obj))
                    return t;
            return default(T);
        }

        public static bool CompareArrays<T>(T[] array1, T[] array2) {
            // Requires equal lengths and element-wise Equals in order; if either array is null the
            // result is false, even when both are.
            if (array1 == null || array2 == null || array1.Length != array2.Length)
                return false;
            for (int i = 0; i < array1.Length; i++)
                if (!array1[i].Equals(array2[i]))
                    return false;
            return true;
        }


        public static T[] Shuffle<T>(this T[] array) {
            // Fisher-Yates: position t swaps with a random index from t to the end, the int
            // Random.Range excluding its upper bound; the input array itself is reordered and
            // returned.
            for (int t = 0; t < array.Length; t++) {
                T tmp = array[t];
                int r = Random.Range(t, array.Length);
                array[t] = array[r];
                array[r] = tmp;
            }
            return array;
        }
    }
}
