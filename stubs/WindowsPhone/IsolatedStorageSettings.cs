// Stand-in for Windows Phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the app's settings,
// kept in a file in the app's folder, each value with its type so that it reads back as it was saved.
using System.Collections.Generic;
using System.Text.Json;

namespace System.IO.IsolatedStorage
{
    public class IsolatedStorageSettings
    {
        private static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "IsolatedStorageSettings.json");
        internal static IsolatedStorageSettings Loaded;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (Loaded == null)
                {
                    Loaded = new IsolatedStorageSettings();
                    if (File.Exists(FilePath))
                    {
                        var saved = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                        foreach (var pair in saved)
                            Loaded.values[pair.Key] = JsonSerializer.Deserialize(pair.Value[1], Type.GetType(pair.Value[0]));
                    }
                }
                return Loaded;
            }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Save()
        {
            var saved = new Dictionary<string, string[]>();
            foreach (var pair in values)
                saved[pair.Key] = new[] { pair.Value.GetType().AssemblyQualifiedName, JsonSerializer.Serialize(pair.Value, pair.Value.GetType()) };
            File.WriteAllText(FilePath, JsonSerializer.Serialize(saved));
        }
    }
}
