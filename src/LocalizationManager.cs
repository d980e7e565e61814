/*
 * Reads the text file on the first Get and answers every later call from the dictionary; a key
 * with no entry comes back as the key itself.
 */
using System.Collections.Generic;
using UnityEngine;

// Texts of the game by key, from Resources/Localization.txt (KEY<TAB>text, \n for a line break).
public static class LocalizationManager
{
    static Dictionary<string, string> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            foreach (string line in asset.text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                // A tab at position 0 or no tab at all skips the line, and a key seen again
                // replaces the earlier text.
                if (tab > 0)
                {
                    // TrimEnd drops the \r of files with Windows line endings before the text is
                    // stored.
                    texts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
