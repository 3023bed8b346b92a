/*
 * Looks up UI text by key. It takes index 1 (Russian) when the system language is Russian and
 * index 0 otherwise; an unknown key such as "popup_1" comes back unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LanguageController
{
    static Dictionary<string, string[]> textByKey = new Dictionary<string, string[]>
    {
        { "record_failed", new[] { "Record failed, speak louder", "Запись не удалась" } },
        { "popup_0", new[] { "Watch a video to unlock", "Посмотрите видео, чтобы открыть" } },
    };

    public static string GetString(string key) =>
        textByKey.TryGetValue(key, out string[] text) ? text[Application.systemLanguage == SystemLanguage.Russian ? 1 : 0] : key;
}
