// Stand-in for NGUI's Localization and UILocalize (global namespace): texts by key for the current language, read
// from the text asset "Localization" under Resources, a JSON object {"English": {"key": "text", ...}, "Russian": {...}}.
// A key with no text (or no such asset) gives the key itself. A change of language sends OnLocalize to every active
// behaviour; UILocalize sets its label's text from its key then, when it starts and when it is enabled again.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Localization
{
    private static TextAsset _asset;
    private static Dictionary<string, Dictionary<string, string>> _texts = new Dictionary<string, Dictionary<string, string>>();

    private static string _language = "English";

    public static string language
    {
        get { return _language; }
        set
        {
            if (_language == value) return;
            _language = value;
            Engine.Broadcast("OnLocalize");
        }
    }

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

public class UILocalize : MonoBehaviour
{
    public string key;

    private bool _started;

    private void Start()
    {
        _started = true;
        OnLocalize();
    }

    private void OnEnable()
    {
        if (_started) OnLocalize();
    }

    private void OnLocalize()
    {
        var label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
    }
}
