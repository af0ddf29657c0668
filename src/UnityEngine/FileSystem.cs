/*
 * Returns the first loaded object of type T with the given name, searching every object in memory
 * rather than a folder; returns null when none matches.
 */
using UnityEngine;

namespace UnityEngine {
    public static class FileSystem {
        public static Object FindInFolder<T>(string name) {
            Object[] loadedObjects = Resources.FindObjectsOfTypeAll(typeof(T));
            for (int i = 0; i < loadedObjects.Length; i++) {
                if (loadedObjects[i].name == name) {
                    return loadedObjects[i];
                }
            }
            return null;
        }
    }
}
