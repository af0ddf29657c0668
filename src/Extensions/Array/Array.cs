/*
 * Static helpers that use a plain array as a resizable list. Add and remove can both return a
 * different array than the one passed in, so callers must keep the result.
 */
namespace Extensions.Array {

    public static class Array {

        /// <summary>
        /// A null array becomes a one-element array. Otherwise the elements are copied into a new
        /// array one longer, with obj last, so [1,2] plus 3 gives [1,2,3].
        /// </summary>
        public static T[] AddToArray<T>(T[] array, T obj) {
            if (array == null) {
                array = new T[] { obj };
                return array;
            }
            T[] b = array;
            array = new T[b.Length + 1];
            b.CopyTo(array, 0);
            array[b.Length] = obj;
            return array;
        }

        public static T[] RemoveFromArray<T>(T[] array, T obj) {
            if (array == null) {
                return array;
            }
            T[] b = array;
            int j = 0;
            // Elements not equal to obj are shifted left within the same array. For [1,2,1,3]
            // minus 1, this writes 2,3 to the front, and Resize trims the result to length 2.
            for (int i = 0; i < b.Length; i++) {
                if (!b[i].Equals(obj)) {
                    array[j] = b[i];
                    j++;
                }
            }
            System.Array.Resize(ref array, j);
            return array;
        }

        public static bool FindInArray<T>(T[] array, T obj) {
            if (array == null) {
                return false;
            }
            for (int i = 0; i < array.Length; i++) {
                if (array[i].Equals(obj)) {
                    return true;
                }
            }
            return false;
        }
    }
}
