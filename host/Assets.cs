using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Host
{
    // The game's data assets (src/Data), each a JSON file named after its asset, holding the asset's fields.
    static class Assets
    {
        static Dictionary<string, ScriptableObject> loaded = new Dictionary<string, ScriptableObject>();

        public static T Load<T>(string name) where T : ScriptableObject, new()
        {
            if (loaded.TryGetValue(name, out var asset)) return (T)asset;
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name + ".json"));
            var data = JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
            data.name = name;
            loaded[name] = data;
            return data;
        }
    }
}
