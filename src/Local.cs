/*
 * The first getInstance builds the single table from the localization asset. getText returns the
 * text, or the key itself when missing, and records each new key in first-asked order.
 * generateKeys dumps those keys with their texts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>Texts from Resources "localization" (key=text lines); a missing key reads as itself.</summary>
public class Local
{
    static Local instance;
    Dictionary<string, string> table = new Dictionary<string, string>();
    List<string> keys = new List<string>();

    Local ()
    {
        foreach (string line in (Resources.Load("localization") as TextAsset).text.Split('\n'))
        {
            int i = line.IndexOf('=');
            // i > 0 skips lines with no '=' or a leading one; a repeated key keeps its last text,
            // and any later '=' stays in the text.
            if (i > 0) table[line.Substring(0, i)] = line.Substring(i + 1).TrimEnd('\r');
        }
    }

    public static Local getInstance ()
    {
        if (instance == null) instance = new Local();
        return instance;
    }

    public string getText (string key)
    {
        if (!keys.Contains(key)) keys.Add(key);
        string text;
        return table.TryGetValue(key, out text) ? text : key;
    }

    /// <summary>Writes persistentDataPath/keys.txt: key=text for every key asked for so far.</summary>
    public void generateKeys ()
    {
        List<string> lines = new List<string>();
        foreach (string key in keys)
        {
            string text;
            // A key with no text gets null, which the concatenation writes as an empty value after
            // '='.
            table.TryGetValue(key, out text);
            lines.Add(key + "=" + text);
        }
        File.WriteAllLines(Application.persistentDataPath + "/keys.txt", lines);
    }
}
