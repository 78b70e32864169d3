/*
 * Converts objects to and from JSON with LitJson's JsonMapper, and reads JSON kept in a TextAsset
 * loaded through ResourceLoader.
 */
using LitJson;
using UnityEngine;

namespace Game.Util
{
    public class JsonUtils
    {
        public static string ToJson(object obj)
        {
            return JsonMapper.ToJson(obj);
        }

        public static T FromJson<T>(string json)
        {
            return JsonMapper.ToObject<T>(json);
        }

        // Reads an object from a text asset under Resources.
        public static T FromResource<T>(string path)
        {
            TextAsset textAsset = ResourceLoader.Load<TextAsset>(path);
            // When no asset is at path, Load gives null and reading text throws.
            return FromJson<T>(textAsset.text);
        }
    }
}
