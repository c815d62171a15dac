// Stand-in for Easy Save 3's ES3 class (asset-store package, not rebuilt here).
// Path rules: filePath defaults to "SaveFile.es3"; a relative path is relative to Application.persistentDataPath,
// a rooted path is used as is. The file is one JSON object, key -> value, read and written on every call.
// Values are serialized as Unity serializes them: public fields and [SerializeField] non-public fields
// (not [NonSerialized]) of classes/structs, lists, arrays, dictionaries, enums as numbers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public static class ES3
{
    private const string DefaultFile = "SaveFile.es3";

    private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFieldsOnly } },
    };

    public static void Save<T>(string key, T value, string filePath = DefaultFile)
    {
        string path = FullPath(filePath);
        JsonObject root = Read(path) ?? new JsonObject();
        root[key] = JsonSerializer.SerializeToNode(value, Options);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, root.ToJsonString(Options));
    }

    /// <summary>Throws FileNotFoundException without the file and KeyNotFoundException without the key, as ES3 does.</summary>
    public static T Load<T>(string key, string filePath = DefaultFile)
    {
        JsonObject root = Read(FullPath(filePath)) ?? throw new FileNotFoundException("No save file", FullPath(filePath));
        if (!root.TryGetPropertyValue(key, out JsonNode node)) throw new KeyNotFoundException($"Key \"{key}\" was not found");
        return node == null ? default : node.Deserialize<T>(Options);
    }

    public static T Load<T>(string key, T defaultValue) => Load(key, DefaultFile, defaultValue);

    public static T Load<T>(string key, string filePath, T defaultValue) =>
        KeyExists(key, filePath) ? Load<T>(key, filePath) : defaultValue;

    public static bool KeyExists(string key, string filePath = DefaultFile) =>
        Read(FullPath(filePath))?.ContainsKey(key) == true;

    public static bool FileExists(string filePath = DefaultFile) => File.Exists(FullPath(filePath));

    public static void DeleteFile(string filePath = DefaultFile)
    {
        string path = FullPath(filePath);
        if (File.Exists(path)) File.Delete(path);
    }

    private static string FullPath(string filePath) =>
        Path.IsPathRooted(filePath) ? filePath : Path.Combine(Application.persistentDataPath, filePath);

    private static JsonObject Read(string path) =>
        File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path))?.AsObject() : null;

    private static void UnityFieldsOnly(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object || info.Type.Namespace?.StartsWith("System") == true) return;
        info.Properties.Clear();
        for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
        }
        info.CreateObject ??= () => RuntimeHelpers.GetUninitializedObject(info.Type);
    }
}
