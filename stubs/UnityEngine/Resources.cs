// Stand-in for Unity's Resources and its asset serialization: not Unity. Each asset is one JSON file under
// the Resources folder beside the program; its keys are the serialized fields, "m_Script" names its
// class, and a reference to another asset is that asset's Resources path. PNG files are textures and sprites.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly string s_root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> s_loaded = new();

        /// <summary>Null when no asset of that class stands at the path.</summary>
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>Every asset of class T, or derived from it, under the folder and its subfolders.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(s_root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Order()
                .Select(file => Load<T>(Path.ChangeExtension(Path.GetRelativePath(s_root, file), null).Replace('\\', '/')))
                .Where(asset => asset != null).ToArray();
        }

        private static Object Load(string path, Type type)
        {
            if (s_loaded.TryGetValue(path, out Object loaded))
                return type.IsInstanceOfType(loaded) ? loaded : null;
            string file = Path.Combine(s_root, path);
            Object asset = null;
            if (System.IO.File.Exists(file + ".png"))
                asset = type == typeof(Sprite) ? new Sprite() : new Texture2D();
            else if (System.IO.File.Exists(file + ".json"))
            {
                JsonElement json = JsonDocument.Parse(System.IO.File.ReadAllText(file + ".json")).RootElement;
                string script = json.GetProperty("m_Script").GetString();
                Type assetType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null);
                if (!type.IsAssignableFrom(assetType))
                    return null;
                asset = ScriptableObject.CreateInstance(assetType);
                Populate(asset, json);
            }
            if (asset == null)
                return null;
            asset.name = Path.GetFileName(path);
            s_loaded[path] = asset;
            return asset;
        }

        /// <summary>Sets the public fields and the [SerializeField] private ones, base classes' included.</summary>
        private static void Populate(object target, JsonElement json)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))) && json.TryGetProperty(field.Name, out JsonElement value))
                        field.SetValue(target, Read(value, field.FieldType));
        }

        private static object Read(JsonElement json, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return json.ValueKind == JsonValueKind.Null ? null : Load(json.GetString(), type);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                return json.Deserialize(type);
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (JsonElement item in json.EnumerateArray())
                    list.Add(Read(item, elementType));
                if (!type.IsArray)
                    return list;
                Array array = Array.CreateInstance(elementType, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            object serializable = Activator.CreateInstance(type);
            Populate(serializable, json);
            return serializable;
        }
    }
}
