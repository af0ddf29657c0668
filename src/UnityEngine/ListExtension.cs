/*
 * Returns the first list element that Equals obj, or default(T) when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine {
    public static class ListExtension {
        public static T FindInList<T>(List<T> array, T obj) {
            foreach (T t in array)
                if (t.Equals(obj))
                    return t;
            return default(T);
        }
    }
}
