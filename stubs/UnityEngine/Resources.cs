// Stand-in for the engine: resources read from the program's Resources/ folder. A path has no
// extension; any file of that name is the resource. A text file loads as a TextAsset; for other
// asset types (Material, Sprite, ...) the file is a placeholder and a new, blank, named object is
// made. Each resource is made once and shared, as the engine shares loaded assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string m_Text;

        internal TextAsset(string text)
        {
            m_Text = text;
        }

        public string text
        {
            get { return m_Text; }
        }
    }

    public static class Resources
    {
        internal static Dictionary<(string, Type), Object> s_Loaded = new Dictionary<(string, Type), Object>();

        static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase) && !file.EndsWith(".meta"))
                    return FromFile(file, systemTypeInstance);
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>Every resource in the folder and its subfolders.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
                return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
                .Where(f => !f.EndsWith(".meta"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, typeof(T)) as T)
                .Where(o => o != null)
                .ToArray();
        }

        /// <summary>Every live object of the type: scene objects, inactive ones and assets alike.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Object.s_All.Where(o => type.IsInstanceOfType(o)).ToArray();
        }

        static Object FromFile(string file, Type type)
        {
            Object asset;
            if (s_Loaded.TryGetValue((file, type), out asset) && asset)
                return asset;
            if (type.IsAssignableFrom(typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllText(file));
            else if (!type.IsAbstract && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                asset = (Object)Activator.CreateInstance(type, true);
            else
                return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            s_Loaded[(file, type)] = asset;
            return asset;
        }
    }
}
