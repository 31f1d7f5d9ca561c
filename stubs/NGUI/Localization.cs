// Stand-in for NGUI's Localization (global namespace): texts by key for the current language, read from the
// text asset "Localization" under Resources, a JSON object {"English": {"key": "text", ...}, "Russian": {...}}.
// A key with no text (or no such asset) gives the key itself.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Localization
{
    private static TextAsset _asset;
    private static Dictionary<string, Dictionary<string, string>> _texts = new Dictionary<string, Dictionary<string, string>>();

    public static string language { get; set; } = "English";

    public static string Get(string key)
    {
        if (key == null) return null;
        Dictionary<string, string> texts;
        string text;
        if (Texts().TryGetValue(language ?? "", out texts) && texts.TryGetValue(key, out text)) return text;
        return key;
    }

    private static Dictionary<string, Dictionary<string, string>> Texts()
    {
        var asset = Resources.Load<TextAsset>("Localization");
        if (asset != null && asset != _asset)
        {
            _asset = asset;
            _texts = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(asset.text);
        }
        return _texts;
    }
}
