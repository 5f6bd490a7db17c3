// Stands in for the Easy Save 3 library (ES3): each save file is a JSON object of key -> value under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Reflection;

public static class ES3
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        IgnoreReadOnlyProperties = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        WriteIndented = true,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnlyForEngineTypes } },
    };

    // Engine value types (Vector3, Quaternion, Color...) are saved by their fields only, as Unity serializes them.
    static void FieldsOnlyForEngineTypes(JsonTypeInfo info)
    {
        if (info.Kind != JsonTypeInfoKind.Object || info.Type.Namespace == null || !info.Type.Namespace.StartsWith("UnityEngine")) return;
        for (int i = info.Properties.Count - 1; i >= 0; i--)
            if (info.Properties[i].AttributeProvider is PropertyInfo) info.Properties.RemoveAt(i);
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        JsonObject file = Read(filePath);
        if (file == null || !file.TryGetPropertyValue(key, out JsonNode node)) return defaultValue;
        return node == null ? default : node.Deserialize<T>(options);
    }

    public static T Load<T>(string key, string filePath)
    {
        JsonObject file = Read(filePath);
        if (file == null) throw new FileNotFoundException("File \"" + filePath + "\" could not be found.", PathOf(filePath));
        if (!file.TryGetPropertyValue(key, out JsonNode node))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + filePath + "\".");
        return node == null ? default : node.Deserialize<T>(options);
    }

    public static void Save<T>(string key, T value, string filePath)
    {
        JsonObject file = Read(filePath) ?? new JsonObject();
        file[key] = JsonSerializer.SerializeToNode(value, options);
        string path = PathOf(filePath);
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(path, file.ToJsonString(options));
    }

    public static bool KeyExists(string key, string filePath)
    {
        JsonObject file = Read(filePath);
        return file != null && file.ContainsKey(key);
    }

    public static void DeleteFile(string filePath)
    {
        string path = PathOf(filePath);
        if (File.Exists(path)) File.Delete(path);
    }

    static string PathOf(string filePath)
    {
        string root = UnityEngine.Application.persistentDataPath;
        if (string.IsNullOrEmpty(root)) root = Directory.GetCurrentDirectory();
        return Path.Combine(root, filePath);
    }

    static JsonObject Read(string filePath)
    {
        string path = PathOf(filePath);
        if (!File.Exists(path)) return null;
        string text = File.ReadAllText(path);
        if (string.IsNullOrWhiteSpace(text)) return new JsonObject();
        return JsonNode.Parse(text) as JsonObject ?? new JsonObject();
    }
}
