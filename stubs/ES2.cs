// Stand-in for Easy Save 2 (ES2, the asset-store save library): a small working replacement
// written from the game's callers. A key "main.txt?tag=score1" names a file and a tag; each file
// lives in the save folder (environment variable GAME_SAVE_DIR, else "save/" under the current
// directory) and holds one "tag=value" line per tag, values in invariant culture (an array's values
// joined by commas). Every call reads the file afresh and every Save writes it through, so a
// restarted program reads back its saves.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public static class ES2
{
    static readonly object gate = new object();

    public static void Save<T>(T value, string key)
    {
        string text = value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? "";
        if (text.IndexOfAny(new[] { '\n', '\r' }) >= 0)
            throw new ArgumentException("ES2 stand-in: values may not contain line breaks", nameof(value));
        (string path, string tag) = Parse(key);
        lock (gate)
        {
            List<KeyValuePair<string, string>> lines = Read(path);
            int i = lines.FindIndex(l => l.Key == tag);
            if (i >= 0) lines[i] = new KeyValuePair<string, string>(tag, text);
            else lines.Add(new KeyValuePair<string, string>(tag, text));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temp = path + ".tmp";
            using (var w = new StreamWriter(temp))
                foreach (var l in lines) w.Write(l.Key + "=" + l.Value + "\n");
            File.Move(temp, path, true);
        }
    }

    /// <summary>Saves an array as one tag, its values separated by commas.</summary>
    public static void Save<T>(T[] value, string key)
    {
        var texts = new List<string>();
        foreach (T item in value)
            texts.Add(item is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : item.ToString());
        Save(string.Join(",", texts), key);
    }

    /// <summary>Reads an array saved by Save(T[], key).</summary>
    public static T[] LoadArray<T>(string key)
    {
        string text = Load<string>(key);
        if (text.Length == 0) return new T[0];
        string[] parts = text.Split(',');
        var values = new T[parts.Length];
        for (int i = 0; i < parts.Length; i++)
            values[i] = typeof(T) == typeof(bool) ? (T)(object)bool.Parse(parts[i]) : (T)Convert.ChangeType(parts[i], typeof(T), CultureInfo.InvariantCulture);
        return values;
    }

    /// <summary>Reads a saved value; throws when the file or the tag does not exist.</summary>
    public static T Load<T>(string key)
    {
        (string path, string tag) = Parse(key);
        string text;
        lock (gate)
        {
            if (!File.Exists(path))
                throw new FileNotFoundException("ES2: nothing was saved in " + path + " (key \"" + key + "\")", path);
            List<KeyValuePair<string, string>> lines = Read(path);
            int i = lines.FindIndex(l => l.Key == tag);
            if (i < 0) throw new KeyNotFoundException("ES2: no tag \"" + tag + "\" in " + path);
            text = lines[i].Value;
        }
        Type t = typeof(T);
        if (t == typeof(bool)) return (T)(object)bool.Parse(text);
        if (t == typeof(string)) return (T)(object)text;
        return (T)Convert.ChangeType(text, t, CultureInfo.InvariantCulture);
    }

    /// <summary>True when the key's file exists and holds the tag.</summary>
    public static bool Exists(string key)
    {
        (string path, string tag) = Parse(key);
        lock (gate)
            return File.Exists(path) && Read(path).Exists(l => l.Key == tag);
    }

    static string Folder()
    {
        string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : Path.GetFullPath(dir);
    }

    // "file.txt?tag=name" (further "&k=v" parameters are ignored) -> (full file path, tag)
    static (string path, string tag) Parse(string key)
    {
        if (key == null) throw new ArgumentNullException(nameof(key));
        int q = key.IndexOf('?');
        string file = q < 0 ? key : key.Substring(0, q);
        string tag = null;
        if (q >= 0)
            foreach (string part in key.Substring(q + 1).Split('&'))
                if (part.StartsWith("tag=", StringComparison.Ordinal)) tag = part.Substring(4);
        if (file.Length == 0 || string.IsNullOrEmpty(tag))
            throw new ArgumentException("ES2 stand-in: key must look like \"file.txt?tag=name\": " + key, nameof(key));
        return (Path.Combine(Folder(), file), tag);
    }

    static List<KeyValuePair<string, string>> Read(string path)
    {
        var lines = new List<KeyValuePair<string, string>>();
        if (!File.Exists(path)) return lines;
        foreach (string line in File.ReadAllLines(path))
        {
            int eq = line.IndexOf('=');
            if (eq > 0) lines.Add(new KeyValuePair<string, string>(line.Substring(0, eq), line.Substring(eq + 1)));
        }
        return lines;
    }
}
