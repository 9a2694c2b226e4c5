/*
 * A ScriptableObject of named messages, each with texts per language, loaded lazily from Resources
 * and resolved against a current language with a default-language fallback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LocalizeMessageSource : ScriptableObject
{
    [Serializable]
    public class LocalizedMessage
    {
        public string name;
        public Message[] messages;

        public Message GetLocalized(SystemLanguage language, SystemLanguage defaultLanguage)
        {
            Message fallback = null;
            // The first exact match wins. Otherwise the last default-language entry seen is
            // returned, or null when neither exists. Example: German requested, default English,
            // entries English and French gives the English entry.
            foreach (Message m in messages)
            {
                if (m.language == language)
                {
                    return m;
                }
                else if (m.language == defaultLanguage)
                {
                    fallback = m;
                }
            }
            return fallback;
        }
    }

    [Serializable]
    public class Message
    {
        public string text;
        public SystemLanguage language = SystemLanguage.English;
    }

    private const string InstancePath = "LocalizedMessages";

    private static LocalizeMessageSource instance = null;
    public static LocalizeMessageSource Instance
    {
        get
        {
            if (instance == null)
            {
                // Loaded on first access from a Resources asset named LocalizedMessages; if that
                // asset is absent, null is returned and the next access tries again.
                instance = Resources.Load<LocalizeMessageSource>(InstancePath);
            }
            return instance;
        }
    }

    public LocalizedMessage[] messages;
    public SystemLanguage defaultLanguage = SystemLanguage.English;
    /// <summary>
    /// Private and not serialized by Unity, so it starts as English on each load until Localizer
    /// sets it.
    /// </summary>
    private SystemLanguage language = SystemLanguage.English;

    public string[] Names()
    {
        string[] names = new string[messages.Length];
        for (int i = 0; i < names.Length; ++i)
        {
            names[i] = messages[i].name;
        }
        return names;
    }

    public LocalizedMessage this[string name]
    {
        get
        {
            foreach (LocalizedMessage t in messages)
            {
                if (t.name == name) return t;
            }
            return null;
        }
    }

    public Message GetLocalized(string name)
    {
        // An unknown name makes lt null, and the next line throws.
        LocalizedMessage lt = this[name];
        return lt.GetLocalized(language, defaultLanguage);
    }

    public SystemLanguage[] supportedLanguages()
    {
        // Languages are listed in order of first appearance across all messages, without
        // duplicates.
        List<SystemLanguage> sl = new List<SystemLanguage>();
        foreach (var m in messages)
        {
            foreach (var mm in m.messages)
            {
                if (!sl.Contains(mm.language))
                    sl.Add(mm.language);
            }
        }

        return sl.ToArray();
    }

    public SystemLanguage Language
    {
        get { return language; }
        set { language = value; }
    }

}
