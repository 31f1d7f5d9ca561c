/*
 * Reads typed values out of JSONObject trees and writes a few back, as extension methods. The
 * getters accept a null object as well as a missing key, which lets them chain:
 * GetDictStringObject hands a possibly missing child to ConvertToDictStringObject, and
 * GetVector3Field hands one to GetFloatField for each coordinate. Integers are read as floats and
 * rounded, and numeric strings are parsed, so "3" and 3 read alike. The Add helpers build a child
 * object and attach it under the given key.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Base;
using UnityEngine;

namespace Assets.Scripts.WorkWithFiles
{
    /// <summary>
    /// Typed reads and writes of JSONObject fields. A missing field gives the default, or an empty collection.
    /// </summary>
    public static class MyJsonHelper
    {
        public static string GetStringField(this JSONObject json, string key, string defaultValue = "")
        {
            var field = json == null ? null : json[key];
            // A JSON null gives the default rather than the text "null".
            if (field == null || field.type == JSONObject.Type.NULL) return defaultValue;
            // Any other type gives its ToString() text, so a number field still yields a string.
            return field.type == JSONObject.Type.STRING ? field.str : field.ToString();
        }

        public static float GetFloatField(this JSONObject json, string key, float defaultValue = 0f)
        {
            var field = json == null ? null : json[key];
            if (field == null) return defaultValue;
            if (field.type == JSONObject.Type.NUMBER) return field.n;
            float value;
            // A string is parsed with the invariant culture, so "2.5" reads as 2.5 on any device
            // locale; a null, bool, object or unparsable string gives the default.
            return field.type == JSONObject.Type.STRING && float.TryParse(field.str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static int GetIntField(this JSONObject json, string key, int defaultValue = 0)
        {
            // Mathf.RoundToInt rounds halves to even: 2.5 gives 2, 3.5 gives 4. Above 16777216 a
            // float can no longer hold every integer.
            return Mathf.RoundToInt(GetFloatField(json, key, defaultValue));
        }

        public static bool GetBoolField(this JSONObject json, string key, bool defaultValue = false)
        {
            var field = json == null ? null : json[key];
            // Only a JSON boolean counts; the string "true" or a number gives the default.
            return field != null && field.type == JSONObject.Type.BOOL ? field.b : defaultValue;
        }

        public static List<string> GetListStringField(this JSONObject json, string key)
        {
            var result = new List<string>();
            var field = json == null ? null : json[key];
            if (field != null)
                foreach (var item in field.list) result.Add(item.type == JSONObject.Type.STRING ? item.str : item.ToString());
            return result;
        }

        public static List<bool> GetListBoolField(this JSONObject json, string key)
        {
            var result = new List<bool>();
            var field = json == null ? null : json[key];
            if (field != null)
                foreach (var item in field.list) result.Add(item.b);
            return result;
        }

        public static Dictionary<string, JSONObject> ConvertToDictStringObject(this JSONObject json)
        {
            var result = new Dictionary<string, JSONObject>();
            if (json != null && json.type == JSONObject.Type.OBJECT)
                for (int i = 0; i < json.keys.Count; i++) result[json.keys[i]] = json.list[i];
            return result;
        }

        public static Dictionary<string, JSONObject> GetDictStringObject(this JSONObject json, string key)
        {
            return ConvertToDictStringObject(json == null ? null : json[key]);
        }

        public static Dictionary<string, int> GetDictStringInt(this JSONObject json, string key)
        {
            var result = new Dictionary<string, int>();
            // Values are rounded as in GetIntField.
            foreach (var pair in GetDictStringObject(json, key)) result[pair.Key] = Mathf.RoundToInt(pair.Value.n);
            return result;
        }

        public static Dictionary<string, float> GetDictStringFloat(this JSONObject json, string key)
        {
            var result = new Dictionary<string, float>();
            foreach (var pair in GetDictStringObject(json, key)) result[pair.Key] = pair.Value.n;
            return result;
        }

        public static void AddDictionaryStringFloat(JSONObject json, Dictionary<string, float> dictionary, string key)
        {
            var field = new JSONObject();
            if (dictionary != null)
                foreach (var pair in dictionary) field.AddField(pair.Key, pair.Value);
            json.AddField(key, field);
        }

        /// <summary>
        /// A range is [min, max], or one number for both.
        /// </summary>
        public static Range GetRange(this JSONObject json)
        {
            if (json == null) return new Range();
            // One number gives min equal to max, so 4 gives 4..4; otherwise the first and last
            // list items are used, so [2, 5, 9] gives 2..9, and the casts truncate 2.9 to 2.
            if (json.type == JSONObject.Type.NUMBER) return new Range { Min = (int)json.n, Max = (int)json.n };
            return new Range { Min = (int)json.list[0].n, Max = (int)json.list[json.list.Count - 1].n };
        }

        /// <summary>
        /// A vector is {"x": .., "y": .., "z": ..}.
        /// </summary>
        public static Vector3 GetVector3Field(this JSONObject json, string key)
        {
            var field = json == null ? null : json[key];
            // A missing vector field passes null on, and each coordinate falls back to 0.
            return new Vector3(GetFloatField(field, "x"), GetFloatField(field, "y"), GetFloatField(field, "z"));
        }

        public static void AddVector3(JSONObject json, Vector3 vector, string key)
        {
            var field = new JSONObject();
            field.AddField("x", vector.x);
            field.AddField("y", vector.y);
            field.AddField("z", vector.z);
            json.AddField(key, field);
        }
    }
}
